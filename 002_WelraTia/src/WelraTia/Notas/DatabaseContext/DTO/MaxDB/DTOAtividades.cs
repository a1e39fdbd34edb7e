/*
 * Groups four optional string codes; any of them may be null when no value is supplied.
 */
namespace WelraTia.Notas.DatabaseContext.DTO
{
    public class DTOAtividades
    {
        public string? Cst { get; set; }
        public string? Cct { get; set; }
        public string? Nbs { get; set; }
        public string? CodigoContribuinte { get; set; }
    }
}
