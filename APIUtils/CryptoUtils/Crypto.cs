using System.Security.Cryptography;
using System.Text;
using APIUtils.Settings;

namespace APIUtils.CryptoUtils;

/// <summary>
/// Decifra valores guardados cifrados no appsettings.json (ex.: <c>Notas:Token</c>).
/// Formato: Base64 de IV (16 bytes) seguido do texto cifrado em AES-256-CBC (PKCS7);
/// a chave é o SHA-256 do texto da configuração <c>Crypto:Key</c>.
/// </summary>
public static class Crypto
{
    public static string Decrypt(string cipherText)
    {
        var dados = Convert.FromBase64String(cipherText);
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(AppSettings.GetString("Crypto", "Key")));
        return Encoding.UTF8.GetString(aes.DecryptCbc(dados.AsSpan(16), dados.AsSpan(0, 16)));
    }
}
