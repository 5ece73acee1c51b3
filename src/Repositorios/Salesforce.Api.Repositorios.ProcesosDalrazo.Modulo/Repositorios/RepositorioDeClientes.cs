/*
 * Implements the client repository on top of database package calls: it lists and reads clients,
 * contacts and addresses, creates and updates them, deletes contacts and addresses, stores
 * Salesforce codes against local rows, and runs verification checks. Every call goes through
 * CS_SF_PKGCore or CS_SF_VERIF_PKGCore, using the transaction read from the injected unit of work
 * at call time, so all calls made in one scope share it. Nothing here commits or rolls back. Reads
 * map package rows into Cliente, Contacto and Direccion records, and each client read also queries
 * its payment condition, classifications and observations. Creation runs in order: the parent row
 * is inserted first, and its returned code then keys the child rows.
 */
using Microsoft.Extensions.DependencyInjection;
using static Dalrazo.Bd.Cs_sf_pkg;
using static Dalrazo.Bd.Cs_sf_verif_pkg;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.Filtros;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Jsons.Modelos;
using Dalrazo.Salesforce.Api.Repositorios.Abstracciones;
using static Dalrazo.Salesforce.Api.Repositorios.Abstracciones.IRepositorioDeClientes;

namespace Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo.Repositorios;

/// <summary>
/// Repositorio de clientes para procesos Dalrazo.
/// </summary>
[Repositorio(typeof(IRepositorioDeClientes), ServiceLifetime.Scoped)]
public class RepositorioDeClientes : IRepositorioDeClientes
{
	/// <summary>
	/// Type code passed as the client/provider discriminator to every package call in this class.
	/// Changing it would make every read, write, key and verification target a different set of
	/// rows at once.
	/// </summary>
	private const string Tip_vc = "V";
	
	/// <summary>
	/// Supplies the transaction every package call joins. The class never commits or disposes it;
	/// it only reads the Transaccion property on each call.
	/// </summary>
	readonly IUnidadDeTrabajo unidadDeTrabajo;
	/// <summary>
	/// Request language. Its CultureInfo.Name (for example "es-ES") goes as the idioma parameter to
	/// every create, modify and delete call, and to no read.
	/// </summary>
	readonly IdiomaDePeticion idioma;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="p_unidadDeTrabajo">Unidad de trabajo.</param>
	/// <param name="p_idioma">Idioma.</param>
	public RepositorioDeClientes(IUnidadDeTrabajo p_unidadDeTrabajo,
		IdiomaDePeticion p_idioma)
	{
		// Both dependencies are stored as given, with no null check. A null unit of work or
		// language only fails later, at the first call that reads Transaccion or CultureInfo.
		unidadDeTrabajo = p_unidadDeTrabajo;
		idioma = p_idioma;
	}

	/// <summary>
	/// Evaluated on every access rather than cached. A transaction the unit of work opens or
	/// replaces after construction is still picked up by later calls.
	/// </summary>
	private System.Data.IDbTransaction Transaccion => unidadDeTrabajo.Transaccion;
	

	#region Implementación listado de clientes.
	/// <inheritdoc/>
	public Cliente[] DameClientes(
		string p_empgrupo_cod,
		string p_emp_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null)
	{
		// Condition, order, page and page size are serialized into one configuration string, and
		// the package applies it as its filter. When all four are null, the string is whatever
		// OpcionesListado produces for no options.
		string v_config = Dalrazo.Filtros.LlamadasDalrazo.OpcionesListado(
			p_condicion: p_condicion,
			p_orden: p_orden,
			p_pagina: p_pagina,
			p_elementos: p_elementos);
                                                                                                                                     
		// Passing null as the client code widens the query to every client of the company. Each
		// returned row then goes through the private DameCliente, which makes three more queries
		// per client. A page of 50 clients therefore costs 1 + 150 package calls.
		return CS_SF_PKGCore.DAME_CLIENTE_PROVEEDOR(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_emp_cod: p_emp_cod,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: null,
				p_filter: v_config
		)
		.Select(p_ggclipr => DameCliente(
			p_empgrupo_cod,
			p_ggclipr: p_ggclipr))
		.ToArray();
	}
	#endregion


	#region Implementación lectura de cliente.
	/// <inheritdoc/>
	public Cliente DameCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod)
	{
		//Extraemos el cliente - error en caso de no poder extraerlo.
		var v_ggclipr = CS_SF_PKGCore.DAME_CLIENTE_PROVEEDOR(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod).Single();

		// The public overload only fetches the header row and delegates to the private mapper.
		// Single() throws if no row matches the code, or if more than one does.
		return DameCliente(
			p_empgrupo_cod,
			v_ggclipr);

	}

	/// <summary>
	/// Builds the full Cliente from a header row. Classifications and observations are looked up by
	/// group, type code and client code only, so the company code does not reach them.
	/// </summary>
	private Cliente DameCliente(
		string p_empgrupo_cod,
		IDAME_CLIENTE_PROVEEDOR p_ggclipr)
	{
		// COD must be present. The null-forgiving Value throws InvalidOperationException if the
		// package returns a row without a code.
		int v_ggclipr_cod = p_ggclipr.COD!.Value;
		
		// Rellenamos condiciones de pago para la razón social.
		var v_condicion = CS_SF_PKGCore.DAME_RSOCCONDI(
			Transaccion,
			p_rsocial_cod: p_ggclipr.RSOCIAL_COD).FirstOrDefault();
		// Only the first payment condition of the business name is used, and any others are
		// ignored. With no condition row, RSOCCONDI_DEF is null rather than an empty record.
		CondicionCliente? v_condicionEnviar = v_condicion == null ? null :
			new CondicionCliente(
				Descrip: v_condicion.DESCRIP!,
				Fpago_cod: v_condicion.FPAGO_COD!,
				Diapag1: v_condicion.DIAPAG1,
				Diapag2: v_condicion.DIAPAG2,
				Diapag3: v_condicion.DIAPAG3,
				Fin_mes_sn: v_condicion.FIN_MES_SN!,
				Diapag4: v_condicion.DIAPAG4);

		// Rellenamos clasificaciones y observaciones del cliente.
		var v_ggcliclasi = CS_SF_PKGCore.DAME_GGCLICLASI(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: v_ggclipr_cod
		).ToDictionary(p => p.GGCLATIP_COD!, p => p.GGCLASIF!);
		// Both lookups become dictionaries keyed by type code, so ToDictionary throws
		// ArgumentException if the package returns two rows with the same type. A client with none
		// gets an empty dictionary, not null.
		var v_ggcliprobs = CS_SF_PKGCore.DAME_GGCLIPROBS(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: v_ggclipr_cod
		).ToDictionary(p => p.GGOBSTIP_COD!, p => p.COMENTARIO!);

		// Most fields are copied straight from the header row. COD uses the already unwrapped int,
		// RSOCIAL_NOM is asserted non-null, and the last three arguments come from the extra
		// queries above.
		return new Cliente(
			SF_GGCLIPR: p_ggclipr.SF_GGCLIPR,
			COD: v_ggclipr_cod,
			GGCLIPR_NOM: p_ggclipr.NOMBRE,
			RSOCIAL_COD: p_ggclipr.RSOCIAL_COD,
			WEB: p_ggclipr.WEB,
			RIESGOCON: p_ggclipr.RIESGOCON,
			PORTES_PD: p_ggclipr.PORTES_PD,
			ALBVAL_SN: p_ggclipr.ALBVAL_SN,
			DETALIVA_SN: p_ggclipr.DETALIVA_SN,
			TIPFACTALB: p_ggclipr.TIPFACTALB,
			GVFACNIVEL_COD: p_ggclipr.GVFACNIVEL_COD,
			N_COPFACTU: p_ggclipr.N_COPFACTU,
			N_COPFACCLI: p_ggclipr.N_COPFACCLI,
			F_ALTA: p_ggclipr.F_ALTA,
			F_BAJA: p_ggclipr.F_BAJA,
			NCODPROVE: p_ggclipr.NCODPROVE,
			GGMENVIO_COD: p_ggclipr.GGMENVIO_COD,
			GGVEHICULO_COD: p_ggclipr.GGVEHICULO_COD,
			MONEDAS_COD: p_ggclipr.MONEDAS_COD,
			GGESTADO_COD: p_ggclipr.GGESTADO_COD,
			CENTRAL_COD: p_ggclipr.CENTRAL_COD,
			GATARIFTIP_DEF: p_ggclipr.GATARIFTIP_DEF,
			IDIOMAS_COD: p_ggclipr.IDIOMAS_COD,
			GVAGENTE_COD: p_ggclipr.GVAGENTE_COD,
			GGCLIPR_FAC: p_ggclipr.GGCLIPR_FAC,
			GAUNITIP_PR: p_ggclipr.GAUNITIP_PR,
			FACTUTIPO_COD: p_ggclipr.FACTUTIPO_COD,
			GGALBTIP_COD: p_ggclipr.GGALBTIP_COD,
			GGFACAGRUP_COD: p_ggclipr.GGFACAGRUP_COD,
			MODO_FIRMA_FACT: p_ggclipr.MODO_FIRMA_FACT,
			RSOCIAL_NOM: p_ggclipr.RSOCIAL_NOM!,
			RSOCCONDI_DEF: v_condicionEnviar,
			GgCliClasi: v_ggcliclasi,
			GgCliProbs: v_ggcliprobs
		);

	}

	#endregion Implementación lectura de cliente.


	#region Implementación actualización cliente.
	/// <inheritdoc/>
	public void ActualizaCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		JsonPatchOperacion[] p_valores)
	{
		// Extraemos los parámetros de la petición.
		var v_ggclipr_nom = JsonPatch.Extrae<string>(p_valores, "/ggclipr_nom");
		// Each Extrae call returns a three-item tuple for one patch path. Item3 goes to the named
		// value parameter, Item2 is passed positionally to the parameter that follows it, and
		// Item1 becomes the "S"/"N" flag parameter. Fields of type int and DateTime use the
		// matching generic argument, so the conversion happens inside Extrae.
		var v_web = JsonPatch.Extrae<string>(p_valores, "/web");
		var v_monedas_cod = JsonPatch.Extrae<string>(p_valores, "/monedas_cod");
		var v_idiomas_cod = JsonPatch.Extrae<string>(p_valores, "/idiomas_cod");
		var v_ggestado_cod = JsonPatch.Extrae<string>(p_valores, "/ggestado_cod");
		var v_central_cod = JsonPatch.Extrae<int>(p_valores, "/central_cod");
		var v_f_alta = JsonPatch.Extrae<DateTime>(p_valores, "/f_alta");
		var v_f_baja = JsonPatch.Extrae<DateTime>(p_valores, "/f_baja");
		var v_ggmenvio_cod = JsonPatch.Extrae<string>(p_valores, "/ggmenvio_cod");
		var v_ggvehiculo_cod = JsonPatch.Extrae<string>(p_valores, "/ggvehiculo_cod");
		var v_portes_pd = JsonPatch.Extrae<string>(p_valores, "/portes_pd");
		var v_ggalbtip_cod = JsonPatch.Extrae<string>(p_valores, "/ggalbtip_cod");
		var v_albval_sn = JsonPatch.Extrae<string>(p_valores, "/albval_sn");
		var v_tipfactalb = JsonPatch.Extrae<int>(p_valores, "/tipfactalb");
		var v_gatariftip_def = JsonPatch.Extrae<string>(p_valores, "/gatariftip_def");
		var v_ggfacagrup_cod = JsonPatch.Extrae<string>(p_valores, "/ggfacagrup_cod");
		var v_n_copfactu = JsonPatch.Extrae<int>(p_valores, "/n_copfactu");
		var v_n_copfaccli = JsonPatch.Extrae<int>(p_valores, "/n_copfaccli");
		var v_gvfacnivel_cod = JsonPatch.Extrae<int>(p_valores, "/gvfacnivel_cod");
		var v_ggclipr_fac = JsonPatch.Extrae<int>(p_valores, "/ggclipr_fac");
		var v_factutipo_cod = JsonPatch.Extrae<string>(p_valores, "/factutipo_cod");
		var v_gaunitip_pr = JsonPatch.Extrae<string>(p_valores, "/gaunitip_pr");
		var v_detaliva_sn = JsonPatch.Extrae<string>(p_valores, "/detaliva_sn");
		var v_modo_firma_fact = JsonPatch.Extrae<string>(p_valores, "/modo_firma_fact");
		var v_ncodprove = JsonPatch.Extrae<string>(p_valores, "/ncodprove");
		var v_gvagente_cod = JsonPatch.Extrae<int>(p_valores, "/gvagente_cod");

		// Extraemos los parámetros de la condición de pago.
		var v_rsoccondi_def = JsonPatch.Extrae<string>(p_valores, "/rsoccondi_def");
		// Payment condition fields are read from nested paths under /rsoccondi, while the default
		// condition code sits at the top level as /rsoccondi_def. The nested fields are sent in
		// the same client modification call, not as a separate update.
		var v_rsoccondi_descrip = JsonPatch.Extrae<string>(p_valores, "/rsoccondi/descrip");
		var v_rsoccondi_fpago_cod = JsonPatch.Extrae<string>(p_valores, "/rsoccondi/fpago_cod");
		var v_rsoccondi_diapag1 = JsonPatch.Extrae<int>(p_valores, "/rsoccondi/diapag1");
		var v_rsoccondi_diapag2 = JsonPatch.Extrae<int>(p_valores, "/rsoccondi/diapag2");
		var v_rsoccondi_diapag3 = JsonPatch.Extrae<int>(p_valores, "/rsoccondi/diapag3");
		var v_rsoccondi_diapag4 = JsonPatch.Extrae<int>(p_valores, "/rsoccondi/diapag4");
		// Once all paths are read, the single MODIFICA_CLIENTE call after this line receives every
		// field as a value, positional companion and flag triple, plus the request culture name.
		// Adding a patchable field means adding an Extrae line and a triple in the same order the
		// package expects.
		var v_rsoccondi_fin_mes_sn = JsonPatch.Extrae<string>(p_valores, "/rsoccondi/fin_mes_sn");

		//Procesamos los parámetros.
		CS_SF_PKGCore.MODIFICA_CLIENTE(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_cli_pro: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_ggclipr_nom: v_ggclipr_nom.Item3,
			v_ggclipr_nom.Item2,
			p_ggclipr_nom_sn: v_ggclipr_nom.Item1 ? "S" : "N",
			p_web: v_web.Item3,
			v_web.Item2,
			p_web_sn: v_web.Item1 ? "S" : "N",
			p_monedas_cod: v_monedas_cod.Item3,
			v_monedas_cod.Item2,
			p_monedas_cod_sn: v_monedas_cod.Item1 ? "S" : "N",
			p_idiomas_cod: v_idiomas_cod.Item3,
			v_idiomas_cod.Item2,
			p_idiomas_cod_sn: v_idiomas_cod.Item1 ? "S" : "N",
			p_ggestado_cod: v_ggestado_cod.Item3,
			v_ggestado_cod.Item2,
			p_ggestado_cod_sn: v_ggestado_cod.Item1 ? "S" : "N",
			p_central_cod: v_central_cod.Item3,
			v_central_cod.Item2,
			p_central_cod_sn: v_central_cod.Item1 ? "S" : "N",
			p_f_alta: v_f_alta.Item3,
			v_f_alta.Item2,
			p_f_alta_sn: v_f_alta.Item1 ? "S" : "N",
			p_f_baja: v_f_baja.Item3,
			v_f_baja.Item2,
			p_f_baja_sn: v_f_baja.Item1 ? "S" : "N",
			p_ggmenvio_cod: v_ggmenvio_cod.Item3,
			v_ggmenvio_cod.Item2,
			p_ggmenvio_cod_sn: v_ggmenvio_cod.Item1 ? "S" : "N",
			p_ggvehiculo_cod: v_ggvehiculo_cod.Item3,
			v_ggvehiculo_cod.Item2,
			p_ggvehiculo_cod_sn: v_ggvehiculo_cod.Item1 ? "S" : "N",
			p_portes_pd: v_portes_pd.Item3,
			v_portes_pd.Item2,
			p_portes_pd_sn: v_portes_pd.Item1 ? "S" : "N",
			p_ggalbtip_cod: v_ggalbtip_cod.Item3,
			v_ggalbtip_cod.Item2,
			p_ggalbtip_cod_sn: v_ggalbtip_cod.Item1 ? "S" : "N",
			p_albval_sn: v_albval_sn.Item3,
			v_albval_sn.Item2,
			p_albval_sn_sn: v_albval_sn.Item1 ? "S" : "N",
			p_tipfactalb: v_tipfactalb.Item3,
			v_tipfactalb.Item2,
			p_tipfactalb_sn: v_tipfactalb.Item1 ? "S" : "N",
			p_gatariftip_def: v_gatariftip_def.Item3,
			v_gatariftip_def.Item2,
			p_gatariftip_def_sn: v_gatariftip_def.Item1 ? "S" : "N",
			p_ggfacagrup_cod: v_ggfacagrup_cod.Item3,
			v_ggfacagrup_cod.Item2,
			p_ggfacagrup_cod_sn: v_ggfacagrup_cod.Item1 ? "S" : "N",
			p_n_copfactu: v_n_copfactu.Item3,
			v_n_copfactu.Item2,
			p_n_copfactu_sn: v_n_copfactu.Item1 ? "S" : "N",
			p_n_copfaccli: v_n_copfaccli.Item3,
			v_n_copfaccli.Item2,
			p_n_copfaccli_sn: v_n_copfaccli.Item1 ? "S" : "N",
			p_gvfacnivel_cod: v_gvfacnivel_cod.Item3,
			v_gvfacnivel_cod.Item2,
			p_gvfacnivel_cod_sn: v_gvfacnivel_cod.Item1 ? "S" : "N",
			p_ggclipr_fac: v_ggclipr_fac.Item3,
			v_ggclipr_fac.Item2,
			p_ggclipr_fac_sn: v_ggclipr_fac.Item1 ? "S" : "N",
			p_factutipo_cod: v_factutipo_cod.Item3,
			v_factutipo_cod.Item2,
			p_factutipo_cod_sn: v_factutipo_cod.Item1 ? "S" : "N",
			p_gaunitip_pr: v_gaunitip_pr.Item3,
			v_gaunitip_pr.Item2,
			p_gaunitip_pr_sn: v_gaunitip_pr.Item1 ? "S" : "N",
			p_detaliva_sn: v_detaliva_sn.Item3,
			v_detaliva_sn.Item2,
			p_detaliva_sn_sn: v_detaliva_sn.Item1 ? "S" : "N",
			p_modo_firma_fact: v_modo_firma_fact.Item3,
			v_modo_firma_fact.Item2,
			p_modo_firma_fact_sn: v_modo_firma_fact.Item1 ? "S" : "N",
			p_ncodprove: v_ncodprove.Item3,
			v_ncodprove.Item2,
			p_ncodprove_sn: v_ncodprove.Item1 ? "S" : "N",
			p_gvagente_cod: v_gvagente_cod.Item3,
			v_gvagente_cod.Item2,
			p_gvagente_cod_sn: v_gvagente_cod.Item1 ? "S" : "N",
			p_rsoccondi_def: v_rsoccondi_def.Item3,
			v_rsoccondi_def.Item2,
			p_rsoccondi_def_sn: v_rsoccondi_def.Item1 ? "S" : "N",
			p_descrip: v_rsoccondi_descrip.Item3,
			v_rsoccondi_descrip.Item2,
			p_descrip_sn: v_rsoccondi_descrip.Item1 ? "S" : "N",
			p_fpago_cod: v_rsoccondi_fpago_cod.Item3,
			v_rsoccondi_fpago_cod.Item2,
			p_fpago_cod_sn: v_rsoccondi_fpago_cod.Item1 ? "S" : "N",
			p_diapag1: v_rsoccondi_diapag1.Item3,
			v_rsoccondi_diapag1.Item2,
			p_diapag1_sn: v_rsoccondi_diapag1.Item1 ? "S" : "N",
			p_diapag2: v_rsoccondi_diapag2.Item3,
			v_rsoccondi_diapag2.Item2,
			p_diapag2_sn: v_rsoccondi_diapag2.Item1 ? "S" : "N",
			p_diapag3: v_rsoccondi_diapag3.Item3,
			v_rsoccondi_diapag3.Item2,
			p_diapag3_sn: v_rsoccondi_diapag3.Item1 ? "S" : "N",
			p_diapag4: v_rsoccondi_diapag4.Item3,
			v_rsoccondi_diapag4.Item2,
			p_diapag4_sn: v_rsoccondi_diapag4.Item1 ? "S" : "N",
			p_fin_mes_sn: v_rsoccondi_fin_mes_sn.Item3,
			v_rsoccondi_fin_mes_sn.Item2,
			p_fin_mes_sn_sn: v_rsoccondi_fin_mes_sn.Item1 ? "S" : "N",
			p_idioma_cod: idioma.CultureInfo.Name);

		// Para las clasificaciones en las que viene el cambio de valor y el flag de actualización, actualizamos el cliente concreto.
		var v_ggcliclasi = JsonPatch.ExtraeObjeto(p_valores, "/ggcliclasi");
		
		// ExtraeObjeto gives null when the request has nothing for /ggcliclasi, and then no
		// classification call is made. Otherwise each entry's path is used as the classification
		// type code, with its new value, previous datum and flag sent to MODIFICA_CLASIF_CLI.
		if (v_ggcliclasi != null)
			foreach (var (v_nombre, v_path, v_conValor, v_dato, v_valor) in
				v_ggcliclasi)
				{
					// One package call per classification entry, all inside the same transaction
					// as the client modification above. A failure on any entry fails the whole
					// method, leaving the earlier calls to whatever the unit of work does.
					CS_SF_PKGCore.MODIFICA_CLASIF_CLI(
						Transaccion,
						p_empgrupo_cod: p_empgrupo_cod,
						p_emp_cod: p_emp_cod,
						p_clipro_cod: Tip_vc,
						p_ggclipr_cod: p_ggclipr_cod,
						p_ggclatip_cod: v_path,
						p_ggclasif_cod_vn: Convert.ToString(v_valor),
						p_ggclasif_cod_vv: Convert.ToString(v_dato),
						p_ggclasif_cod_sn: v_conValor ? "S" : "N",
						p_idioma_cod: idioma.CultureInfo.Name);
				}

		// Para las observaciones en las que viene el cambio de valor y el flag de actualización, actualizamos el cliente concreto.
		var v_ggcliprobs = JsonPatch.ExtraeObjeto(p_valores, "/ggcliprobs");
		
		// Observations follow the same pattern as classifications: a null result skips the loop,
		// and each entry's path becomes the observation type code passed to MODIFICA_OBS_CLI.
		if (v_ggcliprobs != null)
			foreach (var (v_nombre, v_path, v_conValor, v_dato, v_valor) in
				v_ggcliprobs)
				{
					// Maps the previous datum to the _vv parameter and the new value to the _vn
					// parameter, the same pairing used for classifications above.
					CS_SF_PKGCore.MODIFICA_OBS_CLI(
						Transaccion,
						p_empgrupo_cod: p_empgrupo_cod,
						p_emp_cod: p_emp_cod,
						p_clipro_cod: Tip_vc,
						p_ggclipr_cod: p_ggclipr_cod,
						p_ggobstip_cod: v_path,
						p_ggcliprobs_vv: Convert.ToString(v_dato),
						p_ggcliprobs_vn: Convert.ToString(v_valor),
						p_ggcliprobs_sn: v_conValor ? "S" : "N",
						p_idioma_cod: idioma.CultureInfo.Name);
				}

	}
	#endregion


	#region Implementación actualización código Salesforce en Cliente.
	/// <inheritdoc/>
	public void ActualizaSfCodEnCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_sf_cod)
	{
		// The row key is the type code and client code joined with ';'. For client 123 this gives
		// "V;123", which the package uses together with the table name GGCLIPR to locate the row.
		string v_key = string.Join(';', Tip_vc, p_ggclipr_cod);
		
		// Arguments are positional here: group, company, Salesforce code, table name, key.
		// Swapping the order of the two string codes would not be caught at compile time.
		CS_SF_PKGCore.ACTUALIZA_CAMPOS_SF(
			Transaccion,
			p_empgrupo_cod,
			p_emp_cod,
			p_sf_cod,
			"GGCLIPR",
			v_key);
	}
	#endregion



	#region Implementación actualización código Salesforce en Contacto.
	/// <inheritdoc/>
	public void ActualizaSfCodEnContacto(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		string p_sf_cod)
	{
		// A contact key has four parts. Client 123 with contact type "COM" and name "Ana" gives
		// "V;123;COM;Ana", matched against the GGCLICONTDEF table.
		string v_key = string.Join(';', Tip_vc, p_ggclipr_cod, p_contactip_cod, p_nombre);

		CS_SF_PKGCore.ACTUALIZA_CAMPOS_SF(
			Transaccion,
			p_empgrupo_cod,
			p_emp_cod,
			p_sf_cod,
			"GGCLICONTDEF",
			v_key);
	}
	#endregion


	#region Implementación actualización código Salesforce en Dirección.
	/// <inheritdoc/>
	public void ActualizaSfCodEnDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		string p_rsocial_cod,
		string p_rsocdir_cod,
		string p_sf_cod)
	{
		// An address key uses the business name code and address code only, with no type code or
		// client code. Business name "R1" and address "02" give "R1;02" for the RSOCDIR table.
		string v_key = string.Join(';', p_rsocial_cod,
			p_rsocdir_cod);

		CS_SF_PKGCore.ACTUALIZA_CAMPOS_SF(
			Transaccion,
			p_empgrupo_cod,
			p_emp_cod,
			p_sf_cod,
			"RSOCDIR",
			v_key);
	}
	#endregion


	#region Implementación eliminación contacto.
	/// <inheritdoc/>
	public void EliminaContacto(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		string p_emp_cod)
	{
		// Deletes a contact identified by client code, contact type and name. The company code
		// comes last in this method's signature but is passed by name, so the order of the
		// signature does not matter here.
		CS_SF_PKGCore.BORRA_CONTACTO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_contactip_cod: p_contactip_cod,
			p_contacto_nom: p_nombre,
			p_idioma_cod: idioma.CultureInfo.Name);
	}
	#endregion


	#region Implementación alta Cliente.
	/// <inheritdoc/>
	public int CreaCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		string? p_sf_cod,
		string p_ggclipr_nom,
		string p_rsocial_cod,
		string p_web,
		string p_portes_pd,
		string p_albval_sn,
		string p_detaliva_sn,
		int p_tipfactalb,
		int p_gvfacnivel_cod,
		int? p_n_copfactu,
		int? p_n_copfaccli,
		DateTime? p_f_alta,
		DateTime? p_f_baja,
		string p_ncodprove,
		string p_ggmenvio_cod,
		string? p_ggvehiculo_cod,
		string p_monedas_cod,
		string p_ggestado_cod,
		int? p_central_cod,
		string p_gatariftip_def,
		string p_idiomas_cod,
		int? p_gvagente_cod,
		int p_ggclipr_fac,
		string p_gaunitip_pr,
		string p_factutipo_cod,
		string p_ggalbtip_cod,
		string p_ggfacagrup_cod,
		string p_modo_firma_fact,
		string p_rsocial_nom,
		CondicionCliente? p_rsoccondi,
		IDictionary<string, string>? p_ggcliclasi,
		IDictionary<string, string>? p_ggcliprobs)
	{
		// The client row must exist before any child row. AltaCliente returns the code the package
		// generates, and both loops below use that code.
		var v_ggclipr_cod = AltaCliente(p_empgrupo_cod, p_emp_cod, p_sf_cod,
			p_ggclipr_nom, p_rsocial_cod, p_web, p_portes_pd, p_albval_sn,
			p_detaliva_sn, p_tipfactalb, p_gvfacnivel_cod, p_n_copfactu,
			p_n_copfaccli, p_f_alta, p_f_baja, p_ncodprove, p_ggmenvio_cod,
			p_ggvehiculo_cod, p_monedas_cod, p_ggestado_cod, p_central_cod,
			p_gatariftip_def, p_idiomas_cod, p_gvagente_cod, p_ggclipr_fac,
			p_gaunitip_pr, p_factutipo_cod, p_ggalbtip_cod, p_ggfacagrup_cod,
			p_modo_firma_fact, p_rsocial_nom, p_rsoccondi);

		// A null dictionary skips classifications entirely. Each key is the classification type,
		// and each value is the classification code, inserted one call at a time.
		if (p_ggcliclasi != null)
			foreach (var (v_ggclatip_cod, v_ggclasif_cod) in p_ggcliclasi)
				CreaClasifCliente(
					p_empgrupo_cod,
					p_emp_cod,
					v_ggclipr_cod,
					v_ggclatip_cod,
					v_ggclasif_cod);

		// Observations are created the same way: the key is the observation type, the value is the
		// text. A null dictionary skips them.
		if (p_ggcliprobs != null)
			foreach (var (v_ggobstip_cod, v_obser) in p_ggcliprobs)
				CreaObsCliente(
					p_empgrupo_cod,
					p_emp_cod,
					v_ggclipr_cod,
					v_ggobstip_cod,
					v_obser);

		// Returns the package-generated client code, for example to store against the Salesforce
		// record afterwards.
		return v_ggclipr_cod;
	}
	#endregion


	#region Implementación lectura de contactos de un cliente.
	/// <inheritdoc/>
	public Contacto[] DameContactos(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null)
	{
		// Same filter serialization as the client listing, applied here to the contact query.
		string v_config = Dalrazo.Filtros.LlamadasDalrazo.OpcionesListado(
			p_condicion: p_condicion,
			p_orden: p_orden,
			p_pagina: p_pagina,
			p_elementos: p_elementos);

		// Null contact type, name and Salesforce code leave the query limited to the client, so
		// every contact of the client passes to the filter. Each row is mapped with the static
		// MapeaContacto.
		return CS_SF_PKGCore.DAME_CONTACTO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_contactip_cod: null,
			p_contacto_nom: null,
			p_sf_cod: null,
			p_filter: v_config)
			.Select(MapeaContacto).ToArray();
	}
	#endregion Implementación lectura de contactos de un cliente.


	#region Implementación lectura de 1 contacto.
	/// <inheritdoc/>
	public Contacto DameContacto(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre)
	{
		// First() throws InvalidOperationException when no contact matches. Unlike the
		// single-client read, a duplicate match is not an error here; the first row is taken.
		var v_contacto = CS_SF_PKGCore.DAME_CONTACTO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_contactip_cod: p_contactip_cod,
			p_contacto_nom: p_nombre,
			p_sf_cod: null
		).First();
		// Mapping is shared with the listing, so both paths return identical records for the same
		// row.
		return MapeaContacto(v_contacto);
	}

	/// <summary>
	/// Positional mapping into Contacto. The argument order must match the record's constructor,
	/// because there are no names here to catch a swapped field.
	/// </summary>
	private static Contacto MapeaContacto(
		IDAME_CONTACTO p_contacto)
		=> new(
			p_contacto.SF_GGCLICONTDEF,
			p_contacto.CONTACTIP_COD,
			p_contacto.NOMBRE,
			p_contacto.TELEFONO,
			p_contacto.TELEFAX,
			p_contacto.EMAIL,
			p_contacto.COMENTARIO,
			p_contacto.TELEFMOVIL,
			p_contacto.RSOCDIR_COD);
	#endregion


	#region Implementación alta contacto.
	/// <inheritdoc/>
	public void CreaContacto(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_emp_cod,
		string p_sf_cod,
		string p_contactip_cod,
		string p_nombre,
		string p_telefonos,
		string p_telefax,
		string p_e_mail,
		string p_comentario,
		string p_telefmovil,
		string p_rsocdir_cod,
		IDictionary<string, string>? p_rsoccontacla)
	{
		// The contact row is created first, because each classification below identifies its
		// contact by client code, contact type and name. Those must already exist when
		// CREA_CLASIF_CONTAC runs.
		CS_SF_PKGCore.CREA_CONTACTO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_sf_cod: p_sf_cod,
			p_contactip_cod: p_contactip_cod,
			p_contacto_nom: p_nombre,
			p_telefonos: p_telefonos,
			p_telefmovil: p_telefmovil,
			p_telefax: p_telefax,
			p_e_mail: p_e_mail,
			p_comentario: p_comentario,
			p_rsocdir_cod: p_rsocdir_cod,
			p_idioma_cod: idioma.CultureInfo.Name);

		// A null dictionary creates no contact classifications. Otherwise each key and value pair
		// becomes one classification type and code.
		if (p_rsoccontacla != null)
			foreach (var (v_ggclatip_cod, v_ggclasif_cod) in p_rsoccontacla)
			{
				CreaClasifContac(
					p_empgrupo_cod: p_empgrupo_cod,
					p_emp_cod: p_emp_cod,
					p_ggclipr_cod: p_ggclipr_cod,
					p_contactip_cod: p_contactip_cod,
					p_contacto_nom: p_nombre,
					p_ggclatip_cod: v_ggclatip_cod,
					p_ggclasif_cod: v_ggclasif_cod);
			}
	}
	#endregion Implementación alta contacto.

	#region Método auxiliar alta de clasificación de contacto de razón social
	/// <summary>
	/// Inserts one classification for a contact, identified by client code, contact type and
	/// contact name.
	/// </summary>
	private void CreaClasifContac(
			string p_empgrupo_cod,
			string p_emp_cod,
			int p_ggclipr_cod,
			string p_contactip_cod,
			string p_contacto_nom,
			string p_ggclatip_cod,
			string p_ggclasif_cod)
	{
		// Positional call. The order is group, company, type code, client, contact type, contact
		// name, classification type, classification code, culture.
		CS_SF_PKGCore.CREA_CLASIF_CONTAC(
				Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				Tip_vc,
				p_ggclipr_cod,
				p_contactip_cod,
				p_contacto_nom,
				p_ggclatip_cod,
				p_ggclasif_cod,
				idioma.CultureInfo.Name);
	}
	#endregion Método auxiliar alta de clasificación de contacto de razón social
	#region Método auxiliar alta.
	/// <summary>
	/// Inserts the client header and its payment condition in one package call. It returns the
	/// generated client code through the out parameter.
	/// </summary>
	private int AltaCliente(
			string p_empgrupo_cod,
			string p_emp_cod,
			string? p_sf_cod,
			string p_ggclipr_nom,
			string p_rsocial_cod,
			string p_web,
			string p_portes_pd,
			string p_albval_sn,
			string p_detaliva_sn,
			int p_tipfactalb,
			int p_gvfacnivel_cod,
			int? p_n_copfactu,
			int? p_n_copfaccli,
			DateTime? p_f_alta,
			DateTime? p_f_baja,
			string p_ncodprove,
			string p_ggmenvio_cod,
			string? p_ggvehiculo_cod,
			string p_monedas_cod,
			string p_ggestado_cod,
			int? p_central_cod,
			string p_gatariftip_def,
			string p_idiomas_cod,
			int? p_gvagente_cod,
			int p_ggclipr_fac,
			string p_gaunitip_pr,
			string p_factutipo_cod,
			string p_ggalbtip_cod,
			string p_ggfacagrup_cod,
			string p_modo_firma_fact,
			string p_rsocial_nom,
			CondicionCliente? p_rsoccondi)
	{
		// The payment condition fields come from p_rsoccondi through null-conditional access, so a
		// null condition sends all seven as null. The default condition code is always sent as
		// null.
		CS_SF_PKGCore.CREA_CLIENTE(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_emp_cod: p_emp_cod,
				p_cli_pro: Tip_vc,
				p_sf_cod: p_sf_cod,
				p_ggclipr_nom: p_ggclipr_nom,
				p_rsocial_cod: p_rsocial_cod,
				p_rsocial_nom: p_rsocial_nom,
				p_web: p_web,
				p_monedas_cod: p_monedas_cod,
				p_idiomas_cod: p_idiomas_cod,
				p_ggestado_cod: p_ggestado_cod,
				p_central_cod: p_central_cod,
				p_f_alta: p_f_alta,
				p_f_baja: p_f_baja,
				p_ggmenvio_cod: p_ggmenvio_cod,
				p_ggvehiculo_cod: p_ggvehiculo_cod,
				p_portes_pd: p_portes_pd,
				p_ggalbtip_cod: p_ggalbtip_cod,
				p_albval_sn: p_albval_sn,
				p_tipfactalb: p_tipfactalb,
				p_gatariftip_def: p_gatariftip_def,
				p_ggfacagrup_cod: p_ggfacagrup_cod,
				p_n_copfactu: p_n_copfactu,
				p_n_copfaccli: p_n_copfaccli,
				p_gvfacnivel_cod: p_gvfacnivel_cod,
				p_ggclipr_fac: p_ggclipr_fac,
				p_factutipo_cod: p_factutipo_cod,
				p_gaunitip_pr: p_gaunitip_pr,
				p_detaliva_sn: p_detaliva_sn,
				p_modo_firma_fact: p_modo_firma_fact,
				p_ncodprove: p_ncodprove,
				p_gvagente_cod: p_gvagente_cod,
				p_rsoccondi_def: null,
				p_descrip: p_rsoccondi?.Descrip,
				p_fpago_cod: p_rsoccondi?.Fpago_cod,
				p_diapag1: p_rsoccondi?.Diapag1,
				p_diapag2: p_rsoccondi?.Diapag2,
				p_diapag3: p_rsoccondi?.Diapag3,
				p_diapag4: p_rsoccondi?.Diapag4,
				p_fin_mes_sn: p_rsoccondi?.Fin_mes_sn,
				p_idioma_cod: idioma.CultureInfo.Name,
				out var v_ggclipr_cod);

		// The out value is nullable. Value throws InvalidOperationException if the package reports
		// no generated code.
		return v_ggclipr_cod!.Value;
	}
	#endregion



	#region Método auxiliar alta de clasificación cliente.
	/// <summary>
	/// Inserts one classification for a newly created client. It is called once per dictionary
	/// entry from CreaCliente.
	/// </summary>
	private void CreaClasifCliente(
			string p_empgrupo_cod,
			string p_emp_cod,
			int p_ggclipr_cod,
			string p_ggclatip_cod,
			string p_ggclasif_cod)
	{
		// Positional call. The argument order is group, company, type code, client, classification
		// type, classification code, culture.
		CS_SF_PKGCore.CREA_CLASIF_CLI(
				Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				Tip_vc,
				p_ggclipr_cod,
				p_ggclatip_cod,
				p_ggclasif_cod,
				idioma.CultureInfo.Name);
	}
	#endregion



	#region Método auxiliar alta de clasificación observación cliente.
	/// <summary>
	/// Inserts one observation for a newly created client, under the given observation type.
	/// </summary>
	private void CreaObsCliente(
			string p_empgrupo_cod,
			string p_emp_cod,
			int p_ggclipr_cod,
			string p_ggobstip_cod,
			string p_obser)
	{
		// Same positional layout as the classification insert, with the observation text in place
		// of the classification code.
		CS_SF_PKGCore.CREA_OBS_CLI(
				Transaccion,
				p_empgrupo_cod,
				p_emp_cod,
				Tip_vc,
				p_ggclipr_cod,
				p_ggobstip_cod,
				p_obser,
				idioma.CultureInfo.Name);
	}
	#endregion



	#region Implementación actualización de contacto.
	/// <inheritdoc/>
	public void ActualizaContacto(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		JsonPatchOperacion[] p_valores)
	{
		// Extraemos los parámetros de la petición.
		var v_telefonos = JsonPatch.Extrae<string>(p_valores, "/telefonos");
		// Contact fields use the same tuple convention as the client update. Item3 is the value,
		// Item2 goes positionally to the next parameter, and Item1 becomes the "S"/"N" flag.
		var v_telefmovil = JsonPatch.Extrae<string>(p_valores, "/telefmovil");
		var v_telefax = JsonPatch.Extrae<string>(p_valores, "/telefax");
		var v_e_mail = JsonPatch.Extrae<string>(p_valores, "/e_mail");
		var v_comentario = JsonPatch.Extrae<string>(p_valores, "/comentario");
		var v_rsocdir_cod = JsonPatch.Extrae<string>(p_valores, "/rsocdir_cod");

		//Procesamos los parámetros.
		CS_SF_PKGCore.MODIFICA_CONTACTO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_cli_pro: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_contactip_cod: p_contactip_cod,
			p_contacto_nom: p_nombre,
			p_telefonos: v_telefonos.Item3,
			v_telefonos.Item2,
			p_telefonos_sn: v_telefonos.Item1 ? "S" : "N",
			p_telefmovil: v_telefmovil.Item3,
			v_telefmovil.Item2,
			p_telefmovil_sn: v_telefmovil.Item1 ? "S" : "N",
			p_telefax: v_telefax.Item3,
			v_telefax.Item2,
			p_telefax_sn: v_telefax.Item1 ? "S" : "N",
			p_e_mail: v_e_mail.Item3,
			v_e_mail.Item2,
			p_e_mail_sn: v_e_mail.Item1 ? "S" : "N",
			p_comentario: v_comentario.Item3,
			v_comentario.Item2,
			p_comentario_sn: v_comentario.Item1 ? "S" : "N",
			p_rsocdir_cod: v_rsocdir_cod.Item3,
			v_rsocdir_cod.Item2,
			p_rsocdir_cod_sn: v_rsocdir_cod.Item1 ? "S" : "N",
			p_idioma_cod: idioma.CultureInfo.Name);

		// Para las clasificaciones en las que viene el cambio de valor y el flag de actualización, actualizamos el cliente concreto.
		var v_ggcliclasi = JsonPatch.ExtraeObjeto(p_valores, "/ggcliclasi");
		
		// Contact classifications are read from the same /ggcliclasi path as client
		// classifications. This method sends them to MODIFICA_CONTACLA for the contact given by
		// type and name.
		if (v_ggcliclasi != null)
			foreach (var (v_nombre, v_path, v_conValor, v_dato, v_valor) in
				v_ggcliclasi)
				{
					// Runs once per entry, in the same transaction as the contact modification
					// above. The entry's path becomes the classification type code.
					CS_SF_PKGCore.MODIFICA_CONTACLA(
						Transaccion,
						p_empgrupo_cod: p_empgrupo_cod,
						p_emp_cod: p_emp_cod,
						p_clipro_cod: Tip_vc,
						p_ggclipr_cod: p_ggclipr_cod,
						p_contactip_cod: p_contactip_cod,
						p_contacto_nom: p_nombre,
						p_ggclatip_cod: v_path,
						p_ggclasif_cod_vn: Convert.ToString(v_valor),
						p_ggclasif_cod_vv: Convert.ToString(v_dato),
						p_ggclasif_cod_sn: v_conValor ? "S" : "N",
						p_idioma_cod: idioma.CultureInfo.Name);
				}
	}
	#endregion

	#region Implementación lectura de direcciones de un cliente.
	/// <inheritdoc/>
	public Direccion[] DameDirecciones(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null)
	{
		// The filter string applies only to the address list query below, not to the client
		// lookup.
		string v_config = Dalrazo.Filtros.LlamadasDalrazo.OpcionesListado(
			p_condicion: p_condicion,
			p_orden: p_orden,
			p_pagina: p_pagina,
			p_elementos: p_elementos);


		// The client header holds the address code stored in each of the five address slots. It is
		// needed to assign each address a type. Single() throws when the client is missing or not
		// unique, and the company code is passed as null.
		IDAME_CLIENTE_PROVEEDOR v_ggclipr = CS_SF_PKGCore.DAME_CLIENTE_PROVEEDOR(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_emp_cod: null,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: p_ggclipr_cod)
			.Single();
		// Addresses are listed for the client with the application code "CLI". An address whose
		// code matches none of the client's slots is mapped to null, so the returned array can
		// hold null entries.
		return CS_SF_PKGCore
			.DAME_LISTA_DIRECCIONES(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: p_ggclipr_cod,
				p_rsocial_cod: null,
				p_aplicativo: "CLI",
				p_sf_cod: null,
				p_filter: v_config)
			.Select(p => MapeaDireccion(v_ggclipr, p)).ToArray();
	}
	#endregion Implementación lectura de direcciones de un cliente.


	#region Implementación lectura de dirección concreta.
	/// <inheritdoc/>
	public Direccion? DameDireccion(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Direccion.TipoDireccion p_tipo)
	{
		// El tipo de dirección depende del cliente, obtenemos los códigos de dirección para mapear el tipo de dirección de la dirección extraída/
		var v_ggclipr = CS_SF_PKGCore.DAME_CLIENTE_PROVEEDOR(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_emp_cod: null,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: p_ggclipr_cod)
			.Single();

		// The switch turns the requested enum into the address type column value. For example,
		// Facturacion becomes "FAC", which is compared with each row's TIPO. An enum value outside
		// the five cases throws NotSupportedException, but only once a non-null row is evaluated.
		IDAME_LISTA_DIRECCIONES? v_direccion = CS_SF_PKGCore
			.DAME_LISTA_DIRECCIONES(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: p_ggclipr_cod,
				p_rsocial_cod: null,
				p_aplicativo: "CLI",
				p_sf_cod: null)
			.Where(p_direccion => p_direccion != null && (p_tipo switch
			{
				Direccion.TipoDireccion.Envio => "ENV",
				Direccion.TipoDireccion.Social => "SOC",
				Direccion.TipoDireccion.Facturacion => "FAC",
				Direccion.TipoDireccion.Administrativo => "COR",
				Direccion.TipoDireccion.PagoRecepcion => "PAG",
				_ => throw new NotSupportedException()
			}) == p_direccion.TIPO)
			.FirstOrDefault();

		// No address of the requested type exists, so the caller gets null instead of an
		// exception.
		if (v_direccion == null) return null;
		
		// The final type is still taken from the client's slot codes, not from TIPO. If the row's
		// code matches no slot, the result is null here too.
		return MapeaDireccion(v_ggclipr, v_direccion);
	}
	#endregion


	#region Método auxiliar para mapear DTO al objeto repositorio.
	/// <summary>
	/// Converts a package address row into Direccion, taking the type from which slot of the client
	/// holds the row's address code.
	/// </summary>
	private static Direccion MapeaDireccion(
		IDAME_CLIENTE_PROVEEDOR p_ggclipr,
		IDAME_LISTA_DIRECCIONES p_direccion)
	{
		// The address type is decided by comparing codes, so the same address row can map to
		// different types for different clients.
		Direccion.TipoDireccion? v_tipo = MapeaTipoDireccion(p_ggclipr, p_direccion.RSOCDIR_COD);
		
		// Addresses that fill none of the five slots are returned as null, and the callers above
		// pass that null on.
		if (v_tipo == null)
		{
			return null!;
		}
		
		return new Direccion(
			p_direccion.SF_RSOCDIR,
			v_tipo.Value,
			p_direccion.RSOCDIR_COD,
			p_direccion.RSOCDIR_NOM,
			p_direccion.DIR,
			p_direccion.COD_POSTAL,
			p_direccion.ISO_COD,
			p_direccion.PROVI_COD,
			p_direccion.POBLAC_COD,
			p_direccion.POBLAC_NOM,
			p_direccion.TELEFONO,
			p_direccion.TELEFAX,
			p_direccion.EMAIL,
			p_direccion.GGMENVIO_COD);
	}

	private static Direccion.TipoDireccion? MapeaTipoDireccion(IDAME_CLIENTE_PROVEEDOR p_ggclipr, string p_rsocdir_cod)
	{
		// Checks run in a fixed order, and the first match wins. If the social and shipping slots
		// both hold "01", an address with code "01" maps to Social. Because string equality treats
		// null == null as true, a null code matches the first slot that is also null.
		if (p_rsocdir_cod == p_ggclipr.RSOCDIR_SOC) return Direccion.TipoDireccion.Social;
		if (p_rsocdir_cod == p_ggclipr.RSOCDIR_ENV) return Direccion.TipoDireccion.Envio;
		if (p_rsocdir_cod == p_ggclipr.RSOCDIR_FAC) return Direccion.TipoDireccion.Facturacion;
		if (p_rsocdir_cod == p_ggclipr.RSOCDIR_PAG) return Direccion.TipoDireccion.PagoRecepcion;
		
		// The administrative slot is checked last, so a code shared with any other slot never maps
		// to Administrativo.
		if (p_rsocdir_cod == p_ggclipr.RSOCDIR_COR) return Direccion.TipoDireccion.Administrativo;

		return null;
	}
	#endregion

	#region Implementación alta dirección.
	/// <inheritdoc/>
	public string CreaDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_tipo,
		string p_rscodir_nom,
		string p_dir,
		string p_cod_postal,
		string p_paises_cod,
		string p_provi_cod,
		string p_poblac_cod,
		string p_poblac_nom,
		string p_telefonos,
		string p_telefax,
		string p_e_mail,
		string p_ggmenvio_cod)
	{
		// Receives the address code the package generates, which is returned to the caller.
		string v_rsocdir_cod;

		// Creates an address of the given type for the client. The type is a raw string here, not
		// the Direccion.TipoDireccion enum used for reads.
		CS_SF_PKGCore.CREA_RSOCDIRCLI(
				Transaccion,
				p_empgrupo_cod: p_empgrupo_cod,
				p_emp_cod: p_emp_cod,
				p_clipro_cod: Tip_vc,
				p_ggclipr_cod: p_ggclipr_cod,
				p_tipo: p_tipo,
				p_rsocdir_nom: p_rscodir_nom,
				p_dir: p_dir,
				p_cod_postal: p_cod_postal,
				p_poblac_cod: p_poblac_cod,
				p_poblac_nom: p_poblac_nom,
				p_provi_cod: p_provi_cod,
				p_paises_cod: p_paises_cod,
				p_telefonos: p_telefonos,
				p_telefax: p_telefax,
				p_e_mail: p_e_mail,
				p_ggmenvio_cod: p_ggmenvio_cod,
				p_idioma_cod: idioma.CultureInfo.Name,
				out v_rsocdir_cod);
		
		// Returns the generated address code. The null-forgiving operator only silences the
		// nullable warning and adds no check at run time.
		return v_rsocdir_cod!;
	}
	#endregion

	#region Implementación actualización dirección.
	/// <inheritdoc/>
	public void ActualizaDireccion(
	string p_empgrupo_cod,
	string p_emp_cod,
	int p_ggclipr_cod,
	string p_tipo,
	JsonPatchOperacion[] p_peticion)
	{
		// Extraemos los parámetros de la petición.
		var v_rsocdir_cod = JsonPatch.Extrae<string>(p_peticion, "/rsocdir_cod");
		// Address fields use the tuple convention of the other updates. Item3 is the value, Item2
		// goes positionally, and Item1 becomes the flag.
		var v_rsocdir_nom = JsonPatch.Extrae<string>(p_peticion, "/rsocdir_nom");
		var v_dir = JsonPatch.Extrae<string>(p_peticion, "/dir");
		var v_cod_postal = JsonPatch.Extrae<string>(p_peticion, "/cod_postal");
		var v_poblac_cod = JsonPatch.Extrae<string>(p_peticion, "/poblac_cod");
		var v_poblac_nom = JsonPatch.Extrae<string>(p_peticion, "/poblac_nom");
		var v_provi_cod = JsonPatch.Extrae<string>(p_peticion, "/provi_cod");
		// The patch path /iso_cod feeds the p_paises_cod parameter, so requests must use that path
		// name for the country.
		var v_iso_cod = JsonPatch.Extrae<string>(p_peticion, "/iso_cod");
		var v_telefonos = JsonPatch.Extrae<string>(p_peticion, "/telefonos");
		var v_telefax = JsonPatch.Extrae<string>(p_peticion, "/telefax");
		var v_e_mail = JsonPatch.Extrae<string>(p_peticion, "/e_mail");
		var v_ggmenvio_cod = JsonPatch.Extrae<string>(p_peticion, "/ggmenvio_cod");

		//Procesamos los parámetros.
		CS_SF_PKGCore.MODIFICA_RSOCDIRCLI(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_emp_cod: p_emp_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_tipo: p_tipo,
			p_rsocdir_nom: v_rsocdir_nom.Item3,
			v_rsocdir_nom.Item2,
			p_rsocdir_nom_sn: v_rsocdir_nom.Item1 ? "S" : "N",
			p_dir: v_dir.Item3,
			v_dir.Item2,
			p_dir_sn: v_dir.Item1 ? "S" : "N",
			p_cod_postal: v_cod_postal.Item3,
			v_cod_postal.Item2,
			p_cod_postal_sn: v_cod_postal.Item1 ? "S" : "N",
			p_poblac_cod: v_poblac_cod.Item3,
			v_poblac_cod.Item2,
			p_poblac_cod_sn: v_poblac_cod.Item1 ? "S" : "N",
			p_poblac_nom: v_poblac_nom.Item3,
			v_poblac_nom.Item2,
			p_poblac_nom_sn: v_poblac_nom.Item1 ? "S" : "N",
			p_provi_cod: v_provi_cod.Item3,
			v_provi_cod.Item2,
			p_provi_cod_sn: v_provi_cod.Item1 ? "S" : "N",
			p_paises_cod: v_iso_cod.Item3,
			v_iso_cod.Item2,
			p_paises_cod_sn: v_iso_cod.Item1 ? "S" : "N",
			p_telefonos: v_telefonos.Item3,
			v_telefonos.Item2,
			p_telefonos_sn: v_telefonos.Item1 ? "S" : "N",
			p_telefax: v_telefax.Item3,
			v_telefax.Item2,
			p_telefax_sn: v_telefax.Item1 ? "S" : "N",
			p_e_mail: v_e_mail.Item3,
			v_e_mail.Item2,
			p_e_mail_sn: v_e_mail.Item1 ? "S" : "N",
			p_ggmenvio_cod: v_ggmenvio_cod.Item3,
			v_ggmenvio_cod.Item2,
			p_ggmenvio_cod_sn: v_ggmenvio_cod.Item1 ? "S" : "N",
			p_rsocdir_cod: v_rsocdir_cod.Item3,
			v_rsocdir_cod.Item2,
			p_rsocdir_cod_sn: v_rsocdir_cod.Item1 ? "S" : "N",
			p_idioma: idioma.CultureInfo.Name);
	}
	#endregion


	#region Implementación baja de dirección.
	/// <inheritdoc/>
	public void EliminaDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_tipo)
	{
		// Deletes the client's address of the given type. The address is selected by its type
		// string rather than by an address code.
		CS_SF_PKGCore.BORRA_RSOCDIRCLI(
					Transaccion,
					p_empgrupo_cod: p_empgrupo_cod,
					p_emp_cod: p_emp_cod,
					p_clipro_cod: Tip_vc,
					p_ggclipr_cod: p_ggclipr_cod,
					p_tipo: p_tipo,
					p_idioma: idioma.CultureInfo.Name);
	}
	#endregion

	#region Implementación verificación cliente.
	/// <inheritdoc/>
	public VerificacionDatos VerificaCliente(
	string p_empgrupo_cod,
	int p_ggclipr_cod)
	{
		// The package reports the result as a nullable decimal through the out parameter.
		CS_SF_VERIF_PKGCore.VERIF_CLIPRO(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_valor: out decimal? v_valor);

		// A value of 1 maps to CorrectoSuficiente and 0 to CorrectoCargaParcial. Any other value,
		// including null (a lifted comparison with null is false), throws NotSupportedException.
		return v_valor == 1 ? VerificacionDatos.CorrectoSuficiente
			: v_valor == 0 ? VerificacionDatos.CorrectoCargaParcial
			: throw new NotSupportedException();
	}
	#endregion Implementación verificación cliente.



	#region Implementación verificación contacto.
	/// <inheritdoc/>
	public VerificacionDatos VerificaContacto(
		string p_contactip_cod)
	{
		// Checks only the contact type code, with no group or client. The result uses the same 1,
		// 0 or exception mapping as the client check.
		CS_SF_VERIF_PKGCore.VERIF_CONTACTIP(
			Transaccion,
			p_contactip_cod: p_contactip_cod,
			p_valor: out decimal? v_valor);

		return v_valor == 1 ? VerificacionDatos.CorrectoSuficiente
			: v_valor == 0 ? VerificacionDatos.CorrectoCargaParcial
			: throw new NotSupportedException();
	}
	#endregion



	#region Implementación verificación contacto de cliente.
	/// <inheritdoc/>
	public VerificacionDatos VerificaContactoCliente(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre)
	{
		// Checks one contact of one client, identified by group, client code, contact type and
		// name.
		CS_SF_VERIF_PKGCore.VERIF_CLIPRO_CONTAC(
			Transaccion,
			p_empgrupo_cod: p_empgrupo_cod,
			p_clipro_cod: Tip_vc,
			p_ggclipr_cod: p_ggclipr_cod,
			p_contactip_cod: p_contactip_cod,
			p_contacto_nom: p_nombre,
			p_valor: out decimal? v_valor);

		// Uses the same mapping as the other two checks: 1 gives CorrectoSuficiente, 0 gives
		// CorrectoCargaParcial, and null or any other value throws.
		return v_valor == 1 ? VerificacionDatos.CorrectoSuficiente
			: v_valor == 0 ? VerificacionDatos.CorrectoCargaParcial
			: throw new NotSupportedException();
	}
	#endregion Implementación verificación contacto de cliente.
}
