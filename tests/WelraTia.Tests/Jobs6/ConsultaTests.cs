/*
 * Checks how GET /api/v1/Nota?id= moves note 1 through the RPS statuses as the invoice API
 * answers. The first consultation leaves it processing at 8 with a protocol. The second authorizes
 * it at 4 and writes the NFS-e number and verification code to NFX, or rejects it at 3 with the
 * API's message. An unknown id surfaces as HTTP 500.
 */
using System.Net;
using WelraTia.Tests.Jobs;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>GET /api/v1/Nota?id=: the note's status by what the invoice API answers.</summary>
[Collection("Programa")]
public class ConsultaTests(JobsHost host) : IClassFixture<JobsHost>
{
    [Fact]
    public async Task ProcessandoDepoisAutorizadaComNfx()
    {
        using var empresa = new EmpresaTeste(Schema);
        string id = await Emitir(host.Client, empresa);

        // The first consultation after emission only reports processing.
        var processando = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + id);
        Assert.Equal("PROCESSANDO", processando.GetProperty("consultaRetorno").GetProperty("status").GetString());
        Assert.Equal("8", Nfl(empresa, "NFL_RPS_STATUS"));
        Assert.NotEqual(DBNull.Value, Nfl(empresa, "NFL_RPS_PROTOCOLO"));

        // The second consultation of the same id returns the authorization.
        var autorizada = (await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + id)).GetProperty("consultaRetorno");
        Assert.Equal("AUTORIZADA", autorizada.GetProperty("situacao").GetString());
        Assert.Equal("4", Nfl(empresa, "NFL_RPS_STATUS"));
        Assert.Equal(autorizada.GetProperty("numeroNfse").GetString(), Nfl(empresa, "NFX_NUMERO", "NFX"));
        Assert.Equal(autorizada.GetProperty("codigoVerificacao").GetString(), Nfl(empresa, "NFX_CODIGO_VERIFICACAO", "NFX"));
    }

    [Fact]
    public async Task RejeitadaGuardaAMensagem()
    {
        using var empresa = new EmpresaTeste(Schema);
        // The tomador's CPF is changed before emission, and the invoice API rejects the note with
        // the message asserted below.
        Executar($"UPDATE PAC SET PAC_NUMCPF = '52998224700' WHERE PAC_REG = {empresa.Cod}");

        await Processada(host.Client, empresa);

        // Status 3 marks the rejection, and the API's message is kept in NFL_RPS_MENSAGEM.
        Assert.Equal("3", Nfl(empresa, "NFL_RPS_STATUS"));
        Assert.Equal("CPF/CNPJ do tomador inválido: 52998224700", Nfl(empresa, "NFL_RPS_MENSAGEM"));
    }

    [Fact]
    public async Task IdDesconhecidoDaOErroDoRepositorio()
    {
        // Enviar is used instead of Resultado, because the error comes back as HTTP 500.
        var (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota?id=j6-desconhecido");

        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("Nfl não encontrada para ID: j6-desconhecido", corpo.GetProperty("mensagem").GetString());
    }
}
