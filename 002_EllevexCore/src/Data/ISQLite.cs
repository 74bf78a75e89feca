/*
 * Contract that supplies the async SQLite connection used for local data.
 */
using SQLite.Net.Async;

namespace Ellevex.Core.Data
{
    public interface ISqLite
    {
        SQLiteAsyncConnection GetConnection();
    }
}
