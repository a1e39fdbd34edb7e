using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Tabela de países: sigla e código BCC.
    /// </summary>
    [Table("PAI")]
    [PrimaryKey(nameof(PaiSigla))]
    public class Pai : ModelBase
    {
        private string _paiSigla;
        private string _paiCodigoBcc;
        private string _paiNome;

        /// <summary>
        /// Sigla do país. Chave primária da tabela.
        /// </summary>
        [Column("PAI_SIGLA")]
        [StringLength(4)]
        public string PaiSigla
        {
            // This is the primary key. The getter returns the trimmed sigla, so in memory it
            // matches a 4-wide PacPaiEnd or PsvPais value once both are trimmed.
            get { return _paiSigla?.Trim(); }
            set { _paiSigla = Normalize(value, 4); }
        } // PAI_SIGLA Char4 PK

        /// <summary>
        /// Código BCC do país.
        /// </summary>
        [Column("PAI_CODIGO_BCC")]
        [StringLength(5)]
        public string PaiCodigoBcc
        {
            get { return _paiCodigoBcc?.Trim(); }
            // The width is 5, one wider than the sigla key. It is read back trimmed like the other
            // fields.
            set { _paiCodigoBcc = Normalize(value, 5); }
        } // PAI_CODIGO_BCC Char5

        /// <summary>
        /// Nome do país.
        /// </summary>
        [Column("PAI_NOME")]
        [StringLength(25)]
        public string PaiNome
        {
            get { return _paiNome?.Trim(); }
            set { _paiNome = Normalize(value, 25); }
        } // PAI_NOME Char25
    }
}
