/*
 * Reads and changes rows of mbiz.dostawca_online keyed by kontr_id, using Dapper over a PostgreSQL
 * connection. Each method opens its own connection, runs its statements and disposes the
 * connection, so the methods share no state and can be called in any order.
 */
using Dapper;
using Devart.Data.PostgreSql;
using SelroTro.MotoDB;
using OnlineSuppliers.Structures;
using OnlineSuppliers.Structures.Interfaces;
using OnlineSuppliers.Structures.Models;
using System.Linq;

namespace DalraRo.OnlineSuppliers.Infrastructure.Repositories
{
	public partial class OnlineSupplierRepository : ISelroTroOnlineSupplierRepository
	{
		/// <summary>
		/// EXISTS always yields exactly one row, so the result is the database's true or false for
		/// whether any row has this kontr_id.
		/// </summary>
		public bool CheckIfContractorIsOnlineSupplier(int kontr_id)
		{
			var query = @"SELECT EXISTS
                            (SELECT * FROM mbiz.dostawca_online WHERE kontr_id = :kontr_id)";

			using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
			{
				return connection.Query<bool>(query, new { kontr_id = kontr_id }).FirstOrDefault();
			}
		}

		/// <summary>
		/// Removes every row with the given kontr_id; if no row matches, nothing changes and no
		/// error is raised.
		/// </summary>
		public void DeleteSuppliersByContractorId(int kontr_id)
		{
			var query = @"DELETE FROM mbiz.dostawca_online
                                WHERE kontr_id = :kontr_id";

			using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
			{
				connection.Execute(query, new { kontr_id = kontr_id });
			}
		}

		/// <summary>
		/// Runs the same statement as DeleteSuppliersByContractorId, so all rows for the contractor
		/// are removed, not just one.
		/// </summary>
		public void DeleteSupplier(int kontr_id)
		{
			var query = @"DELETE FROM mbiz.dostawca_online
                                WHERE kontr_id = :kontr_id";

			using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
			{
				connection.Execute(query, new { kontr_id = kontr_id });
			}
		}

		public void SynchronizePriority(OnlinePriorityDBO[] newPriority)
		{
			var query = @"UPDATE mbiz.dostawca_online
								SET zamowienia_automatyczne_priorytet =:priority
								WHERE kontr_id=:kontr_id and skladaj_zamowienia_automatycznie = 'T'";

			using (PgSqlConnection connection = new SVDBManager().GetConnectionPostG())
			{
				// Each item is its own UPDATE on the shared connection, with no enclosing
				// transaction, so a failure partway leaves earlier priorities written. Rows whose
				// skladaj_zamowienia_automatycznie is not 'T' keep their old priority, and an
				// empty array changes nothing.
				foreach (var item in newPriority)
				{
					connection.Execute(query, new { kontr_id = item.SupplierId, priority = item.Priority });
				}
			}
		}

		/// <summary>
		/// The members carry explicit numbers, so reordering or adding members does not change
		/// these three values.
		/// </summary>
		public enum PermissionForAction
		{
			ArticleCheck = 0,
			DokumentDownload = 1,
			OrderSend = 2,
		}
	}
}
