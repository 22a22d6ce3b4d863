/*
 * Tests the article-mapping, invoice, supplier-interface and logging classes against the test
 * database. Each test inserts rows under its own contractor and article ids (1801, 19001, ...). It
 * then asserts only on those ids, since rows that other tests leave stay in the shared tables.
 */
using System.Linq;
using DalraRo.OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Infrastructure.Loggers;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.SupplierLogger;
using Xunit;

namespace OnlineSuppliers.Tests
{
    public class ArticleInvoiceAndLoggerTests
    {
        private readonly OnlineArticleRepository articles = new OnlineArticleRepository();

        [Fact]
        public void ReadsASuppliersSymbolForOurArticle()
        {
            // Both rows carry the same fourth value 'MN-1' but different contractors, so the
            // lookup for contractor 1802 by 'MN-1' must give 'SYM-2', not 'SYM-1'.
            Db.Exec("INSERT INTO mbiz.df_artykul_mapowanie VALUES (1801, 18001, 'SYM-1', 'MN-1'), (1802, 18001, 'SYM-2', 'MN-1')");

            Assert.Equal("SYM-1", articles.GetSupplierArticleId(1801, 18001));
            Assert.Equal("SYM-1", articles.GetSupplierArticleIdBasedOnContractorId(1801, 18001));
            Assert.Equal("SYM-2", articles.GetSupplierArticleIdMotonet(1802, "MN-1"));
            // Article 18002 has no mapping for contractor 1801, so the lookup gives null rather
            // than throwing.
            Assert.Null(articles.GetSupplierArticleId(1801, 18002));
        }

        [Fact]
        public void ReadsOurArticle()
        {
            Db.Exec("INSERT INTO mbiz.artykul VALUES (19001, 'Filtr oleju', 'PX-19001')");
            Db.Exec("INSERT INTO mbiz.df_artykul_mapowanie(kontr_id, art_id, symbol) VALUES (1901, 19001, 'S-19')");

            Assert.Equal(19001, articles.GetPBRArticleId("PX-19001"));
            Assert.Equal("PX-19001", articles.GetPBRMotoNumber(19001));
            var article = articles.GetPBRSimpleArticle("PX-19001");
            Assert.Equal((19001, "Filtr oleju", "PX-19001"), (article.Id, article.Name, article.PrefixIndex));
            // 'S-19' reaches article 19001 only through the mapping row inserted above.
            Assert.Equal(19001, articles.GetPBRSimpleArticleByOnlineSupplierSymbol("S-19").Id);
        }

        [Fact]
        public void MapsASuppliersSymbolToOurArticle()
        {
            articles.SaveSupplierArticleIdMapping(2001, 20001, "S-20");
            Assert.Equal("S-20", articles.GetSupplierArticleId(2001, 20001));

            // Saving the same contractor and symbol for another article replaces the mapping
            // instead of adding a row: the count stays 1 and 'S-20' now belongs to 20002.
            articles.SaveSupplierArticleIdMapping(2001, 20002, "S-20");
            Assert.Equal(1, Db.Scalar<int>("SELECT count(*) FROM mbiz.df_artykul_mapowanie WHERE kontr_id = 2001"));
            Assert.Equal("S-20", articles.GetSupplierArticleId(2001, 20002));

            articles.UpdateSupplierArticleIdMapping(2001, 20003, "S-20");
            Assert.Equal("S-20", articles.GetSupplierArticleId(2001, 20003));
        }

        [Fact]
        public void FindsInvoicesNotInTheDatabase()
        {
            Db.Exec("INSERT INTO mbiz.dokument_sp VALUES (2101, 'FV/21/1'), (2102, 'FV/21/3')");
            var invoices = new OnlineInvoiceRepository();

            // 'FV/21/3' exists only under contractor 2102, so it counts as missing for 2101. The
            // expected names come sorted ('FV/21/2' before 'FV/21/3'), not in the order they were
            // passed.
            Assert.Equal(new[] { "FV/21/2", "FV/21/3" }, invoices.GetInvoicesNotExistingInDatabase(new[] { "FV/21/3", "FV/21/1", "FV/21/2" }, 2101));
            // Both null and an empty array give an empty result.
            Assert.Empty(invoices.GetInvoicesNotExistingInDatabase(null, 2101));
            Assert.Empty(invoices.GetInvoicesNotExistingInDatabase(new string[0], 2101));
        }

        [Fact]
        public void ListsActiveSupplierInterfaces()
        {
            Db.Exec("INSERT INTO mbiz.dostawca_online_interfejsy VALUES (22, 'Stary', 'N')");

            var interfaces = new OnlineSupplierInterfaceRepository().GetSupplierInterfaces();
            // Interface 3 comes from the rows that Db's static constructor seeds, and interface 22
            // with 'N' must not be listed.
            var third = Assert.Single(interfaces, i => i.interfejs_id == 3);
            Assert.Equal(("Interfejs3", "Dostawca3"), (third.nazwa, third.nazwa_wysw));
            Assert.DoesNotContain(interfaces, i => i.interfejs_id == 22);
        }

        [Fact]
        public void LogsAnErrorUnderTheInterfaceNameAndMethod()
        {
            ISupplierLogger logger = new SupplierDbLogger();

            logger.LogError(3, "GetPrices", "timeout");

            Assert.Equal("timeout", Db.Scalar<string>("SELECT opis FROM mbiz.log_bledow WHERE funkcja = 'Dostawca3-GetPrices'"));
        }

        [Fact]
        public void LogsARequestAndItsResponseOnOneRow()
        {
            IMessageLogger logger = new SupplierMessageLogger();

            // LogRequest returns the new row's id, which LogResponse then uses to write the
            // response onto that same row.
            var first = logger.LogRequest(5, 2, "<request/>", "guid-24", 77);
            var second = logger.LogRequest(5, 2, "<other/>");
            logger.LogResponse(first, "<response/>");

            var rows = Db.Scalar<string>(@"SELECT string_agg(concat_ws('|', partner_id, metoda_id, guid, pbr_id, zapytanie, odpowiedz), ';' ORDER BY id)
                FROM mbiz.log_komunikatow WHERE id IN (:first, :second)", new { first, second });
            // The first argument lands in metoda_id and the second in partner_id. concat_ws skips
            // NULLs, so the second row's '||' shows an empty guid, -1 stands for the missing pbr
            // id, and there is no trailing response.
            Assert.Equal("2|5|guid-24|77|<request/>|<response/>;2|5||-1|<other/>", rows);
        }
    }
}
