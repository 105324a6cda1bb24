/*
 * Classifies and rewrites int command codes. The low four bits carry a kind, and 0x10, 0x20 and
 * 0x40 are flag bits. Every method first strips bit 0x80, so that bit never affects a result.
 */
namespace MivaFen.Render.Mono
{
    internal class LineFactory
    {
        #region 成员变量

        internal const int idHeader = 0;
        internal const int windowCount = 1;
        internal const int sessionCache = 2;
        internal const int rootGenerator = 3;
        internal const int valuesList = 4;

        internal const int parentCancel = 15;
        internal const int urlCount = 15;

        internal const int outputMap = 0;
        internal const int filterHeader = 0x10;
        internal const int userDataCollection = 0x20;
        internal const int generatorCount = 0x40;

        /// <summary>
        /// The bit every test here masks off first; ActivityList.SortPath reads it directly.
        /// </summary>
        internal const int handlerPosition = 0x80;
        internal const int wrapperSet = 240;

        #endregion

        #region 构造函数

        public LineFactory()
        {

        }

        #endregion

        /// <summary>
        /// True for kinds 1 through 14 after removing 0x80, so 0x81 counts but 0 and 0x4f do not.
        /// </summary>
        internal static bool OrderActivity(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader >= windowCount && idHeader < parentCancel;
        }

        /// <summary>
        /// Same range test as OrderActivity but starting at 2.
        /// </summary>
        internal static bool SortPath(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader >= sessionCache && idHeader < parentCancel;
        }

        internal static bool ExtractPath(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == LineFactory.idHeader;
        }

        internal static bool IncreaseConnection(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == windowCount;
        }

        internal static bool RebuildEmulator(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == sessionCache;
        }

        internal static bool CopyPartition(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == rootGenerator || idHeader == valuesList;
        }

        internal static bool DetachDirectory(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == rootGenerator;
        }

        internal static bool LoadBookmark(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader == valuesList;
        }

        /// <summary>
        /// True when all four low bits are set, so 0x0f and 0x4f both match.
        /// </summary>
        internal static bool InsertContext(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & parentCancel) == parentCancel;
        }

        /// <summary>
        /// Ignores bits 0x30 as well as 0x80, so 0x4f, 0x5f, 0x6f and 0x7f all match;
        /// ActivityList.DisableBuilder appends 0x4f.
        /// </summary>
        internal static bool DisableBuilder(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & ~0x30) == 0x4f;
        }

        /// <summary>
        /// True for kind 0, kind 1, or any code whose low four bits are all set.
        /// </summary>
        internal static bool PublishBitmap(int idHeader)
        {
            idHeader &= ~handlerPosition;

            if (ExtractPath(idHeader))
            {
                return true;
            }

            if (IncreaseConnection(idHeader))
            {
                return true;
            }

            return InsertContext(idHeader);
        }

        internal static bool ChangeQueue(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & userDataCollection) != 0;
        }

        internal static bool ClearServer(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & filterHeader) != 0;
        }

        internal static bool GenerateOptions(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & 0x30) != 0;
        }

        internal static bool UncheckActivity(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return (idHeader & 0x40) != 0;
        }

        /// <summary>
        /// Returns the 0x40 bit itself, 0 or 64, rather than a bool.
        /// </summary>
        internal static int DisconnectMemory(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader & generatorCount;
        }

        /// <summary>
        /// Clears 0x80 and both 0x30 bits: 0xFF becomes 0x4F.
        /// </summary>
        internal static int QuoteAspect(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader & ~0x30;
        }

        internal static int SplitPartition(int idHeader)
        {
            idHeader &= ~handlerPosition;
            return idHeader & 0x30;
        }

        /// <summary>
        /// Replaces the 0x30 bits with windowCount after dropping 0x80: (0xCF, 0x10) gives 0x4F |
        /// 0x10 = 0x5F. windowCount is ORed in unmasked, so any bits it carries reach the result.
        /// </summary>
        internal static int DisposeProject(int idHeader, int windowCount)
        {
            idHeader &= ~handlerPosition;
            return QuoteAspect(idHeader) | windowCount;
        }
    }
}
