/*
 * Registers the Notas module with the dependency-injection container: city and company services,
 * note services, service and tax services, tomador services, a typed HTTP client, and the
 * repositories, most in plain, Odbc and SqlServerOracle forms. Register must run on the
 * IServiceCollection before the provider is built, since later registrations are not seen by it.
 * At the end it reads the RabbitMq Enabled setting and adds the ConsumerNotaService background
 * service only when that setting is true.
 */
using Microsoft.Extensions.DependencyInjection;
using WelraTia.Notas.Messaging;
using WelraTia.Notas.Repository;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Service.Cidade;
using WelraTia.Notas.Service.Empresa;
using WelraTia.Notas.Service.Interface.Cidade;
using WelraTia.Notas.Service.Interface.Empresa;
using WelraTia.Notas.Service.Interface.Nota;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Service.Tomador.Interface;
using WelraTia.Notas.Service.Nota;
using WelraTia.Notas.Service.Servico;
using WelraTia.Notas.Service.Tomador;
using ICancelarService = WelraTia.Notas.Service.Interface.Nota.ICancelarService;
using IConsultarService = WelraTia.Notas.Service.Interface.Nota.IConsultarService;
using IEnviarService = WelraTia.Notas.Service.Interface.Nota.IEnviarService;
using IResolverService = WelraTia.Notas.Service.Interface.Nota.IResolverService;

namespace WelraTia.Notas.Setup
{
    public static class NotasServiceRegistry
    {
        public static void Register(IServiceCollection services)
        {
            // AddScoped gives one instance per DI scope, shared by every consumer resolved in that
            // scope and disposed when the scope ends.
            services.AddScoped<ICidadeService, CidadeService>();
            services.AddScoped<IEmpresaService, EmpresaService>();

            // AddHttpClient registers TributacaoTotalService as a transient typed client whose
            // HttpClient comes from IHttpClientFactory, so unlike its neighbours it is not scoped.
            services.AddHttpClient<ITributacaoTotalService, TributacaoTotalService>();

            // Four of these interfaces are the aliased ones from the Nota interface namespace.
            services.AddScoped<ICancelarService, CancelarService>();
            services.AddScoped<IConsultarService, ConsultarService>();
            services.AddScoped<IEnviarService, EnviarService>();
            services.AddScoped<IImpressaoService, ImpressaoService>();
            services.AddScoped<IMontarNotaService, MontarNotaService>();
            services.AddScoped<INfxService, NfxService>();
            services.AddScoped<IResolverService, ResolverService>();

            services.AddScoped<IAtividadeService, AtividadeService>();
            services.AddScoped<IImpostosService, ImpostosService>();
            services.AddScoped<IServicoService, ServicoService>();
            services.AddScoped<IInformacaoExteriorService, InformacaoExteriorService>();
            services.AddScoped<IIbsCbsService, IbsCbsService>();

            // Each tomador service is its own interface, so a consumer receives only the variant
            // it asks for by type.
            services.AddScoped<IDestinatarioService, DestinatarioService>();
            services.AddScoped<ITomadorService, TomadorService>();
            services.AddScoped<ITomadorByEmpresaService, TomadorByEmpresaService>();
            services.AddScoped<ITomadorByNotaService, TomadorByNotaService>();
            services.AddScoped<ITomadorByPacienteService, TomadorByPacienteService>();


            // Each variant of an entity's repository is registered separately, and the container
            // builds nothing until a type is resolved. Removing one registration breaks only at
            // runtime, when something that depends on that interface is resolved.
            services.AddScoped<IAtvRepository, AtvRepository>();
            services.AddScoped<IAtvOdbcRepository, AtvOdbcRepository>();
            services.AddScoped<IAtvSqlServerOracleRepository, AtvSqlServerOracleRepository>();
            services.AddScoped<IBaiRepository, BaiRepository>();
            services.AddScoped<IBaiOdbcRepository, BaiOdbcRepository>();
            services.AddScoped<IBaiSqlServerOracleRepository, BaiSqlServerOracleRepository>();
            services.AddScoped<ICdeRepository, CdeRepository>();
            services.AddScoped<ICdeOdbcRepository, CdeOdbcRepository>();
            services.AddScoped<ICdeSqlServerOracleRepository, CdeSqlServerOracleRepository>();
            services.AddScoped<ICtiOdbcRepository, CtiOdbcRepository>(); //Não tem Repository Sql Server Oracle de CTI!
            services.AddScoped<IEmpCfgRepository, EmpCfgRepository>();
            services.AddScoped<IEmpCfgOdbcRepository, EmpCfgOdbcRepository>();
            services.AddScoped<IEmpCfgSqlServerOracleRepository, EmpCfgSqlServerOracleRepository>();
            services.AddScoped<IEmpImpRepository, EmpImpRepository>();
            services.AddScoped<IEmpImpOdbcRepository, EmpImpOdbcRepository>();
            services.AddScoped<IEmpImpSqlServerOracleRepository, EmpImpSqlServerOracleRepository>();
            services.AddScoped<IEmpNfPnRepository, EmpNfPnRepository>();
            services.AddScoped<IEmpNfPnOdbcRepository, EmpNfPnOdbcRepository>();
            services.AddScoped<IEmpNfPnSqlServerOracleRepository, EmpNfPnSqlServerOracleRepository>();
            services.AddScoped<IEmpRepository, EmpRepository>();
            services.AddScoped<IEmpOdbcRepository, EmpOdbcRepository>();
            services.AddScoped<IEmpSqlServerOracleRepository, EmpSqlServerOracleRepository>();
            services.AddScoped<IEmpRenrorioRepository, EmpRenrorioRepository>();
            services.AddScoped<IEmpRenrorioSqlServerOracleRepository, EmpRenrorioSqlServerOracleRepository>();
            services.AddScoped<IEmpRenrorioOdbcRepository, EmpRenrorioOdbcRepository>();
            services.AddScoped<IMnsRepository, MnsRepository>();
            services.AddScoped<IMnsOdbcRepository, MnsOdbcRepository>();
            services.AddScoped<IMnsSqlServerOracleRepository, MnsSqlServerOracleRepository>();
            services.AddScoped<IMteRepository, MteRepository>();
            services.AddScoped<IMteOdbcRepository, MteOdbcRepository>();
            services.AddScoped<IMteSqlServerOracleRepository, MteSqlServerOracleRepository>();
            services.AddScoped<INflRepository, NflRepository>();
            services.AddScoped<INflOdbcRepository, NflOdbcRepository>();
            services.AddScoped<INflSqlServerOracleRepository, NflSqlServerOracleRepository>();
            services.AddScoped<INfsRepository, NfsRepository>();
            services.AddScoped<INfsOdbcRepository, NfsOdbcRepository>();
            services.AddScoped<INfsSqlServerOracleRepository, NfsSqlServerOracleRepository>();
            services.AddScoped<INfxRepository, NfxRepository>();
            services.AddScoped<INfxOdbcRepository, NfxOdbcRepository>();
            services.AddScoped<INfxSqlServerOracleRepository, NfxSqlServerOracleRepository>();
            services.AddScoped<IPacRepository, PacRepository>();
            services.AddScoped<IPacOdbcRepository, PacOdbcRepository>();
            services.AddScoped<IPacSqlServerOracleRepository, PacSqlServerOracleRepository>();
            services.AddScoped<IPaiRepository, PaiRepository>();
            services.AddScoped<IPaiOdbcRepository, PaiOdbcRepository>();
            services.AddScoped<IPaiSqlServerOracleRepository, PaiSqlServerOracleRepository>();
            services.AddScoped<IPdcRepository, PdcRepository>();
            services.AddScoped<IPdcOdbcRepository, PdcOdbcRepository>();
            services.AddScoped<IPdcSqlServerOracleRepository, PdcSqlServerOracleRepository>();
            services.AddScoped<IPsvRepository, PsvRepository>();
            services.AddScoped<IPsvOdbcRepository, PsvOdbcRepository>();
            services.AddScoped<IPsvSqlServerOracleRepository, PsvSqlServerOracleRepository>();

            // These tables have only Odbc repositories. The exception is TabNbsAliq, which gets
            // the same plain, SqlServerOracle and Odbc trio as the entities above.
            services.AddScoped<IStrOdbcRepository, StrOdbcRepository>();
            services.AddScoped<ITabIndOpOdbcRepository, TabIndOpOdbcRepository>();
            services.AddScoped<ITabCstOdbcRepository, TabCstOdbcRepository>();
            services.AddScoped<ITabNbsOdbcRepository, TabNbsOdbcRepository>();
            services.AddScoped<ITabNbsAliqRepository, TabNbsAliqRepository>();
            services.AddScoped<ITabNbsAliqSqlServerOracleRepository, TabNbsAliqSqlServerOracleRepository>(); 
            services.AddScoped<ITabNbsAliqOdbcRepository, TabNbsAliqOdbcRepository>(); 


            // The flag is read once, when Register runs, so changing the setting later has no
            // effect until the container is built again.
            var habilitarConsumerBackground = APIUtils.Settings.AppSettings.GetBool("RabbitMq", "Enabled");
            if (habilitarConsumerBackground)
            {
                // AddHostedService registers the consumer as a singleton IHostedService that the
                // host starts with the application and stops on shutdown.
                services.AddHostedService<ConsumerNotaService>();
            }
            else
            {
                // When disabled, no consumer is registered, but every service and repository above
                // is still registered and usable.
                Console.WriteLine("Serviço de background desabilitado (RabbitMQ desligado).");
            }
        }
    }
}
