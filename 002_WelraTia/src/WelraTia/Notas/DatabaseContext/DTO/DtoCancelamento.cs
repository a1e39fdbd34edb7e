/*
 * Holds four string fields for a cancellation; even EnviaCodigoCancelamento is typed string, so
 * any flag it carries is read as text.
 */
namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DtoCancelamento
    {
        public string CodigoMotivo { get; set; }
        public string CodigoMotivoFixo { get; set; }
        public string MotivoCancelamento { get; set; }
        public string EnviaCodigoCancelamento { get; set;  }
    }
}
