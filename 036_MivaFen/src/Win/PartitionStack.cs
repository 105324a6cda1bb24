/*
 * Reads one fixed-size entry made of a ushort widened to int and an offset to a ProjectProvider.
 * The offset counts from a base that the caller passes in, not from this entry. The stream
 * position is restored after the offset is followed, so XmlFileTree can read the next entry
 * straight after this one.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class PartitionStack : OtfTable
    {
        #region Constructors
        public PartitionStack()
        {
        }
        #endregion Constructors

        #region Private Instance Fields
        private int wrapperCollection;
        private ProjectProvider nextNames;
        #endregion Private Instance Fields

        #region Internal Instance Properties
        internal int UpdatePane
        {
            get { return this.wrapperCollection; }
        }

        internal ProjectProvider RemoveFile
        {
            get { return this.nextNames; }
        }
        #endregion Internal Instance Properties

        #region Internal Static Methods
        #region EnableConfig
        /// <summary>
        /// wrapperSet is the base for the offset; XmlFileTree passes the start of its list.
        /// </summary>
        internal static PartitionStack EnableConfig(Stream reasonSet, uint wrapperSet)
        {
            PartitionStack xmlFileTreeDevice = new PartitionStack();

            xmlFileTreeDevice.wrapperCollection = (int)OtfTable.SortAspect(reasonSet, ref xmlFileTreeDevice.isValid);


            ushort device_CFF_PO_CharStrings_Offset = OtfTable.SortAspect(reasonSet, ref xmlFileTreeDevice.isValid);

            // A zero offset leaves RemoveFile null and needs no seek.
            if (device_CFF_PO_CharStrings_Offset != 0)
            {
                long _resetPosition = reasonSet.Position;

                long _position = reasonSet.Seek(wrapperSet + device_CFF_PO_CharStrings_Offset, SeekOrigin.Begin);

                xmlFileTreeDevice.nextNames = ProjectProvider.EnableConfig(reasonSet);

                // Without this restore, the next entry would be read from inside the
                // ProjectProvider data.
                reasonSet.Position = _resetPosition;
            }

            return xmlFileTreeDevice;
        }
        #endregion EnableConfig
        #endregion Internal Static Methods
    }
}
