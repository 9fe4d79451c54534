/*
 * Platform hook that supplies the SQLite connection the shared code uses.
 */
namespace newDiary.Model
{
    public interface ISQLite
    {
        SQLite.Net.SQLiteConnection GetConnection();
    }
}
