/*
 * Struct that holds only named short and int constants; it has no instance fields, so every
 * instance carries no data.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;
using MivaFen.Graphics.Filters;

namespace MivaFen.Mono
{
	internal struct DeploymentType
	{
		/// <summary>
		/// The short constants hold negative values, each well inside Int16 range.
		/// </summary>
		internal const short rootPath = -173;

		internal const short captionCollection = -174;

		internal const short addressHeader = -156;

		internal const short lockHandle = -157;

		internal const short nextWrapper = -39;

		internal const short queryHandle = -110;

		/// <summary>
		/// messageMap (short) and lineInitialized (int) both equal 2 and differ only in type.
		/// </summary>
		internal const short messageMap = 2;

		internal const int lineInitialized = 2;

        /// <summary>
        /// currentName is 1, the same value as the short sessionLength further down.
        /// </summary>
        internal const int currentName = 1;
        internal const int addressInstance = 38;
        /// <summary>
        /// 65535 is 0xFFFF, the largest UInt16 value; nodeID, lockAvailable and queryList all share
        /// it.
        /// </summary>
        internal const int nodeID = 65535;
        internal const int lockAvailable = 65535;

        internal const short filterAvailable = -169;

        internal const short timerCount = -168;

        internal const short colorSet = -161;

        internal const short generatorDisposed = -160;

        internal const short keywordsToken = -159;
        internal const int queryList = 65535;

        internal const short urlInitialized = -163;

        internal const short rootHandler = -164;

        internal const short sessionLength = 1;

        internal const short nextLock = -162;

        /// <summary>
        /// timerHandle, rootMessage and uriHandle are each 0.
        /// </summary>
        internal const int timerHandle = 0;


        internal const int outputHandle = 1;
        internal const int nameCount = 2;

        internal const int uriInstance = 8;

        /// <summary>
        /// lastLog, managerAvailable, cancelHeader and activeCategory are 1, 4, 2 and 16, distinct
        /// powers of two, so OR-ing any of them sets separate bits: 1 | 16 is 17.
        /// </summary>
        internal const int lastLog = 1;
        internal const int managerAvailable = 4;
        internal const int cancelHeader = 2;
        internal const int activeCategory = 16;

        internal const short timerInstance = -175;

        internal const short filterList = -177;


		internal const short activeReason = -109;

		internal const short wrapperSet = -111;

		internal const short lockList = 6;

		internal const short firstContainer = -112;
        /// <summary>
        /// parentUri is 31, which is 0x1F.
        /// </summary>
        internal const int parentUri = 31;
        internal const int queryCollection = 3;

        internal const int windowDisposed = 7;

        internal const int currentContainer = 5;

        internal const int rootMessage = 0;

        internal const int namesAvailable = 1;
        internal const int firstPath = 2;

        internal const int uriHandle = 0;
        internal const int handlerLength = 7;

        internal const short parentQuery = -171;
    }
}
