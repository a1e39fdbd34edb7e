/*
 * City lookup result: name, state, and whether the national standard applies in production and in
 * homologation.
 */
namespace WelraTia.Notas.Model
{
    public class ResultadoCidade
    {
        public string? NomeCidade { get; set; }
        public string? Uf { get; set; }
        public bool PadraoNacionalProducao { get; set; }
        public bool PadraoNacionalHomologacao { get; set; }
    }
}
