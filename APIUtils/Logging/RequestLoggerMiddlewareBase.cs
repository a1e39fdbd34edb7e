/*
 * For each selected path, buffers and reads the request body and hands it to OnRequestEntry. It
 * then runs the rest of the pipeline into a memory stream and lets OnResponseReturn inspect or
 * rewrite that stream before copying it to the real response. After that, if the subclass set
 * LwlTabela, it writes the Lwl row through a separate scope; a failure there is logged and does
 * not reach the client. Paths that are not selected pass through untouched.
 */
using System.Text;
using APIUtils.Database.Smart.Repository.Interface;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace APIUtils.Logging;

/// <summary>
/// Log das requisições: para os caminhos que <see cref="ShouldGenerateLog"/> escolhe, guarda o corpo da requisição e
/// da resposta, chama os ganchos da subclasse, envia a resposta (como a subclasse a deixou) e grava a linha LWL do SMART.
/// É um <see cref="IMiddleware"/>: <see cref="Setup.ApplicationSetupBase"/> registra as subclasses, uma instância por requisição.
/// </summary>
public abstract class RequestLoggerMiddlewareBase : IMiddleware
{
    protected abstract bool ShouldGenerateLog(string path);

    protected abstract void OnRequestEntry(RequestLoggerInfo.Request info);

    protected abstract Task OnResponseReturn(RequestLoggerInfo.Response info);

    public async Task InvokeAsync(HttpContext context, RequestDelegate next)
    {
        if (!ShouldGenerateLog(context.Request.Path.Value ?? ""))
        {
            await next(context);
            return;
        }

        // Buffering makes the body seekable, and resetting Position to 0 lets model binding read
        // it again.
        context.Request.EnableBuffering();
        string requestBody = await new StreamReader(context.Request.Body, Encoding.UTF8, leaveOpen: true).ReadToEndAsync();
        context.Request.Body.Position = 0;

        OnRequestEntry(new RequestLoggerInfo.Request
        {
            Path = context.Request.Path.Value ?? "",
            Ip = context.Connection.RemoteIpAddress?.ToString() ?? "",
            Method = context.Request.Method,
            Headers = string.Join("; ", context.Request.Headers.Select(h => $"{h.Key}: {h.Value}")),
            RequestBody = requestBody,
            QueryString = context.Request.QueryString.Value ?? "",
        });

        var originalBody = context.Response.Body;
        using var responseBody = new MemoryStream();
        // The pipeline writes into this buffer, so the body can be read and replaced before it is
        // sent.
        context.Response.Body = responseBody;
        try
        {
            await next(context);
        }
        finally
        {
            // The original body is restored even when next throws; the exception then propagates
            // and nothing is logged.
            context.Response.Body = originalBody;
        }

        responseBody.Position = 0;
        string responseText = await new StreamReader(responseBody, Encoding.UTF8, leaveOpen: true).ReadToEndAsync();
        responseBody.Position = 0;

        // The subclass and the LWL repository get their services from this scope, which is
        // disposed when the method exits.
        using var scope = context.RequestServices.GetRequiredService<IServiceScopeFactory>().CreateScope();
        var info = new RequestLoggerInfo.Response
        {
            StatusCode = context.Response.StatusCode,
            ResponseBody = responseText,
            ResponseBodyStream = responseBody,
            Scope = scope,
        };
        await OnResponseReturn(info);

        // This rewinds after the subclass may have read or rewritten the stream. ContentLength
        // follows the final buffer length, and is set only while the headers can still change.
        responseBody.Position = 0;
        if (!context.Response.HasStarted)
            context.Response.ContentLength = responseBody.Length;
        await responseBody.CopyToAsync(originalBody);

        // A null LwlTabela means the subclass chose not to log this request.
        if (info.Lwl.LwlTabela != null)
        {
            try
            {
                var lwlRepository = scope.ServiceProvider.GetRequiredService<ILwlRepository>();
                lwlRepository.Add(info.Lwl);
                await lwlRepository.Commit();
            }
            catch (Exception ex)
            {
                context.RequestServices.GetRequiredService<ILogger<RequestLoggerMiddlewareBase>>()
                    .LogError(ex, "Não foi possível gravar o log da requisição na tabela LWL");
            }
        }
    }
}
