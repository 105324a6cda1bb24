/*
 * Resolves codes against range tables and maps them through an optional loaded dictionary.
 * DriveCollection stores settings, two pairs of flat range tables with default records, and a
 * MemoryStream whose AddConnection holds an EmulatorDictionary. FreeTemplate binary-searches a
 * table of fixed-width records, and BatchBuildDeployment and EditDevice call it with different
 * table/default pairs. InsertDockingPane passes a code through a ReferenceInvoker, the
 * EmulatorDictionary and a ushort index table. MemoryStream's static RebuildSymbol builds that
 * object from a stream, and CleanQueue transforms its stored points through a PdfMatrix.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS {

    internal class DriveCollection {
        private int previousMessage;

        private double firstColor;

        private double generatorList;

        private double queryInstance;

        private double nextCategory;

        private double managerCollection;

        private double cancelHandle;

        /// <summary>
        /// Must be set before InsertDockingPane is called, since that method reads its
        /// AddConnection without a null check.
        /// </summary>
        private MemoryStream addressID;

        private bool reasonList;

        private bool urlAvailable;

        private ReferenceInvoker syncObjectDisposed;

        private ReferenceInvoker colorHandle;

        /// <summary>
        /// Used only by InsertDockingPane; when null, the code skips both this mapping and the
        /// dictionary mapping.
        /// </summary>
        private ReferenceInvoker nextSyncObject;

        /// <summary>
        /// Optional index table read by InsertDockingPane; only indices from 0 to Length - 1 are
        /// looked up.
        /// </summary>
        private ushort[] outputLength;

        private ushort[] logPosition;

        /// <summary>
        /// Default record with three values, used when keywordsID is null or has no range
        /// containing the code.
        /// </summary>
        private int[] firstPropStore;

        private int[] keywordsID;

        /// <summary>
        /// Default record with five values for parentWindow lookups; its length sets that table's
        /// record width.
        /// </summary>
        private int[] syncObject;

        private int[] parentWindow;

        /// <summary>
        /// keywordsID and parentWindow stay null here, so until they are set every lookup returns
        /// the matching default record.
        /// </summary>
        internal DriveCollection () {
            firstPropStore = new int[] {0, 65535, 1000};
            syncObject = new int[] {0, 65535, -1000, 500, 880};
            logPosition = new ushort[0];
            urlAvailable = true;
        }

        internal int DisconnectDialog {
            get { return previousMessage; }
            set { previousMessage = value; }
        }

        internal double FindMenuItem {
            get { return firstColor; }
            set { firstColor = value; }
        }

        internal double DisposePane {
            get { return generatorList; }
            set { generatorList = value; }
        }

        internal double RebuildContext {
            get { return queryInstance; }
            set { queryInstance = value; }
        }

        internal double ExitOutline {
            get { return nextCategory; }
            set { nextCategory = value; }
        }

        internal double TestIcon {
            get { return managerCollection; }
            set { managerCollection = value; }
        }

        internal double DisposeTextFile {
            get { return cancelHandle; }
            set { cancelHandle = value; }
        }

        internal MemoryStream QuoteContext {
            get { return addressID; }
            set { addressID = value; }
        }

        internal bool HideMethod {
            get { return reasonList; }
            set { reasonList = value; }
        }

        internal bool QuoteTextFile {
            get { return urlAvailable; }
            set { urlAvailable = value; }
        }

        internal ReferenceInvoker RegisterWindow {
            get { return syncObjectDisposed; }
            set { syncObjectDisposed = value; }
        }

        internal ReferenceInvoker RegisterToolbar {
            get { return colorHandle; }
            set { colorHandle = value; }
        }

        internal ReferenceInvoker DetachDomain {
            get { return nextSyncObject; }
            set { nextSyncObject = value; }
        }

        internal ushort[] RegisterToolbox {
            get { return outputLength; }
            set { outputLength = value; }
        }

        internal ushort[] FreeResource {
            get { return logPosition; }
            set { logPosition = value; }
        }

        internal int[] FreeDeployment {
            get { return firstPropStore; }
            set { firstPropStore = value; }
        }

        internal int[] ToggleView {
            get { return keywordsID; }
            set { keywordsID = value; }
        }

        internal int[] AttachDevice {
            get { return syncObject; }
            set { syncObject = value; }
        }

        internal int[] CheckBookmark {
            get { return parentWindow; }
            set { parentWindow = value; }
        }

        internal bool BatchBuildDeployment (int previousMessage, double[] firstColor) {
            return FreeTemplate(previousMessage, firstColor, keywordsID,
                firstPropStore);
        }

        /// <summary>
        /// Fills firstColor from parentWindow, or from the syncObject default if no range matches.
        /// In that case index 3 is then set to half of the third value found through keywordsID.
        /// With the default {0, 65535, 1000}, firstColor[3] becomes 500, the same value syncObject
        /// holds at that index.
        /// </summary>
        internal void EditDevice (int previousMessage, double[] firstColor) {
            if (!FreeTemplate(previousMessage, firstColor, parentWindow,
                    syncObject)) {
                double[] temp = new double[3];
                bool defined = FreeTemplate(previousMessage, temp, keywordsID,
                    firstPropStore);
                firstColor[3] = temp[2] / 2;
            }
        }

        internal bool FreeTemplate (int previousMessage, double[] firstColor,
            int[] generatorList, int[] queryInstance) {
            // The default record's length is the record width. Each record in the table starts
            // with an inclusive low and high bound, and records must be sorted by range for the
            // search to work.
            int startIndex = queryInstance.Length;
            bool match = false;
            if (generatorList == null) {
                Array.Copy(queryInstance, firstColor, startIndex);
            } else {
                int lowerBound = 0;
                // Counts whole records. For a width-3 table {0,31,500, 32,126,600}, upperBound is
                // 6 / 3 - 1 = 1.
                int upperBound = generatorList.Length / startIndex - 1;

                while (lowerBound <= upperBound) {
                    // Tracing code 40 through the example table: mid 0 has 40 > 31, so lowerBound
                    // becomes 1. Mid 1 has 32 <= 40 <= 126, so the record {32,126,600} is copied.
                    int middleIndex = (lowerBound + upperBound) >> 1;
                    if (previousMessage < generatorList[startIndex *
                        middleIndex]) {
                        upperBound = middleIndex - 1;
                    } else if (previousMessage > generatorList[startIndex *
                        middleIndex + 1]) {
                        lowerBound = middleIndex + 1;
                    } else {
                        // The whole record, bounds included, is copied to the start of firstColor,
                        // which must hold at least startIndex elements.
                        Array.Copy(generatorList, startIndex * middleIndex,
                            firstColor, 0, startIndex);
                        match = true;
                        break;
                    }
                }

                if (!match) {
                    Array.Copy(queryInstance, firstColor, startIndex);
                }
            }

            return match;
        }

        /// <summary>
        /// When no loaded font is present, the code is returned unchanged. Otherwise, when the
        /// optional mapping is set, the code is passed through it and then through the font.
        /// After that it goes through the index table, if there is one. Out-of-range results
        /// fall back to the mapped code itself.
        /// </summary>
        internal int InsertDockingPane (int previousMessage) {
            // Without a loaded dictionary, every step is skipped, including the index table.
            if (addressID.AddConnection != null) {
                if (nextSyncObject != null) {
                    previousMessage = nextSyncObject.RebuildSymbol(
                        previousMessage);
                    previousMessage = addressID.AddConnection.ListClient(
                        previousMessage);
                }

                // This check sits outside the nextSyncObject block, so the index table is applied
                // even when the two mappings above were skipped.
                if ((outputLength != null) && (previousMessage <
                    outputLength.Length) && (previousMessage >= 0)) {
                    return outputLength[previousMessage];
                }

                return previousMessage;
            }

            return previousMessage;
        }
    }

    /// <summary>
    /// Code in this namespace that names MemoryStream gets this class rather than
    /// System.IO.MemoryStream. C# looks up members of the enclosing namespace before the types
    /// brought in by using directives.
    /// </summary>
    internal class MemoryStream {
        private EmulatorDictionary previousMessage;

        private bool firstColor;

        private bool generatorList;

        private bool queryInstance;

        /// <summary>
        /// Point array that CleanQueue transforms; CleanQueue reads it without a null check.
        /// </summary>
        private double[] nextCategory;

        private bool managerCollection;

        private BoundingBox[] cancelHandle;

        private int[] addressID;

        public MemoryStream () {
        }

        internal EmulatorDictionary AddConnection {
            get { return previousMessage; }
            set { previousMessage = value; }
        }

        internal bool PrintCondition {
            get { return firstColor; }
            set { firstColor = value; }
        }

        internal bool FindView {
            get { return generatorList; }
            set { generatorList = value; }
        }

        internal bool UncheckPlugin {
            get { return queryInstance; }
            set { queryInstance = value; }
        }

        internal double[] AddDatabase {
            get { return nextCategory; }
            set { nextCategory = value; }
        }

        internal bool EditMethod {
            get { return managerCollection; }
            set { managerCollection = value; }
        }

        internal BoundingBox[] SaveAspect {
            get { return cancelHandle; }
            set { cancelHandle = value; }
        }

        internal int[] AddMethod {
            get { return addressID; }
            set { addressID = value; }
        }

        internal double[] CleanQueue (int previousMessage,
            MivaFen.Graphics.PdfMatrix firstColor,
            double[] generatorList) {
            // The generatorList argument is replaced by a clone, so TransformPoints changes only
            // the returned copy and nextCategory keeps its original values.
            generatorList = (double[])nextCategory.Clone();
            firstColor.TransformPoints(generatorList);
            return generatorList;
        }

        internal static MemoryStream RebuildSymbol (Stream previousMessage,
            string firstColor, string generatorList,
            int queryInstance, bool nextCategory,
            bool managerCollection, bool cancelHandle) {
            // A fresh MemoryStream is returned even when loading fails.
            var temp = new MemoryStream();

            try {
                // The Stream, both strings, the int and the last two flags go to DeleteActivity.
                // If it throws, the exception is caught and AddConnection stays null, so
                // InsertDockingPane then returns codes unchanged.
                temp.AddConnection =
                    EmulatorDictionary.DeleteActivity(previousMessage,
                        firstColor, generatorList, queryInstance,
                        managerCollection, cancelHandle);
            } catch {
            }

            // nextCategory takes no part in loading; it is stored whether or not the load
            // succeeded.
            temp.EditMethod = nextCategory;
            return temp;
        }
    }
}
