// Sustituto de la base de datos Oracle del ERP Dalrazo: envoltorios de la generación nueva del paquete CS_SF_VERIF_PKG
// (CS_SF_VERIF_PKGCore), que hacen el trabajo de cada procedimiento sobre SQLite.
using System.Data;
using static Dalrazo.Bd.Erp;

namespace Dalrazo.Bd;

public static partial class Cs_sf_verif_pkg
{
	/// <summary>
	/// Generación nueva del paquete CS_SF_VERIF_PKG: p_valor 1 si el dato existe, si no 0.
	/// </summary>
	public static class CS_SF_VERIF_PKGCore
	{
		public static void VERIF_CLIPRO(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod, out decimal? p_valor)
			=> p_valor = Existe(p_transaccion, "GGCLIPR", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod));

		public static void VERIF_CONTACTIP(IDbTransaction p_transaccion, string p_contactip_cod, out decimal? p_valor)
			=> p_valor = Existe(p_transaccion, "CONTACTIP", new { p_contactip_cod });

		public static void VERIF_CLIPRO_CONTAC(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod,
			string p_contactip_cod, string p_contacto_nom, out decimal? p_valor)
			=> p_valor = Existe(p_transaccion, "CONTACTO", ClaveCliente(p_empgrupo_cod, p_clipro_cod, p_ggclipr_cod), ClaveContacto(p_contactip_cod, p_contacto_nom));
	}
}
