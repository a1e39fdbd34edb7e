/*
 * Picks the service that builds the tomador for a note, then normalises its address. SearchTomador
 * sends notes with a positive NflPacReg to either the note-based or the patient-based service,
 * depending on the Mte indicator. Every other note goes to the company-based service. GetTomador
 * then replaces a numeric Bairro with its Bai name and fills in defaults. It attaches the
 * Destinatario last, so that it sees the finished address.
 */
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using WelraTia.Notas.Exceptions;
using WelraTia.Notas.Model;
using WelraTia.Notas.Repository.Interface;
using WelraTia.Notas.Service.Tomador.Interface;

namespace WelraTia.Notas.Service.Tomador
{
    public class TomadorService : ITomadorService
    {
        private IMteRepository _mteRepo;
        private INflRepository _nflRepo;
        private IBaiRepository _baiRepo;
        private ITomadorByEmpresaService _tomadorByEmpresaService;
        private ITomadorByNotaService _tomadorByNotaService;
        private ITomadorByPacienteService _tomadorByPacienteService;
        private IDestinatarioService _destinatarioService;

        public TomadorService(IMteRepository mteRepo, INflRepository nflRepo, IBaiRepository baiRepo, ITomadorByEmpresaService tomadorByEmpresaService, ITomadorByNotaService tomadorByNotaService, ITomadorByPacienteService tomadorByPacienteService, IDestinatarioService destinatarioService)
        {
            _mteRepo = mteRepo;
            _nflRepo = nflRepo;
            _baiRepo = baiRepo;
            _tomadorByEmpresaService = tomadorByEmpresaService;
            _tomadorByNotaService = tomadorByNotaService;
            _tomadorByPacienteService = tomadorByPacienteService;
            _destinatarioService = destinatarioService;
        }

        /// <summary>
        /// The bairro lookup runs before the empty checks. For example, a Bairro of "15" is
        /// replaced by BaiNome of code 15, and if that name is blank it then becomes "Não
        /// especificado". Any non-numeric Bairro is kept as it is.
        /// </summary>
        public async Task<Model.Tomador> GetTomador(string serie, int numero)
        {
            Model.Tomador tomador = await SearchTomador(serie, numero);
            if(int.TryParse(tomador.Endereco.Bairro, out int baiCodigo))
            {
                Bai bairro = await _baiRepo.GetByCodigo(baiCodigo);
                tomador.Endereco.Bairro = bairro.BaiNome?.Trim();
            }
            if (string.IsNullOrEmpty(tomador.Endereco.Numero))
            {
                tomador.Endereco.Numero = "S/N";
            }
            if (string.IsNullOrEmpty(tomador.Endereco.Bairro))
            {
                tomador.Endereco.Bairro = "Não especificado";
            }
            tomador.Destinatario = _destinatarioService.GetDestinatarioByTomador(tomador);
            return tomador;
        }

        private async Task<Model.Tomador> SearchTomador(string serie, int numero)
        {
            var nfl = await _nflRepo.GetByKey(serie, numero);
            if (nfl == null)
            {
                throw new NotFoundException("Nota não encontrada");
            }
            // A zero, negative or null NflPacReg fails this comparison and falls to the company
            // service.
            if (nfl.NflPacReg > 0)
            {
                DtoMteTomador dto = await _mteRepo.GetForTomadorByNflOrNflMedico(nfl.NflSerie, nfl.NflNum);
                string indPacResp = dto?.Mte?.MteIndPacResp?.Trim();
                // A missing Mte record or an empty indicator is treated as "S".
                if (dto == null || string.IsNullOrEmpty(indPacResp))
                {
                    indPacResp = "S";
                }
                // The note-based service is used in two cases. Either an Mte record says "N" and
                // the Nfl also says "N", or the note type is A, L or P with a NflTomadorNome, the
                // Nfl says "N" and the Mte indicator is "S", including the default. Example: with
                // no Mte, type "L", a name present and "N" on the note, the indicator defaults to
                // "S" and the second case applies.
                if ((dto != null && indPacResp == "N" && nfl.NflIndPacResp?.Trim() == "N") || (((nfl.NflTipo?.Trim() == "A" || nfl.NflTipo?.Trim() == "L" || nfl.NflTipo?.Trim() == "P") &&
                    !string.IsNullOrEmpty(nfl.NflTomadorNome)) && nfl.NflIndPacResp?.Trim() == "N" && indPacResp == "S"))
                {
                    Model.Tomador tomadorByNota = await _tomadorByNotaService.GetTomador(serie, numero);
                    return tomadorByNota;
                }
                Model.Tomador tomador = await _tomadorByPacienteService.GetTomador(serie, numero);
                return tomador;
            }
            else
            {
                Model.Tomador tomador = await _tomadorByEmpresaService.GetTomador(serie, numero);
                return tomador;
            }
        }
    }
}
