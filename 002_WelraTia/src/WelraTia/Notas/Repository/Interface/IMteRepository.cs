/*
 * Two nullable lookups of tomador data from Mte by series and number; one of them also matches by
 * NflMedico.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IMteRepository
{
    Task<DtoMteTomador?> GetForTomadorByNflOrNflMedico(string serie, int numero);

    Task<DtoMteTomador?> GetForTomadorByNfl(string serie, int numero);
}
