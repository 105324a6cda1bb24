/*
 * Looks up objects that pair an integer code with a primary name, using a string key. The static
 * map is built lazily: the first call to SplitContext finds it null and runs Initialize, which
 * fills it through the two Register overloads. The array overload files one shared instance under
 * several keys, so different keys can return the same object. A key that is not registered gives
 * null.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class ContextFactory
    {
        /// <summary>
        /// Stays null until the first lookup. Initialize fills a local map and assigns it here only
        /// at the end, so this field is never set to a half-filled map.
        /// </summary>
        private static Dictionary<string, ContextFactory> entries;
        private string name;
        private int code;

        private ContextFactory(int code, string name)
        {
            this.code = code;
            this.name = name;
        }

        private static void Initialize()
        {
            Dictionary<string, ContextFactory> map = new Dictionary<string, ContextFactory>();
            // Codes 14 and 19 are not registered, so no key leads to them.
            Register(0, ConditionInvoker.ConnectStream(29983), map);
            Register(1, new string[] { ConditionInvoker.ConnectStream(29994), ConditionInvoker.ConnectStream(30013) }, map);
            Register(2, ConditionInvoker.ConnectStream(29983), map);
            Register(3, new string[] { ConditionInvoker.ConnectStream(29994), ConditionInvoker.ConnectStream(30013) }, map);
            Register(4, new string[] { ConditionInvoker.ConnectStream(30034), ConditionInvoker.ConnectStream(30053) }, map);
            Register(5, new string[] { ConditionInvoker.ConnectStream(30074), ConditionInvoker.ConnectStream(30093) }, map);
            Register(6, new string[] { ConditionInvoker.ConnectStream(30114), ConditionInvoker.ConnectStream(30133) }, map);
            Register(7, new string[] { ConditionInvoker.ConnectStream(30154), ConditionInvoker.ConnectStream(30173) }, map);
            Register(8, new string[] { ConditionInvoker.ConnectStream(30194), ConditionInvoker.ConnectStream(30213) }, map);
            Register(9, new string[] { ConditionInvoker.ConnectStream(30234), ConditionInvoker.ConnectStream(30253) }, map);
            Register(10, new string[] { ConditionInvoker.ConnectStream(30274), ConditionInvoker.ConnectStream(30293) }, map);
            Register(11, new string[] { ConditionInvoker.ConnectStream(30314), ConditionInvoker.ConnectStream(30333) }, map);
            Register(12, new string[] { ConditionInvoker.ConnectStream(30354), ConditionInvoker.ConnectStream(30375) }, map);
            Register(13, new string[] { ConditionInvoker.ConnectStream(30398), ConditionInvoker.ConnectStream(30419) }, map);
            Register(15, new string[] { ConditionInvoker.ConnectStream(30442), ConditionInvoker.ConnectStream(30463) }, map);
            Register(16, new string[] { ConditionInvoker.ConnectStream(30486), ConditionInvoker.ConnectStream(30507) }, map);
            Register(17, new string[] { ConditionInvoker.ConnectStream(30530), ConditionInvoker.ConnectStream(30551) }, map);
            Register(18, new string[] { ConditionInvoker.ConnectStream(30574), ConditionInvoker.ConnectStream(30595) }, map);
            Register(20, new string[] { ConditionInvoker.ConnectStream(30618), ConditionInvoker.ConnectStream(30627) }, map);
            entries = map;
        }

        /// <summary>
        /// Returns the primary name. For array registrations this is the first key, so a lookup by
        /// the second key returns a different string than the one passed in.
        /// </summary>
        internal string IncreaseStream()
        {
            return this.name;
        }

        internal int AttachOutline()
        {
            return this.code;
        }

        private static void Register(int code, string name, Dictionary<string, ContextFactory> map)
        {
            ContextFactory entry = new ContextFactory(code, name);
            // Indexer assignment replaces any earlier entry with the same key instead of throwing,
            // so a repeated key keeps the last registration.
            map[name] = entry;
        }

        private static void Register(int code, string[] names, Dictionary<string, ContextFactory> map)
        {
            // The first array element becomes the instance's name. An empty array throws here,
            // before any key is added.
            ContextFactory entry = new ContextFactory(code, names[0]);
            for (int i = 0; i < names.Length; i++)
            {
                map[names[i]] = entry;
            }
        }

        internal static ContextFactory SplitContext(string name)
        {
            if (entries == null)
            {
                Initialize();
            }
            ContextFactory entry;
            // A missing key leaves entry null, which is returned as is. A null key makes
            // Dictionary throw ArgumentNullException.
            entries.TryGetValue(name, out entry);
            return entry;
        }
    }
}
