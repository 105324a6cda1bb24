/*
 * Reads a format number from the stream and dispatches to the parser for format 1 or format 2,
 * which returns the concrete table.
 */
namespace MivaFen.Xamarin.iOS {
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ProjectTree : OtfTable {
        protected ushort managerList;

        public ProjectTree() {
        }

        internal ushort PrintDatabase {
            get { return managerList; }
            set { managerList = value; }
        }

        internal static ProjectTree AttachView(Stream stream) {
            bool valid = true;
            ProjectTree table = null;

            // An unknown format yields null, so callers must check the result.
            switch (ClearAssistant(stream, ref valid)) {
                case 1:
                    table = MenuItemList.ReplaceBuilder(stream);
                    break;

                case 2:
                    table = ActionLayout.EnablePage(stream);
                    break;

                default:
                    valid = false;
                    break;
            }

            return table;
        }

        /// <summary>
        /// The base returns -1 for every glyph.
        /// </summary>
        internal virtual int OrderDatabase(int glyph) {
            return -1;
        }
    }
}
