/*
 * Maps EMP_NFPN rows keyed by EmpNfpnCod, holding optional integer settings and two one-character
 * flags that are normalized on write and trimmed on read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using APIUtils;

namespace WelraTia.Notas.DatabaseContext.Model
{
    [Table("EMP_NFPN")]
    [PrimaryKey(nameof(EmpNfpnCod))]
    public class EmpNfpn : ModelBase
    {
        private string _empNfpnEntGov;
        /// <summary>
        /// The field name is shortened, but it backs EmpNfpnIndOperacao below.
        /// </summary>
        private string _empNfpnIndOper;

        [Column("EMP_NFPN_COD")]
        public int EmpNfpnCod { get; set; }
        
        /// <summary>
        /// Int32? columns are optional integers; null means no value was set, which is distinct
        /// from 0.
        /// </summary>
        [Column("EMP_NFPN_UNI_TABINDOP_ID")]
        public Int32? EmpNfpnUniTabIndOpId { get; set; }
        
        [Column("EMP_NFPN_ENT_GOV")]
        [StringLength(1)]
        public string EmpNfpnEntGov
        {
            get => _empNfpnEntGov?.Trim();
            set => _empNfpnEntGov = Normalize(value, 1);
        }
        
        [Column("EMP_NFPN_TIPO_ENT_GOV")]
        public Int32? EmpNfpnTipoEntGov { get; set; }
        
        [Column("EMP_NFPN_TIPO_OPERACAO")]
        public Int32? EmpNfpnTipoOperacao { get; set; }
        
        [Column("EMP_NFPN_IND_OPERACAO")]
        [StringLength(1)]
        public string EmpNfpnIndOperacao
        {
            get => _empNfpnIndOper?.Trim();
            set => _empNfpnIndOper = Normalize(value, 1);
        }
    } // EmpNfpn
}
