// Ejemplo: hace la parte del host Salesforce.Api. Carga el módulo, registra sus repositorios y ejecuta las llamadas que
// lee de la entrada estándar, una por línea: {"repositorio": "...", "metodo": "...", "argumentos": {"p_...": ...}}.
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using Dalrazo.Bd.Servicios;
using Dalrazo.CasosDeUso.Atributos;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Salesforce.Api.Repositorios.Abstracciones;
using Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

var v_builder = Host.CreateApplicationBuilder(args);
Anfitrion.CargaModulo(v_builder);
using var v_host = v_builder.Build();

string? v_linea;
while ((v_linea = Console.ReadLine()) != null)
	if (v_linea.Trim() != "")
		Console.WriteLine(Anfitrion.Ejecuta(v_host.Services, v_linea));

/// <summary>
/// Parte del host: carga el módulo y llama a sus repositorios.
/// </summary>
public static class Anfitrion
{
	static readonly JsonSerializerOptions Opciones = new()
	{
		PropertyNameCaseInsensitive = true,
		Converters = { new JsonStringEnumConverter() },
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};

	/// <summary>
	/// Carga el módulo y registra cada repositorio marcado con [Repositorio] bajo su interfaz, con la unidad de trabajo
	/// (ConnectionStrings:Erp) y el idioma (Idioma) de cada petición.
	/// </summary>
	public static void CargaModulo(HostApplicationBuilder p_builder)
	{
		var v_modulo = new Modulo();
		v_modulo.ConfiguraAplicacion(new ProveedorDeOpcionesDeConfiguracion(), p_builder.Environment);
		v_modulo.ConfiguraServicios(new ProveedorDeOpcionesDeInyeccion(), p_builder.Configuration, p_builder.Environment.EnvironmentName);

		foreach (var v_tipo in typeof(Modulo).Assembly.GetTypes())
			if (v_tipo.GetCustomAttribute<RepositorioAttribute>() is { } v_repositorio)
				p_builder.Services.Add(new ServiceDescriptor(v_repositorio.Interfaz, v_tipo, v_repositorio.CicloDeVida));

		var v_configuracion = p_builder.Configuration;
		p_builder.Services.AddScoped(_ => new UnidadDeTrabajo(v_configuracion.GetConnectionString("Erp") ?? "Data Source=erp.db"));
		p_builder.Services.AddScoped<IUnidadDeTrabajo>(p => p.GetRequiredService<UnidadDeTrabajo>());
		p_builder.Services.AddScoped(_ => new IdiomaDePeticion(new CultureInfo(v_configuracion["Idioma"] ?? "es-ES")));
	}

	/// <summary>
	/// Ejecuta una llamada en un ámbito propio y devuelve su resultado en una línea JSON; si falla, {"error": ...} y se deshace.
	/// </summary>
	public static string Ejecuta(IServiceProvider p_servicios, string p_linea)
	{
		using var v_ambito = p_servicios.CreateScope();
		try
		{
			var v_peticion = JsonDocument.Parse(p_linea).RootElement;
			var v_interfaz = typeof(IRepositorioDeClientes).Assembly.GetTypes()
				.Single(p => p.Name == v_peticion.GetProperty("repositorio").GetString());
			var v_repositorio = v_ambito.ServiceProvider.GetRequiredService(v_interfaz);
			var v_nombre = v_peticion.GetProperty("metodo").GetString()!;
			var v_metodo = v_interfaz.GetMethod(v_nombre) ?? throw new MissingMethodException(v_interfaz.Name, v_nombre);
			var v_argumentos = v_peticion.TryGetProperty("argumentos", out var v_objeto) ? v_objeto : default;

			// Argumentos por nombre de parámetro; una función se da con el nombre de un método del mismo repositorio.
			var v_valores = v_metodo.GetParameters().Select(p =>
				v_argumentos.ValueKind == JsonValueKind.Object && v_argumentos.TryGetProperty(p.Name!, out var v_valor)
					? typeof(Delegate).IsAssignableFrom(p.ParameterType)
						? Delegate.CreateDelegate(p.ParameterType, v_repositorio, v_valor.GetString()!)
						: v_valor.Deserialize(p.ParameterType, Opciones)
					: p.HasDefaultValue ? p.DefaultValue : null).ToArray();

			var v_resultado = v_metodo.Invoke(v_repositorio, v_valores);
			v_ambito.ServiceProvider.GetRequiredService<UnidadDeTrabajo>().Confirma();
			return JsonSerializer.Serialize(v_resultado, Opciones);
		}
		catch (Exception v_error)
		{
			while (v_error.InnerException != null)
				v_error = v_error.InnerException;
			return JsonSerializer.Serialize(new { error = v_error.Message }, Opciones);
		}
	}
}
