/*
 * Reads one company's configuration value as text, given a valor_default argument.
 */
namespace WelraTia.Notas.Repository.Interface;

public interface IEmpCfgRepository
{
    Task<string> GetValor(string configuracao, int empresa, string valor_default);
}
