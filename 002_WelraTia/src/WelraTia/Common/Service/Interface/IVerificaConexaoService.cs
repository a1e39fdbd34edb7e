/*
 * Contract behind the test endpoints: a true/false database check and a version string.
 */
namespace WelraTia.Common.Service.Interface;

public interface IVerificaConexaoService
{
    Task<bool> TesteConexaoBanco();
    string GetVersao();
}
