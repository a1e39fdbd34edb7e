/*
 * Maps EMP_CFG rows, each storing one string value under the pair EmpCfgDomCfgCod and
 * EmpCfgEmpCod, with strings normalized on write and trimmed on read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using APIUtils;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Composite key: one EmpCfgDomCfgCod may repeat across EmpCfgEmpCod values, but each pair
    /// appears once.
    /// </summary>
    [Table("EMP_CFG")]
    [PrimaryKey(nameof(EmpCfgDomCfgCod), nameof(EmpCfgEmpCod))]
    public class EmpCfg : ModelBase
    {
        private string _empCfgDomCfgCod;
        private string _empCfgValor;

        [Column("EMP_CFG_DOM_CFG_COD")]
        [StringLength(5)]
        public string EmpCfgDomCfgCod
        {
            get => _empCfgDomCfgCod?.Trim();
            set => _empCfgDomCfgCod = Normalize(value, 5);
        }
        
        [Column("EMP_CFG_EMP_COD")]
        public int EmpCfgEmpCod { get; set; }
        
        [Column("EMP_CFG_VALOR")]
        [StringLength(255)]
        public string EmpCfgValor
        {
            get => _empCfgValor?.Trim();
            set => _empCfgValor = Normalize(value, 255);
        }
    } // EmpCfg
}
