using APIUtils.Setup;
using WelraTia.Setup;

namespace WelraTia
{
  /// <summary>
  /// Classe principal do programa que configura e executa a Web API de integração com a Galronix.
  /// Responsável pela inicialização da aplicação e definição dos parâmetros de configuração.
  /// </summary>
  public class Program
  {
    /// <summary>
    /// Método principal assíncrono que inicializa a Web API.
    /// Configura os parâmetros necessários como nome da API, versão, descrição
    /// e configurações de autenticação.
    /// </summary>
    private static async Task Main(string[] args)
    {
      // The name, version and description go unchanged to ApplicationSetup. The description lists
      // the integrations, so keep it in step with them.
      string apiName = "WelraTia";
      string apiVersion = "v1";
      string apiDescription = @"Web API dedicada a unificar a integração com diversas APIs da Galronix. Atualmente, está implementada a integração com API de boletos PlugBoleto, API de pagamentos da Galronix e API de notas da Galronix (PlugNotas).";

      // "/api/" is the only segment listed in AuthEndpointSegments.
      ApplicationSetupOptions setupOptions = new ApplicationSetupOptions
      {
        UseAuthToken = true,
        AuthEndpointSegments = new List<string> { "/api/" }
      };

      await new ApplicationSetup(args, apiName, apiVersion, apiDescription, setupOptions)
          .ConfigureAndBuildApplication()
          .RunAsync();
    }
  }
}
