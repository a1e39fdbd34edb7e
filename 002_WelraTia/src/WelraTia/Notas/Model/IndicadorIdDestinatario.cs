namespace WelraTia.Notas.Model
{
    /// <summary>
    /// Valores de <see cref="Destinatario.Indicador"/> (indicador do destinatário da NFS-e nacional):
    /// 0 quando o destinatário é o próprio tomador, que então faz a retenção.
    /// </summary>
    public static class IndicadorIdDestinatario
    {
        public const int RetencaoPeloTomadorDoEstabelecimentoDestinatario = 0;
    }
}
