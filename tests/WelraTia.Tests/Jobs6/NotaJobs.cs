using System.Data.Odbc;
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using WelraTia.Tests.Odbc;

namespace WelraTia.Tests.Jobs6;

/// <summary>A note of its own company (EMP, EMP_RENRORIO, STR), its NFL row, and where it is on the invoice API stand-in.</summary>
public record NotaTeste(string Serie, int Numero, string Id, string Protocolo, int EmpCod);

/// <summary>
/// Requests to the program's /api/v1/Nota routes (token and ambiente H), and notes put on the invoice API stand-in of
/// scripts/hosts.sh (127.0.0.1:5081, where appsettings.json points the program) with an NFL row at status 8 pointing at them.
/// </summary>
public static class NotaJobs
{
    public const string TomadorValido = "52998224725", TomadorInvalido = "52998224700";
    private static readonly HttpClient StandIn = new() { BaseAddress = new Uri("http://127.0.0.1:5081/") };

    public static async Task<(HttpStatusCode Status, JsonElement Corpo)> Enviar(HttpClient client, HttpMethod metodo, string url, object? corpo = null)
    {
        var request = new HttpRequestMessage(metodo, url)
        {
            Headers = { { "Authorization", "Bearer " + Start.StartHost.Token }, { "galronix-ambiente", "H" } },
            Content = corpo == null ? null : JsonContent.Create(corpo)
        };
        var response = await client.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadFromJsonAsync<JsonElement>());
    }

    public static async Task<JsonElement> Resultado(HttpClient client, HttpMethod metodo, string url, object? corpo = null)
    {
        var (status, corpoResposta) = await Enviar(client, metodo, url, corpo);
        Assert.Equal(HttpStatusCode.OK, status);
        return corpoResposta.GetProperty("resultado");
    }

    /// <summary>Consults the note through the program until the stand-in has processed it (second consult).</summary>
    public static async Task Processar(HttpClient client, NotaTeste nota)
    {
        for (int i = 0; i < 2; i++)
            await Resultado(client, HttpMethod.Get, "/api/v1/Nota?id=" + nota.Id);
    }

    /// <summary>
    /// New company with EMP_RENRORIO_RESOLVER_CANC = <paramref name="resolverCanc"/> (sending the motivo of NFL_MOTIVO_CANC on
    /// cancel), a note of it posted to the stand-in (none when <paramref name="tomador"/> is null) and its NFL row.
    /// </summary>
    public static async Task<NotaTeste> NovaNota(string? tomador = TomadorValido, string resolverCanc = "N", string motivoCanc = "Valor da nota emitido errado")
    {
        int emp;
        do emp = OdbcDatabase.UniqueId();
        while (Executar($"INSERT INTO EMP (EMP_COD, EMP_CGC, EMP_RAZ_SOC) VALUES ({emp}, '11222333000181', 'Jobs6') ON CONFLICT DO NOTHING") == 0);
        string str;
        do str = OdbcDatabase.UniqueKey("", 3);
        while (Executar($"INSERT INTO STR (STR_COD, STR_EMP_COD) VALUES ('{str}', {emp}) ON CONFLICT DO NOTHING") == 0);
        Executar($@"INSERT INTO EMP_RENRORIO (EMP_RENRORIO_EMP_COD, EMP_RENRORIO_RESOLVER_CANC, EMP_RENRORIO_NT_MOT_CANC_ENVIA, EMP_RENRORIO_NT_MOT_CANC_FIXO)
                    VALUES ({emp}, '{resolverCanc}', 'S', '1')");

        string id = "", protocolo = "";
        if (tomador != null)
        {
            var documento = new
            {
                idIntegracao = $"J6.{emp}", prestador = new { cpfCnpj = "11222333000181" }, tomador = new { cpfCnpj = tomador, razaoSocial = "Tomador" },
                servico = new[] { new { discriminacao = "Consulta", valor = new { servico = 100m }, iss = new { aliquota = 2m, valor = 2m },
                    ibscbs = new { valores = new { baseCalculo = 100m, aliquotaIbsEstadual = 0.1m, aliquotaIbsMunicipal = 0.05m, aliquotaCbs = 0.9m,
                                                   valorIbsEstadual = 0.1m, valorIbsMunicipal = 0.05m, valorCbs = 0.9m } } } }
            };
            var request = new HttpRequestMessage(HttpMethod.Post, "nfse") { Headers = { { "X-API-KEY", "teste" } }, Content = JsonContent.Create(new[] { documento }) };
            var resposta = await (await StandIn.SendAsync(request)).Content.ReadFromJsonAsync<JsonElement>();
            id = resposta.GetProperty("documents")[0].GetProperty("id").GetString()!;
            protocolo = resposta.GetProperty("protocol").GetString()!;
        }
        Executar($@"INSERT INTO NFL (NFL_SERIE, NFL_NUM, NFL_STR_EMISSOR, NFL_DT_EMISSAO, NFL_DT_VCTO, NFL_EMP_COD, NFL_VALOR, NFL_DESCONTO_INCONDICIONAL,
                                     NFL_DESCONTO, NFL_IMPOSTOS, NFL_JUROS_MULTA, NFL_NT_ID, NFL_RPS_STATUS, NFL_STATUS, NFL_MOTIVO_CANC, NFL_NT_DATAHORA_ENVIO)
                    VALUES ('J6', {emp}, '{str}', now(), now(), {emp}, 100, 0, 0, 0, 0, {(tomador == null ? "NULL" : $"'{id}'")}, '8', 'N', '{motivoCanc}', now())");
        return new NotaTeste("J6", emp, id, protocolo, emp);
    }

    /// <summary>The value of one column of the note's NFL row.</summary>
    public static object? Nfl(NotaTeste nota, string coluna) =>
        OdbcDatabase.Scalar($"SELECT {coluna} FROM NFL WHERE NFL_SERIE = '{nota.Serie}' AND NFL_NUM = {nota.Numero}");

    public static int Executar(string sql)
    {
        using var connection = new OdbcConnection(OdbcDatabase.ConnectionString);
        connection.Open();
        return new OdbcCommand(sql, connection).ExecuteNonQuery();
    }
}
