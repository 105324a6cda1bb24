using System;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector {

    /// <summary>
    /// Marked content operation info.
    /// </summary>
    public class DeviceFactory : PartitionInfo {

        /// <summary>
        /// Stores maked content property list.
        /// </summary>
        private DriveLoader messageCollection;

        /// <summary>
        /// Stores marked content property list value.
        /// </summary>
        private OptionsConverter activeManager;

        /// <summary>
        /// Initializes a new instance of the marked content operation info class.
        /// </summary>
        public DeviceFactory()
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618109)) {
        }

        /// <summary>
        /// Initializes a new instance of the marked content operation info class.
        /// </summary>
        /// <param name="lineAvailable">Marked content property list.</param>
        /// <param name="managerInitialized">Marked content property list value.</param>
        public DeviceFactory(DriveLoader lineAvailable, OptionsConverter managerInitialized)
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618113)) {
            // Either value may be null here; ProcessControl then skips that operand.
            this.messageCollection = lineAvailable;
            this.activeManager = managerInitialized;
        }

        /// <summary>
        /// Gets or sets maked content property list.
        /// </summary>
        public DriveLoader UnregisterTreeNode {
            get {
                return this.messageCollection;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(20728));
                }
                this.messageCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets marked content property list value.
        /// </summary>
        public OptionsConverter FindPartition {
            get {
                return this.activeManager;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(108619));
                }
                else if (((int)value.ShowServer == PaneManagerContextEditor.SaveLine(1618073) ? PaneManagerContextEditor.SaveLine(1618085) : (((int)value.ShowServer == PaneManagerContextEditor.SaveLine(1618077) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1618081) ? 1 : 0)) != 0) {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(108619), IconConverterContextEditor.NavigateXmlFile(108640));
                }
                this.activeManager = value;
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal override void ProcessControl(System.IO.Stream lineAvailable) {
            // Each operand is followed by its own marker byte, so a reader can tell which optional
            // operands are present.
            if (this.messageCollection != null) {
                BookmarkLoader.NavigateXmlFile(lineAvailable, this.messageCollection.AddMethod);
                lineAvailable.WriteByte(3);
            }
            if (this.activeManager != null) {
                // A fresh writer wraps the same stream so the value is serialized in place before
                // its marker byte.
                DeviceStream r1 = new DeviceStream(1, lineAvailable, new OutlineProvider(), false);
                this.activeManager.FormatTeltanex(r1, PaneManagerContextEditor.SaveLine(1618101));
                lineAvailable.WriteByte(4);
            }
            // The operation name is written last, after all operands.
            base.ProcessControl(lineAvailable);
        }
    }
}
