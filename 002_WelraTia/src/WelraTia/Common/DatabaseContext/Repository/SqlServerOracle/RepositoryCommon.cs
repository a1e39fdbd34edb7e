/*
 * Generic Entity Framework Core repository over one CommonDbContext. Add, Update and Delete only
 * mark entities in the context's change tracker, and nothing reaches the database until Commit
 * calls SaveChangesAsync, which writes every pending change in that context together.
 */
using APIUtils.Database.Smart.Repository.Interface;
using Microsoft.EntityFrameworkCore;

namespace WelraTia.Common.DatabaseContext.Repository.SqlServerOracle
{
    using WelraTia.Common.DatabaseContext.SqlServerOracle;

    public class RepositoryCommon<T> : IRepository<T> where T : class
    {
        private CommonDbContext _db;

        public RepositoryCommon(CommonDbContext db)
        {
            _db = db;
        }

        public void Add(T tabela)
        {
            _db.Add(tabela);
        }

        public void Update(T tabela)
        {
            _db.Update(tabela);
        }

        public void Delete(T tabela)
        {
            _db.Remove(tabela);
        }

        public async Task Commit()
        {
            await _db.SaveChangesAsync();
        }
    }
}
