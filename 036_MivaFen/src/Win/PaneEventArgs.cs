/*
 * Parses a table of records, each pairing a 32-bit value with a 16-bit offset. It then builds one
 * EditorSettings per record from the value, cast to ContextType, and a ToolboxLoader read at the
 * offset.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PaneEventArgs : OtfTable
    {
        private EditorSettings[] outputInitialized;

        internal PaneEventArgs()
        {
        }

        internal EditorSettings[] CloneMenu
        {
            get { return outputInitialized; }
            set { outputInitialized = value; }
        }

        internal static PaneEventArgs SelectMenu(Stream namesList, int nextUri, PdfTrueTypeFontFeatures nameInstance)
        {
            long startPosition = namesList.Position;

            PaneEventArgs table = new PaneEventArgs();

            // A positive length marks the table invalid when it would pass the stream's end; 0 or
            // less skips the check.
            if (nextUri > 0)
            {
                table.IsValid = startPosition + nextUri <= namesList.Length;
            }

            int numTables  = CloneProject(namesList, ref table.isValid);

            int[] platformIDs = new int[numTables];
            int[] subtableOffsets = new int[numTables];
            for (int i = 0; i < numTables; i++)
            {
                platformIDs[i] = (int)OrderToolbox(namesList, ref table.isValid);
                subtableOffsets[i] = CloneProject(namesList, ref table.isValid);
            }

            table.outputInitialized = new EditorSettings[numTables];

            // Second pass. All records were read first because they sit together after the count,
            // while the data they point to lies elsewhere; offsets count from the table start.
            for (int i = 0; i < numTables; i++)
            {
                long endPosition = namesList.Seek((startPosition + subtableOffsets[i]), SeekOrigin.Begin);
                table.outputInitialized[i] = new EditorSettings();
                table.outputInitialized[i].SplitSelection = (ContextType)platformIDs[i];
                table.outputInitialized[i].NavigatePath = ToolboxLoader.SelectMenu(namesList, 0);
            }

            return table;
        }
    }
}
