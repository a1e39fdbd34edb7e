/*
 * EF Core context with a single set of Privinex entities, built either without arguments or from
 * injected typed options.
 */
using Microsoft.EntityFrameworkCore;
using SmartDatabaseMappings.Model;

namespace WelraTia.Common.DatabaseContext
{
	public class CommonDbContext : DbContext
  {
    public virtual DbSet<Privinex> RequestLogs { get; set; }

		public CommonDbContext()
		{
		}

		public CommonDbContext(DbContextOptions<CommonDbContext> options)
			: base(options)
		{
		}
	}

}
