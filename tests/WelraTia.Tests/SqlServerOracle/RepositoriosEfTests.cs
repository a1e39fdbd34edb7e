/*
 * Seeds an in-memory SQLite database through BancoTeste for each test and checks one SQL
 * Server/Oracle repository query against it: the joins it follows from one row to related tables,
 * the filter that picks among several matches, and which parts of the result come back null when
 * their row is absent. The last test shows that writes stay pending until Commit.
 */
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.SqlServerOracle;
using Xunit;

namespace WelraTia.Tests.SqlServerOracle;

/// <summary>Consultas LINQ dos repositórios SQL Server/Oracle, que devolvem o mesmo que o SQL dos repositórios ODBC.</summary>
public class RepositoriosEfTests
{
    [Fact]
    public async Task AtvCodigosReformaDeTabCstTabNbsECtiDaCidade()
    {
        // A1 has Cti rows for cities 10 and 20, so asking for city 20 must pick C20; A2 has no
        // CST, NBS or Cti rows.
        using var db = BancoTeste.Novo(
            new TabCst { TabCstId = 1, TabCstCst = "200", TabCstClassTrib = "200001", TabCstPercReduMunicipal = 60 },
            new TabNbs { TabNbsId = 2, TabNbsCodigo = "1.0101" },
            new Atv { AtvCod = "A1", AtvTabCstId = 1, AtvTabNbsId = 2 }, new Atv { AtvCod = "A2" },
            new Cti { CtiAtvCod = "A1", CtiCdeCod = 10, CtiCodTrib = "T", CtiCodigoContribuinte = "C10" },
            new Cti { CtiAtvCod = "A1", CtiCdeCod = 20, CtiCodTrib = "T", CtiCodigoContribuinte = "C20" });
        var repo = new AtvSqlServerOracleRepository(db);

        var dto = await repo.GetCodigosReforma("A1", 20);

        Assert.Equal(("200", "200001", "1.0101", (int?)2, (decimal?)60, "C20"),
            (dto!.Cst, dto.Cct, dto.Nbs, dto.IdNbs, dto.PercentualReducaoMunicipal, dto.CodigoContribuinte));
        // With none of those rows for A2, the whole result is null rather than a DTO with empty
        // fields.
        Assert.Null(await repo.GetCodigosReforma("A2", 20));
    }

    [Fact]
    public async Task EmpGetByKeyTrazEmpEmpRenrorioECde()
    {
        using var db = BancoTeste.Novo(new Emp { EmpCod = 1, EmpCdeCod = 10 }, new EmpRenrorio { EmpRenrorioEmpCod = 1 },
            new Cde { CdeCod = 10, CdeNome = "CAMPINAS" });

        var dto = await new EmpSqlServerOracleRepository(db).GetByKey(1);

        Assert.Equal((1, 1, "CAMPINAS"), (dto.Emp.EmpCod, dto.EmpRenrorio.EmpRenrorioEmpCod, dto.Cde.CdeNome));
        // No EmpNfpn row was seeded, so that part of the DTO is null while the other joins are
        // filled.
        Assert.Null(dto.EmpNfpn);
    }

    [Fact]
    public async Task EmpImpAliquotaDoSetorAntesDaDoSetorPadrao()
    {
        using var db = BancoTeste.Novo(
            new EmpImp { EmpIId = 1, EmpIEmpCod = 1, EmpIStrCodUnid = "999", EmpICod = "IR", EmpIEscopo = "R", EmpIAliquota = 1.5m },
            new EmpImp { EmpIId = 2, EmpIEmpCod = 1, EmpIStrCodUnid = "001", EmpICod = "IR", EmpIEscopo = "R", EmpIAliquota = 1.0m });

        // Two rates exist for company 1 and tax IR: 1.5 for sector 999 and 1.0 for sector 001;
        // asking for sector 001 must return 1.0.
        Assert.Equal(1.0m, await new EmpImpSqlServerOracleRepository(db).GetAliquotaConsiderandoSetorDefault(1, "IR", "001"));
    }

    [Fact]
    public async Task MteTomadorPelaNfsDaNotaOuDaNotaDoMedico()
    {
        using var db = BancoTeste.Novo(
            new Nfs { NfsSerie = "1", NfsTipo = "N", NfsNumero = 5, NfsNflSerieMedico = "M", NfsNflNumMedico = 9 },
            new Mte { MteSerie = 1, MteSeq = 1, MteNfsSerie = "1", MteNfsTipo = "N", MteNfsNumero = 5, MteCdeCod = 10, MteRespPacReg = 7 },
            new Cde { CdeCod = 10, CdePaiSigla = "BR" }, new Pai { PaiSigla = "BR" }, new Pac { PacReg = 7 });
        var repo = new MteSqlServerOracleRepository(db);

        // M/9 is only the medic note referenced by Nfs 1/N/5, so the Mte is found through that Nfs
        // and then leads to city 10, country BR and responsible patient 7.
        var dto = await repo.GetForTomadorByNflOrNflMedico("M", 9);

        Assert.Equal((1, 10m, "BR", 7), (dto.Mte.MteSeq, dto.Cde.CdeCod, dto.Pai.PaiSigla, dto.PacResponsavel.PacReg));
        // Looking M/9 up as the note itself finds no Mte, and the DTO comes back with Mte null.
        Assert.Null((await repo.GetForTomadorByNfl("M", 9)).Mte);
    }

    [Fact]
    public async Task NflNotaComSetorEmpresaEDadosDeCancelamento()
    {
        using var db = BancoTeste.Novo(
            new Nfl { NflSerie = "A", NflNum = 1, NflStrEmissor = "S1", NflCancMotCod = "2", NflMotivoCanc = "ERRO" },
            new Str { StrCod = "S1", StrEmpCod = 3 }, new Emp { EmpCod = 3, EmpCdeCod = 10 }, new Cde { CdeCod = 10 },
            new EmpRenrorio { EmpRenrorioEmpCod = 3, EmpRenrorioNtLayout = 1, EmpRenrorioNtMotCancFixo = "99" });
        var repo = new NflSqlServerOracleRepository(db);

        var nota = await repo.GetForNota("A", 1);
        var cancelamento = await repo.GetDadosCancelamento("A", 1);

        // The note's issuing sector S1 leads to company 3, then its EmpRenrorio row and its city
        // 10.
        Assert.Equal(("S1", 3, 3, 10m), (nota.Str.StrCod, nota.Emp.EmpCod, nota.EmpRenrorio.EmpRenrorioEmpCod, nota.Cde.CdeCod));
        // No Atv row was seeded, so that part of the note is null.
        Assert.Null(nota.Atv);
        Assert.Equal(("2", "ERRO", "99", "N"), (cancelamento.CodigoMotivo, cancelamento.MotivoCancelamento,
            cancelamento.CodigoMotivoFixo, cancelamento.EnviaCodigoCancelamento));
        Assert.True(await repo.IsEmpresaEmissoraViaUpload("A", 1));
        // The issuing company comes from the note's sector S1, whose StrEmpCod is 3.
        Assert.Equal(3, await repo.GetEmpresaEmitenteByKey("A", 1));
    }

    [Fact]
    public async Task PacTomadorComResponsavelFinanceiroCidadeEPais()
    {
        using var db = BancoTeste.Novo(new Pac { PacReg = 7 }, new Pdc { PdcPacReg = 7, PdcRespFinCde = 10 },
            new Cde { CdeCod = 10, CdePaiSigla = "BR" }, new Pai { PaiSigla = "BR", PaiNome = "BRASIL" });

        var dto = await new PacSqlServerOracleRepository(db).GetPacienteTomador(7);

        // The Pdc's financial-responsible city 10 leads to the Cde row and, through CdePaiSigla
        // BR, to the country name.
        Assert.Equal((7, 7, 10m, "BRASIL"), (dto.Pac.PacReg, dto.Pdc.PdcPacReg, dto.Cde.CdeCod, dto.Pai.PaiNome));
    }

    [Fact]
    public async Task EscritaPeloRepositorySqlServerOracleNotasGravaNoCommit()
    {
        using var db = BancoTeste.Novo();
        var repo = new NfxSqlServerOracleRepository(db);

        repo.Add(new Nfx { NfxNflSerie = "A", NfxNflNum = 1, NfxNumero = "123" });
        // Add alone writes nothing, so the lookup still finds no row before Commit.
        Assert.Null(await repo.FindByKey("A", 1));
        await repo.Commit();
        // Clearing the tracker makes the next read come from the database and not from the added
        // instance.
        db.ChangeTracker.Clear();

        Assert.Equal("123", (await repo.FindByKey("A", 1)).NfxNumero);
    }
}
