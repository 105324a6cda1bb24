/*
 * Immutable holder of eight bytes fixed at construction, with one derived byte computed from the
 * first three stored values.
 */
namespace MivaFen.Mono {
    internal class ToolboxDesigner {
        private byte value0;
        private byte value1;
        private byte value2;
        private byte value3;
        private byte value4;
        private byte value5;
        private byte value6;
        private byte value7;
        /// <summary>
        /// The first two arguments are stored swapped, so ToggleGroup returns byte1 and
        /// DisableAddin returns byte0; the other six are stored in order.
        /// </summary>
        public ToolboxDesigner(byte byte0, byte byte1, byte byte2, byte byte3, byte byte4, byte byte5, byte byte6, byte byte7) {
            value0 = byte1;
            value1 = byte0;
            value2 = byte2;
            value3 = byte3;
            value4 = byte4;
            value5 = byte5;
            value6 = byte6;
            value7 = byte7;
        }

        public byte ToggleGroup {
            get {
                return value0;
            }
        }

        public byte DisableAddin {
            get {
                return value1;
            }
        }

        public byte AttachPage {
            get {
                // Computed in int and then truncated to a byte. Example: 20 and 13 with value2 4
                // give 260-4=256, which becomes 0; a negative result also wraps modulo 256.
                return (byte)((value0)*(value1)-value2);
            }
        }

        public byte LoadActivity {
            get {
                return value2;
            }
        }

        public byte BatchBuildDrive {
            get {
                return value3;
            }
        }

        public byte BatchBuildClient {
            get {
                return value4;
            }
        }

        public byte PrintClient {
            get {
                return value5;
            }
        }

        public byte RebuildDeployment {
            get {
                return value6;
            }
        }

        public byte ExtractPackage {
            get {
                return value7;
            }
        }
    }
}
