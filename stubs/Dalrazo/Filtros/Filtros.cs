// Sustituto del framework Dalrazo (Dalrazo.Filtros), que el proyecto usa y no contiene.
using System.Text.Json;

namespace Dalrazo.Filtros;

/// <summary>
/// Condición de un listado: campo, operador (= &lt;&gt; &lt; &gt; &lt;= &gt;= like) y valor.
/// </summary>
public record Condicion(string Campo, string Operador, object? Valor);

/// <summary>
/// Ordenación de un listado.
/// </summary>
public record Ordenacion(string Campo, bool Descendente = false);

/// <summary>
/// Llamadas a los paquetes del ERP.
/// </summary>
public static class LlamadasDalrazo
{
	/// <summary>
	/// Opciones de listado (condición, orden y página) como texto JSON.
	/// </summary>
	public static string OpcionesListado(Condicion? p_condicion, Ordenacion? p_orden, int? p_pagina, int? p_elementos)
		=> JsonSerializer.Serialize(new OpcionesDeListado(p_condicion, p_orden, p_pagina, p_elementos));
}

internal record OpcionesDeListado(Condicion? Condicion, Ordenacion? Orden, int? Pagina, int? Elementos);
