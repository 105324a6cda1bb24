/*
 * Holds a bundle of mutable state for another component to read and write. It has six integer or
 * flag values behind get/set properties, a fixed table of 8192 DockingPaneEditor objects, and a
 * 4097-byte buffer with a length and a position. No method here reads or changes the values on its
 * own, so any meaning or ordering they carry comes from the caller.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
    internal class CommandStack
    {
        bool enabled;
        int codeLength;
        int nextCode;
        int previousCode;
        int bitBuffer;
        int bitCount;

        DockingPaneEditor[] table;

        byte[] buffer;

        int bufferLength;
        int position;

        internal CommandStack()
        {
            // 0x2000 is 8192 slots, and the loop below fills each with its own new
            // DockingPaneEditor, so RebuildTreeNode never hands out a null entry.
            table = new DockingPaneEditor[0x2000];

            for (int i = 0; i < table.Length; i++)
            {
                table[i] = new DockingPaneEditor();
            }

            // 0x1001 is 4097 bytes, and the array reference can't be replaced from outside, so any
            // index kept in ShowReference or length kept in RebuildIcon must stay inside it.
            buffer = new byte[0x1001];
        }

        internal bool CloseDockingPane
        {
            get
            {
                return enabled;
            }

            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Property names differ from their fields: AddForm holds codeLength, TestLine holds
        /// nextCode, RebuildDatabase holds previousCode, CloneRegistry holds bitBuffer and
        /// ExtractAssistant holds bitCount.
        /// </summary>
        internal int AddForm
        {
            get
            {
                return codeLength;
            }

            set
            {
                codeLength = value;
            }
        }

        internal int TestLine
        {
            get
            {
                return nextCode;
            }

            set
            {
                nextCode = value;
            }
        }

        internal int RebuildDatabase
        {
            get
            {
                return previousCode;
            }

            set
            {
                previousCode = value;
            }
        }

        internal int CloneRegistry
        {
            get
            {
                return bitBuffer;
            }

            set
            {
                bitBuffer = value;
            }
        }

        internal int ExtractAssistant
        {
            get
            {
                return bitCount;
            }

            set
            {
                bitCount = value;
            }
        }

        internal DockingPaneEditor[] RebuildTreeNode
        {
            get
            {
                return table;
            }
        }

        internal byte[] CleanFile
        {
            get
            {
                return buffer;
            }
        }

        internal int RebuildIcon
        {
            get
            {
                return bufferLength;
            }

            set
            {
                bufferLength = value;
            }
        }

        internal int ShowReference
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }
    }
}
