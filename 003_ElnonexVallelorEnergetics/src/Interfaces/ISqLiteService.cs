using SQLite;

namespace Elnonex.Vallelor.Energetics.Interfaces
{
    public interface ISqLiteService
    {
        SQLiteConnection GetConnection();
    }
}
