using System.Net;
using System.Text;
using WelraTia.Tests.Odbc;
using WelraTia.Tests.Start;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>GET /api/v1/Nota/pdf, PdfRegerar, xml and Upload: the file in base64 for an authorized note, refusal otherwise.</summary>
public class ArquivoTests(StartHost host) : IClassFixture<StartHost>
{
    private async Task<NotaTeste> Autorizada()
    {
        var nota = await NovaNota();
        await Processar(host.Client, nota);
        return nota;
    }

    private static string Arquivo(System.Text.Json.JsonElement resultado) =>
        Encoding.UTF8.GetString(Convert.FromBase64String(resultado.GetProperty("response").GetProperty("Arquivo").GetString()!));

    [Fact]
    public async Task Pdf()
    {
        var nota = await Autorizada();

        var pdf = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + nota.Id);

        Assert.True(pdf.GetProperty("ok").GetBoolean());
        Assert.StartsWith("%PDF-", Arquivo(pdf));
    }

    [Fact]
    public async Task PdfRegerarDeixaOPdfEmGeracao()
    {
        var nota = await Autorizada();

        var regerar = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/PdfRegerar?id=" + nota.Id);

        Assert.True(regerar.GetProperty("ok").GetBoolean());
        var pdf = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + nota.Id);
        Assert.False(pdf.GetProperty("ok").GetBoolean());
        Assert.Equal("PDF não disponível para download", pdf.GetProperty("mensagemErro").GetString());
    }

    [Fact]
    public async Task XmlGuardaIbsCbsNaNfx()
    {
        var nota = await Autorizada();

        var xml = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/xml?id=" + nota.Id);

        Assert.Contains("<NFSe>", Arquivo(xml));
        string nfx = $"FROM NFX WHERE NFX_NFL_SERIE = '{nota.Serie}' AND NFX_NFL_NUM = {nota.Numero}";
        Assert.Equal(0.1m, Convert.ToDecimal(OdbcDatabase.Scalar("SELECT NFX_ALIQ_IBS_UF " + nfx)));
        Assert.Equal(0.15m, Convert.ToDecimal(OdbcDatabase.Scalar("SELECT NFX_VALOR_IBS_TOT " + nfx)));
        Assert.Equal(0.9m, Convert.ToDecimal(OdbcDatabase.Scalar("SELECT NFX_VALOR_CBS " + nfx)));
    }

    [Fact]
    public async Task UploadPassaAsNotasDoProtocoloDe1Para2()
    {
        var nota = await Autorizada();
        Executar($"UPDATE NFL SET NFL_NT_STATUS_UPLOAD = 1 WHERE NFL_SERIE = '{nota.Serie}' AND NFL_NUM = {nota.Numero}");

        var upload = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/Upload?protocolo=" + nota.Protocolo);

        Assert.Contains(nota.Id, Arquivo(upload));
        Assert.Equal(2, Convert.ToInt32(Nfl(nota, "NFL_NT_STATUS_UPLOAD")));
    }

    [Fact]
    public async Task NotaNaoAutorizadaERecusada()
    {
        var nota = await NovaNota();

        var (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + nota.Id);
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("XML não disponível para download", corpo.GetProperty("mensagem").GetString());

        await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + nota.Id);
        (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota/Upload?protocolo=" + nota.Protocolo);
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("XML não disponível para download para o protocolo informado", corpo.GetProperty("mensagem").GetString());
    }
}
