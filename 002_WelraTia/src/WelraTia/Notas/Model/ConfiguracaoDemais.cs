/*
 * On/off flag and contract type for a document kind, used by EmpresaRequest for every type except
 * NFS-e.
 */
namespace WelraTia.Notas.Model
{
    public class ConfiguracaoDemais
    {
        public bool Ativo { get; set; }
        public int TipoContrato { get; set; }
    }
}
