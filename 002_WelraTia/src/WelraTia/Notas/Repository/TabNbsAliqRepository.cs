using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Tenants.Interface;
using RabbitMQ.Client;
using WelraTia.Common.Exceptions;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;

namespace WelraTia.Notas.Repository
{
    public class TabNbsAliqRepository : ITabNbsAliqRepository
    {
        private ITabNbsAliqSqlServerOracleRepository repositorySqlServerOrcale;
        private ITabNbsAliqOdbcRepository repositoryOdbc;
        private ITenantsService _tenantsService;

        public TabNbsAliqRepository(ITabNbsAliqSqlServerOracleRepository repoServerOracle,
                                  ITabNbsAliqOdbcRepository repoOdbc,
                                  ITenantsService tenantsService)
        {
            repositorySqlServerOrcale = repoServerOracle;
            repositoryOdbc = repoOdbc;
            _tenantsService = tenantsService;
        }

        public void Add(TabNbsAliq tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Add(tabela);
                    return;
                }
                repositorySqlServerOrcale.Add(tabela);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Add. Erro: {ex.Message}", ex);
            }
        }

        public async Task Commit()
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    await repositoryOdbc.Commit();
                    return;
                }
                await repositorySqlServerOrcale.Commit();
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Commit. Erro: {ex.Message}", ex);
            }
        }

        public void Delete(TabNbsAliq tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Delete(tabela);
                    return;
                }
                repositorySqlServerOrcale.Delete(tabela);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Delete. Erro: {ex.Message}", ex);
            }
        }

        public async Task<TabNbsAliq> GetByFilter(int tabNbsId, int codigoEmpresa, string uf, DateTime dataEmissao)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    return await repositoryOdbc.GetByFilter(tabNbsId, codigoEmpresa, uf, dataEmissao);
                }
                return await repositorySqlServerOrcale.GetByFilter(tabNbsId, codigoEmpresa, uf, dataEmissao);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq GetByFilter: {tabNbsId}, {codigoEmpresa}, {uf}, {dataEmissao}. Erro: {ex.Message}", ex);
            }
        }

        public void Update(TabNbsAliq tabela)
        {
            try
            {
                if (_tenantsService.IsOdbc())
                {
                    repositoryOdbc.Update(tabela);
                    return;
                }
                repositorySqlServerOrcale.Update(tabela);
            }
            catch (Exception ex)
            {
                throw new GalronixDbException($"Erro TabNbsAliq Update. Erro: {ex.Message}", ex);
            }
        }
    }
}
