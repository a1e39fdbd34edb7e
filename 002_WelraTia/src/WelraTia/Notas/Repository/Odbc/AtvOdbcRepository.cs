/*
 * Reads activity records from ATV over the ODBC connection held by the base class, and derives
 * tax-reform codes for an activity. GetCodigosReforma runs one SQL that joins ATV to TABCST and
 * TABNBS, using column lists taken from the injected repositories. When any code is found, it runs
 * a second query against CTI for the given city. The injected repositories only supply column
 * lists, and every query runs on this instance's connection.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <summary>
/// Repository de ATV (conexão ODBC).
/// </summary>
public class AtvOdbcRepository : ConnectionOdbcRepository, IAtvOdbcRepository
{
    private ITabCstOdbcRepository _tabCstRepository;
    private ITabNbsOdbcRepository _tabNbsRepository;
    private ICtiOdbcRepository _ctiRepository;

    #region "Construtor"
    public AtvOdbcRepository(TransactionContextOdbc ctx, ITabCstOdbcRepository tabCstRepository, ITabNbsOdbcRepository tabNbsRepository, ICtiOdbcRepository ctiRepository) : base(ctx)
    {
        _tabCstRepository = tabCstRepository;
        _tabNbsRepository = tabNbsRepository;
        _ctiRepository = ctiRepository;
    }
    #endregion

    #region "SQL"
    public string GetColunasSelect()
    {
        // Every column carries the ATV. prefix and an alias, so the list stays unambiguous when
        // ATV is joined with other tables.
        return @"ATV.ATV_COD AS AtvCod,
         ATV.ATV_DESCR AS AtvDescr,
         ATV.ATV_TABCST_ID AS AtvTabCstId,
         ATV.ATV_TABNBS_ID AS AtvTabNbsId,
         ATV.ATV_NT_COD_SERV_NAC AS AtvNtCodServNac";
    }
    #endregion

    #region "Consultas"
    public async Task<Atv?> GetByKey(string codigo)
    {
        // Single quotes in the code are doubled so the value stays inside the SQL literal, e.g.
        // A'1 is written as 'A''1'.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM ATV
                    WHERE ATV_COD = '{codigo?.Replace("'", "''")}'";

        var ret = await QueryFirstOrDefaultAsync<Atv>(sql);

        return ret;
    }
    public async Task<DtoAtividades?> GetCodigosReforma(string codigo, int codigoCidade)
    {
        DtoAtividades? ret;

        string sql = $@"SELECT {_tabCstRepository.GetColunasSelect()},
                            {_tabNbsRepository.GetColunasSelect()}
                    FROM ATV
                         LEFT JOIN TABCST ON ATV.ATV_TABCST_ID = TABCST.TABCST_ID
                         LEFT JOIN TABNBS ON ATV.ATV_TABNBS_ID = TABNBS.TABNBS_ID
                    WHERE ATV_COD = '{codigo?.Replace("'", "''")}'";

        TabCst?     tabCst = await QueryFirstOrDefaultAsync<TabCst>(sql);
        // TabNbs is not read by a second query here; it is taken from TrataRetorno after the
        // TabCst read on the same joined SQL.
        TabNbs?     tabNbs = TrataRetorno<TabNbs>();

        ret = new DtoAtividades
              {
                  Cst                       = tabCst?.TabCstCst,
                  Cct                       = tabCst?.TabCstClassTrib,
                  Nbs                       = tabNbs?.TabNbsCodigo,
                  IdNbs                     = tabNbs?.TabNbsId,
                  PercentualReducaoMunicipal = tabCst?.TabCstPercReduMunicipal,
                  PercentualReducaoEstadual  = tabCst?.TabCstPercReduEstadual,
                  PercentualReducaoFederal   = tabCst?.TabCstPercReduFederal
              };

        // Only the three codes decide whether a result exists: if Cst, Cct and Nbs are all null,
        // the method returns null even when reduction percentages or IdNbs have values.
        if (ret.Cst        == null &&
            ret.Cct        == null &&
            ret.Nbs        == null)
        {
            ret = null;
        }

        if (ret != null)
        {
            // Tenta complementar com código do contribuinte na tabela CTI considerando o código da atividade e o código da cidade.
            string sqlCti = $@"SELECT {_ctiRepository.GetColunasSelect()}
                    FROM ATV
                         LEFT JOIN CTI ON ATV.ATV_COD = CTI.CTI_ATV_COD
                    WHERE ATV.ATV_COD = '{codigo?.Replace("'", "''")}'
                      AND CTI.CTI_CDE_COD = {codigoCidade}";

            // The WHERE condition on CTI_CDE_COD drops ATV rows without a matching CTI, so for an
            // activity with no CTI entry in that city cti is null and CodigoContribuinte stays
            // unset.
            var cti = await QueryFirstOrDefaultAsync<Cti>(sqlCti);

            if (cti?.CtiCodigoContribuinte != null)
            {
                ret.CodigoContribuinte = cti.CtiCodigoContribuinte;
            }
        }
        return ret;
    }
    #endregion
}
