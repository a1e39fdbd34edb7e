/*
 * Builds a Tomador for the note identified by serie and numero, choosing between the tomador
 * fields stored on the Nfl and a responsible party held on the Mte record. GetTomador throws
 * NotFoundException when the Nfl is absent, then reads the Mte DTO by the note's series and
 * number. GetTomadorByMte runs only when MteIndPacResp and NflIndPacResp are both "N"; otherwise
 * GetTomadorByNfl runs. Each builder trims copied strings and adds city and country data only when
 * Cde and Pai are available. GetTomadorByMte also reads a Pdc by NflPacReg and the Emp address
 * complement by NflEmpCod.
 */
using System;
using Model = WelraTia.Notas.Model;
using DbModelDTO = WelraTia.Notas.DatabaseContext.DTO;
using DbModel = WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Service.Tomador.Interface;
using WelraTia.Notas.Repository.Interface;
using Exceptions = WelraTia.Notas.Exceptions;
using System.Threading.Tasks;

namespace WelraTia.Notas.Service.Tomador
{
    public class TomadorByNotaService : ITomadorByNotaService
    { 
        private readonly IMteRepository mteRepo;
        private readonly INflRepository nflRepo;
        private readonly IPdcRepository pdcRepo;
        private readonly IEmpRepository empRepo;
        private readonly ICdeRepository cdeRepo;
        private readonly IPaiRepository paiRepo;
        public TomadorByNotaService(IMteRepository mteRepo, INflRepository nflRepo, IPdcRepository pdcRepo, IEmpRepository empRepo, ICdeRepository cdeRepo, IPaiRepository paiRepo)
        {
            this.mteRepo = mteRepo;
            this.nflRepo = nflRepo;
            this.pdcRepo = pdcRepo;
            this.empRepo = empRepo;
            this.cdeRepo = cdeRepo;
            this.paiRepo = paiRepo;
        }

        public async Task<Model::Tomador> GetTomador(string serie, int numero)
        {
            var nfl = await nflRepo.GetByKey(serie, numero);

            if (nfl == null)
                throw new Exceptions::NotFoundException("Nota não encontrada");

            var dtoMte = await mteRepo.GetForTomadorByNflOrNflMedico(nfl.NflSerie, nfl.NflNum);

            var indRespPaciente = dtoMte?.Mte?.MteIndPacResp?.Trim();

            // A missing DTO or a blank MteIndPacResp is treated as "S", so only an explicit "N"
            // can reach the Mte path. Example: MteIndPacResp "N" with NflIndPacResp "S" still ends
            // in GetTomadorByNfl.
            if (dtoMte == null || string.IsNullOrEmpty(indRespPaciente))
                indRespPaciente = "S";

            if (dtoMte != null && indRespPaciente == "N")
                if (nfl.NflIndPacResp?.Trim() == "N")
                    return await GetTomadorByMte(dtoMte, nfl);

            return await GetTomadorByNfl(nfl);
        }
        /// <summary>
        /// Looks up the Cde by city name and UF first, and by name alone if that returns null, so a
        /// city can still match when the UF lookup fails. The Pai is then read through the Cde's
        /// trimmed CdePaiSigla.
        /// </summary>
        private async Task<Model::Tomador> GetTomadorByNfl(DbModel::Nfl nfl)
        {
            var cde = await cdeRepo.GetByNomeUf(nfl.NflTomadorCidade, nfl.NflTomadorUf) ?? await cdeRepo.GetByNome(nfl.NflTomadorCidade);
            DbModel::Pai? pai = null;

            if (cde != null)
                pai = await paiRepo.GetByKey(cde.CdePaiSigla?.Trim());
            
            // TipoPessoa is "J" only when NflTomadorTipoDoc trims to exactly "CNPJ"; any other
            // value, including null, gives "F". PacienteCodigo becomes 0 when NflPacReg is null.
            // Complemento and CodigoEstrangeiro are set to empty strings rather than left null.
            var tomadorModel = new Model::Tomador
            {
                RazaoSocial = nfl.NflTomadorNome?.Trim(),
                CpfCnpj = nfl.NflTomadorDoc?.Trim(),
                Endereco = new Model::Endereco {
                    Logradouro = nfl.NflTomadorEnd?.Trim(),
                    Numero = nfl.NflTomadorEndNum?.Trim(),
                    Bairro = nfl.NflTomadorBairro?.Trim(),
                    Cep = nfl.NflTomadorCep?.Trim(),
                    Complemento = ""
                },
                Email = nfl.NflTomadorEmail?.Trim(),
                InscricaoMunicipal = nfl.NflTomadorInscMunic?.Trim(),
                InscricaoEstadual = nfl.NflTomadorInscEst?.Trim(),                
                CodigoEstrangeiro = "",
                Telefone = new Model::Telefone(nfl.NflTomadorTelefone?.Trim()),
                TipoPessoa = nfl.NflTomadorTipoDoc?.Trim() == "CNPJ" ? "J" : "F",
                PacienteCodigo = nfl.NflPacReg ?? 0,
            };

            if(cde != null) 
            {
                tomadorModel.Endereco.DescricaoCidade = cde.CdeNome?.Trim();
                tomadorModel.Endereco.CodigoCidade = cde.CdeIbge.ToString();
                tomadorModel.Endereco.Estado = cde.CdeUfeSigla?.Trim();
            }

            if(pai != null)
            {
                tomadorModel.Endereco.CodigoPais = pai.PaiCodigoBcc?.Trim();
                tomadorModel.Endereco.DescricaoPais = pai.PaiNome?.Trim();
            }

            return tomadorModel;
        }
        /// <summary>
        /// Reads the Pdc through NflPacReg.Value, so the note must carry NflPacReg. A null there
        /// throws InvalidOperationException before anything is built.
        /// </summary>
        private async Task<Model::Tomador> GetTomadorByMte(DbModelDTO::DtoMteTomador dtoMte, DbModel::Nfl nfl)
        {
            var respFin = await pdcRepo.GetByKey(nfl.NflPacReg!.Value);
            var tomador = new Model::Tomador();

            // A missing PacResponsavel is replaced by a default Pac with PacProdRural "N" and an
            // empty PacFone. This lets the InscricaoEstadual and Telefone fallbacks below read it
            // without null checks.
            if (dtoMte.PacResponsavel == null)
                dtoMte.PacResponsavel = new DbModel::Pac {PacProdRural = "N", PacFone = ""};

            var pessoaTipo = dtoMte.Mte.MteFisJur?.Trim();

            // A Pdc whose PdcTipoPessoaRespFin trims to "E" overrides MteFisJur and sends the
            // switch to the "E" case.
            if(respFin?.PdcTipoPessoaRespFin?.Trim() == "E")
                pessoaTipo = "E";

            tomador.RazaoSocial = dtoMte.Mte.MteRespNome?.Trim();

            // "F" takes MteNumCpf and reuses RazaoSocial as NomeFantasia. "J" takes MteNumCgc and
            // looks up NomeFantasia in Emp by that value and the Cde code. "E" sends TipoPessoa
            // "F" with PdcRespFinCpf. Any other or null value matches no case, leaving TipoPessoa,
            // CpfCnpj and NomeFantasia unset.
            switch(pessoaTipo)
            {
                case "F":
                    tomador.TipoPessoa = "F";
                    tomador.CpfCnpj = dtoMte.Mte.MteNumCpf?.Trim();
                    tomador.NomeFantasia = tomador.RazaoSocial?.Trim();
                    break;
                case "J":
                    tomador.TipoPessoa = "J";
                    tomador.CpfCnpj = dtoMte.Mte.MteNumCgc?.Trim();
                    tomador.NomeFantasia = (await empRepo.GetNomeFantasiaByCnpjAndCidade(dtoMte.Mte.MteNumCgc?.Trim(), dtoMte.Cde?.CdeCod))?.Trim();
                    break;
                case "E":
                        //Mantendo o ripd mas enviando o CPF ja que o return do webservice e os dados do exportador estao incorretos
                    tomador.TipoPessoa = "F";
                    tomador.CpfCnpj = respFin?.PdcRespFinCpf?.Trim();
                    tomador.NomeFantasia = tomador.RazaoSocial?.Trim();
                    break;
            }

            // Numero is MteRespEndNum converted with ToString rather than trimmed text.
            // Complemento comes from the note's Emp through NflEmpCod, not from the Mte, and is
            // empty when that lookup returns null.
            tomador.Endereco = new Model::Endereco
            {
                Logradouro = dtoMte.Mte.MteRespEnder?.Trim(),
                Numero = dtoMte.Mte.MteRespEndNum.ToString(),
                Bairro = dtoMte.Mte.MteRespBairro?.Trim(),
                Cep = dtoMte.Mte.MteRespCep?.Trim(),
                Complemento = (await GetComplementoEnderecoEmpresa(nfl.NflEmpCod))?.Trim() ?? ""
            };

            if (dtoMte.Cde != null)
            {
                tomador.Endereco.CodigoCidade = dtoMte.Cde.CdeIbge.ToString();
                tomador.Endereco.Estado = dtoMte.Cde.CdeUfeSigla?.Trim();
                tomador.Endereco.DescricaoCidade = dtoMte.Cde.CdeNome?.Trim();
            }

            if (dtoMte.Pai != null)
            {
                tomador.Endereco.CodigoPais = dtoMte.Pai.PaiCodigoBcc?.Trim();
                tomador.Endereco.DescricaoPais = dtoMte.Pai.PaiNome?.Trim();
            }

            tomador.PacienteCodigo = dtoMte.Mte.MtePacReg;
            tomador.Email = dtoMte.Mte.MteRespEmail?.Trim();
            tomador.InscricaoMunicipal = dtoMte.Mte.MteInscMun?.Trim();
            tomador.CodigoEstrangeiro = "";

            // InscricaoEstadual prefers a non-empty MteInscEst. Otherwise PacInscEst is used only
            // when PacProdRural trims to "S"; in any other case InscricaoEstadual stays unset.
            if (!string.IsNullOrEmpty(dtoMte.Mte.MteInscEst))
                tomador.InscricaoEstadual = dtoMte.Mte.MteInscEst?.Trim();
            else if (dtoMte.PacResponsavel.PacProdRural?.Trim() == "S")
                tomador.InscricaoEstadual = dtoMte.PacResponsavel.PacInscEst?.Trim();

            // The phone falls back to PacFone when MteRespFone is null or empty. With the default
            // Pac this passes an empty string to Telefone.
            if (!string.IsNullOrEmpty(dtoMte.Mte.MteRespFone))
                tomador.Telefone = new Model::Telefone(dtoMte.Mte.MteRespFone?.Trim());
            else
                tomador.Telefone = new Model::Telefone(dtoMte.PacResponsavel.PacFone?.Trim());

            return tomador;
        }

        /// <summary>
        /// Returns the complement exactly as the Emp repository gives it, which may be null. The
        /// caller trims it and turns null into an empty string.
        /// </summary>
        private async Task<string?> GetComplementoEnderecoEmpresa(int codigoEmpresa)
        {
            var enderecoComplemento = await empRepo.GetEnderecoComplemento(codigoEmpresa);

            return enderecoComplemento;
        }
    }
}
