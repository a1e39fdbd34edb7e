/*
 * Fetches the PDF, the XML and the protocol upload of a note through the /api/v1/Nota file routes.
 * It also checks that PDF regeneration and an unauthorized note both refuse the download. Each
 * test first brings note 1 of a fresh company to its processed state with Processada, which emits
 * it and consults it twice. It then decodes the base64 "Arquivo" of the response, and reads back
 * the NFL and NFX columns with NotaJobs.Nfl.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using WelraTia.Tests.Jobs;
using static WelraTia.Tests.Jobs6.NotaJobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>GET /api/v1/Nota/pdf, PdfRegerar, xml and Upload: the file in base64 for an authorized note, refusal otherwise.</summary>
[Collection("Programa")]
public class ArquivoTests(JobsHost host) : IClassFixture<JobsHost>
{
    /// <summary>
    /// Decodes the base64 file as UTF-8 text. That is enough for the PDF header check and for
    /// searching the XML and upload contents.
    /// </summary>
    private static string Arquivo(JsonElement resultado) =>
        Encoding.UTF8.GetString(Convert.FromBase64String(resultado.GetProperty("response").GetProperty("Arquivo").GetString()!));

    [Fact]
    public async Task Pdf()
    {
        using var empresa = new EmpresaTeste(Schema);
        string id = await Processada(host.Client, empresa);

        var pdf = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + id);

        Assert.True(pdf.GetProperty("ok").GetBoolean());
        // "%PDF-" is the header every PDF file starts with.
        Assert.StartsWith("%PDF-", Arquivo(pdf));
    }

    [Fact]
    public async Task PdfRegerarDeixaOPdfEmGeracao()
    {
        using var empresa = new EmpresaTeste(Schema);
        string id = await Processada(host.Client, empresa);

        // After a regeneration request the PDF is no longer downloadable, so the next pdf call
        // must fail.
        var regerar = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/PdfRegerar?id=" + id);

        Assert.True(regerar.GetProperty("ok").GetBoolean());
        var pdf = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + id);
        Assert.False(pdf.GetProperty("ok").GetBoolean());
        Assert.Equal("PDF não disponível para download", pdf.GetProperty("mensagemErro").GetString());
    }

    [Fact]
    public async Task XmlGuardaIbsCbsNaNfx()
    {
        using var empresa = new EmpresaTeste(Schema);
        string id = await Processada(host.Client, empresa);

        var xml = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/xml?id=" + id);

        // The XML number has to equal the NFX_NUMERO stored for note 1. This shows the NFX row and
        // the XML come from the same authorization.
        Assert.Contains($"<nNFSe>{Nfl(empresa, "NFX_NUMERO", "NFX")}</nNFSe>", Arquivo(xml));
        // IBS UF 0.1% and CBS 0.9% are stored, and 9 is the CBS value at 0.9%.
        Assert.Equal(0.1m, Convert.ToDecimal(Nfl(empresa, "NFX_ALIQ_IBS_UF", "NFX")));
        Assert.Equal(0.9m, Convert.ToDecimal(Nfl(empresa, "NFX_ALIQ_CBS", "NFX")));
        Assert.Equal(9m, Convert.ToDecimal(Nfl(empresa, "NFX_VALOR_CBS", "NFX")));
    }

    [Fact]
    public async Task UploadPassaAsNotasDoProtocoloDe1Para2()
    {
        using var empresa = new EmpresaTeste(Schema);
        string id = await Processada(host.Client, empresa);
        // Marks every note of the series with upload status 1, the status from which Upload picks
        // notes of the protocol.
        Executar($"UPDATE NFL SET NFL_NT_STATUS_UPLOAD = 1 WHERE NFL_SERIE = '{empresa.Serie}'");

        // Uses the protocol the emission stored in NFL_RPS_PROTOCOLO.
        var upload = await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota/Upload?protocolo=" + Nfl(empresa, "NFL_RPS_PROTOCOLO"));

        Assert.Contains(id, Arquivo(upload));
        // Upload moves the note on to status 2.
        Assert.Equal(2, Convert.ToInt32(Nfl(empresa, "NFL_NT_STATUS_UPLOAD")));
    }

    [Fact]
    public async Task NotaNaoAutorizadaERecusada()
    {
        using var empresa = new EmpresaTeste(Schema);
        // Only one consultation follows the emission, so the note is still processing and not
        // authorized.
        string id = await Emitir(host.Client, empresa);
        await Resultado(host.Client, HttpMethod.Get, "/api/v1/Nota?id=" + id);

        // Enviar is used here because Resultado asserts HTTP 200. The refusal comes back as 500
        // with a top-level "mensagem".
        var (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota/pdf?id=" + id);
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("XML não disponível para download", corpo.GetProperty("mensagem").GetString());

        (status, corpo) = await Enviar(host.Client, HttpMethod.Get, "/api/v1/Nota/Upload?protocolo=" + Nfl(empresa, "NFL_RPS_PROTOCOLO"));
        Assert.Equal(HttpStatusCode.InternalServerError, status);
        Assert.Equal("XML não disponível para download para o protocolo informado", corpo.GetProperty("mensagem").GetString());
    }
}
