/*
 * Two nullable tax-rate lookups by company, tax name and sector code; one also considers a default
 * sector.
 */
namespace WelraTia.Notas.Repository.Interface;

public interface IEmpImpRepository
{
    Task<decimal?> GetAliquotaConsiderandoSetorDefault(int codigoEmpresa, string imposto, string codigoSetor);

    Task<decimal?> GetAliquota(int codigoEmpresa, string imposto, string codigoSetor);
}
