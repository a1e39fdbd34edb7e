namespace WelraTia.Common.Repository.Interface
{
    /// <summary>
    /// Implementations return the next number for a type and series.
    /// </summary>
    public interface ICntRepository
    {
        /// <summary>
        /// Gera valor sequencial
        /// </summary>
        Task<int> GenerateNext(string cntTipo, short cntSerie);
    }
}
