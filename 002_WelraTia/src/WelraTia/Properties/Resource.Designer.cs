namespace WelraTia {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WelraTia.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   as pesquisas de recursos que usam esta classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A aplicação está iniciando....
        /// </summary>
        public static string ApplicationIsStarting {
            get {
                return ResourceManager.GetString("ApplicationIsStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Aplicação iniciada com sucesso....
        /// </summary>
        public static string ApplicationStartedSuccessfully {
            get {
                return ResourceManager.GetString("ApplicationStartedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento do arquivo de baixa. Detalhes do erro: .
        /// </summary>
        public static string ArquivoBaixaBadRequest {
            get {
                return ResourceManager.GetString("ArquivoBaixaBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento do arquivo de remessa entrada. Detalhes do erro: .
        /// </summary>
        public static string ArquivoRemessaBadRequest {
            get {
                return ResourceManager.GetString("ArquivoRemessaBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento do arquivo de retorno Smart. Detalhes do erro: .
        /// </summary>
        public static string ArquivoRetornoBadRequest {
            get {
                return ResourceManager.GetString("ArquivoRetornoBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Atividade não existe na API de Notas fiscais.
        /// </summary>
        public static string AtividadeNotFound {
            get {
                return ResourceManager.GetString("AtividadeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {
        ///  &quot;mensagem&quot;: &quot;A requisição não pôde ser efetuada.&quot;,
        ///  &quot;detalhes&quot;: {
        ///    &quot;RowKey&quot;: [
        ///      &quot;O campo RowKey está vazio&quot;
        ///    ]
        ///  }
        ///}.
        /// </summary>
        public static string BoletoConsultaBadRequest {
            get {
                return ResourceManager.GetString("BoletoConsultaBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações de descarte do boleta. Detalhes do erro: .
        /// </summary>
        public static string BoletoDescarteBadRequest {
            get {
                return ResourceManager.GetString("BoletoDescarteBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações de remetente e destinatário. Detalhes do erro: .
        /// </summary>
        public static string BoletoEnvioEmailBadRequest {
            get {
                return ResourceManager.GetString("BoletoEnvioEmailBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tempo limite atingido ao tentar efetuar o envio do boleto por e-mail. Por favor, tente novamente mais tarde.
        /// </summary>
        public static string BoletoEnvioEmailTimeout {
            get {
                return ResourceManager.GetString("BoletoEnvioEmailTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações de impressão. Detalhes do erro: .
        /// </summary>
        public static string BoletoImpressaoBadRequest {
            get {
                return ResourceManager.GetString("BoletoImpressaoBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Tempo limite atingido ao tentar efetuar a impressão do boleto. Por favor, tente novamente mais tarde.
        /// </summary>
        public static string BoletoImpressaoTimeout {
            get {
                return ResourceManager.GetString("BoletoImpressaoTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Todas as impressões falharam. Verifique a configuração das impressoras.
        /// </summary>
        public static string BoletoImpressaoTodosFalharam {
            get {
                return ResourceManager.GetString("BoletoImpressaoTodosFalharam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {
        ///  &quot;mensagem&quot;: &quot;A requisição não pôde ser efetuada.&quot;,
        ///  &quot;Boletos&quot;: [
        ///    {}
        ///  ]
        ///}.
        /// </summary>
        public static string BoletoLoteBadRequest {
            get {
                return ResourceManager.GetString("BoletoLoteBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {
        ///  &quot;mensagem&quot;: &quot;A requisição não pôde ser efetuada.&quot;,
        ///  &quot;detalhes&quot;: {
        ///    &quot;Cedente.CpfCnpj&quot;: &quot;O CPF/CNPJ está inválido!&quot;,
        ///    &quot;Cedente.Nome&quot;: &quot;O campo Nome do Cedente não atende o requisito mínimo de 4 e máximo de 60 caracteres.&quot;,
        ///    &quot;Cedente.Endereco.LocalidadeIBGE&quot;: &quot;O campo LocalidadeIBGE está em branco!&quot;,
        ///    &quot;Cedente.Endereco.Cidade&quot;: &quot;O campo Cidade está em branco!&quot;,
        ///    &quot;Cedente.Endereco.EstadoAbreviado&quot;: &quot;A Unidade Federativa de Onde a Operação ou Boleto Está Sendo Recebida esta Preen [resto da cadeia de caracteres truncada].
        /// </summary>
        public static string CadastroCedenteBadRequest {
            get {
                return ResourceManager.GetString("CadastroCedenteBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações das contas. Detalhes do erro: .
        /// </summary>
        public static string CadastroContaBadRequest {
            get {
                return ResourceManager.GetString("CadastroContaBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações das contas de pagamento. Detalhes do erro: .
        /// </summary>
        public static string CadastroContaPagamentoBadRequest {
            get {
                return ResourceManager.GetString("CadastroContaPagamentoBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações dos convênios. Detalhes do erro: .
        /// </summary>
        public static string CadastroConvenioBadRequest {
            get {
                return ResourceManager.GetString("CadastroConvenioBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a {
        ///  &quot;mensagem&quot;: &quot;A requisição não pôde ser efetuada.&quot;,
        ///  &quot;detalhes&quot;: {
        ///    &quot;Pagador.CpfCnpj&quot;: &quot;O CPF/CNPJ está inválido!&quot;,
        ///    &quot;Pagador.Nome&quot;: &quot;O campo Nome do Pagador não atende o requisito mínimo de 1 e máximo de 60 caracteres.&quot;,
        ///    &quot;Pagador.Endereco&quot;: &quot;O campo Endereço do Pagador não atende o requisito mínimo de 3 e máximo de 90 caracteres.&quot;,
        ///    &quot;Pagador.Endereco.UF&quot;: &quot;A Unidade Federativa de Onde a Operação ou Boleto Está Sendo Recebida esta Preenchid [resto da cadeia de caracteres truncada].
        /// </summary>
        public static string CadastroPagadorBadRequest {
            get {
                return ResourceManager.GetString("CadastroPagadorBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O campo CodigoBarra está vazio!.
        /// </summary>
        public static string CodigoBarraVazio {
            get {
                return ResourceManager.GetString("CodigoBarraVazio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O código da operação é obrigatório.
        /// </summary>
        public static string CodigoOperacaoNotSpecified {
            get {
                return ResourceManager.GetString("CodigoOperacaoNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível obter a cadeia de conexão para {0}.
        /// </summary>
        public static string ConnectionStringNotFound {
            get {
                return ResourceManager.GetString("ConnectionStringNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível obter a mensagem em {0}.
        /// </summary>
        public static string CouldNotExtractMessage {
            get {
                return ResourceManager.GetString("CouldNotExtractMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível gravar essa informação de log no banco de dados..
        /// </summary>
        public static string CouldNotInsertLogInfoInDatabase {
            get {
                return ResourceManager.GetString("CouldNotInsertLogInfoInDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Erro crítico durante a inicialização: .
        /// </summary>
        public static string CriticalInitializationError {
            get {
                return ResourceManager.GetString("CriticalInitializationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O campo CST está vazio!.
        /// </summary>
        public static string CstNotSpecified {
            get {
                return ResourceManager.GetString("CstNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O campo CST-CCT está vazio!.
        /// </summary>
        public static string CctNotSpecified {
            get {
                return ResourceManager.GetString("CctNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Dados não informados na requisição..
        /// </summary>
        public static string DadosNaoInformados {
            get {
                return ResourceManager.GetString("DadosNaoInformados", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O elemento {0} não foi encontrado no JSON recebido.
        /// </summary>
        public static string ElementNotFoundInJsonReceived {
            get {
                return ResourceManager.GetString("ElementNotFoundInJsonReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações de e-mail. Detalhes do erro: .
        /// </summary>
        public static string EmailConfigBadRequest {
            get {
                return ResourceManager.GetString("EmailConfigBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Empresa não cadastrada na WebService Smart.
        /// </summary>
        public static string EmpresaNaoCadastradaSmart {
            get {
                return ResourceManager.GetString("EmpresaNaoCadastradaSmart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Todos os envios de e-mail falharam. Verifique a configuração do servidor de e-mails.
        /// </summary>
        public static string EnvioEmailTodosFalharam {
            get {
                return ResourceManager.GetString("EnvioEmailTodosFalharam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O ambiente é obrigatório.
        /// </summary>
        public static string EnvironmentNotSpecified {
            get {
                return ResourceManager.GetString("EnvironmentNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a obtenção dos dados do banco..
        /// </summary>
        public static string ErroAoObterBanco {
            get {
                return ResourceManager.GetString("ErroAoObterBanco", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a obtenção dos dados de configuração da conta..
        /// </summary>
        public static string ErroAoObterDadosConta {
            get {
                return ResourceManager.GetString("ErroAoObterDadosConta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a atualização do IPG..
        /// </summary>
        public static string ErroAtualizarIpg {
            get {
                return ResourceManager.GetString("ErroAtualizarIpg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a obtenção dos dados para o pagamento..
        /// </summary>
        public static string ErroBuscarDadosPagamento {
            get {
                return ResourceManager.GetString("ErroBuscarDadosPagamento", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a obtenção dos dados do banco emissor..
        /// </summary>
        public static string ErroObterBancoEmissor {
            get {
                return ResourceManager.GetString("ErroObterBancoEmissor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Ocorreu uma falha durante a gravação o registro do log de requisição do usuário: .
        /// </summary>
        public static string ErrorSavingRequestLog {
            get {
                return ResourceManager.GetString("ErrorSavingRequestLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O valor &apos;{0}&apos; do campo Environment do JSON recebido não é válido..
        /// </summary>
        public static string InvalidEnvironment {
            get {
                return ResourceManager.GetString("InvalidEnvironment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a XML não disponível para download.
        /// </summary>
        public static string InvoiceNaoDisponivelParaDownload {
            get {
                return ResourceManager.GetString("InvoiceNaoDisponivelParaDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a XML não disponível para download para o protocolo informado.
        /// </summary>
        public static string InvoiceNaoDisponivelParaDownloadByProtocolo {
            get {
                return ResourceManager.GetString("InvoiceNaoDisponivelParaDownloadByProtocolo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Chave de acesso não informada.
        /// </summary>
        public static string InvoiceNaoInformada {
            get {
                return ResourceManager.GetString("InvoiceNaoInformada", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Documento fiscal não encontrado.
        /// </summary>
        public static string InvoiceNotFound {
            get {
                return ResourceManager.GetString("InvoiceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Documento fiscal não encontrado pelo id informado.
        /// </summary>
        public static string InvoiceNotFoundById {
            get {
                return ResourceManager.GetString("InvoiceNotFoundById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Documento fiscal não encontrado pelo protocolo informado.
        /// </summary>
        public static string InvoiceNotFoundByProtocol {
            get {
                return ResourceManager.GetString("InvoiceNotFoundByProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a RPS não informado.
        /// </summary>
        public static string InvoiceSemRps {
            get {
                return ResourceManager.GetString("InvoiceSemRps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a O campo NBS está vazio!.
        /// </summary>
        public static string NbsNotSpecified {
            get {
                return ResourceManager.GetString("NbsNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Falha na obtenção da nota cadastrada na unidade..
        /// </summary>
        public static string NotaFailed {
            get {
                return ResourceManager.GetString("NotaFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Falha ao tentar executar o pagamento..
        /// </summary>
        public static string PaymentFailed {
            get {
                return ResourceManager.GetString("PaymentFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pagamento inexistente no IPG..
        /// </summary>
        public static string PaymentNotFoundInIpg {
            get {
                return ResourceManager.GetString("PaymentNotFoundInIpg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Pagamento inexistente no IPG para o Unique ID.
        /// </summary>
        public static string PaymentNotFoundInIpgWithUniqueId {
            get {
                return ResourceManager.GetString("PaymentNotFoundInIpgWithUniqueId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a PDF não disponível para download.
        /// </summary>
        public static string PdfNaoDisponivel {
            get {
                return ResourceManager.GetString("PdfNaoDisponivel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a A requisição não pôde ser efetuada. Verifique o formato, conteúdo, e preenchimento das informações de personalização. Detalhes do erro: .
        /// </summary>
        public static string PersonalizacaoBoletoBadRequest {
            get {
                return ResourceManager.GetString("PersonalizacaoBoletoBadRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Falha ao gerar remessa de pagamento..
        /// </summary>
        public static string RemittanceGenerationFailed {
            get {
                return ResourceManager.GetString("RemittanceGenerationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Erro de cliente REST: .
        /// </summary>
        public static string RestClientError {
            get {
                return ResourceManager.GetString("RestClientError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Cabeçalho inesperado na requisição: .
        /// </summary>
        public static string UnexpectedRequestHeader {
            get {
                return ResourceManager.GetString("UnexpectedRequestHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Não foi possível concluir a ação solicitada: a unidade selecionada ({0})não está com cadastro ainda na Galronix. Se o erro persistir, entre contato com o suporte..
        /// </summary>
        public static string UnidadeSemIdCadastradoGalronix {
            get {
                return ResourceManager.GetString("UnidadeSemIdCadastradoGalronix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Consulta uma cadeia de caracteres localizada semelhante a Upload não disponível.
        /// </summary>
        public static string UploadNaoDisponivel {
            get {
                return ResourceManager.GetString("UploadNaoDisponivel", resourceCulture);
            }
        }
    }
}
