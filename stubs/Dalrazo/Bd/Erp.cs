// Sustituto de la base de datos Oracle del ERP Dalrazo, que no se puede tener: trabajo común de los envoltorios de
// CS_SF_PKG y CS_SF_VERIF_PKG sobre SQLite (filas, opciones de listado, numeración, claves y campos de Salesforce).
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Dalrazo.Filtros;
using Dalrazo.Jsons.Modelos;
using Dapper;

namespace Dalrazo.Bd;

internal static class Erp
{
	static readonly string[] Operadores = ["=", "<>", "<", ">", "<=", ">=", "like"];

	/// <summary>
	/// Filas de la consulta como la interfaz de fila T; con opciones de listado, filtradas, ordenadas y paginadas.
	/// </summary>
	public static T[] Lee<T>(IDbTransaction p_transaccion, string p_sql, object p_parametros, string? p_opciones = null)
	{
		var v_parametros = new DynamicParameters(p_parametros);
		if (p_opciones != null && JsonSerializer.Deserialize<OpcionesDeListado>(p_opciones) is { } v_opciones)
		{
			p_sql = $"select * from ({p_sql})";
			if (v_opciones.Condicion is { } v_condicion)
			{
				if (!Operadores.Contains(v_condicion.Operador))
					throw new ArgumentException($"Operador no admitido: {v_condicion.Operador}");
				p_sql += $" where \"{Identificador(v_condicion.Campo)}\" {v_condicion.Operador} @valor";
				v_parametros.Add("valor", JsonPatch.Plano(v_condicion.Valor));
			}
			if (v_opciones.Orden is { } v_orden)
				p_sql += $" order by \"{Identificador(v_orden.Campo)}\"" + (v_orden.Descendente ? " desc" : "");
			if (v_opciones.Elementos is { } v_elementos)
			{
				p_sql += " limit @elementos offset (@pagina - 1) * @elementos";
				v_parametros.AddDynamicParams(new { elementos = v_elementos, pagina = v_opciones.Pagina ?? 1 });
			}
		}
		return p_transaccion.Connection!.Query(p_sql, v_parametros, p_transaccion)
			.Select(p => Fila.Crea<T>((IDictionary<string, object?>)p)).ToArray();
	}

	static string Identificador(string p_campo) => p_campo.All(p => char.IsAsciiLetterOrDigit(p) || p == '_') && p_campo != ""
		? p_campo : throw new ArgumentException($"Campo no válido: {p_campo}");

	public static int Ejecuta(IDbTransaction p_transaccion, string p_sql, object p_parametros)
		=> p_transaccion.Connection!.Execute(p_sql, p_parametros, p_transaccion);

	public static TValor Valor<TValor>(IDbTransaction p_transaccion, string p_sql, object p_parametros)
		=> p_transaccion.Connection!.QuerySingle<TValor>(p_sql, p_parametros, p_transaccion);

	/// <summary>
	/// Siguiente número (el mayor más uno, desde 1) de la columna entre las filas de la clave.
	/// </summary>
	public static int Siguiente(IDbTransaction p_transaccion, string p_tabla, string p_columna, params object[] p_clave)
	{
		var v_clave = Campos(p_clave);
		return Valor<int>(p_transaccion, $"select coalesce(max(cast({p_columna} as integer)), 0) + 1 from {p_tabla} where {Donde(v_clave)}", v_clave);
	}

	/// <summary>
	/// 1 si hay alguna fila con la clave, si no 0.
	/// </summary>
	public static decimal Existe(IDbTransaction p_transaccion, string p_tabla, params object[] p_clave)
	{
		var v_clave = Campos(p_clave);
		return Valor<long>(p_transaccion, $"select exists(select 1 from {p_tabla} where {Donde(v_clave)})", v_clave);
	}

	public static void Inserta(IDbTransaction p_transaccion, string p_tabla, params object[] p_partes)
	{
		var v_fila = Campos(p_partes);
		Ejecuta(p_transaccion, $"insert into {p_tabla} ({string.Join(", ", v_fila.Keys)}) values ({string.Join(", ", v_fila.Keys.Select(p => "@" + p))})", v_fila);
	}

	public static int Borra(IDbTransaction p_transaccion, string p_tabla, params object[] p_clave)
	{
		var v_clave = Campos(p_clave);
		return Ejecuta(p_transaccion, $"delete from {p_tabla} where {Donde(v_clave)}", v_clave);
	}

	/// <summary>
	/// Escribe las columnas cuyo indicador es "S" en las filas de la clave; devuelve cuántas filas cambia.
	/// </summary>
	public static int Modifica(IDbTransaction p_transaccion, string p_tabla, object[] p_clave, params (string, object?, string)[] p_cambios)
	{
		var v_clave = Campos(p_clave);
		var v_donde = Donde(v_clave);
		var v_cambios = p_cambios.Where(p => p.Item3 == "S").ToArray();
		foreach (var (v_columna, v_valor, _) in v_cambios)
			v_clave["n_" + v_columna] = v_valor;
		return v_cambios.Length == 0 ? 0 : Ejecuta(p_transaccion,
			$"update {p_tabla} set {string.Join(", ", v_cambios.Select(p => $"{p.Item1} = @n_{p.Item1}"))} where {v_donde}", v_clave);
	}

	/// <summary>
	/// Con "S" deja la fila de la clave con los valores dados; con "N" la borra.
	/// </summary>
	public static void Pon(IDbTransaction p_transaccion, string p_tabla, object[] p_clave, string p_sn, object p_valores)
	{
		Borra(p_transaccion, p_tabla, p_clave);
		if (p_sn == "S")
			Inserta(p_transaccion, p_tabla, [.. p_clave, p_valores]);
	}

	/// <summary>
	/// ACTUALIZA_CAMPOS_SF: guarda el código de Salesforce en la fila del tipo y la clave (campos separados por ';').
	/// </summary>
	public static void ActualizaCamposSf(IDbTransaction p_transaccion, string p_empgrupo_cod, string p_emp_cod, string p_sf_cod, string p_sf_codtipo, string p_cod)
	{
		var v_k = p_cod.Split(';');
		var v_filas = p_sf_codtipo switch
		{
			"QUOTE" => Modifica(p_transaccion, "GGOFECAB",
				[new { EMPGRUPO_COD = p_empgrupo_cod, EMP_COD = p_emp_cod, CLI_PRO = v_k[0], GGOFETIP_COD = v_k[1], N_OFE = v_k[2], N_REVISION = v_k[3] }],
				("SF_QUOTE", p_sf_cod, "S")),
			"GGOFELIN" => Modifica(p_transaccion, "GGOFELIN",
				[new { EMPGRUPO_COD = p_empgrupo_cod, EMP_COD = p_emp_cod, CLI_PRO = v_k[0], GGOFETIP_COD = v_k[1], N_OFE = v_k[2], N_REVISION = v_k[3], N_LIN = v_k[4] }],
				("SF_GGOFELIN", p_sf_cod, "S")),
			"GGCLIPR" => Modifica(p_transaccion, "GGCLIPR",
				[new { EMPGRUPO_COD = p_empgrupo_cod, CLI_PRO = v_k[0], COD = v_k[1] }],
				("SF_GGCLIPR", p_sf_cod, "S")),
			"GGCLICONTDEF" => Modifica(p_transaccion, "CONTACTO",
				[new { EMPGRUPO_COD = p_empgrupo_cod, CLI_PRO = v_k[0], COD = v_k[1], CONTACTIP_COD = v_k[2], NOMBRE = v_k[3] }],
				("SF_GGCLICONTDEF", p_sf_cod, "S")),
			"RSOCDIR" => Modifica(p_transaccion, "RSOCDIR",
				[new { RSOCIAL_COD = v_k[0], RSOCDIR_COD = v_k[1] }],
				("SF_RSOCDIR", p_sf_cod, "S")),
			_ => throw new ArgumentException($"Tipo de código de Salesforce no admitido: {p_sf_codtipo}")
		};
		if (v_filas == 0)
			throw new InvalidOperationException($"No hay {p_sf_codtipo} con la clave {p_cod}");
	}

	public static object ClaveCliente(string p_empgrupo_cod, string p_clipro_cod, int p_ggclipr_cod)
		=> new { EMPGRUPO_COD = p_empgrupo_cod, CLI_PRO = p_clipro_cod, COD = p_ggclipr_cod };

	public static object ClaveContacto(string p_contactip_cod, string p_contacto_nom)
		=> new { CONTACTIP_COD = p_contactip_cod, NOMBRE = p_contacto_nom };

	/// <summary>
	/// Columnas y valores de las partes (objetos anónimos): el nombre de la propiedad sin "p_", en mayúsculas.
	/// </summary>
	static Dictionary<string, object?> Campos(object[] p_partes) => p_partes
		.SelectMany(p => p.GetType().GetProperties().Select(c => (c.Name, c.GetValue(p))))
		.ToDictionary(p => (p.Name.StartsWith("p_") ? p.Name[2..] : p.Name).ToUpperInvariant(), p => p.Item2);

	static string Donde(Dictionary<string, object?> p_clave) => string.Join(" and ", p_clave.Keys.Select(p => $"{p} = @{p}"));

	/// <summary>
	/// Fila de una consulta vista como una interfaz de fila: cada propiedad lee su columna.
	/// </summary>
	public class Fila : DispatchProxy
	{
		IDictionary<string, object?> columnas = null!;

		public static T Crea<T>(IDictionary<string, object?> p_columnas)
		{
			var v_fila = DispatchProxy.Create<T, Fila>();
			((Fila)(object)v_fila!).columnas = p_columnas;
			return v_fila;
		}

		protected override object? Invoke(MethodInfo? p_metodo, object?[]? p_argumentos)
		{
			var v_tipo = Nullable.GetUnderlyingType(p_metodo!.ReturnType) ?? p_metodo.ReturnType;
			return columnas.TryGetValue(p_metodo.Name[4..], out var v_valor) && v_valor != null
				? Convert.ChangeType(v_valor, v_tipo, CultureInfo.InvariantCulture) : null;
		}
	}
}
