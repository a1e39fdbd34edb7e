/*
 * Each helper builds an ApiResponse whose constructor sets the status code on the current
 * Response, so the action can just return it.
 */
using System.Net;
using System.Text.Json;
using APIUtils.ExtensionMethods;
using APIUtils.Rest;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace APIUtils.Controllers;

/// <summary>
/// Base dos controllers: as ações devolvem <see cref="ApiResponse"/> com o status já definido na resposta.
/// </summary>
public abstract class BaseController : ControllerBase
{
    protected readonly IHttpContextAccessor _httpContextAccessor;

    protected BaseController(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    protected ApiResponse Success(object? result) => new(Response, StatusCodes.Status200OK, null, result);

    /// <summary>
    /// A null statusCode falls back to 500, only the top exception's message is sent, and retorno
    /// goes out as resultado.
    /// </summary>
    protected ApiResponse Error(Exception ex, HttpStatusCode? statusCode, JsonDocument? retorno = null) =>
        new(Response, (int)(statusCode ?? HttpStatusCode.InternalServerError), ex.Message, retorno);

    /// <summary>
    /// The message joins the whole inner-exception chain, so wrapped causes also reach the client.
    /// </summary>
    protected ApiResponse UnexpectedError(Exception ex) =>
        new(Response, StatusCodes.Status500InternalServerError, ex.GetFormattedExceptionChainMessage());
}
