/*
 * Declares a fixed table of named integer codes as public constants on a class that has no fields,
 * methods or other state. Code that needs one of these numbers reads it by name from here, so no
 * instance of the class is required.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace MivaFen.Wpf
{
    #region types

    class StreamEditor
    {
        #region methods



        #region private



        /// <summary>
        /// The values start with 0 and 1. They then run without gaps from 7 through 36, so 2 to 6
        /// have no name in this class.
        /// </summary>
        public const int handlerHeader = 0;
        public const int timerID = 1;
        public const int uriMap = 7;
        public const int reasonHeader = 8;
        public const int messageToken = 9;
        public const int firstVersion = 10;
        public const int outputInstance = 11;
        public const int variableInstance = 12;
        public const int currentLine = 13;
        public const int rootLog = 14;
        public const int lastOutput = 15;
        public const int rootUserData = 16;
        public const int urlList = 17;
        public const int urlHeader = 18;
        public const int uriHeader = 19;
        public const int rootGenerator = 20;
        public const int firstPath = 21;
        public const int namesMap = 22;
        public const int sessionDisposed = 23;
        public const int logCollection = 24;
        public const int userDataHeader = 25;
        public const int childHandler = 26;
        public const int childLock = 27;
        public const int windowHandle = 28;
        public const int currentKeywords = 29;
        public const int nameSet = 30;
        public const int userDataCollection = 31;
        public const int filterDisposed = 32;
        public const int childCategory = 33;
        public const int rootKeywords = 34;
        public const int activeLine = 35;
        public const int propStoreMap = 36;
        /// <summary>
        /// From here on the values are sparse and keep rising. No number repeats, so each name maps
        /// to its own code, and every code stays within 0 to 255.
        /// </summary>
        public const int rootSession = 84;
        public const int nameDisposed = 91;
        public const int session = 103;
        public const int managerPosition = 107;
        public const int generatorPosition = 118;
        public const int dataPosition = 122;
        public const int firstSession = 129;
        public const int firstFilter = 130;
        public const int keywordsDisposed = 132;
        /// <summary>
        /// From 200 through 232 the codes step up by two.
        /// </summary>
        public const int childMessage = 200;
        public const int containerMap = 202;
        public const int lockList = 214;
        public const int propStoreLength = 216;
        public const int parentKeywords = 218;
        public const int nodeHeader = 220;
        public const int childColor = 222;
        public const int lastKeywords = 224;
        public const int syncObjectMap = 226;
        public const int optionsCache = 228;
        public const int rootManager = 230;
        public const int parentLock = 232;
        /// <summary>
        /// 233 is the only odd value between 200 and 234.
        /// </summary>
        public const int queryCollection = 233;
        public const int urlMap = 234;
        public const int generatorLength = 240;
        /// <summary>
        /// 255 is the largest code. Because these are const, each value is copied into the code
        /// that uses it at compile time, so a changed number only takes effect in code compiled
        /// afterward.
        /// </summary>
        public const int rootValues = 255;







        #endregion



        #endregion


    }

    #endregion


}
