/*
 * Loads the active online supplier interfaces (aktywny = 'T') and gives each a display name made
 * by appending interfejs_id to "Dostawca", so id 7 gives "Dostawca7".
 */
using Dapper;
using Devart.Data.PostgreSql;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures.Models;
using System.Linq;


namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public class OnlineSupplierInterfaceRepository
    {
        public OnlineSupplierInterfaceDBO[] GetSupplierInterfaces()
        {
            string strFind = @"SELECT interfejs_id, nazwa, CONCAT('Dostawca', '', interfejs_id) AS nazwa_wysw
                                FROM mbiz.dostawca_online_interfejsy
                                WHERE aktywny = 'T'";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                // Passes the dynamic row's columns positionally to the OnlineSupplierInterfaceDBO
                // constructor.
                return connectionMB.Query(strFind).Select(z => new OnlineSupplierInterfaceDBO(z.interfejs_id, z.nazwa, z.nazwa_wysw)).ToArray();
            }
        }
    }
}
