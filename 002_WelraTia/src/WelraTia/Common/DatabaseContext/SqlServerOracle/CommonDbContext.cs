/*
 * Entity Framework Core context that exposes Privinex rows through RequestLogs; the consumer
 * service uses its Database to test connectivity.
 */
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Common.DatabaseContext.SqlServerOracle;

public class CommonDbContext : DbContext
{
    public virtual DbSet<Privinex> RequestLogs { get; set; }

    public CommonDbContext()
        : base()
    {

    }

    public CommonDbContext(DbContextOptions<CommonDbContext> options)
    : base(options)
    {
    }
}
