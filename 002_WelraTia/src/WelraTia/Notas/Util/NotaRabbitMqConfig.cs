namespace WelraTia.Notas.Util
{
  /// <summary>
  /// Consts are inlined into calling assemblies at compile time; changing a queue name means
  /// rebuilding them.
  /// </summary>
  public class NotaRabbitMqConfig
  {
    // Nome da fila para envio de nota
    public const string QueueEnviar = "notas-services/nota-enviar";

    // Routing key para envio na fila
    public const string RoutingKeyEnviar = "nota-enviar";

    // Nome da fila para consulta de nota
    public const string QueueConsultar = "notas-services/nota-consultar";

    // Routing key para consulta na fila
    public const string RoutingKeyConsultar = "nota-consultar";
  }
}
