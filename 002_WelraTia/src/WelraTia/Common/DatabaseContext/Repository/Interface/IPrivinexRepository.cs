/*
 * Contract for persisting Privinex records: Add takes one record, and Commit finishes the work.
 */
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.Repository.Interface
{
    public interface IPrivinexRepository
    {
        public void Add(Privinex tabela);

        Task Commit();
    }
}
