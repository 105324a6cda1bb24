/*
 * Holds rendering settings and per-code lookup tables as plain properties, and looks up fixed-size
 * numeric records by code. Each table is a flat int array of records; a record is as long as the
 * matching default record and starts with an inclusive low and high code. Records are kept in
 * ascending order so InsertTextFile can binary-search them. UnregisterBitmap searches the
 * fontInstance table against the three-value default, while ClearAddin searches previousHandler
 * against the five-value default and falls back to the first lookup on a miss. PublishReference
 * remaps a code through the QueueDictionary and AssemblyTree members when they are set.
 */
namespace MivaFen.Render.Mono
{
    using System;

    internal class MenuItemContext
    {
        private int optionsCache;
        private double previousSyncObject;
        private double lineCache;
        private double currentLog;
        private double reasonHeader;
        private double versionDisposed;
        private double colorHandle;
        private AssemblyTree uriPosition;
        private bool handlerID;
        private bool namesPosition;
        private QueueDictionary messageList;
        private QueueDictionary categoryPosition;
        private QueueDictionary managerHandle;
        private ushort[] activeName;
        private ushort[] optionsEnabled;
        private int[] addressAvailable;
        private int[] fontInstance;
        private int[] timerCount;
        private int[] previousHandler;

        internal MenuItemContext()
        {
            // Default three-value record covering codes 0 through 65535 with third value 1000. Its
            // length sets the record size used for the fontInstance table.
            this.addressAvailable = new int[] { 0, 65535, 1000 };
            // Default five-value record paired with the previousHandler table. Its length sets
            // that table's record size.
            this.timerCount = new int[] { 0, 65535, -1000, 500, 880 };
            this.optionsEnabled = new ushort[0];
            this.namesPosition = true;
        }

        internal int Register
        {
            get { return this.optionsCache; }
            set { this.optionsCache = value; }
        }

        internal double ResolveTeltanex
        {
            get { return this.previousSyncObject; }
            set { this.previousSyncObject = value; }
        }

        internal double DisconnectStream
        {
            get { return this.lineCache; }
            set { this.lineCache = value; }
        }

        internal double BuildProcess
        {
            get { return this.currentLog; }
            set { this.currentLog = value; }
        }

        internal double JoinPartition
        {
            get { return this.reasonHeader; }
            set { this.reasonHeader = value; }
        }

        internal double ClonePage
        {
            get { return this.versionDisposed; }
            set { this.versionDisposed = value; }
        }

        internal double DeployOutline
        {
            get { return this.colorHandle; }
            set { this.colorHandle = value; }
        }

        internal AssemblyTree UnregisterActivator
        {
            get { return this.uriPosition; }
            set { this.uriPosition = value; }
        }

        internal bool BuildCondition
        {
            get { return this.handlerID; }
            set { this.handlerID = value; }
        }

        internal bool ExitDrive
        {
            get { return this.namesPosition; }
            set { this.namesPosition = value; }
        }

        internal QueueDictionary CloseAssembly
        {
            get { return this.messageList; }
            set { this.messageList = value; }
        }

        internal QueueDictionary ExitBuilder
        {
            get { return this.categoryPosition; }
            set { this.categoryPosition = value; }
        }

        internal QueueDictionary IncreaseAddin
        {
            get { return this.managerHandle; }
            set { this.managerHandle = value; }
        }

        internal ushort[] CleanProcess
        {
            get { return this.activeName; }
            set { this.activeName = value; }
        }

        internal ushort[] RemoveDialog
        {
            get { return this.optionsEnabled; }
            set { this.optionsEnabled = value; }
        }

        internal int[] SaveConnection
        {
            get { return this.addressAvailable; }
            set { this.addressAvailable = value; }
        }

        internal int[] RemoveConnection
        {
            get { return this.fontInstance; }
            set { this.fontInstance = value; }
        }

        internal int[] ProcessLine
        {
            get { return this.timerCount; }
            set { this.timerCount = value; }
        }

        internal int[] ReplaceTeltanex
        {
            get { return this.previousHandler; }
            set { this.previousHandler = value; }
        }

        /// <summary>
        /// Fills the array with the three-value record for the code, so the array needs at least
        /// three entries. Returns true only when a table record matched and false when the default
        /// was used.
        /// </summary>
        internal bool UnregisterBitmap(int optionsCache, double[] previousSyncObject)
        {
            return this.InsertTextFile(optionsCache, previousSyncObject, this.fontInstance, this.addressAvailable);
        }

        internal void ClearAddin(int optionsCache, double[] previousSyncObject)
        {
            // The output array needs at least five entries, since the five-value record is copied
            // into it.
            if (!this.InsertTextFile(optionsCache, previousSyncObject, this.previousHandler, this.timerCount))
            {
                // On a miss the five-value default has already been copied. The fourth entry is
                // then replaced by half the third value of the three-value record, so a width of
                // 1000 gives 500.
                double[] lineCache = new double[3];
                this.InsertTextFile(optionsCache, lineCache, this.fontInstance, this.addressAvailable);
                previousSyncObject[3] = lineCache[2] / 2;
            }
        }

        /// <summary>
        /// Record size is the default record's length. The table must be a whole number of records,
        /// sorted by low code with no overlapping ranges, or the search can miss a match. The
        /// output must have room for one record.
        /// </summary>
        internal bool InsertTextFile(int optionsCache, double[] previousSyncObject, int[] lineCache, int[] currentLog)
        {
            int reasonHeader = currentLog.Length;
            bool versionDisposed = false;
            if (lineCache == null)
            {
                Array.Copy(currentLog, previousSyncObject, reasonHeader);
            }
            else
            {
                int colorHandle = 0;
                // Index of the last record. A six-entry table with three-value records has records
                // 0 and 1, so this is 1.
                int uriPosition = lineCache.Length / reasonHeader - 1;

                while (colorHandle <= uriPosition)
                {
                    int handlerID = (colorHandle + uriPosition) >> 1;
                    // Example with records {32,126,500} and {160,255,600}: code 200 is checked
                    // against record 0, exceeds 126 and moves up. Record 1 contains it, so
                    // {160,255,600} is copied.
                    if (optionsCache < lineCache[reasonHeader * handlerID])
                    {
                        uriPosition = handlerID - 1;
                    }
                    else if (optionsCache > lineCache[reasonHeader * handlerID + 1])
                    {
                        colorHandle = handlerID + 1;
                    }
                    else
                    {
                        Array.Copy(lineCache, reasonHeader * handlerID, previousSyncObject, 0, reasonHeader);
                        versionDisposed = true;
                        break;
                    }
                }

                // When no record covers the code, or the table is empty, the default record is
                // used.
                if (!versionDisposed)
                {
                    Array.Copy(currentLog, previousSyncObject, reasonHeader);
                }
            }

            return versionDisposed;
        }

        /// <summary>
        /// Throws if UnregisterActivator is null, because it is read first. Without FormatProject
        /// the code is returned unchanged. With FormatProject and IncreaseAddin both set, the code
        /// passes through UnregisterSelection and then SaveCommand.
        /// </summary>
        internal int PublishReference(int optionsCache)
        {
            if (this.uriPosition.FormatProject != null)
            {
                if (this.managerHandle != null)
                {
                    optionsCache = this.managerHandle.UnregisterSelection(optionsCache);
                    optionsCache = this.uriPosition.FormatProject.SaveCommand(optionsCache);
                }

                // Last step returns CleanProcess[code] when that array exists and covers the
                // index; otherwise it returns the code, possibly already remapped.
                return this.activeName != null && optionsCache < this.activeName.Length && optionsCache >= 0 ?
                    this.activeName[optionsCache] : optionsCache;
            }

            return optionsCache;
        }
    }
}
