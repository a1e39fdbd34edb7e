/*
 * Runs the emission, test-JSON and company endpoints through JobsHost and checks both the JSON
 * each returns and what the program writes to the database for the notes of a fresh EmpresaTeste.
 * Results come back per note as an array, except where no notes are sent or the company route is
 * called, which return one object. EmpresaTeste.Nfl(n) reads note n in a combined "status|text"
 * form, so the tests can check the RPS status together with the id or error message stored with
 * it. The default Post sends an ambiente, and the tests that pass ambiente: null show which routes
 * require one.
 */
using System.Text.Json;

namespace WelraTia.Tests.Jobs;

/// <summary>The emission, test and company jobs through the program, against the stand-ins of stubs/.</summary>
[Collection("Programa")]
public class JobsTests(JobsHost host) : IClassFixture<JobsHost>
{
    [Fact]
    public async Task SemFilaSendsBothNotesAndLeavesThemInProcessingWithTheApiId()
    {
        // The loop below needs at least two notes in empresa.Notas, numbered 1 and 2 on the NFL
        // side.
        using var empresa = new EmpresaTeste();

        var resultado = await host.Post("/api/v1/Nota/SemFila", empresa.Notas);

        // Results are 0-based and Nfl is 1-based, so result i belongs to note i + 1.
        for (int i = 0; i < 2; i++)
        {
            Assert.True(resultado[i].GetProperty("ok").GetBoolean());
            string id = resultado[i].GetProperty("response").GetProperty("documents")[0].GetProperty("id").GetString()!;
            // Status 8 is the one ConsultaTests also sees while the invoice API is still
            // processing. It is stored together with the document id the API returned, for example
            // "8|abc" when the id is "abc".
            Assert.Equal($"8|{id}", empresa.Nfl(i + 1));
        }
    }

    [Fact]
    public async Task EnvioTesteSemUpdateSendsAndLeavesNflAsItWas()
    {
        using var empresa = new EmpresaTeste();

        // This route sends like SemFila, but the NFL rows must keep the "1" they started with, as
        // the two asserts below require.
        var resultado = await host.Post("/api/v1/NotaTeste/EnvioTesteSemUpdate", empresa.Notas);

        Assert.All(resultado.EnumerateArray(), r => Assert.Equal(JsonValueKind.String, r.GetProperty("response").GetProperty("documents")[0].GetProperty("id").ValueKind));
        Assert.Equal("1", empresa.Nfl(1));
        Assert.Equal("1", empresa.Nfl(2));
    }

    [Fact]
    public async Task TesteJsonAssemblesTheNoteWithTheTaxesAndTheIbptTotals()
    {
        // The reform schema has the NBS and IBS/CBS tables. The token JobsHost.Reforma selects
        // that tenant.
        using var empresa = new EmpresaTeste("welra_reforma");

        // Only the first note is sent. With ambiente null the call still has to succeed, because
        // every GetProperty below throws on an error body.
        var resultado = await host.Post("/api/v1/NotaTeste/TesteJson", empresa.Notas[..1], ambiente: null, token: JobsHost.Reforma);

        var servico = resultado[0].GetProperty("nfses").GetProperty("servico")[0];
        Assert.Equal("123012100", servico.GetProperty("codigoNbs").GetString());
        Assert.Equal(2m, servico.GetProperty("iss").GetProperty("aliquota").GetDecimal());
        Assert.Equal(9m, servico.GetProperty("ibscbs").GetProperty("valores").GetProperty("valorCbs").GetDecimal());
        var federal = servico.GetProperty("tributacaoTotal").GetProperty("federal");
        // 134.5 is 13.45% of 1000. This is the same base on which the 9 of CBS is 0.9%.
        Assert.Equal((134.5m, 13.45m), (federal.GetProperty("valor").GetDecimal(), federal.GetProperty("valorPercentual").GetDecimal()));
        Assert.Equal("Consulta|IBPT", servico.GetProperty("discriminacao").GetString());
        // The 13.45 read here from TABNBS_ALIQ for the company's NBS id and UF SP is the
        // valorPercentual asserted above, so the note's federal percentage is tied to that row.
        Assert.Equal(13.45m, Convert.ToDecimal(JobsHost.Scalar($"SELECT TABNBS_ALIQ_NACIONAL FROM TABNBS_ALIQ WHERE TABNBS_ID = {empresa.Cod} AND TABNBS_ALIQ_UF = 'SP'", "welra_reforma")));
    }

    [Fact]
    public async Task TesteJsonTakesALegalEntityResponsibleWithoutCityFromMte()
    {
        using var empresa = new EmpresaTeste();
        // Deletes first, so that rows left under the same company code cannot collide with the
        // inserts. It then turns NFL_IND_PAC_RESP off for note 1 and links an NFS 'M'/'NS' row to
        // it. The MTE row is a legal entity ('J') with a CNPJ and a name but no city columns, and
        // the tomador must be taken from it.
        JobsHost.Execute($"""
            DELETE FROM NFS WHERE NFS_SERIE = 'M' AND NFS_TIPO = 'NS' AND NFS_NUMERO = {empresa.Cod}; DELETE FROM MTE WHERE MTE_SERIE = {empresa.Cod};
            UPDATE NFL SET NFL_IND_PAC_RESP = 'N' WHERE NFL_SERIE = '{empresa.Serie}' AND NFL_NUM = 1;
            INSERT INTO NFS (NFS_SERIE, NFS_TIPO, NFS_NUMERO, NFS_NFL_SERIE, NFS_NFL_NUM) VALUES ('M', 'NS', {empresa.Cod}, '{empresa.Serie}', 1);
            INSERT INTO MTE (MTE_SERIE, MTE_SEQ, MTE_IND_PAC_RESP, MTE_FIS_JUR, MTE_NFS_SERIE, MTE_NFS_TIPO, MTE_NFS_NUMERO, MTE_NUM_CGC, MTE_RESP_NOME, MTE_PAC_REG)
              VALUES ({empresa.Cod}, 1, 'N', 'J', 'M', 'NS', {empresa.Cod}, '{empresa.Cnpj}', 'Responsavel Ltda', {empresa.Cod})
            """);

        var resultado = await host.Post("/api/v1/NotaTeste/TesteJson", empresa.Notas[..1]);

        var tomador = resultado[0].GetProperty("nfses").GetProperty("tomador");
        Assert.Equal((empresa.Cnpj, "Responsavel Ltda"), (tomador.GetProperty("cpfCnpj").GetString(), tomador.GetProperty("razaoSocial").GetString()));
    }

    [Fact]
    public async Task EmpresaPostsTheCompanyTheFirstTimeAndPatchesItThen()
    {
        using var empresa = new EmpresaTeste();

        // Calling the same route twice for one company is what separates the create answer from
        // the update answer.
        var primeira = await host.Post($"/api/v1/Nota/Empresa?id={empresa.Cod}", null);
        var segunda = await host.Post($"/api/v1/Nota/Empresa?id={empresa.Cod}", null);

        Assert.Equal("Cadastro efetuado com sucesso.", primeira.GetProperty("response").GetProperty("message").GetString());
        Assert.Equal("Empresa alterada com sucesso.", segunda.GetProperty("response").GetProperty("message").GetString());
    }

    [Fact]
    public async Task CompanyWithoutEmpRenrorioRequestWithoutAmbienteAndNoNotesGetTheCodesMessages()
    {
        // This company has no EMP_RENRORIO row. The second company is a normal one used for the
        // missing-ambiente and empty-input cases.
        using var semRenrorio = new EmpresaTeste(renrorio: false);
        using var empresa = new EmpresaTeste();

        var semDados = await host.Post("/api/v1/Nota/SemFila", semRenrorio.Notas[..1]);
        var semAmbiente = await host.Post("/api/v1/Nota/SemFila", empresa.Notas[..1], ambiente: null);
        // An empty array gets a single object with a top-level "mensagem", not a per-note result.
        var semNotas = await host.Post("/api/v1/Nota/SemFila", Array.Empty<object>());
        var empresaSemAmbiente = await host.Post($"/api/v1/Nota/Empresa?id={empresa.Cod}", null, ambiente: null);

        Assert.Equal("Dados da Empresa Emissora (Galronix) não configurados", semDados[0].GetProperty("mensagemErro").GetString());
        // The failure is also written to the note as status 3 with the same message. Status 3 is
        // what ConsultaTests sees for a rejected note.
        Assert.Equal("3|Dados da Empresa Emissora (Galronix) não configurados", semRenrorio.Nfl(1));
        Assert.Equal("O ambiente é obrigatório", semAmbiente[0].GetProperty("mensagemErro").GetString());
        Assert.Equal("Chave de acesso não informada", semNotas.GetProperty("mensagem").GetString());
        Assert.Equal("O ambiente é obrigatório", empresaSemAmbiente.GetProperty("mensagemErro").GetString());
    }
}
