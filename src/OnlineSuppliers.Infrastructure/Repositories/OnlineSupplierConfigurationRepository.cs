/*
 * Reads and writes per-contractor online supplier settings in PostgreSQL through Dapper, each
 * method opening its own connection from SVDBManager and disposing it when its query ends.
 * Settings come from one of two sources: a JSON column on mbiz.dostawca_online when an interface
 * id is set, or separate address columns joined with the main number record when it is not. The
 * same two-branch UNION is returned in three forms: as raw JSON, as a formatted JSON string, or as
 * a SupplierConfiguration object. Other queries fetch the interface id and the file download
 * credentials, and one method writes the JSON column back.
 */
using OnlineSuppliers.Structures.Interfaces;
using System.Linq;
using SelroTro.MotoDB;
using Dapper;
using OnlineSuppliers.Structures.Dto;

namespace OnlineSuppliers.Infrastructure.Repositories
{
    /// <summary>
    /// OnlineSupplierConfigurationRepository.
    /// </summary>
    public class OnlineSupplierConfigurationRepository : ISupplierDbConfiguration
    {
        public string GetSupplierConfigurationForContractor(int contractorId)
        {
            // The first branch adds ContractorId to the stored JSON with the jsonb || operator.
            // The second builds the same keys from columns, but only when the contractor has mpf =
            // 'T' and the number row is the main one (glowne = 'T'). The interfejs_id test makes
            // each supplier row match at most one branch.
            string sqlText = @"SELECT d.dostawa_online_adresy || jsonb_build_object('ContractorId', d.kontr_id)
                                FROM mbiz.dostawca_online d
                                WHERE d.kontr_id = :kontr_id
                                    AND d.interfejs_id IS NOT NULL
                                UNION 
                                SELECT jsonb_build_object('WS1', d.adres_ws1, 
	                                  'WS2', d.adres_ws2, 
	                                  'Fiks', don.fiks, 
	                                  'Motonet', don.motonet, 
	                                  'Pin', don.pin, 
	                                  'ContractorId', d.kontr_id)
                                FROM mbiz.dostawca_online d
                                JOIN dost_online_numery don ON d.dos_id = don.dos_id
                                JOIN kontrahent k2 ON d.kontr_id = k2.kontr_id 
                                WHERE d.kontr_id = :kontr_id
                                    AND d.interfejs_id IS NULL
                                    AND k2.mpf = 'T'
                                    AND don.glowne = 'T'";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                // ExecuteScalar takes the first column of the first row, so when several rows come
                // back only one is returned. When no row matches, the result is null.
                return conn.ExecuteScalar<string>(sqlText, new { kontr_id = contractorId });
              
            }
        }

        public string GetSupplierConfiguration(int contractorId, int branchId)
        {
            // Unlike the contractor-only query, this one filters by branch id only in the
            // column-based branch; the JSON branch matches on contractor alone. Both branches
            // expose the same six aliases, so UNION can merge them and drop duplicate rows.
            string sqlText = @"SELECT 
                                d.dostawa_online_adresy->>'WS1' AS WS1,
                                d.dostawa_online_adresy->>'WS2' AS WS2,
                                d.dostawa_online_adresy->>'Fiks' AS Fiks,
                                d.dostawa_online_adresy->>'Motonet' AS Motonet,
                                d.dostawa_online_adresy->>'Pin' AS Pin,
                                d.kontr_id AS ContractorId
                            FROM mbiz.dostawca_online d
                            WHERE d.kontr_id = :kontr_id
                                AND d.interfejs_id IS NOT NULL
                            UNION
                            SELECT 
                                d.adres_ws1 AS WS1,
                                d.adres_ws2 AS WS2,
                                don.fiks AS Fiks,
                                don.motonet AS Motonet,
                                don.pin AS Pin,
                                d.kontr_id AS ContractorId
                            FROM mbiz.dostawca_online d
                            JOIN dost_online_numery don ON d.dos_id = don.dos_id
                            JOIN kontrahent k2 ON d.kontr_id = k2.kontr_id
                            WHERE d.kontr_id = :kontr_id
                                AND d.filia_id = :branch_id
                                AND d.interfejs_id IS NULL
                                AND k2.mpf = 'T'
                                AND don.glowne = 'T';";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                // Only the first row is used. PostgreSQL folds unquoted aliases to lower case,
                // which is why the dynamic row is read as ws1, contractorid and so on.
                var queryResult = conn.Query(sqlText, new { kontr_id = contractorId, branch_id = branchId }).FirstOrDefault();
                if (queryResult != null)
                {
                    // Doubled braces print literal braces. Values are inserted as they are, and
                    // ContractorId is left unquoted as a number. For ws1 "a" and contractor 7, the
                    // text starts {"WS1":"a" and ends "ContractorId":7}. A null value becomes an
                    // empty string between the quotes.
                    string configuration = string.Format(@"{{""WS1"":""{0}"", ""WS2"":""{1}"", ""Fiks"":""{2}"", ""Motonet"":""{3}"", ""Pin"":""{4}"", ""ContractorId"":{5}}}",
                        queryResult.ws1, queryResult.ws2, queryResult.fiks, queryResult.motonet, queryResult.pin, queryResult.contractorid);

                    return configuration;
                }
                else
                {
                    // No match yields an empty JSON object rather than null.
                    return "{}";
                }

            }
        }

        public SupplierConfiguration GetSupplierConfigurationObject(int contractorId, int branchId)
        {
            // Same query as GetSupplierConfiguration. Dapper maps the aliases onto
            // SupplierConfiguration members by name instead of building a string.
            string sqlText = @"SELECT 
                                d.dostawa_online_adresy->>'WS1' AS WS1,
                                d.dostawa_online_adresy->>'WS2' AS WS2,
                                d.dostawa_online_adresy->>'Fiks' AS Fiks,
                                d.dostawa_online_adresy->>'Motonet' AS Motonet,
                                d.dostawa_online_adresy->>'Pin' AS Pin,
                                d.kontr_id AS ContractorId
                            FROM mbiz.dostawca_online d
                            WHERE d.kontr_id = :kontr_id
                                AND d.interfejs_id IS NOT NULL
                            UNION
                            SELECT 
                                d.adres_ws1 AS WS1,
                                d.adres_ws2 AS WS2,
                                don.fiks AS Fiks,
                                don.motonet AS Motonet,
                                don.pin AS Pin,
                                d.kontr_id AS ContractorId
                            FROM mbiz.dostawca_online d
                            JOIN dost_online_numery don ON d.dos_id = don.dos_id
                            JOIN kontrahent k2 ON d.kontr_id = k2.kontr_id
                            WHERE d.kontr_id = :kontr_id
                                AND d.filia_id = :branch_id
                                AND d.interfejs_id IS NULL
                                AND k2.mpf = 'T'
                                AND don.glowne = 'T';";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                var queryResult = conn.QueryFirstOrDefault<SupplierConfiguration>(sqlText, new { kontr_id = contractorId, branch_id = branchId });
                if (queryResult != null)
                {
                    return queryResult;
                }
                else
                {
                    // Callers always get an object; with no match it holds default member values.
                    return new SupplierConfiguration();
                }

            }
        }

        public int GetSupplierInterfaceId(int contractorId)
        {
            string sqlText = @"SELECT d.interfejs_id
                						FROM mbiz.dostawca_online d
                						WHERE d.kontr_id = :kontr_id";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                // A contractor with no row, or with a null interface id, gives 0. With several
                // rows for the contractor, the first row's interface id is taken.
                return conn.ExecuteScalar<int>(sqlText, new { kontr_id = contractorId });
              
            }
        }

        public string[] GetSupplierFTPAccessData(int contractorId)
        {
            string sqlText = @"SELECT d.getfile_url, d.getfile_name, d.getfile_login, d.getfile_password
								FROM mbiz.dostawca_online d
								WHERE d.kontr_id = :kontr_id";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                var queryResult = conn.Query(sqlText, new { kontr_id = contractorId }).FirstOrDefault();
                if (queryResult != null)
                {
                    // The array order is fixed as URL, file name, login, password, and callers
                    // read it by position.
                    var ftpAccessData = new string[4];
                    ftpAccessData[0] = queryResult.getfile_url;
                    ftpAccessData[1] = queryResult.getfile_name;
                    ftpAccessData[2] = queryResult.getfile_login;
                    ftpAccessData[3] = queryResult.getfile_password;
                    return ftpAccessData;
                }
                else
                {
                    // Null, not an empty array, signals that the contractor has no supplier row.
                    return null;
                }                    

            }
        }

        public void SaveSupplierConfiguration(int contractorId, string configuration)
        {
            // Overwrites the JSON column on every row of this contractor. When no row exists, the
            // update changes nothing and raises no error. This is the column the JSON branch of
            // the configuration queries reads.
            var sqlText = @"UPDATE mbiz.dostawca_online SET dostawa_online_adresy = :dostawa_online_adresy WHERE kontr_id =  :kontr_id ";
            using (var conn = new SVDBManager().GetConnectionPostG())
            {
                conn.Execute(sqlText, new { dostawa_online_adresy = configuration, kontr_id = contractorId });
            }
        }

                                    
    }
}
