/*
 * End-to-end checks over StartHost's HttpClient against the running app: the test endpoints with
 * and without a reachable tenant database, 401 on /api/ without a known token, the PRIVINEX and
 * LWL rows a logged request leaves, and the DBSYNC row written at start. The class shares one
 * started app through the fixture and runs in the Programa collection.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace WelraTia.Tests.Start;

[Collection("Programa")]
public class StartTests(StartHost host) : IClassFixture<StartHost>
{
    [Fact]
    public async Task TesteAnswersAndChecksTheTenantDatabase()
    {
        var teste = await host.Client.GetAsync("/Teste");
        Assert.Equal(HttpStatusCode.OK, teste.StatusCode);
        Assert.Equal("Está funcionando OK!", (await teste.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("mensagem").GetString());

        var banco = await host.Client.GetAsync("/Teste/TesteBanco");
        Assert.Equal(HttpStatusCode.OK, banco.StatusCode);
        Assert.Equal("Teste conectado", (await banco.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("mensagem").GetString());

        // The raw "sem-banco" header selects the second tenant, whose database on port 1 cannot be
        // reached, so the endpoint answers 400.
        var semBanco = new HttpRequestMessage(HttpMethod.Get, "/Teste/TesteBanco") { Headers = { { "Authorization", "sem-banco" } } };
        var resposta = await host.Client.SendAsync(semBanco);
        Assert.Equal(HttpStatusCode.BadRequest, resposta.StatusCode);
        Assert.Equal("Sem conexão!", (await resposta.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("mensagem").GetString());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("Bearer desconhecido")]
    public async Task ApiWithoutAKnownTokenGets401(string? token)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, "/api/v1/Nota?id=1");
        // The null case sends no Authorization header at all; the other case sends a Bearer token
        // that is not configured.
        if (token != null)
            request.Headers.TryAddWithoutValidation("Authorization", token);

        var response = await host.Client.SendAsync(request);

        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public async Task LoggedRequestLeavesPrivinexAndLwlRows()
    {
        // A fresh id makes the query string unique, so the PRIVINEX row found belongs to this
        // request only.
        string id = "log-" + Guid.NewGuid().ToString("N");
        var request = new HttpRequestMessage(HttpMethod.Get, "/api/v1/Nota?id=" + id) { Headers = { { "Authorization", "Bearer " + StartHost.Token } } };

        var response = await host.Client.SendAsync(request);

        var logId = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("LogId").GetInt32();
        // The LogId in the response is the PRIVINEX_ID of the NOTAS row, and the matching LWL row
        // stores it as text in LWL_CHAVE.
        Assert.Equal($"?id={id}", StartHost.Scalar($"SELECT PRIVINEX_QUERY_STRING FROM PRIVINEX WHERE PRIVINEX_ID = {logId} AND PRIVINEX_TYPE = 'NOTAS'"));
        Assert.Equal("PRIVINEX", StartHost.Scalar($"SELECT LWL_TABELA FROM LWL WHERE LWL_CHAVE = '{logId}'"));
    }

    [Fact]
    public void StartLeavesTheDbsyncRow()
    {
        // The count must have grown since the fixture counted before start.
        Assert.True(StartHost.DbsyncRows() > host.DbsyncAntes);
    }
}
