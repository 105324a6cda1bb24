/*
 * Encodes arbitrary bytes into codewords: adjacent digit pairs are packed into one byte, and bytes
 * of 127 and above are written with a prefix. It also predicts the resulting length, so callers
 * can compare encodings. FreeDialog and OpenNode walk the input with identical rules, so their
 * counts must stay in step.
 */
namespace MivaFen.Xamarin.Android {
    internal class QueueOptions : PluginFactory {
        internal QueueOptions() {
        }

        internal override byte[] FreeDialog(byte[] data) {
            if (data == null) {
                return null;
            }

            System.IO.MemoryStream output = new System.IO.MemoryStream();

            for (int index = 0; index < data.Length; index++) {
                // Below 127, two adjacent ASCII digits become 130 plus their value ("42" gives
                // 172), and any other byte becomes itself plus one ('A', 65, gives 66).
                if (data[index] < 127) {
                    bool encoded = false;

                    if ((data[index] >= 48) && (data[index] <= 57) && (index + 1 < data.Length)) {
                        if ((data[index + 1] >= 48) && (data[index + 1] <= 57)) {
                            // dois digitos consecutivos
                            byte value = (byte)(130 + ((data[index] - 48) * 10) + (data[index + 1] - 48));
                            output.WriteByte(value);
                            index++;
                            encoded = true;
                        }
                    }

                    if (!encoded) {
                        output.WriteByte((byte)(data[index] + 1));
                    }
                } else {
                    // Bytes of 127 and up become the marker 235 followed by the value minus 127;
                    // for example, 200 gives 235, 73.
                    output.WriteByte(235);
                    output.WriteByte((byte)((data[index] - 128) + 1));
                }
            };

            return output.ToArray();
        }

        internal override int OpenNode(byte[] data) {
            if (data == null) {
                return base.OpenNode(data);
            }

            int length = 0;

            // Mirrors FreeDialog: a digit pair counts 1, any other byte below 127 counts 1, and
            // every other byte counts 2.
            for (int index = 0; index < data.Length; index++) {
                if (data[index] < 127) {
                    bool encoded = false;

                    if ((data[index] >= 48) && (data[index] <= 57) && (index + 1 < data.Length)) {
                        if ((data[index + 1] >= 48) && (data[index + 1] <= 57)) {
                            // dois digitos consecutivos
                            length++;
                            index++;
                            encoded = true;
                        }
                    }

                    if (!encoded) {
                        length++;
                    }
                } else {
                    length += 2;
                }
            };

            return length;
        }
    }
}
