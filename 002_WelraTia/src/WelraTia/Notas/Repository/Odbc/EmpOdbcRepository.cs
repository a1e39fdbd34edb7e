/*
 * Reads company data from EMP over ODBC and returns single fields, default tax rates or a combined
 * tomador view. Each method places the shared column list from GetColunasSelect in its SQL and
 * keeps only the first row. GetByKey joins city and NFPN data into one query and reads Cde and
 * EmpNfpn through TrataRetorno calls that follow it. It then runs a second query with the same
 * FROM and WHERE to get the EMP_RENRORIO columns.
 */
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.DatabaseContext.DTO;

namespace WelraTia.Notas.Repository.Odbc;

public class EmpOdbcRepository : ConnectionOdbcRepository, IEmpOdbcRepository
{
    /// <summary>
    /// The three injected repositories are used here only for their GetColunasSelect lists, which
    /// GetByKey places in its SELECTs. No query runs through them.
    /// </summary>
    private IEmpRenrorioOdbcRepository _empRenrorioRepository;
    private ICdeOdbcRepository _cdeRepository;
    private IEmpNfPnOdbcRepository _empNfPnRepository;

    public EmpOdbcRepository(TransactionContextOdbc ctx, IEmpRenrorioOdbcRepository empRenrorioRepository, ICdeOdbcRepository cdeRepository, IEmpNfPnOdbcRepository empNfPnRepository) : base(ctx)
    {
        _empRenrorioRepository = empRenrorioRepository;
        _cdeRepository = cdeRepository;
        _empNfPnRepository = empNfPnRepository;
    }

    /// <summary>
    /// Every column carries the EMP. prefix, so the list can share one SELECT with joined CDE and
    /// EMP_NFPN columns without ambiguous names. Each alias is written the way the Emp properties
    /// are named, such as EmpCgc.
    /// </summary>
    public string GetColunasSelect()
    {
        return $@"EMP.EMP_COD AS EmpCod,
          EMP.EMP_NOME_FANTASIA AS EmpNomeFantasia,
          EMP.EMP_RAZ_SOC AS EmpRazSoc,
          EMP.EMP_CGC AS EmpCgc,
          EMP.EMP_FIS_JUR AS EmpFisJur,
          EMP.EMP_ISS_PADRAO AS EmpIssPadrao,
          EMP.EMP_INSS_PADRAO AS EmpInssPadrao,
          EMP.EMP_IRRF_PADRAO AS EmpIrrfPadrao,
          EMP.EMP_PIS_PADRAO AS EmpPisPadrao,
          EMP.EMP_COFINS_PADRAO AS EmpCofinsPadrao,
          EMP.EMP_CSSL_PADRAO AS EmpCsslPadrao,
          EMP.EMP_END AS EmpEnd,
          EMP.EMP_END_NUM AS EmpEndNum,
          EMP.EMP_END_COMP AS EmpEndComp,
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
    }

    /// <summary>
    /// Returns null when no EMP row has this code, and also when the row's EMP_END_TP_LOG has no
    /// CHAVE_TIPO match in CEP_TIT, because the EXISTS filter drops that row.
    /// </summary>
    public async Task<string> GetEnderecoComplemento(int codigoEmpresa)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}
                      AND EXISTS(SELECT 1
                                   FROM CEP_TIT
                                  WHERE CHAVE_TIPO = EMP_END_TP_LOG)";

        var retorno = await QueryFirstOrDefaultAsync<Emp>(sql);

        return retorno?.EmpEndComplemento;
    }

    /// <summary>
    /// Filters on both CNPJ and city code and takes the first row found. Returns null when nothing
    /// matches.
    /// </summary>
    public async Task<string> GetNomeFantasiaByCnpjAndCidade(string cnpj, decimal? cidade)
    {
        // Single quotes are doubled inside the literal, so A'B is sent as 'A''B'. The nullable
        // city goes through InsereDecimalSeNulo.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_CGC = '{cnpj?.Replace("'", "''")}'
                      AND EMP_CDE_COD = {InsereDecimalSeNulo(cidade)}";

        var retorno = await QueryFirstOrDefaultAsync<Emp>(sql);

        return retorno?.EmpNomeFantasia;
    }

    public async Task<string?> GetCnpjByKey(int codigoEmpresa)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}";

        var retorno = await QueryFirstOrDefaultAsync<Emp>(sql);

        return retorno?.EmpCgc;
    }

    public async Task<string?> GetCnae(int codigoEmpresa)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}";

        var retorno = await QueryFirstOrDefaultAsync<Emp>(sql);

        return retorno?.EmpCnae;
    }

    /// <summary>
    /// Always returns a new DtoEmpTomador, never null. When the code matches no company, Emp and
    /// EmpRenrorio inside it are null.
    /// </summary>
    public async Task<DtoEmpTomador?> GetByKey(int codigoEmpresa)
    {
        // Both queries share this FROM and WHERE. The LEFT JOINs keep the company row when it has
        // no CDE, EMP_NFPN or EMP_RENRORIO row.
        string sqlWhere = $@"
                    FROM EMP
                    LEFT JOIN EMP_RENRORIO ON EMP_RENRORIO.EMP_RENRORIO_EMP_COD = EMP.EMP_COD
                    LEFT JOIN CDE ON CDE.CDE_COD = EMP.EMP_CDE_COD
                    LEFT JOIN EMP_NFPN ON EMP_NFPN.EMP_NFPN_COD = EMP.EMP_COD
                    WHERE EMP.EMP_COD = {codigoEmpresa}";

        // EMP
        string sql = $@"SELECT {GetColunasSelect()},
                    {_cdeRepository.GetColunasSelect()},
                    {_empNfPnRepository.GetColunasSelect()}";

        sql += " " + sqlWhere;

        // TrataRetorno is called right after this query and passes no SQL, so these calls must
        // stay directly after it.
        Emp? tabelaEmp = await QueryFirstOrDefaultAsync<Emp>(sql);

        // CDE
        Cde? tabelaCde = TrataRetorno<Cde>();

        // EMP NFPN
        EmpNfpn? tabelaEmpNfPn = TrataRetorno<EmpNfpn>();

        // EMP RENRORIO
        sql = "SELECT " + _empRenrorioRepository.GetColunasSelect();

        // EMP_RENRORIO columns come from a second query over the same join, not from the first
        // SELECT, and are read as EmpRenrorio.
        sql += " " + sqlWhere;

        var tabelaEmpRenrorio = await QueryFirstOrDefaultAsync<EmpRenrorio>(sql);

        return new DtoEmpTomador()
        {
            Emp = tabelaEmp,
            EmpRenrorio = tabelaEmpRenrorio,
            Cde = tabelaCde,
            EmpNfpn = tabelaEmpNfPn
        };
    }

    /// <summary>
    /// Returns null when no company has this code. Otherwise each null default rate becomes 0: ISS
    /// 5 with every other rate null gives Iss 5 and Irrf, Inss, Pis, Cofins and Csll all 0.
    /// </summary>
    public async Task<DtoAliquotas?> GetAliquotas(int codigoEmpresa)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP
                    WHERE EMP_COD = {codigoEmpresa}";

        Emp? emp = await QueryFirstOrDefaultAsync<Emp>(sql);

        if (emp == null)
            return null;

        return new DtoAliquotas()
        {
            Iss = emp.EmpIssPadrao ?? 0,
            Irrf = emp.EmpIrrfPadrao ?? 0,
            Inss = emp.EmpInssPadrao ?? 0,
            Pis = emp.EmpPisPadrao ?? 0,
            Cofins = emp.EmpCofinsPadrao ?? 0,
            Csll = emp.EmpCsslPadrao ?? 0
        };
    }
}
