/*
 * Reads the PDC row of a patient and supplies the PDC select list that PacOdbcRepository uses in
 * its patient query.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="IPdcRepository" />
/// <inheritdoc cref="Interface.IPdcOdbcRepository" />
public class PdcOdbcRepository : ConnectionOdbcRepository, Interface.IPdcOdbcRepository
{
    #region Constructors

    /// <inheritdoc />
    public PdcOdbcRepository(TransactionContextOdbc ctx) : base(ctx) { }

    #endregion

    #region GetColunasSelect

    /// <inheritdoc />
    public string GetColunasSelect()
    {
        // Columns carry the PDC prefix, so the enclosing query must name the table PDC;
        // PDC_RESP_FIN_CDE is the column PacOdbcRepository joins to CDE.
        return @"PDC.PDC_PAC_REG AS PdcPacReg,
          PDC.PDC_TIPO_PESSOA_RESP_FIN AS PdcTipoPessoaRespFin,
          PDC.PDC_RESP_FIN_CPF AS PdcRespFinCpf,
          PDC.PDC_RESP_FIN_CDE AS PdcRespFinCde,
          PDC.PDC_RESP_FIN_NOME AS PdcRespFinNome,
          PDC.PDC_RESP_FIN_END AS PdcRespFinEnd,
          PDC.PDC_RESP_FIN_END_NUM AS PdcRespFinEndNum,
          PDC.PDC_RESP_FIN_COMPL AS PdcRespFinCompl,
          PDC.PDC_RESP_FIN_CEP AS PdcRespFinCep,
          PDC.PDC_RESP_FIN_EMAIL AS PdcRespFinEmail,
          PDC.PDC_RESP_INSC_MUN AS PdcRespInscMun,
          PDC.PDC_RESP_FIN_FONE1 AS PdcRespFinFone1,
          PDC.PDC_NUM_PASSAPORTE AS PdcNumPassaporte,
          PDC.PDC_IND_BRASILEIRO AS PdcIndBrasileiro,
          PDC.PDC_OUTRO_DOC_TIPO AS PdcOutroDocTipo,
          PDC.PDC_OUTRO_DOC_NUM AS PdcOutroDocNum,
          PDC.PDC_TIPO_NACIONALIDADE AS PdcTipoNacionalidade,
          PDC.PDC_RESP_FIN_IND_TIPO AS PdcRespFinIndTipo,  
          PDC.PDC_RESP_FIN_IND_BRASILEIRO AS PdcRespFinIndBrasileiro";
    }

    #endregion

    #region GetByKey

    /// <inheritdoc />
    public async Task<Pdc> GetByKey(int paciente)
    {
        // paciente is an int, so it enters the SQL as a bare number with no quoting; PDC_PAC_REG
        // is the same column PacOdbcRepository joins to PAC.PAC_REG.
        var sql = $@"SELECT {GetColunasSelect()}
                    FROM PDC
                    WHERE PDC.PDC_PAC_REG = {paciente}";

        // If several PDC rows share the patient, only the first row the query yields is returned.
        return await QueryFirstOrDefaultAsync<Pdc>(sql);
    }

    #endregion
}
