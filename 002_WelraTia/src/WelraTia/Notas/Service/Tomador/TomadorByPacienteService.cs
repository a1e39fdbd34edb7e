/*
 * Builds a Model.Tomador for a note, identified by serie and numero, from the patient linked to
 * that note. GetTomador loads the Nfl and the patient DTO, then resolves a Cde with
 * BuscaCidadeByPac and stores it on the DTO. It then reads the INI entry FATURE/NFE_PDC to choose
 * a builder. One builder copies the Pdc fields prefixed RespFin; the other copies the Pac fields.
 * Both builders trim the strings they copy and add city data from dtoPaciente.Cde and country data
 * from dtoPaciente.Pai.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Tomador.Interface;
using APIUtils.Database.Smart.Repository.Interface;

namespace WelraTia.Notas.Service.Tomador
{
    public class TomadorByPacienteService : ITomadorByPacienteService
    {
        private INflRepository _nflRepo;
        private IEmpRepository _empRepo;
        private ICdeRepository _cdeRepo;
        private IPacRepository _pacRepo;
        private IIniRepository _iniRepo;

        public TomadorByPacienteService(INflRepository nflRepo, IEmpRepository empRepo, ICdeRepository cdeRepo, IPacRepository pacRepo, IIniRepository iniRepo)
        {
            _nflRepo = nflRepo;
            _empRepo = empRepo;
            _cdeRepo = cdeRepo;
            _pacRepo = pacRepo;
            _iniRepo = iniRepo;
        }

        /// <summary>
        /// Throws NotFoundException when either the note or its patient is missing. The city is set
        /// on the DTO before branching because both builders read dtoPaciente.Cde. A null result
        /// keeps whatever Cde the repository already put there. iniValor defaults to "N", so the
        /// Pdc builder runs only when the setting is explicitly "S", a PdcRespFinCpf exists and the
        /// trimmed NflIndPacResp is "N". A null NflIndPacResp gives null, not "N", so it takes the
        /// patient path.
        /// </summary>
        public async Task<Model.Tomador> GetTomador(string serie, int numero)
        {
            Nfl? nfl = await _nflRepo.GetByKey(serie, numero);
            if (nfl == null)
            {
                throw new NotFoundException("Nota não encontrada");
            }
            DtoPacienteTomador dtoPaciente = await _pacRepo.GetPacienteTomador((int)nfl.NflPacReg!) ?? throw new NotFoundException($"Paciente não encontrado para a nota {nfl.NflSerie}.{nfl.NflNum}");
            Cde? cde = await BuscaCidadeByPac(dtoPaciente, nfl);
            if (cde != null) dtoPaciente.Cde = cde;
            string iniValor = "N";
            var ini =  await _iniRepo.FindBySectionAndKey("FATURE", "NFE_PDC");
            if(ini != null) iniValor = ini.IniValor;
            if (!string.IsNullOrEmpty(dtoPaciente.Pdc?.PdcRespFinCpf) && iniValor == "S" && nfl.NflIndPacResp?.Trim() == "N")
            {
                Model.Tomador tomadorResponsavelFinanceiro = await GetTomadorByResponsavelFinanceiro(dtoPaciente);
                return tomadorResponsavelFinanceiro;
            }
            else
            {
                return GetTomadorByPaciente(dtoPaciente);
            }
        }
        /// <summary>
        /// Has no note context, so it skips city resolution and the INI check. The DTO's Cde and
        /// Pai are used exactly as the repository returned them.
        /// </summary>
        public async Task<Model.Tomador> GetTomadorByPaciente(int codigoPaciente)
        {
            DtoPacienteTomador dto = await _pacRepo.GetPacienteTomador(codigoPaciente) ?? throw new NotFoundException($"Paciente não encontrado: {codigoPaciente}");
            return GetTomadorByPaciente(dto);
        }

        /// <summary>
        /// Pdc! relies on the caller, where a non-empty PdcRespFinCpf already implies that Pdc is
        /// not null. Bairro is taken from PdcRespFinCompl, and TipoPessoa falls back to "F" when
        /// null. Unlike the patient builder, PacienteCodigo carries PacReg, and Estado comes from
        /// the Cde instead of the patient.
        /// </summary>
        private async Task<Model.Tomador> GetTomadorByResponsavelFinanceiro(DtoPacienteTomador dtoPaciente)
        {
            Model.Tomador tomador = new Model.Tomador()
            {
                RazaoSocial = dtoPaciente.Pdc!.PdcRespFinNome?.Trim(),
                CpfCnpj = dtoPaciente.Pdc.PdcRespFinCpf?.Trim(),
                Endereco = new Model.Endereco
                {
                    Logradouro = dtoPaciente.Pdc.PdcRespFinEnd?.Trim(),
                    Numero = dtoPaciente.Pdc.PdcRespFinEndNum.ToString(),
                    Bairro = dtoPaciente.Pdc.PdcRespFinCompl?.Trim(),
                    Cep = dtoPaciente.Pdc.PdcRespFinCep?.Trim(),
                    Complemento = ""
                },
                Email = dtoPaciente.Pdc.PdcRespFinEmail?.Trim(),
                InscricaoMunicipal = dtoPaciente.Pdc.PdcRespInscMun?.Trim(),
                InscricaoEstadual = "",
                CodigoEstrangeiro = "",
                Telefone = new Model.Telefone(dtoPaciente.Pdc.PdcRespFinFone1?.Trim()),
                TipoPessoa = dtoPaciente.Pdc.PdcRespFinIndTipo?.Trim() ?? "F",
                PacienteCodigo = dtoPaciente.Pac.PacReg
            };

            if (dtoPaciente.Cde != null)
            {
                tomador.Endereco.CodigoCidade = dtoPaciente.Cde.CdeIbge.ToString();
                tomador.Endereco.Estado = dtoPaciente.Cde?.CdeUfeSigla?.Trim();
                tomador.Endereco.DescricaoCidade = dtoPaciente.Cde?.CdeNome?.Trim();
            }

            if (dtoPaciente.Pai != null)
            {
                tomador.Endereco.CodigoPais = dtoPaciente.Pai?.PaiCodigoBcc?.Trim();
                tomador.Endereco.DescricaoPais = dtoPaciente.Pai!.PaiNome?.Trim();
            }

            // The untrimmed value is compared here, so only an exact "J" looks up NomeFantasia by
            // the document number and CdeCod, which may be null. Any other value copies
            // RazaoSocial.
            if (dtoPaciente.Pdc.PdcRespFinIndTipo == "J")
            {
                var nomeFantasia = await _empRepo.GetNomeFantasiaByCnpjAndCidade(dtoPaciente.Pdc?.PdcRespFinCpf?.Trim(), dtoPaciente.Cde?.CdeCod);
                tomador.NomeFantasia = nomeFantasia?.Trim();
            }
            else
            {
                tomador.NomeFantasia = tomador.RazaoSocial?.Trim();
            }

            return tomador;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the first test reads as: PdcRespFinCde is
        /// null, or (PdcRespFinCde &lt;= 0 and NflIndPacResp is "N"), or NflIndPacResp is "S"; and
        /// then PacCdeCod is 0 and PacCid parses as a decimal. PdcRespFinCde is only tested here
        /// and never looked up. Example: Pdc is null, PacCdeCod is 0, PacCid is "São Paulo" and
        /// PacUf is "SP". The parse fails, so GetByKey(0) runs. If that yields null or a CdeCod of
        /// 0, the fallback searches by name and UF.
        /// </summary>
        private async Task<Cde?> BuscaCidadeByPac(DtoPacienteTomador dtoPaciente, Nfl nfl)
        {
            Cde? cidadeTomador = null;
            if ((dtoPaciente.Pdc?.PdcRespFinCde == null || dtoPaciente.Pdc?.PdcRespFinCde <= 0 && nfl.NflIndPacResp.Trim() == "N" || nfl.NflIndPacResp.Trim() == "S") && dtoPaciente.Pac.PacCdeCod == 0 && decimal.TryParse(dtoPaciente.Pac.PacCid?.Trim(), out decimal cidCod))
            {
                cidadeTomador = await _cdeRepo.GetByKey(cidCod);
            }
            else
            {
                cidadeTomador = await _cdeRepo.GetByKey((decimal)dtoPaciente.Pac.PacCdeCod!);
            }
            if ((cidadeTomador == null || cidadeTomador.CdeCod == 0) && (dtoPaciente.Pdc?.PdcRespFinCde == null || dtoPaciente.Pdc?.PdcRespFinCde <= 0) && !string.IsNullOrEmpty(dtoPaciente.Pac.PacCid?.Trim()))
            {
                if (decimal.TryParse(dtoPaciente.Pac.PacCid?.Trim(), out decimal cde))
                {
                    cidadeTomador = await _cdeRepo.GetByKey(cde);
                }
                else
                {
                    cidadeTomador = await _cdeRepo.GetLikeByNomeUf(dtoPaciente.Pac.PacCid?.Trim(), dtoPaciente.Pac.PacUf?.Trim());
                }
            }
            return cidadeTomador;
        }
        /// <summary>
        /// TipoPessoa is always "F" and PacienteCodigo is always 0 here. InscricaoEstadual is
        /// filled only when PacProdRural is "S". Estado stays the patient's PacUf, even when a Cde
        /// is found.
        /// </summary>
        private static Model.Tomador GetTomadorByPaciente(DtoPacienteTomador dtoPaciente)
        {
            var ePaciente = true;
            var tomador = new Model.Tomador
            {
                RazaoSocial = dtoPaciente.Pac.PacNome?.Trim(),
                CpfCnpj = dtoPaciente.Pac.PacNumCpf?.Trim(),
                Email = dtoPaciente.Pac.PacEmail?.Trim(),
                InscricaoMunicipal = dtoPaciente.Pac.PacInscMun?.Trim(),
                InscricaoEstadual = dtoPaciente.Pac.PacProdRural?.Trim() == "S" ? dtoPaciente.Pac.PacInscEst?.Trim() : "",
                Telefone = new Model.Telefone(dtoPaciente.Pac.PacFone?.Trim()),
                Endereco = new Model.Endereco
                {
                    Logradouro = dtoPaciente.Pac.PacEnd?.Trim(),
                    Numero = dtoPaciente.Pac.PacEndNum.ToString(),
                    Bairro = dtoPaciente.Pac.PacComp?.Trim(),
                    Cep = dtoPaciente.Pac.PacCep?.Trim(),
                    Estado = dtoPaciente.Pac.PacUf?.Trim(),
                    Complemento = dtoPaciente.Pac.PacCompExtra?.Trim()
                },
                PacienteResponsavel = true,
                TipoPessoa = "F",
                PacienteCodigo = 0
            };
            // A non-empty foreign code switches the country to PacPaiEnd and skips the Pai overlay
            // below, so DescricaoPais stays unset.
            tomador.CodigoEstrangeiro = GetCodigoEstrangeiroPaciente(dtoPaciente);
            if (!string.IsNullOrEmpty(tomador.CodigoEstrangeiro))
            {
                ePaciente = false;
                tomador.Endereco.CodigoPais = dtoPaciente.Pac.PacPaiEnd?.Trim();
            }
            if (dtoPaciente.Cde != null)
            {
                tomador.Endereco.CodigoCidade = dtoPaciente.Cde!.CdeIbge.ToString();
                tomador.Endereco.DescricaoCidade = dtoPaciente.Cde.CdeNome?.Trim();
            }
            if (ePaciente && dtoPaciente.Pai != null)
            {
                tomador.Endereco.CodigoPais = dtoPaciente.Pai.PaiCodigoBcc?.Trim();
                tomador.Endereco.DescricaoPais = dtoPaciente.Pai!.PaiNome?.Trim();
            }

            return tomador;
        }

        /// <summary>
        /// The patient counts as foreign when PdcIndBrasileiro is "N", PdcTipoNacionalidade is "E"
        /// or PdcTipoPessoaRespFin is "E". A null Pdc defaults to non-foreign. A passport number
        /// wins; otherwise PdcOutroDocNum is used only when its type is "PPT". A foreign patient
        /// with neither gets an empty string, so the caller treats that patient as non-foreign.
        /// </summary>
        private static string GetCodigoEstrangeiroPaciente(DtoPacienteTomador dtoPaciente)
        {
            var eEstrangeiro = (dtoPaciente.Pdc?.PdcIndBrasileiro ?? "S") == "N" || (dtoPaciente.Pdc?.PdcTipoNacionalidade ?? "B") == "E" || (dtoPaciente.Pdc?.PdcTipoPessoaRespFin ?? "B") == "E";
            if (!eEstrangeiro)
            {
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(dtoPaciente.Pdc?.PdcNumPassaporte?.Trim()))
            {
                return dtoPaciente.Pdc?.PdcNumPassaporte?.Trim()!;
            }
            if (!string.IsNullOrEmpty(dtoPaciente.Pdc?.PdcOutroDocNum?.Trim()) && dtoPaciente.Pdc?.PdcOutroDocTipo?.Trim() == "PPT")
            {
                return dtoPaciente.Pdc?.PdcOutroDocNum?.Trim()!;
            }
            return string.Empty;
        }
    }
}
