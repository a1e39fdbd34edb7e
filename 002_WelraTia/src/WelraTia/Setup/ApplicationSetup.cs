/*
 * Configures the WelraTia web host by overriding the registration hooks of ApplicationSetupBase.
 * It registers the note services, the migration API, a lazily created RabbitMQ connection and
 * scoped repositories, then two Entity Framework contexts, and finally adds two middleware
 * components to the request pipeline.
 */
using System;
using WelraTia.Notas.Setup;
using APIUtils.Migrations;
using APIUtils.Settings;
using APIUtils.Setup;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using WelraTia.Common.DatabaseContext.Repository;
using WelraTia.Common.DatabaseContext.SqlServerOracle;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.DatabaseContext.Repository.Odbc;
using WelraTia.Common.DatabaseContext.Repository.Odbc.Interface;
using WelraTia.Common.DatabaseContext.Repository.SqlServerOracle;
using WelraTia.Common.DatabaseContext.Repository.SqlServerOracle.Interface;
using WelraTia.Common.Logging;
using WelraTia.Common.Messaging;
using WelraTia.Common.Messaging.Interface;
using WelraTia.Common.Service;
using WelraTia.Common.Service.Interface;
using WelraTia.Migrations;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;

namespace WelraTia.Setup
{
  public class ApplicationSetup : ApplicationSetupBase
  {

    // Definir a chave base para RabbitMq no AppSettings
    private const string RabbitMq = "RabbitMq";
    public ApplicationSetup(string[] args, string apiName, string apiVersion, string apiDescription, ApplicationSetupOptions options)
     : base(args, apiName, apiVersion, apiDescription, options)
    {
    }

    private static void RegisterCustomServices(IServiceCollection services)
    {
      // The factory runs only when an IConnection is first resolved. It returns null when RabbitMQ
      // is disabled or the connection attempt throws, so every consumer of IConnection, such as
      // the producer service, must cope with a null connection.
      services.AddSingleton<RabbitMQ.Client.IConnection>(sp =>
      {
        // Reads the "Enabled" flag under the "RabbitMq" section of the settings.
        bool rabbitEnabled = AppSettings.GetBool(RabbitMq, "Enabled");
        if (!rabbitEnabled)
        {
          Console.WriteLine("RabbitMQ está desabilitado por configuração.");
          return null;
        }

        try
        {
          var factory = new RabbitMQ.Client.ConnectionFactory
          {
            // Ler valores do AppSettings
            HostName = AppSettings.GetString(RabbitMq, "HostName"),
            Port = AppSettings.GetInt(RabbitMq, "Port"),
            UserName = AppSettings.GetString(RabbitMq, "UserName"),
            Password = AppSettings.GetString(RabbitMq, "Password"),
          };

          Console.WriteLine("Conectando ao RabbitMQ");
          var connectionTask = factory.CreateConnectionAsync("notas-service-connection");
          // The DI factory delegate is synchronous, so the async connection call is blocked on
          // here. Any exception it raises is caught below instead of failing the resolution.
          return connectionTask.GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
          Console.WriteLine("Falha ao conectar ao RabbitMQ: " + ex.Message);
          return null;
        }
      });

      services.AddScoped<IProducerRabbitMqService, ProducerRabbitMqService>();

      services.AddScoped<IVerificaConexaoService, VerificaConexaoService>();
      services.AddScoped<IPrivinexRepository, PrivinexRepository>();
      services.AddScoped<IPrivinexOdbcRepository, PrivinexOdbcRepository>();
      services.AddScoped<IPrivinexSqlServerOracleRepository, PrivinexSqlServerOracleRepository>();
      services.AddScoped<APIUtils.Database.Smart.Repository.Interface.ICntRepository, WelraTia.Common.Repository.CntRepository>();
    }

    protected override void RegisterInjectedServices(IServiceCollection services)
    {
      // Note services are registered first, then the migration API, then the custom services, so a
      // later registration of the same interface takes precedence.
      NotasServiceRegistry.Register(services);
      services.AddScoped<IMigrationApi, MigrationApiGalronix>();

      RegisterCustomServices(services);
    }

    protected override void RegisterDatabaseContext(IServiceCollection services)
    {
      // Both contexts take their connection string from the same DefineConnectionString callback.
      // The contexts and their options are scoped, so each request gets its own instances.
      services.AddDbContext<CommonDbContext>(DefineConnectionString, contextLifetime: ServiceLifetime.Scoped, optionsLifetime: ServiceLifetime.Scoped);
      services.AddDbContext<NotasDbContext>(DefineConnectionString, contextLifetime: ServiceLifetime.Scoped, optionsLifetime: ServiceLifetime.Scoped);
    }

    protected override void AddCustomMiddleware(WebApplication app)
    {
      // Middleware runs in registration order, so RequestVersionMiddleware sees each request
      // before RequestLoggerMiddleware.
      app.UseMiddleware<RequestVersionMiddleware>();
      app.UseMiddleware<RequestLoggerMiddleware>();
    }

    /// <summary>
    /// Left empty, so no extra MVC filters are added.
    /// </summary>
    protected override void AddCustomFilters(Microsoft.AspNetCore.Mvc.MvcOptions options)
    {
    }
  }
}
