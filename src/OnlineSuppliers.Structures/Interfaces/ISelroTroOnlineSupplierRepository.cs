/*
 * Declares reads, writes and deletes of online supplier rows, keyed mostly by contractor id; the
 * tests below run them through OnlineSupplierRepository against PostgreSQL.
 */
using System.Collections.Generic;
using OnlineSuppliers.Structures.Models;

namespace OnlineSuppliers.Structures.Interfaces
{
    public interface ISelroTroOnlineSupplierRepository
    {
        /// <summary>
        /// For permission types 0 to 3, the tests expect inactive suppliers to be dropped, along
        /// with those lacking the flag that the type selects.
        /// </summary>
        OnlineSupplierDBO[] GetListOfSuppliersByActionPermission(int permissionType);
        OnlineSupplierDBO[] GetListOfProvidersByActionPermission(int permissionType);
        OnlineSupplierDBO[] GetListOfSuppliers();
        OnlineSupplierDBO GetSupplier(int contractorId);
        OnlineSupplierDBO GetSupplierByAbbreviation(string abbreviation);
        OnlineSupplierDBO[] GetListOfSuppliersByArticleMapping(int[] articlesId);
        OnlineSupplier[] GetAllSelroTroOnlineSuppliers();
        Dictionary<string, int> GetSupplierArticles(int contractorId);
        void InsertSupplier(OnlineSupplierDBO onlineProvider);
        void UpdateSupplier(OnlineSupplierDBO onlineProvider);
        void UpdateSupplierConnectionData(int contractorId, string connectionData);
        bool CheckIfContractorIsOnlineSupplier(int kontr_id);
        void DeleteSupplier(int kontr_id);
        void DeleteSuppliersByContractorId(int kontr_id);
        /// <summary>
        /// The tests expect only suppliers with automatic orders on to take a new priority.
        /// </summary>
        void SynchronizePriority(OnlinePriorityDBO[] newPriority);
    }
}
