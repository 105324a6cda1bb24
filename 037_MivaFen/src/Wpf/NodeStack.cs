/*
 * Lets one code stand for several characters: a one-character mapping goes to the base
 * PackageLoader tables, longer ones are stored in keywordsID, and ProcessPane checks keywordsID
 * before the base.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class NodeStack : PackageLoader
    {
        Dictionary<int, char[]> keywordsID;

        internal NodeStack()
		{
            keywordsID = new Dictionary<int, char[]>();
            name = AssemblyDesigner.ViewDomain(609647);
		}

        /// <summary>
        /// A later one-character mapping for a code leaves any earlier multi-character entry in
        /// place, and that entry still wins.
        /// </summary>
        internal override void SortBuilder(int valuesEnabled, string optionsCollection)
        {
            if (optionsCollection.Length == 1)
            {
                base.SortBuilder(valuesEnabled, optionsCollection);
                return;
            }

            keywordsID[valuesEnabled] = optionsCollection.ToCharArray();
        }

        internal override char[] ProcessPane(int valuesEnabled)
        {
            if (keywordsID.ContainsKey(valuesEnabled))
            {
                return keywordsID[valuesEnabled];
            }
            else
            {
                return base.ProcessPane(valuesEnabled);
            }
        }
    }
}
