/*
 * Maps table PSV to an EF Core entity keyed by the int PsvCod, whose other columns are all
 * strings. Each string setter hands the assigned value to the inherited Truncate with the same
 * limit as its StringLength attribute and keeps the result in a private field. Limits run from 2
 * for PsvUf to 100 for PsvEmail. Because the setters apply them, values loaded from the database
 * also go through Truncate when EF Core sets these properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
    [Table("PSV")]
    [PrimaryKey("PsvCod")]
    public class Psv : ModelBase
    {
        [Column("PSV_COD")]
        public int          PsvCod          { get; set; }

        /// <summary>
        /// PsvCpf takes 14 characters while PdcRespFinCpf in Pdc takes 16, so the same value copied
        /// between the two passes through different Truncate limits.
        /// </summary>
        [Column("PSV_CPF")]
        [StringLength(14)]
        public string      PsvCpf         {
            get => _psvCpf;
            set => _psvCpf = Truncate(value, 14);
        }
        private string _psvCpf;

        [Column("PSV_NOME")]
        [StringLength(50)]
        public string      PsvNome        {
            get => _psvNome;
            set => _psvNome = Truncate(value, 50);
        }
        private string _psvNome;

        /// <summary>
        /// PsvEndCepTit, limited to 3, is a separate column from the 9-character PsvCep further
        /// down.
        /// </summary>
        [Column("PSV_END_CEP_TIT")]
        [StringLength(3)]
        public string      PsvEndCepTit   {
            get => _psvEndCepTit;
            set => _psvEndCepTit = Truncate(value, 3);
        }
        private string _psvEndCepTit;

        [Column("PSV_END")]
        [StringLength(40)]
        public string      PsvEnd         {
            get => _psvEnd;
            set => _psvEnd = Truncate(value, 40);
        }
        private string _psvEnd;

        [Column("PSV_COMP")]
        [StringLength(40)]
        public string      PsvComp        {
            get => _psvComp;
            set => _psvComp = Truncate(value, 40);
        }
        private string _psvComp;

        /// <summary>
        /// Here the number is a 5-character string, unlike the Precision(18, 0) decimal
        /// PdcRespFinEndNum in Pdc, so text that is not digits can also be stored.
        /// </summary>
        [Column("PSV_END_NUM")]
        [StringLength(5)]
        public string      PsvEndNum      {
            get => _psvEndNum;
            set => _psvEndNum = Truncate(value, 5);
        }
        private string _psvEndNum;

        [Column("PSV_END_BAIRRO")]
        [StringLength(20)]
        public string      PsvEndBairro   {
            get => _psvEndBairro;
            set => _psvEndBairro = Truncate(value, 20);
        }
        private string _psvEndBairro;

        [Column("PSV_CID")]
        [StringLength(40)]
        public string      PsvCid         {
            get => _psvCid;
            set => _psvCid = Truncate(value, 40);
        }
        private string _psvCid;

        [Column("PSV_UF")]
        [StringLength(2)]
        public string      PsvUf          {
            get => _psvUf;
            set => _psvUf = Truncate(value, 2);
        }
        private string _psvUf;

        [Column("PSV_CEP")]
        [StringLength(9)]
        public string      PsvCep         {
            get => _psvCep;
            set => _psvCep = Truncate(value, 9);
        }
        private string _psvCep;

        [Column("PSV_EMAIL")]
        [StringLength(100)]
        public string      PsvEmail       {
            get => _psvEmail;
            set => _psvEmail = Truncate(value, 100);
        }
        private string _psvEmail;

        [Column("PSV_FONE1")]
        [StringLength(14)]
        public string      PsvFone1       {
            get => _psvFone1;
            set => _psvFone1 = Truncate(value, 14);
        }
        private string _psvFone1;
    }
}
