/*
 * Generic repository contract for reference-type entities that offers only adding.
 */
namespace WelraTia.Notas.Repository.Interface
{
    public interface IRepository<T>
    where T : class
    {
        void Add(T tabela);
    }
}
