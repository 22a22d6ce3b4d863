/*
 * Reads and writes online-supplier rows in PostgreSQL through Dapper. Each method opens its own
 * connection from SVDBManager and disposes it after its single statement, so the methods share no
 * state and can be called in any order. Boolean settings are stored as 'T' or 'N' text, and the
 * writers convert the DBO's bool properties into those letters. Besides inserting and updating,
 * the methods read the service addresses of active suppliers, read a supplier's symbol-to-article
 * map, and update either a supplier's whole record or only its connection data.
 */
using Dapper;
using Devart.Data.PostgreSql;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.Structures.Models;
using System.Collections.Generic;
using System.Linq;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public partial class OnlineSupplierRepository : ISelroTroOnlineSupplierRepository
    {
        public OnlineSupplier[] GetAllSelroTroOnlineSuppliers()
        {
            // Dapper fills OnlineSupplier by matching these column aliases to its property names.
            // Only active suppliers whose contractor has mpf = 'T' are returned.
            string query = @"SELECT d.k_fiks as AccountNumber, 
                                    d.k_motonet as MotonetNumber, 
                                    d.adres_ws1 as WCFUrlAddressMain, 
                                    d.adres_ws2 as WCFUrlAddressBackup  
                								FROM DOSTAWCA_ONLINE d, kontrahent k
                								WHERE d.kontr_id=k.kontr_id and d.AKTYWNY='T' and k.mpf = 'T'";

            using (PgSqlConnection conn = new SVDBManager().GetConnectionPostG())
            {
                return conn.Query<OnlineSupplier>(query).ToArray();
            }
        }

        /// <summary>
        /// Builds one contractor's map from the supplier's own article symbol to the internal
        /// art_id.
        /// </summary>
        public Dictionary<string, int> GetSupplierArticles(int contractorId)
        {
            string query =
                @"SELECT dam.symbol, dam.art_id
                              FROM mbiz.df_artykul_mapowanie dam
                              WHERE dam.kontr_id = :kontr_id";

            using (PgSqlConnection conn = new SVDBManager().GetConnectionPostG())
            {
                // ToDictionary throws if two rows share a symbol, and the casts throw on a null
                // art_id. Keys are compared with the default case-sensitive string comparer.
                return conn.Query(query, new { kontr_id = contractorId }).ToDictionary(x => (string)x.symbol, x => (int)x.art_id);
            }
        }

        /// <summary>
        /// Creates a new supplier row. The web-service addresses and the EDI and account fields are
        /// written as empty strings, and filia_id is fixed at 1. The getfile columns are not
        /// written here and are set only by UpdateSupplier.
        /// </summary>
        public void InsertSupplier(OnlineSupplierDBO onlineProvider)
        {
            string query = @"insert into dostawca_online(
								kontr_id, 
                                adres_ws1, 
                                adres_ws2, 
                                aktywny, 
                                pobierz_dokumenty, 
                                filia_id, 
                                edi_mp_ref, 
                                edi_std, 
                                k_fiks, 
                                k_motonet, 
                                k_pin, 
                                sprawdzaj_stan_cene, 
                                skladaj_zamowienie,
                                skladaj_zamowienia_automatycznie,
                                zamowienia_automatyczne_priorytet,
                                dostawa_online_adresy,
                                interfejs_id)
							values (
								:kontr_id,
								:adres_ws1,
                                :adres_ws2,
                                :aktywny,
                                :pobierz_dokumenty,
                                :filia_id,
                                :edi_mp_ref,
                                :edi_std,
                                :k_fiks,
                                :k_motonet,
                                :k_pin,
                                :sprawdzaj_stan_cene,
                                :skladaj_zamowienie,
                                :skladaj_zamowienia_automatycznie,
                                :zamowienia_automatyczne_priorytet,
                                :dostawa_online_adresy,
                                :interfejs_id)";

            using (PgSqlConnection conn = new SVDBManager().GetConnectionPostG())
            {
                // Each bool becomes 'T' or 'N'. The priority is stored as given even when
                // automatic ordering is off, unlike in UpdateSupplier.
                conn.Execute(query, new
                {
                    kontr_id = onlineProvider.kontr_id,
                    adres_ws1 = "",
                    adres_ws2 = "",
                    aktywny = onlineProvider.isActive ? "T" : "N",
                    pobierz_dokumenty = onlineProvider.isDocumentsDownloadingEnabled ? "T" : "N",
                    filia_id = 1,
                    edi_mp_ref = "",
                    edi_std = "",
                    k_fiks = "",
                    k_motonet = "",
                    k_pin = "",
                    sprawdzaj_stan_cene = onlineProvider.isPriceCheckEnabled ? "T" : "N",
                    skladaj_zamowienie = onlineProvider.isOrderCreateEnabled ? "T" : "N",
                    skladaj_zamowienia_automatycznie = onlineProvider.isOrderAutomaticallyEnabled ? "T" : "N",
                    zamowienia_automatyczne_priorytet = onlineProvider.orderAutomaticallyPriority,
                    dostawa_online_adresy = onlineProvider.connectionData,
                    interfejs_id = onlineProvider.interfejs_id
                });
            }
        }

        /// <summary>
        /// Overwrites every listed column of the row with this dos_id, so properties the caller
        /// leaves at their defaults are written as those defaults. Matching no dos_id updates
        /// nothing and raises no error.
        /// </summary>
        public void UpdateSupplier(OnlineSupplierDBO onlineProvider)
        {
            var query = @"UPDATE mbiz.dostawca_online
							SET kontr_id = :kontr_id,
								interfejs_id = :interfejs_id,
								aktywny = :aktywny,
								sprawdzaj_stan_cene = :sprawdzaj_stan_cene,
								pobierz_dokumenty = :pobierz_dokumenty,
								skladaj_zamowienie = :skladaj_zamowienie,
								skladaj_zamowienia_automatycznie = :skladaj_zamowienia_automatycznie,
								zamowienia_automatyczne_priorytet = :zamowienia_automatyczne_priorytet,
								dostawa_online_adresy = :dostawa_online_adresy,
								getfile_url = :getfile_url,
								getfile_name = :getfile_name,
								getfile_login = :getfile_login,
								getfile_password = :getfile_password
							WHERE dos_id =  :dos_id";

            using (PgSqlConnection conn = new SVDBManager().GetConnectionPostG())
            {
                // Priority is forced to 0 when automatic ordering is disabled. For example,
                // isOrderAutomaticallyEnabled false with priority 5 stores 0, while true with
                // priority 5 stores 5.
                conn.Execute(query, new
                {
                    kontr_id = onlineProvider.kontr_id,
                    aktywny = onlineProvider.isActive ? "T" : "N",
                    pobierz_dokumenty = onlineProvider.isDocumentsDownloadingEnabled ? "T" : "N",
                    sprawdzaj_stan_cene = onlineProvider.isPriceCheckEnabled ? "T" : "N",
                    skladaj_zamowienie = onlineProvider.isOrderCreateEnabled ? "T" : "N",
                    skladaj_zamowienia_automatycznie = onlineProvider.isOrderAutomaticallyEnabled ? "T" : "N",
                    zamowienia_automatyczne_priorytet = onlineProvider.isOrderAutomaticallyEnabled ? onlineProvider.orderAutomaticallyPriority : 0,
                    dostawa_online_adresy = onlineProvider.connectionData,
                    interfejs_id = onlineProvider.interfejs_id,
                    dos_id = onlineProvider.dos_id,
                    getfile_url = onlineProvider.getFileUrl,
                    getfile_name = onlineProvider.getFileName,
                    getfile_login = onlineProvider.getFileLogin,
                    getfile_password = onlineProvider.getFilePassword
                });
            }
        }

        /// <summary>
        /// Replaces only the connection data and matches by kontr_id rather than dos_id, so every
        /// supplier row of that contractor receives the same value. If no row matches, nothing
        /// changes.
        /// </summary>
        public void UpdateSupplierConnectionData(int contractorId, string connectionData)
        {
            var query = @"UPDATE mbiz.dostawca_online SET dostawa_online_adresy = :dostawa_online_adresy WHERE kontr_id =  :kontr_id ";
            using (PgSqlConnection conn = new SVDBManager().GetConnectionPostG())
            {
                conn.Execute(query, new { dostawa_online_adresy = connectionData, kontr_id = contractorId });
            }
        }
    }
}
