// Sustituto de la base de datos Oracle del ERP Dalrazo: envoltorios de la generación nueva del paquete CS_SF_PKG
// (CS_SF_PKGCore) y sus filas, que hacen el trabajo de cada procedimiento sobre SQLite.
using System.Data;
using static Dalrazo.Bd.Erp;

namespace Dalrazo.Bd;

public static partial class Cs_sf_pkg
{
	/// <summary>
	/// Fila de DAME_CLIENTE_PROVEEDOR.
	/// </summary>
	public interface IDAME_CLIENTE_PROVEEDOR
	{
		int? COD { get; }
		string? SF_GGCLIPR { get; }
		string? NOMBRE { get; }
		string? RSOCIAL_COD { get; }
		string? RSOCIAL_NOM { get; }
		string? WEB { get; }
		decimal? RIESGOCON { get; }
		string? PORTES_PD { get; }
		string? ALBVAL_SN { get; }
		string? DETALIVA_SN { get; }
		int? TIPFACTALB { get; }
		int? GVFACNIVEL_COD { get; }
		int? N_COPFACTU { get; }
		int? N_COPFACCLI { get; }
		DateTime? F_ALTA { get; }
		DateTime? F_BAJA { get; }
		string? NCODPROVE { get; }
		string? GGMENVIO_COD { get; }
		string? GGVEHICULO_COD { get; }
		string? MONEDAS_COD { get; }
		string? GGESTADO_COD { get; }
		int? CENTRAL_COD { get; }
		string? GATARIFTIP_DEF { get; }
		string? IDIOMAS_COD { get; }
		int? GVAGENTE_COD { get; }
		int? GGCLIPR_FAC { get; }
		string? GAUNITIP_PR { get; }
		string? FACTUTIPO_COD { get; }
		string? GGALBTIP_COD { get; }
		string? GGFACAGRUP_COD { get; }
		string? MODO_FIRMA_FACT { get; }
		string? RSOCDIR_SOC { get; }
		string? RSOCDIR_ENV { get; }
		string? RSOCDIR_FAC { get; }
		string? RSOCDIR_PAG { get; }
		string? RSOCDIR_COR { get; }
	}

	/// <summary>
	/// Fila de DAME_RSOCCONDI.
	/// </summary>
	public interface IDAME_RSOCCONDI
	{
		string? DESCRIP { get; }
		string? FPAGO_COD { get; }
		int? DIAPAG1 { get; }
		int? DIAPAG2 { get; }
		int? DIAPAG3 { get; }
		int? DIAPAG4 { get; }
		string? FIN_MES_SN { get; }
	}

	/// <summary>
	/// Fila de DAME_GGCLICLASI.
	/// </summary>
	public interface IDAME_GGCLICLASI
	{
		string? GGCLATIP_COD { get; }
		string? GGCLASIF { get; }
	}

	/// <summary>
	/// Fila de DAME_GGCLIPROBS.
	/// </summary>
	public interface IDAME_GGCLIPROBS
	{
		string? GGOBSTIP_COD { get; }
		string? COMENTARIO { get; }
	}

	/// <summary>
	/// Fila de DAME_LISTA_DIRECCIONES.
	/// </summary>
	public interface IDAME_LISTA_DIRECCIONES
	{
		string? TIPO { get; }
		string RSOCDIR_COD { get; }
		string? SF_RSOCDIR { get; }
		string? RSOCDIR_NOM { get; }
		string? DIR { get; }
		string? COD_POSTAL { get; }
		string? ISO_COD { get; }
		string? PROVI_COD { get; }
		string? POBLAC_COD { get; }
		string? POBLAC_NOM { get; }
		string? TELEFONO { get; }
		string? TELEFAX { get; }
		string? EMAIL { get; }
		string? GGMENVIO_COD { get; }
	}

	/// <summary>
	/// Fila de DAME_CONTACTO.
	/// </summary>
	public interface IDAME_CONTACTO
	{
		string? SF_GGCLICONTDEF { get; }
		string? CONTACTIP_COD { get; }
		string? NOMBRE { get; }
		string? TELEFONO { get; }
		string? TELEFAX { get; }
		string? EMAIL { get; }
		string? COMENTARIO { get; }
		string? TELEFMOVIL { get; }
		string? RSOCDIR_COD { get; }
	}

	/// <summary>
	/// Generación nueva del paquete CS_SF_PKG.
	/// </summary>
	public static class CS_SF_PKGCore
	{
		const string DondeCliente = "EMPGRUPO_COD = @p_empgrupo_cod and CLI_PRO = @p_clipro_cod and COD = @p_ggclipr_cod";

		static string RazonSocial(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod)
			=> Valor<string>(p_transaccion, $"select RSOCIAL_COD from GGCLIPR where {DondeCliente}", new { p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod });

		static string Tipo(string p_tipo) => p_tipo is "SOC" or "ENV" or "FAC" or "PAG" or "COR"
			? p_tipo : throw new ArgumentException($"Tipo de dirección no admitido: {p_tipo}");

		public static IEnumerable<IDAME_CLIENTE_PROVEEDOR> DAME_CLIENTE_PROVEEDOR(IDbTransaction p_transaccion, string p_empgrupo_cod, string? p_emp_cod, string p_clipro_cod, int? p_ggclipr_cod, string? p_filter = null)
			=> Lee<IDAME_CLIENTE_PROVEEDOR>(p_transaccion,
				"select * from GGCLIPR where EMPGRUPO_COD = @p_empgrupo_cod and CLI_PRO = @p_clipro_cod"
				+ " and (@p_emp_cod is null or EMP_COD = @p_emp_cod) and (@p_ggclipr_cod is null or COD = @p_ggclipr_cod)",
				new { p_empgrupo_cod, p_emp_cod, p_clipro_cod, p_ggclipr_cod }, p_filter);

		public static IEnumerable<IDAME_RSOCCONDI> DAME_RSOCCONDI(IDbTransaction p_transaccion, string? p_rsocial_cod)
			=> Lee<IDAME_RSOCCONDI>(p_transaccion, "select * from RSOCCONDI where RSOCIAL_COD = @p_rsocial_cod", new { p_rsocial_cod });

		public static IEnumerable<IDAME_GGCLICLASI> DAME_GGCLICLASI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod)
			=> Lee<IDAME_GGCLICLASI>(p_transaccion, $"select * from GGCLICLASI where {DondeCliente}", new { p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod });

		public static IEnumerable<IDAME_GGCLIPROBS> DAME_GGCLIPROBS(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod)
			=> Lee<IDAME_GGCLIPROBS>(p_transaccion, $"select * from GGCLIPROBS where {DondeCliente}", new { p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod });

		public static void CREA_CLIENTE(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_cli_pro, string? p_sf_cod,
			string p_ggclipr_nom, string p_rsocial_cod, string p_rsocial_nom, string p_web, string p_monedas_cod, string p_idiomas_cod,
			string p_ggestado_cod, int? p_central_cod, DateTime? p_f_alta, DateTime? p_f_baja, string p_ggmenvio_cod, string? p_ggvehiculo_cod,
			string p_portes_pd, string p_ggalbtip_cod, string p_albval_sn, int p_tipfactalb, string p_gatariftip_def, string p_ggfacagrup_cod,
			int? p_n_copfactu, int? p_n_copfaccli, int p_gvfacnivel_cod, int p_ggclipr_fac, string p_factutipo_cod, string p_gaunitip_pr,
			string p_detaliva_sn, string p_modo_firma_fact, string p_ncodprove, int? p_gvagente_cod, string? p_rsoccondi_def,
			string? p_descrip, string? p_fpago_cod, int? p_diapag1, int? p_diapag2, int? p_diapag3, int? p_diapag4, string? p_fin_mes_sn,
			string p_idioma_cod, out int? p_ggclipr_cod)
		{
			p_ggclipr_cod = Siguiente(p_transaccion, "GGCLIPR", "COD", new { EMPGRUPO_COD = p_empgrupo_cod, CLI_PRO = p_cli_pro });
			Inserta(p_transaccion, "GGCLIPR", ClaveCliente(p_empgrupo_cod, p_cli_pro, p_ggclipr_cod.Value), new
			{
				p_emp_cod, SF_GGCLIPR = p_sf_cod, NOMBRE = p_ggclipr_nom, p_rsocial_cod, p_rsocial_nom, p_web, p_monedas_cod,
				p_idiomas_cod, p_ggestado_cod, p_central_cod, p_f_alta, p_f_baja, p_ggmenvio_cod, p_ggvehiculo_cod, p_portes_pd,
				p_ggalbtip_cod, p_albval_sn, p_tipfactalb, p_gatariftip_def, p_ggfacagrup_cod, p_n_copfactu, p_n_copfaccli,
				p_gvfacnivel_cod, p_ggclipr_fac, p_factutipo_cod, p_gaunitip_pr, p_detaliva_sn, p_modo_firma_fact, p_ncodprove,
				p_gvagente_cod, p_rsoccondi_def
			});
			if (new object?[] { p_descrip, p_fpago_cod, p_diapag1, p_diapag2, p_diapag3, p_diapag4, p_fin_mes_sn }.Any(p => p != null))
				Pon(p_transaccion, "RSOCCONDI", [new { RSOCIAL_COD = p_rsocial_cod }], "S",
					new { p_descrip, p_fpago_cod, p_diapag1, p_diapag2, p_diapag3, p_diapag4, p_fin_mes_sn });
		}

		public static void MODIFICA_CLIENTE(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_cli_pro, int p_ggclipr_cod,
			string? p_ggclipr_nom, string? p_ggclipr_nom_vv, string p_ggclipr_nom_sn,
			string? p_web, string? p_web_vv, string p_web_sn,
			string? p_monedas_cod, string? p_monedas_cod_vv, string p_monedas_cod_sn,
			string? p_idiomas_cod, string? p_idiomas_cod_vv, string p_idiomas_cod_sn,
			string? p_ggestado_cod, string? p_ggestado_cod_vv, string p_ggestado_cod_sn,
			int? p_central_cod, int? p_central_cod_vv, string p_central_cod_sn,
			DateTime? p_f_alta, DateTime? p_f_alta_vv, string p_f_alta_sn,
			DateTime? p_f_baja, DateTime? p_f_baja_vv, string p_f_baja_sn,
			string? p_ggmenvio_cod, string? p_ggmenvio_cod_vv, string p_ggmenvio_cod_sn,
			string? p_ggvehiculo_cod, string? p_ggvehiculo_cod_vv, string p_ggvehiculo_cod_sn,
			string? p_portes_pd, string? p_portes_pd_vv, string p_portes_pd_sn,
			string? p_ggalbtip_cod, string? p_ggalbtip_cod_vv, string p_ggalbtip_cod_sn,
			string? p_albval_sn, string? p_albval_sn_vv, string p_albval_sn_sn,
			int? p_tipfactalb, int? p_tipfactalb_vv, string p_tipfactalb_sn,
			string? p_gatariftip_def, string? p_gatariftip_def_vv, string p_gatariftip_def_sn,
			string? p_ggfacagrup_cod, string? p_ggfacagrup_cod_vv, string p_ggfacagrup_cod_sn,
			int? p_n_copfactu, int? p_n_copfactu_vv, string p_n_copfactu_sn,
			int? p_n_copfaccli, int? p_n_copfaccli_vv, string p_n_copfaccli_sn,
			int? p_gvfacnivel_cod, int? p_gvfacnivel_cod_vv, string p_gvfacnivel_cod_sn,
			int? p_ggclipr_fac, int? p_ggclipr_fac_vv, string p_ggclipr_fac_sn,
			string? p_factutipo_cod, string? p_factutipo_cod_vv, string p_factutipo_cod_sn,
			string? p_gaunitip_pr, string? p_gaunitip_pr_vv, string p_gaunitip_pr_sn,
			string? p_detaliva_sn, string? p_detaliva_sn_vv, string p_detaliva_sn_sn,
			string? p_modo_firma_fact, string? p_modo_firma_fact_vv, string p_modo_firma_fact_sn,
			string? p_ncodprove, string? p_ncodprove_vv, string p_ncodprove_sn,
			int? p_gvagente_cod, int? p_gvagente_cod_vv, string p_gvagente_cod_sn,
			string? p_rsoccondi_def, string? p_rsoccondi_def_vv, string p_rsoccondi_def_sn,
			string? p_descrip, string? p_descrip_vv, string p_descrip_sn,
			string? p_fpago_cod, string? p_fpago_cod_vv, string p_fpago_cod_sn,
			int? p_diapag1, int? p_diapag1_vv, string p_diapag1_sn,
			int? p_diapag2, int? p_diapag2_vv, string p_diapag2_sn,
			int? p_diapag3, int? p_diapag3_vv, string p_diapag3_sn,
			int? p_diapag4, int? p_diapag4_vv, string p_diapag4_sn,
			string? p_fin_mes_sn, string? p_fin_mes_sn_vv, string p_fin_mes_sn_sn,
			string p_idioma_cod)
		{
			Modifica(p_transaccion, "GGCLIPR", [ClaveCliente(p_empgrupo_cod, p_cli_pro, p_ggclipr_cod)],
				("NOMBRE", p_ggclipr_nom, p_ggclipr_nom_sn), ("WEB", p_web, p_web_sn), ("MONEDAS_COD", p_monedas_cod, p_monedas_cod_sn),
				("IDIOMAS_COD", p_idiomas_cod, p_idiomas_cod_sn), ("GGESTADO_COD", p_ggestado_cod, p_ggestado_cod_sn),
				("CENTRAL_COD", p_central_cod, p_central_cod_sn), ("F_ALTA", p_f_alta, p_f_alta_sn), ("F_BAJA", p_f_baja, p_f_baja_sn),
				("GGMENVIO_COD", p_ggmenvio_cod, p_ggmenvio_cod_sn), ("GGVEHICULO_COD", p_ggvehiculo_cod, p_ggvehiculo_cod_sn),
				("PORTES_PD", p_portes_pd, p_portes_pd_sn), ("GGALBTIP_COD", p_ggalbtip_cod, p_ggalbtip_cod_sn),
				("ALBVAL_SN", p_albval_sn, p_albval_sn_sn), ("TIPFACTALB", p_tipfactalb, p_tipfactalb_sn),
				("GATARIFTIP_DEF", p_gatariftip_def, p_gatariftip_def_sn), ("GGFACAGRUP_COD", p_ggfacagrup_cod, p_ggfacagrup_cod_sn),
				("N_COPFACTU", p_n_copfactu, p_n_copfactu_sn), ("N_COPFACCLI", p_n_copfaccli, p_n_copfaccli_sn),
				("GVFACNIVEL_COD", p_gvfacnivel_cod, p_gvfacnivel_cod_sn), ("GGCLIPR_FAC", p_ggclipr_fac, p_ggclipr_fac_sn),
				("FACTUTIPO_COD", p_factutipo_cod, p_factutipo_cod_sn), ("GAUNITIP_PR", p_gaunitip_pr, p_gaunitip_pr_sn),
				("DETALIVA_SN", p_detaliva_sn, p_detaliva_sn_sn), ("MODO_FIRMA_FACT", p_modo_firma_fact, p_modo_firma_fact_sn),
				("NCODPROVE", p_ncodprove, p_ncodprove_sn), ("GVAGENTE_COD", p_gvagente_cod, p_gvagente_cod_sn),
				("RSOCCONDI_DEF", p_rsoccondi_def, p_rsoccondi_def_sn));

			// La condición de pago es de la razón social del cliente: se crea si falta.
			(string, object?, string)[] v_condicion = [("DESCRIP", p_descrip, p_descrip_sn), ("FPAGO_COD", p_fpago_cod, p_fpago_cod_sn),
				("DIAPAG1", p_diapag1, p_diapag1_sn), ("DIAPAG2", p_diapag2, p_diapag2_sn), ("DIAPAG3", p_diapag3, p_diapag3_sn),
				("DIAPAG4", p_diapag4, p_diapag4_sn), ("FIN_MES_SN", p_fin_mes_sn, p_fin_mes_sn_sn)];
			if (v_condicion.Any(p => p.Item3 == "S"))
			{
				var v_rsocial = new { RSOCIAL_COD = RazonSocial(p_transaccion, p_empgrupo_cod, p_cli_pro, p_ggclipr_cod) };
				Ejecuta(p_transaccion, "insert or ignore into RSOCCONDI (RSOCIAL_COD) values (@RSOCIAL_COD)", v_rsocial);
				Modifica(p_transaccion, "RSOCCONDI", [v_rsocial], v_condicion);
			}
		}

		public static void CREA_CLASIF_CLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_ggclatip_cod, string p_ggclasif_cod, string p_idioma_cod)
			=> Inserta(p_transaccion, "GGCLICLASI", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), new { p_ggclatip_cod, GGCLASIF = p_ggclasif_cod });

		public static void CREA_OBS_CLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_ggobstip_cod, string p_obser, string p_idioma_cod)
			=> Inserta(p_transaccion, "GGCLIPROBS", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), new { p_ggobstip_cod, COMENTARIO = p_obser });

		public static void MODIFICA_CLASIF_CLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_ggclatip_cod,
			string? p_ggclasif_cod_vn, string? p_ggclasif_cod_vv, string p_ggclasif_cod_sn, string p_idioma_cod)
			=> Pon(p_transaccion, "GGCLICLASI", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), new { p_ggclatip_cod }], p_ggclasif_cod_sn, new { GGCLASIF = p_ggclasif_cod_vn });

		public static void MODIFICA_OBS_CLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_ggobstip_cod,
			string? p_ggcliprobs_vn, string? p_ggcliprobs_vv, string p_ggcliprobs_sn, string p_idioma_cod)
			=> Pon(p_transaccion, "GGCLIPROBS", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), new { p_ggobstip_cod }], p_ggcliprobs_sn, new { COMENTARIO = p_ggcliprobs_vn });

		public static void ACTUALIZA_CAMPOS_SF(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_sf_cod, string p_sf_codtipo, string p_cod)
			=> ActualizaCamposSf(p_transaccion, p_empgrupo_cod, p_emp_cod, p_sf_cod, p_sf_codtipo, p_cod);

		public static void CREA_CONTACTO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_sf_cod,
			string p_contactip_cod, string p_contacto_nom, string p_telefonos, string p_telefmovil, string p_telefax, string p_e_mail, string p_comentario,
			string p_rsocdir_cod, string p_idioma_cod)
			=> Inserta(p_transaccion, "CONTACTO", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom), new
			{
				p_emp_cod, SF_GGCLICONTDEF = p_sf_cod, TELEFONO = p_telefonos, p_telefmovil, p_telefax, EMAIL = p_e_mail, p_comentario, p_rsocdir_cod
			});

		public static void CREA_CLASIF_CONTAC(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod,
			string p_contactip_cod, string p_contacto_nom, string p_ggclatip_cod, string p_ggclasif_cod, string p_idioma_cod)
			=> Inserta(p_transaccion, "CONTACLA", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom),
				new { p_ggclatip_cod, GGCLASIF = p_ggclasif_cod });

		public static void MODIFICA_CONTACTO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_cli_pro, int p_ggclipr_cod,
			string p_contactip_cod, string p_contacto_nom,
			string? p_telefonos, string? p_telefonos_vv, string p_telefonos_sn,
			string? p_telefmovil, string? p_telefmovil_vv, string p_telefmovil_sn,
			string? p_telefax, string? p_telefax_vv, string p_telefax_sn,
			string? p_e_mail, string? p_e_mail_vv, string p_e_mail_sn,
			string? p_comentario, string? p_comentario_vv, string p_comentario_sn,
			string? p_rsocdir_cod, string? p_rsocdir_cod_vv, string p_rsocdir_cod_sn,
			string p_idioma_cod)
			=> Modifica(p_transaccion, "CONTACTO", [ClaveCliente(p_empgrupo_cod, p_cli_pro, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom)],
				("TELEFONO", p_telefonos, p_telefonos_sn), ("TELEFMOVIL", p_telefmovil, p_telefmovil_sn), ("TELEFAX", p_telefax, p_telefax_sn),
				("EMAIL", p_e_mail, p_e_mail_sn), ("COMENTARIO", p_comentario, p_comentario_sn), ("RSOCDIR_COD", p_rsocdir_cod, p_rsocdir_cod_sn));

		public static void MODIFICA_CONTACLA(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod,
			string p_contactip_cod, string p_contacto_nom, string p_ggclatip_cod,
			string? p_ggclasif_cod_vn, string? p_ggclasif_cod_vv, string p_ggclasif_cod_sn, string p_idioma_cod)
			=> Pon(p_transaccion, "CONTACLA", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom), new { p_ggclatip_cod }],
				p_ggclasif_cod_sn, new { GGCLASIF = p_ggclasif_cod_vn });

		public static void BORRA_CONTACTO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod,
			string p_contactip_cod, string p_contacto_nom, string p_idioma_cod)
		{
			object[] v_contacto = [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom)];
			Borra(p_transaccion, "CONTACLA", v_contacto);
			Borra(p_transaccion, "CONTACTO", v_contacto);
		}

		public static IEnumerable<IDAME_CONTACTO> DAME_CONTACTO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod,
			string? p_contactip_cod, string? p_contacto_nom, string? p_sf_cod, string? p_filter = null)
			=> Lee<IDAME_CONTACTO>(p_transaccion, $"select * from CONTACTO where {DondeCliente} and (@p_contactip_cod is null or CONTACTIP_COD = @p_contactip_cod)"
				+ " and (@p_contacto_nom is null or NOMBRE = @p_contacto_nom) and (@p_sf_cod is null or SF_GGCLICONTDEF = @p_sf_cod)",
				new { p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod, p_contactip_cod, p_contacto_nom, p_sf_cod }, p_filter);

		public static IEnumerable<IDAME_LISTA_DIRECCIONES> DAME_LISTA_DIRECCIONES(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod,
			string? p_rsocial_cod, string p_aplicativo, string? p_sf_cod, string? p_filter = null)
			=> Lee<IDAME_LISTA_DIRECCIONES>(p_transaccion, "select * from RSOCDIR where RSOCIAL_COD = @p_rsocial_cod and (@p_sf_cod is null or SF_RSOCDIR = @p_sf_cod)",
				new { p_rsocial_cod = p_rsocial_cod ?? RazonSocial(p_transaccion, p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), p_sf_cod }, p_filter);

		public static void CREA_RSOCDIRCLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_tipo,
			string p_rsocdir_nom, string p_dir, string p_cod_postal, string p_poblac_cod, string p_poblac_nom, string p_provi_cod, string p_paises_cod,
			string p_telefonos, string p_telefax, string p_e_mail, string p_ggmenvio_cod, string p_idioma_cod, out string p_rsocdir_cod)
		{
			var v_rsocial = new { RSOCIAL_COD = RazonSocial(p_transaccion, p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod) };
			p_rsocdir_cod = Siguiente(p_transaccion, "RSOCDIR", "RSOCDIR_COD", v_rsocial).ToString();
			Inserta(p_transaccion, "RSOCDIR", v_rsocial, new
			{
				p_rsocdir_cod, TIPO = Tipo(p_tipo), p_rsocdir_nom, p_dir, p_cod_postal, ISO_COD = p_paises_cod, p_provi_cod, p_poblac_cod,
				p_poblac_nom, TELEFONO = p_telefonos, p_telefax, EMAIL = p_e_mail, p_ggmenvio_cod
			});
			Modifica(p_transaccion, "GGCLIPR", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod)], ("RSOCDIR_" + p_tipo, p_rsocdir_cod, "S"));
		}

		public static void MODIFICA_RSOCDIRCLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_tipo,
			string? p_rsocdir_nom, string? p_rsocdir_nom_vv, string p_rsocdir_nom_sn,
			string? p_dir, string? p_dir_vv, string p_dir_sn,
			string? p_cod_postal, string? p_cod_postal_vv, string p_cod_postal_sn,
			string? p_poblac_cod, string? p_poblac_cod_vv, string p_poblac_cod_sn,
			string? p_poblac_nom, string? p_poblac_nom_vv, string p_poblac_nom_sn,
			string? p_provi_cod, string? p_provi_cod_vv, string p_provi_cod_sn,
			string? p_paises_cod, string? p_paises_cod_vv, string p_paises_cod_sn,
			string? p_telefonos, string? p_telefonos_vv, string p_telefonos_sn,
			string? p_telefax, string? p_telefax_vv, string p_telefax_sn,
			string? p_e_mail, string? p_e_mail_vv, string p_e_mail_sn,
			string? p_ggmenvio_cod, string? p_ggmenvio_cod_vv, string p_ggmenvio_cod_sn,
			string? p_rsocdir_cod, string? p_rsocdir_cod_vv, string p_rsocdir_cod_sn,
			string p_idioma)
		{
			Modifica(p_transaccion, "GGCLIPR", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod)], ("RSOCDIR_" + Tipo(p_tipo), p_rsocdir_cod, p_rsocdir_cod_sn));
			Modifica(p_transaccion, "RSOCDIR", [ClaveDireccion(p_transaccion, p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod, p_tipo)],
				("RSOCDIR_NOM", p_rsocdir_nom, p_rsocdir_nom_sn), ("DIR", p_dir, p_dir_sn), ("COD_POSTAL", p_cod_postal, p_cod_postal_sn),
				("POBLAC_COD", p_poblac_cod, p_poblac_cod_sn), ("POBLAC_NOM", p_poblac_nom, p_poblac_nom_sn), ("PROVI_COD", p_provi_cod, p_provi_cod_sn),
				("ISO_COD", p_paises_cod, p_paises_cod_sn), ("TELEFONO", p_telefonos, p_telefonos_sn), ("TELEFAX", p_telefax, p_telefax_sn),
				("EMAIL", p_e_mail, p_e_mail_sn), ("GGMENVIO_COD", p_ggmenvio_cod, p_ggmenvio_cod_sn));
		}

		public static void BORRA_RSOCDIRCLI(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_clipro_cod, int p_ggclipr_cod, string p_tipo, string p_idioma)
		{
			Borra(p_transaccion, "RSOCDIR", ClaveDireccion(p_transaccion, p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod, Tipo(p_tipo)));
			Modifica(p_transaccion, "GGCLIPR", [ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod)], ("RSOCDIR_" + p_tipo, null, "S"));
		}

		// Clave de la dirección a la que apunta el tipo del cliente.
		static object ClaveDireccion(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod, string p_tipo)
		{
			var (v_rsocial_cod, v_rsocdir_cod) = Valor<(string, string?)>(p_transaccion,
				$"select RSOCIAL_COD, RSOCDIR_{p_tipo} from GGCLIPR where {DondeCliente}", new { p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod });
			return new { RSOCIAL_COD = v_rsocial_cod, RSOCDIR_COD = v_rsocdir_cod };
		}
	}
}
