public class ImpostosNfxTags
{
  public decimal? AliquotaIbsUf { get; set; }
  public decimal? AliquotaReducaoUf { get; set; }
  public decimal? AliquotaEfetivaUf { get; set; }
  public decimal? AliquotaIbsMunicipal { get; set; }
  public decimal? AliquotaReducaoMunicipal { get; set; }
  public decimal? AliquotaEfetivaMunicipal { get; set; }
  public decimal? AliquotaCbs { get; set; }
  public decimal? AliquotaReducaoCbs { get; set; }
  public decimal? AliquotaEfetivaCbs { get; set; }
  public decimal? ValorTotalIbs { get; set; }
  public decimal? ValorIbsUf { get; set; }
  public decimal? ValorMunicipalIbs { get; set; }
  public decimal? ValorCbs { get; set; }
}
