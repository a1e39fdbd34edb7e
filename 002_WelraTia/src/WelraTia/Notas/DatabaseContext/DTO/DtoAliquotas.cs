namespace WelraTia.Notas.DatabaseContext.DTO
{
    /// <summary>
    /// Valores das alíquotas de incidência tributária sobre a nota fiscal.
    /// </summary>
    public class DtoAliquotas
    {
        /// <summary>
        /// Alíquota de Imposto Sobre Serviços (ISS) em percentual.
        /// </summary>
        public decimal Iss { get; set; }
        /// <summary>
        /// Alíquota de Imposto de Renda Retido na Fonte (IRRF) em percentual.
        /// </summary>
        public decimal Irrf { get; set; }
        /// <summary>
        /// Alíquota de contribuição ao INSS em percentual.
        /// </summary>
        public decimal Inss { get; set; }
        /// <summary>
        /// Alíquota de contribuição ao PIS em percentual.
        /// </summary>
        public decimal Pis { get; set; }
        /// <summary>
        /// Alíquota de contribuição ao COFINS em percentual.
        /// </summary>
        public decimal Cofins { get; set; }
        /// <summary>
        /// Alíquota de contribuição social sobre lucro líquido (CSLL) em percentual.
        /// </summary>
        public decimal Csll { get; set; }
    }

}
