/*
 * Holds eight integers fixed at construction and exposes them through read-only properties, plus
 * four derived sizes. Each dimension is paired with a divisor: activeOptions with cancelID, and
 * parentFilter with messageCount.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class EditorHelper
    {
        private Int32 activeOptions;

        private Int32 parentFilter;

        private Int32 messageCount;

        private Int32 cancelID;

        private Int32 versionPosition;

        private Int32 pathSet;

        private Int32 namesInstance;

        private Int32 pathInitialized;

        internal EditorHelper(Int32 activeOptions, Int32 parentFilter, Int32 messageCount, Int32 cancelID, Int32 versionPosition, Int32 pathSet, Int32 namesInstance, Int32 pathInitialized)
        {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
            this.cancelID = cancelID;
            this.versionPosition = versionPosition;
            this.pathSet = pathSet;
            this.namesInstance = namesInstance;
            this.pathInitialized = pathInitialized;
        }

        internal Int32 NavigateGroup
        {
            get
            {
                return this.activeOptions;
            }
        }

        internal Int32 FindPane
        {
            get
            {
                return this.parentFilter;
            }
        }

        internal Int32 RebuildSolution
        {
            get
            {
                // Subtracts 2 for each of the cancelID parts and divides the rest among them,
                // truncating. For example, 24 with cancelID 2 gives (24 - 4) / 2 = 10. A cancelID
                // of 0 throws DivideByZeroException.
                return (this.activeOptions - (2 * this.cancelID)) / this.cancelID;
            }
        }

        internal Int32 DisableComponent
        {
            get
            {
                // Same rule for parentFilter and messageCount: 26 with messageCount 2 gives (26 -
                // 4) / 2 = 11. A messageCount of 0 throws DivideByZeroException.
                return (this.parentFilter - (2 * this.messageCount)) / this.messageCount;
            }
        }

        internal Int32 InsertXmlFile
        {
            get
            {
                return this.messageCount;
            }
        }

        internal Int32 PrintXmlFile
        {
            get
            {
                return this.cancelID;
            }
        }

        internal Int32 ClearBookmark
        {
            get
            {
                // Total across all parts with the 2-per-part margins removed; 24 and 2 give 10 * 2
                // = 20. Truncation in RebuildSolution can make this smaller than activeOptions - 2
                // * cancelID: 25 and 2 still give 20.
                return this.RebuildSolution * this.cancelID;
            }
        }

        internal Int32 OrderProcess
        {
            get
            {
                // Column counterpart of ClearBookmark, with the same truncation: 26 and 2 give 11
                // * 2 = 22.
                return this.DisableComponent * this.messageCount;
            }
        }

        internal Int32 CheckDomain
        {
            get
            {
                return this.versionPosition;
            }
        }

        internal Int32 ClearMenu
        {
            get
            {
                return this.pathSet;
            }
        }

        internal Int32 AddStub
        {
            get
            {
                return this.namesInstance;
            }
        }

        internal Int32 UncheckEmulator
        {
            get
            {
                return this.pathInitialized;
            }
        }
    }
}
