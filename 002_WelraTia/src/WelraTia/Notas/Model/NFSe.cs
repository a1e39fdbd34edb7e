/*
 * One NFS-e to issue: integration id, schema version, provider, taker, city of provision,
 * description, taxation nature, RPS and tax regime, with its service lines.
 */
namespace WelraTia.Notas.Model
{
    public class NFSe
    {
        public string? IdIntegracao { get; set; }
        public string? VersaoEsquema { get; set; }
        public Prestador? Prestador { get; set; }
        public Tomador? Tomador { get; set; }
        public CidadePrestacao? CidadePrestacao { get; set; }
        public string? Descricao { get; set; }
        public int? NaturezaTributacao { get; set; }
        public Rps? Rps { get; set; }
        public int? RegimeApuracaoTributaria { get; set; }
        public string? InformacoesComplementares { get; set; }
        /// <summary>
        /// Starts as an empty array, so a note with no services serializes as [] rather than null.
        /// </summary>
        public Servico[] Servico { get; set; } = [];
    }
}
