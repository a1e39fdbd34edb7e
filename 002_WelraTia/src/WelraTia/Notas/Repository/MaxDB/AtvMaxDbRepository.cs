/*
 * Looks up activity rows in the ATV table by code and builds the tax codes for one activity. Every
 * query passes the code through FormataCodigo, which turns it into a bare numeric literal written
 * into the SQL text. GetCodigosReforma takes column lists from the injected TabCst, TabNbs and Cti
 * repositories and joins their tables to ATV. It runs a second, city-specific query for the
 * contributor code only when the first query found a tax code.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System;
using System.Globalization;
using System.Threading.Tasks;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class AtvMaxDbRepository : ConnectionMaxDbRepository, IAtvMaxDbRepository, IAtvRepository, IMaxDbRepository
    {
    private ITabCstMaxDbRepository _tabCstRepository;
    private ITabNbsMaxDbRepository _tabNbsRepository;
    private ICtiMaxDbRepository _ctiRepository;

    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"ATV.ATV_COD AS AtvCod,
         ATV.ATV_DESCR AS AtvDescr,
         ATV.ATV_TABCST_ID AS AtvTabCstId,
         ATV.ATV_TABNBS_ID AS AtvTabNbsId";

      return select;
    }
#endregion

    #region CONSTRUTOR
    public AtvMaxDbRepository(TransactionContextMaxDb ctx, ITabCstMaxDbRepository tabCstRepository, ITabNbsMaxDbRepository tabNbsRepository, ICtiMaxDbRepository ctiRepository) : base(ctx)
    {
      _tabCstRepository = tabCstRepository;
      _tabNbsRepository = tabNbsRepository;
      _ctiRepository = ctiRepository;
    }
    #endregion

    /// <summary>
    /// Parses the code as an invariant-culture decimal and prints it back, so "007" becomes "7" and
    /// "1e2" becomes "100". A comma, as in "1,5", or a null code makes decimal.Parse throw before
    /// any query runs.
    /// </summary>
    private static string FormataCodigo(string codigo)
    {
      return decimal.Parse(codigo, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    #region GET BY ...
    public async Task<Atv> GetByKey(string codigo)
    {
      string query = @"SELECT " + GetColunasSelect() + @"
                    FROM ATV
                    WHERE ATV_COD = " + FormataCodigo(codigo);

      Atv atv = await base.QueryFirstOrDefaultAsync<Atv>(query);

      return atv;
    }

    public async Task<DTOAtividades> GetCodigosReforma(string codigo, int codigoCidade)
    {
      string codigoAtividade = FormataCodigo(codigo);

      string query = $@"SELECT {_tabCstRepository.GetColunasSelect()},
                            {_tabNbsRepository.GetColunasSelect()}
                    FROM ATV
                         LEFT JOIN TABCST ON ATV.ATV_TABCST_ID = TABCST.TABCST_ID
                         LEFT JOIN TABNBS ON ATV.ATV_TABNBS_ID = TABNBS.TABNBS_ID
                    WHERE ATV_COD = {codigoAtividade}"
      ;

      // One row carries both joined tables. TabCst is mapped here, and TabNbs is read afterwards
      // through the base's TrataRetorno, so that call stays after the awaited query.
      TabCst tabCst = await base.QueryFirstOrDefaultAsync<TabCst>(query);

      TabNbs tabNbs = base.TrataRetorno<TabNbs>();

      DTOAtividades atividade = new DTOAtividades
      {
        Cst = tabCst?.TabCstCst,
        Cct = tabCst?.TabCstClassTrib,
        Nbs = tabNbs?.TabNbsCodigo
      };

      // If no tax code was found, including when no ATV row matches, the result is null and the
      // CTI lookup is skipped.
      if (atividade.Cst == null && atividade.Cct == null && atividade.Nbs == null)
        atividade = null;

      if (atividade != null)
      {
        // Because CTI_CDE_COD is tested in WHERE, the left-joined row is dropped when the activity
        // has no CTI entry for the city. In that case cti comes back null and CodigoContribuinte
        // keeps its default.
        string queryCti = $@"SELECT {_ctiRepository.GetColunasSelect()}
                    FROM ATV
                         LEFT JOIN CTI ON ATV.ATV_COD = CTI.CTI_ATV_COD
                    WHERE ATV.ATV_COD = {codigoAtividade}
                      AND CTI.CTI_CDE_COD = {codigoCidade}"
        ;

        Cti cti = await base.QueryFirstOrDefaultAsync<Cti>(queryCti);

        string codigoContribuinte = cti?.CtiCodigoContribuinte;

        if (codigoContribuinte != null)
          atividade.CodigoContribuinte = codigoContribuinte;
      }

      return atividade;
    }
    #endregion
  }
}
