/*
 * Fixed upper-case category labels for log entries, one per area.
 */
namespace WelraTia.Common.Logging;

public static class LogEntryTypes
{
    public const string Teste = "TESTE";
    public const string Boletos = "BOLETOS";
    public const string Pagamentos = "PAGAMENTOS";
    public const string Notas = "NOTAS";
}
