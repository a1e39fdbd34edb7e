/*
 * Reads the per-company EMP_NFPN settings row and resolves one of its operation codes through
 * TABINDOP. GetByKey returns the settings row itself. GetCodigoOperacao joins TABINDOP on
 * EMP_NFPN_UNI_TABINDOP_ID and uses the injected TabIndOp repository only for its column list. It
 * returns the code from that table.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System;
using System.Threading.Tasks;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class EmpNfPnMaxDbRepository : ConnectionMaxDbRepository, IEmpNfPnMaxDbRepository, IEmpNfPnRepository, IMaxDbRepository
    {
    private ITabIndOpMaxDbRepository _tabIndOpRepository;

    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"EMP_NFPN.EMP_NFPN_COD AS EmpNfPnCod,
          EMP_NFPN.EMP_NFPN_UNI_TABINDOP_ID AS EmpNfpnUniTabIndOpId,
          EMP_NFPN.EMP_NFPN_TELE_TABINDOP_ID AS EmpNfpnTeleTabIndOpId,
          EMP_NFPN.EMP_NFPN_DOM_TABINDOP_ID AS EmpNfpnDomTabIndOpId,
          EMP_NFPN.EMP_NFPN_ENT_GOV AS EmpNfpnEntGov,
          EMP_NFPN.EMP_NFPN_TIPO_ENT_GOV AS EmpNfpnTipoEntGov,
          EMP_NFPN.EMP_NFPN_TIPO_OPERACAO AS EmpNfpnTipoOperacao";
      return select;
    }
    #endregion

    #region CONSTRUTOR
    public EmpNfPnMaxDbRepository(TransactionContextMaxDb ctx, ITabIndOpMaxDbRepository tabIndOpRepository) : base(ctx)
    {
      _tabIndOpRepository = tabIndOpRepository;
    }
    #endregion

    #region GET BY ...
    public async Task<EmpNfpn> GetByKey(int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP_NFPN
                   WHERE EMP_NFPN_COD = {codigoEmpresa}"
      ;

      EmpNfpn empNfpn = await base.QueryFirstOrDefaultAsync<EmpNfpn>(query);

      return empNfpn;
    }

    public async Task<string> GetCodigoOperacao(int codigoEmpresa)
    {
      // This is an inner JOIN, so a company whose UNI reference is null or points to no TABINDOP
      // row yields no row. The method then returns null, just as it does for an unknown company.
      // The TELE and DOM references are not used here.
      string query = $@"SELECT {GetColunasSelect()},
                            {_tabIndOpRepository.GetColunasSelect()}
                    FROM EMP_NFPN
                         JOIN TABINDOP ON TABINDOP.TABINDOP_ID = EMP_NFPN.EMP_NFPN_UNI_TABINDOP_ID
                   WHERE EMP_NFPN_COD = {codigoEmpresa}"
      ;

      // The combined row is mapped straight to TabIndOp. Only TabIndOpCodigo is kept, and the
      // EMP_NFPN columns in the row are not returned.
      TabIndOp tabIndOp = await base.QueryFirstOrDefaultAsync<TabIndOp>(query);

      return tabIndOp?.TabIndOpCodigo;
    }
    #endregion
  }
}
