/*
 * Finds which invoice numbers in a list are not yet in mbiz.dokument_sp for one contractor. It
 * joins an inline VALUES table of the numbers against that table and keeps the unmatched ones.
 */
using Dapper;
using Devart.Data.PostgreSql;
using SelroTro.MotoDB;
using System;
using System.Linq;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public class OnlineInvoiceRepository
    {
        public string[] GetInvoicesNotExistingInDatabase(string[] numeryFaktur, int kontr_id)
        {
            // With no numbers the VALUES list would be empty and the SQL invalid, so the method
            // returns early.
            if (numeryFaktur == null || numeryFaktur.Length == 0)
                return new string[0];

            var tableValuesString = string.Empty;
            var param = new DynamicParameters();
            // Gives each number its own parameter: ["F1","F2"] becomes "(:par0),(:par1)" with
            // par0=F1 and par1=F2.
            for (int i = 0; i < numeryFaktur.Count(); i++)
            {
                tableValuesString += string.Format("(:par{0}),", i);
                param.Add(string.Format("par{0}", i), numeryFaktur[i]);
            }
            tableValuesString = tableValuesString.TrimEnd(',');
            param.Add("kontr_id", kontr_id);

            string strFind = string.Format(@"SELECT v.importNumer
                                FROM (VALUES {0}) v(importNumer)
                                LEFT OUTER JOIN mbiz.dokument_sp AS sp ON sp.nr_fakt_dostawcy = v.importNumer AND sp.kontr_id = :kontr_id
                                WHERE sp.nr_fakt_dostawcy IS NULL
                                ORDER BY v.importNumer", tableValuesString);

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                // PostgreSQL folds the unquoted alias importNumer to lowercase, hence
                // z.importnumer.
                return connectionMB.Query(strFind, param).Select(z => (string)z.importnumer).ToArray();
            }


        }
    }
}
