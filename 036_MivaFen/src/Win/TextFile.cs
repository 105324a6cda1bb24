/*
 * Base class table. EnableConfig reads a format number and hands the rest of the stream to the
 * matching reader, and OrderEditor maps a glyph to its class.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class TextFile : OtfTable
    {
        /// <summary>
        /// Format number, set by subclasses such as RegistryOptions.
        /// </summary>
        protected ushort lastSyncObject;

        public TextFile()
        {

        }

        internal ushort CheckDisk
        {
            get
            {
                return lastSyncObject;
            }
            set
            {
                lastSyncObject = value;
            }
        }

        #region " Util "

        internal static TextFile EnableConfig(Stream reasonSet)
        {
            bool j = true;
            TextFile text = null;
            ushort a = OtfTable.SortAspect(reasonSet, ref j);
            // Format 1 goes to RegistryOptions and format 2 to PageDictionary. Any other value
            // returns null, so callers must check for null.
            switch (a)
            {
                case 1:
                    text = RegistryOptions.ReducePackage(reasonSet);
                    break;
                case 2:
                    text = PageDictionary.JoinDeployment(reasonSet);
                    break;
                default:
                    j = false;
                    break;
            }

            return text;
        }

        /// <summary>
        /// The default lookup reports no class by returning -1.
        /// </summary>
        internal virtual int OrderEditor(int reasonSet)
        {
            return -1;
        }

        #endregion

    }

}
