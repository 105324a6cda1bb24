/*
 * Holds text and a numeric flag per character code for a font encoding, and answers lookups with
 * special handling for code 0 and single ligature characters. When built from a StreamTree, all
 * 256 one-byte codes are copied in and flagged 1. When built from a PageTree, every flag later set
 * through AttachPartition is forced to 2. DisconnectNetwork and DisposeIcon read the flags, while
 * SearchView reads the text map filled by the constructor and SortCommand.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    class DriveManager : EmulatorStack
    {
        #region Fields

        /// <summary>
        /// Flag per code. DisposeIcon treats 2 as its only true case, and DisconnectNetwork treats
        /// 1 as enough on its own.
        /// </summary>
        private Dictionary<int, int> pathEnabled;

        private Dictionary<int, string> activeCancel;

        /// <summary>
        /// A value of -1 means no fixed flag. A PageTree source sets it to 2, which then replaces
        /// every value passed to AttachPartition.
        /// </summary>
        private int reasonHeader = -1;
        #endregion

        #region Constructors

        internal DriveManager()
        {
            activeCancel = new Dictionary<int, string>();
            pathEnabled = new Dictionary<int, int>();
        }

        internal DriveManager(MivaFen.Core.Encodings.PdfEncoding versionCache)
            : this()
        {
            // Any other encoding type, or null, leaves both maps empty and reasonHeader at -1.
            StreamTree streamTree = versionCache as StreamTree;

            if (streamTree != null)
            {
                char[] charSet = null;

                // The bound is inclusive, so codes 0 to 255, all 256 one-byte values, are copied
                // and each is flagged 1.
                for (int index = 0; index <= 255; index++)
                {
                    charSet = streamTree.SearchView(index);

                    activeCancel[index] = new string(charSet);
                    pathEnabled[index] = 1;
                }
            }
            else if (versionCache is PageTree)
            {
                reasonHeader = 2;
            }
        }

        #endregion

        #region Properties

        internal bool TestOptions
        {
            get
            {
                // True when no text has been mapped, for example for a PageTree or unrecognised
                // source before any SortCommand call.
                return (activeCancel.Count == 0);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// A code flagged 1 counts even without text; a code with another flag counts only if it
        /// also has text; an unflagged code never counts.
        /// </summary>
        internal bool DisconnectNetwork(int versionCache)
        {
            bool enabled = false;

            if (pathEnabled.ContainsKey(versionCache))
            {
                if (pathEnabled[versionCache] == 1)
                {
                    enabled = true;
                }
                else
                {
                    enabled = activeCancel.ContainsKey(versionCache);
                }
            }

            return enabled;
        }

        /// <summary>
        /// True only for codes whose flag is exactly 2; unflagged codes give false.
        /// </summary>
        internal bool DisposeIcon(int versionCache)
        {
            bool enabled = false;

            if (pathEnabled.ContainsKey(versionCache) && (pathEnabled[versionCache] == 2))
            {
                enabled = true;
            }

            return enabled;
        }

        internal void AttachPartition(int versionCache, int rootContainer)
        {
            if (this.reasonHeader == -1) // If existing encoding objects hard encoded info is not set then use the supplied one.
            {
                pathEnabled[versionCache] = rootContainer;
            }
            else
            {
                pathEnabled[versionCache] = reasonHeader;
            }
        }

        #endregion

        #region Internal overriden

        internal override void SortCommand(int versionCache, string rootContainer)
        {
            activeCancel[versionCache] = rootContainer;
        }

        internal override int SortContext(char versionCache)
        {
            return -1;
        }

        internal override char[] SearchView(int versionCache)
        {
            // Unmapped codes fall through with an empty string and so return an empty array.
            string charSet = "";

            if (activeCancel.ContainsKey(versionCache))
            {
                charSet = activeCancel[versionCache];
            }

            // Code 0 mapped to the string returned by FunctionResolver.OpenNode(127094) is treated
            // as having no text.
            if (versionCache == 0)
            {
                if (charSet == FunctionResolver.OpenNode(127094))
                {
                    charSet = "";
                }
            }

            if (charSet != null)
            {
                int stackUri = charSet.Length;

                // Only a text of exactly one character is checked. Each listed ligature character
                // is swapped for a string fetched from FunctionResolver.OpenNode, and any other
                // single character is kept as it is.
                if (stackUri == 1)
                {
                    switch (charSet[0])
                    {
                        case 'ﬀ':
                            charSet = FunctionResolver.OpenNode(499596);
                            break;
                        case 'ﬁ':
                            charSet = FunctionResolver.OpenNode(129380);
                            break;
                        case 'ﬂ':
                            charSet = FunctionResolver.OpenNode(129385);
                            break;
                        case 'ﬃ':
                            charSet = FunctionResolver.OpenNode(499601);
                            break;
                        case 'ﬄ':
                            charSet = FunctionResolver.OpenNode(499608);
                            break;
                        case 'ﬅ':
                            charSet = FunctionResolver.OpenNode(620122);
                            break;
                        case 'ﬆ':
                            charSet = FunctionResolver.OpenNode(499615);
                            break;
                    }
                }
            }

            return charSet.ToCharArray();
        }

        internal override byte[] AttachAspect(string versionCache)
        {
            return null;
        }

        internal override int AttachAspect(string versionCache, byte[] rootContainer, int containerCache)
        {
            return 0;
        }

        internal override string SplitTeltanex(byte[] versionCache, int rootContainer, int containerCache)
        {
            return null;
        }

        #endregion
    }
}
