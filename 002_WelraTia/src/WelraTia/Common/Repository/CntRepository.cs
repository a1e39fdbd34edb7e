/*
 * Hands out the next number of a counter row in table CNT, keyed by type and series. GenerateNext
 * sends ODBC tenants to CntOdbcRepository, then picks the Oracle or SQL Server path from the EF
 * Core provider. Each path increments the row and reads the new value in one statement. If no row
 * matched, it inserts the row with 1 and returns 1. Both paths open the context connection
 * themselves, wrap any exception in GalronixDbException and close the connection in finally.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using WelraTia.Common.Exceptions;
using WelraTia.Common.DatabaseContext.SqlServerOracle;
using APIUtils.Database.Smart.Repository.Interface;
using APIUtils.Database.Smart.Repository.Odbc;
using APIUtils.Tenants.Interface;

namespace WelraTia.Common.Repository
{
    /// <summary>
    /// Contador CNT de um tenant SQL Server/Oracle; tenants ODBC seguem para o <see cref="CntOdbcRepository"/>.
    /// </summary>
    public class CntRepository : ICntRepository
    {
        private CommonDbContext _db;
        private ITenantsService _tenantsService;
        private CntOdbcRepository _cntOdbcRepository;
        public CntRepository(CommonDbContext db, ITenantsService tenantsService, CntOdbcRepository cntOdbcRepository)
        {
            _db = db;
            _tenantsService = tenantsService;
            _cntOdbcRepository = cntOdbcRepository;
        }
        public async Task<int> GenerateNext(string cntTipo, short cntSerie = 0)
        {
            // The tenant check runs first, so the provider check is reached only for non-ODBC
            // tenants; cntSerie defaults to 0 when omitted.
            if (_tenantsService.IsOdbc())
                return await _cntOdbcRepository.GenerateNext(cntTipo, cntSerie);
            if (_db.Database.IsOracle())
                return await GenerateNextOracle(cntTipo, cntSerie);
            else
                return await GenerateNextServer(cntTipo, cntSerie);
        }

        private async Task<int> GenerateNextServer(string cntTipo, short cntSerie)
        {
            try
            {
                await using (var cmd = _db.Database.GetDbConnection().CreateCommand())
                {
                    // OUTPUT inserted.CNT_NUM returns the value after the increment, so a stored
                    // 41 yields 42; with no matching row nothing is output and ExecuteScalarAsync
                    // gives null.
                    cmd.CommandText = $@"UPDATE CNT
                                SET CNT_NUM = CNT_NUM + 1
                                OUTPUT inserted.CNT_NUM
                                WHERE CNT_TIPO = @tipo AND CNT_SERIE = @serie";

                    cmd.Parameters.Add(new SqlParameter("@tipo", cntTipo));
                    cmd.Parameters.Add(new SqlParameter("@serie", cntSerie));

                    // The command comes from the context's own connection, so it is opened through
                    // the context and closed the same way in finally.
                    await _db.Database.OpenConnectionAsync();

                    var result = await cmd.ExecuteScalarAsync();

                    // A null or DBNull result means no counter row exists yet for this type and
                    // series.
                    if (result != null && result != DBNull.Value)
                        return Convert.ToInt32(result);
                    else
                    {
                        // The same command is reused, so @tipo and @serie stay bound; the trailing
                        // SELECT 1 makes the scalar result 1, the first number of the new counter.
                        cmd.CommandText = @$"INSERT INTO CNT (CNT_TIPO, CNT_SERIE, CNT_NUM)
                                VALUES (@tipo, @serie, 1);
                                SELECT 1;";

                        result = await cmd.ExecuteScalarAsync();

                        return Convert.ToInt32(result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure, after the exception has been wrapped.
                await _db.Database.CloseConnectionAsync();
            }
        }
        private async Task<int> GenerateNextOracle(string cntTipo, short cntSerie)
        {
            try
            {
                await using (var cmd = _db.Database.GetDbConnection().CreateCommand())
                {
                    // RETURNING writes the incremented value into the output parameter rather than
                    // a result set, so ExecuteNonQueryAsync is used and rowsAffected tells whether
                    // a row matched.
                    cmd.CommandText = $@"UPDATE CNT
                                SET CNT_NUM = CNT_NUM + 1
                                WHERE CNT_TIPO = :tipo AND CNT_SERIE = :serie
                                RETURNING CNT_NUM INTO :novoValor";

                    cmd.Parameters.Add(new OracleParameter("tipo", cntTipo));
                    cmd.Parameters.Add(new OracleParameter("serie", cntSerie));
                    var outParam = new OracleParameter("novoValor", OracleDbType.Int32)
                    {
                        Direction = ParameterDirection.Output
                    };
                    cmd.Parameters.Add(outParam);

                    await _db.Database.OpenConnectionAsync();
                    int rowsAffected = await cmd.ExecuteNonQueryAsync();

                    if (rowsAffected > 0)
                        return ((Oracle.ManagedDataAccess.Types.OracleDecimal)outParam.Value).ToInt32();
                    else
                    {
                        // Clear also removes outParam, so tipo, serie and outParam are all added
                        // again below, with the output value reset to null.
                        cmd.Parameters.Clear();
                        cmd.CommandText = @$"INSERT INTO CNT (CNT_TIPO, CNT_SERIE, CNT_NUM)
                                VALUES (:tipo, :serie, 1)
                                RETURNING CNT_NUM INTO :novoValor";

                        cmd.Parameters.Add(new OracleParameter("tipo", cntTipo));
                        cmd.Parameters.Add(new OracleParameter("serie", cntSerie));
                        outParam.Value = null;
                        cmd.Parameters.Add(outParam);

                        await cmd.ExecuteNonQueryAsync();
                        // The insert returns the stored CNT_NUM, which is 1.
                        return ((Oracle.ManagedDataAccess.Types.OracleDecimal)outParam.Value).ToInt32();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new GalronixDbException(ex.Message, ex);
            }
            finally
            {
                await _db.Database.CloseConnectionAsync();
            }
        }
    }
}
