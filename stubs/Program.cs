// Host of the stand-ins for the two web APIs WelraTia calls and that can't be reached here:
// the invoice API (NotasApi.cs) on http://127.0.0.1:$STUBS_NOTAS_PORT (default 5081) and the IBPT tax API (IbptApi.cs)
// on http://127.0.0.1:$STUBS_IBPT_PORT (default 5082). Every invoice route answers 401 without an X-API-KEY header.

var portaNotas = Environment.GetEnvironmentVariable("STUBS_NOTAS_PORT") ?? "5081";
var portaIbpt = Environment.GetEnvironmentVariable("STUBS_IBPT_PORT") ?? "5082";

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.WebHost.UseUrls($"http://127.0.0.1:{portaNotas}", $"http://127.0.0.1:{portaIbpt}");
var app = builder.Build();

var notas = app.MapGroup("").RequireHost($"*:{portaNotas}");
// Any non-empty key is accepted, while the real invoice API also checks the key's value.
notas.AddEndpointFilter(async (contexto, proximo) =>
    string.IsNullOrWhiteSpace(contexto.HttpContext.Request.Headers["X-API-KEY"])
        ? NotasApi.Erro(401, "X-API-KEY não informada.")
        : await proximo(contexto));
NotasApi.Map(notas);

IbptApi.Map(app.MapGroup("").RequireHost($"*:{portaIbpt}"));

app.Run();
