/*
 * Reports whether the database is reachable and the running assembly's version. The check returns
 * the repository's answer and turns any exception into false.
 */
using APIUtils.Database.Smart.Repository.Interface;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WelraTia.Common.Service.Interface;

namespace WelraTia.Common.Service
{
    public class VerificaConexaoService : IVerificaConexaoService
    {
        private ICfgRepository _cfgRepository;
        
        public VerificaConexaoService(ICfgRepository cfgRepo)
        {
            _cfgRepository = cfgRepo;
        }

        /// <summary>
        /// Catches every exception, so callers cannot tell a failure from a plain false result.
        /// </summary>
        public async Task<bool> TesteConexaoBanco()
        {
            try
            {
                return await _cfgRepository.Get();
            }
            catch
            {
                return false;
            }
        }

        public string GetVersao()
        {
            // Keeps the text before the first '+' and drops the build metadata; with no '+', the
            // whole string, or "unknown", is returned.
            return GetFullVersion().Split('+').First();
        }

        private static string GetFullVersion()
        {
            var version =
                Assembly.GetExecutingAssembly()
                    .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                        ?.InformationalVersion ?? "unknown";

            return version;
        }

    }
}
