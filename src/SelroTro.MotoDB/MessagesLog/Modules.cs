/*
 * Names the module written to the log's modul column, with OnlineSuppliers as its only member.
 */
namespace SelroTro.MotoDB.MessagesLog
{
    public enum Modules
    {
        OnlineSuppliers,
    }
}
