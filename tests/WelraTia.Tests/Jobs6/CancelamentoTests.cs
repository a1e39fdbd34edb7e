using WelraTia.Tests.Odbc;
using WelraTia.Tests.Start;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>POST /api/v1/Nota/cancelar (request) and GET /api/v1/Nota/cancelar?id= (its outcome).</summary>
public class CancelamentoTests(StartHost host) : IClassFixture<StartHost>
{
    [Fact]
    public async Task SolicitadoEConcluidoLimpaOsVinculos()
    {
        var nota = await NovaNota();
        await Processar(host.Client, nota);
        Executar($@"INSERT INTO NFS (NFS_SERIE, NFS_TIPO, NFS_NUMERO, NFS_NFL_SERIE, NFS_NFL_NUM) VALUES ('Z', 'J6', {nota.Numero}, '{nota.Serie}', {nota.Numero});
                    INSERT INTO MNS (MNS_SERIE, MNS_NUM, MNS_NFL_SERIE, MNS_NFL_NUM) VALUES ({nota.Numero}, 6, '{nota.Serie}', {nota.Numero})");

        var solicitacao = await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/cancelar", new { serie = nota.Serie, numero = nota.Numero });
        Assert.True(solicitacao.GetProperty("ok").GetBoolean());
        Assert.Equal("6", Nfl(nota, "NFL_RPS_STATUS"));
        Assert.Equal(solicitacao.GetProperty("response").GetProperty("data").GetProperty("protocol").GetString(), Nfl(nota, "NFL_NT_CANCELAMENTO_PROTOCOLO"));

        var consulta = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/cancelar?id=" + nota.Id);
        Assert.True(consulta.GetProperty("ok").GetBoolean());
        Assert.Equal("5", Nfl(nota, "NFL_RPS_STATUS"));
        Assert.Equal("C", Nfl(nota, "NFL_STATUS"));
        Assert.NotEqual(DBNull.Value, Nfl(nota, "NFL_DTHR_CANC"));
        Assert.Equal(DBNull.Value, OdbcDatabase.Scalar($"SELECT NFS_NFL_SERIE FROM NFS WHERE NFS_SERIE = 'Z' AND NFS_TIPO = 'J6' AND NFS_NUMERO = {nota.Numero}"));
        Assert.Equal(DBNull.Value, OdbcDatabase.Scalar($"SELECT MNS_NFL_NUM FROM MNS WHERE MNS_SERIE = {nota.Numero} AND MNS_NUM = 6"));
    }

    // A motivo shorter than 15 characters: the stand-in rejects the cancellation. EMP_RENRORIO_RESOLVER_CANC N gives its
    // message back and the note to status 4; S has the note resolved at the invoice API, and it waits at status 6.
    [Theory]
    [InlineData("N", "O motivo do cancelamento deve ter ao menos 15 caracteres.", "4", "")]
    [InlineData("S", "Foi necessário Resolver a nota internamente. Por favor, aguarde alguns minutos e realizar a consulta novamente.", "6", "PROCESSANDO")]
    public async Task RejeitadoComESemResolve(string resolverCanc, string mensagem, string status, string resolve)
    {
        var nota = await NovaNota(resolverCanc: resolverCanc, motivoCanc: "curto");
        await Processar(host.Client, nota);
        await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/cancelar", new { serie = nota.Serie, numero = nota.Numero });

        var consulta = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/cancelar?id=" + nota.Id);

        Assert.False(consulta.GetProperty("ok").GetBoolean());
        Assert.Equal(mensagem, consulta.GetProperty("mensagemErro").GetString());
        Assert.Equal(status, Nfl(nota, "NFL_RPS_STATUS"));
        var depois = (await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + nota.Id)).GetProperty("consultaRetorno");
        Assert.Equal(resolve, depois.TryGetProperty("_v1_resolve", out var r) && r.ValueKind == System.Text.Json.JsonValueKind.Object
            ? r.GetProperty("status").GetString() : "");
    }
}
