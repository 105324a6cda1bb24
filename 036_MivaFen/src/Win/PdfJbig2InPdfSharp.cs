/*
 * Jbig2TableEntry holds one table record as four plain fields behind get/set properties with no
 * checks, and Jbig2Exception carries a message for a JBIG2 decoding failure.
 */
using System;

namespace MivaFen.Win
{
    /// <summary>
    /// Table entry.
    /// </summary>
    internal class Jbig2TableEntry
    {
        /// <summary>
        /// Setters store values unchanged; callers must narrow Code, Length and Flags to ushort and
        /// byte themselves, so any range limits are kept outside this class.
        /// </summary>
        private int value;
        private ushort code;
        private byte length;
        private byte flags;

        internal Jbig2TableEntry()
        {
        }

        internal int Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }

        internal ushort Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        internal byte Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        internal byte Flags
        {
            get
            {
                return flags;
            }
            set
            {
                flags = value;
            }
        }
    }

    /// <summary>
    /// Exception raised while decoding JBIG2 data.
    /// </summary>
    internal class Jbig2Exception : Exception
    {
        internal Jbig2Exception(string message) : base(message)
        {
        }
    }
}
