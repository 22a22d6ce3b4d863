/*
 * Reads and writes links between local articles (table artykul) and contractor-specific symbols in
 * df_artykul_mapowanie, and does simple artykul lookups by art_id or prefiks_indeks. Every method
 * opens its own PgSqlConnection from SVDBManager, runs one Dapper statement and disposes the
 * connection. No state is shared between calls, so they can be made in any order. Lookups return
 * the first row found, or null (0 for the int lookup) when nothing matches.
 */
using Dapper;
using Devart.Data.PostgreSql;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures.Models;
using System.Linq;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
    public class OnlineArticleRepository
    {
        /// <summary>
        /// Returns the symbol a contractor uses for an article, or null when no mapping row exists.
        /// If there are several rows, whichever the database returns first wins, because the query
        /// has no ORDER BY.
        /// </summary>
        public string GetSupplierArticleId(int contractorId, int articleId)
        {
            string strFind = @"SELECT dfm.symbol  
                                    FROM df_artykul_mapowanie dfm 
                                    WHERE dfm.kontr_id = :contractorId
                                    AND dfm.art_id = :articleId";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.Query<string>(strFind, new { contractorId = contractorId, articleId = articleId }).ToArray().FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lookup as the art_id version, but keyed by nr_motonet instead of the local article
        /// id.
        /// </summary>
        public string GetSupplierArticleIdMotonet(int contractorId, string motonetNumber)
        {
            string strFind = @"SELECT dfm.symbol  
                                    FROM df_artykul_mapowanie dfm 
                                    WHERE dfm.kontr_id = :contractorId
                                    AND dfm.nr_motonet = :motonetNumber";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.Query<string>(strFind, new { contractorId = contractorId, motonetNumber = motonetNumber }).ToArray().FirstOrDefault();
            }
        }

        /// <summary>
        /// When nothing matches, the result is 0, the default for int, so a missing article cannot
        /// be told apart from one whose art_id is 0.
        /// </summary>
        public int GetPBRArticleId(string motonetNumber)
        {
            string strFind = @"SELECT art_id FROM artykul a 
                                WHERE prefiks_indeks =  :motonetNumber";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.Query<int>(strFind, new { motonetNumber = motonetNumber }).ToArray().FirstOrDefault();
            }
        }

        public string GetPBRMotoNumber(int articleId)
        {
            string strFind = @"SELECT prefiks_indeks FROM artykul a 
                                WHERE art_id =  :articleId";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.Query<string>(strFind, new { articleId = articleId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// The aliases Id, Name and PrefixIndex let Dapper fill the matching SimpleArticleDBO
        /// members. When no row matches, the result is null.
        /// </summary>
        public SimpleArticleDBO GetPBRSimpleArticle(string prefiks_index)
        {
            string strFind = @"select a.art_id as Id, a.nazwa as Name, a.prefiks_indeks as PrefixIndex from artykul a where a.prefiks_indeks = :PrefiksIndeks";
            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.QueryFirstOrDefault<SimpleArticleDBO>(strFind, new { PrefiksIndeks = prefiks_index });
            }
        }

        /// <summary>
        /// The join filters on symbol alone, not on kontr_id, so if two contractors map the same
        /// symbol, the first joined row is returned.
        /// </summary>
        public SimpleArticleDBO GetPBRSimpleArticleByOnlineSupplierSymbol(string symbol)
        {
            string strFind = @"select a.art_id as Id, a.nazwa as Name, a.prefiks_indeks as PrefixIndex from artykul a, df_artykul_mapowanie mp where a.art_id = mp.art_id and mp.symbol = :Symbol";
            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.QueryFirstOrDefault<SimpleArticleDBO>(strFind, new { Symbol = symbol });
            }
        }

        /// <summary>
        /// Runs the same query as GetSupplierArticleId and has the same null and first-row
        /// behaviour.
        /// </summary>
        public string GetSupplierArticleIdBasedOnContractorId(int contractorId, int articleId)
        {
            string strFind = @"SELECT dfm.symbol  
                                    FROM df_artykul_mapowanie dfm 
                                    WHERE dfm.kontr_id = :contractorId
                                    AND dfm.art_id = :articleId";

            using (PgSqlConnection connectionMB = new SVDBManager().GetConnectionPostG())
            {
                return connectionMB.Query<string>(strFind, new { contractorId = contractorId, articleId = articleId }).ToArray().FirstOrDefault();
            }
        }

        public void SaveSupplierArticleIdMapping(int kontrId, int artId, string symbol)
        {
            // Inserts a new mapping, or, when a row with the same kontr_id and symbol already
            // exists, repoints it to the new art_id. PostgreSQL needs a unique constraint or index
            // on (kontr_id, symbol) for this ON CONFLICT target, or the statement fails.
            var query = @"
			        insert into df_artykul_mapowanie(kontr_id, art_id, symbol)
			        values(:kontrId, :artId, :symbol)
			        ON CONFLICT  (kontr_id, symbol)
			        DO UPDATE  SET art_id = EXCLUDED.art_id";
            using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
            {
                connection.Execute(query, new { kontrId = kontrId, artId = artId, symbol = symbol });
            }
        }

        public void UpdateSupplierArticleIdMapping(int kontrId, int artId, string symbol)
        {
            // Never inserts: if no row matches kontr_id and symbol, nothing changes, and the
            // affected-row count from Execute is discarded.
            var query = "UPDATE df_artykul_mapowanie SET art_id= :artId WHERE kontr_id = :kontrId AND symbol = :symbol";
            using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
            {
                connection.Execute(query, new { kontrId = kontrId, artId = artId, symbol = symbol });
            }
        }
    }
}
