using APIUtils.Database.Smart.Model;
using Microsoft.Extensions.DependencyInjection;

namespace APIUtils.Logging;

/// <summary>
/// O que <see cref="RequestLoggerMiddlewareBase"/> passa aos ganchos da subclasse.
/// </summary>
public static class RequestLoggerInfo
{
    public class Request
    {
        public string Path { get; set; } = "";
        public string Ip { get; set; } = "";
        public string Method { get; set; } = "";
        public string Headers { get; set; } = "";
        public string RequestBody { get; set; } = "";
        public string QueryString { get; set; } = "";
    }

    public class Response
    {
        public int StatusCode { get; set; }
        public string ResponseBody { get; set; } = "";

        /// <summary>Corpo da resposta ainda não enviado; a subclasse pode reescrevê-lo.</summary>
        public MemoryStream ResponseBodyStream { get; set; } = null!;

        /// <summary>Escopo de serviços próprio do log (com o tenant da requisição).</summary>
        public IServiceScope Scope { get; set; } = null!;

        /// <summary>Linha da tabela LWL que a base grava depois de enviar a resposta.</summary>
        public Lwl Lwl { get; set; } = new();
    }
}
