/*
 * Maps a row of the NFS table for Entity Framework Core, identified by series, type and number
 * together. Its text columns use the inherited Normalize on write and trim on read.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// All three parts together form the key, so two rows may share series and number as long as
    /// the type differs.
    /// </summary>
    [Table("NFS")]
    [PrimaryKey(nameof(NfsSerie), nameof(NfsTipo), nameof(NfsNumero))]
    public class Nfs : ModelBase
    {
        [Column("NFS_SERIE")]
        [StringLength(1)]
        public string NfsSerie { 
            get => _nfsSerie?.Trim(); 
            set => _nfsSerie = Normalize(value, 1);
        }
        private string _nfsSerie;

        [Column("NFS_TIPO")]
        [StringLength(2)]
        public string NfsTipo {
            get => _nfsTipo?.Trim(); 
            set => _nfsTipo = Normalize(value, 2);
        }
        private string _nfsTipo;

        [Column("NFS_NUMERO")]
        public int NfsNumero { get; set; }

        /// <summary>
        /// A five-character series and an int, the same shapes as the Nfl key.
        /// </summary>
        [Column("NFS_NFL_SERIE")]
        [StringLength(5)]
        public string NfsNflSerie {
            get => _nfsNflSerie?.Trim(); 
            set => _nfsNflSerie = Normalize(value, 5);
        }
        private string _nfsNflSerie;

        /// <summary>
        /// Nullable, so a row can exist without this number.
        /// </summary>
        [Column("NFS_NFL_NUM")]
        public int? NfsNflNum { get; set; }

        [Column("NFS_NFL_SERIE_MEDICO")]
        [StringLength(5)]
        public string NfsNflSerieMedico {
            get => _nfsNflSerieMedico?.Trim(); 
            set => _nfsNflSerieMedico = Normalize(value, 5);
        }
        private string _nfsNflSerieMedico;

        /// <summary>
        /// Nullable like NfsNflNum, with the same five-character series and int shape.
        /// </summary>
        [Column("NFS_NFL_NUM_MEDICO")]
        public int? NfsNflNumMedico { get; set; }
    }
}
