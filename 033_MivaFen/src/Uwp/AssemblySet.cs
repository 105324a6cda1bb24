/*
 * AssemblySet keeps a list of lookups that ShowDirectory fills from a ProcessManager, and
 * CleanSymbol then tries those lookups in list order against a range of glyphs. ShowDirectory must
 * run first, because until then lookups is null and CleanSymbol throws.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class AssemblySet
    {
        private bool contextFlag;

        private List<ProcessManager.OutlineTree> lookups;

        public AssemblySet()
        {
        }

        internal void ShowDirectory(ProcessManager table, ContextInvoker feature, bool flag)
        {
            this.contextFlag = flag;
            this.lookups = table.CopyStream(0U, table.PrintDrive(0U, feature));
        }

        internal bool CleanSymbol(int[] glyphs, int start, int count, OtfFont font)
        {
            using (List<ProcessManager.OutlineTree>.Enumerator enumerator = this.lookups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ProcessManager.OutlineTree lookup = enumerator.Current;
                    // Stops at the first lookup for which NetworkOptions.Unregister returns true,
                    // and contextFlag is passed unchanged to every call; an empty list gives
                    // false.
                    if (NetworkOptions.Unregister(font, lookup.nameMap, glyphs, start, count, this.contextFlag))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
