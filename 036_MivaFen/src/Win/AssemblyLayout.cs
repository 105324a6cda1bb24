/*
 * Extends EditorEditor so that one code can map to a character sequence of any length.
 * ResolveConfig stores every string that is not exactly one character, empty ones included, in
 * parentCaption. IncreaseControl checks that dictionary before the base lookup.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Win
{
    internal class AssemblyLayout : EditorEditor
    {
        private Dictionary<int, char[]> parentCaption;

        internal AssemblyLayout()
        {
            parentCaption = new Dictionary<int, char[]>();
            name = ProcessAttribute.JoinLine(643333);
        }

        internal override void ResolveConfig(int reasonSet, string wrapperSet)
        {
            // A dictionary entry keeps overriding the base, even if the same code is later given a
            // single character.
            if (wrapperSet.Length == 1)
            {
                base.ResolveConfig(reasonSet, wrapperSet);
                return;
            }

            parentCaption[reasonSet] = wrapperSet.ToCharArray();
        }

        internal override char[] IncreaseControl(int reasonSet)
        {
            if (parentCaption.ContainsKey(reasonSet))
            {
                return parentCaption[reasonSet];
            }

            return base.IncreaseControl(reasonSet);
        }
    }
}
