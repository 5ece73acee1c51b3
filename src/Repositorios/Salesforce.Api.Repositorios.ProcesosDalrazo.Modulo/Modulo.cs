/*
 * Implements the module contract with both hooks empty, so this module adds no services or
 * application settings.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Inyecciones.Modelos;

namespace Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo
{
    public class Modulo : IModulo
    {
        public void ConfiguraAplicacion(ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno)
        {
        }

        /// <summary>
        /// Receives the environment as a string, unlike ConfiguraAplicacion's IHostEnvironment;
        /// neither method reads its arguments.
        /// </summary>
        public void ConfiguraServicios(ProveedorDeOpcionesDeInyeccion p_opciones, IConfiguration p_configuracion, string p_entorno)
        {
        }
    }
}
