namespace APIUtils.Setup;

public class ApplicationSetupOptions
{
    /// <summary>Exige o token de API (cabeçalho <c>Authorization</c>) nos caminhos de <see cref="AuthEndpointSegments"/>.</summary>
    public bool UseAuthToken { get; set; }

    /// <summary>Trechos de caminho que exigem o token, ex.: <c>/api/</c>.</summary>
    public List<string> AuthEndpointSegments { get; set; } = [];
}
