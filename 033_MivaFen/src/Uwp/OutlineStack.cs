/*
 * Picks a subtable reader by the leading format number. Join peeks that ushort and hands the
 * stream to the reader for format 1 or 2, returning null for any other format or a failed read.
 * The instance members delegate lookups to versionCollection.
 */
using System.IO;

namespace MivaFen.Uwp
{
    internal class OutlineStack : ToolbarScope
    {
        protected ushort pathID;
        protected short keywordsCache;
        protected short wrapperSet;

        protected ToolbarContext versionCollection;

        public OutlineStack() { }

        internal ushort ExitNode
        {
            get { return this.pathID; }
            set { this.pathID = value; }
        }

        internal static OutlineStack Join(Stream activeCategory)
        {
            long tableOffset = activeCategory.Position;

            OutlineStack subtable = null;
            bool isValid = true;

            ushort format = SortTemplate(activeCategory, ref isValid);

            if (isValid)
            {
                // Steps back over the two-byte format so that each format reader starts at the
                // subtable's first byte.
                activeCategory.Seek(-2, SeekOrigin.Current);

                switch (format)
                {
                    case 1:
                        subtable = GroupService.LoadAddin(activeCategory);
                        break;
                    case 2:
                        subtable = ProjectAttribute.QuoteLine(activeCategory);
                        break;
                    // Unknown formats yield null, so callers must check the result.
                    default:
                        break;
                }
            }

            return subtable;
        }

        internal override bool SelectFunction(int activeCategory)
        {
            return versionCollection.SelectFunction(activeCategory);
        }

        internal int ShowTemplate(int activeCategory)
        {
            return versionCollection.UnregisterToolbar(activeCategory);
        }
    }
}
