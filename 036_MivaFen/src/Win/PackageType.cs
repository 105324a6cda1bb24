/*
 * A lazily built, process-wide table that maps name strings to PackageType entries, each holding
 * an integer code and a name. The first BuildDialog call runs FindDomain. FindDomain fills a local
 * dictionary through the GeneratePackage overloads and only then publishes it to the static field,
 * so later calls just look up the key. Names come from StubSettings.ConnectConfig by numeric id,
 * and several names can share one entry.
 */
using System.Collections.Generic;
namespace MivaFen.Win
{
    internal class PackageType
    {
        /// <summary>
        /// Stays null until the first lookup and afterwards holds the complete table.
        /// </summary>
        private static Dictionary<string, PackageType> userDataCount;
        private string previousUserData;
        private int propStoreID;

        private PackageType(int userDataCount, string previousUserData)
        {
            this.propStoreID = userDataCount;
            this.previousUserData = previousUserData;
        }

        private static void FindDomain()
        {
            // Building into a local dictionary keeps the static field null until every entry has
            // been added.
            var dictionary = new Dictionary<string, PackageType>();
            PackageType.GeneratePackage(0, StubSettings.ConnectConfig(29983), dictionary);
            PackageType.GeneratePackage(1, new[]
            {
             StubSettings.ConnectConfig(29994),
             StubSettings.ConnectConfig(30013)
            }, dictionary);
            // Registration uses the indexer, so a later call with a name already used replaces the
            // earlier entry. The name from id 29983 therefore resolves to code 2, and the names
            // from ids 29994 and 30013 resolve to code 3 from the call below.
            PackageType.GeneratePackage(2, StubSettings.ConnectConfig(29983), dictionary);
            PackageType.GeneratePackage(3, new[]
            {
             StubSettings.ConnectConfig(29994),
             StubSettings.ConnectConfig(30013)
            }, dictionary);
            PackageType.GeneratePackage(4, new[]
            {
             StubSettings.ConnectConfig(30034),
             StubSettings.ConnectConfig(30053)
            }, dictionary);
            PackageType.GeneratePackage(5, new[]
            {
             StubSettings.ConnectConfig(30074),
             StubSettings.ConnectConfig(30093)
            }, dictionary);
            PackageType.GeneratePackage(6, new[]
            {
             StubSettings.ConnectConfig(30114),
             StubSettings.ConnectConfig(30133)
            }, dictionary);
            PackageType.GeneratePackage(7, new[]
            {
             StubSettings.ConnectConfig(30154),
             StubSettings.ConnectConfig(30173)
            }, dictionary);
            PackageType.GeneratePackage(8, new[]
            {
             StubSettings.ConnectConfig(30194),
             StubSettings.ConnectConfig(30213)
            }, dictionary);
            PackageType.GeneratePackage(9, new[]
            {
             StubSettings.ConnectConfig(30234),
             StubSettings.ConnectConfig(30253)
            }, dictionary);
            PackageType.GeneratePackage(10, new[]
            {
             StubSettings.ConnectConfig(30274),
             StubSettings.ConnectConfig(30293)
            }, dictionary);
            PackageType.GeneratePackage(11, new[]
            {
             StubSettings.ConnectConfig(30314),
             StubSettings.ConnectConfig(30333)
            }, dictionary);
            PackageType.GeneratePackage(12, new[]
            {
             StubSettings.ConnectConfig(30354),
             StubSettings.ConnectConfig(30375)
            }, dictionary);
            PackageType.GeneratePackage(13, new[]
            {
             StubSettings.ConnectConfig(30398),
             StubSettings.ConnectConfig(30419)
            }, dictionary);
            PackageType.GeneratePackage(15, new[]
            {
             StubSettings.ConnectConfig(30442),
             StubSettings.ConnectConfig(30463)
            }, dictionary);
            PackageType.GeneratePackage(16, new[]
            {
             StubSettings.ConnectConfig(30486),
             StubSettings.ConnectConfig(30507)
            }, dictionary);
            PackageType.GeneratePackage(17, new[]
            {
             StubSettings.ConnectConfig(30530),
             StubSettings.ConnectConfig(30551)
            }, dictionary);
            PackageType.GeneratePackage(18, new[]
            {
             StubSettings.ConnectConfig(30574),
             StubSettings.ConnectConfig(30595)
            }, dictionary);
            PackageType.GeneratePackage(20, new[]
            {
             StubSettings.ConnectConfig(30618),
             StubSettings.ConnectConfig(30627)
            }, dictionary);
            PackageType.userDataCount = dictionary;
        }

        internal string GenerateAssistant()
        {
            return this.previousUserData;
        }

        internal int EditActivity()
        {
            return this.propStoreID;
        }

        private static void GeneratePackage(int userDataCount, string previousUserData, Dictionary<string, PackageType> propStoreID)
        {
            var entry = new PackageType(userDataCount, previousUserData);
            // A duplicate name overwrites the earlier entry rather than throwing.
            propStoreID[previousUserData] = entry;
        }

        private static void GeneratePackage(
          int userDataCount,
          string[] previousUserData,
          Dictionary<string, PackageType> propStoreID)
        {
            // One entry is shared by all aliases and named after the first alias, so
            // GenerateAssistant returns that first name whichever alias was looked up.
            var entry = new PackageType(userDataCount, previousUserData[0]);
            for (int index = 0; index < previousUserData.Length; ++index)
                propStoreID[previousUserData[index]] = entry;
        }

        internal static PackageType BuildDialog(string userDataCount)
        {
            if (PackageType.userDataCount == null)
                PackageType.FindDomain();
            PackageType entry;
            // A missing name leaves entry at its default, so unknown names return null. A null
            // name makes TryGetValue throw ArgumentNullException.
            PackageType.userDataCount.TryGetValue(userDataCount, out entry);
            return entry;
        }
    }
}
