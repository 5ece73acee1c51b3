// Sustituto del framework Dalrazo (Dalrazo.Inyecciones.*), que el proyecto usa y no contiene.
using Dalrazo.Inyecciones.Configuraciones;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Dalrazo.Inyecciones.Configuraciones
{
	/// <summary>
	/// Opciones de configuración de la aplicación que el host da a cada módulo.
	/// </summary>
	public class ProveedorDeOpcionesDeConfiguracion
	{
	}

	/// <summary>
	/// Opciones de inyección que el host da a cada módulo.
	/// </summary>
	public class ProveedorDeOpcionesDeInyeccion
	{
	}
}

namespace Dalrazo.Inyecciones.Modelos
{
	/// <summary>
	/// Módulo que carga el host.
	/// </summary>
	public interface IModulo
	{
		void ConfiguraAplicacion(ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno);

		void ConfiguraServicios(ProveedorDeOpcionesDeInyeccion p_opciones, IConfiguration p_configuracion, string p_entorno);
	}
}
