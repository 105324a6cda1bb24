/*
 * Writes an operator whose operands are an optional DriveLoader and an optional OptionsConverter.
 * ProcessControl formats each operand that is set through one DeviceStream over the output stream
 * and follows each with a single byte. It then hands the stream to PartitionInfo.ProcessControl.
 * The two constructors pass different operator types to the base, and the properties guard the
 * same fields that the constructor sets directly.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;
namespace MivaFen.Inspector
{
    public class ActivityConverter : PartitionInfo
    {
        private DriveLoader messageCollection;

        private OptionsConverter activeManager;

        public ActivityConverter() : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617633))
        {
        }

        /// <summary>
        /// Unlike the property setters, this constructor stores its arguments without checking
        /// them, so a null here just means that operand is skipped in ProcessControl.
        /// </summary>
        public ActivityConverter(DriveLoader lineAvailable, OptionsConverter managerInitialized) : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1617637))
        {
            messageCollection = lineAvailable;
            activeManager = managerInitialized;
        }

        public DriveLoader UnregisterTreeNode
        {
            get
            {
                return messageCollection;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(20728));
                }

                messageCollection = value;
            }
        }

        public OptionsConverter FindPartition
        {
            get
            {
                return activeManager;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(108619));
                }

                // Besides null, a value is rejected with ArgumentOutOfRangeException when its
                // ShowServer fails this nested comparison, and the field then keeps its old value.
                if (((int)value.ShowServer == PaneManagerContextEditor.SaveLine(1617593) ? PaneManagerContextEditor.SaveLine(1617605) : (((int)value.ShowServer == PaneManagerContextEditor.SaveLine(1617597) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1617601) ? 1 : 0)) != 0)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(108619), IconConverterContextEditor.NavigateXmlFile(108640));
                }

                activeManager = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            // One DeviceStream wraps the output stream and is shared by both FormatTeltanex calls
            // below.
            DeviceStream deviceStream = new DeviceStream(PaneManagerContextEditor.SaveLine(1617609), lineAvailable, new OutlineProvider(), PaneManagerContextEditor.SaveLine(1617613) != 0);

            if (messageCollection != null)
            {
                messageCollection.FormatTeltanex(deviceStream, PaneManagerContextEditor.SaveLine(1617617));
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617621));
            }

            if (activeManager != null)
            {
                activeManager.FormatTeltanex(deviceStream, PaneManagerContextEditor.SaveLine(1617625));
                lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(1617629));
            }

            // Called last so that both operands come before whatever the base writes.
            base.ProcessControl(lineAvailable);
        }
    }
}
