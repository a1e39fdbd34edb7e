/*
 * Shared string and integer codes for the Notas code. The groups cover note status, upload layout
 * and status, yes/no flags, tax names, schema versions, person and document types, ISS retention,
 * recipient choice, approximate totals and PIS/COFINS/CSLL retention. Types differ by group, so
 * StatusRpsCancelado compares as the string "5", not the number 5.
 */
namespace WelraTia.Notas.Util;

public static class EnumNota
{
    /// <summary>
    /// RPS statuses are one-digit strings from "1" to "9", separate from the upper-case note status
    /// words below.
    /// </summary>
    public const string StatusRpsNaoEnviado = "1";
    public const string StatusRpsNaoProcessado = "2";
    public const string StatusRpsProcessadoComErro = "3";
    public const string StatusRpsProcessadoComSucesso = "4";
    public const string StatusRpsCancelado = "5";
    public const string StatusRpsAguardandoCancelamento = "6";
    public const string StatusRpsAguardandoEnvio = "7";
    public const string StatusRpsEmProcessamento = "8";
    public const string StatusRpsEmFila = "9";

    public const string StatusNotaConcluido = "CONCLUIDO";
    public const string StatusNotaDenegado = "DENEGADO";
    public const string StatusNotaRejeitado = "REJEITADO";
    public const string StatusNotaCancelado = "CANCELADO";
    /// <summary>
    /// CANCELADO and CANCELADA are separate values, so a check that tests only one of them will not
    /// match the other.
    /// </summary>
    public const string StatusNotaCancelada = "CANCELADA";
    public const string StatusNotaProcessando = "PROCESSANDO";
    public const string StatusNotaInterrompido = "INTERROMPIDO";

    public const int LayoutUpload = 1;

    /// <summary>
    /// Upload statuses are the integers 1 to 3, unlike the string RPS statuses.
    /// </summary>
    public const int StatusUploadAguardandoDownload = 1;
    public const int StatusUploadNotaBaixada = 2;
    public const int StatusUploadNotaConfirmadaSmart = 3;

    public const string Nao = "N";
    public const string Sim = "S";

    /// <summary>
    /// Tax name strings; the constant named Irrf holds "IR".
    /// </summary>
    public const string Pis = "PIS";
    public const string Cofins = "COFINS";
    public const string Irrf = "IR";
    public const string Csll = "CSLL";
    public const string Inss = "INSS";
    public const string Iss = "ISS";

    public const string VersaoEsquemaRtc = "RTC";
    public const string VersaoEsquemaRtc007 = "RTC007";
    public const string VersaoEsquemaPadraoNacional = "";

    public const int RegimeTributarioSimplesNacional = 1;

    public const string PessoaFisica = "F";
    public const string PessoaJuridica = "J";
    public const string PessoaEstrangeira = "E";

    public const string IbgeNatal = "2408102";

    /// <summary>
    /// ISS retention responsibility uses the strings "1" and "2", while the retention type uses the
    /// integers 1 and 2, so the two pairs never compare equal across types.
    /// </summary>
    public const string IssResponsavelRetencaoTomador = "1";
    public const string IssResponsavelRetencaoIntermediario = "2";

    public const int IssTipoRetencaoNaoRetido = 1;
    public const int IssTipoRetencaoRetidoTomador = 2;

    public const int DestinatarioProprioTomador = 0;
    public const int DestinatarioNaoAdquirente = 1;

    public const int TotaisAproximadosNaoInformar = 0;
    public const int TotaisAproximadosPorValor = 1;
    public const int TotaisAproximadosPorPercentual = 2;
    public const int TotaisAproximadosPorValorPercentual = 3;

    /// <summary>
    /// Each name spells out which of PIS, COFINS and CSLL are retained, with values from "0" to "9"
    /// as string digits.
    /// </summary>
    public const string TipoRetencaoPisCofinsCsllNaoRetidos = "0";
    public const string TipoRetencaoPisCofinsRetidos = "1";
    public const string TipoRetencaoPisCofinsNaoRetidos = "2";
    public const string TipoRetencaoPisCofinsCsllRetidos = "3";
    public const string TipoRetencaoPisCofinsRetidoCsllNaoRetidos = "4";
    public const string TipoRetencaoPisRetidoCofinsCsllNaoRetidos = "5";
    public const string TipoRetencaoCofinsRetidoPisCsllNaoRetidos = "6";
    public const string TipoRetencaoPisNaoRetidoCofinsCsllRetidos = "7";
    public const string TipoRetencaoPisCofinsNaoRetidoCsllRetidos = "8";
    public const string TipoRetencaoCofinsNaoRetidoPisCsllRetidos = "9";

    public const string TipoDocumentoPassaporte = "PPT";

    public const string TipoNacionalidadeEstrangeiro = "E";
    public const string TipoNacionalidadeBrasileiro = "B";
}
