// Sustituto del framework Dalrazo (Dalrazo.Bd.Servicios), que el proyecto usa y no contiene: la conexión es a SQLite.
using System.Data;
using Dapper;
using Microsoft.Data.Sqlite;

namespace Dalrazo.Bd.Servicios;

/// <summary>
/// Conexión y transacción de una petición.
/// </summary>
public interface IUnidadDeTrabajo
{
	IDbTransaction Transaccion { get; }
}

/// <summary>
/// Unidad de trabajo sobre la base de datos del ERP; sin Confirma, al liberarla se deshace.
/// </summary>
public class UnidadDeTrabajo : IUnidadDeTrabajo, IDisposable
{
	readonly SqliteConnection conexion;

	public IDbTransaction Transaccion { get; }

	public UnidadDeTrabajo(string p_cadenaDeConexion)
	{
		conexion = new SqliteConnection(p_cadenaDeConexion);
		conexion.Open();
		using var v_esquema = new StreamReader(typeof(UnidadDeTrabajo).Assembly.GetManifestResourceStream("Erp.sql")!);
		conexion.Execute(v_esquema.ReadToEnd());
		Transaccion = conexion.BeginTransaction();
	}

	/// <summary>
	/// Confirma la transacción.
	/// </summary>
	public void Confirma() => Transaccion.Commit();

	public void Dispose()
	{
		Transaccion.Dispose();
		conexion.Dispose();
	}
}
