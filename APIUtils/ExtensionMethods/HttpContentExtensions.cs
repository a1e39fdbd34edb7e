using System.Text;

namespace APIUtils.ExtensionMethods.HttpContentExtensions;

public static class HttpContentExtensionMethods
{
    /// <summary>True quando o conteúdo é um PDF: Content-Type <c>application/pdf</c> ou corpo que começa com <c>%PDF</c>.</summary>
    public static bool IsPdf(this HttpContent content)
    {
        if (string.Equals(content.Headers.ContentType?.MediaType, "application/pdf", StringComparison.OrdinalIgnoreCase))
            return true;
        var bytes = content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        return bytes.AsSpan().StartsWith("%PDF"u8);
    }
}
