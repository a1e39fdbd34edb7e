namespace WelraTia.Notas.Model
{
    public class Telefone
    {
        public string? Numero { get; set; }
        public string? Ddd { get; set; }

        public Telefone() { }

        /// <summary>
        /// Example: 11987654321 gives Ddd 11 and Numero 987654321.
        /// </summary>
        public Telefone(string? fone)
        {
            // Null, empty, or lengths other than 10 or 11 leave both parts null.
            if (string.IsNullOrEmpty(fone) || fone.Length < 10 || fone.Length > 11)
            {
                return;
            }

            // Extrai o DDD (Primeiros 2 caracteres)
            Ddd = fone.Substring(0, 2);

            // Extrai o número (Restante da string)
            Numero = fone[^(fone.Length - 2)..];
        }
    }
}
