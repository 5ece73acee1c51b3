using Dalrazo.Filtros;
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Salesforce.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio de ofertas de venta, con sus revisiones, capítulos y líneas.
/// </summary>
public interface IRepositorioDeOfertasVenta
{
	/// <summary>
	/// Revisión de una oferta con sus clasificaciones, observaciones y descuentos.
	/// </summary>
	public record Oferta(
		string Ggofetip_cod,
		int? N_ofe,
		int? N_revision,
		string? Sf_quote,
		string? Sf_ggclipr,
		int? Ggclipr_cod,
		DateTime? F_caducidad,
		string? Ggestado_cod,
		decimal? I_linext,
		decimal? I_ofeext,
		string? Monedas_cod,
		DateTime? F_ofe,
		string? Atte,
		IDictionary<string, string> Ggofeclasi,
		IDictionary<string, Observacion> Ggofeobs,
		IDictionary<string, Descuento> Descuentos);

	/// <summary>
	/// Observación de una oferta.
	/// </summary>
	public record Observacion(string Comentario, string Incid_sn);

	/// <summary>
	/// Descuento de una revisión.
	/// </summary>
	public record Descuento(decimal Pji_valor, decimal I_baseext, decimal I_dtorext);

	/// <summary>
	/// Oferta recién creada.
	/// </summary>
	public record OfertaCreada(
		string Ggofetip_cod,
		int N_ofe,
		int N_revision,
		int Ggclipr_cod,
		DateTime F_ofe,
		decimal I_ofeext,
		CapituloCreado[] Capitulos);

	/// <summary>
	/// Capítulo que se crea con una oferta.
	/// </summary>
	public record NuevoCapitulo(string Descrip, NuevaLinea[] Lineas);

	/// <summary>
	/// Línea que se crea con un capítulo.
	/// </summary>
	public record NuevaLinea(
		string? Sf_ggofelin,
		string Gaart_cod,
		string Descrip,
		string Gaalmnom_cod,
		decimal C_uni1,
		decimal? Pr_precio,
		decimal? Pj_dtomed,
		string? Obser,
		DateTime? F_entrprev,
		IDictionary<string, string>? Ggofelcla,
		IDictionary<string, string>? Ggofelobs);

	/// <summary>
	/// Capítulo recién creado.
	/// </summary>
	public record CapituloCreado(int N_capitulo, string Descrip, LineaCreada[] Lineas);

	/// <summary>
	/// Línea recién creada.
	/// </summary>
	public record LineaCreada(
		int N_lin,
		string? Gaart_cod,
		string Descrip,
		string Gaalmnom_cod,
		decimal C_uni1,
		decimal? Pr_precio,
		decimal? Pj_dtomed,
		decimal I_netoext);

	/// <summary>
	/// Línea de una revisión con sus clasificaciones y observaciones.
	/// </summary>
	public record Linea(
		string Ggofetip_cod,
		string? Descrip,
		decimal? Pj_dtomed,
		int? N_ofe,
		int? N_revision,
		int? N_lin,
		string? Sf_ggofelin,
		string? Sf_quote,
		string? Gaart_cod,
		decimal? C_uni1,
		decimal? Pr_precio,
		decimal? I_brutoemp,
		decimal? I_netoext,
		IDictionary<string, string> Ggofelcla,
		IDictionary<string, string> Ggofelobs);

	/// <summary>
	/// Qué admite una verificación: que el dato exista o que no exista.
	/// </summary>
	public enum Permite { existe0, noExiste1 }

	/// <summary>
	/// Resultado de una verificación de oferta.
	/// </summary>
	public enum VerificacionOferta { noExisteCorrecto, noExisteIncorrecto, existeParcial, existeCorrecto, existeIncorrecto }

	/// <summary>
	/// Lee una oferta.
	/// </summary>
	Oferta DameOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe);

	/// <summary>
	/// Lista las ofertas con las opciones de listado.
	/// </summary>
	Oferta[] DameOfertas(string p_empgrupo_cod, string p_emp_cod, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);

	/// <summary>
	/// Lee una revisión de una oferta.
	/// </summary>
	Oferta DameRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision);

	/// <summary>
	/// Lista las revisiones de una oferta con las opciones de listado.
	/// </summary>
	Oferta[] DameRevisiones(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);

	/// <summary>
	/// Crea una oferta con sus capítulos, líneas, clasificaciones y observaciones.
	/// </summary>
	OfertaCreada CreaOferta(string p_empgrupo_cod, string p_emp_cod, string p_sf_quote, string p_sf_oportunidad, string p_ggofetip_cod, int p_ggclipr_cod, DateTime p_f_ofe, string p_ggestado_cod, string? p_su_ref_ofe, string p_ggestcampa_cod, string p_monedas_cod, string? p_rsocdir_env, string? p_rsocdir_fac, NuevoCapitulo[] p_capitulos, IDictionary<string, string>? p_ggofeclasi = null, IDictionary<string, string>? p_ggofeobs = null);

	/// <summary>
	/// Borra una revisión de una oferta.
	/// </summary>
	void BorrarOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision);

	/// <summary>
	/// Actualiza una revisión, sus clasificaciones y observaciones con un JSON Patch.
	/// </summary>
	void ActualizaOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, JsonPatchOperacion[] p_valores);

	/// <summary>
	/// Guarda el código de Salesforce de una revisión.
	/// </summary>
	void ActualizaSfCodEnOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, string p_sf_cod);

	/// <summary>
	/// Guarda el código de Salesforce de una línea.
	/// </summary>
	void ActualizaSfCodEnLineaDeOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_lin, string p_sf_cod);

	/// <summary>
	/// Lee una línea de un capítulo.
	/// </summary>
	Linea DameLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_capitulo, int p_n_lin);

	/// <summary>
	/// Lista las líneas de un capítulo con las opciones de listado.
	/// </summary>
	Linea[] DameLineas(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_n_capitulo, Condicion p_condicion, Ordenacion p_orden, int? p_pagina, int? p_elementos);

	/// <summary>
	/// Crea una línea en un capítulo con sus clasificaciones y observaciones.
	/// </summary>
	LineaCreada CreaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, string? p_sf_ggofelin, string p_gaart_cod, string p_descrip, string p_gaalmnom_cod, decimal p_c_uni1, decimal? p_pr_precio, decimal? p_pj_dtomed, string? p_obser, DateTime? p_f_entrprev, IDictionary<string, string>? p_ggofelclasi, IDictionary<string, string>? p_ggofelobs);

	/// <summary>
	/// Actualiza una línea, sus clasificaciones y observaciones con un JSON Patch.
	/// </summary>
	void ActualizaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_lin, JsonPatchOperacion[] p_valores);

	/// <summary>
	/// Borra una línea.
	/// </summary>
	void BorrarLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_lin);

	/// <summary>
	/// Actualiza la dirección de un tipo (ENV, FAC) de una oferta con un JSON Patch.
	/// </summary>
	void ActualizaDirecion(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, string p_tipo, JsonPatchOperacion[] p_valores);

	/// <summary>
	/// Verifica una oferta.
	/// </summary>
	VerificacionOferta VerificaOferta(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, Permite p_permite);

	/// <summary>
	/// Verifica la última revisión de una oferta.
	/// </summary>
	VerificacionOferta VerificaUltimaRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, Permite p_permite);

	/// <summary>
	/// Verifica una revisión de una oferta.
	/// </summary>
	VerificacionOferta VerificaRevision(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, Permite p_permite);

	/// <summary>
	/// Verifica un capítulo, tras verificar la revisión con la función dada.
	/// </summary>
	VerificacionOferta VerificaCapitulo(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, Permite p_permite, Func<string, string, string, int, int, Permite, VerificacionOferta> p_verificaRevision);

	/// <summary>
	/// Verifica una línea, tras verificar el capítulo y la revisión con la función dada.
	/// </summary>
	VerificacionOferta VerificaLinea(string p_empgrupo_cod, string p_emp_cod, string p_ggofetip_cod, int p_n_ofe, int p_n_revision, int p_capitulo, int p_n_linea, Permite p_permite, Func<string, string, string, int, int, Permite, VerificacionOferta> p_verificaRevision);
}
