/*
 * Reads EMP_NFPN settings for a company over ODBC, either the whole row or the operation code it
 * references in TABINDOP. The injected TABINDOP repository supplies only the column list for the
 * join, and the query runs on this instance's connection.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de EMP_NFPN (conexão ODBC).
/// </summary>
public class EmpNfPnOdbcRepository : ConnectionOdbcRepository, IEmpNfPnOdbcRepository
{
    private ITabIndOpOdbcRepository _tabIndOpRepository;

    #region "Construtor"
    public EmpNfPnOdbcRepository(TransactionContextOdbc ctx, ITabIndOpOdbcRepository tabIndOpRepository) : base(ctx)
    {
        _tabIndOpRepository = tabIndOpRepository;
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        return @"EMP_NFPN.EMP_NFPN_COD AS EmpNfpnCod,
          EMP_NFPN.EMP_NFPN_UNI_TABINDOP_ID AS EmpNfpnUniTabIndOpId,
          EMP_NFPN.EMP_NFPN_ENT_GOV AS EmpNfpnEntGov,
          EMP_NFPN.EMP_NFPN_TIPO_ENT_GOV AS EmpNfpnTipoEntGov,
          EMP_NFPN.EMP_NFPN_TIPO_OPERACAO AS EmpNfpnTipoOperacao,
          EMP_NFPN.EMP_NFPN_IND_OPERACAO AS EmpNfpnIndOperacao";
    }
    #endregion

    #region "Consultas"
    public async Task<EmpNfpn?> GetByKey(int codigoEmpresa)
    {
        // Filters on EMP_NFPN_COD and takes the first row, returning null when the company has no
        // row.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_NFPN
                   WHERE EMP_NFPN_COD = {codigoEmpresa}";

        var ret = await QueryFirstOrDefaultAsync<EmpNfpn>(sql);

        return ret;
    }
    public async Task<string?> GetCodigoOperacao(int codigoEmpresa)
    {
        // This is an inner JOIN: if the company's EMP_NFPN_UNI_TABINDOP_ID is null or points to no
        // TABINDOP row, no row comes back and the method returns null.
        string sql = $@"SELECT {_tabIndOpRepository.GetColunasSelect()}
                    FROM EMP_NFPN
                         JOIN TABINDOP ON TABINDOP.TABINDOP_ID = EMP_NFPN.EMP_NFPN_UNI_TABINDOP_ID
                   WHERE EMP_NFPN_COD = {codigoEmpresa}";

        var indOp = await QueryFirstOrDefaultAsync<TabIndOp>(sql);

        return indOp?.TabIndOpCodigo;
    }
    #endregion
}
