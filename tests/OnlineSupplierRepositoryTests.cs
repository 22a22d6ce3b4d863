/*
 * Tests OnlineSupplierRepository through its interface against rows that Db inserts. Each test
 * takes a block of a hundred contractor ids. It uses Ids to keep only that block, because the
 * shared tables keep the suppliers of every other test.
 */
using System.Linq;
using System.Text.Json.Nodes;
using DalraRo.OnlineSuppliers.Infrastructure.Repositories;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.Structures.Models;
using Xunit;

namespace OnlineSuppliers.Tests
{
    public class OnlineSupplierRepositoryTests
    {
        private readonly ISelroTroOnlineSupplierRepository repository = new OnlineSupplierRepository();

        /// <summary>
        /// Keeps kontr_id values from from to from + 99, sorted ascending; from 151, for example,
        /// keeps 151 to 250.
        /// </summary>
        private static int[] Ids(OnlineSupplierDBO[] suppliers, int from) =>
            suppliers.Select(s => s.kontr_id).Where(id => id >= from && id < from + 100).OrderBy(id => id).ToArray();

        [Fact]
        public void ListsActiveSuppliersAllowedAnAction()
        {
            Db.Supplier(101, interfejsId: 2, flags: "TTNNN");
            // A supplier without an interface is left out even though all of its flags are 'T'.
            Db.Supplier(102, interfejsId: null);

            var supplier = Assert.Single(repository.GetListOfSuppliersByActionPermission(0), s => s.kontr_id >= 101 && s.kontr_id < 200);
            // 101 has only the price-check flag set, so permission 0 selects price checking.
            Assert.Equal(("Kontrahent 101", 2, true, false), (supplier.nazwa, supplier.interfejs_id, supplier.isPriceCheckEnabled, supplier.isDocumentsDownloadingEnabled));
            Assert.Equal(new[] { 101 }, Ids(repository.GetListOfProvidersByActionPermission(0), 101));
        }

        [Fact]
        public void EachActionLeavesOutSuppliersWithoutItsFlagAndInactiveOnes()
        {
            Db.Supplier(151, flags: "TTTTN");
            Db.Supplier(152, flags: "TNTTN");
            Db.Supplier(153, flags: "TTNTN");
            Db.Supplier(154, flags: "TTTNN");
            Db.Supplier(155, flags: "NTTTN");

            // Row index is the permission type: 0 drops 152 (no price check), 1 drops 153 (no
            // documents), 2 drops 154 (no order placing). 3 keeps all four active ones even though
            // each has automatic orders 'N', and inactive 155 is dropped throughout.
            var expected = new[] { new[] { 151, 153, 154 }, new[] { 151, 152, 154 }, new[] { 151, 152, 153 }, new[] { 151, 152, 153, 154 } };
            for (int permission = 0; permission < 4; permission++)
            {
                Assert.Equal(expected[permission], Ids(repository.GetListOfSuppliersByActionPermission(permission), 151));
                // The provider variant must give the same sets as the supplier variant.
                Assert.Equal(expected[permission], Ids(repository.GetListOfProvidersByActionPermission(permission), 151));
            }
        }

        [Fact]
        public void ListsAllSuppliersWithAnInterface()
        {
            // Inactive 201 with every flag 'N' is still listed, while 202 without an interface is
            // not, so this listing filters on the interface alone.
            Db.Supplier(201, flags: "NNNNN");
            Db.Supplier(202, interfejsId: null);

            var suppliers = repository.GetListOfSuppliers();
            Assert.Equal(new[] { 201 }, Ids(suppliers, 201));
            Assert.Equal("Interfejs1", suppliers.Single(s => s.kontr_id == 201).nazwa_interfejsu);
        }

        [Fact]
        public void GetsOneSupplierByIdOrAbbreviation()
        {
            // Priority 4 should come back as orderAutomaticallyPriority, and the abbreviation as
            // Db's "K301".
            var dosId = Db.Supplier(301, interfejsId: 3, priority: 4, json: @"{""WS1"": ""http://ws/301""}");

            var supplier = repository.GetSupplier(301);
            Assert.Equal((dosId, 3, "K301", 4, "Interfejs3"), (supplier.dos_id, supplier.interfejs_id, supplier.skrot,
                supplier.orderAutomaticallyPriority, supplier.nazwa_interfejsu));
            Assert.Equal("http://ws/301", (string)JsonNode.Parse(supplier.connectionData)["WS1"]);
            supplier = repository.GetSupplierByAbbreviation("K301");
            Assert.Equal((dosId, "Interfejs3"), (supplier.dos_id, supplier.nazwa_interfejsu));
            // An unknown id or abbreviation gives null.
            Assert.Null(repository.GetSupplier(399));
            Assert.Null(repository.GetSupplierByAbbreviation("K399"));
        }

        [Fact]
        public void ListsSuppliersMappedToTheArticlesAndThoseOnInterface8()
        {
            Db.Supplier(401);
            Db.Supplier(402, interfejsId: 8);
            Db.Supplier(403);
            Db.Exec("INSERT INTO mbiz.df_artykul_mapowanie(kontr_id, art_id, symbol) VALUES (401, 4001, 'A'), (403, 4002, 'B')");

            // 401 is mapped to 4001 and listed. 403 is mapped only to 4002, which was not asked
            // for, and 4003 matches nothing. 402 has no mapping at all but is listed because it is
            // on interface 8.
            var suppliers = repository.GetListOfSuppliersByArticleMapping(new[] { 4001, 4003 });
            Assert.Equal(new[] { 401, 402 }, Ids(suppliers, 401));
            Assert.Equal(new[] { "Interfejs1", "Interfejs8" }, suppliers.Where(s => s.kontr_id is 401 or 402).OrderBy(s => s.kontr_id).Select(s => s.nazwa_interfejsu));
        }

        [Fact]
        public void ListsActiveSelroTroSuppliersWithTheirNumbersAndAddresses()
        {
            // Of these three, only 501 is active, has mpf 'T' and should be returned: 502 is
            // inactive and 503 has mpf 'N'.
            Db.Supplier(501, interfejsId: null, mpf: "T");
            Db.Supplier(502, interfejsId: null, flags: "NNNNN", mpf: "T");
            Db.Supplier(503, interfejsId: null);
            Db.Exec("UPDATE mbiz.dostawca_online SET k_fiks = 'F' || kontr_id, k_motonet = 'M' || kontr_id, adres_ws1 = 'ws1', adres_ws2 = 'ws2' WHERE kontr_id BETWEEN 501 AND 503");

            // The predicate falls back to "" because other suppliers may have no account number.
            var supplier = Assert.Single(repository.GetAllSelroTroOnlineSuppliers(), s => (s.AccountNumber ?? "").StartsWith("F50"));
            Assert.Equal(("F501", "M501", "ws1", "ws2"), (supplier.AccountNumber, supplier.MotonetNumber, supplier.WCFUrlAddressMain, supplier.WCFUrlAddressBackup));
        }

        [Fact]
        public void MapsSupplierSymbolsToArticleIds()
        {
            Db.Exec("INSERT INTO mbiz.df_artykul_mapowanie(kontr_id, art_id, symbol) VALUES (601, 6001, 'S1'), (601, 6002, 'S2'), (602, 6003, 'S3')");

            // 602's row must not leak in; the dictionary maps each symbol to its article id.
            var articles = repository.GetSupplierArticles(601);
            Assert.Equal(2, articles.Count);
            Assert.Equal((6001, 6002), (articles["S1"], articles["S2"]));
        }

        [Fact]
        public void InsertsASupplierWithItsConnectionData()
        {
            // The contractor row has to exist before the supplier can be inserted.
            Db.Exec("INSERT INTO mbiz.kontrahent(kontr_id, nazwa, skrot) VALUES (701, 'Nowy', 'N701')");

            // Judging by the read-back below, the second argument is the interface, the sixth to
            // tenth are the five flags, then priority and connection JSON.
            repository.InsertSupplier(new OnlineSupplierDBO(701, 5, null, null, null, true, true, false, true, true, 3,
                @"{""WS1"": ""http://ws/701""}", null, null, null, null, 0));

            var supplier = repository.GetSupplier(701);
            Assert.Equal((5, true, true, false, true, true, 3), (supplier.interfejs_id, supplier.isActive, supplier.isPriceCheckEnabled,
                supplier.isDocumentsDownloadingEnabled, supplier.isOrderCreateEnabled, supplier.isOrderAutomaticallyEnabled, supplier.orderAutomaticallyPriority));
            Assert.Equal("http://ws/701", (string)JsonNode.Parse(supplier.connectionData)["WS1"]);
        }

        [Fact]
        public void UpdatesASupplier()
        {
            Db.Supplier(801, flags: "TNNNN");
            var supplier = repository.GetSupplier(801);
            supplier.interfejs_id = 6;
            // Both order flags go on so that the priority of 5 is kept, not zeroed.
            supplier.isOrderCreateEnabled = supplier.isOrderAutomaticallyEnabled = true;
            supplier.orderAutomaticallyPriority = 5;
            supplier.connectionData = @"{""Pin"": ""8080""}";
            supplier.getFileUrl = "ftp://files";

            repository.UpdateSupplier(supplier);

            supplier = repository.GetSupplier(801);
            Assert.Equal((6, true, true, 5, "ftp://files"), (supplier.interfejs_id, supplier.isOrderCreateEnabled,
                supplier.isOrderAutomaticallyEnabled, supplier.orderAutomaticallyPriority, supplier.getFileUrl));
            Assert.Equal("8080", (string)JsonNode.Parse(supplier.connectionData)["Pin"]);
        }

        [Fact]
        public void SavesPriorityAs0WhenAutomaticOrdersAreOff()
        {
            Db.Supplier(851, priority: 7);
            var supplier = repository.GetSupplier(851);
            supplier.isOrderAutomaticallyEnabled = false;

            repository.UpdateSupplier(supplier);

            // Automatic orders off saves priority 0, not the 7 it had.
            Assert.Equal(0, repository.GetSupplier(851).orderAutomaticallyPriority);
        }

        [Fact]
        public void SavesConnectionData()
        {
            Db.Supplier(901);
            Db.Supplier(902);

            // Both write paths store into the same dostawa_online_adresy column.
            repository.UpdateSupplierConnectionData(901, @"{""WS1"": ""a""}");
            new OnlineSuppliers.Infrastructure.Repositories.OnlineSupplierConfigurationRepository().SaveSupplierConfiguration(902, @"{""WS1"": ""b""}");

            Assert.Equal("a", Db.Scalar<string>("SELECT dostawa_online_adresy->>'WS1' FROM mbiz.dostawca_online WHERE kontr_id = 901"));
            Assert.Equal("b", Db.Scalar<string>("SELECT dostawa_online_adresy->>'WS1' FROM mbiz.dostawca_online WHERE kontr_id = 902"));
        }

        [Fact]
        public void TellsWhetherAContractorIsAnOnlineSupplier()
        {
            Db.Supplier(1001);

            Assert.True(repository.CheckIfContractorIsOnlineSupplier(1001));
            // 1002 was never inserted.
            Assert.False(repository.CheckIfContractorIsOnlineSupplier(1002));
        }

        [Fact]
        public void DeletesSuppliers()
        {
            Db.Supplier(1101);
            Db.Supplier(1102);
            Db.Supplier(1103);

            // Both delete methods remove their supplier, leaving only 1103 in this block.
            repository.DeleteSupplier(1101);
            repository.DeleteSuppliersByContractorId(1102);

            Assert.Equal(new[] { 1103 }, Ids(repository.GetListOfSuppliers(), 1101));
        }

        [Fact]
        public void SynchronizesPrioritiesOfSuppliersWithAutomaticOrders()
        {
            Db.Supplier(1201, priority: 1);
            Db.Supplier(1202, flags: "TTTTN", priority: 2);

            // Both ask for 9, but 1202 has automatic orders off, so its priority stays 2.
            repository.SynchronizePriority(new[] { new OnlinePriorityDBO { SupplierId = 1201, Priority = 9 }, new OnlinePriorityDBO { SupplierId = 1202, Priority = 9 } });

            Assert.Equal((9, 2), (repository.GetSupplier(1201).orderAutomaticallyPriority, repository.GetSupplier(1202).orderAutomaticallyPriority));
        }
    }
}
