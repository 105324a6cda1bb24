/*
 * Builds one shared ImageTree whose character table comes from ConditionToken.NavigateActivity,
 * reached through RegisterPage; unlike ClientManager it sets no name.
 */
namespace MivaFen.Win
{
    class DatabaseInfo : ImageTree
    {
        internal DatabaseInfo()
        {
            activeContainer = ConditionToken.NavigateActivity(641681);
            for (int i = 0; i < fontCache.Length; i++)
            {
                fontCache[i] = (byte)i;
            }
        }
        private static DatabaseInfo keywordsList = new DatabaseInfo();
        internal static DatabaseInfo RegisterPage { get { return keywordsList; } }
    }
}
