/*
 * Entity Framework Core context exposing one DbSet per model table, with its database provider
 * taken from the options it receives. All table, column, key and precision mapping comes from the
 * attributes on the model classes, because OnModelCreating adds no configuration of its own.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using WelraTia.Notas.DatabaseContext.Model;

namespace WelraTia.Notas.DatabaseContext.SqlServerOracle
{
    public class NotasDbContext : DbContext
    {
        /// <summary>
        /// The null! initializers only quiet nullable warnings. DbContext assigns every public
        /// DbSet property itself when it is constructed.
        /// </summary>
        public virtual DbSet<Atv> Atvs { get; set; } = null!;
        public virtual DbSet<Bai> Bais { get; set; } = null!;
        public virtual DbSet<Cde> Cdes { get; set; } = null!;
        public virtual DbSet<CepTit> CepTits { get; set; } = null!;
        public virtual DbSet<Cti> Ctis { get; set; } = null!;
        public virtual DbSet<EmpNfpn> EmpNfpns { get; set; } = null!;
        public virtual DbSet<Emp> Emps { get; set; } = null!;
        public virtual DbSet<EmpCfg> EmpCfgs { get; set; } = null!;
        public virtual DbSet<EmpImp> EmpImps { get; set; } = null!;
        public virtual DbSet<EmpRenrorio> EmpRenrorios { get; set; } = null!;
        public virtual DbSet<Mte> Mtes { get; set; } = null!;
        public virtual DbSet<Nfl> Nfls { get; set; } = null!;
        public virtual DbSet<Nfs> Nfss { get; set; } = null!;
        public virtual DbSet<Nfx> Nfxs { get; set; } = null!;
        public virtual DbSet<Mns> Mnss { get; set; } = null!;
        public virtual DbSet<Pac> Pacs { get; set; } = null!;
        public virtual DbSet<Pai> Pais { get; set; } = null!;
        public virtual DbSet<Pdc> Pdcs { get; set; } = null!;
        public virtual DbSet<Psv> Psvs { get; set; } = null!;
        public virtual DbSet<Str> Strs { get; set; } = null!;
        public virtual DbSet<TabCst> TabCsts { get; set; } = null!;
        public virtual DbSet<TabIndOp> TabIndOps { get; set; } = null!;
        public virtual DbSet<TabNbs> TabNbss { get; set; } = null!;
        public virtual DbSet<TabNbsAliq> TabNbsAliqs { get; set; } = null!;

        /// <summary>
        /// With no options, a provider has to be configured some other way before this context can
        /// run a query.
        /// </summary>
        public NotasDbContext()
        {
        }

        /// <summary>
        /// Used when dependency injection, or the caller, supplies options with the provider
        /// already chosen.
        /// </summary>
        public NotasDbContext(DbContextOptions<NotasDbContext> options)
            : base(options)
        {
        }

        // As colunas do SMART aceitam NULL (os getters dos modelos tratam null): a anotação "string" não torna a coluna obrigatória.
        protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
        {
            configurationBuilder.Conventions.Remove(typeof(NonNullableReferencePropertyConvention));
        }

        /// <summary>
        /// Nothing is added here. Because the models use _camelCase backing fields, EF Core by
        /// default reads and writes those fields directly, so Normalize and Trim apply to
        /// application code that goes through the properties.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {

        }

    }
}
