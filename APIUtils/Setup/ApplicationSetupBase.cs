/*
 * Builds the web application in a fixed order. It loads the host configuration into AppSettings,
 * registers the library services, then the subclass's database context and services, then
 * controllers from the subclass's assembly. After the build it maps the OpenAPI document, then
 * adds the optional token check, the subclass middleware and the controllers. A subclass
 * implements the two registration hooks and may add filters and middleware.
 */
using APIUtils.Database.Smart;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Logging;
using APIUtils.Migrations;
using APIUtils.Settings;
using APIUtils.Tenants;
using APIUtils.Tenants.Interface;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace APIUtils.Setup;

/// <summary>
/// Monta a Web API: configuração em <see cref="AppSettings"/> antes dos registros, serviços da biblioteca,
/// os registros da aplicação, controllers, documento OpenAPI, token de API e os middlewares da aplicação.
/// </summary>
public abstract class ApplicationSetupBase
{
    private readonly string[] _args;
    private readonly string _apiName;
    private readonly string _apiVersion;
    private readonly string _apiDescription;
    private readonly ApplicationSetupOptions _options;

    protected ApplicationSetupBase(string[] args, string apiName, string apiVersion, string apiDescription, ApplicationSetupOptions options)
    {
        _args = args;
        _apiName = apiName;
        _apiVersion = apiVersion;
        _apiDescription = apiDescription;
        _options = options;
    }

    protected abstract void RegisterInjectedServices(IServiceCollection services);

    protected abstract void RegisterDatabaseContext(IServiceCollection services);

    /// <summary>Conexão EF do tenant da requisição (SQL Server ou Oracle); nenhuma para um tenant ODBC.</summary>
    protected void DefineConnectionString(IServiceProvider serviceProvider, DbContextOptionsBuilder optionsBuilder)
        => TenantDbContextOptions.Configure(serviceProvider, optionsBuilder);

    protected virtual void AddCustomMiddleware(WebApplication app)
    {
    }

    protected virtual void AddCustomFilters(MvcOptions options)
    {
    }

    public WebApplication ConfigureAndBuildApplication()
    {
        var builder = WebApplication.CreateBuilder(_args);
        // This is loaded first, so anything that reads AppSettings during registration sees the
        // host configuration, including command-line arguments, and not the default
        // appsettings.json.
        AppSettings.Load(builder.Configuration);
        var services = builder.Services;

        services.AddHttpContextAccessor();
        services.AddOpenApi(_apiVersion, o => o.AddDocumentTransformer((document, _, _) =>
        {
            document.Info.Title = _apiName;
            document.Info.Version = _apiVersion;
            document.Info.Description = _apiDescription;
            return Task.CompletedTask;
        }));
        // The library registers first and uses TryAdd. A later AddScoped in
        // RegisterInjectedServices, such as the application's ICntRepository, is therefore the one
        // resolved.
        RegisterLibraryServices(services);
        RegisterDatabaseContext(services);
        RegisterInjectedServices(services);
        services.AddControllers(o => AddCustomFilters(o)).AddApplicationPart(GetType().Assembly);

        var app = builder.Build();
        app.MapOpenApi();
        // The token check runs before the custom middleware and the controllers, so a rejected
        // request reaches neither.
        if (_options.UseAuthToken)
            app.Use(CheckAuthToken);
        AddCustomMiddleware(app);
        app.MapControllers();
        return app;
    }

    private void RegisterLibraryServices(IServiceCollection services)
    {
        services.AddSmartDatabase();
        // Registered with AddScoped, so a later registration by the application takes precedence.
        services.AddScoped<ILwlRepository, LwlOdbcRepository>();

        services.AddHostedService<MigrationRunner>();
        // Each concrete RequestLoggerMiddlewareBase subclass in the subclass's assembly is
        // registered as transient, because IMiddleware instances are resolved per request.
        // Registration alone does not place them in the pipeline.
        foreach (var middleware in GetType().Assembly.GetTypes()
                     .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(RequestLoggerMiddlewareBase))))
            services.AddTransient(middleware);
    }

    /// <summary>401 para os caminhos de <see cref="ApplicationSetupOptions.AuthEndpointSegments"/> sem um token conhecido.</summary>
    private async Task CheckAuthToken(HttpContext context, RequestDelegate next)
    {
        string path = context.Request.Path.Value ?? "";
        string token = context.Request.Headers[TenantsService.TokenHeader].ToString();
        // The match is a case-insensitive substring test, so the segment pedidos matches
        // /api/pedidos/1. A matching path needs a non-blank token that FindByToken recognizes.
        if (_options.AuthEndpointSegments.Any(s => path.Contains(s, StringComparison.OrdinalIgnoreCase))
            && (string.IsNullOrWhiteSpace(token) || TenantsService.FindByToken(token) == null))
        {
            // Stops here with an empty 401 body, and next is not called.
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
        await next(context);
    }
}
