/*
 * Reads company data from the EMP table and returns single fields, a bundle of rates, or a
 * combined record. Most methods run the full column list filtered by EMP_COD and keep one property
 * of the first row. GetByKey instead left-joins EMP_RENRORIO, CDE and EMP_NFPN, taking their
 * column lists from the injected repositories. It gathers all four models into one DTOEmpTomador.
 */
using APIUtils.Database.Smart.Repository.MaxDb;
using APIUtils.Database.Smart.Repository.MaxDb.Interface;
using System;
using System.Threading.Tasks;
using WelraTia.Notas.Context;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.MaxDB.Interface;

namespace WelraTia.Notas.Repository.MaxDB
{
  public class EmpMaxDbRepository : ConnectionMaxDbRepository, IEmpMaxDbRepository, IEmpRepository, IMaxDbRepository
    {
    /// <summary>
    /// In this class these repositories only supply column lists for the GetByKey join. The query
    /// itself runs on this class's connection.
    /// </summary>
    private IEmpRenrorioMaxDbRepository _empRenrorioRepository;
    private ICdeMaxDbRepository _cdeRepository;
    private IEmpNfPnMaxDbRepository _empNfPnRepository;

    #region COLUNAS GET
    public string GetColunasSelect()
    {
      string select = @"EMP.EMP_COD AS EmpCod,
          EMP.EMP_NOME_FANTASIA AS EmpNomeFantasia,
          EMP.EMP_RAZ_SOC AS EmpRazSoc,
          EMP.EMP_CGC AS EmpCgc,
          EMP.EMP_FIS_JUR AS EmpFisJur,
          EMP.EMP_PG_BANCO AS EmpPgBanco,
          EMP.EMP_STATUS AS EmpStatus,
          EMP.EMP_ISS_PADRAO AS EmpIssPadrao,
          EMP.EMP_INSS_PADRAO AS EmpInssPadrao,
          EMP.EMP_IRRF_PADRAO AS EmpIrrfPadrao,
          EMP.EMP_PIS_PADRAO AS EmpPisPadrao,
          EMP.EMP_COFINS_PADRAO AS EmpCofinsPadrao,
          EMP.EMP_CSSL_PADRAO AS EmpCsslPadrao,
          EMP.EMP_ISS_ESCOPO AS EmpIssEscopo,
          EMP.EMP_END AS EmpEnd,
          EMP.EMP_END_NUM AS EmpEndNum,
          EMP.EMP_END_COMP AS EmpEndComp,
          EMP.EMP_END_BAIRRO AS EmpEndBairro,
          EMP.EMP_CEP AS EmpCep,
          EMP.EMP_EMAIL AS EmpEmail,
          EMP.EMP_END_TP_LOG AS EmpEndTpLog,
          EMP.EMP_CDE_COD AS EmpCdeCod,
          EMP.EMP_COMP AS EmpComp,
          EMP.EMP_FONE AS EmpFone,
          EMP.EMP_NFE_ITEM_SERVICO AS EmpNfeItemServico,
          EMP.EMP_INSC_MUN AS EmpInscMun,
          EMP.EMP_INSC_EST AS EmpInscEst,
          EMP.EMP_OPTANTE_SIMPLES AS EmpOptanteSimples,
          EMP.EMP_INCENTIVADOR_CULTURAL AS EmpIncentivadorCultural,
          EMP.EMP_END_COMPLEMENTO AS EmpEndComplemento,
          EMP.EMP_RAZ_SOC_EXTENDIDA AS EmpRazSocExtendida,
          EMP.EMP_CNAE AS EmpCnae,
          EMP.EMP_NFE_COD_TRIBUTACAO AS EmpNfeCodTributacao";
      return select;
    }
    #endregion

    #region CONSTRUTOR
    public EmpMaxDbRepository(TransactionContextMaxDb ctx, IEmpRenrorioMaxDbRepository empRenrorioRepository, ICdeMaxDbRepository cdeRepository, IEmpNfPnMaxDbRepository empNfPnRepository) : base(ctx)
    {
      _empRenrorioRepository = empRenrorioRepository;
      _cdeRepository = cdeRepository;
      _empNfPnRepository = empNfPnRepository;
    }
    #endregion

    #region GET BY ...

    /// <summary>
    /// Returns the complement only when the company's EMP_END_TP_LOG value matches a CHAVE_TIPO in
    /// CEP_TIT. With no match, or no such company, the result is null.
    /// </summary>
    public async Task<string> GetEnderecoComplemento (int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}
                      AND EXISTS(SELECT 1
                                   FROM CEP_TIT
                                  WHERE CHAVE_TIPO = EMP_END_TP_LOG)"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      return emp?.EmpEndComplemento;
    }

    /// <summary>
    /// The CNPJ is compared as exact text, so it matches only when written the same way as in
    /// EMP_CGC. The city is matched against the numeric EMP_CDE_COD.
    /// </summary>
    public async Task<string> GetNomeFantasiaByCnpjAndCidade(string cnpj, decimal cidade)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_CGC = '{cnpj?.Replace("'", "''")}'
                      AND EMP_CDE_COD = {cidade}"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      return emp?.EmpNomeFantasia;
    }

    public async Task<string> GetCnpjByKey(int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      return emp?.EmpCgc;
    }

    public async Task<string> GetCnae(int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      return emp?.EmpCnae;
    }

    /// <summary>
    /// Always returns a DTOEmpTomador, even when no company row exists. In that case Emp is null,
    /// so callers have to check that property rather than the DTO.
    /// </summary>
    public async Task<DTOEmpTomador> GetByKey(int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()},
                    {_empRenrorioRepository.GetColunasSelect()},
                    {_cdeRepository.GetColunasSelect()},
                    {_empNfPnRepository.GetColunasSelect()}
                    FROM EMP
                    LEFT JOIN EMP_RENRORIO ON EMP_RENRORIO.EMP_RENRORIO_EMP_COD = EMP.EMP_COD
                    LEFT JOIN CDE ON CDE.CDE_COD = EMP.EMP_CDE_COD
                    LEFT JOIN EMP_NFPN ON EMP_NFPN.EMP_NFPN_COD = EMP.EMP_COD
                    WHERE EMP.EMP_COD = {codigoEmpresa}"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      // The joined models are read through TrataRetorno after the awaited query, one call per
      // type, in the same order as their column lists appear in the SELECT. These calls must stay
      // after the query.
      EmpRenrorio empRenrorio = base.TrataRetorno<EmpRenrorio>();
      Cde cde = base.TrataRetorno<Cde>();
      EmpNfpn empNfPn = base.TrataRetorno<EmpNfpn>();

      return new DTOEmpTomador
      {
        Emp = emp,
        EmpRenrorio = empRenrorio,
        Cde = cde,
        EmpNfpn = empNfPn
      };
    }

    public async Task<DTOAliquotas> GetAliquotas(int codigoEmpresa)
    {
      string query = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}"
      ;

      Emp emp = await base.QueryFirstOrDefaultAsync<Emp>(query);

      // Only a missing company gives null. A company with no stored rate gets 0 for that tax
      // through GetValueOrDefault, so to callers a null ISS looks the same as an ISS of 0.
      if (emp == null)
        return null;

      DTOAliquotas aliquotas = new DTOAliquotas
      {
        Iss = emp.EmpIssPadrao.GetValueOrDefault(),
        Irrf = emp.EmpIrrfPadrao.GetValueOrDefault(),
        Inss = emp.EmpInssPadrao.GetValueOrDefault(),
        Pis = emp.EmpPisPadrao.GetValueOrDefault(),
        Cofins = emp.EmpCofinsPadrao.GetValueOrDefault(),
        Csll = emp.EmpCsslPadrao.GetValueOrDefault()
      };

      return aliquotas;
    }
    #endregion
  }
}
