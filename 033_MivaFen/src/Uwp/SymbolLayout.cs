using System;
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Single adjustment lookup
    /// </summary>
    internal class SymbolLayout : MenuStack
    {
        /// <summary>
        /// Format identifier
        /// </summary>
        protected short containerLength;

        /// <summary>
        /// ValueFormat
        /// </summary>
        protected short firstLine;

        /// <summary>
        /// Coverage table
        /// </summary>
        protected ControlContext namesHeader;

        public SymbolLayout()
        {
        } // end of constructor SymbolLayout

        /// <summary>
        /// Format identifier
        /// </summary>
        internal short ToggleOutline
        {
            get
            {
                return containerLength;
            }
            set
            {
                containerLength = value;
            }
        } // end of ToggleOutline

        /// <summary>
        /// ValueFormat defining offsets
        /// </summary>
        internal short ReduceGroup
        {
            get
            {
                return firstLine;
            }
        } // end of ReduceGroup

        /// <summary>
        /// Coverage table
        /// </summary>
        internal ControlContext ListTextFile
        {
            get
            {
                return namesHeader;
            }
        } // end of ListTextFile

        /// <summary>
        /// Returns Single adjustment lookup
        /// </summary>
        internal static SymbolLayout DeleteWindow(System.IO.Stream lineSet)
        {
            long lookupPosition = lineSet.Position;
            SymbolLayout subtable = null;
            bool isValid = true;
            // Reads the format word first. If the read fails, or the format is neither 1 nor 2,
            // the result is null.
            ushort format = Graphics.Fonts.Otf.OtfTable.AttachAssembly(lineSet, ref isValid);

            if (isValid)
            {
                // Steps back over the format word so the format-specific reader starts at the
                // subtable start. That reader reads the format again, and its offsets are measured
                // from that start.
                lineSet.Seek(-2, SeekOrigin.Current);
                // read subtable
                switch (format)
                {
                    case 1:
                        subtable = WindowEditor.ViewDirectory(lineSet);
                        break;

                    case 2:
                        subtable = QueueHelper.ViewStore(lineSet);
                        break;
                }
            }

            return subtable;

        } // end of DeleteWindow()

        /// <summary>
        /// The coverage test goes to the coverage table, so the table must have been read before
        /// this is called.
        /// </summary>
        internal override bool EditMenuItem(int lineSet)
        {
            return namesHeader.EditMenuItem(lineSet);

        } // end of EditMenuItem()

    } // end of class SymbolLayout

} // end of MivaFen.Uwp
