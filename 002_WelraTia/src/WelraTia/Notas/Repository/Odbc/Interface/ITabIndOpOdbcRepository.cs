namespace WelraTia.Notas.Repository.Odbc.Interface;

/// <summary>
/// Só fornece as colunas de TABINDOP para os SELECTs com JOIN dos outros repositórios ODBC.
/// </summary>
public interface ITabIndOpOdbcRepository
{
    /// <summary>
    /// Columns must stay table-qualified and aliased to match property names.
    /// </summary>
    string GetColunasSelect();
}
