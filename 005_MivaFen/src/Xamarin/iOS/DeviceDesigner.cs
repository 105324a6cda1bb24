/*
 * Reads a table of integers stored after the common header: a row count, a column count, one
 * descriptor byte per column, then each row's values packed column by column. A descriptor gives
 * the column's bit width and whether it is signed, and the width also decides whether a value
 * occupies one or two bytes. The constructor decodes everything at once, and HideClient returns a
 * stored value by column and row.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal sealed class DeviceDesigner : AssistantProvider
    {
        private short[] addressPosition;
        private int[][] cancelPosition;
        private int currentCancel;
        private int idCount;

        static DeviceDesigner()
        {
            // Sets the key that EditDevice() resolves through the ContextDesigner table.
            managerList = 1885564018;
        }

        internal DeviceDesigner(TreeNodeAttribute sessionCount, int activePath) : base(sessionCount, activePath)
        {
            ExitEditor();
        }

        internal int DisconnectDialog
        {
            get { return currentCancel; }
            private set { currentCancel = value; }
        }

        internal int CleanAssistant
        {
            get { return idCount; }
            private set { idCount = value; }
        }

        internal void ExitEditor()
        {
            byte[] buffer = new byte[4];
            outputList.OrderToolbox(idPosition);
            // Reads three bytes: the row count is parsed from the start and the column count is
            // the third byte.
            outputList.JoinDirectory(buffer, 0, 3);
            DisconnectDialog = QueueEventArgs.ProcessBitmap(buffer, 0) & 65535;
            CleanAssistant = buffer[2] & 65535;
            addressPosition = new short[CleanAssistant];
            buffer = new byte[CleanAssistant];
            outputList.JoinDirectory(buffer, 0, CleanAssistant);
            for (int i = 0; i < CleanAssistant; i++)
            {
                // Each descriptor byte is kept whole: bits 0 to 6 hold the width minus one, and
                // bit 7 is the signed flag.
                addressPosition[i] = (short) (buffer[i] & 4095);
            }

            cancelPosition = new int[DisconnectDialog][];
            buffer = new byte[2];
            for (int i = 0; i < DisconnectDialog; i++)
            {
                cancelPosition[i] = new int[CleanAssistant];
                for (int j = 0; j < CleanAssistant; j++)
                {
                    int raw, mask;
                    int bits = ChangeTemplate(j);
                    bool isSigned = OrderFile(j);
                    switch (CleanConfig(j))
                    {
                        case 1:
                            outputList.JoinDirectory(buffer, 0, 1);
                            raw = buffer[0];
                            break;
                        case 2:
                            outputList.JoinDirectory(buffer, 0, 2);
                            raw = QueueEventArgs.ProcessBitmap(buffer, 0);
                            break;
                        default:
                            // Widths above 16 bits need three or more bytes and abort the whole
                            // read.
                            throw new Exception();
                    }

                    if (isSigned) // signed
                    {
                        // check signed bit
                        if ((raw & (1 << (bits - 1))) == 0)
                        {
                            // positive
                            mask = (1 << bits) - 1;
                            cancelPosition[i][j] = mask & raw;
                        }
                        else
                        {
                            // negative
                            mask = -1 << bits;
                            // For example, with width 4 and raw 0x0E the top bit is set, so -16 |
                            // 14 gives -2; raw 0x05 would keep 5.
                            cancelPosition[i][j] = mask | raw;
                        }
                    }
                    else
                    {
                        mask = (1 << bits) - 1;
                        cancelPosition[i][j] = mask & raw;
                    }
                }
            }
        }

        internal Boolean OrderFile(int sessionCount)
        {
            return (addressPosition[sessionCount] & 128) != 0;
        }

        internal Boolean JoinDirectory(int sessionCount)
        {
            return !OrderFile(sessionCount);
        }

        internal short ChangeTemplate(int sessionCount)
        {
            // Width is the low seven bits plus one, so 1 to 128 bits; descriptor 0x83 is a signed
            // 4-bit column.
            return (short) ((addressPosition[sessionCount] & 127) + 1);
        }

        internal int HideClient(int sessionCount, int activePath)
        {
            // An out-of-range or missing row, or a column outside that row, switches the lookup to
            // row 0; the column index is used as given.
            if (activePath < 0 || activePath >= cancelPosition.Length || cancelPosition[activePath] == null ||
                sessionCount < 0 || sessionCount >= cancelPosition[activePath].Length)
            {
                activePath = 0;
            }

            return cancelPosition[activePath][sessionCount];
        }

        private int CleanConfig(int sessionCount)
        {
            int bits = ChangeTemplate(sessionCount);
            // Gives the bytes needed for a width, rounded up: 1 to 8 bits take one byte and 9 to
            // 16 take two, so 12 bits take 2.
            if ((bits % 8) != 0)
            {
                return (bits / 8) + 1;
            }

            return bits / 8;
        }
    }
}
