/*
 * Reads per-company settings from EMP_RENRORIO over ODBC. Two methods each fetch the company's row
 * with the full column list and turn one S/N flag into a bool, where a missing row or a null
 * column counts as false. GetColunasSelect is also used by EmpOdbcRepository.GetByKey in a SELECT
 * over EMP joined with EMP_RENRORIO, which is why every column carries the table prefix.
 */
using System.Threading.Tasks;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using APIUtils.Database.Smart.Repository.Odbc;

namespace WelraTia.Notas.Repository.Odbc;

public class EmpRenrorioOdbcRepository : ConnectionOdbcRepository, IEmpRenrorioOdbcRepository
{
    public EmpRenrorioOdbcRepository(TransactionContextOdbc ctx) : base(ctx)
    {

    }

    /// <summary>
    /// Returns true only when EMP_RENRORIO_NT_NFSE_NACIONAL is exactly "S".
    /// </summary>
    public async Task<bool> IsEmpresaPadraoNacional(int empCod)
    {
        // The whole column list is selected although only one flag is read. If several rows exist
        // for the company, the first one returned is used.
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_RENRORIO
                   WHERE EMP_RENRORIO_EMP_COD = {empCod}";

        var tabela = await QueryFirstOrDefaultAsync<EmpRenrorio>(sql);

        //Se não encontrar, vai o que o cliente mandar
        if (tabela == null)
            return false;

        // C# string equality is ordinal and case-sensitive, so "s", " S", "N" or any other text
        // gives false. A null column becomes "N" first, which gives the same false.
        return (tabela.EmpRenrorioNtNfseNacional ?? "N") == "S";
    }

    /// <summary>
    /// Same lookup as IsEmpresaPadraoNacional, but the decision rests on
    /// EMP_RENRORIO_RESOLVER_CANC. "S" gives true, while null, any other value or no row for the
    /// company gives false.
    /// </summary>
    public async Task<bool> ExecutaResolveAposCancelarFalhar(int empCod)
    {
        string sql = $@"SELECT {GetColunasSelect()}
                    FROM EMP_RENRORIO
                   WHERE EMP_RENRORIO_EMP_COD = {empCod}";

        var tabela = await QueryFirstOrDefaultAsync<EmpRenrorio>(sql);

        //Se não encontrar, vai o que o cliente mandar
        if (tabela == null)
            return false;

        return (tabela.EmpRenrorioResolverCanc ?? "N") == "S";
    }

    /// <summary>
    /// The list has no trailing comma, so callers can append FROM or another column list after it.
    /// Each alias follows the EmpRenrorio property names, such as EmpRenrorioResolverCanc, which
    /// ExecutaResolveAposCancelarFalhar reads. A column added here also widens both lookups in this
    /// class and the second query in GetByKey.
    /// </summary>
    public string GetColunasSelect()
    {
        // Some aliases use As rather than AS. SQL keywords are case-insensitive, so both forms
        // behave the same.
        return $@"EMP_RENRORIO.EMP_RENRORIO_EMP_COD AS EmpRenrorioEmpCod,
          EMP_RENRORIO.EMP_RENRORIO_REG_ESP_TRIBUTACAO AS EmpRenrorioRegEspTributacao,
          EMP_RENRORIO.EMP_RENRORIO_NAT_TRIBUTACAO AS EmpRenrorioNatTributacao,
          EMP_RENRORIO.EMP_RENRORIO_NT_PRODUCAO AS EmpRenrorioNtProducao,
          EMP_RENRORIO.EMP_RENRORIO_NT_NFSE_NACIONAL AS EmpRenrorioNtNfseNacional,
          EMP_RENRORIO.EMP_RENRORIO_NT_CON_NFSE_NAC AS EmpRenrorioNtConNfseNac,
          EMP_RENRORIO.EMP_RENRORIO_NT_TIPO_CONTRATO AS EmpRenrorioNtTipoContrato,
          EMP_RENRORIO.EMP_RENRORIO_NT_ATIVO AS EmpRenrorioNtAtivo,
          EMP_RENRORIO.EMP_RENRORIO_NT_ID_CERTIFICADO AS EmpRenrorioNtIdCertificado,
          EMP_RENRORIO.EMP_RENRORIO_REGIME_TRIBUTARIO AS EmpRenrorioRegimeTributario,
          EMP_RENRORIO.EMP_RENRORIO_NT_RPS_SERIE_INI AS EmpRenrorioNtRpsSerieIni,
          EMP_RENRORIO.EMP_RENRORIO_NT_RPS_NUM_INI AS EmpRenrorioNtRpsNumIni,
          EMP_RENRORIO.EMP_RENRORIO_ENVIAR_CNAE AS EmpRenrorioEnviarCnae,
          EMP_RENRORIO.EMP_RENRORIO_ENVIAR_REGULAR AS EmpRenrorioEnviarRegular,
          EMP_RENRORIO.EMP_RENRORIO_REG_APUR_TRIB AS EmpRenrorioRegApurTrib,
          EMP_RENRORIO.EMP_RENRORIO_TOTAIS_APROX AS EmpRenrorioTotaisAprox,
          EMP_RENRORIO.EMP_RENRORIO_EXIGE_CST AS EmpRenrorioExigeCst,
          EMP_RENRORIO.EMP_RENRORIO_CST AS EmpRenrorioCst,
          EMP_RENRORIO.EMP_RENRORIO_TP_TRIBUTACAO AS EmpRenrorioTpTributacao,
          EMP_RENRORIO.EMP_RENRORIO_NT_PC_ZER AS EmpRenrorioNtPcZer,
          EMP_RENRORIO.EMP_RENRORIO_NT_PC_BC AS EmpRenrorioNtPcBc,
          EMP_RENRORIO.EMP_RENRORIO_NT_CSLL_ZER AS EmpRenrorioNtCsllZer,
          EMP_RENRORIO.EMP_RENRORIO_NT_INSS_ZER AS EmpRenrorioNtInssZer,
          EMP_RENRORIO.EMP_RENRORIO_NT_IRRF_ZER AS EmpRenrorioNtIrrfZer,
          EMP_RENRORIO.EMP_RENRORIO_NT_ENV_COD_TRIB As EmpRenrorioNtEnvCodTrib,
          EMP_RENRORIO.EMP_RENRORIO_RET_NT007 As EmpRenrorioRetNt007,
          EMP_RENRORIO.EMP_RENRORIO_ENV_IBS_CBS As EmpRenrorioEnvIbsCbs,
          EMP_RENRORIO.EMP_RENRORIO_IBS_EST As EmpRenrorioIbsEst,
          EMP_RENRORIO.EMP_RENRORIO_IBS_MUN As EmpRenrorioIbsMun,
          EMP_RENRORIO.EMP_RENRORIO_CBS As EmpRenrorioCbs,
          EMP_RENRORIO.EMP_RENRORIO_OUTRAS_INFO AS EmpRenrorioOutrasInfo,
          EMP_RENRORIO.EMP_RENRORIO_ENVIAR_CCT AS EmpRenrorioEnviarCct,
          EMP_RENRORIO.EMP_RENRORIO_ENVIAR_DEST AS EmpRenrorioEnviarDest,
          EMP_RENRORIO.EMP_RENRORIO_NT_TP_IMUNIDADE As EmpRenrorioNtTpImunidade,
          EMP_RENRORIO.EMP_RENRORIO_NT_PC_ZER_NR AS EmpRenrorioNtPcZerNr,
          EMP_RENRORIO.EMP_RENRORIO_NT_CS_ZER_NR AS EmpRenrorioNtCsZerNr,
          EMP_RENRORIO.EMP_RENRORIO_NT_IN_ZER_NR AS EmpRenrorioNtInZerNr,
          EMP_RENRORIO.EMP_RENRORIO_NT_IR_ZER_NR AS EmpRenrorioNtIrZerNr,
          EMP_RENRORIO.EMP_RENRORIO_NT_VERSAO As EmpRenrorioNtVersao,
          EMP_RENRORIO.EMP_RENRORIO_AP_PIS_ALIQ As EmpRenrorioApPisAliq,
          EMP_RENRORIO.EMP_RENRORIO_AP_COFINS_ALIQ As EmpRenrorioApCofinsAliq,
          EMP_RENRORIO.EMP_RENRORIO_NT_IBPT_TOKEN As EmpRenrorioNtIbptToken,
          EMP_RENRORIO.EMP_RENRORIO_NT_LAYOUT As EmpRenrorioNtLayout,
          EMP_RENRORIO.EMP_RENRORIO_NT_CSLL_BC As EmpRenrorioNtCsllBc,
          EMP_RENRORIO.EMP_RENRORIO_NT_INSS_BC As EmpRenrorioNtInssBc,
          EMP_RENRORIO.EMP_RENRORIO_NT_IR_BC As EmpRenrorioNtIrBc,
          EMP_RENRORIO.EMP_RENRORIO_NT_MOT_CANC_FIXO As EmpRenrorioNtMotCancFixo,
          EMP_RENRORIO.EMP_RENRORIO_NT_MOT_CANC_ENVIA As EmpRenrorioNtMotCancEnvia,
          EMP_RENRORIO.EMP_RENRORIO_RESOLVER_CANC As EmpRenrorioResolverCanc,
          EMP_RENRORIO.EMP_RENRORIO_ENV_IBS_CBS_ALIQ AS EmpRenrorioEnvIbsCbsAliq,
          EMP_RENRORIO.EMP_RENRORIO_NT_ENV_CODIGO_NBS AS EmpRenrorioNtEnvCodigoNbs,
          EMP_RENRORIO.EMP_RENRORIO_NT_ENV_APUR_PRO AS EmpRenrorioNtEnvApurPro,
          EMP_RENRORIO.EMP_RENRORIO_NT_ISS_ALIQ AS EmpRenrorioNtIssAliq,
          EMP_RENRORIO.EMP_RENRORIO_NT_ENVIA_RESUMO AS EmpRenrorioNtEnviaResumo,
          EMP_RENRORIO.EMP_RENRORIO_NT_IBS_RED_ISS AS EmpRenrorioNtIbsRedIss";
    }
}
