/*
 * Two boolean checks keyed by company code: national standard, and resolving after a failed
 * cancel.
 */
namespace WelraTia.Notas.Repository.Interface;

public interface IEmpRenrorioRepository
{
    Task<bool> IsEmpresaPadraoNacional(int empCod);

    Task<bool> ExecutaResolveAposCancelarFalhar(int empCod);
}
