// Sustituto del framework Dalrazo (Dalrazo.Jsons.Modelos), que el proyecto usa y no contiene.
using System.Text.Json;

namespace Dalrazo.Jsons.Modelos;

/// <summary>
/// Operación JSON Patch (RFC 6902): "op", "path" y "value".
/// </summary>
public record JsonPatchOperacion(string Op, string Path, object? Value = null);

/// <summary>
/// Lectura de las operaciones de un JSON Patch.
/// </summary>
public static class JsonPatch
{
	static readonly string[] Cambios = ["add", "replace", "remove"];

	/// <summary>
	/// (existe, dato, valor) de la ruta: existe si una operación add, replace o remove va a esa ruta; valor, el suyo
	/// (default en remove); dato, el de la operación test de esa ruta (el que se espera que tenga ahora).
	/// </summary>
	public static (bool, T?, T?) Extrae<T>(JsonPatchOperacion[] p_operaciones, string p_ruta)
	{
		var v_cambio = p_operaciones.LastOrDefault(p => p.Path == p_ruta && Cambios.Contains(p.Op));
		return (v_cambio != null, Convierte<T>(Dato(p_operaciones, p_ruta)),
			v_cambio == null || v_cambio.Op == "remove" ? default : Convierte<T>(v_cambio.Value));
	}

	/// <summary>
	/// Una (op, clave, conValor, dato, valor) por operación add, replace o remove en ruta/clave; null si ninguna cae bajo la ruta.
	/// </summary>
	public static IEnumerable<(string, string, bool, object?, object?)>? ExtraeObjeto(JsonPatchOperacion[] p_operaciones, string p_ruta)
	{
		if (!p_operaciones.Any(p => p.Path.StartsWith(p_ruta + "/")))
			return null;
		return p_operaciones
			.Where(p => Cambios.Contains(p.Op) && p.Path.StartsWith(p_ruta + "/"))
			.Select(p => (p.Op, p.Path[(p_ruta.Length + 1)..], p.Op != "remove",
				Plano(Dato(p_operaciones, p.Path)), p.Op == "remove" ? null : Plano(p.Value)))
			.ToArray();
	}

	static object? Dato(JsonPatchOperacion[] p_operaciones, string p_ruta)
		=> p_operaciones.LastOrDefault(p => p.Op == "test" && p.Path == p_ruta)?.Value;

	static T? Convierte<T>(object? p_valor)
		=> p_valor == null ? default : JsonSerializer.SerializeToElement(p_valor).Deserialize<T>();

	// Valor JSON como valor simple (texto, número, booleano o null), también para las opciones de listado del ERP.
	internal static object? Plano(object? p_valor) => p_valor is not JsonElement v_json ? p_valor : v_json.ValueKind switch
	{
		JsonValueKind.String => v_json.GetString(),
		JsonValueKind.Number => v_json.GetDecimal(),
		JsonValueKind.True or JsonValueKind.False => v_json.GetBoolean(),
		JsonValueKind.Null or JsonValueKind.Undefined => null,
		_ => v_json.GetRawText()
	};
}
