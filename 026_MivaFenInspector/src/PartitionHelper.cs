using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Partition helper container for the deserialized data.
    /// </summary>
    internal class PartitionHelper : ViewCollection
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal PartitionHelper()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <param name="length">Length of the data object.</param>
        /// <param name="seekOffset">Base offset in the stream.</param>
        /// <returns>New object.</returns>
        internal static PartitionHelper QuotePackage(Stream stream, int length, long seekOffset)
        {
            PartitionHelper output = new PartitionHelper();
            
            if (length > (int)PaneManagerContextEditor.SaveLine(1629311))
            {
                output.BatchBuild = (stream.Position + length > stream.Length ? 1 : 0)
                    == PaneManagerContextEditor.SaveLine(1629315);
            }

            output.timerHandle = (SolutionStream)ViewCollection.ReplaceTreeNode(stream,
                ref output.uriToken);
            output.lineToken = ViewCollection.UpdateAddin(stream, ref output.uriToken);
            long position = stream.Position;
            long result = stream.Seek(seekOffset + output.lineToken,
                (SeekOrigin)PaneManagerContextEditor.SaveLine(1629319));
            output.namesInitialized = GroupContext.QuotePackage(stream,
                PaneManagerContextEditor.SaveLine(1629323));
            stream.Position = position;
            return output;
        }

        /// <summary>
        /// Returns a string representation (the name of the container).
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return timerHandle.ToString();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Copy store property.
        /// </summary>
        internal SolutionStream CopyStore
        {
            get { return timerHandle; }
            set { timerHandle = value; }
        }


        /// <summary>
        /// Delete domain property.
        /// </summary>
        internal ushort DeleteDomain
        {
            get { return lineToken; }
            set { lineToken = value; }
        }


        /// <summary>
        /// Disable docking pane property.
        /// </summary>
        internal GroupContext DisableDockingPane
        {
            get { return namesInitialized; }
            set { namesInitialized = value; }
        }

        #endregion


        #region Private fields

        private SolutionStream timerHandle;
        private ushort lineToken;
        private GroupContext namesInitialized;

        #endregion
    }

}
