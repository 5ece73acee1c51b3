// Sustituto de la base de datos Oracle del ERP Dalrazo: envoltorios de la generación antigua del paquete CS_SF_PKG
// (ofertas de venta) y sus filas, que hacen el trabajo de cada procedimiento sobre SQLite.
using System.Data;
using static Dalrazo.Bd.Erp;

namespace Dalrazo.Bd;

/// <summary>
/// Paquete CS_SF_PKG.
/// </summary>
public static partial class Cs_sf_pkg
{
	const string DondeOferta = "EMPGRUPO_COD = @empgrupo_cod and EMP_COD = @emp_cod and CLI_PRO = @cli_pro and GGOFETIP_COD = @ggofetip_cod and N_OFE = @n_ofe";
	const string DondeRevision = DondeOferta + " and N_REVISION = @n_revision";

	/// <summary>
	/// Fila de DAME_GGOFECAB.
	/// </summary>
	public interface IDAME_GGOFECAB
	{
		string GGOFETIP_COD { get; }
		int? N_OFE { get; }
		int? N_REVISION { get; }
		string? SF_QUOTE { get; }
		string? SF_GGCLIPR { get; }
		int? GGCLIPR_COD { get; }
		DateTime? F_CADUCIDAD { get; }
		string? GGESTADO_COD { get; }
		decimal? I_LINEXT { get; }
		decimal? I_OFEEXT { get; }
		string? MONEDAS_COD { get; }
		DateTime? F_OFE { get; }
		string? ATTE { get; }
	}

	/// <summary>
	/// Fila de DAME_GGXCLASI.
	/// </summary>
	public interface IDAME_GGXCLASI
	{
		string GGCLATIP_COD { get; }
		string GGCLASIF { get; }
	}

	/// <summary>
	/// Fila de DAME_GXOBSCAB.
	/// </summary>
	public interface IDAME_GXOBSCAB
	{
		string GGOBSTIP_COD { get; }
		string COMENTARIO { get; }
		string INCID_SN { get; }
	}

	/// <summary>
	/// Fila de DAME_DTOCAB.
	/// </summary>
	public interface IDAME_DTOCAB
	{
		string GGDTOTIP_COD { get; }
		decimal? PJI_VALOR { get; }
		decimal? I_BASEEXT { get; }
		decimal? I_DTOREXT { get; }
	}

	/// <summary>
	/// Fila de DAME_GGOFELIN.
	/// </summary>
	public interface IDAME_GGOFELIN
	{
		string GGOFETIP_COD { get; }
		int? N_OFE { get; }
		int? N_REVISION { get; }
		int? N_LIN { get; }
		string? SF_GGOFELIN { get; }
		string? SF_QUOTE { get; }
		string? GAART_COD { get; }
		string? DESCRIP { get; }
		decimal? C_UNI1 { get; }
		decimal? PR_PRECIO { get; }
		decimal? PJ_DTOMED { get; }
		decimal? I_BRUTOEMP { get; }
		decimal? I_NETOEXT { get; }
	}

	/// <summary>
	/// Fila de DAME_GAXCLASI.
	/// </summary>
	public interface IDAME_GAXCLASI
	{
		string GACLATIP_COD { get; }
		string GACLASIF { get; }
	}

	/// <summary>
	/// Fila de DAME_GXOBSLIN.
	/// </summary>
	public interface IDAME_GXOBSLIN
	{
		string GGOBSTIP_COD { get; }
		string COMENTARIO { get; }
	}

	public static IEnumerable<IDAME_GGOFECAB> DAME_GGOFECAB(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string? cli_pro = null,
		string? ggofetip_cod = null, decimal? n_ofe = null, decimal? n_revision = null, string? optionsListado = null)
		=> Lee<IDAME_GGOFECAB>(transaccion, "select *, (select SF_GGCLIPR from GGCLIPR p where p.EMPGRUPO_COD = c.EMPGRUPO_COD and p.CLI_PRO = c.CLI_PRO"
			+ " and p.COD = c.GGCLIPR_COD) as SF_GGCLIPR from GGOFECAB c where EMPGRUPO_COD = @empgrupo_cod and EMP_COD = @emp_cod"
			+ " and (@cli_pro is null or CLI_PRO = @cli_pro) and (@ggofetip_cod is null or GGOFETIP_COD = @ggofetip_cod)"
			+ " and (@n_ofe is null or N_OFE = @n_ofe) and (@n_revision is null or N_REVISION = @n_revision)",
			new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision }, optionsListado);

	public static IEnumerable<IDAME_GGXCLASI> DAME_GGXCLASI(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe)
		=> Lee<IDAME_GGXCLASI>(transaccion, $"select * from GGXCLASI where {DondeOferta}", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe });

	public static IEnumerable<IDAME_GXOBSCAB> DAME_GXOBSCAB(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe)
		=> Lee<IDAME_GXOBSCAB>(transaccion, $"select * from GXOBSCAB where {DondeOferta}", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe });

	public static IEnumerable<IDAME_DTOCAB> DAME_DTOCAB(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe, decimal? n_revision)
		=> Lee<IDAME_DTOCAB>(transaccion, $"select * from DTOCAB where {DondeRevision}", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision });

	public static void CREA_GGOFECAB(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string sf_oportunidad, string sf_quote,
		int ggclipr_cod, string ggofetip_cod, DateTime f_ofe, string ggestado_cod, string? su_ref_ofe, string ggestcampa_cod, string monedas_cod,
		string? rsocdir_env, string? rsocdir_fac, string idioma_cod, out string? oferta, out int? ggofecab_n_ofe, out int? ggofecab_n_revision,
		out decimal? ggofecab_i_ofeext)
	{
		var n_ofe = Siguiente(transaccion, "GGOFECAB", "N_OFE", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod });
		Inserta(transaccion, "GGOFECAB", new
		{
			empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, N_REVISION = 1, sf_oportunidad, sf_quote, ggclipr_cod, f_ofe, ggestado_cod,
			su_ref_ofe, ggestcampa_cod, monedas_cod, rsocdir_env, rsocdir_fac, I_LINEXT = 0, I_OFEEXT = 0
		});
		oferta = string.Join(';', cli_pro, ggofetip_cod, n_ofe, 1);
		(ggofecab_n_ofe, ggofecab_n_revision, ggofecab_i_ofeext) = (n_ofe, 1, 0);
	}

	public static void CREA_OBS_OFE(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		string ggobstip_cod, string comentario, string idioma_cod)
		=> Inserta(transaccion, "GXOBSCAB", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, ggobstip_cod, comentario, INCID_SN = "N" });

	public static void CREA_CLASIF_OFE(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		string ggclatip_cod, string ggclasif_cod, string idioma_cod)
		=> Inserta(transaccion, "GGXCLASI", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, ggclatip_cod, GGCLASIF = ggclasif_cod });

	public static void CREA_CAPITULO(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		string descrip, string idioma_cod, out int? gofecap_n_capitulo, out int? gofecap_n_revision)
	{
		var v_oferta = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe };
		var n_revision = Valor<int>(transaccion, $"select max(N_REVISION) from GGOFECAB where {DondeOferta}", v_oferta);
		var n_capitulo = Siguiente(transaccion, "GGOFECAP", "N_CAPITULO", v_oferta, new { n_revision });
		Inserta(transaccion, "GGOFECAP", v_oferta, new { n_revision, n_capitulo, descrip });
		(gofecap_n_capitulo, gofecap_n_revision) = (n_capitulo, n_revision);
	}

	public static void CREA_GGOFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_capitulo, decimal? n_revision, string? sf_ggofelin, string gaart_cod, string descrip, string gaalmnom_cod, decimal? c_uni1,
		decimal? pr_precio, decimal? pj_dtomed, DateTime? f_entrprev, string? obser, string idioma_cod, out int? ofertadet_n_lin,
		out string? ofertadet_gaart_cod, out decimal? ofertadet_c_uni1, out decimal? ofertadet_pr_precio, out decimal? ofertadet_pj_dtomed,
		out decimal? ofertadet_i_netoext)
	{
		var n_lin = Siguiente(transaccion, "GGOFELIN", "N_LIN", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe });
		Inserta(transaccion, "GGOFELIN", new
		{
			empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo, n_lin, sf_ggofelin, gaart_cod, descrip,
			gaalmnom_cod, c_uni1, pr_precio, pj_dtomed, f_entrprev, obser
		});
		Importes(transaccion, new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_lin });
		var v_linea = DAME_GGOFELIN(transaccion, empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo, n_lin).Single();
		(ofertadet_n_lin, ofertadet_gaart_cod, ofertadet_c_uni1, ofertadet_pr_precio, ofertadet_pj_dtomed, ofertadet_i_netoext)
			= (v_linea.N_LIN, v_linea.GAART_COD, v_linea.C_UNI1, v_linea.PR_PRECIO, v_linea.PJ_DTOMED, v_linea.I_NETOEXT);
	}

	// Importes de la línea (precio y descuento que faltan: 0) y totales de su revisión.
	static void Importes(IDbTransaction transaccion, object p_linea)
	{
		Ejecuta(transaccion, $"update GGOFELIN set PR_PRECIO = coalesce(PR_PRECIO, 0), PJ_DTOMED = coalesce(PJ_DTOMED, 0) where {DondeRevision} and N_LIN = @n_lin", p_linea);
		Ejecuta(transaccion, $"update GGOFELIN set I_BRUTOEMP = C_UNI1 * PR_PRECIO, I_NETOEXT = round(C_UNI1 * PR_PRECIO * (1 - PJ_DTOMED / 100.0), 2) where {DondeRevision} and N_LIN = @n_lin", p_linea);
		Totales(transaccion, p_linea);
	}

	static void Totales(IDbTransaction transaccion, object p_revision)
	{
		Ejecuta(transaccion, $"update GGOFECAB set I_LINEXT = (select round(coalesce(sum(I_NETOEXT), 0), 2) from GGOFELIN where {DondeRevision}) where {DondeRevision}", p_revision);
		Ejecuta(transaccion, $"update GGOFECAB set I_OFEEXT = round(I_LINEXT - (select coalesce(sum(I_DTOREXT), 0) from DTOCAB where {DondeRevision}), 2) where {DondeRevision}", p_revision);
	}

	public static void CREA_OBS_OFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_lin, string ggobstip_cod, string comentario, string idioma_cod)
		=> Inserta(transaccion, "GXOBSLIN", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin, ggobstip_cod, comentario, INCID_SN = "N" });

	public static void CREA_CLASIF_OFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_lin, string ggclatip_cod, string ggclasif_cod, string idioma_cod)
		=> Inserta(transaccion, "GAXCLASI", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin, GACLATIP_COD = ggclatip_cod, GACLASIF = ggclasif_cod });

	public static void BORRA_REVISION(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, string idioma_cod)
	{
		var v_oferta = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe };
		foreach (var v_tabla in new[] { "GGOFECAB", "GGOFECAP", "GGOFELIN", "DTOCAB" })
			Borra(transaccion, v_tabla, v_oferta, new { n_revision });
		if (Existe(transaccion, "GGOFECAB", v_oferta) == 0)
			foreach (var v_tabla in new[] { "GGXCLASI", "GXOBSCAB", "GAXCLASI", "GXOBSLIN", "RSOCDIROFE" })
				Borra(transaccion, v_tabla, v_oferta);
	}

	public static void MODIFICA_GGOFECAB(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision,
		string? ggestado_cod, string? ggestado_cod_vv, string ggestado_cod_sn,
		string? su_ref_ofe, string? su_ref_ofe_vv, string su_ref_ofe_sn,
		string? ggestcampa_cod, string? ggestcampa_cod_vv, string ggestcampa_cod_sn,
		string? rsocdir_env, string? rsocdir_env_vv, string rsocdir_env_sn,
		string? rsocdir_fac, string? rsocdir_fac_vv, string rsocdir_fac_sn,
		string idioma_cod)
		=> Modifica(transaccion, "GGOFECAB", [new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision }],
			("GGESTADO_COD", ggestado_cod, ggestado_cod_sn), ("SU_REF_OFE", su_ref_ofe, su_ref_ofe_sn), ("GGESTCAMPA_COD", ggestcampa_cod, ggestcampa_cod_sn),
			("RSOCDIR_ENV", rsocdir_env, rsocdir_env_sn), ("RSOCDIR_FAC", rsocdir_fac, rsocdir_fac_sn));

	public static void MODIFICA_CLASIF_OFE(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, string ggclatip_cod, string? ggclasif_cod, string? comentarios, string ggclasif_cod_sn, string idioma_cod)
		=> Pon(transaccion, "GGXCLASI", [new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, ggclatip_cod }], ggclasif_cod_sn, new { GGCLASIF = ggclasif_cod });

	public static void MODIFICA_OBS_OFE(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, string ggobstip_cod, string? comentario, string? incid_sn, string comentario_sn, string idioma_cod)
		=> Pon(transaccion, "GXOBSCAB", [new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, ggobstip_cod }], comentario_sn, new { comentario, INCID_SN = "N" });

	public static void ACTUALIZA_CAMPOS_SF(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string sf_cod, string sf_codtipo, string cod)
		=> ActualizaCamposSf(transaccion, empgrupo_cod, emp_cod, sf_cod, sf_codtipo, cod);

	public static IEnumerable<IDAME_GGOFELIN> DAME_GGOFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod,
		decimal? n_ofe, decimal? n_revision, decimal? n_capitulo, decimal? n_lin = null, string? optionsListado = null)
		=> Lee<IDAME_GGOFELIN>(transaccion, "select GGOFELIN.*, SF_QUOTE from GGOFELIN join GGOFECAB using (EMPGRUPO_COD, EMP_COD, CLI_PRO, GGOFETIP_COD, N_OFE, N_REVISION)"
			+ $" where {DondeRevision} and N_CAPITULO = @n_capitulo and (@n_lin is null or N_LIN = @n_lin)",
			new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo, n_lin }, optionsListado);

	public static IEnumerable<IDAME_GAXCLASI> DAME_GAXCLASI(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, int? n_ofe, int? n_lin)
		=> Lee<IDAME_GAXCLASI>(transaccion, $"select * from GAXCLASI where {DondeOferta} and N_LIN = @n_lin", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin });

	public static IEnumerable<IDAME_GXOBSLIN> DAME_GXOBSLIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, int? n_ofe, int? n_lin)
		=> Lee<IDAME_GXOBSLIN>(transaccion, $"select * from GXOBSLIN where {DondeOferta} and N_LIN = @n_lin", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin });

	public static void MODIFICA_GGOFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_capitulo, decimal? n_revision, decimal? n_lin,
		string? gaart_cod, string? gaart_cod_vv, string gaart_cod_sn,
		string? descrip, string? descrip_vv, string descrip_sn,
		string? gaalmnom_cod, string? gaalmnom_cod_vv, string gaalmnom_cod_sn,
		decimal? c_uni1, decimal? c_uni1_vv, string c_uni1_sn,
		decimal? pr_precio, decimal? pr_precio_vv, string pr_precio_sn,
		decimal? pj_dtomed, decimal? pj_dtomed_vv, string pj_dtomed_sn,
		DateTime? f_entrprev, DateTime? f_entrprev_vv, string f_entrprev_sn,
		string? obser, string? obser_vv, string obser_sn,
		string idioma_cod)
	{
		var v_linea = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_lin };
		Modifica(transaccion, "GGOFELIN", [v_linea, new { n_capitulo }],
			("GAART_COD", gaart_cod, gaart_cod_sn), ("DESCRIP", descrip, descrip_sn), ("GAALMNOM_COD", gaalmnom_cod, gaalmnom_cod_sn),
			("C_UNI1", c_uni1, c_uni1_sn), ("PR_PRECIO", pr_precio, pr_precio_sn), ("PJ_DTOMED", pj_dtomed, pj_dtomed_sn),
			("F_ENTRPREV", f_entrprev, f_entrprev_sn), ("OBSER", obser, obser_sn));
		Importes(transaccion, v_linea);
	}

	public static void MODIFICA_CLASIF_OFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_lin, string ggclatip_cod, string? gaclasif, string? comentarios, string gaclasif_sn, string idioma_cod)
		=> Pon(transaccion, "GAXCLASI", [new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin, GACLATIP_COD = ggclatip_cod }], gaclasif_sn, new { gaclasif });

	public static void MODIFICA_OBS_OFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_lin, string ggobstip_cod, string? comentario, string? incid_sn, string comentario_sn, string idioma_cod)
		=> Pon(transaccion, "GXOBSLIN", [new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin, ggobstip_cod }], comentario_sn, new { comentario, INCID_SN = "N" });

	public static void BORRA_GGOFELIN(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_capitulo, decimal? n_revision, decimal? n_lin, string idioma_cod)
	{
		Borra(transaccion, "GGOFELIN", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo, n_lin });
		Borra(transaccion, "GAXCLASI", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin });
		Borra(transaccion, "GXOBSLIN", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_lin });
		Totales(transaccion, new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision });
	}

	public static void MODIFICA_RSOCDIROFE(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		string tipo,
		string? rsocdir_nom, string? rsocdir_nom_vv, string rsocdir_nom_sn,
		string? dir, string? dir_vv, string dir_sn,
		string? cod_postal, string? cod_postal_vv, string cod_postal_sn,
		string? poblac_cod, string? poblac_cod_vv, string poblac_cod_sn,
		string? poblac_nom, string? poblac_nom_vv, string poblac_nom_sn,
		string? provi_cod, string? provi_cod_vv, string provi_cod_sn,
		string? iso_cod, string? iso_cod_vv, string iso_cod_sn,
		string? telefonos, string? telefonos_vv, string telefonos_sn,
		string? telefax, string? telefax_vv, string telefax_sn,
		string? e_mail, string? e_mail_vv, string e_mail_sn,
		string? ggmenvio_cod, string? ggmenvio_cod_vv, string ggmenvio_cod_sn,
		string? rsocdir_cod, string? rsocdir_cod_vv, string rsocdir_cod_sn,
		string idioma_cod, out string? ofertadir_rsocdir_cod)
	{
		if (tipo is not ("ENV" or "FAC"))
			throw new ArgumentException($"Tipo de dirección de oferta no admitido: {tipo}");
		var v_oferta = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe };
		if (Existe(transaccion, "RSOCDIROFE", v_oferta, new { tipo }) == 0)
			Inserta(transaccion, "RSOCDIROFE", v_oferta, new { tipo });
		Modifica(transaccion, "RSOCDIROFE", [v_oferta, new { tipo }],
			("RSOCDIR_NOM", rsocdir_nom, rsocdir_nom_sn), ("DIR", dir, dir_sn), ("COD_POSTAL", cod_postal, cod_postal_sn),
			("POBLAC_COD", poblac_cod, poblac_cod_sn), ("POBLAC_NOM", poblac_nom, poblac_nom_sn), ("PROVI_COD", provi_cod, provi_cod_sn),
			("ISO_COD", iso_cod, iso_cod_sn), ("TELEFONO", telefonos, telefonos_sn), ("TELEFAX", telefax, telefax_sn), ("EMAIL", e_mail, e_mail_sn),
			("GGMENVIO_COD", ggmenvio_cod, ggmenvio_cod_sn), ("RSOCDIR_COD", rsocdir_cod, rsocdir_cod_sn));
		Modifica(transaccion, "GGOFECAB", [v_oferta], ("RSOCDIR_" + tipo, rsocdir_cod, rsocdir_cod_sn));
		ofertadir_rsocdir_cod = Valor<string?>(transaccion, $"select RSOCDIR_COD from RSOCDIROFE where {DondeOferta} and TIPO = @tipo", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, tipo });
	}
}
