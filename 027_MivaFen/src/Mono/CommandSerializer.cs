/*
 * Walks the stack's entries once the condition's editor flag is set, tags each entry that rebuilds
 * by the parity of its view value, and flags the stack; both paths return false.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    class CommandSerializer : QueueDictionary
    {
        public CommandSerializer()
        {
        }

        public Boolean TestPartition(ConditionOptions propStoreAvailable, OtfFont handlerEnabled, MivaFen.Mono.BitmapStack logDisposed)
        {
            //  nothing to do ! return control to the caller
            if (((FunctionEditor)propStoreAvailable.DisconnectTemplate).CopyIcon == false)
            {
                return false;
            }

            // Only the first OpenActivity entries are visited, so this count must not exceed the
            // CloseDevice array's length.
            Int32 count = logDisposed.OpenActivity;

            MivaFen.Mono.CommandTree[] typeRecords = logDisposed.CloseDevice;

            for (Int32 index = 0; index < count; index++)
            {
                if (typeRecords[index].RebuildTemplate())
                {
                    Int32 charCode = typeRecords[index].CheckView();
                    // Odd values give 9 and even give 8: 5 yields 9, 4 yields 8, and -3 yields 9
                    // since -3 % 2 is -1.
                    typeRecords[index].AttachServer = (Byte)(charCode % 2 != 0 ? 9 : 8);
                    logDisposed.reasonCount = logDisposed.reasonCount | 0x01000000;
                }
            }

            return false;
        }
    }
}
