/*
 * Holds two unrelated pieces of code. The first is an attribute with three flags and a feature
 * string, and it may be placed several times on almost any code element. The second is a helper
 * that writes a trailing fill into a byte block and reads it back. The writer stamps every
 * trailing byte with the number of bytes filled, and the reader takes that number from the last
 * byte.
 */
namespace MivaFen.Wpf;
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
    public class ActivatorHelper: System.Attribute {
        private bool _applyToMembers = true;
        private bool _exclude = true;
        private string _feature = CommandFactory.RegisterTemplate(486890);
        private bool _strip = true;
        public ActivatorHelper() {}
        public bool Exclude {
            get {
                return _exclude;
            }
            set {
                _exclude = value;
            }
        }
        public string Feature {
            get {
                return _feature;
            }
            set {
                _feature = value;
            }
        }
        public bool ApplyToMembers {
            get {
                return _applyToMembers;
            }
            set {
                _applyToMembers = value;
            }
        }
        public bool StripAfterObfuscation {
            get {
                return _strip;
            }
            set {
                _strip = value;
            }
        }
    }

    internal class DirectoryOptions {
        public DirectoryOptions() {}
        /// <summary>
        /// Fills block[offset..end] with the number of bytes filled and returns that number. For
        /// example, a 16-byte block with offset 13 gets bytes 13, 14 and 15 set to 3 and returns 3,
        /// while an offset equal to the length writes nothing and returns 0.
        /// </summary>
        internal int AllocatePlugin (byte[] block, int offset) {
            byte padding = (byte) (block.Length - offset);
            for (; offset < block.Length; offset ++) {
                block[offset] = padding;
            }
            return padding;
        }
        /// <summary>
        /// Reads the fill count from the last byte and returns it when the trailing bytes all hold
        /// that value; for example, an 8-byte block ending in 2, 2 returns 2. A count not below the
        /// block length returns the whole block length instead.
        /// </summary>
        internal int RegisterTemplate (byte[] block) {
            int padding = (block[block.Length - 1] & 255);
            if (padding < block.Length) {
                for (int i = 1; i <= padding; i ++) {
                    if (block[block.Length - i] != padding) {
                        padding = block.Length - i;
                    }
                }
            }
            else {
                padding = block.Length;
            }
            return padding;
        }
    }
