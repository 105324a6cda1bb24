/*
 * Reads a comment extension's data into an ASCII string and tags it with the stream-wide category,
 * so the block reader files it with the whole-stream extensions rather than with a frame.
 */
using System.IO;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Comment Extension
    /// </summary>
    internal class EmulatorTable : OutlineSet
    {
        #region Constructors

        private EmulatorTable() { }

        /// <summary>
        /// Used once the 0xFE label byte has been consumed; the stream is left wherever
        /// TemplateCollection.ViewDomain stops reading.
        /// </summary>
        internal static EmulatorTable ClearConnection(Stream data)
        {
            EmulatorTable instance = new EmulatorTable();
            instance.Read(data);
            return instance;
        }

        #endregion

        #region Properties

        public string Text
        {
            get;
            private set;
        }
        #endregion

        internal override DatabaseService JoinToolbox
        {
            get { return DatabaseService.currentMessage; }
        }

        #region Methods

        private void Read(Stream data)
        {
            byte[] buffer = TemplateCollection.ViewDomain(data, false);
            if (buffer != null)
            {
                // If no bytes come back, Text stays null.
                Text = System.Text.Encoding.ASCII.GetString(buffer);
            }
        }

        #endregion

        internal const int valuesEnabled = 0xFE;
    }
}
