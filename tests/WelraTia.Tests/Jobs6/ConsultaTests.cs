using System.Net;
using WelraTia.Tests.Odbc;
using WelraTia.Tests.Start;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>GET /api/v1/Nota?id=: the note's status by what the invoice API answers.</summary>
public class ConsultaTests(StartHost host) : IClassFixture<StartHost>
{
    [Fact]
    public async Task ProcessandoDepoisAutorizadaComNfx()
    {
        var nota = await NovaNota();

        var processando = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + nota.Id);
        Assert.Equal("PROCESSANDO", processando.GetProperty("consultaRetorno").GetProperty("status").GetString());
        Assert.Equal("8", Nfl(nota, "NFL_RPS_STATUS"));
        Assert.Equal(nota.Protocolo, Nfl(nota, "NFL_RPS_PROTOCOLO"));

        var autorizada = (await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + nota.Id)).GetProperty("consultaRetorno");
        Assert.Equal("AUTORIZADA", autorizada.GetProperty("situacao").GetString());
        Assert.Equal("4", Nfl(nota, "NFL_RPS_STATUS"));
        string nfx = $"FROM NFX WHERE NFX_NFL_SERIE = '{nota.Serie}' AND NFX_NFL_NUM = {nota.Numero}";
        Assert.Equal(autorizada.GetProperty("numeroNfse").GetString(), OdbcDatabase.Scalar("SELECT NFX_NUMERO " + nfx));
        Assert.Equal(autorizada.GetProperty("codigoVerificacao").GetString(), OdbcDatabase.Scalar("SELECT NFX_CODIGO_VERIFICACAO " + nfx));
    }

    [Fact]
    public async Task RejeitadaGuardaAMensagem()
    {
        var nota = await NovaNota(TomadorInvalido);

        await Processar(host.Client, nota);

        Assert.Equal("3", Nfl(nota, "NFL_RPS_STATUS"));
        Assert.Equal($"CPF/CNPJ do tomador inválido: {TomadorInvalido}", Nfl(nota, "NFL_RPS_MENSAGEM"));
    }

    [Fact]
    public async Task IdDesconhecidoDaOErroDoRepositorio()
    {
        var (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota?id=j6-desconhecido");

        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.StartsWith("Erro Nfl GetById: j6-desconhecido.", corpo.GetProperty("mensagem").GetString());
    }
}
