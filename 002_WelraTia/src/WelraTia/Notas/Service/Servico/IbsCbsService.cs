/*
 * Fills the Ibscbs block of a service from the company's EmpRenrorio settings, the activity codes
 * and the taker. MontaIbsCbs checks the flags and required codes, builds the block and prunes its
 * optional parts. It then derives reduced rates with MontaResumo and passes them to
 * MontaIbsCbsValores, which computes the base and tax values on the same Valores object. Flags are
 * compared with the exact strings "S" or "N", so any other value, null included, takes the
 * opposite branch.
 */
using System.Net;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Interface.Servico;
using WelraTia.Notas.Util;

namespace WelraTia.Notas.Service.Servico
{
    using Servico = WelraTia.Notas.Model.Servico;
    using Tomador = WelraTia.Notas.Model.Tomador;
    public class IbsCbsService : IIbsCbsService
    {
        private IEmpNfPnRepository empNfPnRepo;
        private IEmpRenrorioRepository empRenrorioRepo;

        public IbsCbsService(IEmpNfPnRepository empNfPnRepo, IEmpRenrorioRepository empRenrorioRepo)
        {
            this.empNfPnRepo = empNfPnRepo;
            this.empRenrorioRepo = empRenrorioRepo;
        }

        public async Task MontaIbsCbs(DtoNotas dtoNotas, Servico servico, Tomador tomador, Atividade atividade)
        {
            // Only an exact "N" skips the block; null or any other value carries on. On this early
            // return the service's Ibscbs is left as it was.
            if (dtoNotas.EmpRenrorio.EmpRenrorioEnvIbsCbs == "N")
            {
                return;
            }

            // When CCT sending is on, a CCT is required; otherwise it is cleared, so neither
            // Tributacao nor Regular carries it.
            if (dtoNotas.EmpRenrorio.EmpRenrorioEnviarCct == "S")
            {
                if (string.IsNullOrEmpty(atividade.CodigoCct))
                {
                    throw new GalronixNotaException(HttpStatusCode.BadRequest, null,
                        Resource.CctNotSpecified);
                }
            }
            else
            {
                atividade.CodigoCct = null;
            }

            if (string.IsNullOrEmpty(atividade.CodigoCst))
            {
                throw new GalronixNotaException(HttpStatusCode.BadRequest, null,
                    Resource.CstNotSpecified);
            }

            // The operation code is looked up per company and is required. Each failed check in
            // this method throws a BadRequest GalronixNotaException before anything is assigned to
            // servico.
            var codigoOperacao = await this.empNfPnRepo.GetCodigoOperacao(dtoNotas.Emp.EmpCod);
            if (string.IsNullOrEmpty(codigoOperacao))
            {
                throw new GalronixNotaException(HttpStatusCode.BadRequest, null,
                    Resource.CodigoOperacaoNotSpecified);
            }

            // Tributacao and its Regular copy get the same CST and CCT. OperacaoPessoal is 1 only
            // for a taker of type "F", and IndicadorOperacao is true only for "S".
            servico.Ibscbs = new Ibscbs
            {
                Valores = new Valores
                {
                    Tributacao = new Tributacao()
                    {
                        Cst = atividade.CodigoCst,
                        Cct = atividade.CodigoCct,
                        Regular = new Regular
                        {
                            Cst = atividade.CodigoCst,
                            Cct = atividade.CodigoCct
                        }
                    }
                },
                OperacaoPessoal = tomador.TipoPessoa == "F" ? 1 : 0,
                CodigoOperacao = codigoOperacao,
                MunicipioIncidenciaIbsCbs = dtoNotas.Cde.CdeIbge?.ToString(),
                TipoOperacao = tomador.TipoOperacao,
                TipoEnteGovernamental = tomador.TipoEnteGovernamental,
                Destinatario = tomador.Destinatario,
                IndicadorOperacao = tomador.IndicadorOperacao == "S",
            };

            // Regular and Destinatario are built first and then removed, but only on an exact "N".
            if (dtoNotas.EmpRenrorio.EmpRenrorioEnviarRegular == "N")
            {
                servico.Ibscbs.Valores.Tributacao.Regular = null;
            }
            if (dtoNotas.EmpRenrorio.EmpRenrorioEnviarDest == "N")
            {
                servico.Ibscbs.Destinatario = null;
            }

            // The summary is always computed because its effective rates feed the value
            // calculation, but it is attached to the output only when the flag is "S".
            var resumo = MontaResumo(dtoNotas, atividade);
            if (dtoNotas.EmpRenrorio.EmpRenrorioNtEnviaResumo == "S")
            {
                servico.Ibscbs.Valores.Resumo = resumo;
            }
            // MontaIbsCbsValores fills and returns the same Valores instance, so the Resumo
            // assigned above survives this reassignment.
            servico.Ibscbs.Valores = await MontaIbsCbsValores(dtoNotas, servico, resumo);
        }

        private static Resumo? MontaResumo(DtoNotas dtoNotas, Atividade atividade)
        {
            // Returns null when no reduction percentage is set. Otherwise each tax gets a summary
            // only if its own percentage exists.
            if (!atividade.PercentualReducaoMunicipal.HasValue && !atividade.PercentualReducaoEstadual.HasValue && !atividade.PercentualReducaoFederal.HasValue)
            {
                return null;
            }

            return new Resumo()
            {
                IbsMunicipal = MontaResumoImposto(dtoNotas.EmpRenrorio.EmpRenrorioIbsMun, atividade.PercentualReducaoMunicipal),
                IbsEstadual = MontaResumoImposto(dtoNotas.EmpRenrorio.EmpRenrorioIbsEst, atividade.PercentualReducaoEstadual),
                CbsFederal = MontaResumoImposto(dtoNotas.EmpRenrorio.EmpRenrorioCbs, atividade.PercentualReducaoFederal),
            };
        }

        private static ResumoImposto? MontaResumoImposto(decimal? aliquota, decimal? percentualReducao)
        {
            var cem = 100;
            if (!percentualReducao.HasValue)
            {
                return null;
            }
            var retorno = new ResumoImposto()
            {
                PercentualReducao = percentualReducao
            };
            // The effective rate is the configured rate minus the reduction share: rate 10 with
            // reduction 40 gives 10 - 10*40/100 = 6. A null rate gives a null effective rate, but
            // the percentage is still recorded.
            retorno.AliquotaEfetiva = aliquota - (aliquota * percentualReducao / cem);
            return retorno;
        }

        private async Task<Valores> MontaIbsCbsValores(DtoNotas dtoNotas, Servico servico, Resumo? resumo)
        {
            var cem = 100;
            if (dtoNotas.EmpRenrorio.EmpRenrorioEnvIbsCbs == "N")
            {
                return null!;
            }
            // Values are computed only for a positive base. Otherwise the block keeps what it had,
            // although the fixed override below can still apply.
            if (servico.Valor.BaseCalculo > 0)
            {
                servico.Ibscbs.Valores.BaseCalculo = servico.Valor.BaseCalculo;
                // With the flag at "S", the base is reduced by its ISS-rate share; a missing ISS
                // counts as rate 0.
                if (dtoNotas.EmpRenrorio.EmpRenrorioNtIbsRedIss == "S")
                {
                    var valorReduzido = servico.Ibscbs.Valores.BaseCalculo * ((servico.Iss?.Aliquota ?? 0) / cem);
                    servico.Ibscbs.Valores.BaseCalculo -= valorReduzido;
                }
                // The rate field keeps the configured rate, while the value uses the summary's
                // effective rate when one exists. With base 950, configured rate 2 and reduction
                // 50, the rate field is 2 and the value is 950*(1/100) = 9.5. A null or
                // non-positive rate leaves the value unset.
                servico.Ibscbs.Valores.AliquotaIbsMunicipal = dtoNotas.EmpRenrorio.EmpRenrorioIbsMun;
                var aliquotaIbsMunicipal = resumo?.IbsMunicipal?.AliquotaEfetiva ?? dtoNotas.EmpRenrorio.EmpRenrorioIbsMun;
                if (aliquotaIbsMunicipal > 0)
                {
                    servico.Ibscbs.Valores.ValorIbsMunicipal = servico.Ibscbs.Valores.BaseCalculo * (aliquotaIbsMunicipal / cem);
                }

                // The same pattern applies to the state IBS and the federal CBS.
                servico.Ibscbs.Valores.AliquotaIbsEstadual = dtoNotas.EmpRenrorio.EmpRenrorioIbsEst;
                var aliquotaIbsEstadual = resumo?.IbsEstadual?.AliquotaEfetiva ?? dtoNotas.EmpRenrorio.EmpRenrorioIbsEst;
                if (aliquotaIbsEstadual > 0)
                {
                    servico.Ibscbs.Valores.ValorIbsEstadual = servico.Ibscbs.Valores.BaseCalculo * (aliquotaIbsEstadual / cem);
                }

                servico.Ibscbs.Valores.AliquotaCbs = dtoNotas.EmpRenrorio.EmpRenrorioCbs;
                var aliquotaCbs = resumo?.CbsFederal?.AliquotaEfetiva ?? dtoNotas.EmpRenrorio.EmpRenrorioCbs;
                if (aliquotaCbs > 0)
                {
                    servico.Ibscbs.Valores.ValorCbs = servico.Ibscbs.Valores.BaseCalculo * (aliquotaCbs / cem);
                }
            }
            var codigoIbge = dtoNotas.Cde.CdeIbge?.ToString();
            var isEmpresaPadraoNacional = await this.empRenrorioRepo.IsEmpresaPadraoNacional(dtoNotas.Emp.EmpCod);
            // Unless the company is flagged as national-standard, a city code equal to
            // EnumNota.IbgeNatal overwrites all three rates and values with fixed constants. This
            // discards everything computed above.
            if (!isEmpresaPadraoNacional && EnumNota.IbgeNatal.Equals(codigoIbge))
            {
                servico.Ibscbs.Valores.AliquotaIbsMunicipal = 5;
                servico.Ibscbs.Valores.AliquotaIbsEstadual = 5;
                servico.Ibscbs.Valores.AliquotaCbs = 5;
                servico.Ibscbs.Valores.ValorIbsEstadual = 0.01m;
                servico.Ibscbs.Valores.ValorIbsMunicipal = 0.01m;
                servico.Ibscbs.Valores.ValorCbs = 0.01m;
            }

            return servico.Ibscbs.Valores;
        }
    }
}
