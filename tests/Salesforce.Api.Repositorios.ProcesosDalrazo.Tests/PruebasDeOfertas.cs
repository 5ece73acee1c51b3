/*
 * Runs the sales offer repository on the same per-test in-memory ERP as the customer tests. It
 * covers creating an offer with chapters, lines, classifications and observations; reading and
 * listing offers, revisions and lines; JSON Patch updates; deleting revisions and lines; the offer
 * address; Salesforce codes; and the verification checks. CreaOfertas builds the shared starting
 * data. Some tests insert ERP rows straight through the open transaction to reach states they do
 * not build through the repository, such as a second revision or a header discount.
 */
using Dalrazo.Filtros;
using Dapper;
using static Dalrazo.Salesforce.Api.Repositorios.Abstracciones.IRepositorioDeOfertasVenta;

namespace Dalrazo.Salesforce.Api.Repositorios.ProcesosDalrazo.Tests;

public class PruebasDeOfertas : Prueba
{
	// Oferta 1 del cliente 1: dos capítulos y tres líneas (una sin precio), con clasificaciones y observaciones; oferta 2 sin capítulos.
	OfertaCreada CreaOfertas()
	{
		// The offers are placed on customer 1, so it has to exist first.
		CreaCliente("Alfa");
		// Line amounts: Horno is 2 × 1500 = 3000 gross, less 5% = 2850. Bandejas is 10 × 12.35 =
		// 123.5. Transporte has no price, so it counts as 0.
		var v_oferta = ofertas.CreaOferta("G1", "E1", "Q1", "OP1", "OV", 1, new DateTime(2026, 12, 10), "BOR", null, "NAV", "EUR", null, null,
			[
				new("Hornos", [
					new(null, "HOR", "Horno", "CEN", 2, 1500, 5, null, null, new Dictionary<string, string> { ["GAR"] = "2A" }, new Dictionary<string, string> { ["MON"] = "Montaje" }),
					new(null, "BAN", "Bandejas", "CEN", 10, 12.35m, null, null, null, null, null)]),
				new("Servicios", [new(null, "TRA", "Transporte", "CEN", 1, null, null, null, null, null, null)])
			],
			new Dictionary<string, string> { ["CANAL"] = "FERIA", ["PRIO"] = "ALTA" }, new Dictionary<string, string> { ["GEN"] = "Preferente" });
		// A second offer in state ENV with no chapters; it gets number 2.
		ofertas.CreaOferta("G1", "E1", "Q2", "OP2", "OV", 1, new DateTime(2026, 12, 11), "ENV", null, "NAV", "EUR", null, null, []);
		return v_oferta;
	}

	[Fact]
	public void Crea_una_oferta_con_capitulos_lineas_clasificaciones_y_observaciones()
	{
		var v_creada = CreaOfertas();

		Assert.Equal(("OV", 1, 1), (v_creada.Ggofetip_cod, v_creada.N_ofe, v_creada.N_revision));
		// Lines are numbered across the whole offer: 1 and 2 in chapter 1, 3 in chapter 2.
		Assert.Equal([1, 2], v_creada.Capitulos.Select(p => p.N_capitulo));
		Assert.Equal([new(1, "HOR", "Horno", "CEN", 2, 1500, 5, 2850), new(2, "BAN", "Bandejas", "CEN", 10, 12.35m, 0, 123.5m)], v_creada.Capitulos[0].Lineas);
		Assert.Equal(new LineaCreada(3, "TRA", "Transporte", "CEN", 1, 0, 0, 0), Assert.Single(v_creada.Capitulos[1].Lineas));

		var v_oferta = ofertas.DameOferta("G1", "E1", "OV", 1);
		// 2850 + 123.5 + 0 = 2973.5. With no header discount, the offer total equals the lines
		// total.
		Assert.Equal((2973.5m, 2973.5m, "BOR"), (v_oferta.I_linext, v_oferta.I_ofeext, v_oferta.Ggestado_cod));
		Assert.Equal(new Dictionary<string, string> { ["CANAL"] = "FERIA", ["PRIO"] = "ALTA" }, v_oferta.Ggofeclasi);
		Assert.Equal(new Observacion("Preferente", "N"), v_oferta.Ggofeobs["GEN"]);
		var v_linea = ofertas.DameLinea("G1", "E1", "OV", 1, 1, 1, 1);
		// I_brutoemp is the gross 2 × 1500 = 3000, before the 5% discount.
		Assert.Equal(("2A", "Montaje", 3000m), (v_linea.Ggofelcla["GAR"], v_linea.Ggofelobs["MON"], v_linea.I_brutoemp));
	}

	[Fact]
	public void Lee_ofertas_y_revisiones_una_y_en_lista()
	{
		CreaOfertas();

		Assert.Equal(2, Assert.Single(ofertas.DameOfertas("G1", "E1", new Condicion("GGESTADO_COD", "=", "ENV"), null!, null, null)).N_ofe);
		Assert.Equal([2, 1], ofertas.DameOfertas("G1", "E1", null!, new Ordenacion("N_OFE", true), null, null).Select(p => p.N_ofe));
		var v_revision = ofertas.DameRevision("G1", "E1", "OV", 1, 1);
		Assert.Equal(("Q1", 1, 1), (v_revision.Sf_quote, v_revision.N_revision, v_revision.Ggclipr_cod));
		Assert.Equal("Q2", Assert.Single(ofertas.DameRevisiones("G1", "E1", "OV", 2, null!, null!, null, null)).Sf_quote);
		// Offer 1 has no revision 2 yet, so reading it throws.
		Assert.Throws<InvalidOperationException>(() => ofertas.DameRevision("G1", "E1", "OV", 1, 2));

		// Una segunda revisión (datos del ERP): la oferta se lee en su última revisión.
		unidadDeTrabajo.Transaccion.Connection!.Execute("insert into GGOFECAB (EMPGRUPO_COD, EMP_COD, CLI_PRO, GGOFETIP_COD, N_OFE, N_REVISION, SF_QUOTE, GGCLIPR_COD, F_OFE, GGESTADO_COD, MONEDAS_COD, I_LINEXT, I_OFEEXT) values ('G1', 'E1', 'V', 'OV', 1, 2, 'Q1', 1, '2026-12-12', 'ENV', 'EUR', 0, 0)", null, unidadDeTrabajo.Transaccion);
		// With revisions 1 and 2 present, DameOferta must return the highest one.
		var v_ultima = ofertas.DameOferta("G1", "E1", "OV", 1);
		Assert.Equal((2, "ENV"), (v_ultima.N_revision, v_ultima.Ggestado_cod));
	}

	[Fact]
	public void Actualiza_una_oferta_con_json_patch()
	{
		CreaOfertas();

		ofertas.ActualizaOferta("G1", "E1", "OV", 1, 1, [
			new("replace", "/ggestado_cod", "ENV"),
			new("replace", "/ggofeclasi/CANAL", "WEB"),
			new("remove", "/ggofeclasi/PRIO"),
			new("add", "/ggofeobs/ENT", "Por la mañana")]);

		var v_oferta = ofertas.DameOferta("G1", "E1", "OV", 1);
		Assert.Equal("ENV", v_oferta.Ggestado_cod);
		Assert.Equal(new Dictionary<string, string> { ["CANAL"] = "WEB" }, v_oferta.Ggofeclasi);
		// Keys keep insertion order: the existing GEN, then the added ENT.
		Assert.Equal(["GEN", "ENT"], v_oferta.Ggofeobs.Keys);
		Assert.Equal("Por la mañana", v_oferta.Ggofeobs["ENT"].Comentario);
	}

	[Fact]
	public void Borra_una_revision_y_con_la_ultima_lo_de_la_oferta()
	{
		CreaOfertas();

		// Revision 1 is offer 1's only revision, so the whole offer goes.
		ofertas.BorrarOferta("G1", "E1", "OV", 1, 1);

		Assert.Throws<InvalidOperationException>(() => ofertas.DameOferta("G1", "E1", "OV", 1));
		// Offer 2 has no lines, chapters, classifications or line observations, so a total of zero
		// shows that all of offer 1's rows went with it.
		Assert.Equal(0, Sql<long>("select (select count(*) from GGOFELIN) + (select count(*) from GGOFECAP) + (select count(*) from GGXCLASI) + (select count(*) from GXOBSLIN)"));
		Assert.Equal(2, Assert.Single(ofertas.DameOfertas("G1", "E1", null!, null!, null, null)).N_ofe);
	}

	[Fact]
	public void Crea_lee_actualiza_y_borra_lineas_con_los_importes_y_totales()
	{
		CreaOfertas();
		// Adds header discount PP to offer OV 1 revision 1; its amount of 50 is what later lowers
		// I_ofeext.
		unidadDeTrabajo.Transaccion.Connection!.Execute("insert into DTOCAB values ('G1', 'E1', 'V', 'OV', 1, 1, 'PP', 2, 100, 50)", null, unidadDeTrabajo.Transaccion);

		Assert.Equal(new LineaCreada(4, "INS", "Instalación", "ALM2", 3, 80, 0, 240),
			ofertas.CreaLinea("G1", "E1", "OV", 1, 1, 2, null, "INS", "Instalación", "ALM2", 3, 80, null, null, null, new Dictionary<string, string> { ["TEC"] = "ELEC" }, null));
		Assert.Equal([1, 2], ofertas.DameLineas("G1", "E1", "OV", 1, 1, 1, null!, null!, null, null).Select(p => p.N_lin));
		Assert.Equal("ELEC", ofertas.DameLinea("G1", "E1", "OV", 1, 1, 2, 4).Ggofelcla["TEC"]);

		// Bandejas becomes 20 × 12.35 = 247 gross, and 10% off leaves 222.3 net.
		ofertas.ActualizaLinea("G1", "E1", "OV", 1, 1, 1, 2, [new("replace", "/c_uni1", 20), new("replace", "/pj_dtomed", 10)]);
		ofertas.ActualizaLinea("G1", "E1", "OV", 1, 1, 1, 1, [new("remove", "/ggofelcla/GAR")]);
		var v_linea = ofertas.DameLinea("G1", "E1", "OV", 1, 1, 1, 2);
		Assert.Equal((20m, 10m, 247m, 222.3m), (v_linea.C_uni1, v_linea.Pj_dtomed, v_linea.I_brutoemp, v_linea.I_netoext));
		Assert.Empty(ofertas.DameLinea("G1", "E1", "OV", 1, 1, 1, 1).Ggofelcla);
		var v_oferta = ofertas.DameOferta("G1", "E1", "OV", 1);
		// Lines are 2850 + 222.3 + 0 + 240 = 3312.3. Less the PP discount of 50, the offer total
		// is 3262.3.
		Assert.Equal((3312.3m, 3262.3m, 50m), (v_oferta.I_linext, v_oferta.I_ofeext, v_oferta.Descuentos["PP"].I_dtorext));

		ofertas.BorrarLinea("G1", "E1", "OV", 1, 1, 2, 4);
		Assert.Equal("TRA", Assert.Single(ofertas.DameLineas("G1", "E1", "OV", 1, 1, 2, null!, null!, null, null)).Gaart_cod);
		// Without the 240 line: 3072.3 − 50 = 3022.3.
		Assert.Equal(3022.3m, ofertas.DameOferta("G1", "E1", "OV", 1).I_ofeext);
	}

	[Fact]
	public void Actualiza_la_direccion_de_la_oferta_con_json_patch()
	{
		CreaOfertas();

		ofertas.ActualizaDirecion("G1", "E1", "OV", 1, 1, "ENV", [
			new("replace", "/rsocdir_cod", "3"), new("replace", "/rsocdir_nom", "Obrador"), new("replace", "/dir", "Pol. Ind. 5")]);

		// Both the RSOCDIROFE row and the header's RSOCDIR_ENV must carry the new code 3.
		Assert.Equal("3|Obrador|Pol. Ind. 5|3", Sql<string>("select RSOCDIR_COD || '|' || RSOCDIR_NOM || '|' || DIR || '|' || (select RSOCDIR_ENV from GGOFECAB where N_OFE = 1) from RSOCDIROFE where N_OFE = 1 and TIPO = 'ENV'"));
		// SOC is not accepted as an offer address type.
		Assert.Throws<ArgumentException>(() => ofertas.ActualizaDirecion("G1", "E1", "OV", 1, 1, "SOC", [new("replace", "/dir", "x")]));
	}

	[Fact]
	public void Guarda_codigos_de_salesforce_en_oferta_y_linea()
	{
		CreaOfertas();

		ofertas.ActualizaSfCodEnOferta("G1", "E1", "OV", 1, 1, "SF-Q");
		ofertas.ActualizaSfCodEnLineaDeOferta("G1", "E1", "OV", 1, 1, 3, "SF-L");

		Assert.Equal("SF-Q", ofertas.DameOferta("G1", "E1", "OV", 1).Sf_quote);
		Assert.Equal(("SF-L", "SF-Q"), ofertas.DameLineas("G1", "E1", "OV", 1, 1, 2, null!, null!, null, null).Select(p => (p.Sf_ggofelin, p.Sf_quote)).Single());
		Assert.ThrowsAny<Exception>(() => ofertas.ActualizaSfCodEnLineaDeOferta("G1", "E1", "OV", 1, 1, 9, "SF-X"));
	}

	[Theory]
	[InlineData(Permite.existe0, 1, VerificacionOferta.existeCorrecto)]
	[InlineData(Permite.existe0, 2, VerificacionOferta.existeParcial)]
	[InlineData(Permite.existe0, 9, VerificacionOferta.noExisteIncorrecto)]
	[InlineData(Permite.noExiste1, 1, VerificacionOferta.noExisteCorrecto)]
	[InlineData(Permite.noExiste1, 2, VerificacionOferta.existeParcial)]
	[InlineData(Permite.noExiste1, 9, VerificacionOferta.noExisteCorrecto)]
	public void Verifica_oferta_revision_ultima_revision_capitulo_y_linea(Permite p_permite, int p_n_ofe, VerificacionOferta p_esperado)
	{
		CreaOfertas();

		// All five checks must return the same value. VerificaCapitulo and VerificaLinea receive
		// the revision check to apply as a delegate.
		Assert.All(new[]
		{
			ofertas.VerificaOferta("G1", "E1", "OV", p_n_ofe, p_permite),
			ofertas.VerificaRevision("G1", "E1", "OV", p_n_ofe, 1, p_permite),
			ofertas.VerificaUltimaRevision("G1", "E1", "OV", p_n_ofe, 1, p_permite),
			ofertas.VerificaCapitulo("G1", "E1", "OV", p_n_ofe, 1, 1, p_permite, ofertas.VerificaRevision),
			ofertas.VerificaLinea("G1", "E1", "OV", p_n_ofe, 1, 1, 1, p_permite, ofertas.VerificaUltimaRevision)
		}, p => Assert.Equal(p_esperado, p));
	}
}
