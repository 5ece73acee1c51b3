/*
 * Reads, creates, updates, deletes and checks offer records (headers, chapters, lines and their
 * classifications, observations, discounts and addresses) by calling the database package wrappers
 * in Cs_sf_pkg and Cs_sf_verif_pkg. Every call runs on the transaction held by the injected unit
 * of work, so committing or rolling back is left to whoever owns that unit of work. Reads fetch
 * header or line rows and then make further queries to attach child collections as dictionaries.
 * Updates turn JSON Patch operations into a value, a datum and an S/N presence flag per field. The
 * verification methods nest, and each level queries the database only when the level above
 * returned noExisteIncorrecto.
 */
using static Dalrazo.Bd.Cs_sf_pkg;
using data = Dalrazo.Bd.Cs_sf_pkg;
using System.Data;
using Dalrazo.Salesforce.Api.Repositorios.Abstracciones;
using Dalrazo.Filtros;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Jsons.Modelos;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Microsoft.Extensions.DependencyInjection;
using c = Dalrazo.Salesforce.Api.Repositorios.Abstracciones.IRepositorioDeOfertasVenta;
using static Dalrazo.Bd.Cs_sf_verif_pkg;

namespace Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo.Repositorios
{
	/// <summary>
	/// The attribute pairs this class with IRepositorioDeOfertasVenta under a scoped lifetime.
	/// Because of that, one instance and its unit of work serve a single scope.
	/// </summary>
	[Repositorio(typeof(IRepositorioDeOfertasVenta), ServiceLifetime.Scoped)]
	public class RepositorioDeOfertasVenta : IRepositorioDeOfertasVenta
	{
		/// <summary>
		/// Supplies the transaction that every package call below runs on. The repository never
		/// opens, commits or disposes it.
		/// </summary>
		private readonly IUnidadDeTrabajo unidadDeTrabajo;
		/// <summary>
		/// Its CultureInfo.Name (for example "es-ES") is passed as the last culture argument of
		/// every write and verification procedure.
		/// </summary>
		private readonly IdiomaDePeticion idioma;

		/// <summary>
		/// Read on every call rather than cached, so each call uses whatever transaction the unit
		/// of work holds at that moment.
		/// </summary>
		private IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;

		public RepositorioDeOfertasVenta(IUnidadDeTrabajo p_unidadDeTrabajo, IdiomaDePeticion p_idioma)
		{
			unidadDeTrabajo = p_unidadDeTrabajo;
			idioma = p_idioma;
		}

		/// <summary>
		/// Fetches every revision row of one offer and keeps only the highest N_REVISION. For
		/// example, rows with revisions 1, 3 and 2 sort to 1, 2, 3 and revision 3 is mapped. If no
		/// row comes back, Last throws InvalidOperationException.
		/// </summary>
		public c.Oferta DameOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe)
		{
			var ggofecab = data.DAME_GGOFECAB(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe).OrderBy(p => p.N_REVISION).Last();
			return DameOferta(p_empgrupo_cod, p_emp_cod, ggofecab);
		}

		/// <summary>
		/// Passes null for offer type and number and hands filtering, ordering and paging to the
		/// package as listing options. Each returned header then costs three more queries in the
		/// private DameOferta, so a page of 20 offers makes 61 database calls.
		/// </summary>
		public c.Oferta[] DameOfertas(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
		{
			var optionsListado = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
			return data.DAME_GGOFECAB(Transaccion, p_empgrupo_cod, p_emp_cod, ggofetip_cod: null, n_ofe: null, optionsListado: optionsListado)
				.Select(p_ggofecab => DameOferta(p_empgrupo_cod, p_emp_cod, p_ggofecab)).ToArray();
		}

		/// <summary>
		/// Single requires exactly one row for the given revision. Zero rows or more than one
		/// throws InvalidOperationException.
		/// </summary>
		public c.Oferta DameRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision)
		{
			var ggofecab = data.DAME_GGOFECAB(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe, p_n_revision).Single();
			return DameOferta(p_empgrupo_cod, p_emp_cod, ggofecab);
		}

		/// <summary>
		/// Lists the revisions of one offer with the caller's filter, order and paging. Each row
		/// goes through the private DameOferta just as the single-revision read does.
		/// </summary>
		public c.Oferta[] DameRevisiones(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
		{
			var optionsListado = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
			return data.DAME_GGOFECAB(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe, optionsListado: optionsListado)
				.Select(p_ggofecab => DameOferta(p_empgrupo_cod, p_emp_cod, p_ggofecab)).ToArray();
		}

		/// <summary>
		/// Builds the result from a header row plus three child lookups keyed by the header's type
		/// and number. Discounts are also keyed by revision. Each ToDictionary throws
		/// ArgumentException if two child rows share a type code.
		/// </summary>
		private c.Oferta DameOferta(string p_empgrupo_cod, string p_emp_cod, IDAME_GGOFECAB p_ggofecab)
		{
			var clasificaciones = data.DAME_GGXCLASI(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofecab.GGOFETIP_COD, p_ggofecab.N_OFE).ToDictionary(p => p.GGCLATIP_COD, p => p.GGCLASIF);
			var observaciones = data.DAME_GXOBSCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofecab.GGOFETIP_COD, p_ggofecab.N_OFE).ToDictionary(p => p.GGOBSTIP_COD, p => new c.Observacion(p.COMENTARIO, p.INCID_SN));
			// The null-forgiving .Value calls throw InvalidOperationException if a discount row
			// has no percentage, base or discount amount.
			var descuentos = data.DAME_DTOCAB(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofecab.GGOFETIP_COD, p_ggofecab.N_OFE, p_ggofecab.N_REVISION).ToDictionary(p => p.GGDTOTIP_COD, p => new c.Descuento(p.PJI_VALOR!.Value, p.I_BASEEXT!.Value, p.I_DTOREXT!.Value));
			return new c.Oferta(p_ggofecab.GGOFETIP_COD, p_ggofecab.N_OFE, p_ggofecab.N_REVISION, p_ggofecab.SF_QUOTE, p_ggofecab.SF_GGCLIPR, p_ggofecab.GGCLIPR_COD, p_ggofecab.F_CADUCIDAD, p_ggofecab.GGESTADO_COD, p_ggofecab.I_LINEXT, p_ggofecab.I_OFEEXT, p_ggofecab.MONEDAS_COD, p_ggofecab.F_OFE, p_ggofecab.ATTE, clasificaciones, observaciones, descuentos);
		}

		/// <summary>
		/// Creates a whole offer in order: the header first, because its generated offer number
		/// keys everything after it. Next come header classifications and observations, then each
		/// chapter with its lines and their classifications and observations. Nothing is committed
		/// here, so a failure part way leaves the rows already written inside the shared
		/// transaction.
		/// </summary>
		public c.OfertaCreada CreaOferta(string p_empgrupo_cod, string p_emp_cod, string p_sf_quote, string p_sf_oportunidad, string p_ggofetip_cod, int p_ggclipr_cod, DateTime p_f_ofe, string p_ggestado_cod, string? p_su_ref_ofe, string p_ggestcampa_cod, string p_monedas_cod, string? p_rsocdir_env, string? p_rsocdir_fac, c.NuevoCapitulo[] p_capitulos, IDictionary<string, string>? p_ggofeclasi = null, IDictionary<string, string>? p_ggofeobs = null)
		{
			// The offer number, revision and total come back from the package. They are not
			// computed here.
			var (n_ofe, n_revision, i_ofeext) = IniciaCreaCabecera(p_empgrupo_cod, p_emp_cod, p_sf_quote, p_sf_oportunidad, p_ggofetip_cod, p_ggclipr_cod, p_f_ofe, p_ggestado_cod, p_su_ref_ofe, p_ggestcampa_cod, p_monedas_cod, p_rsocdir_env, p_rsocdir_fac);

			// Null dictionaries are skipped; empty ones simply create nothing.
			if (p_ggofeclasi != null)
			{
				foreach (var (ggclatip_cod, ggclasif_cod) in p_ggofeclasi)
					CreaClasificacionCabecera(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, ggclatip_cod, ggclasif_cod);
			}
			if (p_ggofeobs != null)
			{
				foreach (var (ggobstip_cod, comentario) in p_ggofeobs)
					CreaObservacionCabecera(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, ggobstip_cod, comentario);
			}

			var capitulosCreados = new List<c.CapituloCreado>();
			foreach (var nuevoCapitulo in p_capitulos)
			{
				// The chapter number returned here is passed to every line of this chapter.
				var capitulo = CrearCapitulo(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, nuevoCapitulo.Descrip);
				var lineasCreadas = new List<c.LineaCreada>();
				foreach (var l in nuevoCapitulo.Lineas)
				{
					// Price, discount and net amount are taken from the package's output, not
					// echoed from the request. This lets LineaCreada report values the database
					// may have filled in or recalculated.
					var (n_lin, pr_precio, pj_dtomed, i_netoext) = CrearLinea(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, capitulo, l.Sf_ggofelin, l.Gaart_cod, l.Descrip, l.Gaalmnom_cod, l.C_uni1, l.Pr_precio, l.Pj_dtomed, l.Obser, l.F_entrprev);
					if (l.Ggofelcla != null)
					{
						foreach (var (ggclatip_cod, ggclasif_cod) in l.Ggofelcla)
							CreaClasificacionLinea(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, n_lin, ggclatip_cod, ggclasif_cod);
					}
					if (l.Ggofelobs != null)
					{
						foreach (var (ggobstip_cod, comentario) in l.Ggofelobs)
							CreaObservacionLinea(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, n_ofe, n_lin, ggobstip_cod, comentario);
					}
					// Article, description, store and quantity are copied from the request, while
					// the money fields come from CrearLinea's outputs.
					lineasCreadas.Add(new c.LineaCreada(n_lin, l.Gaart_cod, l.Descrip, l.Gaalmnom_cod, l.C_uni1, pr_precio, pj_dtomed, i_netoext));
				}
				capitulosCreados.Add(new c.CapituloCreado(capitulo, nuevoCapitulo.Descrip, lineasCreadas.ToArray()));
			}

			// The returned total is the i_ofeext read back when the header was created, before any
			// chapter or line was added.
			return new c.OfertaCreada(p_ggofetip_cod, n_ofe, n_revision, p_ggclipr_cod, p_f_ofe, i_ofeext, capitulosCreados.ToArray());
		}

		/// <summary>
		/// Calls CREA_GGOFECAB with the header data and the request culture. It discards the first
		/// output and unwraps the other three with .Value, which throws InvalidOperationException
		/// if the package leaves any of them null.
		/// </summary>
		private (int n_ofe, int n_revision, decimal i_ofeext) IniciaCreaCabecera(string p_empgrupo_cod, string p_emp_cod, string p_sf_quote, string p_sf_oportunidad, string p_ggofetip_cod, int p_ggclipr_cod, DateTime p_f_ofe, string p_ggestado_cod, string? p_su_ref_ofe, string p_ggestcampa_cod, string p_monedas_cod, string? p_rsocdir_env, string? p_rsocdir_fac)
		{
			data.CREA_GGOFECAB(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_sf_oportunidad,
				p_sf_quote,
				p_ggclipr_cod,
				p_ggofetip_cod,
				p_f_ofe,
				p_ggestado_cod,
				p_su_ref_ofe,
				p_ggestcampa_cod,
				p_monedas_cod,
				p_rsocdir_env,
				p_rsocdir_fac,
				idioma.CultureInfo.Name,
				out var _,
				out var p_ggofecab_n_ofe,
				out var p_ggofecab_n_revision,
				out var p_ggofecab_i_ofeext);
			return (p_ggofecab_n_ofe!.Value, p_ggofecab_n_revision!.Value, p_ggofecab_i_ofeext!.Value);
		}

		/// <summary>
		/// Adds one observation to an offer header. It is keyed by the offer type and number only;
		/// no revision is passed.
		/// </summary>
		private void CreaObservacionCabecera(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, string p_ggobstip_cod, string p_comentario)
		{
			data.CREA_OBS_OFE(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_ggobstip_cod,
				p_comentario,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Adds one classification value of one classification type to an offer header. Like
		/// observations, it is keyed by type and number without a revision.
		/// </summary>
		private void CreaClasificacionCabecera(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, string p_ggclatip_cod, string p_ggclasif_cod)
		{
			data.CREA_CLASIF_OFE(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_ggclatip_cod,
				p_ggclasif_cod,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Creates a chapter with the given description and returns the number the package assigns.
		/// The second output is discarded, and a null chapter number throws on .Value.
		/// </summary>
		private int CrearCapitulo(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, string p_descrip)
		{
			data.CREA_CAPITULO(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_descrip,
				idioma.CultureInfo.Name,
				out var p_gofecap_n_capitulo,
				out var _);
			return p_gofecap_n_capitulo!.Value;
		}

		/// <summary>
		/// Line creation used while building a new offer. The literal 1 goes in the position where
		/// CreaLinea passes p_n_revision, and the outputs for article and quantity are discarded.
		/// Line number and net amount must come back non-null; price and discount may stay null.
		/// </summary>
		private (int n_lin, decimal? pr_precio, decimal? pj_dtomed, decimal i_neto) CrearLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_capitulo, string? p_sf_ggofelin, string p_gaart_cod, string p_descrip, string p_gaalmnom_cod, decimal p_c_uni1, decimal? p_pr_precio, decimal? p_pj_dtomed, string? p_obser, DateTime? p_f_entrprev)
		{
			data.CREA_GGOFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_capitulo,
				1,
				p_sf_ggofelin,
				p_gaart_cod,
				p_descrip,
				p_gaalmnom_cod,
				p_c_uni1,
				p_pr_precio,
				p_pj_dtomed,
				p_f_entrprev,
				p_obser,
				idioma.CultureInfo.Name,
				out var p_ofertadet_n_lin,
				out var _,
				out var _,
				out var p_ofertadet_pr_precio,
				out var p_ofertadet_pj_dtomed,
				out var p_ofertadet_i_neto);
			return (p_ofertadet_n_lin!.Value, p_ofertadet_pr_precio, p_ofertadet_pj_dtomed, p_ofertadet_i_neto!.Value);
		}

		/// <summary>
		/// Adds one observation to a line, identified by offer type, number and line number.
		/// </summary>
		private void CreaObservacionLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_lin, string p_ggobstip_cod, string p_comentario)
		{
			data.CREA_OBS_OFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_lin,
				p_ggobstip_cod,
				p_comentario,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Adds one classification value to a line, using the same key as CreaObservacionLinea.
		/// </summary>
		private void CreaClasificacionLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_lin, string p_ggclatip_cod, string p_ggclasif_cod)
		{
			data.CREA_CLASIF_OFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_lin,
				p_ggclatip_cod,
				p_ggclasif_cod,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Deletes one revision through BORRA_REVISION. What else goes with it is decided by the
		/// package.
		/// </summary>
		public void BorrarOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision)
		{
			data.BORRA_REVISION(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Applies a partial header update. Each Extrae call yields whether the path is present,
		/// its datum and its typed value, and all three are forwarded. The existe flag becomes "S"
		/// or "N", so absent fields can be told apart from fields explicitly set to null.
		/// </summary>
		public void ActualizaOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, JsonPatchOperacion[] p_valores)
		{
			var (ggestado_cod_existe, ggestado_cod_dato, ggestado_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/ggestado_cod");
			var (su_ref_ofe_existe, su_ref_ofe_dato, su_ref_ofe_valor) = JsonPatch.Extrae<string>(p_valores, "/su_ref_ofe");
			var (ggestcampa_cod_existe, ggestcampa_cod_dato, ggestcampa_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/ggestcampa_cod");
			var (rsocdir_env_existe, rsocdir_env_dato, rsocdir_env_valor) = JsonPatch.Extrae<string>(p_valores, "/rsocdir_env");
			var (rsocdir_fac_existe, rsocdir_fac_dato, rsocdir_fac_valor) = JsonPatch.Extrae<string>(p_valores, "/rsocdir_fac");

			data.MODIFICA_GGOFECAB(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				ggestado_cod_valor,
				ggestado_cod_dato,
				ggestado_cod_existe ? "S" : "N",
				su_ref_ofe_valor,
				su_ref_ofe_dato,
				su_ref_ofe_existe ? "S" : "N",
				ggestcampa_cod_valor,
				ggestcampa_cod_dato,
				ggestcampa_cod_existe ? "S" : "N",
				rsocdir_env_valor,
				rsocdir_env_dato,
				rsocdir_env_existe ? "S" : "N",
				rsocdir_fac_valor,
				rsocdir_fac_dato,
				rsocdir_fac_existe ? "S" : "N",
				idioma.CultureInfo.Name);

			// The nested "/ggofeclasi" operations are applied one procedure call each, after the
			// header update, in the order ExtraeObjeto yields them.
			var ofeClasiOperations = JsonPatch.ExtraeObjeto(p_valores, "/ggofeclasi");
			if (ofeClasiOperations != null)
			{
				// Deconstruction is positional: the fourth and fifth tuple elements are bound as
				// comentarios and valor here, while the observation loop binds the same positions
				// as incid_sn and comentarios.
				foreach (var (_, ggclatip_cod, insertar, comentarios, valor) in ofeClasiOperations)
				{
					// Each object value is turned into text with Convert.ToString before being
					// passed. The insertar flag becomes "S" or "N".
					data.MODIFICA_CLASIF_OFE(Transaccion,
						p_empgrupo_cod,
						p_emp_cod,
						"V",
						p_ggofetip_cod,
						p_n_ofe,
						p_n_revision,
						ggclatip_cod,
						Convert.ToString(valor),
						comentarios: Convert.ToString(comentarios),
						insertar ? "S" : "N",
						idioma.CultureInfo.Name);
				}
			}
			// "/ggofeobs" operations are applied the same way as the classification operations,
			// after them.
			var ofeObsOperations = JsonPatch.ExtraeObjeto(p_valores, "/ggofeobs");
			if (ofeObsOperations != null)
			{
				foreach (var (_, ggobstip_cod, insertar, incid_sn, comentarios) in ofeObsOperations)
				{
					data.MODIFICA_OBS_OFE(Transaccion,
						p_empgrupo_cod,
						p_emp_cod,
						"V",
						p_ggofetip_cod,
						p_n_ofe,
						p_n_revision,
						ggobstip_cod,
						Convert.ToString(comentarios),
						incid_sn: Convert.ToString(incid_sn),
						insertar ? "S" : "N",
						idioma.CultureInfo.Name);
				}
			}
		}

		/// <summary>
		/// Stores an external code against the offer revision. The key joins the fixed parts with
		/// semicolons: type "A", offer 12, revision 3 gives "V;A;12;3", paired with code type
		/// "QUOTE".
		/// </summary>
		public void ActualizaSfCodEnOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, string p_sf_cod)
		{
			var key = string.Join(';', "V", p_ggofetip_cod, p_n_ofe, p_n_revision);
			data.ACTUALIZA_CAMPOS_SF(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				p_sf_cod,
				sf_codtipo: "QUOTE",
				cod: key);
		}

		public void ActualizaSfCodEnLineaDeOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_lin, string p_sf_cod)
		{
			var key = string.Join(';', "V", p_ggofetip_cod, p_n_ofe, p_n_revision, p_n_lin);
			data.ACTUALIZA_CAMPOS_SF(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				p_sf_cod,
				sf_codtipo: "GGOFELIN",
				cod: key);
		}

		/// <summary>
		/// Single throws InvalidOperationException unless exactly one line matches the full key of
		/// offer, revision, chapter and line.
		/// </summary>
		public c.Linea DameLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_capitulo, int p_n_lin)
		{
			var ggofelin = data.DAME_GGOFELIN(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe, p_n_revision, p_n_capitulo, p_n_lin).Single();
			return DameLinea(p_empgrupo_cod, p_emp_cod, ggofelin);
		}

		/// <summary>
		/// Each returned line costs two further queries in the private DameLinea, one for
		/// classifications and one for observations.
		/// </summary>
		public c.Linea[] DameLineas(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_capitulo, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos)
		{
			var optionsListado = LlamadasDalrazo.OpcionesListado(p_condicion, p_orden, p_pagina, p_elementos);
			return data.DAME_GGOFELIN(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofetip_cod, p_n_ofe, p_n_revision, p_n_capitulo, optionsListado: optionsListado)
				.Select(p_ggofelin => DameLinea(p_empgrupo_cod, p_emp_cod, p_ggofelin)).ToArray();
		}

		/// <summary>
		/// Classifications and observations are looked up by offer type, number and line number
		/// only. ToDictionary throws ArgumentException on a repeated type code. Observations here
		/// keep just the comment text, unlike header observations, which also carry INCID_SN.
		/// </summary>
		private c.Linea DameLinea(string p_empgrupo_cod, string p_emp_cod, IDAME_GGOFELIN p_ggofelin)
		{
			var clasificaciones = data.DAME_GAXCLASI(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofelin.GGOFETIP_COD, p_ggofelin.N_OFE, p_ggofelin.N_LIN).ToDictionary(p => p.GACLATIP_COD, p => p.GACLASIF);
			var observaciones = data.DAME_GXOBSLIN(Transaccion, p_empgrupo_cod, p_emp_cod, "V", p_ggofelin.GGOFETIP_COD, p_ggofelin.N_OFE, p_ggofelin.N_LIN).ToDictionary(p => p.GGOBSTIP_COD, p => p.COMENTARIO);
			return new c.Linea(p_ggofelin.GGOFETIP_COD, p_ggofelin.DESCRIP, p_ggofelin.PJ_DTOMED, p_ggofelin.N_OFE, p_ggofelin.N_REVISION, p_ggofelin.N_LIN, p_ggofelin.SF_GGOFELIN, p_ggofelin.SF_QUOTE, p_ggofelin.GAART_COD, p_ggofelin.C_UNI1, p_ggofelin.PR_PRECIO, p_ggofelin.I_BRUTOEMP, p_ggofelin.I_NETOEXT, clasificaciones, observaciones);
		}

		/// <summary>
		/// Adds one line to an existing chapter and revision, then attaches its classifications and
		/// observations using the line number the package returns. Returned article, quantity,
		/// price, discount and net amount come from the package outputs. Description and store are
		/// echoed from the arguments.
		/// </summary>
		public c.LineaCreada CreaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, string? p_sf_ggofelin, string p_gaart_cod, string p_descrip, string p_gaalmnom_cod, decimal p_c_uni1, decimal? p_pr_precio, decimal? p_pj_dtomed, string? p_obser, DateTime? p_f_entrprev, IDictionary<string, string>? p_ggofelclasi, IDictionary<string, string>? p_ggofelobs)
		{
			data.CREA_GGOFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_capitulo,
				p_n_revision,
				p_sf_ggofelin,
				p_gaart_cod,
				p_descrip,
				p_gaalmnom_cod,
				p_c_uni1,
				p_pr_precio,
				p_pj_dtomed,
				p_f_entrprev,
				p_obser,
				idioma.CultureInfo.Name,
				out var p_ofertadet_n_lin,
				out var p_ofertadet_gaart_cod,
				out var p_ofertadet_c_uni1,
				out var p_ofertadet_pr_precio,
				out var p_ofertadet_pj_dtomed,
				out var p_ofertadet_i_neto);
			// n_lin is unwrapped inside the loops, so a null line number throws only when there is
			// at least one classification or observation, or at the final return.
			if (p_ggofelclasi != null)
			{
				foreach (var (ggclatip_cod, ggclasif_cod) in p_ggofelclasi)
					CreaClasificacionLinea(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_ofertadet_n_lin!.Value, ggclatip_cod, ggclasif_cod);
			}
			if (p_ggofelobs != null)
			{
				foreach (var (ggobstip_cod, comentario) in p_ggofelobs)
					CreaObservacionLinea(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_ofertadet_n_lin!.Value, ggobstip_cod, comentario);
			}
			return new c.LineaCreada(p_ofertadet_n_lin!.Value, p_ofertadet_gaart_cod, p_descrip, p_gaalmnom_cod, p_ofertadet_c_uni1!.Value, p_ofertadet_pr_precio, p_ofertadet_pj_dtomed, p_ofertadet_i_neto!.Value);
		}

		/// <summary>
		/// Partial line update following the same pattern as ActualizaOferta. Quantity is extracted
		/// as non-nullable decimal, while price, discount and delivery date are nullable, so they
		/// can be patched to null.
		/// </summary>
		public void ActualizaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_lin, JsonPatchOperacion[] p_valores)
		{
			var (gaart_cod_existe, gaart_cod_dato, gaart_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/gaart_cod");
			var (descrip_existe, descrip_dato, descrip_valor) = JsonPatch.Extrae<string>(p_valores, "/descrip");
			var (gaalmnom_cod_existe, gaalmnom_cod_dato, gaalmnom_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/gaalmnom_cod");
			var (c_uni1_existe, c_uni1_dato, c_uni1_valor) = JsonPatch.Extrae<decimal>(p_valores, "/c_uni1");
			var (pr_precio_existe, pr_precio_dato, pr_precio_valor) = JsonPatch.Extrae<decimal?>(p_valores, "/pr_precio");
			var (pj_dtomed_existe, pj_dtomed_dato, pj_dtomed_valor) = JsonPatch.Extrae<decimal?>(p_valores, "/pj_dtomed");
			var (f_entrprev_existe, f_entrprev_dato, f_entrprev_valor) = JsonPatch.Extrae<DateTime?>(p_valores, "/f_entrprev");
			var (obser_existe, obser_dato, obser_valor) = JsonPatch.Extrae<string>(p_valores, "/obser");

			data.MODIFICA_GGOFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_capitulo,
				p_n_revision,
				p_n_lin,
				gaart_cod_valor,
				gaart_cod_dato,
				gaart_cod_existe ? "S" : "N",
				descrip_valor,
				descrip_dato,
				descrip_existe ? "S" : "N",
				gaalmnom_cod_valor,
				gaalmnom_cod_dato,
				gaalmnom_cod_existe ? "S" : "N",
				c_uni1_valor,
				c_uni1_dato,
				c_uni1_existe ? "S" : "N",
				pr_precio_valor,
				pr_precio_dato,
				pr_precio_existe ? "S" : "N",
				pj_dtomed_valor,
				pj_dtomed_dato,
				pj_dtomed_existe ? "S" : "N",
				f_entrprev_valor,
				f_entrprev_dato,
				f_entrprev_existe ? "S" : "N",
				obser_valor,
				obser_dato,
				obser_existe ? "S" : "N",
				idioma.CultureInfo.Name);

			// Line classification operations come from "/ggofelcla" and are keyed by line number
			// without the revision or chapter.
			var ofelClasiOperations = JsonPatch.ExtraeObjeto(p_valores, "/ggofelcla");
			if (ofelClasiOperations != null)
			{
				foreach (var (_, ggclatip_cod, insertar, comentarios, valor) in ofelClasiOperations)
				{
					data.MODIFICA_CLASIF_OFELIN(Transaccion,
						p_empgrupo_cod,
						p_emp_cod,
						"V",
						p_ggofetip_cod,
						p_n_ofe,
						p_n_lin,
						ggclatip_cod,
						Convert.ToString(valor),
						comentarios: Convert.ToString(comentarios),
						insertar ? "S" : "N",
						idioma.CultureInfo.Name);
				}
			}
			// Line observation operations come from "/ggofelobs", with the same positional binding
			// as the header observation loop.
			var ofelObsOperations = JsonPatch.ExtraeObjeto(p_valores, "/ggofelobs");
			if (ofelObsOperations != null)
			{
				foreach (var (_, ggobstip_cod, insertar, incid_sn, comentarios) in ofelObsOperations)
				{
					data.MODIFICA_OBS_OFELIN(Transaccion,
						p_empgrupo_cod,
						p_emp_cod,
						"V",
						p_ggofetip_cod,
						p_n_ofe,
						p_n_lin,
						ggobstip_cod,
						Convert.ToString(comentarios),
						incid_sn: Convert.ToString(incid_sn),
						insertar ? "S" : "N",
						idioma.CultureInfo.Name);
				}
			}
		}

		/// <summary>
		/// Deletes a single line identified by offer, chapter, revision and line number.
		/// </summary>
		public void BorrarLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_lin)
		{
			data.BORRA_GGOFELIN(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_capitulo,
				p_n_revision,
				p_n_lin,
				idioma.CultureInfo.Name);
		}

		/// <summary>
		/// Partial update of one offer address. p_tipo selects which address is changed. The same
		/// value, datum and S/N triple is passed for each of twelve address fields, and the single
		/// output is discarded.
		/// </summary>
		public void ActualizaDirecion(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, string p_tipo, JsonPatchOperacion[] p_valores)
		{
			var (rsocdir_cod_existe, rsocdir_cod_dato, rsocdir_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/rsocdir_cod");
			var (rsocdir_nom_existe, rsocdir_nom_dato, rsocdir_nom_valor) = JsonPatch.Extrae<string>(p_valores, "/rsocdir_nom");
			var (dir_existe, dir_dato, dir_valor) = JsonPatch.Extrae<string>(p_valores, "/dir");
			var (cod_postal_existe, cod_postal_dato, cod_postal_valor) = JsonPatch.Extrae<string>(p_valores, "/cod_postal");
			var (iso_cod_existe, iso_cod_dato, iso_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/iso_cod");
			var (provi_cod_existe, provi_cod_dato, provi_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/provi_cod");
			var (poblac_cod_existe, poblac_cod_dato, poblac_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/poblac_cod");
			var (poblac_nom_existe, poblac_nom_dato, poblac_nom_valor) = JsonPatch.Extrae<string>(p_valores, "/poblac_nom");
			var (telefonos_existe, telefonos_dato, telefonos_valor) = JsonPatch.Extrae<string>(p_valores, "/telefonos");
			var (telefax_existe, telefax_dato, telefax_valor) = JsonPatch.Extrae<string>(p_valores, "/telefax");
			var (e_mail_existe, e_mail_dato, e_mail_valor) = JsonPatch.Extrae<string>(p_valores, "/e_mail");
			var (ggmenvio_cod_existe, ggmenvio_cod_dato, ggmenvio_cod_valor) = JsonPatch.Extrae<string>(p_valores, "/ggmenvio_cod");

			data.MODIFICA_RSOCDIROFE(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_tipo,
				rsocdir_nom_valor,
				rsocdir_nom_dato,
				rsocdir_nom_existe ? "S" : "N",
				dir_valor,
				dir_dato,
				dir_existe ? "S" : "N",
				cod_postal_valor,
				cod_postal_dato,
				cod_postal_existe ? "S" : "N",
				poblac_cod_valor,
				poblac_cod_dato,
				poblac_cod_existe ? "S" : "N",
				poblac_nom_valor,
				poblac_nom_dato,
				poblac_nom_existe ? "S" : "N",
				provi_cod_valor,
				provi_cod_dato,
				provi_cod_existe ? "S" : "N",
				iso_cod_valor,
				iso_cod_dato,
				iso_cod_existe ? "S" : "N",
				telefonos_valor,
				telefonos_dato,
				telefonos_existe ? "S" : "N",
				telefax_valor,
				telefax_dato,
				telefax_existe ? "S" : "N",
				e_mail_valor,
				e_mail_dato,
				e_mail_existe ? "S" : "N",
				ggmenvio_cod_valor,
				ggmenvio_cod_dato,
				ggmenvio_cod_existe ? "S" : "N",
				rsocdir_cod_valor,
				rsocdir_cod_dato,
				rsocdir_cod_existe ? "S" : "N",
				idioma.CultureInfo.Name,
				out _);
		}

		/// <summary>
		/// Checks the offer header and translates the numeric result into a VerificacionOferta.
		/// With Permite.noExiste1, results 0 and 2 both map to noExisteCorrecto. Otherwise 0 is
		/// noExisteIncorrecto and 2 is existeCorrecto. Results 1 and 3 map the same either way, and
		/// any other result throws NotSupportedException.
		/// </summary>
		public c.VerificacionOferta VerificaOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, c.Permite p_permite)
		{
			Dalrazo.Bd.Cs_sf_verif_pkg.VERIF_CAB_DOCUM(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				"OFE",
				docume_cab_cod: null,
				docume_lin_cod: null,
				out var p_resultado);
			return (p_permite, p_resultado) switch
			{
				(c.Permite.noExiste1, 0m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 1m) => c.VerificacionOferta.existeParcial,
				(c.Permite.noExiste1, 2m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 3m) => c.VerificacionOferta.existeIncorrecto,
				(_, 0m) => c.VerificacionOferta.noExisteIncorrecto,
				(_, 1m) => c.VerificacionOferta.existeParcial,
				(_, 2m) => c.VerificacionOferta.existeCorrecto,
				(_, 3m) => c.VerificacionOferta.existeIncorrecto,
				_ => throw new NotSupportedException()
			};
		}

		/// <summary>
		/// Checks the offer first and returns that answer unless it is noExisteIncorrecto; only
		/// then is the revision queried. For example, without noExiste1 a header result of 2
		/// returns existeCorrecto at once. With noExiste1 the offer check never yields
		/// noExisteIncorrecto, so the revision query is never reached.
		/// </summary>
		public c.VerificacionOferta VerificaUltimaRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, c.Permite p_permite)
		{
			var ofeVerificacion = VerificaOferta(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_permite);
			if (ofeVerificacion != c.VerificacionOferta.noExisteIncorrecto)
				return ofeVerificacion;
			// Result codes from the revision check are mapped with the same table as in
			// VerificaOferta.
			Dalrazo.Bd.Cs_sf_verif_pkg.VERIF_REVISION_DOCUM(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				"OFE",
				docume_cab_cod: null,
				docume_lin_cod: null,
				out var p_resultado);
			return (p_permite, p_resultado) switch
			{
				(c.Permite.noExiste1, 0m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 1m) => c.VerificacionOferta.existeParcial,
				(c.Permite.noExiste1, 2m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 3m) => c.VerificacionOferta.existeIncorrecto,
				(_, 0m) => c.VerificacionOferta.noExisteIncorrecto,
				(_, 1m) => c.VerificacionOferta.existeParcial,
				(_, 2m) => c.VerificacionOferta.existeCorrecto,
				(_, 3m) => c.VerificacionOferta.existeIncorrecto,
				_ => throw new NotSupportedException()
			};
		}

		/// <summary>
		/// Performs the same steps as VerificaUltimaRevision: offer check first, then the revision
		/// query only on noExisteIncorrecto.
		/// </summary>
		public c.VerificacionOferta VerificaRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, c.Permite p_permite)
		{
			var ofeVerificacion = VerificaOferta(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_permite);
			if (ofeVerificacion != c.VerificacionOferta.noExisteIncorrecto)
				return ofeVerificacion;
			Dalrazo.Bd.Cs_sf_verif_pkg.VERIF_REVISION_DOCUM(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				"OFE",
				docume_cab_cod: null,
				docume_lin_cod: null,
				out var p_resultado);
			return (p_permite, p_resultado) switch
			{
				(c.Permite.noExiste1, 0m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 1m) => c.VerificacionOferta.existeParcial,
				(c.Permite.noExiste1, 2m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 3m) => c.VerificacionOferta.existeIncorrecto,
				(_, 0m) => c.VerificacionOferta.noExisteIncorrecto,
				(_, 1m) => c.VerificacionOferta.existeParcial,
				(_, 2m) => c.VerificacionOferta.existeCorrecto,
				(_, 3m) => c.VerificacionOferta.existeIncorrecto,
				_ => throw new NotSupportedException()
			};
		}

		/// <summary>
		/// The caller chooses the revision check through p_verificaRevision, which matches the
		/// signatures of VerificaUltimaRevision and VerificaRevision. The chapter is queried only
		/// when that check returns noExisteIncorrecto. Any other result, including an error from a
		/// higher level, is passed straight up.
		/// </summary>
		public c.VerificacionOferta VerificaCapitulo(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, c.Permite p_permite, Func<string, string, string, int, int, c.Permite, c.VerificacionOferta> p_verificaRevision)
		{
			var ofeRevCapiVerificacion = p_verificaRevision(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_n_revision, p_permite);
			if (ofeRevCapiVerificacion != c.VerificacionOferta.noExisteIncorrecto)
				return ofeRevCapiVerificacion;
			Dalrazo.Bd.Cs_sf_verif_pkg.VERIF_CAPITULO_DOCUM(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				p_capitulo,
				"OFE",
				docume_cab_cod: null,
				docume_lin_cod: null,
				out var p_resultado);
			return (p_permite, p_resultado) switch
			{
				(c.Permite.noExiste1, 0m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 1m) => c.VerificacionOferta.existeParcial,
				(c.Permite.noExiste1, 2m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 3m) => c.VerificacionOferta.existeIncorrecto,
				(_, 0m) => c.VerificacionOferta.noExisteIncorrecto,
				(_, 1m) => c.VerificacionOferta.existeParcial,
				(_, 2m) => c.VerificacionOferta.existeCorrecto,
				(_, 3m) => c.VerificacionOferta.existeIncorrecto,
				_ => throw new NotSupportedException()
			};
		}

		/// <summary>
		/// Adds one more level to the chain, with the chapter check running before the line check.
		/// The line is queried only when offer, revision and chapter all fell through with
		/// noExisteIncorrecto. Its result is then mapped with the same table as the other levels.
		/// </summary>
		public c.VerificacionOferta VerificaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_linea, c.Permite p_permite, Func<string, string, string, int, int, c.Permite, c.VerificacionOferta> p_verificaRevision)
		{
			var ofeRevCapiLineaVerificacion = VerificaCapitulo(p_empgrupo_cod, p_emp_cod, p_ggofetip_cod, p_n_ofe, p_n_revision, p_capitulo, p_permite, p_verificaRevision);
			if (ofeRevCapiLineaVerificacion != c.VerificacionOferta.noExisteIncorrecto)
				return ofeRevCapiLineaVerificacion;
			Dalrazo.Bd.Cs_sf_verif_pkg.VERIF_LINEA_DOCUM(Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				"V",
				p_ggofetip_cod,
				p_n_ofe,
				p_n_revision,
				p_capitulo,
				p_n_linea,
				"OFE",
				docume_cab_cod: null,
				docume_lin_cod: null,
				out var p_resultado);
			return (p_permite, p_resultado) switch
			{
				(c.Permite.noExiste1, 0m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 1m) => c.VerificacionOferta.existeParcial,
				(c.Permite.noExiste1, 2m) => c.VerificacionOferta.noExisteCorrecto,
				(c.Permite.noExiste1, 3m) => c.VerificacionOferta.existeIncorrecto,
				(_, 0m) => c.VerificacionOferta.noExisteIncorrecto,
				(_, 1m) => c.VerificacionOferta.existeParcial,
				(_, 2m) => c.VerificacionOferta.existeCorrecto,
				(_, 3m) => c.VerificacionOferta.existeIncorrecto,
				_ => throw new NotSupportedException()
			};
		}
	}
}
