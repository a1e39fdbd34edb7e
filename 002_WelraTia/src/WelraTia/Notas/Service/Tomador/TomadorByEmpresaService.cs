/*
 * Builds a Tomador for the note identified by serie and numero, taking it from either a Psv record
 * or an Emp record. GetTomador loads the Nfl, then asks the Mte repository for tomador data linked
 * to that note. When the result carries a non-empty MteNumCpf, GetTomadorByPsv looks up the Psv by
 * that CPF; otherwise GetTomadorByEmp uses the note's NflEmpCod. Both builders trim each string
 * they copy, and they fill city and country fields only when the related Cde and Pai records are
 * found. GetCodigoEstrangeiroPaciente supplies CodigoEstrangeiro on the Psv path.
 */
using System;
using System.Threading.Tasks;
using Model = WelraTia.Notas.Model;
using DbModel = WelraTia.Notas.DatabaseContext.Model;
using DbModelDTO = WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Tomador.Interface;
using WelraTia.Notas.Exceptions;

namespace WelraTia.Notas.Service.Tomador
{
    public class TomadorByEmpresaService : ITomadorByEmpresaService
    {
        private readonly IMteRepository mteRepo;
        private readonly INflRepository nflRepo;
        private readonly IEmpRepository empRepo;
        private readonly ICdeRepository cdeRepo;
        private readonly IPaiRepository paiRepo;
        private readonly IPsvRepository psvRepo;

        /// <summary>
        /// The repositories are injected and kept read-only, and the class holds no other state, so
        /// each call works only from what the repositories return.
        /// </summary>
        public TomadorByEmpresaService(IMteRepository mteRepo, INflRepository nflRepo, IEmpRepository empRepo, ICdeRepository cdeRepo, IPaiRepository paiRepo, IPsvRepository psvRepo)
        {
            this.mteRepo = mteRepo;
            this.nflRepo = nflRepo;
            this.empRepo = empRepo;
            this.cdeRepo = cdeRepo;
            this.paiRepo = paiRepo;
            this.psvRepo = psvRepo;
        }

        public async Task<Model::Tomador> GetTomador(string serie, int numero)
        {
            // The Nfl is loaded first because its series and number drive the Mte lookup, and its
            // NflEmpCod drives the fallback.
            var nfl = await nflRepo.GetByKey(serie, numero);

            DbModelDTO::DtoMteTomador dtoMte;

            // The Psv path is taken only when the Mte lookup returns a result whose MteNumCpf is
            // non-empty. A null result, a null Mte or an empty CPF all fall through to the Emp
            // path.
            if ((dtoMte = await mteRepo.GetForTomadorByNfl(nfl.NflSerie, nfl.NflNum)) != null)
                if (!String.IsNullOrEmpty(dtoMte?.Mte?.MteNumCpf))
                    return await GetTomadorByPsv(dtoMte);

            return await GetTomadorByEmp(nfl.NflEmpCod);
        }

        /// <summary>
        /// Loads the Emp DTO, resolves Cde from EmpCdeCod, then resolves Pai from the Cde's trimmed
        /// CdePaiSigla. A null EmpCdeCod or a missing Cde skips both lookups, and the city and
        /// country fields then stay unset.
        /// </summary>
        private async Task<Model::Tomador> GetTomadorByEmp(int empresa)
        {
            var dtoEmpTomador = await empRepo.GetByKey(empresa);

            DbModel::Cde? cde = null;
            DbModel::Pai? pai = null;

            if (dtoEmpTomador.Emp.EmpCdeCod != null) {
                cde = await cdeRepo.GetByKey(dtoEmpTomador.Emp.EmpCdeCod.Value);

                if (cde != null)
                    pai = await paiRepo.GetByKey(cde.CdePaiSigla?.Trim());
            }   

            // RazaoSocial prefers EmpRazSocExtendida when it is non-empty and falls back to
            // EmpRazSoc. TipoPessoa defaults to "J" when EmpFisJur is null. The three government
            // fields are copied from EmpNfpn only when EmpNfpnEntGov is exactly "S"; any other
            // value, or a missing EmpNfpn, leaves them null.
            var tomador = new Model::Tomador {
                CpfCnpj = dtoEmpTomador.Emp.EmpCgc?.Trim(),
                RazaoSocial = (!String.IsNullOrEmpty(dtoEmpTomador.Emp.EmpRazSocExtendida) ? dtoEmpTomador.Emp.EmpRazSocExtendida : dtoEmpTomador.Emp.EmpRazSoc)?.Trim(),
                NomeFantasia = dtoEmpTomador.Emp.EmpNomeFantasia?.Trim(),
                InscricaoMunicipal = dtoEmpTomador.Emp.EmpInscMun?.Trim(),
                InscricaoEstadual = dtoEmpTomador.Emp.EmpInscEst?.Trim(),
                Telefone = new Model::Telefone(dtoEmpTomador.Emp.EmpFone?.Trim()), 
                Email = dtoEmpTomador.Emp.EmpEmail?.Trim(),
                Endereco = new Model::Endereco
                {
                    // The trimmed EmpEndComp is appended right after the trimmed EmpEnd when it is
                    // non-empty. Bairro is filled from EmpComp, not from EmpEndComp.
                    Logradouro = dtoEmpTomador.Emp.EmpEnd?.Trim() + (!String.IsNullOrEmpty(dtoEmpTomador.Emp.EmpEndComp) ? dtoEmpTomador.Emp.EmpEndComp?.Trim() : ""),
                    Numero = dtoEmpTomador.Emp.EmpEndNum?.Trim(),
                    Bairro = dtoEmpTomador.Emp.EmpComp?.Trim(),
                    Cep = dtoEmpTomador.Emp.EmpCep?.Trim()
                },
                TipoEnteGovernamental = dtoEmpTomador.EmpNfpn?.EmpNfpnEntGov == "S" ? dtoEmpTomador.EmpNfpn.EmpNfpnTipoEntGov : null,
                TipoOperacao = dtoEmpTomador.EmpNfpn?.EmpNfpnEntGov == "S" ? dtoEmpTomador.EmpNfpn.EmpNfpnTipoOperacao : null,
                TipoPessoa = dtoEmpTomador.Emp.EmpFisJur?.Trim() ?? "J",
                IndicadorOperacao = dtoEmpTomador.EmpNfpn?.EmpNfpnEntGov == "S" ? dtoEmpTomador.EmpNfpn.EmpNfpnIndOperacao : null
            };

            // City code, city name and state come only from a found Cde. Without one, Endereco
            // keeps only street, number, district and CEP.
            if(cde != null)
            {
                tomador.Endereco.CodigoCidade = cde.CdeIbge.ToString();
                tomador.Endereco.DescricaoCidade = cde.CdeNome?.Trim();
                tomador.Endereco.Estado = cde.CdeUfeSigla?.Trim();
            }

            if (pai != null)
            {
                tomador.Endereco.CodigoPais = pai.PaiCodigoBcc?.Trim();
                tomador.Endereco.DescricaoPais = pai.PaiNome?.Trim();
            }

            return tomador;
        }
        /// <summary>
        /// Builds a Tomador with TipoPessoa "F" from the Psv found by the Mte record's CPF, using
        /// PsvNome for both RazaoSocial and NomeFantasia. City data comes from the Cde carried in
        /// the Mte DTO, not from the Psv.
        /// </summary>
        private async Task<Model::Tomador> GetTomadorByPsv(DbModelDTO::DtoMteTomador dtoMte)
        {
            var geraPais = true;
            var prestador = await psvRepo.GetByCpf(dtoMte.Mte.MteNumCpf);
            var tomador = new Model::Tomador
            {
                CpfCnpj = prestador.PsvCpf?.Trim(),
                NomeFantasia = prestador.PsvNome?.Trim(),
                RazaoSocial = prestador.PsvNome?.Trim(),
                Endereco = new Model::Endereco
                {
                    Logradouro = prestador.PsvEnd?.Trim(),
                    Numero = prestador.PsvEndNum?.Trim(),
                    Bairro = prestador.PsvComp?.Trim(),
                    Cep = prestador.PsvCep?.Trim()
                },
                Telefone = new Model::Telefone(prestador.PsvFone1?.Trim()), 
                Email = prestador.PsvEmail?.Trim(),
                TipoPessoa = "F",
            };

            tomador.CodigoEstrangeiro = GetCodigoEstrangeiroPaciente(prestador);

            // A non-empty passport number makes PsvPais the country code and clears geraPais. The
            // Pai in the Mte DTO is then ignored, so DescricaoPais stays unset on this path.
            if (!String.IsNullOrEmpty(prestador.PsvNumPassaporte))
            {
                geraPais = false;
                tomador.Endereco.CodigoPais = prestador.PsvPais?.Trim();
            }

            if (dtoMte.Cde != null)
            {
                tomador.Endereco.CodigoCidade = dtoMte.Cde.CdeIbge.ToString();
                tomador.Endereco.DescricaoCidade = dtoMte.Cde.CdeNome?.Trim();
                tomador.Endereco.Estado = dtoMte.Cde.CdeUfeSigla?.Trim();
            }

            if (geraPais)
                if (dtoMte.Pai != null)
                {
                    tomador.Endereco.CodigoPais = dtoMte.Pai.PaiCodigoBcc?.Trim();
                    tomador.Endereco.DescricaoPais = dtoMte.Pai.PaiNome?.Trim();

                }

            return tomador;
        }

        /// <summary>
        /// Returns the trimmed passport number only when PsvIndBrasileiro is "N" or
        /// PsvTipoNacionalidade is "E". Nulls default to "S" and "B", so a record with both flags
        /// null returns empty. Example: PsvIndBrasileiro null, PsvTipoNacionalidade "E" and
        /// passport " AB1 " give "AB1". The same flags with a blank passport give an empty string.
        /// </summary>
        private static string GetCodigoEstrangeiroPaciente(DbModel::Psv prestador)
        {
            var dadosEstrangeiroInformado = (prestador.PsvIndBrasileiro ?? "S") == "N" || (prestador.PsvTipoNacionalidade ?? "B") == "E";

            if (!dadosEstrangeiroInformado)
                return String.Empty;

            if (!string.IsNullOrEmpty(prestador.PsvNumPassaporte?.Trim()))
                return prestador.PsvNumPassaporte?.Trim()!;

            return string.Empty;
        }
    }
}
