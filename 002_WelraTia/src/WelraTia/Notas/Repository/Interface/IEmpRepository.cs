/*
 * Company lookups by integer code return tomador-shaped data, the address complement, the CNPJ,
 * tax rates and the CNAE. A separate search finds a trade name by CNPJ and an optional city. Every
 * result except GetAliquotas is nullable.
 */
using WelraTia.Notas.DatabaseContext.DTO;

namespace WelraTia.Notas.Repository.Interface;

public interface IEmpRepository
{
    Task<DtoEmpTomador?> GetByKey(int codigoEmpresa);

    Task<string?> GetEnderecoComplemento(int codigoEmpresa);

    Task<string?> GetNomeFantasiaByCnpjAndCidade(string cnpj, decimal? cidade);

    Task<string?> GetCnpjByKey(int codigoEmpresa);

    Task<DtoAliquotas> GetAliquotas(int codigoEmpresa);

    Task<string?> GetCnae(int codigoEmpresa);
}
