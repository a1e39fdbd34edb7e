/*
 * Entity Framework mapping of the BAI table, where a row is identified by the pair BaiCod and
 * BaiCdeCod, each a whole number of at most six digits.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("BAI")]
    [PrimaryKey(nameof(BaiCod), nameof(BaiCdeCod))]
    public class Bai : ModelBase
    {
        [Column("BAI_COD")]
        [Precision(6, 0)]
        public decimal BaiCod { get; set; }
        [Column("BAI_CDE_COD")]
        [Precision(6, 0)]
        public decimal BaiCdeCod { get; set; }
        private string? _baiNome;
        [Column("BAI_NOME")]
        [StringLength(30)]
        public string? BaiNome {
            // Unlike most string properties in these models, the name is returned as stored,
            // without Trim.
            get => _baiNome;
            set => _baiNome = Normalize(value, 30);
        }
    }
}
