/*
 * Records migration runs and failures as Privinex log rows of type DBSYNC, resolving version and
 * repository services from a scope supplied beforehand. SetScope must be called before GetVersion
 * or any logging method, since each of them resolves services from it. Every row gets an id from
 * the PRIVINEX counter and is committed at once. Times are stored in UTC, unlike the local time
 * used by RestClient logs.
 */
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Migrations;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using WelraTia.Common.DatabaseContext.Repository.Interface;
using WelraTia.Common.Service.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Migrations
{
    public class MigrationApiGalronix : IMigrationApi
    {
        private IServiceScope _scope;

        public string GetApi()
        {
            return "WelraTia";
        }

        public void SetScope(IServiceScope scope)
        {
            this._scope = scope;
        }

        /// <summary>
        /// Delegates to IVerificaConexaoService, so the result is the assembly's informational
        /// version without build metadata.
        /// </summary>
        public string GetVersion()
        {
            var verificaService = _scope.ServiceProvider.
                GetRequiredService<IVerificaConexaoService>();

            return verificaService.GetVersao();
        }

        /// <summary>
        /// Writes a success row with status 200; the version goes into the request body field.
        /// </summary>
        public async Task InserirLog(string versao)
        {
            var privinex = new Privinex
            {
                PrivinexType = "DBSYNC",
                PrivinexIp = "Api DbSync",
                PrivinexRequestTime = DateTime.UtcNow,
                PrivinexMethod = "DBSYNC",
                PrivinexPath = "",
                PrivinexQueryString = "",
                PrivinexRequestHeaders = "",
                PrivinexRequestBody = "Versão: " + versao,
                PrivinexResponseTime = DateTime.UtcNow,
                PrivinexStatusCode = 200,
                PrivinexResponseBody = "Executado com sucesso",
                PrivinexResponseMessage = "Sucesso"
            };

            await this.Gravar(privinex);
        }

        /// <summary>
        /// Writes a failure row with status 500: the request body combines the version and the
        /// command, and the response body carries the error text.
        /// </summary>
        public async Task InserirLogErro(string versao, string comando, string erro)
        {
            var privinex = new Privinex
            {
                PrivinexType = "DBSYNC",
                PrivinexIp = "Api DbSync",
                PrivinexRequestTime = DateTime.UtcNow,
                PrivinexMethod = "DBSYNC",
                PrivinexPath = "",
                PrivinexQueryString = "",
                PrivinexRequestHeaders = "",
                PrivinexRequestBody = "Versão: " + versao + ", Comando: " + comando,
                PrivinexResponseTime = DateTime.UtcNow,
                PrivinexStatusCode = 500,
                PrivinexResponseBody = "Erro: " + erro,
                PrivinexResponseMessage = "Erro executando script via API"
            };

            await this.Gravar(privinex);
        }

        /// <summary>
        /// Takes the counter value before Add so the row carries its key, and both repositories
        /// come from the same scope; Commit saves the row right away.
        /// </summary>
        private async Task Gravar(Privinex privinex)
        {
            var cntRepository = _scope.ServiceProvider.
                GetRequiredService<ICntRepository>();

            privinex.PrivinexId =
                await cntRepository.GenerateNext("PRIVINEX", 0);

            var privinexRepository =
                this._scope.ServiceProvider.GetRequiredService<IPrivinexRepository>();

            privinexRepository.Add(privinex);
            await privinexRepository.Commit();
        }

        /// <summary>
        /// Same shape as InserirLogErro, but with an empty request body and a message marking a
        /// failure to send email.
        /// </summary>
        public async Task InserirEmailErro(string erro)
        {
            var privinex = new Privinex
            {
                PrivinexType = "DBSYNC",
                PrivinexIp = "Api DbSync",
                PrivinexRequestTime = DateTime.UtcNow,
                PrivinexMethod = "DBSYNC",
                PrivinexPath = "",
                PrivinexQueryString = "",
                PrivinexRequestHeaders = "",
                PrivinexRequestBody = "",
                PrivinexResponseTime = DateTime.UtcNow,
                PrivinexStatusCode = 500,
                PrivinexResponseBody = "Erro: " + erro,
                PrivinexResponseMessage = "Erro enviando email"
            };

            await this.Gravar(privinex);
        }
    }
}
