using System;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector {

    /// <summary>
    /// Marked content info.
    /// </summary>
    public class StreamProvider : PartitionInfo {

        /// <summary>
        /// Stores maked content tag.
        /// </summary>
        private DriveLoader firstPath;

        /// <summary>
        /// Stores maked content tag name.
        /// </summary>
        private DeviceConverter lineHeader;

        /// <summary>
        /// Initializes a new instance of the marked content operation info class.
        /// </summary>
        public StreamProvider()
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618137)) {
        }

        /// <summary>
        /// Initializes a new instance of the marked content operation info class.
        /// </summary>
        /// <param name="lineAvailable">Marked content info tag.</param>
        public StreamProvider(DriveLoader lineAvailable)
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618141)) {
            // A null tag is accepted here; ProcessControl then writes nothing at all.
            this.firstPath = lineAvailable;
        }

        /// <summary>
        /// Gets or sets the maked content tag.
        /// </summary>
        public DriveLoader UncheckAction {
            get {
                return this.firstPath;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(108946));
                }
                this.firstPath = value;
            }
        }

        /// <summary>
        /// Gets maked content tag name.
        /// </summary>
        public DeviceConverter GenerateBuilder {
            get {
                if (this.lineHeader == null) {
                    // The name is resolved lazily on first read and cached; the loop walks from
                    // the current resource dictionary outwards through parents.
                    bool r2 = PaneManagerContextEditor.SaveLine(1618117) != 0;
                    // Requires SelectMenu to be set, otherwise reading this property throws
                    // NullReferenceException.
                    AddinHelper r3 = this.SelectMenu.ClearResource;
                    while (r2) {
                        AddinHelper r4 = r3[SelectionLoader.previousKeywords] as AddinHelper;
                        // Climbs to the parent dictionary until one holding the wanted
                        // sub-dictionary is found or the chain ends.
                        while ((!r2 ? PaneManagerContextEditor.SaveLine(1618125) : (r4 == null ? 1 : 0)) != 0) {
                            r3 = r3[SelectionLoader.urlSet] as AddinHelper;
                            if (r3 == null) {
                                r2 = PaneManagerContextEditor.SaveLine(1618121) != 0;
                            }
                            else {
                                r4 = r3[SelectionLoader.previousKeywords] as AddinHelper;
                            }
                        }
                        if (r4 != null) {
                            AddinHelper r5 = r4[SelectionLoader.valuesCollection] as AddinHelper;
                            if (r5 != null) {
                                // The tag is the key into the found dictionary; a miss or an entry
                                // of another type leaves the name unresolved.
                                WindowType r6 = r5[this.firstPath] as WindowType;
                                if (r6 != null) {
                                    this.lineHeader = new DeviceConverter(r6);
                                    r2 = PaneManagerContextEditor.SaveLine(1618129) != 0;
                                }
                            }
                        }
                        // When this level gives no match, the search moves to the next parent and
                        // stops once no parent remains.
                        if (this.lineHeader == null && r3 != null) {
                            r3 = r3[SelectionLoader.urlSet] as AddinHelper;
                            r2 = r3 != null;
                        }
                    }
                }
                // Returns null when no dictionary in the chain defines the tag; a later read
                // repeats the whole search.
                return this.lineHeader;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(108973));
                }
                this.lineHeader = value;
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal override void ProcessControl(System.IO.Stream lineAvailable) {
            // Without a tag the record is skipped entirely, including the operation name.
            if (this.firstPath != null) {
                BookmarkLoader.NavigateXmlFile(lineAvailable, this.firstPath.AddMethod);
                lineAvailable.WriteByte(0x20);
                base.ProcessControl(lineAvailable);
            }
        }
    }
}
