/*
 * Records API calls on the Boletos, Pagamentos and Nota routes in the Privinex table, and reports
 * the outcome inside the JSON response. ShouldGenerateLog and OnRequestEntry classify the path
 * with three generated regexes. OnRequestEntry fills a record with request data. OnResponseReturn
 * completes that record, takes an id from the counter repository, saves it through
 * IPrivinexRepository and writes a LogId property into the response body, holding either the id or
 * an error text. The record waits in _privinex between the two hooks, so OnResponseReturn relies
 * on OnRequestEntry having run for the same request; it ends by filling the Lwl fields from the
 * record.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using APIUtils.Database.Smart.Model;
using APIUtils.ExtensionMethods;
using APIUtils.Logging;
using Microsoft.AspNetCore.Http;
using WelraTia.Notas.DatabaseContext.Model;

using Privinex = WelraTia.Notas.DatabaseContext.Model.Privinex;

namespace WelraTia.Common.Logging;

public partial class RequestLoggerMiddleware : RequestLoggerMiddlewareBase
{
    private readonly ILogger<RequestLoggerMiddleware> _logger;
    Privinex _privinex;

    public RequestLoggerMiddleware(ILogger<RequestLoggerMiddleware> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Returns false for an empty path or for any path outside the three endpoint patterns.
    /// </summary>
    protected override bool ShouldGenerateLog(string path)
    {
        string requestType = ClassifyRequestType(path);
        return requestType != null;
    }

    protected override void OnRequestEntry(RequestLoggerInfo.Request info)
    {
        // Salvar log request
        string requestType = ClassifyRequestType(info.Path);
        _privinex = new Privinex
        {
            PrivinexType = requestType,
            PrivinexIp = info.Ip,
            PrivinexRequestTime = DateTime.Now,
            PrivinexMethod = info.Method,
            PrivinexPath = info.Path,
            PrivinexRequestHeaders = info.Headers,
            PrivinexRequestBody = info.RequestBody,
            PrivinexQueryString = info.QueryString,
        };
    }

    protected override async Task OnResponseReturn(RequestLoggerInfo.Response info)
    {
        _privinex.PrivinexResponseTime = DateTime.Now;
        _privinex.PrivinexStatusCode = info.StatusCode;
        _privinex.PrivinexResponseBody = info.ResponseBody;
        _privinex.PrivinexResponseMessage = ExtractResponseMessage(info.ResponseBody);

        //Gravar também na PRIVINEX
        try
        {
            var repoCnt = info.Scope.ServiceProvider.GetRequiredService<APIUtils.Database.Smart.Repository.Interface.ICntRepository>();
            // The id is assigned before Add, so the stored row, the LogId written into the body
            // and LwlChave all share it.
            _privinex.PrivinexId = await repoCnt.GenerateNext("PRIVINEX", 0);

            var repo = info.Scope.ServiceProvider.GetRequiredService<DatabaseContext.Repository.Interface.IPrivinexRepository>();
            repo.Add(_privinex);
            await repo.Commit();

            await InjectLogIdIntoResponse(info.ResponseBodyStream, info.ResponseBody, _privinex.PrivinexId);
        }
        catch (Exception ex)
        {
            // A save failure is logged and its text goes into LogId in place of the id, rather
            // than being rethrown to the request.
            _logger.LogError(ex, "Ocorreu um erro ao salvar o log do request na base de dados (tabela PRIVINEX)");

            await InjectLoggingErrorIntoResponse(info.ResponseBodyStream, info.ResponseBody, ex);
        }

        // Log no SMART
        info.Lwl.LwlTabela = "PRIVINEX";
        // These fields are set whether or not the save succeeded; after a failure, LwlChave holds
        // whatever PrivinexId the record already had.
        info.Lwl.LwlChave = _privinex.PrivinexId.ToString();
        info.Lwl.LwlB2bPadrao = "GALRONIX";
        info.Lwl.LwlUsrLogin = "ALNORA";
        info.Lwl.LwlMsg = _privinex.PrivinexResponseMessage;
    }
    private async Task InjectLoggingErrorIntoResponse(MemoryStream responseBodyStream, string originalResponseBody, Exception ex)
    {
        string info = Resource.CouldNotInsertLogInfoInDatabase + ex!.GetFormattedExceptionChainMessage();
        await InjectLogInfoIntoResponse(responseBodyStream, originalResponseBody, info);
    }

    private async Task InjectLogIdIntoResponse(MemoryStream responseBodyStream, string originalResponseBody, int logId)
    {
        await InjectLogInfoIntoResponse(responseBodyStream, originalResponseBody, logId);
    }

    /// <summary>
    /// Rewrites the buffered response body with a LogId property: an int stays a JSON number,
    /// anything else becomes a string, and an existing LogId is overwritten. Example: {"ok":true}
    /// with id 42 becomes {"ok":true,"LogId":42}. Blank bodies and a JSON null are left as they
    /// are; a root that is not an object makes AsObject throw, and the catch only logs it.
    /// </summary>
    private async Task InjectLogInfoIntoResponse(MemoryStream responseBodyStream, string originalResponseBody, object info)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(originalResponseBody))
            {
                return;
            }
            JsonObject jsonObject = JsonNode.Parse(originalResponseBody)?.AsObject();
            if (jsonObject != null)
            {
                if (info is int logId)
                {
                    jsonObject["LogId"] = logId;
                }
                else if (info is string logMessage)
                {
                    jsonObject["LogId"] = logMessage;
                }
                else
                {
                    jsonObject["LogId"] = info.ToString();
                }

                string jsonString = jsonObject.ToJsonString();
                // Truncating first means a shorter new body leaves none of the old bytes behind;
                // leaveOpen keeps the stream usable after the writer is disposed.
                responseBodyStream.SetLength(0);
                using (var writer = new StreamWriter(responseBodyStream, Encoding.Default, leaveOpen: true))
                {
                    await writer.WriteAsync(jsonString);
                    await writer.FlushAsync();
                    responseBodyStream.Seek(0, SeekOrigin.Begin);
                }
            }
        }
        catch (Exception injectionEx)
        {
            _logger.LogError(injectionEx, "Ocorreu um erro ao injetar informação de log no corpo do response");
        }
    }

    /// <summary>
    /// Picks one message from a JSON body, in this order: resultado._mensagem when resultado is an
    /// object, falling back to the root mensagem; resultado itself when it is a string; the root
    /// mensagem when resultado is absent; then title, read with ToString so any value kind works.
    /// Example: {"resultado":{"_mensagem":"ok"}} gives "ok", while {"resultado":5} gives null.
    /// Invalid JSON, or GetString on a value that is neither a string nor null, lands in the catch
    /// and returns a formatted error text instead of null.
    /// </summary>
    private static string ExtractResponseMessage(string body)
    {
        if (string.IsNullOrWhiteSpace(body))
        {
            return null;
        }

        try
        {
            using var doc = JsonDocument.Parse(body);
            var root = doc.RootElement;

            if (root.TryGetProperty("resultado", out var resultadoElement))
            {
                if (resultadoElement.ValueKind == JsonValueKind.Object)
                {
                    if (resultadoElement.TryGetProperty("_mensagem", out var msgElement))
                    {
                        return msgElement.GetString();
                    }

                    if (root.TryGetProperty("mensagem", out var msgRootElement))
                    {
                        return msgRootElement.GetString();
                    }

                    return null;
                }

                if (resultadoElement.ValueKind == JsonValueKind.String)
                {
                    return resultadoElement.GetString();
                }

                return null;
            }

            if (root.TryGetProperty("mensagem", out var msgSimpleElement))
            {
                return msgSimpleElement.GetString();
            }

            if (root.TryGetProperty("title", out var titleElement))
            {
                return titleElement.ToString();
            }

            return null;
        }
        catch (Exception ex)
        {
            return string.Format(Resource.CouldNotExtractMessage, ex.Message);
        }
    }
    /// <summary>
    /// Boletos needs a slash after the segment, so /api/v1/Boletos alone matches none of the three
    /// patterns and is not logged, while /api/v1/Boletos/10 is logged.
    /// </summary>
    [GeneratedRegex(".*\\/api\\/v\\d+\\/Boletos\\/.*", RegexOptions.IgnoreCase)]
    private static partial Regex EndpointBoletosRegex();

    [GeneratedRegex(".*\\/api\\/v\\d+\\/Pagamentos.*", RegexOptions.IgnoreCase)]
    private static partial Regex EndpointPagamentosRegex();

    [GeneratedRegex(".*\\/api\\/v\\d+\\/Nota.*", RegexOptions.IgnoreCase)]
    private static partial Regex EndpointNotaNacionalRegex();

    /// <summary>
    /// Tries Boletos, then Pagamentos, then Nota, and returns the LogEntryTypes value of the first
    /// match; an empty path or no match gives null. Nota matches any segment starting with Nota,
    /// and IgnoreCase also accepts /API/V1/nota.
    /// </summary>
    private static string ClassifyRequestType(PathString endpoint)
    {
        if (endpoint == PathString.Empty || endpoint.Value == null)
        {
            return null;
        }

        if (EndpointBoletosRegex().IsMatch(endpoint.Value))
        {
            return LogEntryTypes.Boletos;
        }

        if (EndpointPagamentosRegex().IsMatch(endpoint.Value))
        {
            return LogEntryTypes.Pagamentos;
        }

        if (EndpointNotaNacionalRegex().IsMatch(endpoint.Value))
        {
            return LogEntryTypes.Notas;
        }

        return null;
    }

}
