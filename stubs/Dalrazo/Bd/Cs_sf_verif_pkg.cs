// Sustituto de la base de datos Oracle del ERP Dalrazo: envoltorios de la generación antigua del paquete CS_SF_VERIF_PKG,
// que hacen el trabajo de cada procedimiento sobre SQLite.
using System.Data;
using static Dalrazo.Bd.Erp;

namespace Dalrazo.Bd;

/// <summary>
/// Paquete CS_SF_VERIF_PKG. Para el documento "OFE", resultado 0 si el dato no existe, 1 si existe sin líneas, 2 si
/// existe con líneas (una línea que existe: 2).
/// </summary>
public static partial class Cs_sf_verif_pkg
{
	static decimal Resultado(decimal p_existe, decimal p_conLineas) => p_existe == 0 ? 0 : p_conLineas == 1 ? 2 : 1;

	public static void VERIF_CAB_DOCUM(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		string documento, string? docume_cab_cod, string? docume_lin_cod, out decimal? resultado)
	{
		var v_oferta = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe };
		resultado = Resultado(Existe(transaccion, "GGOFECAB", v_oferta), Existe(transaccion, "GGOFELIN", v_oferta));
	}

	public static void VERIF_REVISION_DOCUM(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, string documento, string? docume_cab_cod, string? docume_lin_cod, out decimal? resultado)
	{
		var v_revision = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision };
		resultado = Resultado(Existe(transaccion, "GGOFECAB", v_revision), Existe(transaccion, "GGOFELIN", v_revision));
	}

	public static void VERIF_CAPITULO_DOCUM(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, decimal? n_capitulo, string documento, string? docume_cab_cod, string? docume_lin_cod, out decimal? resultado)
	{
		var v_capitulo = new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo };
		resultado = Resultado(Existe(transaccion, "GGOFECAP", v_capitulo), Existe(transaccion, "GGOFELIN", v_capitulo));
	}

	public static void VERIF_LINEA_DOCUM(IDbTransaction transaccion, string empgrupo_cod, string emp_cod, string cli_pro, string ggofetip_cod, decimal? n_ofe,
		decimal? n_revision, decimal? n_capitulo, decimal? n_lin, string documento, string? docume_cab_cod, string? docume_lin_cod, out decimal? resultado)
	{
		var v_linea = Existe(transaccion, "GGOFELIN", new { empgrupo_cod, emp_cod, cli_pro, ggofetip_cod, n_ofe, n_revision, n_capitulo, n_lin });
		resultado = Resultado(v_linea, v_linea);
	}
}
