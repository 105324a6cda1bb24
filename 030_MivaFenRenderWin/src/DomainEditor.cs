/*
 * Holds one FunctionLoader together with several flags and arrays, all exposed as plain get/set
 * properties. The static DisposeReference factory builds the loader from a stream and settings and
 * records one flag. ClearQueue returns the stored double array run through a PdfMatrix.
 * DomainScope reaches the loader through its RebuildDialog property.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Win
{
    internal class DomainEditor {
        private FunctionLoader nextPropStore;
        private bool currentNames, firstLock, sessionCache;
        private double[] userDataCache;
        private bool propStoreAvailable;
        private BoundingBox[] optionsID;
        private int[] generatorDisposed;
        public DomainEditor() {}
        internal FunctionLoader InsertMenuItem {
            get {
                return nextPropStore;
            }
            set {
                nextPropStore = value;
            }
        }
        internal bool ExtractTeltanex {
            get {
                return currentNames;
            }
            set {
                currentNames = value;
            }
        }
        internal bool PrintControl {
            get {
                return firstLock;
            }
            set {
                firstLock = value;
            }
        }
        internal bool ConnectAssembly {
            get {
                return sessionCache;
            }
            set {
                sessionCache = value;
            }
        }
        internal double[] ExtractAction {
            get {
                return userDataCache;
            }
            set {
                userDataCache = value;
            }
        }
        internal bool DeployForm {
            get {
                return propStoreAvailable;
            }
            set {
                propStoreAvailable = value;
            }
        }
        internal BoundingBox[] CopyRegistry {
            get {
                return optionsID;
            }
            set {
                optionsID = value;
            }
        }
        internal int[] InsertSolution {
            get {
                return generatorDisposed;
            }
            set {
                generatorDisposed = value;
            }
        }
        /// <summary>
        /// Returns a new array because ExtractAction is cloned before TransformPoints runs. The
        /// matrix therefore works on the copy, and the stored array keeps its values. ExtractAction
        /// must be non-null, or Clone throws.
        /// </summary>
        internal double[] ClearQueue(int nextPropStore, PdfMatrix currentNames, double[] firstLock)
        {
            firstLock = (double[])userDataCache.Clone();
            currentNames.TransformPoints(firstLock);
            return firstLock;
        }
        internal static DomainEditor DisposeReference(Stream nextPropStore, string currentNames, string firstLock, int sessionCache, bool userDataCache, bool propStoreAvailable, bool optionsID) {
            DomainEditor engine = new DomainEditor();
            try {
                // If ToggleMenu throws, the exception is swallowed and the editor is still
                // returned with InsertMenuItem null. DomainScope.CheckPlugin treats a null loader
                // as having nothing to map through.
                engine.InsertMenuItem = FunctionLoader.ToggleMenu(nextPropStore, currentNames, firstLock, sessionCache, propStoreAvailable, optionsID);
            }
            catch {}
            // DeployForm is set from the fifth argument whether or not the loader was built.
            engine.DeployForm = userDataCache;
            return engine;
        }
    }
}
