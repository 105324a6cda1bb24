using System;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector {
    /// <summary>
    /// Marked content point operation info.
    /// </summary>
    public class DomainInfo : PartitionInfo {

        /// <summary>
        /// Stores marked content point property list.
        /// </summary>
        private DriveLoader messageCollection;

        /// <summary>
        /// Initializes a new instance of the marked content point info class.
        /// </summary>
        public DomainInfo()
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618065)) {
        }

        /// <summary>
        /// Initializes a new instance of the marked content point info class.
        /// </summary>
        /// <param name="lineAvailable">Marked content point property list.</param>        
        public DomainInfo(DriveLoader lineAvailable)
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618069)) {
            // A null property list is accepted here, unlike the setter, and means only the
            // operation name is written.
            this.messageCollection = lineAvailable;
        }

        /// <summary>
        /// Gets or sets the marked content point property list.
        /// </summary>
        public DriveLoader UnregisterTreeNode {
            get {
                return this.messageCollection;
            }
            set {
                // The setter rejects null even though the constructor allows it.
                if (value == null) {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(20728));
                }
                this.messageCollection = value;
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal override void ProcessControl(System.IO.Stream lineAvailable) {
            // The property list name is written only when present, followed by a marker byte that
            // tags it as this operation's operand.
            if (this.messageCollection != null) {
                BookmarkLoader.NavigateXmlFile(lineAvailable, this.messageCollection.AddMethod);
                lineAvailable.WriteByte(5);
            }
            // The base call must come last so the operation name closes the record.
            base.ProcessControl(lineAvailable);
        }
    }
}
