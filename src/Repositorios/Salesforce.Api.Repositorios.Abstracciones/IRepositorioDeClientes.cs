using Dalrazo.Filtros;
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Salesforce.Api.Repositorios.Abstracciones;

/// <summary>
/// Repositorio de clientes, sus contactos y sus direcciones.
/// </summary>
public interface IRepositorioDeClientes
{
	/// <summary>
	/// Cliente con su condición de pago, clasificaciones y observaciones.
	/// </summary>
	public record Cliente(
		string? SF_GGCLIPR,
		int COD,
		string? GGCLIPR_NOM,
		string? RSOCIAL_COD,
		string? WEB,
		decimal? RIESGOCON,
		string? PORTES_PD,
		string? ALBVAL_SN,
		string? DETALIVA_SN,
		int? TIPFACTALB,
		int? GVFACNIVEL_COD,
		int? N_COPFACTU,
		int? N_COPFACCLI,
		DateTime? F_ALTA,
		DateTime? F_BAJA,
		string? NCODPROVE,
		string? GGMENVIO_COD,
		string? GGVEHICULO_COD,
		string? MONEDAS_COD,
		string? GGESTADO_COD,
		int? CENTRAL_COD,
		string? GATARIFTIP_DEF,
		string? IDIOMAS_COD,
		int? GVAGENTE_COD,
		int? GGCLIPR_FAC,
		string? GAUNITIP_PR,
		string? FACTUTIPO_COD,
		string? GGALBTIP_COD,
		string? GGFACAGRUP_COD,
		string? MODO_FIRMA_FACT,
		string RSOCIAL_NOM,
		CondicionCliente? RSOCCONDI_DEF,
		IDictionary<string, string> GgCliClasi,
		IDictionary<string, string> GgCliProbs);

	/// <summary>
	/// Condición de pago de la razón social del cliente.
	/// </summary>
	public record CondicionCliente(
		string Descrip,
		string Fpago_cod,
		int? Diapag1,
		int? Diapag2,
		int? Diapag3,
		int? Diapag4,
		string Fin_mes_sn);

	/// <summary>
	/// Contacto de un cliente.
	/// </summary>
	public record Contacto(
		string? Sf_ggclicontdef,
		string? Contactip_cod,
		string? Nombre,
		string? Telefonos,
		string? Telefax,
		string? E_mail,
		string? Comentario,
		string? Telefmovil,
		string? Rsocdir_cod);

	/// <summary>
	/// Dirección de la razón social de un cliente, con el tipo que tiene para él.
	/// </summary>
	public record Direccion(
		string? Sf_rsocdir,
		Direccion.TipoDireccion Tipo,
		string Rsocdir_cod,
		string? Rsocdir_nom,
		string? Dir,
		string? Cod_postal,
		string? Iso_cod,
		string? Provi_cod,
		string? Poblac_cod,
		string? Poblac_nom,
		string? Telefonos,
		string? Telefax,
		string? E_mail,
		string? Ggmenvio_cod)
	{
		/// <summary>
		/// Tipo de dirección.
		/// </summary>
		public enum TipoDireccion { Social, Envio, Facturacion, Administrativo, PagoRecepcion }
	}

	/// <summary>
	/// Resultado de una verificación.
	/// </summary>
	public enum VerificacionDatos { CorrectoSuficiente, CorrectoCargaParcial }

	/// <summary>
	/// Lista los clientes con las opciones de listado.
	/// </summary>
	Cliente[] DameClientes(
		string p_empgrupo_cod,
		string p_emp_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null);

	/// <summary>
	/// Lee un cliente.
	/// </summary>
	Cliente DameCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod);

	/// <summary>
	/// Actualiza un cliente con un JSON Patch.
	/// </summary>
	void ActualizaCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		JsonPatchOperacion[] p_valores);

	/// <summary>
	/// Guarda el código de Salesforce de un cliente.
	/// </summary>
	void ActualizaSfCodEnCliente(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_sf_cod);

	/// <summary>
	/// Guarda el código de Salesforce de un contacto.
	/// </summary>
	void ActualizaSfCodEnContacto(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		string p_sf_cod);

	/// <summary>
	/// Guarda el código de Salesforce de una dirección.
	/// </summary>
	void ActualizaSfCodEnDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		string p_rsocial_cod,
		string p_rsocdir_cod,
		string p_sf_cod);

	/// <summary>
	/// Elimina un contacto.
	/// </summary>
	void EliminaContacto(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		string p_emp_cod);

	/// <summary>
	/// Crea un cliente con su condición de pago, clasificaciones y observaciones; devuelve su código.
	/// </summary>
	int CreaCliente(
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
		IDictionary<string, string>? p_ggcliprobs);

	/// <summary>
	/// Lista los contactos de un cliente con las opciones de listado.
	/// </summary>
	Contacto[] DameContactos(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null);

	/// <summary>
	/// Lee un contacto de un cliente.
	/// </summary>
	Contacto DameContacto(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre);

	/// <summary>
	/// Crea un contacto de un cliente con sus clasificaciones.
	/// </summary>
	void CreaContacto(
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
		IDictionary<string, string>? p_rsoccontacla);

	/// <summary>
	/// Actualiza un contacto y sus clasificaciones con un JSON Patch.
	/// </summary>
	void ActualizaContacto(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre,
		JsonPatchOperacion[] p_valores);

	/// <summary>
	/// Lista las direcciones de un cliente con las opciones de listado.
	/// </summary>
	Direccion[] DameDirecciones(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Condicion? p_condicion = null,
		Ordenacion? p_orden = null,
		int? p_pagina = null,
		int? p_elementos = null);

	/// <summary>
	/// Lee la dirección de un tipo de un cliente; null si no la tiene.
	/// </summary>
	Direccion? DameDireccion(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		Direccion.TipoDireccion p_tipo);

	/// <summary>
	/// Crea una dirección de un tipo (SOC, ENV, FAC, PAG, COR) para un cliente; devuelve su código.
	/// </summary>
	string CreaDireccion(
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
		string p_ggmenvio_cod);

	/// <summary>
	/// Actualiza la dirección de un tipo de un cliente con un JSON Patch.
	/// </summary>
	void ActualizaDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_tipo,
		JsonPatchOperacion[] p_peticion);

	/// <summary>
	/// Elimina la dirección de un tipo de un cliente.
	/// </summary>
	void EliminaDireccion(
		string p_empgrupo_cod,
		string p_emp_cod,
		int p_ggclipr_cod,
		string p_tipo);

	/// <summary>
	/// Verifica si existe el cliente.
	/// </summary>
	VerificacionDatos VerificaCliente(
		string p_empgrupo_cod,
		int p_ggclipr_cod);

	/// <summary>
	/// Verifica si existe el tipo de contacto.
	/// </summary>
	VerificacionDatos VerificaContacto(
		string p_contactip_cod);

	/// <summary>
	/// Verifica si existe el contacto del cliente.
	/// </summary>
	VerificacionDatos VerificaContactoCliente(
		string p_empgrupo_cod,
		int p_ggclipr_cod,
		string p_contactip_cod,
		string p_nombre);
}
