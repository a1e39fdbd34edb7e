/*
 * Resolves national-standard city data from an IBGE code string; the result may be null.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Cidade
{
    public interface ICidadeService
    {
        Task<ResultadoCidade?> GetPadraoNacionalCidade(string codigoIbge);
    }
}
