/*
 * Configures the REST client used by the Notas services. Its homologation and production base URLs
 * come from the "Notas" configuration section, with built-in fallbacks, and every request gets an
 * X-API-KEY header chosen by the current environment.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Net.Http;
using WelraTia.Common.Logging;
using WelraTia.Common.Rest;
using WelraTia.Common.Settings;
using APIUtils.CryptoUtils;
using APIUtils.Settings;

namespace WelraTia.Notas.Rest
{
    public class NotasRestClient : RestClient
    {
        const string SectionNota = "Notas"; 

        public NotasRestClient()
        {
            // The ?? operator applies the fallback only when the key is absent and the lookup
            // yields null; an empty configured value is kept as it is.
            EnvironmentBaseUrls = new EnvironmentBaseUrls(
                AppSettings.Configuration[$"{SectionNota}:UrlHomolog"] ?? "https://api.sandbox.plugnotas.com.br/",
                AppSettings.Configuration[$"{SectionNota}:UrlProd"] ?? "https://api.plugnotas.com.br/"
            );
            ExpectedHeaders = Array.Empty<string>();
            SetType(LogEntryTypes.Notas);
        }

        public override void SetCustomHeader(HttpRequestMessage request)
        {
            var ambiente = GetAmbiente();

            // In production the header carries the "Notas:Token" setting after it passes through
            // Crypto.Decrypt; every other environment sends a fixed key.
            if (ambiente == GalronixEnvironment.Prod)
            {
                var credget = AppSettings.GetString(SectionNota, "Token");
                request.Headers.Add("X-API-KEY", Crypto.Decrypt(credget));
            }
            else
            {
                request.Headers.Add("X-API-KEY", "<SANDBOX_API_KEY>");
            }
        }
        
    }
}
