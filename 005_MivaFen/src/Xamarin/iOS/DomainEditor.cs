/*
 * Reads one value record whose fields are optional: each bit of the format number says whether one
 * field is present. Present fields are read in fixed bit order from the current stream position,
 * and the stream is not repositioned afterwards, so the caller continues just after the record.
 * Absent fields stay zero. The four signed adjustment values are exposed through getters, and the
 * four device offsets are only stored.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class DomainEditor : OtfTable
    {
        /// <summary>
        /// Format bits the record was read with; ShowCommand returns it so callers can tell a true
        /// zero from an absent field.
        /// </summary>
        private short valueFormat;
        /// <summary>
        /// Bit values 1 to 128 below pick, in order, the four signed adjustments and then the four
        /// device offsets.
        /// </summary>
        internal const short previousVariable = (short)1;
        internal const short childTimer = (short)2;
        internal const short userDataCollection = (short)4;
        internal const short parentPropStore = (short)8;
        internal const short currentLock = (short)16;
        internal const short rootColor = (short)32;
        internal const short lastData = (short)64;
        internal const short childContainer = (short)128;
        private short xPlacement;
        private short yPlacement;
        private short xAdvance;
        private short yAdvance;
        /// <summary>
        /// Kept as raw offsets; this code does not follow them.
        /// </summary>
        private ushort xPlacementDeviceOffset;
        private ushort yPlacementDeviceOffset;
        private ushort xAdvanceDeviceOffset;
        private ushort yAdvanceDeviceOffset;

        public DomainEditor()
        {

        }

        internal short ShowCommand
        {
            get
            {
                return this.valueFormat;
            }
        }

        internal short JoinCommand
        {
            get
            {
                return this.xPlacement;
            }
        }

        internal short CloseProcess
        {
            get
            {
                return this.yPlacement;
            }
        }

        internal short CheckDirectory
        {
            get
            {
                return this.xAdvance;
            }
        }

        internal short SearchToolbox
        {
            get
            {
                return this.yAdvance;
            }
        }

        /// <summary>
        /// Reads at the current position without seeking. For example, format 5 (bits 1 and 4)
        /// reads xPlacement and then xAdvance, and leaves yPlacement and yAdvance at zero. Order
        /// matters because the fields sit back to back.
        /// </summary>
        internal static DomainEditor ProcessAspect(Stream stream, short format)
        {
            DomainEditor record = new DomainEditor();
            record.valueFormat = format;
            if ((format & previousVariable) == previousVariable)
            {
                record.xPlacement = OtfTable.SelectComponent(stream, ref record.isValid);
            }

            if ((format & childTimer) == childTimer)
            {
                record.yPlacement = OtfTable.SelectComponent(stream, ref record.isValid);
            }

            if ((format & userDataCollection) == userDataCollection)
            {
                record.xAdvance = OtfTable.SelectComponent(stream, ref record.isValid);
            }

            if ((format & parentPropStore) == parentPropStore)
            {
                record.yAdvance = OtfTable.SelectComponent(stream, ref record.isValid);
            }

            // The upper four bits read unsigned offsets rather than signed adjustments.
            if ((format & currentLock) == currentLock)
            {
                record.xPlacementDeviceOffset = OtfTable.DeleteView(stream, ref record.isValid);
            }

            if ((format & rootColor) == rootColor)
            {
                record.yPlacementDeviceOffset = OtfTable.DeleteView(stream, ref record.isValid);
            }

            if ((format & lastData) == lastData)
            {
                record.xAdvanceDeviceOffset = OtfTable.DeleteView(stream, ref record.isValid);
            }

            if ((format & childContainer) == childContainer)
            {
                record.yAdvanceDeviceOffset = OtfTable.DeleteView(stream, ref record.isValid);
            }

            return record;
        }
    }
}
