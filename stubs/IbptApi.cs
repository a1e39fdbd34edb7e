// Stand-in for the IBPT tax API that TributacaoTotalService calls (https://apidoni.ibpt.org.br/api/v1/servicos/):
// GET api/v1/servicos/?token&cnpj&codigo&uf&descricao&unidadeMedida&valor. The percentages come from ibpt.csv, the row of
// the NBS code (dots ignored) and UF whose validity holds today; the values are valor × percentage / 100.
// No token -> 401, no codigo/uf -> 400, no row -> 404.
using System.Globalization;
using System.Text.Json.Nodes;

static class IbptApi
{
    record Linha(string Codigo, string Uf, decimal Nacional, decimal Estadual, decimal Municipal,
                 DateOnly Inicio, DateOnly Fim, string Fonte);

    static readonly List<Linha> Tabela = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ibpt.csv"))
        .Where(l => l.Length > 0 && !l.StartsWith('#')).Skip(1)
        .Select(l => l.Split(';'))
        .Select(c => new Linha(c[0], c[1], Dec(c[2]), Dec(c[3]), Dec(c[4]), DateOnly.Parse(c[5], CultureInfo.InvariantCulture),
                               DateOnly.Parse(c[6], CultureInfo.InvariantCulture), c[7]))
        .ToList();

    static decimal Dec(string s) => decimal.Parse(s, CultureInfo.InvariantCulture);

    static IResult Mensagem(int status, string mensagem) =>
        Results.Content(new JsonObject { ["Mensagem"] = mensagem }.ToJsonString(), "application/json", null, status);

    public static void Map(RouteGroupBuilder api) => api.MapGet("api/v1/servicos", (HttpRequest req) =>
    {
        var q = req.Query;
        // Only the token's presence is checked and cnpj is never read, unlike the IBPT service,
        // which rejects an invalid token.
        if (string.IsNullOrWhiteSpace(q["token"])) return Mensagem(401, "Token não informado.");
        var codigo = new string(((string?)q["codigo"] ?? "").Where(char.IsDigit).ToArray());
        var uf = ((string?)q["uf"] ?? "").Trim().ToUpperInvariant();
        if (codigo == "" || uf == "") return Mensagem(400, "Informe codigo e uf.");
        decimal.TryParse(q["valor"], NumberStyles.Number, CultureInfo.InvariantCulture, out var valor);

        var hoje = DateOnly.FromDateTime(DateTime.Today);
        var l = Tabela.FirstOrDefault(t => t.Codigo == codigo && t.Uf == uf && t.Inicio <= hoje && hoje <= t.Fim);
        if (l == null) return Mensagem(404, $"Serviço {codigo} não encontrado para a UF {uf}.");

        var resposta = new JsonObject
        {
            ["Codigo"] = l.Codigo, ["UF"] = l.Uf, ["Descricao"] = (string?)q["descricao"],
            ["Nacional"] = l.Nacional, ["Estadual"] = l.Estadual, ["Municipal"] = l.Municipal,
            ["VigenciaInicio"] = l.Inicio.ToString("yyyy-MM-dd"), ["VigenciaFim"] = l.Fim.ToString("yyyy-MM-dd"),
            ["Fonte"] = l.Fonte, ["Valor"] = valor,
            ["ValorTributoNacional"] = Math.Round(valor * l.Nacional / 100, 2),
            ["ValorTributoEstadual"] = Math.Round(valor * l.Estadual / 100, 2),
            ["ValorTributoMunicipal"] = Math.Round(valor * l.Municipal / 100, 2),
        };
        return Results.Content(resposta.ToJsonString(), "application/json");
    });
}
