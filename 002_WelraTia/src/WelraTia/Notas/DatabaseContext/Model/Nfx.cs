/*
 * Maps a row of the NFX table for Entity Framework Core, keyed by a five-character series and an
 * int, the same shapes as the Nfl key. Because that pair is the primary key, each pair has at most
 * one row here. Text columns follow the Normalize-on-write, trim-on-read pattern. The table also
 * holds a long XML text, an optional byte array and a set of nullable rates and values, all at
 * Precision(14, 4).
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelraTia.Notas.DatabaseContext.Model;

[Table("NFX")]
[PrimaryKey(nameof(NfxNflSerie), nameof(NfxNflNum))]
public class Nfx : ModelBase 
{
    [Column("NFX_NFL_SERIE")]
    [StringLength(5)]
    public string NfxNflSerie { 
        get => _nfxNflSerie?.Trim(); 
        set => _nfxNflSerie = Normalize(value, 5);
    } 
    private string _nfxNflSerie;

    [Column("NFX_NFL_NUM")]
    public int NfxNflNum { get; set; }

    /// <summary>
    /// Non-nullable, so an unset timestamp is DateTime.MinValue.
    /// </summary>
    [Column("NFX_DTHR_REG")]
    public DateTime NfxDthrReg { get; set; }

    [Column("NFX_NUMERO")]
    [StringLength(100)]
    public string NfxNumero { 
        get => _nfxNumero?.Trim(); 
        set => _nfxNumero = Normalize(value, 100);
    } 
    private string _nfxNumero;

    [Column("NFX_CODIGO_VERIFICACAO")]
    [StringLength(150)]
    public string NfxCodigoVerificacao {
        get => _nfxCodigoVerificacao?.Trim(); 
        set => _nfxCodigoVerificacao = Normalize(value,150);
    } 
    private string _nfxCodigoVerificacao;

    [Column("NFX_XML")]
    [StringLength(int.MaxValue)]
    public string NfxXml { 
        get => _nfxXml?.Trim(); 
        // Unlike the other setters, this one trims after Normalize, so the field itself holds
        // trimmed text. The ?. keeps a null result null instead of throwing.
        set => _nfxXml = Normalize(value, int.MaxValue)?.Trim();
    } 
    private string _nfxXml;

    [Column("NFX_PDF")]
    public byte[]? NfxPdf { get; set; }

    [Column("NFX_ALIQ_IBS_UF")]
    [Precision(14, 4)]
    public decimal? NfxAliqIbsUf { get; set; }

    [Column("NFX_ALIQ_RED_UF")]
    [Precision(14, 4)]
    public decimal? NfxAliqRedUf { get; set; }

    [Column("NFX_ALIQ_EF_UF")]
    [Precision(14, 4)]
    public decimal? NfxAliqEfUf { get; set; }

    [Column("NFX_ALIQ_IBS_MUN")]
    [Precision(14, 4)]
    public decimal? NfxAliqIbsMun { get; set; }

    [Column("NFX_ALIQ_RED_MUN")]
    [Precision(14, 4)]
    public decimal? NfxAliqRedMun { get; set; }

    [Column("NFX_ALIQ_EF_MUN")]
    [Precision(14, 4)]
    public decimal? NfxAliqEfMun { get; set; }

    [Column("NFX_ALIQ_CBS")]
    [Precision(14, 4)]
    public decimal? NfxAliqCbs { get; set; }

    [Column("NFX_ALIQ_RED_CBS")]
    [Precision(14, 4)]
    public decimal? NfxAliqRedCbs { get; set; }

    [Column("NFX_ALIQ_EF_CBS")]
    [Precision(14, 4)]
    public decimal? NfxAliqEfCbs { get; set; }

    [Column("NFX_VALOR_IBS_TOT")]
    [Precision(14, 4)]
    public decimal? NfxValorIbsTot { get; set; }

    [Column("NFX_VALOR_IBS_UF")]
    [Precision(14, 4)]
    public decimal? NfxValorIbsUf { get; set; }

    [Column("NFX_VALOR_IBS_MUN")]
    [Precision(14, 4)]
    public decimal? NfxValorIbsMun { get; set; }

    [Column("NFX_VALOR_CBS")]
    [Precision(14, 4)]
    public decimal? NfxValorCbs { get; set; }
}
