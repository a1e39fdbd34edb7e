/*
 * Maps the CDE table keyed by one decimal code. Each string setter shortens its input to the
 * column's declared length, so CdeUfeSigla keeps two characters and CdePaiSigla four. The decimal
 * columns are not clamped in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
[PrimaryKey("CdeCod")]
[Table("CDE")]
public class Cde: ModelBase
{
  
    [Column("CDE_COD"), Precision(6, 0)]
    public decimal CdeCod { get; set; }
        private string _cdeNome;
    [Column("CDE_NOME"), StringLength(25)]
    public string CdeNome
    {
        get => _cdeNome;
        set => _cdeNome = Truncate(value,25);
    }
        private string _cdeUfeSigla;
    [Column("CDE_UFE_SIGLA"), StringLength(2)]
    public string CdeUfeSigla
    {
        get => _cdeUfeSigla;
        set => _cdeUfeSigla = Truncate(value,2);
    }
  
    /// <summary>
    /// Nullable, so a row may have no value here; Precision(8, 0) allows up to eight whole digits
    /// and no fraction.
    /// </summary>
    [Column("CDE_IBGE"), Precision(8, 0)]
    public decimal? CdeIbge { get; set; }
        private string _cdePaiSigla;
    [Column("CDE_PAI_SIGLA"), StringLength(4)]
    public string CdePaiSigla
    {
        get => _cdePaiSigla;
        set => _cdePaiSigla = Truncate(value,4);
    }
        /// <summary>
        /// One-character column: assigning "XY" stores "X".
        /// </summary>
        private string _cdeDelLogica;
    [Column("CDE_DEL_LOGICA"), StringLength(1)]
    public string CdeDelLogica
    {
        get => _cdeDelLogica;
        set => _cdeDelLogica = Truncate(value,1);
    }
}
}
