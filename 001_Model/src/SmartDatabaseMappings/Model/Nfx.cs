/*
 * Maps the NFX table to an entity keyed by NfxNflSerie and NfxNflNum. These match the types and
 * series length of the Nfl key, so the table holds at most one row for each such pair. It adds a
 * registration timestamp and two strings that are passed to Truncate with their declared lengths.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model;

[Table("NFX")]
[PrimaryKey("NfxNflSerie", "NfxNflNum")]
public class Nfx : ModelBase
{
    private string _nfxNflSerie;
    private string _nfxNumero;
    private string _nfxCodigoVerificacao;

    [Column("NFX_NFL_SERIE")]
    [StringLength(5)]
    public string NfxNflSerie
    {
        get => _nfxNflSerie;
        set => _nfxNflSerie = Truncate(value, 5);
    }

    [Column("NFX_NFL_NUM")]
    public int NfxNflNum
    {
        get;
        set;
    }

    /// <summary>
    /// Non-nullable, so an unset timestamp is saved as default(DateTime).
    /// </summary>
    [Column("NFX_DTHR_REG")]
    public DateTime NfxDtHrReg
    {
        get;
        set;
    }

    [Column("NFX_NUMERO")]
    [StringLength(100)]
    public string NfxNumero
    {
        get => _nfxNumero;
        set => _nfxNumero = Truncate(value, 100);
    }

    [Column("NFX_CODIGO_VERIFICACAO")]
    [StringLength(150)]
    public string NfxCodigoVerificacao
    {
        get => _nfxCodigoVerificacao;
        set => _nfxCodigoVerificacao = Truncate(value, 150);
    }
}
