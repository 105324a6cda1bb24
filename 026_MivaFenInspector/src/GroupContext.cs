using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Group context container for the deserialized data.
    /// </summary>
    internal class GroupContext : ViewCollection
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal GroupContext()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <param name="length">Length of the data object.</param>
        /// <returns>New object.</returns>
        internal static GroupContext QuotePackage(Stream stream, int length)
        {
            long position = stream.Position;
            GroupContext output = new GroupContext();

            
            if (length > (int)PaneManagerContextEditor.SaveLine(1629327))
            {
                output.BatchBuild = (position + length > stream.Length ? 1 : 0)
                    == PaneManagerContextEditor.SaveLine(1629331);
            }
            output.valuesSet = ViewCollection.UpdateAddin(stream, ref output.uriToken);

            if (output.valuesSet > (uint)PaneManagerContextEditor.SaveLine(1629335))
            {
                long backupPos = stream.Position;
                stream.Seek(position + output.valuesSet,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629339));
                output.filterDisposed = ConnectionLayout.QuotePackage(stream,
                    PaneManagerContextEditor.SaveLine(1629343));
                stream.Position = backupPos;
            }

            output.addressMap = ViewCollection.UpdateAddin(stream, ref output.uriToken);
            output.idLength = new FormTree[output.addressMap];

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629347);
                i < output.addressMap; i += (int)PaneManagerContextEditor.SaveLine(1629355))
            {
                output.idLength[i] = FormTree.QuotePackage(stream, 
                    PaneManagerContextEditor.SaveLine(1629351), position);
            }

            return output;
        }
        #endregion


        #region Properties

        /// <summary>
        /// Attach aspect property.
        /// </summary>
        internal ushort AttachAspect
        {
            get { return valuesSet; }
            set { valuesSet = value; }
        }


        /// <summary>
        /// Clear view property.
        /// </summary>
        internal ConnectionLayout ClearView
        {
            get { return filterDisposed; }
            set { filterDisposed = value; }
        }


        /// <summary>
        /// Attach control property.
        /// </summary>
        internal ushort AttachControl
        {
            get { return addressMap; }
            set { addressMap = value; }
        }


        /// <summary>
        /// Allocate outline property.
        /// </summary>
        internal FormTree[] AllocateOutline
        {
            get { return idLength; }
            set { idLength = value; }
        }

        #endregion


        #region Private fields

        private ushort valuesSet;
        private ConnectionLayout filterDisposed;
        private ushort addressMap;
        private FormTree[] idLength;

        #endregion
    }

}
