/*
 * Static helpers that fill and query the test database. Each call opens its own connection through
 * SVDBManager and runs the SQL with Dapper, binding :name parameters from an anonymous object's
 * properties. The static constructor runs once before the first helper call and seeds interfaces 1
 * to 8; ON CONFLICT DO NOTHING keeps a rerun against the same database from failing.
 */
using Dapper;
using SelroTro.MotoDB;

namespace OnlineSuppliers.Tests
{
    // Puts the rows that a test needs into the database that tests/run.sh starts.
    internal static class Db
    {
        static Db()
        {
            Exec(@"INSERT INTO mbiz.dostawca_online_interfejsy(interfejs_id, nazwa)
                   SELECT i, 'Interfejs' || i FROM generate_series(1, 8) i ON CONFLICT DO NOTHING");
        }

        public static void Exec(string sql, object param = null)
        {
            using (var conn = new SVDBManager().GetConnectionPostG())
                conn.Execute(sql, param);
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            using (var conn = new SVDBManager().GetConnectionPostG())
                return conn.ExecuteScalar<T>(sql, param);
        }

        // A contractor (name "Kontrahent <id>", abbreviation "K<id>") and its online supplier row. flags: aktywny,
        // sprawdzaj_stan_cene, pobierz_dokumenty, skladaj_zamowienie, skladaj_zamowienia_automatycznie. Returns dos_id.
        public static int Supplier(int kontrId, int? interfejsId = 1, string flags = "TTTTT", int priority = 0,
            string json = "{}", string mpf = "N", int filia = 1)
        {
            // Values go in column order: id, name, abbreviation, mpf.
            Exec("INSERT INTO mbiz.kontrahent VALUES (:kontrId, :nazwa, :skrot, :mpf)",
                new { kontrId, nazwa = "Kontrahent " + kontrId, skrot = "K" + kontrId, mpf });
            return Scalar<int>(@"INSERT INTO mbiz.dostawca_online(kontr_id, interfejs_id, filia_id, aktywny, sprawdzaj_stan_cene,
                    pobierz_dokumenty, skladaj_zamowienie, skladaj_zamowienia_automatycznie, zamowienia_automatyczne_priorytet,
                    dostawa_online_adresy)
                VALUES (:kontrId, :interfejsId, :filia, :a, :b, :c, :d, :e, :priority, :json) RETURNING dos_id",
                new { kontrId, interfejsId, filia, a = flags.Substring(0, 1), b = flags.Substring(1, 1), c = flags.Substring(2, 1),
                    d = flags.Substring(3, 1), e = flags.Substring(4, 1), priority, json });
        }
    }
}
