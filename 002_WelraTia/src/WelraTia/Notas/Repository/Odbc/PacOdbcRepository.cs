/*
 * Loads a patient in one joined query, together with its PDC row, the CDE row named as that row's
 * financial responsible, and that CDE's PAI row. The three injected repositories contribute only
 * their select lists, which keeps the joined columns and aliases the same as in their own queries.
 * The Pac comes from QueryFirstOrDefaultAsync, and the other three objects come from the base's
 * TrataRetorno calls that follow it.
 */
using APIUtils.Database.Smart.Repository.Odbc;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Repository.Odbc.Interface;

namespace WelraTia.Notas.Repository.Odbc;

/// <inheritdoc cref="ConnectionOdbcRepository" />
/// <inheritdoc cref="IPacRepository" />
/// <inheritdoc cref="Interface.IPacOdbcRepository" />
public class PacOdbcRepository : ConnectionOdbcRepository, Interface.IPacOdbcRepository
{
    /// <summary>
    /// These repositories are used here only for GetColunasSelect and never run queries of their
    /// own.
    /// </summary>
    private Interface.ICdeOdbcRepository _cdeRepository;
    private Interface.IPaiOdbcRepository _paiRepository;
    private Interface.IPdcOdbcRepository _pdcRepository;

    #region Constructors

    /// <inheritdoc />
    public PacOdbcRepository(
        TransactionContextOdbc ctx,
        Interface.ICdeOdbcRepository cdeRepository,
        Interface.IPaiOdbcRepository paiRepository,
        Interface.IPdcOdbcRepository pdcRepository) : base(ctx)
    {
        _cdeRepository = cdeRepository;
        _paiRepository = paiRepository;
        _pdcRepository = pdcRepository;
    }

    #endregion
    
    /// <inheritdoc />
    public string GetColunasSelect()
    {
        return @"PAC.PAC_REG AS PacReg,
          PAC.PAC_PROD_RURAL AS PacProdRural,
          PAC.PAC_INSC_EST AS PacInscEst,
          PAC.PAC_FONE AS PacFone,
          PAC.PAC_NUMCPF AS PacNumCpf,
          PAC.PAC_NOME AS PacNome,
          PAC.PAC_END AS PacEnd,
          PAC.PAC_END_NUM AS PacEndNum,
          PAC.PAC_COMP AS PacComp,
          PAC.PAC_CEP AS PacCep,
          PAC.PAC_COMP_EXTRA AS PacCompExtra,
          PAC.PAC_UF AS PacUf,
          PAC.PAC_EMAIL AS PacEmail,
          PAC.PAC_INSC_MUN AS PacInscMun,
          PAC.PAC_CDE_COD AS PacCdeCod,
          PAC.PAC_CID AS PacCid,
          PAC.PAC_PAI_END AS PacPaiEnd";
    }

    /// <inheritdoc />
    public async Task<DtoPacienteTomador> GetPacienteTomador(int paciente)
    {
        // Left joins keep the patient's columns when PDC, CDE or PAI has no match, leaving that
        // part null; PAI is reached through the financial responsible's CDE, not through
        // PAC_PAI_END.
        var sql = $@"SELECT {GetColunasSelect()},
                            {_pdcRepository.GetColunasSelect()},
                            {_cdeRepository.GetColunasSelect()},
                            {_paiRepository.GetColunasSelect()}
                    FROM PAC
                         LEFT JOIN PDC ON PAC.PAC_REG = PDC.PDC_PAC_REG
                         LEFT JOIN CDE ON PDC.PDC_RESP_FIN_CDE = CDE.CDE_COD
                         LEFT JOIN PAI ON CDE.CDE_PAI_SIGLA = PAI.PAI_SIGLA
                    WHERE PAC.PAC_REG = {paciente}";

        // If the patient has more than one PDC row, the join yields several rows and only the
        // first is used.
        var pac = await QueryFirstOrDefaultAsync<Pac>(sql);

        // TrataRetorno receives no SQL or key, so it depends on the query just run; keep these
        // calls after it.
        var pdc = TrataRetorno<Pdc>();

        var cde = TrataRetorno<Cde>();

        var pai = TrataRetorno<Pai>();
        
        return new DtoPacienteTomador
        {
            Pac = pac,
            Pdc = pdc,
            Cde = cde,
            Pai = pai
        };
    }
}
