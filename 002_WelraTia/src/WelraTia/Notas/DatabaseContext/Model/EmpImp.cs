/*
 * Maps EMP_IMP rows, each identified by EmpIId and carrying an EmpIEmpCod, a unit code, a code, a
 * one-character scope and a rate; strings pass through Normalize on write and are trimmed on read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using APIUtils;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("EMP_IMP")]
    [PrimaryKey(nameof(EmpIId))]
    public class EmpImp : ModelBase
    {
        private string _empIStrCodUnid;
        private string _empICod;
        private string _empIEscopo;

        [Column("EMP_I_ID")]
        public int EmpIId { get; set; }
        
        /// <summary>
        /// A plain int that is not part of the key; the row's identity comes from EmpIId alone.
        /// </summary>
        [Column("EMP_I_EMP_COD")]
        public int EmpIEmpCod { get; set; }
        
        [Column("EMP_I_STR_COD_UNID")]
        [StringLength(3)]
        public string EmpIStrCodUnid
        {
            get => _empIStrCodUnid?.Trim();
            set => _empIStrCodUnid = Normalize(value, 3);
        }
        
        [Column("EMP_I_COD")]
        [StringLength(10)]
        public string EmpICod
        {
            get => _empICod?.Trim();
            set => _empICod = Normalize(value, 10);
        }
        
        [Column("EMP_I_ESCOPO")]
        [StringLength(1)]
        public string EmpIEscopo
        {
            get => _empIEscopo?.Trim();
            set => _empIEscopo = Normalize(value, 1);
        }
        
        /// <summary>
        /// Non-nullable, unlike the defaults in Emp, so every row carries a rate, which is 0 if
        /// never set; Precision(10,2) caps it at 99999999.99.
        /// </summary>
        [Column("EMP_I_ALIQUOTA")]
        [Precision(10,2)]
        public decimal EmpIAliquota { get; set; }
    } // EmpImp
}
