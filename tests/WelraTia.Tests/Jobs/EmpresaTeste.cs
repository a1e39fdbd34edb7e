using WelraTia.Tests.Odbc;

namespace WelraTia.Tests.Jobs;

/// <summary>
/// Test rows with keys unique to the test, deleted on Dispose: an issuing company in São Paulo/SP (EMP with a fresh CNPJ,
/// EMP_RENRORIO unless <c>renrorio</c> is false, STR, EMP_NFPN with a TABINDOP), a taker company, an activity with TABCST
/// and TABNBS (NBS 1.2301.21.00, in stubs/ibpt.csv for SP), a patient, and two notes in status 1 of series
/// <see cref="Serie"/>: note 1 to the patient (R$ 1000, ISS 2%), note 2 to the taker company (R$ 500).
/// </summary>
public sealed class EmpresaTeste : IDisposable
{
    /// <summary>
    /// Cod keys every row of the company. The range keeps Cod + 1, the taker company, within int.
    /// </summary>
    public readonly int Cod = Random.Shared.Next(1_000_000, 2_000_000_000);
    public readonly string Serie = OdbcDatabase.UniqueKey("", 5), Cnpj = NovoCnpj();
    private readonly string _str = OdbcDatabase.UniqueKey("", 3), _atv = OdbcDatabase.UniqueKey("", 10), _schema;

    public EmpresaTeste(string schema = "public", bool renrorio = true)
    {
        _schema = schema;
        // The city code comes from Cod and runs from 1 to 999 999: Cod 1 000 000 gives 1 000 000 %
        // 999 999 + 1 = 2. Two companies can land on the same code, so CDE uses ON CONFLICT DO
        // NOTHING, which keeps the row already there.
        int cde = Cod % 999_999 + 1;
        string empRenrorio = renrorio ? $"""
            INSERT INTO EMP_RENRORIO (EMP_RENRORIO_EMP_COD, EMP_RENRORIO_NT_VERSAO, EMP_RENRORIO_NT_ATIVO, EMP_RENRORIO_NT_IBPT_TOKEN,
                EMP_RENRORIO_TOTAIS_APROX, EMP_RENRORIO_NT_ENV_CODIGO_NBS, EMP_RENRORIO_ENV_IBS_CBS, EMP_RENRORIO_IBS_EST, EMP_RENRORIO_IBS_MUN, EMP_RENRORIO_CBS)
              VALUES ({Cod}, '1.00', 'S', 'token-ibpt', 3, 'S', 'S', 0.1, 0, 0.9);
            """ : "";
        // ISS 20 on note 1 is 2% of R$ 1000, and 10 on note 2 is 2% of R$ 500. EMP_RENRORIO's CBS
        // 0.9 and IBS_EST 0.1 are rates in percent, so the CBS of note 1 is 9.
        JobsHost.Execute($"""
            INSERT INTO CDE (CDE_COD, CDE_NOME, CDE_UFE_SIGLA, CDE_IBGE) VALUES ({cde}, 'Sao Paulo', 'SP', 3550308) ON CONFLICT DO NOTHING;
            INSERT INTO EMP (EMP_COD, EMP_RAZ_SOC, EMP_NOME_FANTASIA, EMP_CGC, EMP_CDE_COD, EMP_ISS_PADRAO, EMP_END, EMP_END_NUM, EMP_CEP)
              VALUES ({Cod}, 'Clinica Teste', 'Clinica', '{Cnpj}', {cde}, 2, 'Rua A', '10', '01001-000'),
                     ({Cod + 1}, 'Tomador Ltda', 'Tomador', '{NovoCnpj()}', {cde}, 0, 'Rua B', '20', '01002-000');
            {empRenrorio}
            INSERT INTO STR (STR_COD, STR_EMP_COD) VALUES ('{_str}', {Cod});
            INSERT INTO TABCST (TABCST_ID, TABCST_CST, TABCST_CLASSTRIB) VALUES ({Cod}, '000', '000001');
            INSERT INTO TABNBS (TABNBS_ID, TABNBS_CODIGO) VALUES ({Cod}, '1.2301.21.00');
            INSERT INTO ATV (ATV_COD, ATV_DESCR, ATV_TABCST_ID, ATV_TABNBS_ID) VALUES ('{_atv}', 'Consulta medica', {Cod}, {Cod});
            INSERT INTO TABINDOP (TABINDOP_ID, TABINDOP_CODIGO) VALUES ({Cod}, '100301');
            INSERT INTO EMP_NFPN (EMP_NFPN_COD, EMP_NFPN_UNI_TABINDOP_ID) VALUES ({Cod}, {Cod});
            INSERT INTO PAC (PAC_REG, PAC_NOME, PAC_NUMCPF, PAC_END, PAC_END_NUM, PAC_CEP, PAC_UF, PAC_CDE_COD)
              VALUES ({Cod}, 'Maria Paciente', '52998224725', 'Rua C', 30, '01003-000', 'SP', {cde});
            INSERT INTO NFL (NFL_SERIE, NFL_NUM, NFL_STR_EMISSOR, NFL_DT_EMISSAO, NFL_DT_VCTO, NFL_RPS_STATUS, NFL_EMP_COD, NFL_PAC_REG,
                NFL_IND_PAC_RESP, NFL_ATV_COD, NFL_VALOR, NFL_DESCONTO_INCONDICIONAL, NFL_DESCONTO, NFL_IMPOSTOS, NFL_JUROS_MULTA, NFL_ISS, NFL_ISS_RET, NFL_OBS)
              VALUES ('{Serie}', 1, '{_str}', now(), now() + interval '30 days', '1', {Cod}, {Cod}, 'S', '{_atv}', 1000, 0, 0, 0, 0, 20, 'N', 'Consulta'),
                     ('{Serie}', 2, '{_str}', now(), now() + interval '30 days', '1', {Cod + 1}, NULL, 'S', '{_atv}', 500, 0, 0, 0, 0, 10, 'N', 'Exame')
            """, schema);
    }

    /// <summary>
    /// The request body naming both notes, in the shape the jobs take.
    /// </summary>
    public object[] Notas => [new { serie = Serie, numero = 1 }, new { serie = Serie, numero = 2 }];

    /// <summary>NFL_RPS_STATUS, NFL_NT_ID and NFL_RPS_MENSAGEM of a note, joined with '|'.</summary>
    public object? Nfl(int numero) => JobsHost.Scalar(
        $"SELECT CONCAT_WS('|', NFL_RPS_STATUS, NFL_NT_ID, NFL_RPS_MENSAGEM) FROM NFL WHERE NFL_SERIE = '{Serie}' AND NFL_NUM = {numero}", _schema);

    /// <summary>
    /// TABNBS_ALIQ is not inserted here; the program writes it from the IBPT answer under this
    /// TABNBS_ID.
    /// </summary>
    public void Dispose() => JobsHost.Execute($"""
        DELETE FROM NFL WHERE NFL_SERIE = '{Serie}'; DELETE FROM PAC WHERE PAC_REG = {Cod}; DELETE FROM ATV WHERE ATV_COD = '{_atv}';
        DELETE FROM STR WHERE STR_COD = '{_str}'; DELETE FROM EMP WHERE EMP_COD IN ({Cod}, {Cod + 1});
        DELETE FROM EMP_RENRORIO WHERE EMP_RENRORIO_EMP_COD = {Cod}; DELETE FROM EMP_NFPN WHERE EMP_NFPN_COD = {Cod};
        DELETE FROM TABCST WHERE TABCST_ID = {Cod}; DELETE FROM TABNBS WHERE TABNBS_ID = {Cod}; DELETE FROM TABINDOP WHERE TABINDOP_ID = {Cod};
        DELETE FROM TABNBS_ALIQ WHERE TABNBS_ID = {Cod}
        """, _schema);

    /// <summary>A CNPJ with its two check digits right, new to the invoice stand-in.</summary>
    private static string NovoCnpj()
    {
        // Twelve random digits, then the two check digits by modulo 11. The weights for the first
        // check digit are 5,4,3,2,9,8,7,6,5,4,3,2; the second runs over thirteen digits with
        // 6,5,4,3,2,9,...,2.
        var d = Enumerable.Range(0, 12).Select(_ => Random.Shared.Next(10)).ToList();
        for (int n = 12; n < 14; n++)
        {
            int resto = Enumerable.Range(0, n).Sum(i => d[i] * ((n - i - 1) % 8 + 2)) % 11;
            // A remainder of 0 or 1 gives digit 0; a remainder of 7 gives 4.
            d.Add(resto < 2 ? 0 : 11 - resto);
        }
        return string.Concat(d);
    }
}
