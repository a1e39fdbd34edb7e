using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;

namespace APIUtils.Rest;

/// <summary>
/// Corpo das respostas da API: <c>{"mensagem": ..., "resultado": ...}</c>.
/// O construtor define o status HTTP da resposta.
/// </summary>
public class ApiResponse
{
    [JsonPropertyName("mensagem")]
    public string? Mensagem { get; set; }

    [JsonPropertyName("resultado")]
    public object? Resultado { get; set; }

    public ApiResponse(HttpResponse response, int statusCode, string? message, object? result = null)
    {
        response.StatusCode = statusCode;
        Mensagem = message;
        Resultado = result;
    }
}
