/*
 * EF Core context for the Notas data that exposes each entity table as a virtual DbSet. Its model
 * comes only from EF Core conventions over those entity types, because OnModelCreating adds no
 * configuration.
 */
using Microsoft.EntityFrameworkCore;
using SmartDatabaseMappings.Model;

namespace WelraTia.Notas.DatabaseContext
{
	public class NotasDbContext : DbContext
	{
		/// <summary>
		/// Sets are virtual, so test doubles or proxies can override them.
		/// </summary>
		public virtual DbSet<Atv> Atvs { get; set; }

		public virtual DbSet<Bai> Bais { get; set; }

		public virtual DbSet<Cde> Cdes { get; set; }

		public virtual DbSet<CepTit> CepTits { get; set; }

		public virtual DbSet<EmpNfpn> EmpNfpns { get; set; }

        public virtual DbSet<Emp> Emps { get; set; }

        public virtual DbSet<EmpCfg> EmpCfgs { get; set; }

        public virtual DbSet<EmpImp> EmpImps { get; set; }

        public virtual DbSet<EmpRenrorio> EmpRenrorios { get; set; }

        public virtual DbSet<Mte> Mtes { get; set; }

        public virtual DbSet<Nfl> Nfls { get; set; }

        public virtual DbSet<Nfs> Nfss { get; set; }

        public virtual DbSet<Nfx> Nfxs { get; set; }

        public virtual DbSet<Pac> Pacs { get; set; }

        public virtual DbSet<Pai> Pais { get; set; }

        public virtual DbSet<Pdc> Pdcs { get; set; }

        public virtual DbSet<Psv> Psvs { get; set; }

        public virtual DbSet<Str> Strs { get; set; }

        public virtual DbSet<TabIndOp> TabIndOps { get; set; }

        public NotasDbContext()
		{
		}

		/// <summary>
		/// Typed options, for example from dependency injection, carry the provider and connection
		/// settings to the base context.
		/// </summary>
		public NotasDbContext(DbContextOptions<NotasDbContext> options)
			: base(options)
		{
		}

		/// <summary>
		/// Left empty, so keys, relations and column names come only from EF Core conventions.
		/// </summary>
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{
		}
	}
}
