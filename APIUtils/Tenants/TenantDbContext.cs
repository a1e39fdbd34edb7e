using Microsoft.EntityFrameworkCore;

namespace APIUtils.Tenants;

/// <summary>
/// Contexto EF sem entidades sobre a conexão do tenant SQL Server/Oracle, para as tabelas do SMART lidas pela biblioteca (CFG, INI).
/// </summary>
public class TenantDbContext(DbContextOptions<TenantDbContext> options) : DbContext(options);
