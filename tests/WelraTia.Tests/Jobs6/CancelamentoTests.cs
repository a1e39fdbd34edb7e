/*
 * Drives the two-step cancellation of note 1: a POST asks for it, and a GET with the API id
 * fetches and applies the outcome. The tests check the NFL status moves and the NFS and MNS links.
 * Motivo has to run before Processada, because it sets the reason on every note of the series and
 * the EMP_RENRORIO flags that decide whether a reason is sent and how a rejection is handled.
 */
using System.Text.Json;
using WelraTia.Tests.Jobs;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>POST /api/v1/Nota/cancelar (request) and GET /api/v1/Nota/cancelar?id= (its outcome).</summary>
[Collection("Programa")]
public class CancelamentoTests(JobsHost host) : IClassFixture<JobsHost>
{
    /// <summary>
    /// Sets the reason on every NFL row of the series. resolverCanc "N" or "S" selects the
    /// rejection branch that RejeitadoComESemResolve checks.
    /// </summary>
    private static void Motivo(EmpresaTeste empresa, string motivo, string resolverCanc = "N") => Executar($@"
        UPDATE EMP_RENRORIO SET EMP_RENRORIO_NT_MOT_CANC_ENVIA = 'S', EMP_RENRORIO_NT_MOT_CANC_FIXO = '1', EMP_RENRORIO_RESOLVER_CANC = '{resolverCanc}'
         WHERE EMP_RENRORIO_EMP_COD = {empresa.Cod};
        UPDATE NFL SET NFL_MOTIVO_CANC = '{motivo}' WHERE NFL_SERIE = '{empresa.Serie}'");

    [Fact]
    public async Task SolicitadoEConcluidoLimpaOsVinculos()
    {
        using var empresa = new EmpresaTeste(Schema);
        Motivo(empresa, "Valor da nota emitido errado");
        string id = await Processada(host.Client, empresa);
        // Deletes any earlier rows keyed by the company code, then links one NFS 'J'/'J6' row and
        // one MNS row (number 6) to note 1. A completed cancellation must clear these links.
        Executar($@"DELETE FROM NFS WHERE NFS_SERIE = 'J' AND NFS_TIPO = 'J6' AND NFS_NUMERO = {empresa.Cod};
                    DELETE FROM MNS WHERE MNS_SERIE = {empresa.Cod} AND MNS_NUM = 6;
                    INSERT INTO NFS (NFS_SERIE, NFS_TIPO, NFS_NUMERO, NFS_NFL_SERIE, NFS_NFL_NUM) VALUES ('J', 'J6', {empresa.Cod}, '{empresa.Serie}', 1);
                    INSERT INTO MNS (MNS_SERIE, MNS_NUM, MNS_NFL_SERIE, MNS_NFL_NUM) VALUES ({empresa.Cod}, 6, '{empresa.Serie}', 1)");

        var solicitacao = await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/cancelar", new { serie = empresa.Serie, numero = 1 });
        Assert.True(solicitacao.GetProperty("ok").GetBoolean());
        // Status 6 is the one the note waits in while the cancellation is pending. The protocol
        // from the response is stored on the NFL row.
        Assert.Equal("6", Nfl(empresa, "NFL_RPS_STATUS"));
        Assert.Equal(solicitacao.GetProperty("response").GetProperty("data").GetProperty("protocol").GetString(), Nfl(empresa, "NFL_NT_CANCELAMENTO_PROTOCOLO"));

        var consulta = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/cancelar?id=" + id);
        Assert.True(consulta.GetProperty("ok").GetBoolean());
        // A concluded cancellation gives RPS status 5, NFL_STATUS "C" and a cancellation time.
        Assert.Equal("5", Nfl(empresa, "NFL_RPS_STATUS"));
        Assert.Equal("C", Nfl(empresa, "NFL_STATUS"));
        Assert.NotEqual(DBNull.Value, Nfl(empresa, "NFL_DTHR_CANC"));
        // DBNull and not null means the NFS and MNS rows still exist and only their link column
        // was emptied. Scalar returns null when no row is found at all.
        Assert.Equal(DBNull.Value, JobsHost.Scalar($"SELECT NFS_NFL_SERIE FROM NFS WHERE NFS_SERIE = 'J' AND NFS_TIPO = 'J6' AND NFS_NUMERO = {empresa.Cod}", Schema));
        Assert.Equal(DBNull.Value, JobsHost.Scalar($"SELECT MNS_NFL_NUM FROM MNS WHERE MNS_SERIE = {empresa.Cod} AND MNS_NUM = 6", Schema));
    }

    [Fact]
    public async Task EmpresaSemEmpRenrorioSolicitaSemMotivo()
    {
        using var empresa = new EmpresaTeste(Schema);
        await Processada(host.Client, empresa);
        // Removes the EMP_RENRORIO row after the note is processed, so the request runs with no
        // reason settings for the company.
        Executar($"DELETE FROM EMP_RENRORIO WHERE EMP_RENRORIO_EMP_COD = {empresa.Cod}");

        var solicitacao = await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/cancelar", new { serie = empresa.Serie, numero = 1 });

        Assert.True(solicitacao.GetProperty("ok").GetBoolean());
        Assert.Equal("6", Nfl(empresa, "NFL_RPS_STATUS"));
    }

    // A motivo shorter than 15 characters: the stand-in rejects the cancellation. EMP_RENRORIO_RESOLVER_CANC N gives its
    // message back and the note to status 4; S has the note resolved at the invoice API, and it waits at status 6.
    [Theory]
    [InlineData("N", "O motivo do cancelamento deve ter ao menos 15 caracteres.", "4", "")]
    [InlineData("S", "Foi necessário Resolver a nota internamente. Por favor, aguarde alguns minutos e realizar a consulta novamente.", "6", "PROCESSANDO")]
    public async Task RejeitadoComESemResolve(string resolverCanc, string mensagem, string status, string resolve)
    {
        using var empresa = new EmpresaTeste(Schema);
        // "curto" has 5 characters.
        Motivo(empresa, "curto", resolverCanc);
        string id = await Processada(host.Client, empresa);
        await Resultado(host.Client, HttpMethod.Post, "/api/v1/Nota/cancelar", new { serie = empresa.Serie, numero = 1 });

        var consulta = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/cancelar?id=" + id);

        Assert.False(consulta.GetProperty("ok").GetBoolean());
        Assert.Equal(mensagem, consulta.GetProperty("mensagemErro").GetString());
        Assert.Equal(status, Nfl(empresa, "NFL_RPS_STATUS"));
        // The note's own consultation shows whether a resolve was started. _v1_resolve is an
        // object only when it was, so the S case expects its status "PROCESSANDO" and the N case
        // expects "".
        var depois = (await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + id)).GetProperty("consultaRetorno").GetProperty("_v1_resolve");
        Assert.Equal(resolve, depois.ValueKind == JsonValueKind.Object ? depois.GetProperty("status").GetString() : "");
    }
}
