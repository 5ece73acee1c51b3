// Sustituto del framework Dalrazo (Dalrazo.Idiomas.Modelos), que el proyecto usa y no contiene.
using System.Globalization;

namespace Dalrazo.Idiomas.Modelos;

/// <summary>
/// Idioma de quien hace la petición.
/// </summary>
public record IdiomaDePeticion(CultureInfo CultureInfo);
