using System;
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Single adjustment lookup format1
    /// </summary>
    internal class WindowEditor : SymbolLayout
    {
        /// <summary>
        /// Value record
        /// </summary>
        private IconQueue messageEnabled;

        internal WindowEditor()
        {
        } // end of constructor WindowEditor

        /// <summary>
        /// Value record
        /// </summary>
        internal IconQueue ListTemplate
        {
            get
            {
                return messageEnabled;
            }
        } // end of ListTemplate

        /// <summary>
        /// returns Single adjustment lookup format1
        /// </summary>
        internal static WindowEditor ViewDirectory(System.IO.Stream lineSet)
        {
            // Captured before any read because the coverage offset is measured from the subtable
            // start, not from the current position.
            long subtableStart = lineSet.Position;
            WindowEditor subtable = new WindowEditor();

            // read format 
            subtable.containerLength = Graphics.Fonts.Otf.OtfTable.FormatControl(lineSet, ref subtable.isValid);
            // read coverage offset
            ushort coverageOffset = Graphics.Fonts.Otf.OtfTable.AttachAssembly(lineSet, ref subtable.isValid);
            // read valueFormat
            subtable.firstLine = Graphics.Fonts.Otf.OtfTable.FormatControl(lineSet, ref subtable.isValid);
            // read valueRecord
            subtable.messageEnabled = IconQueue.ShowNode(lineSet, subtable.firstLine);
            // coverage table offset is relative to the Single adjustment start
            if (coverageOffset > 0)
            {
                // Example: a subtable at 100 with offset 8 seeks to 108. The value record is read
                // first because this seek leaves the stream after the coverage table. With offset
                // 0 no coverage table is read, and it stays null.
                lineSet.Seek(subtableStart + coverageOffset, SeekOrigin.Begin);
                // read converage table
                subtable.namesHeader = ControlContext.DeleteWindow(lineSet);
            }

            return subtable;

        } // end of ViewDirectory()

        public override string ToString()
        {
            return "Single adjustment lookup - format 1";

        } // end of ToString()

    } // end of class WindowEditor

} // end of MivaFen.Uwp
