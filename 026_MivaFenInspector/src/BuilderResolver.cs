/*
 * Holds one value either as text or as raw bytes and writes it to a DeviceStream with its bytes
 * escaped. Setting AddMethod stores text and drops any raw bytes. FormatTeltanex prefers raw
 * bytes, otherwise converts the text with AssistantEditor.RebuildAddin, passes the result through
 * the writer's ExitAssistant.RemoveGroup with the object number, and hands it to HidePath.
 * CheckAddin compares text only, and IncreaseDockingPane produces an independent copy.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector {
    /// <summary>
    /// Represents raw data.
    /// </summary>
    public class BuilderResolver : OptionsConverter {
        private string _prop;
        private byte[] _rawData;

        /// <summary>
        /// Initializes a new instance of the BuilderResolver class.
        /// </summary>
        public BuilderResolver() {
            // Every constructor chains here, so lastUrl is set whichever of text or bytes the
            // caller supplies.
            lastUrl = (ProcessDesigner)PaneManagerContextEditor.SaveLine(2628397);
        }

        /// <summary>
        /// Initializes a new instance of the BuilderResolver class.
        /// </summary>
        /// <param name="lineAvailable">Raw data.</param>
        public BuilderResolver(string lineAvailable)
            : this() {
            // Only the text is kept; _rawData stays null until a byte constructor or FindProcess
            // sets it.
            _prop = lineAvailable;
        }

        internal BuilderResolver(byte[] lineAvailable)
            : this() {
            // With this constructor _prop stays null, so ToString and CheckAddin see a null text.
            _rawData = lineAvailable;
        }

        /// <summary>
        /// Gets or sets raw data.
        /// </summary>
        public string AddMethod {
            get { return _prop; }
            set {
                // Raw bytes are cleared so that FormatTeltanex encodes the new text instead of
                // stale bytes; EditStream is called only after both fields agree.
                _prop = value;
                _rawData = null;
                EditStream();
            }
        }

        /// <summary>
        /// Gets or sets byte array raw data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] FindProcess {
            get { return _rawData; }
            // Setting bytes does not touch _prop, so the text and the bytes can disagree; the
            // bytes take priority when writing.
            internal set { _rawData = value; }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString() {
            // Returns null for an instance built from bytes alone.
            return _prop;
        }

        internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized) {
            // Raw bytes win over the text whenever both are present.
            byte[] data = _rawData != null ? _rawData : AssistantEditor.RebuildAddin(_prop);

            if (data != null) {
                // Conversion runs only on non-null data; a null result still reaches HidePath,
                // which then writes just the opening and closing bytes.
                data = lineAvailable.ExitAssistant.RemoveGroup(data, (int)managerInitialized, PaneManagerContextEditor.SaveLine(2628277));
            }

            HidePath(lineAvailable.DisposeMethod, data);
        }

        internal void HidePath(Stream lineAvailable, byte[] managerInitialized) {
            // One fixed byte always opens the output, even for null data.
            lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628281));

            if (managerInitialized != null) {
                // Walks the array from the start index and step given by the loop bounds; eight
                // specific byte values are each replaced by a fixed two-byte pair, and any other
                // byte is copied unchanged.
                for (int i = PaneManagerContextEditor.SaveLine(2628285); i < managerInitialized.Length; i += PaneManagerContextEditor.SaveLine(2628385)) {
                    if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628289)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628293));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628297));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628301)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628305));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628309));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628313)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628317));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628321));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628325)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628329));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628333));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628337)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628341));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628345));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628349)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628353));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628357));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628361)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628365));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628369));
                    } else if (managerInitialized[i] == PaneManagerContextEditor.SaveLine(2628373)) {
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628377));
                        lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628381));
                    } else {
                        lineAvailable.WriteByte(managerInitialized[i]);
                    }
                }
            }

            // One fixed byte always closes the output, so the written length is at least two
            // bytes.
            lineAvailable.WriteByte((byte)PaneManagerContextEditor.SaveLine(2628389));
        }

        protected internal override bool CheckAddin(OptionsConverter p) {
            BuilderResolver data = p as BuilderResolver;

            if (data == null) {
                // Any other kind of OptionsConverter, including null, gets the same fixed answer.
                return PaneManagerContextEditor.SaveLine(2628393) != 0;
            }

            // Ordinal string equality on the text; raw bytes are ignored, so two instances with
            // equal text but different bytes compare equal.
            return data._prop == _prop;
        }

        internal override OptionsConverter IncreaseDockingPane() {
            // The copy takes the text and any raw bytes set apart from it.
            BuilderResolver copy = new BuilderResolver(_prop);
            // Cloning gives the copy its own array, so later edits through FindProcess on either
            // object do not reach the other.
            copy._rawData = _rawData != null ? (byte[])_rawData.Clone() : null;
            return copy;
        }
    }
}
