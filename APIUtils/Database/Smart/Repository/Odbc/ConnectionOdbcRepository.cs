/*
 * Runs SQL on the scope's shared ODBC transaction and maps rows onto objects by column alias,
 * ignoring case. Query methods read each row into a dictionary, remember the last one and map it.
 * TrataRetorno maps that same remembered row onto a second type, so it must follow a query on the
 * same instance. Commit goes to the shared context, so it confirms the writes of every ODBC
 * repository in the scope.
 */
using System.Data.Common;
using System.Globalization;
using System.Reflection;

namespace APIUtils.Database.Smart.Repository.Odbc;

/// <summary>
/// Base dos repositórios ODBC: executa o SQL na transação do escopo e preenche as propriedades
/// pelos apelidos das colunas, sem diferenciar maiúsculas (o PostgreSQL devolve os apelidos em minúsculas).
/// A linha lida por último fica guardada para <see cref="TrataRetorno{T}"/>.
/// </summary>
public abstract class ConnectionOdbcRepository(TransactionContextOdbc ctx)
{
    /// <summary>
    /// This is null after a query that returned no rows, so TrataRetorno then returns default.
    /// </summary>
    private Dictionary<string, object?>? _ultimaLinha;

    protected async Task<T?> QueryFirstOrDefaultAsync<T>(string sql)
    {
        using var cmd = ctx.CreateCommand(sql);
        using var reader = await cmd.ExecuteReaderAsync();
        // Only the first row is read, and any further rows are ignored.
        _ultimaLinha = await reader.ReadAsync() ? LerLinha(reader) : null;
        return _ultimaLinha == null ? default : Mapear<T>(_ultimaLinha, false);
    }

    protected async Task<IEnumerable<T>> QueryAsync<T>(string sql)
    {
        using var cmd = ctx.CreateCommand(sql);
        using var reader = await cmd.ExecuteReaderAsync();
        var lista = new List<T>();
        while (await reader.ReadAsync())
        {
            _ultimaLinha = LerLinha(reader);
            // After the loop this holds the final row, which is the one TrataRetorno maps.
            lista.Add(Mapear<T>(_ultimaLinha, false)!);
        }
        return lista;
    }

    /// <summary>
    /// Preenche outro tipo com as colunas da linha lida por último (as outras tabelas de um JOIN);
    /// null quando nenhuma coluna dele veio preenchida.
    /// </summary>
    protected T? TrataRetorno<T>() => _ultimaLinha == null ? default : Mapear<T>(_ultimaLinha, true);

    protected async Task<int> ExecuteAsync(string sql)
    {
        using var cmd = ctx.CreateCommand(sql);
        return await cmd.ExecuteNonQueryAsync();
    }

    public Task Commit() => ctx.Commit();

    /// <summary>
    /// Empty text becomes NULL as well as null text. Quotes inside the value are kept as they are;
    /// LwlOdbcRepository doubles them before calling.
    /// </summary>
    protected static string InsereStringSeNulo(string? valor) => string.IsNullOrEmpty(valor) ? "NULL" : $"'{valor}'";

    protected static string InsereIntegerSeNulo(int? valor) => valor?.ToString(CultureInfo.InvariantCulture) ?? "NULL";

    /// <summary>
    /// Invariant culture keeps the dot separator, so 1234.5 is written as 1234.5 and not as 1234,5.
    /// </summary>
    protected static string InsereDecimalSeNulo(decimal? valor) => valor?.ToString(CultureInfo.InvariantCulture) ?? "NULL";

    protected static string InsereDateTimeSeNulo(DateTime? valor) => valor == null ? "NULL" : InsereDateTime(valor.Value);

    protected static string InsereDateTime(DateTime valor) => $"'{valor:yyyy-MM-dd HH:mm:ss}'";

    private static Dictionary<string, object?> LerLinha(DbDataReader reader)
    {
        // Case-insensitive keys let the alias IniSecao match a column that comes back as inisecao.
        var linha = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < reader.FieldCount; i++)
            linha[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
        return linha;
    }

    private static T? Mapear<T>(Dictionary<string, object?> linha, bool nuloSeVazio)
    {
        var tipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        // Scalar targets take the first value the dictionary yields, which for a single-column
        // query such as SELECT COUNT(*) is that column.
        if (tipo == typeof(string) || tipo.IsPrimitive || tipo == typeof(decimal) || tipo == typeof(DateTime))
            return (T?)Converter(linha.Values.FirstOrDefault(), tipo);

        var objeto = Activator.CreateInstance(tipo)!;
        bool preenchido = false;
        foreach (var prop in tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // Properties that match no column, or whose column is NULL, keep their defaults.
            if (!prop.CanWrite || !linha.TryGetValue(prop.Name, out var valor) || valor == null)
                continue;
            prop.SetValue(objeto, Converter(valor, prop.PropertyType));
            preenchido = true;
        }
        // nuloSeVazio is true only when called from TrataRetorno: a JOIN side with no filled
        // column yields null instead of an empty object.
        return nuloSeVazio && !preenchido ? default : (T)objeto;
    }

    private static object? Converter(object? valor, Type destino)
    {
        if (valor == null)
            return null;
        var tipo = Nullable.GetUnderlyingType(destino) ?? destino;
        if (tipo.IsInstanceOfType(valor))
            return valor;
        if (tipo == typeof(string))
            return Convert.ToString(valor, CultureInfo.InvariantCulture);
        // Values of another type go through IConvertible, so a long COUNT result becomes an int.
        return Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
    }
}
