/*
 * Reads an index subtable in two steps: a shared TextFileEditor header first, then a body whose
 * parser is picked by the header's SplitOutline value (1 to 5). The header is then attached to the
 * result, where DeleteEmulator exposes it. ClearToolbox gives the extra offset a subtable adds for
 * one id, and this base version adds nothing.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class Connection : OtfTable
    {
        protected TextFileEditor nextCancel;

        internal Connection()
        {
        }

        internal TextFileEditor DeleteEmulator
        {
            get { return (TextFileEditor)nextCancel; }
        }

        internal static Connection SelectMenu(System.IO.Stream namesList, uint nextUri)
        {
            Connection table = null;
            var header = TextFileEditor.SelectMenu(namesList, 0);

            // Any SplitOutline value other than 1 to 5 leaves table null, so the caller gets null
            // and the header that was read is dropped.
            switch (header.SplitOutline)
            {
                case 1:
                    table = ClientStack.SelectMenu(namesList, nextUri);
                    break;
                case 2:
                    table = ConnectionEditor.SelectMenu(namesList);
                    break;
                case 3:
                    table = BuilderStream.SelectMenu(namesList, nextUri);
                    break;
                case 4:
                    table = BuilderSerializer.SelectMenu(namesList);
                    break;
                case 5:
                    table = ToolboxSerializer.SelectMenu(namesList);
                    break;
            }

            if (table != null)
            {
                table.nextCancel = header;
            }

            return table;
        }

        /// <summary>
        /// Returning 0 means a subtable type without an override adds no per-id offset to the
        /// header's base value.
        /// </summary>
        internal virtual uint ClearToolbox(ushort namesList, ushort nextUri)
        {
            return 0;
        }
    }
}
