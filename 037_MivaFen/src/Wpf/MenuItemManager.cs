/*
 * Holds named integer constants and no other members, and every value lies between 0 and 255, so
 * each fits in one byte. Unlike the single-bit values in AddinManager, most of these are not
 * powers of two, so combining two of them with OR would produce a different value rather than a
 * pair of flags.
 */
using System;

namespace MivaFen.Wpf
{
    class MenuItemManager
    {
        #region Public Members

        /// <summary>
        /// 0 and 1 stand apart; the next value is 7, so no constant here uses 2 to 6.
        /// </summary>
        public const Int32 logPosition = 0;

        public const Int32 managerInitialized = 1;

        /// <summary>
        /// pathHeader through nextLog run without gaps from 7 to 36, each one more than the one
        /// before. Every value is written out, so inserting a constant shifts none of the others.
        /// </summary>
        public const Int32 pathHeader = 7;
        public const Int32 firstWindow = 8;
        public const Int32 lockMap = 9;
        public const Int32 generatorDisposed = 10;
        public const Int32 nextPath = 11;
        public const Int32 addressInstance = 12;
        public const Int32 filterMap = 13;
        public const Int32 nextReason = 14;
        public const Int32 nextHandler = 15;
        public const Int32 keywordsList = 16;
        public const Int32 currentNames = 17;
        public const Int32 valuesDisposed = 18;
        public const Int32 caption = 19;
        public const Int32 pathHandle = 20;
        public const Int32 lineSet = 21;
        public const Int32 uriHeader = 22;
        public const Int32 messageEnabled = 23;
        public const Int32 handlerPosition = 24;
        public const Int32 syncObjectList = 25;
        public const Int32 firstId = 26;
        public const Int32 nameMap = 27;
        public const Int32 currentNode = 28;
        public const Int32 versionEnabled = 29;
        public const Int32 variableSet = 30;
        public const Int32 activeCaption = 31;
        public const Int32 variableCache = 32;
        public const Int32 namesLength = 33;
        public const Int32 queryEnabled = 34;
        public const Int32 outputHandle = 35;
        public const Int32 nextLog = 36;

        /// <summary>
        /// From here the values are sparse: 84, then 91, 103, 107, 118 and 122.
        /// </summary>
        public const Int32 reasonToken = 84;

        public const Int32 timerHandle = 91;
        public const Int32 firstVersion = 103;
        public const Int32 nameEnabled = 107;
        public const Int32 messagePosition = 118;
        public const Int32 lineCollection = 122;

        public const Int32 propStoreAvailable = 129;
        public const Int32 fontHandle = 130;

        public const Int32 nextVariable = 132;

        /// <summary>
        /// From 200 the values mostly step by two, with 204 to 212 unused, up to 230. Then 232, 233
        /// and 234 are consecutive.
        /// </summary>
        public const Int32 rootManager = 200;

        public const Int32 versionList = 202;

        public const Int32 namesPosition = 214;

        public const Int32 nextColor = 216;
        public const Int32 childNames = 218;
        public const Int32 nextKeywords = 220;

        public const Int32 syncObjectHandle = 222;
        public const Int32 containerID = 224;

        public const Int32 wrapperInitialized = 226;
        public const Int32 dataLength = 228;
        public const Int32 dataAvailable = 230;

        public const Int32 parentContainer = 232;
        public const Int32 parentQuery = 233;
        public const Int32 rootQuery = 234;

        public const Int32 url = 240;

        /// <summary>
        /// 255 is the largest value, the top of one unsigned byte.
        /// </summary>
        public const Int32 parentWrapper = 255;

        #endregion Public Members
    }
}
