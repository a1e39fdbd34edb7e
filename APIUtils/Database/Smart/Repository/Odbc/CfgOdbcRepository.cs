/*
 * Checks that an ODBC tenant's CFG table answers a count query; the count is discarded and true is
 * returned.
 */
using APIUtils.Database.Smart.Repository.Interface;

namespace APIUtils.Database.Smart.Repository.Odbc;

public class CfgOdbcRepository(TransactionContextOdbc ctx) : ConnectionOdbcRepository(ctx), ICfgRepository
{
    public async Task<bool> Get()
    {
        await QueryFirstOrDefaultAsync<int>("SELECT COUNT(*) AS Total FROM CFG");
        return true;
    }
}
