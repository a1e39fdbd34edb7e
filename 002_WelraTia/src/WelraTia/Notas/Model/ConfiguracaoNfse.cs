/*
 * Nested NFS-e settings for a company. ConfiguracaoNfse carries activation and contract type. Its
 * Config holds the production and national-standard switches and the RPS block, and that block
 * lists series with their numbers. Standalone e-mail, IBPT, notification and city-hall setting
 * classes sit alongside.
 */
namespace WelraTia.Notas.Model
{
    public class ConfiguracaoNfse
    {
        public bool Ativo { get; set; }
        public int TipoContrato { get; set; }
        /// <summary>
        /// Null when the company sends only the flag and contract type, without detailed issuing
        /// settings.
        /// </summary>
        public ConfiguracaoNfseConfig? Config { get; set; }
    }

    public class ConfiguracaoNfseConfig
    {
        public bool Producao { get; set; }
        public bool NfseNacional { get; set; }
        public bool ConsultaNfseNacional { get; set; }
        /// <summary>
        /// Optional; when present it carries the batch number, the automatic numbering and grouping
        /// switches, and the per-series numbering.
        /// </summary>
        public ConfiguracaoNfseRps? Rps { get; set; }
    }

    public class ConfiguracaoNfseEmail
    {
        public bool Envio { get; set; }
    }

    public class ConfiguracaoNfseIbpt
    {
        public bool Ativo { get; set; }
    }

    public class ConfiguracaoNfseNotificacao
    {
        public bool WebHook { get; set; }
        public bool Email { get; set; }
        public List<string>? Destinatarios { get; set; }
    }

    public class ConfiguracaoNfsePrefeitura
    {
        public string? Login { get; set; }
        public string? Senha { get; set; }
        public decimal ReceitaBruta { get; set; }
        public string? Lei { get; set; }
        /// <summary>
        /// Kept as plain text; no date format is checked or parsed here.
        /// </summary>
        public string? DataInicio { get; set; }
    }

    public class ConfiguracaoNfseRps
    {
        public int Lote { get; set; }
        public bool NumeracaoAutomatica { get; set; }
        public bool AgrupaLoteAutomatico { get; set; }
        public bool AgrupaLoteComSerieAutomatico { get; set; }
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check unless a caller
        /// assigns null.
        /// </summary>
        public List<ConfiguracaoNfseRpsNumeracao> Numeracao { get; set; } = [];
    }

    public class ConfiguracaoNfseRpsNumeracao
    {
        public int Numero { get; set; }
        public string? Serie { get; set; }
    }
}
