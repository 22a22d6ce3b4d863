/*
 * Looks up one online supplier by its short name by joining the contractor, online-supplier and
 * interface tables, then maps the row into an OnlineSupplierDBO with the text flag columns turned
 * into booleans.
 */
using Dapper;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.Structures.Models;
using System.Linq;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public partial class OnlineSupplierRepository : ISelroTroOnlineSupplierRepository
    {
        /// <summary>
        /// Returns null when no row matches, and SingleOrDefault throws if more than one contractor
        /// shares the abbreviation.
        /// </summary>
        public OnlineSupplierDBO GetSupplierByAbbreviation(string abbreviation)
        {
            // The named parameter is bound from the anonymous object's abbreviation property, so
            // the value never enters the SQL text.
            var query = @"SELECT d.kontr_id, d.interfejs_id, k.nazwa, k.skrot, doi.nazwa AS nazwa_interfejsu, 
                                    d.aktywny, d.sprawdzaj_stan_cene, d.pobierz_dokumenty, d.skladaj_zamowienie, 
                                    d.zamowienia_automatyczne_priorytet, d.skladaj_zamowienia_automatycznie,
                                    d.dostawa_online_adresy, dos_id, d.getfile_url, d.getfile_name, d.getfile_login, d.getfile_password
                                FROM mbiz.kontrahent as k 
                                JOIN mbiz.dostawca_online as d ON k.kontr_id = d.kontr_id 
                                JOIN mbiz.dostawca_online_interfejsy doi ON d.interfejs_id = doi.interfejs_id 
                                WHERE k.skrot = :abbreviation";

            // SingleOrDefault builds the result before the block exits and disposes the
            // connection.
            using (var con = new SVDBManager().GetConnectionPostG())
            {
                // Arguments are positional, so their order must match the constructor. The
                // priority is passed after the automatic-order flag, not in SELECT order. Each
                // flag column is true only when it equals "T", so any other value, including null,
                // becomes false.
                return con.Query(query, new { abbreviation }).Select(z => new OnlineSupplierDBO(
                    z.kontr_id,
                    z.interfejs_id,
                    z.nazwa,
                    z.skrot,
                    z.nazwa_interfejsu,
                    z.aktywny == "T",
                    z.sprawdzaj_stan_cene == "T",
                    z.pobierz_dokumenty == "T",
                    z.skladaj_zamowienie == "T",
                    z.skladaj_zamowienia_automatycznie == "T",
                    z.zamowienia_automatyczne_priorytet,
                    z.dostawa_online_adresy,
                    z.getfile_url,
                    z.getfile_name,
                    z.getfile_login,
                    z.getfile_password,
                    z.dos_id)).SingleOrDefault();
            }
        }
    }
}
