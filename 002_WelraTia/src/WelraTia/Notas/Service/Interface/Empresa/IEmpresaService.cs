/*
 * Builds a company request for a code, and sends a company; both results are nullable.
 */
using WelraTia.Notas.Model;

namespace WelraTia.Notas.Service.Interface.Empresa
{
    public interface IEmpresaService
    {
        Task<ResultadoEmpresa?> EnviarEmpresa(int empresaCodigo);

        Task<EmpresaRequest?> MontaEmpresa(int empresaCodigo);
    }
}
