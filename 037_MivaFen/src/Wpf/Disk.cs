/*
 * Maps name strings to Disk entries, each holding an integer code and a primary name, and builds
 * the table lazily on the first lookup. PublishComponent calls Initialize while the shared static
 * table is still null. Initialize fills the table through the two Register overloads, where
 * several names can share one entry. Lookups then return the shared entry, or null for unknown
 * names.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class Disk
    {
        /// <summary>
        /// Shared lookup from every registered name to its entry; it stays null until the first
        /// PublishComponent call.
        /// </summary>
        static Dictionary<string, Disk> entries;
        string name;
        int code;

        Disk(int code, string name)
        {
            this.code = code;
            this.name = name;
        }

        static void Initialize()
        {
            // The table is filled in a local dictionary and assigned to entries only after every
            // registration, so entries stays null until the table is complete.
            Dictionary<string, Disk> map = new Dictionary<string, Disk>();
            Register(0, FunctionContext.SearchEditor(30358), map);
            Register(1, new string[] { FunctionContext.SearchEditor(30369), FunctionContext.SearchEditor(30388) }, map);
            // This uses the same SearchEditor argument as code 0. If that yields the same text,
            // the indexer overwrites the key and code 2 wins; codes 1 and 3 likewise.
            Register(2, FunctionContext.SearchEditor(30358), map);
            Register(3, new string[] { FunctionContext.SearchEditor(30369), FunctionContext.SearchEditor(30388) }, map);
            Register(4, new string[] { FunctionContext.SearchEditor(30409), FunctionContext.SearchEditor(30428) }, map);
            Register(5, new string[] { FunctionContext.SearchEditor(30449), FunctionContext.SearchEditor(30468) }, map);
            Register(6, new string[] { FunctionContext.SearchEditor(30489), FunctionContext.SearchEditor(30508) }, map);
            Register(7, new string[] { FunctionContext.SearchEditor(30529), FunctionContext.SearchEditor(30548) }, map);
            Register(8, new string[] { FunctionContext.SearchEditor(30569), FunctionContext.SearchEditor(30588) }, map);
            Register(9, new string[] { FunctionContext.SearchEditor(30609), FunctionContext.SearchEditor(30628) }, map);
            Register(10, new string[] { FunctionContext.SearchEditor(30649), FunctionContext.SearchEditor(30668) }, map);
            Register(11, new string[] { FunctionContext.SearchEditor(30689), FunctionContext.SearchEditor(30708) }, map);
            Register(12, new string[] { FunctionContext.SearchEditor(30729), FunctionContext.SearchEditor(30750) }, map);
            Register(13, new string[] { FunctionContext.SearchEditor(30773), FunctionContext.SearchEditor(30794) }, map);
            // Codes 14 and 19 are not registered, so no name resolves to them.
            Register(15, new string[] { FunctionContext.SearchEditor(30817), FunctionContext.SearchEditor(30838) }, map);
            Register(16, new string[] { FunctionContext.SearchEditor(30861), FunctionContext.SearchEditor(30882) }, map);
            Register(17, new string[] { FunctionContext.SearchEditor(30905), FunctionContext.SearchEditor(30926) }, map);
            Register(18, new string[] { FunctionContext.SearchEditor(30949), FunctionContext.SearchEditor(30970) }, map);
            Register(20, new string[] { FunctionContext.SearchEditor(30993), FunctionContext.SearchEditor(31002) }, map);
            entries = map;
        }

        /// <summary>
        /// Returns the primary name, which is the first string given at registration.
        /// </summary>
        internal string ProcessSelection()
        {
            return name;
        }

        internal int ShowCondition()
        {
            return code;
        }

        static void Register(int code, string name, Dictionary<string, Disk> map)
        {
            Disk entry = new Disk(code, name);
            // The indexer replaces any earlier entry under the same name instead of throwing as
            // Add would.
            map[name] = entry;
        }

        static void Register(int code, string[] names, Dictionary<string, Disk> map)
        {
            // Every alias maps to this one object named after names[0]. For names {A, B}, looking
            // up B returns an entry whose name is A. An empty array throws here.
            Disk entry = new Disk(code, names[0]);

            for (int i = 0; i < names.Length; i++)
            {
                map[names[i]] = entry;
            }
        }

        /// <summary>
        /// Returns null for an unknown name, because TryGetValue leaves the out value at its
        /// default when the key is missing.
        /// </summary>
        internal static Disk PublishComponent(string name)
        {
            if (entries == null)
            {
                Initialize();
            }

            Disk entry;
            entries.TryGetValue(name, out entry);

            return entry;
        }
    }
}
