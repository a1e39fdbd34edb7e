/*
 * Entity Framework mapping of the ATV table, keyed by AtvCod. The code and description properties
 * pass writes through the inherited Normalize with their column length and trim on read. The two
 * integer ids and AtvNtCodServNac are stored and returned as given.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("ATV")]
    [PrimaryKey(nameof(AtvCod))]
    public class Atv : ModelBase
    {
        private string? _atvCod;
        [Column("ATV_COD")]
        [StringLength(10)]
        public string? AtvCod {
            get => _atvCod?.Trim();
            set => _atvCod = Normalize(value, 10);
        }
        private string? _atvDescr;
        [Column("ATV_DESCR")]
        [StringLength(255)]
        public string? AtvDescr {
            get => _atvDescr?.Trim();
            set => _atvDescr = Normalize(value, 255);
        }
        [Column("ATV_TABCST_ID")]
        public int? AtvTabCstId { get; set; }
        [Column("ATV_TABNBS_ID")]
        public int? AtvTabNbsId { get; set; }
        [Column("ATV_NT_COD_SERV_NAC")]
        [StringLength(10)]
        public string? AtvNtCodServNac { get; set; }
    }
}
