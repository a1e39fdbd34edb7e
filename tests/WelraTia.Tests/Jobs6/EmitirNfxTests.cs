/*
 * Posts NFS-e numbers and verification codes for notes issued outside the program, and checks that
 * each existing note gets an NFX row and upload status 3. Items are answered one by one, so a
 * missing note fails on its own while the others are still written.
 */
using WelraTia.Tests.Jobs;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>POST /api/v1/Nota/EmitirNfx: NFX rows for notes issued elsewhere.</summary>
[Collection("Programa")]
public class EmitirNfxTests(JobsHost host) : IClassFixture<JobsHost>
{
    [Fact]
    public async Task GravaNfxEStatusUpload3()
    {
        using var empresa = new EmpresaTeste(Schema);
        // Clears NFX rows of earlier companies that used the same series, so the NFX read below
        // finds only this row.
        Executar($"DELETE FROM NFX WHERE NFX_NFL_SERIE = '{empresa.Serie}'");

        // Note 9 does not exist for this series. It gives the per-item error next to the
        // successful note 1.
        var resultado = await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/EmitirNfx", new[]
        {
            new { serie = empresa.Serie, numero = 1, numeroNfse = "4321", codigoVerificacao = "J6ABC" },
            new { serie = empresa.Serie, numero = 9, numeroNfse = "1", codigoVerificacao = "X" }
        });

        Assert.True(resultado[0].GetProperty("ok").GetBoolean());
        // CONCAT_WS reads the number and code of the NFX row linked to note 1 in one query, for
        // example "4321|J6ABC".
        Assert.Equal("4321|J6ABC", Nfl(empresa, "CONCAT_WS('|', NFX_NUMERO, NFX_CODIGO_VERIFICACAO)", "NFX"));
        Assert.Equal(3, Convert.ToInt32(Nfl(empresa, "NFL_NT_STATUS_UPLOAD")));
        Assert.False(resultado[1].GetProperty("ok").GetBoolean());
        Assert.Equal($"Nfl não encontrada para série: {empresa.Serie}, número: 9", resultado[1].GetProperty("mensagemErro").GetString());
    }
}
