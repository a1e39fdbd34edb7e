using System.Globalization;
using System.Text.Json;

namespace APIUtils.ExtensionMethods;

public static class ExtensionMethods
{
    /// <summary>Propriedade numérica da raiz do JSON; null quando falta ou não é um número.</summary>
    public static decimal? GetDecimalOrNull(this JsonDocument doc, string property)
    {
        if (!TryGetRootProperty(doc, property, out var valor))
            return null;
        if (valor.ValueKind == JsonValueKind.Number && valor.TryGetDecimal(out var numero))
            return numero;
        if (valor.ValueKind == JsonValueKind.String && decimal.TryParse(valor.GetString(), NumberStyles.Number, CultureInfo.InvariantCulture, out numero))
            return numero;
        return null;
    }

    /// <summary>Propriedade texto da raiz do JSON; null quando falta ou não é texto.</summary>
    public static string? GetStringOrNull(this JsonDocument doc, string property) =>
        TryGetRootProperty(doc, property, out var valor) && valor.ValueKind == JsonValueKind.String ? valor.GetString() : null;

    /// <summary>Propriedade data da raiz do JSON (ex.: <c>2024-01-31</c>); null quando falta ou não é uma data.</summary>
    public static DateTime? GetDateTimeOrNull(this JsonDocument doc, string property) =>
        DateTime.TryParse(doc.GetStringOrNull(property), CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) ? data : null;

    /// <summary>Mensagens da exceção e das internas, em ordem.</summary>
    public static string GetFormattedExceptionChainMessage(this Exception ex)
    {
        var mensagens = new List<string>();
        for (Exception? atual = ex; atual != null; atual = atual.InnerException)
            mensagens.Add(atual.Message);
        return string.Join(" | ", mensagens);
    }

    private static bool TryGetRootProperty(JsonDocument doc, string property, out JsonElement valor)
    {
        valor = default;
        return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty(property, out valor);
    }
}
