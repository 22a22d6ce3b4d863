/*
 * Reads the online suppliers that are active and set to place orders automatically, along with
 * each one's order priority, from the PostgreSQL connection, for use by the order pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures.Dto;
using OnlineSuppliers.Structures.Interfaces;

namespace OnlineSuppliers.Infrastructure.Repositories
{
    public class OnlineSupplierPipelineRepository : ISupplierPipelineDbConfiguration
    {
        public List<OnlineSupplierForPipeline> GetSuppliersForOrderPipeline(int branchId)
        {
            // The column aliases match the OnlineSupplierForPipeline property names, so Dapper can
            // map the columns; only rows with both flags equal to 'T' are returned.
            var sql = "SELECT d.kontr_id as ContractorId, d.zamowienia_automatyczne_priorytet as OrderPriority " +
                      "FROM mbiz.dostawca_online d " +
                      "WHERE d.aktywny = 'T' AND d.skladaj_zamowienia_automatycznie = 'T'";

            using (var db = new SVDBManager().GetConnectionPostG())
            {
                // ToList loads every row before the using block disposes the connection.
                return db.Query<OnlineSupplierForPipeline>(sql).ToList();
            }
        }
    }
}
