using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using WelraTia.Tests.Jobs;

namespace WelraTia.Tests.Jobs6;

/// <summary>
/// Requests to the program's /api/v1/Nota routes as the reform tenant of <see cref="JobsHost"/> (ambiente H, invoice API
/// at the stand-in), and notes of an <see cref="EmpresaTeste"/> of its schema emitted through POST /api/v1/Nota/SemFila.
/// </summary>
public static class NotaJobs
{
    /// <summary>
    /// The reform tenant's schema; EmpresaTeste must be built with it so the program sees its rows.
    /// </summary>
    public const string Schema = "welra_reforma";

    public static async Task<(HttpStatusCode Status, JsonElement Corpo)> Enviar(HttpClient client, HttpMethod metodo, string url, object? corpo = null)
    {
        // Every request goes as the reform tenant with ambiente H, since the routes refuse a
        // request without ambiente.
        var request = new HttpRequestMessage(metodo, url)
        {
            Headers = { { "Authorization", "Bearer " + JobsHost.Reforma }, { "galronix-ambiente", "H" } },
            Content = corpo == null ? null : JsonContent.Create(corpo)
        };
        var response = await client.SendAsync(request);
        // Status and body are returned together, so tests can check the message of a 500.
        return (response.StatusCode, await response.Content.ReadFromJsonAsync<JsonElement>());
    }

    public static async Task<JsonElement> Resultado(HttpClient client, HttpMethod metodo, string url, object? corpo = null)
    {
        var (status, resposta) = await Enviar(client, metodo, url, corpo);
        // Only for calls expected to succeed; any other status fails the test here.
        Assert.Equal(HttpStatusCode.OK, status);
        return resposta.GetProperty("resultado");
    }

    /// <summary>Note 1 of the company through SemFila; its id at the invoice API.</summary>
    public static async Task<string> Emitir(HttpClient client, EmpresaTeste empresa)
    {
        // The series is this test's now (NFL key); rows of an earlier company of the same series would stand in the way.
        Executar($"DELETE FROM NFX WHERE NFX_NFL_SERIE = '{empresa.Serie}'");
        var resultado = await Resultado(client, HttpMethod.Post, "/api/v1/Nota/SemFila", new[] { new { serie = empresa.Serie, numero = 1 } });
        return resultado[0].GetProperty("response").GetProperty("documents")[0].GetProperty("id").GetString()!;
    }

    /// <summary>Emitted, then consulted twice: the stand-in has processed it (authorized, or rejected for a bad CPF/CNPJ).</summary>
    public static async Task<string> Processada(HttpClient client, EmpresaTeste empresa)
    {
        string id = await Emitir(client, empresa);
        // Two consults: the first answers processing, the second gives the final state.
        for (int i = 0; i < 2; i++)
            await Resultado(client, HttpMethod.Get, "/api/v1/Nota?id=" + id);
        return id;
    }

    /// <summary>A column of the NFL row of note 1, or (with <paramref name="tabela"/>) of the row of that table linked to it.</summary>
    public static object? Nfl(EmpresaTeste empresa, string coluna, string tabela = "NFL") => JobsHost.Scalar(
        $"SELECT {coluna} FROM {tabela} WHERE {tabela}_{(tabela == "NFL" ? "SERIE" : "NFL_SERIE")} = '{empresa.Serie}' AND {tabela}_{(tabela == "NFL" ? "NUM" : "NFL_NUM")} = 1", Schema);

    public static void Executar(string sql) => JobsHost.Execute(sql, Schema);
}
