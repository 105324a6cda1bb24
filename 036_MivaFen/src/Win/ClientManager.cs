/*
 * Builds one shared ImageTree whose character table and name come from
 * ConditionToken.NavigateActivity, reached through RegisterPage.
 */
namespace MivaFen.Win
{
    class ClientManager : ImageTree
    {
        internal ClientManager()
        {
            activeContainer = ConditionToken.NavigateActivity(642195);
            // Identity byte table: byte b sits at index b.
            for (int i = 0; i < fontCache.Length; i++)
            {
                fontCache[i] = (byte)i;
            }
            name = ConditionToken.NavigateActivity(73142);
        }
        private static ClientManager keywordsList = new ClientManager();
        internal static ClientManager RegisterPage { get { return keywordsList; } }
    }
}
