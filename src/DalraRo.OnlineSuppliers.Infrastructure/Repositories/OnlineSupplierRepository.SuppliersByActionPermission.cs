/*
 * Reads active online suppliers that have an interface assigned from PostgreSQL through Dapper,
 * optionally narrowed to those allowed one action, and returns them as an array of
 * OnlineSupplierDBO. The SQL text is built first, with a filter chosen by the permission number.
 * The query then runs on a fresh connection, and each dynamic row is mapped into the model, with
 * 'T' flags turned into booleans.
 */
using System.Linq;
using Dapper;
using SelroTro.MotoDB;
using DalraRo.OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.Structures.Models;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public partial class OnlineSupplierRepository : ISelroTroOnlineSupplierRepository
    {
        public OnlineSupplierDBO[] GetListOfSuppliersByActionPermission(int permissionType)
        {
            // The inner joins leave out suppliers with no matching counterparty or interface row.
            string sql = @"SELECT d.kontr_id, d.interfejs_id, k.nazwa, k.skrot, doi.nazwa AS nazwa_interfejsu, 
                                    d.aktywny, d.sprawdzaj_stan_cene, d.pobierz_dokumenty, d.skladaj_zamowienie, 
                                    d.zamowienia_automatyczne_priorytet, d.skladaj_zamowienia_automatycznie,
                                    d.dostawa_online_adresy, dos_id, d.getfile_url, d.getfile_name, d.getfile_login, d.getfile_password
                                FROM mbiz.kontrahent as k 
                                JOIN mbiz.dostawca_online as d ON k.kontr_id = d.kontr_id
                                JOIN mbiz.dostawca_online_interfejsy doi ON d.interfejs_id = doi.interfejs_id
                                WHERE d.interfejs_id IS NOT NULL AND d.aktywny = 'T'";

            // Only these three values add a filter; any other number returns every active supplier
            // with an interface. Only fixed text is appended, so the number never enters the SQL.
            switch (permissionType)
            {
                case (int)ActionPermission.SprawdzajStanCene:
                    sql += " AND sprawdzaj_stan_cene = 'T'";
                    break;
                case (int)ActionPermission.PobierzDokumenty:
                    sql += " AND pobierz_dokumenty = 'T'";
                    break;
                case (int)ActionPermission.SkladajZamowienie:
                    sql += " AND skladaj_zamowienie = 'T'";
                    break;
            }

            // ToArray runs inside the using block, so all rows are read before the connection is
            // disposed.
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                // Constructor arguments are positional, so their order must match
                // OnlineSupplierDBO, not the SELECT list. A flag is true only when it is exactly
                // "T"; null or any other value gives false.
                return conn.Query<dynamic>(sql)
                    .Select(row => new OnlineSupplierDBO(
                        row.kontr_id,
                        row.interfejs_id,
                        row.nazwa,
                        row.skrot,
                        row.nazwa_interfejsu,
                        row.aktywny == "T",
                        row.sprawdzaj_stan_cene == "T",
                        row.pobierz_dokumenty == "T",
                        row.skladaj_zamowienie == "T",
                        row.skladaj_zamowienia_automatycznie == "T",
                        row.zamowienia_automatyczne_priorytet,
                        row.dostawa_online_adresy,
                        row.getfile_url,
                        row.getfile_name,
                        row.getfile_login,
                        row.getfile_password,
                        row.dos_id))
                    .ToArray();
            }
        }
    }
}
