/*
 * Three supplier action permissions valued 0, 1 and 2, which Program passes as int.
 */
namespace OnlineSuppliers.Structures.Models
{
    public enum ActionPermission
    {
        SprawdzajStanCene = 0,
        PobierzDokumenty = 1,
        SkladajZamowienie = 2,
    }
}
