/*
 * Reads company (Emp) records through the shared NotasDbContext, looking them up by company code,
 * or by CNPJ and city. Each query runs asynchronously and loads its matches into a list. The first
 * element is then taken in memory, so a missing company gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraTia.Notas.DatabaseContext.DTO;
using WelraTia.Notas.DatabaseContext.Model;
using Microsoft.EntityFrameworkCore;
using WelraTia.Notas.DatabaseContext.SqlServerOracle;
using WelraTia.Notas.Repository.SqlServerOracle.Interface;
using WelraTia.Notas.Repository.Interface;

namespace WelraTia.Notas.Repository.SqlServerOracle
{
    /// <summary>
    /// Repositório para tabela Emp, para os bancos: SQLServer e Oracle.
    /// </summary>
    public class EmpSqlServerOracleRepository : RepositorySqlServerOracleNotas<Emp>, IEmpSqlServerOracleRepository, IEmpRepository
    {
        /// <summary>
        /// Same context instance handed to the base repository, kept here for queries across
        /// several tables.
        /// </summary>
        private NotasDbContext dbContext;

        public EmpSqlServerOracleRepository(NotasDbContext db) : base(db)
        {
            dbContext = db;
        }

        /// <summary>
        /// Retorna o primeiro registro que atenda a query.
        /// </summary>
        public async Task<DtoEmpTomador> GetByKey(int codigoEmpresa)
        {
            // Each DefaultIfEmpty makes a left outer join, so a company with no EmpRenrorio, Cde
            // or EmpNfpn row still appears, with null in that part. The decimal? cast makes the
            // city key type match EmpCdeCod.
            List<DtoEmpTomador> result = 
                await (from emp in dbContext.Emps
                       join empRenrorio in dbContext.EmpRenrorios on emp.EmpCod equals empRenrorio.EmpRenrorioEmpCod into empRenrorios
                       from empRenrorio in empRenrorios.DefaultIfEmpty()
                       join cde in dbContext.Cdes on emp.EmpCdeCod equals (decimal?)cde.CdeCod into cdes
                       from cde in cdes.DefaultIfEmpty()
                       join empNfpn in dbContext.EmpNfpns on emp.EmpCod equals empNfpn.EmpNfpnCod into empNfpns
                       from empNfpn in empNfpns.DefaultIfEmpty()
                       where emp.EmpCod == codigoEmpresa
                       select new DtoEmpTomador
                       {
                           Emp = emp,
                           EmpRenrorio = empRenrorio,
                           Cde = cde,
                           EmpNfpn = empNfpn
                       })
                    .ToListAsync();

            // Several matching rows in a joined table produce several results; with no ordering,
            // which one comes first is not defined.
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Retorna o complemento do endereço da empresa a partir do código.
        /// </summary>
        /// <param name="codigoEmpresa">O código da empresa.</param>
        /// <returns>O complemento do endereço da empresa.</returns>
        public async Task<string> GetEnderecoComplemento(int codigoEmpresa)
        {
            // The complement is only returned when some CepTits row has ChaveTipo equal to the
            // company's EmpEndTpLog. Otherwise the result is null, exactly as when the company
            // does not exist.
            List<string> result = await dbContext.Emps.Where(emp =>
                emp.EmpCod == codigoEmpresa &&
                dbContext.CepTits.Any(c => c.ChaveTipo == emp.EmpEndTpLog))
                .Select(e => e.EmpEndComplemento).ToListAsync();

            return result.FirstOrDefault();
        }

        public async Task<string> GetNomeFantasiaByCnpjAndCidade(string cnpj, decimal? cidade)
        {
            // Both CNPJ and city code must match; if several companies match, an unordered first
            // name fantasia is returned.
            List<string> result = await dbContext.Emps.Where(emp =>
                emp.EmpCgc == cnpj &&
                emp.EmpCdeCod == cidade)
                .Select(e => e.EmpNomeFantasia).ToListAsync();

            return result.FirstOrDefault();
        }

        public async Task<DtoAliquotas> GetAliquotas(int codigoEmpresa)
        {
            // Null default rates become 0, so a company with no ISS rate gives Iss = 0. A missing
            // company still returns null, which lets callers tell it apart from zero rates.
            List<DtoAliquotas> result =
                await dbContext.Emps
                    .Where(emp => emp.EmpCod == codigoEmpresa)
                    .Select(emp => new DtoAliquotas
                     {
                         Iss = emp.EmpIssPadrao ?? 0,
                         Irrf = emp.EmpIrrfPadrao ?? 0,
                         Inss = emp.EmpInssPadrao ?? 0,
                         Pis = emp.EmpPisPadrao ?? 0,
                         Cofins = emp.EmpCofinsPadrao ?? 0,
                         Csll = emp.EmpCsslPadrao ?? 0
                     })
                    .ToListAsync();

            return result.FirstOrDefault();
        }

        public async Task<string> GetCnpjByKey(int codigoEmpresa)
        {
            // Null here means either no such company or a company whose EmpCgc is null.
            List<string> result = await dbContext.Emps.Where(emp => emp.EmpCod == codigoEmpresa).Select(e => e.EmpCgc).ToListAsync();
            return result.FirstOrDefault();
        }

        public async Task<string> GetCnae(int codigoEmpresa) 
        {
            List<string> result = await dbContext.Emps.Where(emp => emp.EmpCod == codigoEmpresa).Select(e => e.EmpCnae).ToListAsync();
            return result.FirstOrDefault();
        }
    }
}
