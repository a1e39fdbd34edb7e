using WelraTia.Notas.DatabaseContext;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository
{
    public class Repository<T> : IRepository<T>
    where T : class
    {
        private NotasDbContext ng;
        public Repository(NotasDbContext db)
        {
            ng = db;
        }
        public void Add(T tabela)
        {
            ng.Add(tabela);
        }

    }
}
