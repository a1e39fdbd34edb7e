/*
 * When the tomador has a foreign code, attaches an InfExterior to servico. It is filled with the
 * fixed constants below and the invoice's NflValor as ValorServicos. A null or empty code returns
 * without touching servico, so any InfExterior already set stays as it was. Nothing is read from
 * dtoNotas except the invoice value, so every foreign-service invoice gets the same mode, link,
 * currency, incentive and MDIC values.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Model;
using WelraTia.Notas.Service.Interface.Servico;

namespace WelraTia.Notas.Service.Servico
{
    using Servico = WelraTia.Notas.Model.Servico;
    using Tomador = WelraTia.Notas.Model.Tomador;
    public class InformacaoExteriorService : IInformacaoExteriorService
    {
        private const int ModoPrestacaoConsumoNoBrasil = 2;

        private const int VinculoPrestacaoSemVinculo = 0;

        private const string TipoMoedaReal = "790";

        private const string TipoFomentoPrestadorNenhum = "01";

        private const string TipoFomentoTomadorNenhum = "01";

        private const int TipoMovimentacaoBensNao = 1;

        private const int TipoMdicNaoEnviar = 0;

        public void GetInfExterior(DtoNotas dtoNotas, Tomador tomador, Servico servico)
        {
            if (string.IsNullOrEmpty(tomador.CodigoEstrangeiro))
            {
                return;
            }

            var infExterior = new InfExterior
            {
                ModoPrestacao = ModoPrestacaoConsumoNoBrasil,
                VinculoPrestacao = VinculoPrestacaoSemVinculo,
                TipoMoeda = TipoMoedaReal,
                ValorServicos = dtoNotas.Nfl.NflValor,
                TipoFomentoPrestador = TipoFomentoPrestadorNenhum,
                TipoFomentoTomador = TipoFomentoTomadorNenhum,
                TipoMovimentacaoBens = TipoMovimentacaoBensNao,
                TipoMdic = TipoMdicNaoEnviar
            };

            servico.InfExterior = infExterior;
        }
    }
}
