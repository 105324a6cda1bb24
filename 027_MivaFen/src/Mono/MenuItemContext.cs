/*
 * Parses a MenuItemContext subtable: a 16-bit rootLog, an offset to a VectorSettings, and a count
 * n followed directly by 2n 16-bit offsets to VectorDictionary records. Every offset is relative
 * to the subtable start, and a zero offset leaves its slot null. FormatConnection forwards to the
 * loaded VectorSettings.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class MenuItemContext : BuilderScope
    {
        protected ushort rootLog;
        protected VectorSettings outputAvailable;
        protected VectorDictionary[] urlSet;

        public MenuItemContext()
        {
        }

        internal ushort SelectConfig
        {
            get { return this.rootLog; }
            set { this.rootLog = value; }
        }

        internal VectorSettings GenerateEditor
        {
            get { return this.outputAvailable; }
        }

        internal VectorDictionary [] DeployNode
        {
            get { return this.urlSet; }
        }

        internal static MenuItemContext LoadGroup(Stream activeUserData)
        {
            long startPosition = activeUserData.Position;
            MenuItemContext hStyle = new MenuItemContext();

            hStyle.rootLog = ExitBitmap(activeUserData, ref hStyle.isValid);

            ushort originIndex = ExitBitmap(activeUserData, ref hStyle.isValid);
            ushort cacheAvailable = ExitBitmap(activeUserData, ref hStyle.isValid);

            // Each counted entry owns two consecutive slots, 2k and 2k+1. For example, a count of
            // 3 reads six offsets into six slots.
            hStyle.urlSet = new VectorDictionary[cacheAvailable*2];
            ushort[] searchCounter = new ushort[cacheAvailable*2];
            // The offsets follow the header directly, so they must be read before any seek moves
            // the stream away.
            UncheckNode(activeUserData, searchCounter, ref hStyle.isValid);

            // After this seek the original position is lost, which is why all record offsets were
            // captured first.
            if (originIndex > 0)
            {
                long outputRegistry = activeUserData.Seek(startPosition + originIndex, SeekOrigin.Begin);
                hStyle.outputAvailable = VectorSettings.LoadGroup(activeUserData);
            }

            for (int i = 0; i < searchCounter.Length; ++i)
            {
                if (searchCounter[i] != 0)
                {
                    // Each nonzero offset seeks from startPosition. For example, start 300 and
                    // offset 24 load a record at 324.
                    long scopeStamp = activeUserData.Seek(startPosition + searchCounter[i], SeekOrigin.Begin);
                    hStyle.urlSet[i] = VectorDictionary.LoadGroup(activeUserData);
                }
            }

            return hStyle;
        }

        /// <summary>
        /// Needs originIndex to have been nonzero; otherwise outputAvailable is null.
        /// </summary>
        internal override bool FormatConnection(int activeUserData)
        {
            return this.outputAvailable.FormatConnection(activeUserData);
        }

        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131602);
        }
    }
}
