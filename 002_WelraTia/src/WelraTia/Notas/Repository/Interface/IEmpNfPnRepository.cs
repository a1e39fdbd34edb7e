/*
 * Reads the EmpNfpn record and the operation code for one company code.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface IEmpNfPnRepository
{
    Task<EmpNfpn> GetByKey(int codigoEmpresa);

    Task<string> GetCodigoOperacao(int codigoEmpresa);
}
