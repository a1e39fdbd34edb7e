/*
 * Entity Framework mapping of the CDE table, keyed by CdeCod. Each string property writes through
 * the inherited Normalize with its StringLength value and trims on read, so surrounding whitespace
 * never reaches callers. A null passes through both paths as null.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("CDE")]
    [PrimaryKey(nameof(CdeCod))]
    public class Cde : ModelBase
    {
        [Column("CDE_COD")]
        [Precision(6, 0)]
        public decimal CdeCod { get; set; }
        private string? _cdeNome;
        [Column("CDE_NOME")]
        [StringLength(25)]
        public string? CdeNome {
            get => _cdeNome?.Trim();
            set => _cdeNome = Normalize(value, 25);

        }
        private string? _cdeUfeSigla;
        [Column("CDE_UFE_SIGLA")]
        [StringLength(2)]
        public string? CdeUfeSigla {
            get => _cdeUfeSigla?.Trim();
            set => _cdeUfeSigla = Normalize(value, 2);
        }
        /// <summary>
        /// Precision(8, 0) holds a whole number of up to eight digits. Unlike the key, it is
        /// nullable, so rows without it still load.
        /// </summary>
        [Column("CDE_IBGE")]
        [Precision(8, 0)]
        public decimal? CdeIbge { get; set; }
        private string? _cdePaiSigla;
        [Column("CDE_PAI_SIGLA")]
        [StringLength(4)]
        public string? CdePaiSigla {
            get => _cdePaiSigla?.Trim();
            set => _cdePaiSigla = Normalize(value, 4);
        }
        private string? _cdeDelLogica;
        [Column("CDE_DEL_LOGICA")]
        [StringLength(1)]
        public string? CdeDelLogica {
            get => _cdeDelLogica?.Trim();
            set => _cdeDelLogica = Normalize(value, 1);
        }
    }
}
