namespace WelraTia.Notas.Repository.Odbc.Interface;

/// <summary>
/// Só fornece as colunas de STR para os SELECTs com JOIN dos outros repositórios ODBC.
/// </summary>
public interface IStrOdbcRepository
{
    /// <summary>
    /// NflOdbcRepository.GetForNota uses these columns; keep them prefixed with STR.
    /// </summary>
    string GetColunasSelect();
}
