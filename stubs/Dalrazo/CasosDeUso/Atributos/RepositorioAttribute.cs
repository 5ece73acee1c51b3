// Sustituto del framework Dalrazo (Dalrazo.CasosDeUso.Atributos), que el proyecto usa y no contiene.
using Microsoft.Extensions.DependencyInjection;

namespace Dalrazo.CasosDeUso.Atributos;

/// <summary>
/// Marca una clase como repositorio que el host registra bajo su interfaz con su ciclo de vida.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RepositorioAttribute(Type p_interfaz, ServiceLifetime p_cicloDeVida) : Attribute
{
	public Type Interfaz { get; } = p_interfaz;
	public ServiceLifetime CicloDeVida { get; } = p_cicloDeVida;
}
