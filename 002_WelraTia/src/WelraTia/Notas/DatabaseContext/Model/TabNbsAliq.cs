using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Notas.DatabaseContext.Model
{
    /// <summary>
    /// Alíquotas por código NBS e período de vigência.
    /// </summary>
    [Table("TABNBS_ALIQ")]
    [PrimaryKey(nameof(TabNbsId), nameof(TabNbsAliqInicio))]
    public class TabNbsAliq : ModelBase
    {
        /// <summary>
        /// The composite key is TabNbsId plus TabNbsAliqInicio, so one NBS can have several rows,
        /// one per start date. TabNbsEmpCod is not part of the key.
        /// </summary>
        private string _tabNbsAliqUf;
        private string _tabNbsAliqFonte;

        /// <summary>
        /// Id do código NBS no registro de alíquotas do NBS_ALIQ. Integer NOT NULL.
        /// </summary>
        [Column("TABNBS_ID")]
        public int TabNbsId { get; set; }// TABNBS_ID INTEGER NOT NULL

        /// <summary>
        /// Empresa do código NBS no registro de alíquotas do NBS_ALIQ. Integer NOT NULL.
        /// </summary>
        [Column("TABNBS_EMP_COD")]
        public int TabNbsEmpCod { get; set; }// TABNBS_EMP_COD INTEGER NOT NULL

        /// <summary>
        /// Data inicial de vigência para o registro correspondente ao NBS_ID + NBS_ALIQ_INICIO . Date NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_INICIO")]
        public DateTime TabNbsAliqInicio { get; set; }// TABNBS_ALIQ_INICIO DATE NOT NULL   

        /// <summary>
        /// Data final de vigência para o registro correspondente ao NBS_ID + NBS_ALIQ_INICIO.   Date NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_FIM")]
        public DateTime TabNbsAliqFim { get; set; }// TABNBS_ALIQ_FIM DATE NOT NULL  

        /// <summary>
        /// UF para o NBS correspondente ao NBS_ID + NBS_ALIQ_INICIO + NBS_ALIQ_FIM. Char2 NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_UF")]
        [StringLength(2)]
        public string TabNbsAliqUf
        {
            // This never returns null: a null field reads as an empty string, matching the NOT
            // NULL column. Getters in the other models pass null through instead.
            get { return _tabNbsAliqUf?.Trim() ?? ""; }
            // The value is trimmed again after Normalize, so the field itself holds no surrounding
            // whitespace. A null result stays null through ?. and the getter maps it to "".
            set { _tabNbsAliqUf = Normalize(value, 2)?.Trim(); }
        }// TABNBS_ALIQ_UF char(2) NOT NULL

        /// <summary>
        /// Alíquota Nacional para o NBS correspondente ao NBS_ID + NBS_ALIQ_INICIO + NBS_ALIQ_FIM. Decimal(7,4) NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_NACIONAL")]
        public decimal TabNbsAliqNacional { get; set; }// TABNBS_ALIQ_NACIONAL decimal(7,4) NOT NULL

        /// <summary>
        /// Alíquota estadual para o NBS correspondente ao NBS_ID + NBS_ALIQ_INICIO + NBS_ALIQ_FIM. Decimal(7,4) NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_ESTADUAL")]
        public decimal TabNbsAliqEstadual { get; set; }// TABNBS_ALIQ_ESTADUAL decimal(7,4) NOT NULL

        /// <summary>
        /// Alíquota municipal para o NBS correspondente ao NBS_ID + NBS_ALIQ_INICIO + NBS_ALIQ_FIM. Decimal(7,4) NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_MUNICIPAL")]
        public decimal TabNbsAliqMunicipal { get; set; }// TABNBS_ALIQ_MUNICIPAL decimal(7,4) NOT NULL

        /// <summary>
        /// Fonte das alíquotas para o registro correspondente ao NBS_ID + NBS_ALIQ_INICIO + NBS_ALIQ_FIM. Char(100) NOT NULL.
        /// </summary>
        [Column("TABNBS_ALIQ_FONTE")]
        [StringLength(100)]
        public string TabNbsAliqFonte
        {
            // This works like the UF getter: a null field reads as an empty string, never null.
            get { return _tabNbsAliqFonte?.Trim() ?? ""; }
            // Here too the value is trimmed after Normalize with a limit of 100, so the stored
            // field carries no surrounding whitespace.
            set { _tabNbsAliqFonte = Normalize(value, 100)?.Trim(); }
        }// TABNBS_ALIQ_FONTE char(100) NOT NULL
    }
}
