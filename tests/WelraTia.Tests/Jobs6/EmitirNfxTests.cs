using WelraTia.Tests.Odbc;
using WelraTia.Tests.Start;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>POST /api/v1/Nota/EmitirNfx: NFX rows for notes issued elsewhere.</summary>
public class EmitirNfxTests(StartHost host) : IClassFixture<StartHost>
{
    [Fact]
    public async Task GravaNfxEStatusUpload3()
    {
        var nota = await NovaNota(tomador: null);

        var resultado = await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/EmitirNfx", new[]
        {
            new { serie = nota.Serie, numero = nota.Numero, numeroNfse = "4321", codigoVerificacao = "J6ABC" },
            new { serie = "J6", numero = -nota.Numero, numeroNfse = "1", codigoVerificacao = "X" }
        });

        Assert.True(resultado[0].GetProperty("ok").GetBoolean());
        Assert.Equal("J6ABC", OdbcDatabase.Scalar($"SELECT NFX_CODIGO_VERIFICACAO FROM NFX WHERE NFX_NFL_SERIE = 'J6' AND NFX_NFL_NUM = {nota.Numero} AND NFX_NUMERO = '4321'"));
        Assert.Equal(3, Convert.ToInt32(Nfl(nota, "NFL_NT_STATUS_UPLOAD")));
        Assert.False(resultado[1].GetProperty("ok").GetBoolean());
        Assert.StartsWith($"Erro Nfl GetByKey: J6, {-nota.Numero}.", resultado[1].GetProperty("mensagemErro").GetString());
    }
}
