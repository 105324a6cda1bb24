/*
 * QueueInvoker is a mutable holder for one output job. Its number, target stream and flag are
 * fixed at construction, while the formatter, security handler, offset array and position are set
 * later through properties. ActivatorScope offers a helper that returns the local time zone's UTC
 * offset.
 */
using System;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.Mac
{
    internal class QueueInvoker
    {
        private PdfStandardFormatter formatter;
        private int number;
        private Stream stream;
        private PdfSecurityHandler securityHandler;
        /// <summary>
        /// Null until DisconnectPlugin is assigned or TestStub first runs.
        /// </summary>
        private long[] offsets;
        private long position;
        private bool flag;

        internal QueueInvoker(int number, Stream stream, PdfSecurityHandler securityHandler, bool flag)
        {
            this.number = number;
            this.stream = stream;
            this.flag = flag;
            this.securityHandler = securityHandler;
        }

        internal PdfStandardFormatter ConnectActivity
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

        internal int ProcessLine
        {
            get
            {
                return number;
            }
        }

        internal Stream BuildActivity
        {
            get
            {
                return stream;
            }
        }

        internal PdfSecurityHandler DisconnectCommand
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

        internal long[] DisconnectPlugin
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

        internal long ListDatabase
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

        internal bool PrintActivity
        {
            get
            {
                return flag;
            }
        }

        /// <summary>
        /// Array.Resize keeps existing entries, zero-fills new slots, drops trailing entries when
        /// shrinking, and allocates a new array when offsets is null. For example, lastIndex 9
        /// gives ten slots, indexes 0 through 9.
        /// </summary>
        internal void TestStub(long lastIndex)
        {
            Array.Resize(ref offsets, (int)lastIndex + 1);
        }
    }

    internal class ActivatorScope
    {
        public ActivatorScope()
        {
        }

        /// <summary>
        /// Returns the local zone's offset from UTC at the given moment, so the result can differ
        /// on either side of a daylight-saving change.
        /// </summary>
        internal static TimeSpan GeneratePlugin(DateTime dateTime)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
        }
    }
}
