/*
 * Writes one error row to mbiz.log_bledow per call, on a connection that is opened for that call
 * and then disposed.
 */
using System;
using OnlineSuppliers.Structures.Interfaces;
using Dapper;
using SelroTro.MotoDB;
using Devart.Data.PostgreSql;
using OnlineSuppliers.Structures;

namespace OnlineSuppliers.SupplierLogger
{
    public class SupplierDbLogger : ISupplierLogger
    {
        public void LogError(int supplier, string method, string exceptionMessage)
        {
            var query = @"INSERT INTO mbiz.log_bledow( funkcja, opis, data)
    VALUES (:funkcja, :opis, :data);";

            using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
            {
                // The supplier number is cast to Enums.SupplierInterfaces before formatting, and a
                // number with no matching member prints as itself, so 7 with method "Send" gives
                // "7-Send". The timestamp is local time, and the scalar result is discarded.
                connection.ExecuteScalar<string>(query, new
                {
                    funkcja = String.Format("{0}-{1}", (Enums.SupplierInterfaces)supplier, method),
                    opis = exceptionMessage,
                    data = DateTime.Now
                });
            }
        }
    }
}
