/*
 * Checks the ODBC repositories directly against PostgreSQL, without the web host. Each test seeds
 * rows with UniqueId or UniqueKey values through Execute, so runs do not collide. It then resolves
 * a repository from NewScope and checks how rows are mapped, written, committed or looked up. The
 * tests cover joins to nullable tables, commit versus scope disposal, counters, INI defaults,
 * sector-rate fallback, updates of link columns, status codes, and decimal keys under a comma
 * culture.
 */
using System.Globalization;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Settings;
using Microsoft.Extensions.DependencyInjection;
using WelraTia.Common.DatabaseContext.Repository.Odbc.Interface;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Odbc.Interface;
using static WelraTia.Tests.Odbc.OdbcDatabase;

namespace WelraTia.Tests.Odbc;

public class OdbcRepositoryTests
{
    [Fact]
    public async Task JoinedTablesAreMappedFromTheLastRowRead()
    {
        // Both activities share one CST row. Only the first points at an NBS row, and the second
        // has NULL there.
        int cst = UniqueId(), nbs = UniqueId();
        string comNbs = UniqueKey("A", 10), semNbs = UniqueKey("B", 10);
        Execute($"INSERT INTO TABCST (TABCST_ID, TABCST_CST, TABCST_CLASSTRIB, TABCST_PERC_REDU_MUN) VALUES ({cst}, '200', '200001', 60.5)");
        Execute($"INSERT INTO TABNBS (TABNBS_ID, TABNBS_CODIGO) VALUES ({nbs}, '123012100')");
        Execute($"INSERT INTO ATV (ATV_COD, ATV_TABCST_ID, ATV_TABNBS_ID) VALUES ('{comNbs}', {cst}, {nbs}), ('{semNbs}', {cst}, NULL)");

        using var scope = NewScope();
        var atv = scope.ServiceProvider.GetRequiredService<IAtvOdbcRepository>();
        var codigos = await atv.GetCodigosReforma(comNbs, 1);
        var semTabNbs = await atv.GetCodigosReforma(semNbs, 1);

        Assert.Equal(("200", "200001", 60.5m, "123012100", nbs), (codigos!.Cst, codigos.Cct, codigos.PercentualReducaoMunicipal, codigos.Nbs, codigos.IdNbs));
        // Without a linked TABNBS row, the CST fields still map while the NBS code and id come
        // back null.
        Assert.Equal(("200", null, null), (semTabNbs!.Cst, semTabNbs.Nbs, semTabNbs.IdNbs));
    }

    [Fact]
    public async Task CommittedWriteStaysAndUncommittedWriteIsRolledBack()
    {
        string serie = UniqueKey("X", 5);
        using (var scope = NewScope())
        {
            var nfx = scope.ServiceProvider.GetRequiredService<INfxOdbcRepository>();
            // The single quote in the verification code has to be stored and read back unchanged.
            nfx.Add(new Nfx { NfxNflSerie = serie, NfxNflNum = 1, NfxDthrReg = DateTime.Now, NfxNumero = "10", NfxCodigoVerificacao = "AB'C", NfxValorCbs = 1.25m });
            await nfx.Commit();
            // Added after the commit and never committed, so disposing the scope must leave no
            // row.
            nfx.Add(new Nfx { NfxNflSerie = serie, NfxNflNum = 2, NfxDthrReg = DateTime.Now, NfxNumero = "11", NfxCodigoVerificacao = "D" });
        }

        using (var scope = NewScope())
        {
            var nfx = scope.ServiceProvider.GetRequiredService<INfxOdbcRepository>();
            var gravada = await nfx.FindByKey(serie, 1);
            Assert.Equal(("10", "AB'C", 1.25m), (gravada!.NfxNumero, gravada.NfxCodigoVerificacao, gravada.NfxValorCbs));
            Assert.Null(await nfx.FindByKey(serie, 2));
        }
    }

    [Fact]
    public async Task GenerateNextCountsUpForNewAndExistingTypes()
    {
        string novo = UniqueKey("N", 20), existente = UniqueKey("E", 20);
        Execute($"INSERT INTO CNT (CNT_TIPO, CNT_SERIE, CNT_NUM) VALUES ('{existente}', 3, 41)");

        using var scope = NewScope();
        var cnt = scope.ServiceProvider.GetRequiredService<ICntRepository>();

        // A type with no CNT row counts from 1, and each call takes the next number.
        Assert.Equal(new[] { 1, 2 }, new[] { await cnt.GenerateNext(novo), await cnt.GenerateNext(novo) });
        // The seeded type at series 3 holds 41, so the next is 42. Called without a series, the
        // same type does not use that row and starts at 1.
        Assert.Equal(42, await cnt.GenerateNext(existente, 3));
        Assert.Equal(1, await cnt.GenerateNext(existente));
    }

    [Fact]
    public async Task IniValueOrItsDefault()
    {
        string secao = UniqueKey("S", 30);
        Execute($"INSERT INTO INI (INI_SECAO, INI_CHAVE, INI_VALOR) VALUES ('{secao}', 'LOGASOERRO', 'N')");

        using var scope = NewScope();
        var ini = new IniService(scope.ServiceProvider.GetRequiredService<IIniRepository>());

        // The stored value wins over the default passed in. For a key with no INI row, the default
        // is returned.
        Assert.Equal("N", await ini.FindBySectionAndKey(secao, "LOGASOERRO", "S"));
        Assert.Equal("S", await ini.FindBySectionAndKey(secao, "NTREFORMA", "S"));
    }

    [Fact]
    public async Task SectorRateComesBeforeTheDefaultSectorRate()
    {
        int empresa = UniqueId();
        // Two IR rates for one company: unit '999' at 1.5 and unit '001' at 1.0.
        Execute($"INSERT INTO EMP_IMP (EMP_I_ID, EMP_I_EMP_COD, EMP_I_STR_COD_UNID, EMP_I_COD, EMP_I_ESCOPO, EMP_I_ALIQUOTA) VALUES ({UniqueId()}, {empresa}, '999', 'IR', 'R', 1.5)");
        Execute($"INSERT INTO EMP_IMP (EMP_I_ID, EMP_I_EMP_COD, EMP_I_STR_COD_UNID, EMP_I_COD, EMP_I_ESCOPO, EMP_I_ALIQUOTA) VALUES ({UniqueId()}, {empresa}, '001', 'IR', 'R', 1.0)");

        using var scope = NewScope();
        var empImp = scope.ServiceProvider.GetRequiredService<IEmpImpOdbcRepository>();

        // '001' has its own rate, 1.0. '002' has none and falls back to the '999' rate, 1.5.
        Assert.Equal(1.0m, await empImp.GetAliquotaConsiderandoSetorDefault(empresa, "IR", "001"));
        Assert.Equal(1.5m, await empImp.GetAliquotaConsiderandoSetorDefault(empresa, "IR", "002"));
    }

    [Fact]
    public async Task NfsUpdateFindsTheRowByItsNumber()
    {
        string serie = UniqueKey("F", 5);
        int numero = UniqueId();
        Execute($"INSERT INTO NFS (NFS_SERIE, NFS_TIPO, NFS_NUMERO, NFS_NFL_SERIE, NFS_NFL_NUM) VALUES ('Z', 'NS', {numero}, '{serie}', 7)");

        using var scope = NewScope();
        var nfs = scope.ServiceProvider.GetRequiredService<INfsOdbcRepository>();
        var linha = (await nfs.FindByNfl(serie, 7)).Single();
        // Only the link columns are cleared, so Update has to find the row by its own NFS_SERIE,
        // NFS_TIPO and NFS_NUMERO.
        linha.NfsNflSerie = null;
        linha.NfsNflNum = null;
        nfs.Update(linha);
        await nfs.Commit();

        // Once committed, the row no longer shows up under its former link.
        Assert.Empty(await nfs.FindByNfl(serie, 7));
    }

    [Fact]
    public async Task PrivinexKeepsTheStatusCode()
    {
        int id = UniqueId();
        using var scope = NewScope();
        var privinex = scope.ServiceProvider.GetRequiredService<IPrivinexOdbcRepository>();
        privinex.Add(new Privinex { PrivinexId = id, PrivinexType = "NOTAS", PrivinexPath = "/api/v1/Nota", PrivinexRequestTime = DateTime.Now, PrivinexResponseTime = DateTime.Now, PrivinexStatusCode = 404 });
        await privinex.Commit();

        // Read back with raw SQL, so the check does not rely on the repository's own mapping.
        Assert.Equal(404, Convert.ToInt32(Scalar($"SELECT PRIVINEX_STATUS_CODE FROM PRIVINEX WHERE PRIVINEX_ID = {id}")));
    }

    [Fact]
    public async Task DecimalKeysIgnoreTheCurrentCulture()
    {
        // ON CONFLICT DO NOTHING skips the insert when this random code already exists.
        int cidade = Random.Shared.Next(100000, 999999);
        Execute($"INSERT INTO CDE (CDE_COD, CDE_NOME, CDE_UFE_SIGLA) VALUES ({cidade}, 'CIDADE', 'SP') ON CONFLICT DO NOTHING");
        var cultura = CultureInfo.CurrentCulture;
        // pt-BR writes decimals with a comma, for example 123456,0, and the lookup by the decimal
        // key below must still find the row.
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        try
        {
            using var scope = NewScope();
            var cde = await scope.ServiceProvider.GetRequiredService<ICdeOdbcRepository>().GetByKey(cidade + 0.0m);
            Assert.Equal("CIDADE", cde!.CdeNome);
        }
        finally
        {
            // Restoring the culture in finally keeps pt-BR from leaking into later tests on the
            // same thread.
            CultureInfo.CurrentCulture = cultura;
        }
    }
}
