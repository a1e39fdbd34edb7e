/*
 * Middleware that puts an API-Version header on every incoming request before passing it down the
 * pipeline. The value is computed once per process from the assembly's informational version. Only
 * the text before '+' is kept, so 1.2.3+abc becomes 1.2.3, and the value is "unknown" when the
 * attribute is absent.
 */
using System.Reflection;
using Microsoft.AspNetCore.Http;

namespace WelraTia.Common.Logging
{
    public class RequestVersionMiddleware
    {
        private readonly RequestDelegate _next;
        private static readonly string PublicVersion = GetFullVersion().Split('+')[0];

        public RequestVersionMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            context.Request.Headers["API-Version"] = PublicVersion;

            await _next(context);
        }
        private static string GetFullVersion()
        {
            //para gerar a versão usar o comando: dotnet build -p:Version=0.0.0.8

            return Assembly.GetExecutingAssembly()
                .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?
                .InformationalVersion ?? "unknown";
        }

    }
}
