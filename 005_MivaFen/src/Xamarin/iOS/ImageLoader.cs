/*
 * Loads form data from an FDF document, taken either from a file path or from a stream the caller
 * supplies. A factory creates the loader, records the path in SplitStore and runs
 * BatchBuildMethod. That method parses the stream through MemoryEventArgs and reads the dictionary
 * found under the FDF key of ClearActivator. Its Fields array is flattened by ResolveReference
 * into ProcessDockingPane, its Annots entries become PdfAnnotation objects in ShowQueue, and one
 * more string entry is kept in RebuildAddin. The stream is disposed only when a non-empty path was
 * given, so a stream passed in without a path stays open for its owner.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class ImageLoader
    {
        private string previousOutput;
        private ProcessHelper activeLock;
        private List<PdfAnnotation> lastNames;
        private string firstColor;

        protected ImageLoader()
        {
            previousOutput = string.Empty;
            activeLock = new ProcessHelper();
            lastNames = new List<PdfAnnotation>();
        }

        internal string SplitStore
        {
            get { return previousOutput; }
            set { previousOutput = value; }
        }

        internal ProcessHelper ProcessDockingPane
        {
            get { return activeLock; }
        }

        internal List<PdfAnnotation> ShowQueue
        {
            get { return lastNames; }
        }

        internal string RebuildAddin
        {
            get { return firstColor; }
        }

        /// <summary>
        /// Opens the file read-only and lets other readers share it. The path is passed on too,
        /// which makes BatchBuildMethod dispose the stream once parsing ends.
        /// </summary>
        public static ImageLoader RebuildTextFile(string previousOutput)
        {
            Stream lastNames = new FileStream(previousOutput, FileMode.Open, FileAccess.Read, FileShare.Read);
            return RegisterAssembly(previousOutput, lastNames);
        }

        /// <summary>
        /// Passes an empty path, so the caller keeps ownership of the stream and must close it.
        /// </summary>
        internal static ImageLoader RegisterAssembly(Stream previousOutput)
        {
            return RegisterAssembly(string.Empty, previousOutput);
        }

        /// <summary>
        /// Parse errors are rethrown to the caller, and the finally block calls FreeDisk whenever
        /// the path is non-null, whether or not parsing succeeded.
        /// </summary>
        internal static ImageLoader RegisterAssembly(string previousOutput, Stream activeLock)
        {
            ImageLoader lastNames = new ImageLoader();
            lastNames.SplitStore = previousOutput;
            try
            {
                lastNames.BatchBuildMethod(activeLock);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (previousOutput != null)
                {
                    lastNames.FreeDisk();
                }
            }

            return lastNames;
        }

        internal void FreeDisk()
        {
        }

        private void BatchBuildMethod(Stream previousOutput)
        {
            // The parser is given the stream's position at entry rather than zero.
            long lastNames = previousOutput.Position;
            MemoryEventArgs firstColor = new MemoryEventArgs(previousOutput);
            bool asyncLock = firstColor.DeleteNode(lastNames);
            firstColor.ClosePane();
            firstColor.RemovePackage();
            firstColor.RebuildDatabase();
            // Without an FDF dictionary, the lists stay empty and RebuildAddin stays null.
            PdfCosDictionary cachedIndex = firstColor.ClearActivator[PdfNames.FDF] as PdfCosDictionary;
            if (cachedIndex != null)
            {
                PdfCosArray syncObject = cachedIndex[PdfNames.Fields] as PdfCosArray;
                if (syncObject != null)
                {
                    // Top-level fields start with an empty parent name, so their names get no
                    // prefix.
                    ResolveReference(syncObject, string.Empty, activeLock);
                }

                PdfCosArray isValid = cachedIndex[PdfNames.Annots] as PdfCosArray;
                if (isValid != null)
                {
                    // Entries that are not dictionaries are skipped without error.
                    for (int i = 0; i < isValid.Length; i++)
                    {
                        PdfCosDictionary menuElementUriState = isValid[i] as PdfCosDictionary;
                        if (menuElementUriState != null)
                        {
                            PdfAnnotation valueState = PdfAnnotation.ReduceGroup(menuElementUriState);
                            this.lastNames.Add(valueState);
                        }
                    }
                }

                this.firstColor = cachedIndex.HideFunction(MethodContext.EditConnection(463), string.Empty);
            }

            // Tests the stored path, not the stream: a non-empty path means the stream was opened
            // by RebuildTextFile.
            if (this.previousOutput != string.Empty)
            {
                previousOutput.Dispose();
            }
        }

        /// <summary>
        /// Walks a field array depth first. Each entry's name is prefixed with its parent's
        /// qualified name and a separator, so a field b under a field a is named a, separator, b.
        /// Entries with a non-empty Kids array recurse. All others are leaves, and each adds one
        /// VectorLayout to lastNames.
        /// </summary>
        internal void ResolveReference(PdfCosArray previousOutput, string activeLock, ProcessHelper lastNames)
        {
            for (int i = 0; i < previousOutput.Length; i++)
            {
                PdfCosDictionary firstColor = previousOutput[i] as PdfCosDictionary;
                string asyncLock = firstColor.HideFunction(MethodContext.EditConnection(23912), string.Empty);
                if (activeLock != string.Empty)
                {
                    asyncLock = activeLock + MethodContext.EditConnection(24301) + asyncLock;
                }

                PdfCosArray isValid = firstColor[PdfNames.Kids] as PdfCosArray;
                if (isValid != null && isValid.Length > 0)
                {
                    ResolveReference(isValid, asyncLock, lastNames);
                }
                else
                {
                    VectorLayout secondColor = new VectorLayout();
                    secondColor.FreeDisk = asyncLock;
                    // A V that is an array fills ResolveReference with each element's string form.
                    // Otherwise V is read as one string into BatchBuildMethod, with empty as the
                    // default.
                    PdfCosArray menuToggleCommandState = firstColor[PdfNames.V] as PdfCosArray;
                    if (menuToggleCommandState != null)
                    {
                        secondColor.ResolveReference = new string[menuToggleCommandState.Length];
                        for (int j = 0; j < menuToggleCommandState.Length; j++)
                        {
                            secondColor.ResolveReference[j] = menuToggleCommandState[j].ToString();
                        }
                    }
                    else
                    {
                        secondColor.BatchBuildMethod = firstColor.GetKeyValueAsString(PdfNames.V, string.Empty);
                    }

                    // Each of the six flag entries is read with long.MaxValue passed as the
                    // fallback.
                    secondColor.AttachConfig = firstColor.ConnectQueue(PdfNames.Ff, long.MaxValue);
                    secondColor.DetachMenuItem = firstColor.ConnectQueue(PdfNames.SetFf, long.MaxValue);
                    secondColor.DisconnectImage = firstColor.ConnectQueue(PdfNames.ClrFf, long.MaxValue);
                    secondColor.HideReference = firstColor.ConnectQueue(PdfNames.F, long.MaxValue);
                    secondColor.ShowDatabase = firstColor.ConnectQueue(PdfNames.SetF, long.MaxValue);
                    secondColor.LoadNetwork = firstColor.ConnectQueue(PdfNames.ClrF, long.MaxValue);
                    lastNames.Add(secondColor);
                }
            }
        }
    }
}
