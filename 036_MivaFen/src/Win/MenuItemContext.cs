/*
 * Holds the state for one numbered stream. The number, the source stream and the flag are fixed at
 * construction, while the formatter, security handler, offsets table and position are set and
 * updated by callers afterwards. The class does no work on these values beyond growing the offsets
 * table through AllocatePartition.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    class MenuItemContext
    {
        #region Private members

        private MivaFen.Standards.PdfStandardFormatter formatter;

        private int number;
        private Stream stream;
        private MivaFen.Core.Security.PdfSecurityHandler securityHandler;
        /// <summary>
        /// Stays null until it is assigned through BatchBuildDatabase or created by
        /// AllocatePartition.
        /// </summary>
        private long[] offsets = null;
        private long position = 0;
        private bool flag = false;
        #endregion
        #region Internal members

        internal MenuItemContext(int number, Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, bool flag)
        {
            this.number = number;
            this.stream = stream;
            this.flag = flag;
            this.securityHandler = securityHandler;
        }

        internal MivaFen.Standards.PdfStandardFormatter FindTemplate
        {
            get
            {
                return formatter;
            }
            set
            {
                formatter = value;
            }
        }

        internal int SelectDisk
        {
            get
            {
                return number;
            }
        }

        internal Stream FindComponent
        {
            get
            {
                return stream;
            }
        }

        internal MivaFen.Core.Security.PdfSecurityHandler ReduceGroup
        {
            get
            {
                return securityHandler;
            }
            set
            {
                securityHandler = value;
            }
        }

        internal long[] BatchBuildDatabase
        {
            get
            {
                return offsets;
            }
            set
            {
                offsets = value;
            }
        }

        internal long OpenRegistry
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

        internal bool DisconnectFile
        {
            get
            {
                return flag;
            }
        }

        internal void AllocatePartition(long maxIndex)
        {
            // Array.Resize keeps existing entries, zero-fills new slots and allocates a fresh
            // array when offsets is null. A maxIndex of 9 gives ten slots, and a smaller maxIndex
            // than before drops the trailing entries.
            Array.Resize(ref offsets, (int)(maxIndex + 1));
        }

        #endregion
    }
}
