/*
 * Entity Framework mapping of the CTI table, where a row is identified by three columns together:
 * CtiAtvCod, CtiCdeCod and CtiCodTrib. The string columns pass through the inherited Normalize on
 * write and are trimmed on read.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("CTI")]
    [PrimaryKey(nameof(CtiAtvCod), nameof(CtiCdeCod), nameof(CtiCodTrib))]
    public class Cti : ModelBase
    {
        private string? _ctiAtvCod;
        [Column("CTI_ATV_COD")]
        [StringLength(10)]
        public string? CtiAtvCod {
            get => _ctiAtvCod?.Trim();
            set => _ctiAtvCod = Normalize(value, 10);

        }
        /// <summary>
        /// Uses the same six-digit whole-number precision as Cde.CdeCod and Bai.BaiCdeCod.
        /// </summary>
        [Column("CTI_CDE_COD")]
        [Precision(6, 0)]
        public decimal CtiCdeCod { get; set; }
        private string? _ctiCodTrib;
        [Column("CTI_COD_TRIB")]
        [StringLength(30)]
        public string? CtiCodTrib {
            get => _ctiCodTrib?.Trim();
            set => _ctiCodTrib = Normalize(value, 30);
        }
        private string? _ctiCodigoContribuinte;
        [Column("CTI_CODIGO_CONTRIBUINTE")]
        [StringLength(30)]
        public string? CtiCodigoContribuinte {
            get => _ctiCodigoContribuinte?.Trim();
            set => _ctiCodigoContribuinte = Normalize(value, 30);
        }
    }
}
