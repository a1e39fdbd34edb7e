/*
 * Generic repository that writes through the NotasDbContext given to its constructor and keeps it
 * for its own lifetime.
 */
using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository
{
    public class Repository<T> : IRepository<T>
    where T : class
    {
        private NotasDbContext _db;
        public Repository(NotasDbContext db)
        {
            _db = db;
        }
        public void Add(T tabela)
        {
            // This only marks the entity as Added in the context; the row is inserted when
            // SaveChanges runs elsewhere.
            _db.Add(tabela);
        }

    }
}
