using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("NFS")]
    [PrimaryKey(nameof(NfsSerie), nameof(NfsTipo), nameof(NfsNumero))]
    public class Nfs : ModelBase
    {
        [Column("NFS_SERIE")]
        [StringLength(1)]
        public string NfsSerie { 
            get => _NfsSerie?.Trim(); 
            set => _NfsSerie = Normalize(value, 1);
        }
        private string _NfsSerie;

        [Column("NFS_TIPO")]
        [StringLength(2)]
        public string NfsTipo {
            get => _NfsTipo?.Trim(); 
            set => _NfsTipo = Normalize(value, 2);
        }
        private string _NfsTipo;

        [Column("NFS_NUMERO")]
        public int NfsNumero { get; set; }

        [Column("NFS_NFL_SERIE")]
        [StringLength(5)]
        public string NfsNflSerie {
            get => _NfsNflSerie?.Trim(); 
            set => _NfsNflSerie = Normalize(value, 5);
        }
        private string _NfsNflSerie;

        [Column("NFS_NFL_NUM")]
        public int? NfsNflNum { get; set; }

        [Column("NFS_NFL_SERIE_MEDICO")]
        [StringLength(5)]
        public string NfsNflSerieMedico {
            get => _NfsNflSerieMedico?.Trim(); 
            set => _NfsNflSerieMedico = Normalize(value, 5);
        }
        private string _NfsNflSerieMedico;

        [Column("NFS_NFL_NUM_MEDICO")]
        public int? NfsNflNumMedico { get; set; }
    }
}
