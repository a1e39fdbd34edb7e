namespace WelraTia.Notas.DatabaseContext.DTO
{
    /// <summary>
    /// Informações de atividade econômica de serviço e sua tributação.
    /// </summary>
    public class DtoAtividades
    {
        /// <summary>
        /// Código da situação tributária (CST) para o serviço.
        /// </summary>
        public string? Cst { get; set; }
        /// <summary>
        /// Código da classificação tributária correlata à situação tributária.
        /// </summary>
        public string? Cct { get; set; }
        /// <summary>
        /// Código da Nomenclatura Brasileira de Serviços (NBS) para o serviço.
        /// </summary>
        public string? Nbs { get; set; }
        /// <summary>
        /// Id da Nomenclatura Brasileira de Serviços (NBS) para o serviço.
        /// </summary>
        public int? IdNbs { get; set; }
        /// <summary>
        /// Código da tributação do serviço para o contribuinte.
        /// </summary>
        public string? CodigoContribuinte { get; set; }
        /// <summary>
        /// Código de tributação nacional do serviço.
        /// </summary>
        public string? CodigoServicoNacional { get; set; }
        /// <summary>
        /// Percentual de redução na base de cálculo para o município relacionado ao código de tributação da atividade.
        /// </summary>
        public decimal? PercentualReducaoMunicipal { get; set; } // TABCST_PERC_REDU_MUN 
        /// <summary>
        /// Percentual de redução na base de cálculo para o estado relacionado ao código de tributação da atividade.
        /// </summary>
        public decimal? PercentualReducaoEstadual { get; set; } // TABCST_PERC_REDU_EST
        /// <summary>
        /// Percentual de redução na base de cálculo federal relacionado ao código de tributação da atividade.
        /// </summary>
        public decimal? PercentualReducaoFederal { get; set; } // TABCST_PERC_REDU_FED
    }
}
