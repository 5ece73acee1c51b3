/*
 * Runs the customer repository end to end against a private in-memory SQLite ERP: creating,
 * reading, listing, JSON Patch updates and deletion of customers, contacts and addresses, storing
 * Salesforce codes, and the verification checks. The abstract Prueba base builds one unit of work
 * per test instance and both repositories on top of it. It also offers helpers that create a fully
 * filled customer or address and read raw values inside the same transaction. Nothing is
 * confirmed, so each test's rows vanish when the unit of work is disposed.
 */
using System.Globalization;
using Dalrazo.Bd.Servicios;
using Dalrazo.Filtros;
using Dalrazo.Idiomas.Modelos;
using Dalrazo.Jsons.Modelos;
using Dalrazo.Salesforce.Api.Repositorios.Abstracciones;
using Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo.Repositorios;
using Dapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using static Dalrazo.Salesforce.Api.Repositorios.Abstracciones.IRepositorioDeClientes;

namespace Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo.Tests;

/// <summary>
/// Repositorios como los crea el host, sobre un ERP SQLite en memoria propio de cada prueba.
/// </summary>
public abstract class Prueba : IDisposable
{
	/// <summary>
	/// With ':memory:' each connection gets its own database, and the UnidadDeTrabajo constructor
	/// loads the embedded schema script and opens the transaction. Because xUnit builds a new
	/// instance of the class for every test, each test starts from only what that script creates.
	/// </summary>
	protected readonly UnidadDeTrabajo unidadDeTrabajo = new("Data Source=:memory:");
	protected readonly RepositorioDeClientes clientes;
	protected readonly RepositorioDeOfertasVenta ofertas;

	/// <summary>
	/// Both repositories share the one unit of work, so rows written through one are visible to the
	/// other inside the same open transaction; the offer tests rely on this when they create a
	/// customer through clientes first.
	/// </summary>
	protected Prueba()
	{
		var v_idioma = new IdiomaDePeticion(new CultureInfo("es-ES"));
		clientes = new(unidadDeTrabajo, v_idioma);
		ofertas = new(unidadDeTrabajo, v_idioma);
	}

	/// <summary>
	/// The transaction is passed so the query sees the repositories' uncommitted rows;
	/// Microsoft.Data.Sqlite also rejects commands on a connection with a pending transaction when
	/// the command lacks it.
	/// </summary>
	protected T Sql<T>(string p_sql, object? p_parametros = null)
		=> unidadDeTrabajo.Transaccion.Connection!.ExecuteScalar<T>(p_sql, p_parametros, unidadDeTrabajo.Transaccion)!;

	/// <summary>
	/// Creates a customer in group G1 and company E1 with fixed data and returns its code. The name
	/// is reused as the company name (name + ' S.L.'). The condition, the ZONA/SECTOR
	/// classifications and the GEN observation are what the read and patch tests compare against.
	/// </summary>
	protected int CreaCliente(string p_nombre)
		=> clientes.CreaCliente("G1", "E1", null, p_nombre, "B1", "web", "P", "S", "N", 1, 1, null, null, new DateTime(2026, 12, 1), null,
			"", "MEN", null, "EUR", "A", null, "T1", "es", null, 1, "U", "F", "AL", "AG", "M", p_nombre + " S.L.",
			new CondicionCliente("30 días", "TRF", 30, null, null, null, "N"),
			new Dictionary<string, string> { ["ZONA"] = "NORTE", ["SECTOR"] = "FERR" },
			new Dictionary<string, string> { ["GEN"] = "Nuevo" });

	/// <summary>
	/// Adds an address of the given type code to customer p_cod and returns its code as text. The
	/// type is written into the name ('Dir SOC') and street ('Calle SOC') so assertions can tell
	/// addresses apart.
	/// </summary>
	protected string CreaDireccion(int p_cod, string p_tipo)
		=> clientes.CreaDireccion("G1", "E1", p_cod, p_tipo, "Dir " + p_tipo, "Calle " + p_tipo, "08001", "ES", "08", "019", "Barcelona", "93", "", "a@b.es", "MEN");

	/// <summary>
	/// Disposing drops the unconfirmed transaction and closes the connection, which also discards
	/// the in-memory database.
	/// </summary>
	public void Dispose() => unidadDeTrabajo.Dispose();
}

public class PruebasDeClientes : Prueba
{
	[Fact]
	public void El_host_carga_el_modulo_y_resuelve_los_repositorios_por_ambito()
	{
		var v_builder = Host.CreateApplicationBuilder();
		// Only the connection string is supplied here; whatever else the repositories need has to
		// come from the module.
		v_builder.Configuration["ConnectionStrings:Erp"] = "Data Source=:memory:";
		Anfitrion.CargaModulo(v_builder);
		using var v_host = v_builder.Build();
		// Two scopes are needed to show the scoped lifetime: one instance per scope, reused within
		// it, different across scopes.
		using var v_ambito1 = v_host.Services.CreateScope();
		using var v_ambito2 = v_host.Services.CreateScope();

		var v_clientes = v_ambito1.ServiceProvider.GetRequiredService<IRepositorioDeClientes>();
		Assert.IsType<RepositorioDeClientes>(v_clientes);
		Assert.Same(v_clientes, v_ambito1.ServiceProvider.GetRequiredService<IRepositorioDeClientes>());
		Assert.NotSame(v_clientes, v_ambito2.ServiceProvider.GetRequiredService<IRepositorioDeClientes>());
		Assert.IsType<RepositorioDeOfertasVenta>(v_ambito1.ServiceProvider.GetRequiredService<IRepositorioDeOfertasVenta>());
	}

	[Fact]
	public void Crea_y_lee_un_cliente_con_condicion_clasificaciones_y_observaciones()
	{
		// Numbering starts at 1 in a fresh database, so the second customer must get 2, as the
		// next assertion checks.
		Assert.Equal(1, CreaCliente("Alfa"));
		var v_cod = CreaCliente("Beta");

		var v_cliente = clientes.DameCliente("G1", "E1", v_cod);
		Assert.Equal((2, "Beta", "B1", "Beta S.L.", "EUR"), (v_cliente.COD, v_cliente.GGCLIPR_NOM, v_cliente.RSOCIAL_COD, v_cliente.RSOCIAL_NOM, v_cliente.MONEDAS_COD));
		Assert.Equal(new DateTime(2026, 12, 1), v_cliente.F_ALTA);
		// The condition is a record, so equality compares its seven fields by value.
		Assert.Equal(new CondicionCliente("30 días", "TRF", 30, null, null, null, "N"), v_cliente.RSOCCONDI_DEF);
		Assert.Equal(new Dictionary<string, string> { ["ZONA"] = "NORTE", ["SECTOR"] = "FERR" }, v_cliente.GgCliClasi);
		Assert.Equal("Nuevo", Assert.Single(v_cliente.GgCliProbs).Value);
	}

	[Fact]
	public void Lista_clientes_con_filtro_orden_y_pagina()
	{
		// Codes follow insertion order: Alfa 1, Sol 2, Gamma 3, Beta 4.
		foreach (var v_nombre in new[] { "Alfa", "Sol", "Gamma", "Beta" })
			CreaCliente(v_nombre);

		Assert.Equal(4, clientes.DameClientes("G1", "E1").Length);
		// SQLite's LIKE ignores ASCII case, so '%a%' matches Alfa, Gamma and Beta but not Sol;
		// descending by NOMBRE gives Gamma, Beta, Alfa.
		Assert.Equal(["Gamma", "Beta", "Alfa"], clientes.DameClientes("G1", "E1", new Condicion("NOMBRE", "like", "%a%"), new Ordenacion("NOMBRE", true)).Select(p => p.GGCLIPR_NOM));
		// COD > 1 leaves Sol, Gamma and Beta. Sorted by name, Beta comes first, and page 1 of size
		// 1 (limit 1 offset 0) keeps only it.
		Assert.Equal("Beta", Assert.Single(clientes.DameClientes("G1", "E1", new Condicion("COD", ">", 1), new Ordenacion("NOMBRE"), 1, 1)).GGCLIPR_NOM);
		// The listing is limited to the company, so E2 sees none of E1's customers.
		Assert.Empty(clientes.DameClientes("G1", "E2"));
	}

	[Fact]
	public void Las_opciones_de_listado_no_validas_dan_error()
	{
		CreaCliente("Alfa");
		// Both calls must throw ArgumentException, as Erp.Lee does for an operator outside its
		// list and for a field holding anything other than ASCII letters, digits or underscore.
		Assert.Throws<ArgumentException>(() => clientes.DameClientes("G1", "E1", new Condicion("NOMBRE", "; drop", "x")));
		Assert.Throws<ArgumentException>(() => clientes.DameClientes("G1", "E1", null, new Ordenacion("NOMBRE\" --")));
	}

	[Fact]
	public void Actualiza_un_cliente_con_json_patch()
	{
		var v_cod = CreaCliente("Alfa");

		// Paths are lower-case column names. The nested paths reach a field of the payment
		// condition and single classification or observation entries by key.
		clientes.ActualizaCliente("G1", "E1", v_cod, [
			new("replace", "/ggclipr_nom", "Alfa Dos"),
			new("replace", "/ggestado_cod", "B"),
			new("add", "/n_copfactu", 3),
			new("remove", "/web"),
			new("replace", "/rsoccondi/diapag2", 60),
			new("replace", "/ggcliclasi/ZONA", "SUR"),
			new("remove", "/ggcliclasi/SECTOR"),
			new("add", "/ggcliprobs/COM", "Paga tarde")]);

		var v_cliente = clientes.DameCliente("G1", "E1", v_cod);
		// WEB is removed, so it must read null. PORTES_PD is untouched by the patch, so it keeps
		// the 'P' given at creation.
		Assert.Equal(("Alfa Dos", "B", 3, null, "P"), (v_cliente.GGCLIPR_NOM, v_cliente.GGESTADO_COD, v_cliente.N_COPFACTU, v_cliente.WEB, v_cliente.PORTES_PD));
		// diapag2 is the condition's fourth field: 60 replaces null and the other six fields stay
		// as created.
		Assert.Equal(new CondicionCliente("30 días", "TRF", 30, 60, null, null, "N"), v_cliente.RSOCCONDI_DEF);
		Assert.Equal(new Dictionary<string, string> { ["ZONA"] = "SUR" }, v_cliente.GgCliClasi);
		// The existing GEN observation stays and COM is added beside it.
		Assert.Equal(new Dictionary<string, string> { ["GEN"] = "Nuevo", ["COM"] = "Paga tarde" }, v_cliente.GgCliProbs);
	}

	[Fact]
	public void Guarda_codigos_de_salesforce_en_cliente_contacto_y_direccion()
	{
		var v_cod = CreaCliente("Alfa");
		// The contact starts with no Salesforce code; the address is the social one (SOC).
		clientes.CreaContacto("G1", v_cod, "E1", null!, "COM", "Ana", "91", "", "ana@b.es", "", "600", "1", null);
		var v_rsocdir_cod = CreaDireccion(v_cod, "SOC");

		clientes.ActualizaSfCodEnCliente("G1", "E1", v_cod, "SF-CLI");
		clientes.ActualizaSfCodEnContacto("G1", "E1", v_cod, "COM", "Ana", "SF-CON");
		// The address is addressed by the company code B1 given to CreaCliente plus the address
		// code, not by the customer code.
		clientes.ActualizaSfCodEnDireccion("G1", "E1", "B1", v_rsocdir_cod, "SF-DIR");

		Assert.Equal("SF-CLI", clientes.DameCliente("G1", "E1", v_cod).SF_GGCLIPR);
		Assert.Equal("SF-CON", clientes.DameContacto("G1", v_cod, "COM", "Ana").Sf_ggclicontdef);
		Assert.Equal("SF-DIR", clientes.DameDireccion("G1", v_cod, Direccion.TipoDireccion.Social)!.Sf_rsocdir);
		// Customer 99 does not exist, so storing a code must fail; any exception type is accepted.
		Assert.ThrowsAny<Exception>(() => clientes.ActualizaSfCodEnCliente("G1", "E1", 99, "SF-X"));
	}

	[Fact]
	public void Crea_lee_lista_actualiza_y_elimina_contactos_con_clasificaciones()
	{
		var v_cod = CreaCliente("Alfa");
		clientes.CreaContacto("G1", v_cod, "E1", "SF-1", "COM", "Ana", "91", "92", "ana@b.es", "Jefa", "600", "1",
			new Dictionary<string, string> { ["ROL"] = "COMPRAS", ["NIVEL"] = "A" });
		// Luis has no classifications, so CONTACLA holds only Ana's rows.
		clientes.CreaContacto("G1", v_cod, "E1", "SF-2", "ADM", "Luis", "93", "", "luis@b.es", "", "601", "1", null);
		// Rows are sorted by classification type before concatenating, so Ana's pair always reads
		// 'NIVEL=A,ROL=COMPRAS'.
		const string Clasificaciones = "select group_concat(GGCLATIP_COD || '=' || GGCLASIF, ',') from (select * from CONTACLA order by GGCLATIP_COD)";

		Assert.Equal(new Contacto("SF-1", "COM", "Ana", "91", "92", "ana@b.es", "Jefa", "600", "1"), clientes.DameContacto("G1", v_cod, "COM", "Ana"));
		Assert.Equal(["Luis", "Ana"], clientes.DameContactos("G1", v_cod, null, new Ordenacion("NOMBRE", true)).Select(p => p.Nombre));
		Assert.Equal("NIVEL=A,ROL=COMPRAS", Sql<string>(Clasificaciones));

		// Only the phone changes; every other contact field must keep its created value.
		clientes.ActualizaContacto("G1", "E1", v_cod, "COM", "Ana", [
			new("replace", "/telefonos", "99"),
			new("replace", "/ggcliclasi/ROL", "VENTAS"),
			new("remove", "/ggcliclasi/NIVEL")]);
		Assert.Equal(new Contacto("SF-1", "COM", "Ana", "99", "92", "ana@b.es", "Jefa", "600", "1"), clientes.DameContacto("G1", v_cod, "COM", "Ana"));
		Assert.Equal("ROL=VENTAS", Sql<string>(Clasificaciones));

		// Deleting Ana must also remove her classification rows, which the count of zero checks.
		clientes.EliminaContacto("G1", v_cod, "COM", "Ana", "E1");
		Assert.Equal("Luis", Assert.Single(clientes.DameContactos("G1", v_cod)).Nombre);
		Assert.Equal(0, Sql<long>("select count(*) from CONTACLA"));
	}

	[Fact]
	public void Crea_lista_lee_actualiza_y_elimina_direcciones()
	{
		var v_cod = CreaCliente("Alfa");
		// Address codes are text and follow creation order from 1.
		Assert.Equal("1", CreaDireccion(v_cod, "SOC"));
		Assert.Equal("2", CreaDireccion(v_cod, "ENV"));

		// Ordered by street, 'Calle ENV' sorts before 'Calle SOC'.
		Assert.Equal(["Calle ENV", "Calle SOC"], clientes.DameDirecciones("G1", v_cod, null, new Ordenacion("DIR")).Select(p => p.Dir));
		Assert.Equal(new Direccion(null, Direccion.TipoDireccion.Envio, "2", "Dir ENV", "Calle ENV", "08001", "ES", "08", "019", "Barcelona", "93", "", "a@b.es", "MEN"),
			clientes.DameDireccion("G1", v_cod, Direccion.TipoDireccion.Envio));
		// A missing address type reads as null rather than throwing.
		Assert.Null(clientes.DameDireccion("G1", v_cod, Direccion.TipoDireccion.Facturacion));

		// The address is chosen by type code; only the name and street change, and the postal code
		// stays 08001.
		clientes.ActualizaDireccion("G1", "E1", v_cod, "ENV", [new("replace", "/rsocdir_nom", "Almacén"), new("replace", "/dir", "Calle Nueva")]);
		var v_envio = clientes.DameDireccion("G1", v_cod, Direccion.TipoDireccion.Envio)!;
		Assert.Equal(("Almacén", "Calle Nueva", "08001"), (v_envio.Rsocdir_nom, v_envio.Dir, v_envio.Cod_postal));

		clientes.EliminaDireccion("G1", "E1", v_cod, "ENV");
		Assert.Null(clientes.DameDireccion("G1", v_cod, Direccion.TipoDireccion.Envio));
		Assert.Equal("1", Assert.Single(clientes.DameDirecciones("G1", v_cod)).Rsocdir_cod);
		// An address type code with no enum counterpart must be refused.
		Assert.ThrowsAny<Exception>(() => CreaDireccion(v_cod, "XXX"));
	}

	[Fact]
	public void Lee_la_direccion_de_cada_tipo()
	{
		var v_cod = CreaCliente("Alfa");
		// Maps each ERP address type code to the enum value DameDireccion takes.
		var v_tipos = new Dictionary<string, Direccion.TipoDireccion>
		{
			["SOC"] = Direccion.TipoDireccion.Social, ["ENV"] = Direccion.TipoDireccion.Envio, ["FAC"] = Direccion.TipoDireccion.Facturacion,
			["COR"] = Direccion.TipoDireccion.Administrativo, ["PAG"] = Direccion.TipoDireccion.PagoRecepcion
		};
		foreach (var v_tipo in v_tipos.Keys)
			CreaDireccion(v_cod, v_tipo);

		foreach (var (v_tipo, v_enumerado) in v_tipos)
		{
			// Each lookup must return the address whose name carries that type code.
			var v_direccion = clientes.DameDireccion("G1", v_cod, v_enumerado)!;
			Assert.Equal(("Dir " + v_tipo, v_enumerado), (v_direccion.Rsocdir_nom, v_direccion.Tipo));
		}
	}

	[Fact]
	public void Verifica_cliente_tipo_de_contacto_y_contacto_del_cliente()
	{
		var v_cod = CreaCliente("Alfa");
		clientes.CreaContacto("G1", v_cod, "E1", "SF-1", "COM", "Ana", "91", "", "", "", "", "1", null);

		// An existing customer counts as CorrectoSuficiente and a missing one (99) as
		// CorrectoCargaParcial; the contact checks follow the same pattern.
		Assert.Equal(VerificacionDatos.CorrectoSuficiente, clientes.VerificaCliente("G1", v_cod));
		Assert.Equal(VerificacionDatos.CorrectoCargaParcial, clientes.VerificaCliente("G1", 99));
		Assert.Equal(VerificacionDatos.CorrectoSuficiente, clientes.VerificaContacto("COM"));
		Assert.Equal(VerificacionDatos.CorrectoCargaParcial, clientes.VerificaContacto("XXX"));
		Assert.Equal(VerificacionDatos.CorrectoSuficiente, clientes.VerificaContactoCliente("G1", v_cod, "COM", "Ana"));
		Assert.Equal(VerificacionDatos.CorrectoCargaParcial, clientes.VerificaContactoCliente("G1", v_cod, "COM", "Eva"));
	}
}
