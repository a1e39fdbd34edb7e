/*
 * TabNbsAliq repository that adds a nullable lookup filtered by NBS table id, company, state and
 * emission date.
 */
using APIUtils.Database.Smart.Repository.Interface;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.Repository.Interface;

public interface ITabNbsAliqRepository : IRepository<TabNbsAliq>
{
    Task<TabNbsAliq?> GetByFilter(int tabNbsId, int codigoEmpresa, string uf, DateTime dataEmissao);
}
