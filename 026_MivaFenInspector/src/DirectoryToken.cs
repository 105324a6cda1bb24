/*
 * Prepares a ContextConverter for a chosen BuilderQueue mode and then hands it a stream through
 * LoadReference. The path overload opens a FileStream and passes it to the stream overload. The
 * stream overload builds a DirectoryToken with the mode and calls RemoveProcess to set the
 * converter's TestSelection values, and only after that calls LoadReference. The overloads that
 * take no bool supply one computed from SaveLine.
 */
using System.IO;

namespace MivaFen.Inspector {
    public class DirectoryToken : MenuProvider {
        /// <summary>
        /// The mode chosen at construction. RemoveProcess switches on it.
        /// </summary>
        private BuilderQueue activeManager;

        private DirectoryToken() { }
        public DirectoryToken(BuilderQueue lineAvailable)
            : this() {
            this.activeManager = lineAvailable;
        }

        public static void DisposeMethod(ContextConverter lineAvailable, string managerInitialized, BuilderQueue activeMessage) {
            DisposeMethod(lineAvailable, managerInitialized, activeMessage, (PaneManagerContextEditor.SaveLine(24469) != 0));
        }

        public static void DisposeMethod(ContextConverter lineAvailable, string managerInitialized, BuilderQueue activeMessage, bool lastPropStore) {
            // The FileMode, FileAccess and FileShare come from SaveLine values cast to those
            // enums. The using block disposes the stream even if the inner call throws.
            using (FileStream disposed = new FileStream(managerInitialized, (FileMode)PaneManagerContextEditor.SaveLine(24473), (FileAccess)PaneManagerContextEditor.SaveLine(24477), (FileShare)PaneManagerContextEditor.SaveLine(24481))) {
                DisposeMethod(lineAvailable, disposed, activeMessage, lastPropStore);
                disposed.Flush();
                disposed.Close();
            }
        }

        public static void DisposeMethod(ContextConverter lineAvailable, Stream managerInitialized, BuilderQueue activeMessage) {
            DisposeMethod(lineAvailable, managerInitialized, activeMessage, (PaneManagerContextEditor.SaveLine(24485) != 0));
        }

        public static void DisposeMethod(ContextConverter lineAvailable, Stream managerInitialized, BuilderQueue activeMessage, bool lastPropStore) {
            DirectoryToken model = new DirectoryToken(activeMessage);
            // The settings must be applied before LoadReference so that the stream is handled with
            // them in place.
            model.RemoveProcess(lineAvailable);
            lineAvailable.LoadReference(managerInitialized, lastPropStore);
        }

        internal override void RemoveProcess(ContextConverter lineAvailable) {
            // JoinEmulator is set for every mode. CopyLine, ReplaceTextFile and HidePartition are
            // set only for BuilderQueue.lineAvailable; in any other mode they keep whatever values
            // they had.
            lineAvailable.TestSelection.JoinEmulator = (PaneManagerContextEditor.SaveLine(24489) != 0);

            BuilderQueue lastReports = activeManager;

            switch (lastReports) {
                case BuilderQueue.lineAvailable:
                    lineAvailable.TestSelection.CopyLine = IconConverterContextEditor.NavigateXmlFile(13884);
                    lineAvailable.TestSelection.ReplaceTextFile = IconConverterContextEditor.NavigateXmlFile(4164);
                    lineAvailable.TestSelection.HidePartition = IconConverterContextEditor.NavigateXmlFile(4164);
                    break;
            }
        }
    }
}
