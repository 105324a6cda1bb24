/*
 * Reads and holds an OpenType table as an OtfTable subclass. NavigateStore fills the fields in
 * stream order: a ushort, a flags value, a count, that many ushorts, and one extra ushort only
 * when the flags include activeVersion. Every read shares the table's isValid flag by reference.
 * ReducePath packs the flags and, when present, the extra ushort into one int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ProcessService : OtfTable
    {
        protected ushort lastAddress;
        protected DriveDesigner lastSession;
        protected ushort lastUserData;
        protected ushort[] queryCollection;
        protected ushort previousTimer;

        internal ushort SearchSolution 
        { 
            get { return lastAddress; }
            set { lastAddress = value; }
        }

        internal DriveDesigner BatchBuildGroup
        {
            get { return this.lastSession; }
            set { this.lastSession = value; }
        }

        internal ushort NavigateConfig
        {
            get { return this.lastUserData; }
            set { this.lastUserData = value; }
        }

        internal ushort[] IncreaseToolbar
        {
            get { return this.queryCollection; }
            set { this.queryCollection = value; }
        }

        internal ushort CloneForm
        {
            get { return this.previousTimer; }
            set { this.previousTimer = value; }
        }

        /// <summary>
        /// With the activeVersion bit set, the extra value goes in the upper 16 bits: previousTimer
        /// 2 and flags n give (2 &lt;&lt; 16) | n = 131072 + n. Otherwise only the flags are
        /// returned.
        /// </summary>
        internal int ReducePath()
        {
            int n = (int)lastSession;

            if ((lastSession & DriveDesigner.activeVersion) == DriveDesigner.activeVersion)
            {
                n = this.previousTimer << 16 | n;
            }

            return n;
        }

        internal static void NavigateStore(ProcessService table, Stream inputStream)
        {
            table.lastAddress = ExtractPane(inputStream, ref table.isValid);
            table.lastSession = (DriveDesigner)ExtractPane(inputStream, ref table.isValid);
            table.lastUserData = ExtractPane(inputStream, ref table.isValid);
            // The array length comes from the count read just before it; a count of 0 gives an
            // empty array.
            table.queryCollection = new ushort[table.lastUserData];
            ShowDisk(inputStream, table.queryCollection, ref table.isValid);

            // The extra ushort is read only when the flags read above include activeVersion, so
            // this check must follow reading lastSession.
            if ((table.BatchBuildGroup & DriveDesigner.activeVersion) == DriveDesigner.activeVersion)
            {
                table.previousTimer = ExtractPane(inputStream, ref table.isValid);
            }
        }
    }
}
