/*
 * Builds a new, unopened PostgreSQL connection from the MOTODB_POSTGRES environment variable, and
 * each caller owns and disposes it.
 */
using System;
using Devart.Data.PostgreSql;

namespace SelroTro.MotoDB
{
    public class SVDBManager
    {
        public PgSqlConnection GetConnectionPostG()
        {
            return new PgSqlConnection(Environment.GetEnvironmentVariable("MOTODB_POSTGRES"));
        }
    }
}
