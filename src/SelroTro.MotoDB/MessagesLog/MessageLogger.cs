/*
 * Logs request/response pairs to mbiz.log_komunikatow through Dapper: LogRequest inserts a row
 * stamped with local time and returns its generated id, and LogResponse later sets status and
 * response on that row. Each call opens its own connection from SVDBManager and disposes it, so
 * nothing is shared between calls.
 */
using System;
using Dapper;
using Devart.Data.PostgreSql;

namespace SelroTro.MotoDB.MessagesLog
{
    public class MessageLogger
    {
        public int LogRequest(Modules module, int partnerId, string partnerName, int methodId, string methodName,
            string guid, int pbrId, string request)
        {
            // RETURNING id lets ExecuteScalar return the new row's id in the same round trip, and
            // the module is stored by name, so Modules.OnlineSuppliers writes the text
            // OnlineSuppliers.
            var query = @"INSERT INTO mbiz.log_komunikatow(modul, partner_id, partner_nazwa, metoda_id, metoda_nazwa, guid, pbr_id, zapytanie, data_zapytania)
    VALUES (:modul, :partner_id, :partner_nazwa, :metoda_id, :metoda_nazwa, :guid, :pbr_id, :zapytanie, :data_zapytania)
    RETURNING id;";

            using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
            {
                return connection.ExecuteScalar<int>(query, new
                {
                    modul = module.ToString(),
                    partner_id = partnerId,
                    partner_nazwa = partnerName,
                    metoda_id = methodId,
                    metoda_nazwa = methodName,
                    guid = guid,
                    pbr_id = pbrId,
                    zapytanie = request,
                    data_zapytania = DateTime.Now
                });
            }
        }

        public void LogResponse(int requestId, string responseStatus, string response)
        {
            var query = @"UPDATE mbiz.log_komunikatow SET status = :status, odpowiedz = :odpowiedz WHERE id = :id";

            using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
            {
                connection.Execute(query, new { status = responseStatus, odpowiedz = response, id = requestId });
            }
        }
    }
}
