/*
 * Encodes text as two bytes per UTF-16 code unit, high byte first. Two shared instances exist: one
 * with isVertical false (SplitActivator) and one with it true (HideTextFile). Reverse lookup by
 * character always gives -1, and byte decoding through GenerateDevice always gives null.
 */
namespace MivaFen.Xamarin.Android {
    class FunctionCollection : LineManager {
        internal FunctionCollection(bool isVertical) {
            this.isVertical = isVertical;
        }

        static readonly FunctionCollection pciIdentity = new FunctionCollection(false);
        static readonly FunctionCollection activeDomain = new FunctionCollection(true);

        internal override int ToggleDisk(char c) {
            return -1;
        }

        internal override char[] BatchBuildPane(int code) {
            // A code maps straight to the one character with that value.
            return new[] { (char)code };
        }

        internal override byte[] RemoveDrive(string line) {
            byte[] returnResult = null;

            if (line != null) {
                // Two output bytes for each char, so "AB" gives a 4-byte array.
                returnResult = new byte[line.Length * 2];
                RemoveDrive(line, returnResult, 0);
            }

            return returnResult;
        }

        /// <summary>
        /// The caller must leave room for 2 × line.Length bytes starting at pos. Returns the number
        /// of bytes written, or 0 for a null line.
        /// </summary>
        internal override int RemoveDrive(string line, byte[] buffer, int pos) {
            int returnResult = 0;

            if (line != null) {
                for (int i = 0; i < line.Length; i++) {
                    int u = line[i];
                    // High byte first. 'A' (0x0041) is written as 0x00, 0x41.
                    buffer[pos + 2 * i] = (byte)((u >> 8) & 0xFF);
                    buffer[pos + 2 * i + 1] = (byte)(u & 0xFF);
                }
                returnResult = line.Length * 2;
            }

            return returnResult;
        }

        internal override string GenerateDevice(byte[] bytes, int index, int count) {
            return null;
        }

        internal static FunctionCollection SplitActivator {
            get {
                return pciIdentity;
            }
        }

        internal static FunctionCollection HideTextFile {
            get {
                return activeDomain;
            }
        }
    }
}
