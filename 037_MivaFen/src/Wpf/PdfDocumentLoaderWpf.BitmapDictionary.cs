/*
 * Holds four small numeric values, an int, a ushort and two bytes, each read and written through a
 * matching property with no checks or side effects.
 */
namespace MivaFen.Wpf
{
    internal class BitmapDictionary
    {
        int generator;
        ushort currentManager;
        byte parentAddress;
        byte syncObjectLength;

        /// <summary>
        /// Sets nothing, so every field starts at zero until a caller assigns it.
        /// </summary>
        internal BitmapDictionary()
        {
        }

        internal int FindVector
        {
            get
            {
                return generator;
            }
            set
            {
                generator = value;
            }
        }

        /// <summary>
        /// Stores the value as given; the ushort type limits it to 0 through 65535.
        /// </summary>
        internal ushort OpenAssistant
        {
            get
            {
                return currentManager;
            }
            set
            {
                currentManager = value;
            }
        }

        /// <summary>
        /// Accepts only 0 through 255, so callers must narrow wider values before assigning.
        /// </summary>
        internal byte RegisterSymbol
        {
            get
            {
                return parentAddress;
            }
            set
            {
                parentAddress = value;
            }
        }

        internal byte RemoveStream
        {
            get
            {
                return syncObjectLength;
            }
            set
            {
                syncObjectLength = value;
            }
        }
    }
}
