/*
 * Builds a record whose layout the caller decides. Join reads a leading ushort only when nextLine
 * is true, then one StoreSettings for manager and one for idToken, each only when that argument is
 * nonzero, always in that stream order. Any part that is skipped stays zero or null.
 */
using System.IO;

namespace MivaFen.Uwp
{
    internal class OptionsConverter : Graphics.Fonts.Otf.OtfTable
    {
        private ushort urlCount;

        private StoreSettings namesEnabled;
        private StoreSettings outputHandle;

        public OptionsConverter() { }

        internal ushort ExitMenu
        {
            get { return this.urlCount; }
        }

        internal StoreSettings Resolve
        {
            get { return this.namesEnabled; }
        }

        internal StoreSettings RegisterToolbar
        {
            get { return this.outputHandle; }
        }

        internal static OptionsConverter Join(Stream activeCategory, bool nextLine, short manager, short idToken)
        {
            OptionsConverter attachment = new OptionsConverter();

            if (nextLine)
            {
                attachment.urlCount = SortTemplate(activeCategory, ref attachment.isValid);
            }

            // Each short argument is passed to StoreSettings.EditBookmark unchanged.
            if (manager != 0)
            {
                attachment.namesEnabled = StoreSettings.EditBookmark(activeCategory, manager);
            }

            if (idToken != 0)
            {
                attachment.outputHandle = StoreSettings.EditBookmark(activeCategory, idToken);
            }

            return attachment;
        }
    }

    
}
