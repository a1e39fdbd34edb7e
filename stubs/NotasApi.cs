// Stand-in for the invoice web API (PlugNotas-like) that WelraTia calls through NotasRestClient/RestClient: only the
// routes the program calls (nfse, nfse/{id}, nfse/cancelar, nfse/cancelar/status, nfse/resolve, nfse/pdf, nfse/xml,
// nfse/upload, empresa), everything kept in memory. Every JSON route answers JSON, also on errors.
// How a note moves (GET nfse/{id}):
//   - POST nfse checks each document and stores it as PROCESSANDO. The first consult answers PROCESSANDO and finishes the
//     processing: the note is REJEITADO when the CPF/CNPJ of the prestador or of the tomador has wrong check digits,
//     else CONCLUIDO / AUTORIZADA with the prestador's next NFS-e number, a verification code made from the note, and the
//     sent rps (or the prestador's next RPS number, serie "1", when none was sent). Later consults answer that outcome.
//   - POST nfse/cancelar/{id} (authorized notes only) is REJEITADO when it sends a motivo shorter than 15 characters,
//     else CONCLUIDO, and the note is from then on CANCELADO.
//   - After POST nfse/resolve/{id} the next consult shows resolve {status PROCESSANDO, success false}, later ones
//     {status CONCLUIDO, success true}.
//   - After POST nfse/pdf/{id} (regenerate) the next GET nfse/pdf/{id} answers 202, later ones the PDF.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

class Nota
{
    public required string Id, IdIntegracao, Cnpj, Protocolo;
    public required JsonObject Doc;
    public DateTime Recebida = DateTime.Now;
    public string Status = "PROCESSANDO", Mensagem = "";
    public string? NumeroNfse, CodigoVerificacao, RpsSerie, RpsNumero;
    public string? CancelProtocolo, CancelStatus, CancelResposta, Resolve;
    public bool PdfPendente;
}

static class NotasApi
{
    static readonly object Trava = new();
    static readonly Dictionary<string, Nota> Notas = new();
    static readonly Dictionary<string, JsonObject> Empresas = new();
    static readonly Dictionary<string, int> Contadores = new();

    public static IResult Erro(int status, string mensagem, object? data = null) =>
        Results.Json(new { error = new { message = mensagem, data } }, statusCode: status);

    static IResult Json(JsonNode n) => Results.Content(n.ToJsonString(), "application/json");

    static async Task<JsonNode?> Ler(HttpRequest req)
    {
        try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); } catch { return null; }
    }

    static JsonNode? No(JsonNode? n, params string[] caminho)
    {
        foreach (var p in caminho) n = n is JsonObject o ? o[p] : null;
        return n;
    }

    static string? Txt(JsonNode? n, params string[] caminho) => No(n, caminho) is JsonValue v ? v.ToString() : null;

    static decimal? Num(JsonNode? n, params string[] caminho) =>
        No(n, caminho) is JsonValue v && v.TryGetValue<decimal>(out var d) ? d : null;

    static string Digitos(string? s) => new((s ?? "").Where(char.IsDigit).ToArray());

    static int Proximo(string chave) => Contadores[chave] = Contadores.GetValueOrDefault(chave) + 1;

    // CPF (11 digits) or CNPJ (14 digits) with its two check digits right.
    static bool CpfCnpjValido(string d)
    {
        if (d.Length is not (11 or 14) || d.Distinct().Count() == 1) return false;
        for (int n = d.Length - 2; n < d.Length; n++)
        {
            int soma = 0;
            for (int i = 0; i < n; i++) soma += (d[i] - '0') * (d.Length == 11 ? n + 1 - i : (n - i - 1) % 8 + 2);
            if (d[n] - '0' != (soma % 11 < 2 ? 0 : 11 - soma % 11)) return false;
        }
        return true;
    }

    /// <summary>
    /// The outcome depends only on the CPF/CNPJ check digits. A real NFS-e is authorized by the
    /// municipality, so its other rejections never occur here.
    /// </summary>
    static void Processar(Nota n)
    {
        var tomador = Digitos(Txt(n.Doc, "tomador", "cpfCnpj"));
        if (!CpfCnpjValido(n.Cnpj) || (tomador != "" && !CpfCnpjValido(tomador)))
        {
            n.Status = "REJEITADO";
            n.Mensagem = !CpfCnpjValido(n.Cnpj) ? $"CPF/CNPJ do prestador inválido: {n.Cnpj}" : $"CPF/CNPJ do tomador inválido: {tomador}";
            return;
        }
        n.Status = "CONCLUIDO";
        n.Mensagem = "Nota autorizada.";
        n.NumeroNfse = Proximo("nfse|" + n.Cnpj).ToString();
        // The verification code is a hash of the note, while a real one is assigned by the
        // municipality.
        n.CodigoVerificacao = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"{n.Cnpj}|{n.NumeroNfse}|{n.Id}")))[..8];
        n.RpsSerie = Txt(n.Doc, "rps", "serie") ?? "1";
        n.RpsNumero = Txt(n.Doc, "rps", "numero") ?? Proximo("rps|" + n.Cnpj).ToString();
    }

    static JsonObject Consulta(Nota n)
    {
        var r = new JsonObject { ["id"] = n.Id, ["idIntegracao"] = n.IdIntegracao, ["status"] = n.Status, ["protocol"] = n.Protocolo };
        if (n.Status == "REJEITADO")
            r["retorno"] = new JsonObject { ["situacao"] = "REJEITADA", ["mensagemRetorno"] = n.Mensagem };
        if (n.Status is "CONCLUIDO" or "CANCELADO")
        {
            r["retorno"] = new JsonObject { ["situacao"] = "AUTORIZADA", ["numeroNfse"] = n.NumeroNfse,
                ["codigoVerificacao"] = n.CodigoVerificacao, ["mensagemRetorno"] = n.Mensagem };
            r["rps"] = new JsonObject { ["serie"] = n.RpsSerie, ["numero"] = int.TryParse(n.RpsNumero, out var i) ? i : n.RpsNumero };
        }
        if (n.Status == "CANCELADO")
            r["cancelamento"] = new JsonObject { ["status"] = n.CancelStatus, ["protocol"] = n.CancelProtocolo };
        if (n.Resolve != null)
            r["resolve"] = new JsonObject { ["status"] = n.Resolve, ["success"] = n.Resolve == "CONCLUIDO" };
        return r;
    }

    public static void Map(RouteGroupBuilder api)
    {
        api.MapPost("nfse", async (HttpRequest req) =>
        {
            if (await Ler(req) is not JsonArray lista || lista.Count == 0)
                return Erro(400, "O corpo deve ser uma lista de NFS-e.");
            var erros = new List<string>();
            for (int i = 0; i < lista.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(Txt(lista[i], "idIntegracao"))) erros.Add($"[{i}].idIntegracao: obrigatório");
                if (Digitos(Txt(lista[i], "prestador", "cpfCnpj")).Length is not (11 or 14))
                    erros.Add($"[{i}].prestador.cpfCnpj: deve ter 11 ou 14 dígitos");
                if (No(lista[i], "servico") is not JsonArray servicos || servicos.Count == 0) erros.Add($"[{i}].servico: obrigatório");
                else if (servicos.Any(s => Num(s, "valor", "servico") is not > 0)) erros.Add($"[{i}].servico.valor.servico: deve ser maior que zero");
            }
            if (erros.Count > 0) return Erro(400, "Falha na validação do JSON de NFS-e.", new { fields = erros });
            lock (Trava)
            {
                foreach (var d in lista)
                {
                    var atual = Notas.Values.FirstOrDefault(n => n.IdIntegracao == Txt(d, "idIntegracao")
                                                              && n.Cnpj == Digitos(Txt(d, "prestador", "cpfCnpj")));
                    if (atual != null)
                        return Erro(409, $"Já existe uma nota com o idIntegracao {atual.IdIntegracao}.",
                                    new { current = new { id = atual.Id, idIntegracao = atual.IdIntegracao } });
                }
                var protocolo = Guid.NewGuid().ToString();
                var documentos = new List<object>();
                foreach (var d in lista)
                {
                    var n = new Nota { Id = Guid.NewGuid().ToString("N")[..24], IdIntegracao = Txt(d, "idIntegracao")!,
                                       Cnpj = Digitos(Txt(d, "prestador", "cpfCnpj")), Protocolo = protocolo, Doc = d!.AsObject() };
                    Notas[n.Id] = n;
                    documentos.Add(new { idIntegracao = n.IdIntegracao, prestador = n.Cnpj, id = n.Id });
                }
                return Results.Json(new { documents = documentos, message = "Nota(as) em processamento", protocol = protocolo });
            }
        });

        api.MapGet("nfse/{id}", (string id) =>
        {
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                var resposta = Consulta(n);
                if (n.Status == "PROCESSANDO") Processar(n);
                if (n.Resolve == "PROCESSANDO") n.Resolve = "CONCLUIDO";
                return Json(resposta);
            }
        });

        api.MapPost("nfse/cancelar/{id}", async (string id, HttpRequest req) =>
        {
            var motivo = Txt(await Ler(req), "motivo");
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                if (n.Status != "CONCLUIDO") return Erro(400, $"Somente nota autorizada pode ser cancelada (status {n.Status}).");
                n.CancelProtocolo = Guid.NewGuid().ToString();
                if (motivo != null && motivo.Trim().Length < 15)
                    (n.CancelStatus, n.CancelResposta) = ("REJEITADO", "O motivo do cancelamento deve ter ao menos 15 caracteres.");
                else
                    (n.CancelStatus, n.CancelResposta, n.Status) = ("CONCLUIDO", "Cancelamento homologado.", "CANCELADO");
                return Results.Json(new { message = "Cancelamento em processamento", data = new { protocol = n.CancelProtocolo } });
            }
        });

        api.MapGet("nfse/cancelar/status/{protocolo}", (string protocolo) =>
        {
            lock (Trava)
            {
                var n = Notas.Values.FirstOrDefault(x => x.CancelProtocolo == protocolo);
                if (n == null) return Erro(404, $"Protocolo de cancelamento {protocolo} não encontrado.");
                return Results.Json(new { message = "Consulta de cancelamento", data = new { id = n.Id, protocol = protocolo,
                                                                                               status = n.CancelStatus, response = n.CancelResposta } });
            }
        });

        api.MapPost("nfse/resolve/{id}", (string id) =>
        {
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                n.Resolve = "PROCESSANDO";
                return Results.Json(new { message = "Resolve da nota solicitado.", data = new { id } });
            }
        });

        api.MapGet("nfse/pdf/{id}", (string id) =>
        {
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                if (n.Status == "PROCESSANDO") return Erro(202, "Nota em processamento; PDF ainda não disponível.");
                if (n.Status == "REJEITADO") return Erro(400, "Nota rejeitada não tem PDF.");
                if (n.PdfPendente) { n.PdfPendente = false; return Erro(202, "PDF em geração."); }
                return Results.Bytes(Pdf(n), "application/pdf");
            }
        });

        api.MapPost("nfse/pdf/{id}", (string id) =>
        {
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                if (n.Status is not ("CONCLUIDO" or "CANCELADO")) return Erro(400, $"Nota sem PDF (status {n.Status}).");
                n.PdfPendente = true;
                return Results.Json(new { message = "Geração do PDF solicitada.", data = new { id } }, statusCode: 202);
            }
        });

        api.MapGet("nfse/xml/{id}", (string id) =>
        {
            lock (Trava)
            {
                if (!Notas.TryGetValue(id, out var n)) return Erro(404, $"Nota {id} não encontrada.");
                if (n.Status == "PROCESSANDO") return Erro(202, "Nota em processamento; XML ainda não disponível.");
                if (n.Status == "REJEITADO") return Erro(400, "Nota rejeitada não tem XML.");
                return Results.Text(Xml(n), "application/xml", Encoding.UTF8);
            }
        });

        api.MapGet("nfse/upload/{protocolo}", (string protocolo) =>
        {
            lock (Trava)
            {
                var notas = Notas.Values.Where(n => n.Protocolo == protocolo).ToList();
                if (notas.Count == 0) return Erro(404, $"Protocolo {protocolo} não encontrado.");
                if (notas.Any(n => n.Status == "PROCESSANDO")) return Erro(202, "Upload ainda em processamento.");
                return Results.Json(new { protocol = protocolo, documents = notas.Select(n => new { id = n.Id, idIntegracao = n.IdIntegracao,
                                                                                                    status = n.Status, numeroNfse = n.NumeroNfse }) });
            }
        });

        api.MapGet("empresa/{cnpj}", (string cnpj) =>
        {
            lock (Trava)
                return Empresas.TryGetValue(Digitos(cnpj), out var e) ? Json(e) : Erro(404, $"Empresa {cnpj} não encontrada.");
        });

        api.MapPost("empresa", async (HttpRequest req) =>
        {
            if (await Ler(req) is not JsonObject e) return Erro(400, "O corpo deve ser um objeto empresa.");
            var cnpj = Digitos(Txt(e, "cpfCnpj"));
            if (cnpj.Length is not (11 or 14) || string.IsNullOrWhiteSpace(Txt(e, "razaoSocial")))
                return Erro(400, "Falha na validação do JSON de empresa.", new { fields = new[] { "cpfCnpj", "razaoSocial" } });
            lock (Trava)
            {
                if (Empresas.ContainsKey(cnpj)) return Erro(409, $"Empresa {cnpj} já cadastrada.");
                e["cpfCnpj"] = cnpj;
                Empresas[cnpj] = e;
                return Results.Json(new { message = "Cadastro efetuado com sucesso.", data = new { cnpj } });
            }
        });

        api.MapPatch("empresa/{cnpj}", async (string cnpj, HttpRequest req) =>
        {
            if (await Ler(req) is not JsonObject alteracao) return Erro(400, "O corpo deve ser um objeto empresa.");
            lock (Trava)
            {
                if (!Empresas.TryGetValue(Digitos(cnpj), out var e)) return Erro(404, $"Empresa {cnpj} não encontrada.");
                alteracao.Remove("cpfCnpj");
                Mesclar(e, alteracao);
                return Results.Json(new { message = "Empresa alterada com sucesso.", data = new { cnpj = Digitos(cnpj) } });
            }
        });
    }

    static void Mesclar(JsonObject destino, JsonObject origem)
    {
        foreach (var (chave, valor) in origem.ToList())
            if (valor is JsonObject o && destino[chave] is JsonObject d) Mesclar(d, o);
            else destino[chave] = valor?.DeepClone();
    }

    static string Valor(decimal? v) => v?.ToString("0.00", CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// This gives only a one-page plain-text PDF of Helvetica lines, where the real API returns the
    /// formatted NFS-e document.
    /// </summary>
    static byte[] Pdf(Nota n)
    {
        var linhas = new List<string>
        {
            "NFS-e - Nota Fiscal de Serviço Eletrônica" + (n.Status == "CANCELADO" ? " - CANCELADA" : ""),
            $"Número: {n.NumeroNfse}   Código de verificação: {n.CodigoVerificacao}   RPS: {n.RpsSerie}/{n.RpsNumero}",
            $"Prestador: {n.Cnpj}   Local da prestação: {Txt(n.Doc, "cidadePrestacao", "descricao") ?? Txt(n.Doc, "cidadePrestacao", "codigo")}",
            $"Tomador: {Txt(n.Doc, "tomador", "razaoSocial")}   CPF/CNPJ: {Txt(n.Doc, "tomador", "cpfCnpj")}",
        };
        foreach (var s in (No(n.Doc, "servico") as JsonArray)!)
        {
            var texto = (Txt(s, "discriminacao") ?? "").ReplaceLineEndings(" ");
            for (int i = 0; i < Math.Min(texto.Length, 900); i += 90) linhas.Add(texto.Substring(i, Math.Min(90, texto.Length - i)));
            linhas.Add($"Valor do serviço: R$ {Valor(Num(s, "valor", "servico"))}   ISS: {Valor(Num(s, "iss", "aliquota"))}% R$ {Valor(Num(s, "iss", "valor"))}" +
                       $"   Líquido: R$ {Valor(Num(s, "valor", "liquido"))}");
        }
        var conteudo = new StringBuilder("BT /F1 10 Tf 40 800 Td 14 TL\n");
        foreach (var l in linhas)
            conteudo.Append('(').Append(string.Concat(l.Select(c => c > 255 ? "?" : c is '(' or ')' or '\\' ? "\\" + c : c.ToString()))).Append(") '\n");
        conteudo.Append("ET");
        string[] objetos =
        [
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {conteudo.Length} >>\nstream\n{conteudo}\nendstream",
        ];
        // Latin-1: one byte per character, so string positions are byte offsets.
        var pdf = new StringBuilder("%PDF-1.4\n");
        var posicoes = new List<int>();
        for (int i = 0; i < objetos.Length; i++)
        {
            posicoes.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
        }
        var xref = pdf.Length;
        pdf.Append($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
        foreach (var p in posicoes) pdf.Append($"{p:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    /// <summary>
    /// The XML is built from the sent JSON and carries no signature, unlike an authorized NFS-e
    /// XML, which is digitally signed.
    /// </summary>
    static string Xml(Nota n)
    {
        static XElement? Opc(string nome, object? valor) =>
            valor is null or "" ? null : new XElement(nome, valor is decimal d ? d.ToString(CultureInfo.InvariantCulture) : valor);

        static XElement? IbsCbs(JsonNode? v)
        {
            if (v == null) return null;
            decimal? uf = Num(v, "valorIbsEstadual"), mun = Num(v, "valorIbsMunicipal");
            return new XElement("IBSCBS",
                Opc("vBC", Num(v, "baseCalculo")),
                Opc("pIBSUF", Num(v, "aliquotaIbsEstadual")), Opc("pRedAliqUF", Num(v, "resumo", "ibsEstadual", "percentualReducao")),
                Opc("pAliqEfetUF", Num(v, "resumo", "ibsEstadual", "aliquotaEfetiva")),
                Opc("pIBSMun", Num(v, "aliquotaIbsMunicipal")), Opc("pRedAliqMun", Num(v, "resumo", "ibsMunicipal", "percentualReducao")),
                Opc("pAliqEfetMun", Num(v, "resumo", "ibsMunicipal", "aliquotaEfetiva")),
                Opc("pCBS", Num(v, "aliquotaCbs")), Opc("pRedAliqCBS", Num(v, "resumo", "cbsFederal", "percentualReducao")),
                Opc("pAliqEfetCBS", Num(v, "resumo", "cbsFederal", "aliquotaEfetiva")),
                Opc("vIBSTot", uf == null && mun == null ? null : (uf ?? 0) + (mun ?? 0)),
                Opc("vIBSUF", uf), Opc("vIBSMun", mun), Opc("vCBS", Num(v, "valorCbs")));
        }

        var nfse = new XElement("NFSe", new XElement("infNFSe", new XAttribute("Id", "NFS" + n.Id),
            new XElement("nNFSe", n.NumeroNfse), new XElement("cVerif", n.CodigoVerificacao),
            new XElement("dhProc", n.Recebida.ToString("yyyy-MM-ddTHH:mm:ss")), new XElement("idIntegracao", n.IdIntegracao),
            new XElement("RPS", new XElement("serie", n.RpsSerie), new XElement("numero", n.RpsNumero)),
            new XElement("prest", new XElement("CNPJCPF", n.Cnpj)),
            new XElement("toma", Opc("CNPJCPF", Txt(n.Doc, "tomador", "cpfCnpj")), Opc("xNome", Txt(n.Doc, "tomador", "razaoSocial"))),
            ((No(n.Doc, "servico") as JsonArray)!).Select(s => new XElement("serv",
                Opc("cNBS", Txt(s, "codigoNbs")), Opc("xDescServ", Txt(s, "discriminacao")),
                Opc("vServ", Num(s, "valor", "servico")), Opc("pISS", Num(s, "iss", "aliquota")), Opc("vISS", Num(s, "iss", "valor")),
                IbsCbs(No(s, "ibscbs", "valores")))),
            n.Status == "CANCELADO" ? new XElement("cancelamento", new XElement("protocolo", n.CancelProtocolo)) : null));
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + nfse.ToString(SaveOptions.DisableFormatting);
    }
}
