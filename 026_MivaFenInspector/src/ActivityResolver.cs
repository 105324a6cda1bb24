/*
 * Runs one of two mutually exclusive sessions over a shared resolver state: an ImageList session,
 * started by the CleanTextFile overloads through SplitBookmark, or a BitmapSite session, started
 * by the AllocateProject overloads. Each start method throws DiskService while the other session
 * is open. The per-session methods throw the same way when their session is absent, except
 * TestResource, which forwards to whichever session exists. CheckImage moves pending bytes from
 * the ImageList into outputMap, and ReduceEditor copies bytes out of reasonMap into a caller
 * buffer. Both methods advance the position and remaining-count fields kept here.
 */
using System;

namespace MivaFen.Inspector {
    sealed internal class ActivityResolver
    {
        /// <summary>
        /// Source buffer for ReduceEditor: childGenerator is its read position, propStoreAvailable
        /// the bytes still readable, and previousId the running total of bytes handed out.
        /// </summary>
        internal byte[] reasonMap;
        internal int childGenerator;
        internal int propStoreAvailable;
        internal long previousId;
        /// <summary>
        /// Destination buffer for CheckImage: optionsMap is its write position, lastUri the room
        /// left, and cancelPosition the running total of bytes written.
        /// </summary>
        internal byte[] outputMap;

        internal int optionsMap;
        internal int lastUri;
        internal long cancelPosition;

        internal string managerSet;
        internal ImageList pathCollection;
        internal BitmapSite userDataAvailable;

        /// <summary>
        /// Updated only by ReduceEditor when the ImageList's ConnectWindow flag is set;
        /// SortEmulator exposes it cast to int.
        /// </summary>
        internal uint wrapperSet;

        /// <summary>
        /// SplitBookmark passes these three to GenerateEditor; the CleanTextFile overloads may
        /// replace wrapperAvailable and firstGenerator first, and the replaced values persist for
        /// later calls.
        /// </summary>
        internal DatabaseLoader wrapperAvailable = (DatabaseLoader)AssemblyTypePageScope.ToggleSolution(1622185);
        internal int firstGenerator = AssemblyTypePageScope.ToggleSolution(1622189);
        internal AspectHelper logAvailable = (AspectHelper)AssemblyTypePageScope.ToggleSolution(1622193);

        internal ActivityResolver() {
        }

        internal ActivityResolver(DriveStack reasonMap) {
            // Field initializers run before this body, so these assignments replace the
            // initializer values for objects built with this constructor.
            this.wrapperAvailable = (DatabaseLoader)AssemblyTypePageScope.ToggleSolution(1622197);
            this.firstGenerator = AssemblyTypePageScope.ToggleSolution(1622201);
            this.logAvailable = (AspectHelper)AssemblyTypePageScope.ToggleSolution(1622205);

            // The DriveStack value cast to int picks the session to start, and the start's status
            // must equal an expected value or DiskService is thrown; any other mode value also
            // throws.
            if ((int)reasonMap == AssemblyTypePageScope.ToggleSolution(1622209)) {
                int statusChange = this.CleanTextFile();
                if (statusChange != AssemblyTypePageScope.ToggleSolution(1622213)) throw new DiskService(VectorTypePageScope.PrintDrive(475098));
            } else if ((int)reasonMap == AssemblyTypePageScope.ToggleSolution(1622217)) {
                int statusChange = this.AllocateProject();
                if (statusChange != AssemblyTypePageScope.ToggleSolution(1622221)) throw new DiskService(VectorTypePageScope.PrintDrive(475159));
            } else throw new DiskService(VectorTypePageScope.PrintDrive(475220));
        }

        internal int SortEmulator {
            get { return (int)this.wrapperSet; }
        }

        internal int AllocateProject() {
            return AllocateProject(this.firstGenerator);
        }

        internal int AllocateProject(bool reasonMap) {
            return AllocateProject(this.firstGenerator, reasonMap);
        }

        internal int AllocateProject(int reasonMap) {
            // Stored so that later argument-less AllocateProject calls reuse this value.
            this.firstGenerator = reasonMap;
            return AllocateProject(reasonMap, AssemblyTypePageScope.ToggleSolution(1622141) != 0);
        }

        internal int AllocateProject(int reasonMap, bool childGenerator) {

            this.firstGenerator = reasonMap;

            // A BitmapSite is refused while an ImageList session is open; the new site gets the
            // flag, then initialises against this resolver and returns its status.
            if (this.pathCollection != null) throw new DiskService(VectorTypePageScope.PrintDrive(474576));

            this.userDataAvailable = new BitmapSite(childGenerator);

            return this.userDataAvailable.SortEmulator(this, reasonMap);
        }

        internal int DeployBuilder(ViewProvider reasonMap) {
            // Requires an open BitmapSite session; passes the ViewProvider to its AllocateProject
            // and returns that status.
            if (this.userDataAvailable == null) throw new DiskService(VectorTypePageScope.PrintDrive(474720));

            return this.userDataAvailable.AllocateProject(reasonMap);
        }

        internal int OrderMenuItem() {
            if (this.userDataAvailable == null) throw new DiskService(VectorTypePageScope.PrintDrive(474720));

            // The field is cleared only after ConnectLine returns, so a throwing ConnectLine
            // leaves the session in place; once cleared, SplitBookmark may run.
            int err = this.userDataAvailable.ConnectLine();
            this.userDataAvailable = null;

            return err;
        }

        internal int HideDrive() {
            if (this.userDataAvailable == null) throw new DiskService(VectorTypePageScope.PrintDrive(474720));
            // Unlike OrderMenuItem, this forwards to the site's OrderMenuItem and leaves the
            // session open.
            return (this.userDataAvailable.OrderMenuItem());
        }

        internal int CleanTextFile() {
            return (this.SplitBookmark(AssemblyTypePageScope.ToggleSolution(1622145) != 0));
        }

        internal int CleanTextFile(DatabaseLoader reasonMap) {
            this.wrapperAvailable = reasonMap;
            return (this.SplitBookmark(AssemblyTypePageScope.ToggleSolution(1622149) != 0));
        }

        internal int CleanTextFile(DatabaseLoader reasonMap, bool childGenerator) {
            this.wrapperAvailable = reasonMap;
            return (this.SplitBookmark(childGenerator));
        }

        internal int CleanTextFile(DatabaseLoader reasonMap, int childGenerator) {
            this.wrapperAvailable = reasonMap;
            this.firstGenerator = childGenerator;
            return (this.SplitBookmark(AssemblyTypePageScope.ToggleSolution(1622153) != 0));
        }

        internal int CleanTextFile(DatabaseLoader reasonMap, int childGenerator, bool propStoreAvailable) {
            this.wrapperAvailable = reasonMap;
            this.firstGenerator = childGenerator;
            return (this.SplitBookmark(propStoreAvailable));
        }

        private int SplitBookmark(bool reasonMap) {
            // Mirrors the guard in AllocateProject, and ConnectWindow is set before GenerateEditor
            // runs, so ReduceEditor sees the flag for the whole session.
            if (this.userDataAvailable != null) throw new DiskService(VectorTypePageScope.PrintDrive(474755));

            this.pathCollection = new ImageList();
            this.pathCollection.ConnectWindow = reasonMap;
            return this.pathCollection.GenerateEditor(this, this.wrapperAvailable, this.firstGenerator, this.logAvailable);
        }

        internal int BuildAspect(ViewProvider reasonMap) {
            if (this.pathCollection == null) throw new DiskService(VectorTypePageScope.PrintDrive(474899));

            return this.pathCollection.UpdatePartition(reasonMap);
        }

        internal int ShowMenu() {
            if (this.pathCollection == null) throw new DiskService(VectorTypePageScope.PrintDrive(474899));

            // The ImageList reference is dropped without calling anything on it, and a fixed value
            // is returned.
            this.pathCollection = null;
            return (AssemblyTypePageScope.ToggleSolution(1622157));
        }

        internal void BatchBuildOptions() {
            if (this.pathCollection == null) throw new DiskService(VectorTypePageScope.PrintDrive(474899));

            // Forwards to RemoveProject and keeps the session open.
            this.pathCollection.RemoveProject();
            return;
        }

        internal int ToggleXmlFile(DatabaseLoader reasonMap, AspectHelper childGenerator) {
            if (this.pathCollection == null) throw new DiskService(VectorTypePageScope.PrintDrive(474899));

            return this.pathCollection.ChangeDirectory(reasonMap, childGenerator);
        }

        internal int TestResource(byte[] reasonMap) {
            // The BitmapSite is checked first, and the ImageList is used only when no site exists.
            if (this.userDataAvailable != null)
                return this.userDataAvailable.DeployBuilder(reasonMap);
            else if (this.pathCollection != null)
                return this.pathCollection.DisablePath(reasonMap);
            else
                throw new DiskService(VectorTypePageScope.PrintDrive(474934));
        }

        internal void CheckImage() {
            // pathCollection is used without a null check, so an ImageList session must be open;
            // the copy size is the smaller of its pending count currentData and the room lastUri.
            int size = this.pathCollection.currentData;

            // Example: currentData 10 and lastUri 4 give size 4, leaving lastUri 0 and currentData
            // 6 after the copy.
            if (size > this.lastUri)
                size = this.lastUri;

            if (size == AssemblyTypePageScope.ToggleSolution(1622161)) {
                return;
            }

            // Rejects a start position outside either array or a run that would pass either
            // array's end.
            if (this.pathCollection.captionCount.Length <= this.pathCollection.colorPosition || this.outputMap.Length <= this.optionsMap || this.pathCollection.captionCount.Length < this.pathCollection.colorPosition + size || this.outputMap.Length < this.optionsMap + size) {
                throw new DiskService(String.Format(VectorTypePageScope.PrintDrive(474991), this.pathCollection.captionCount.Length, this.pathCollection.currentData));
            }

            Array.Copy(this.pathCollection.captionCount, this.pathCollection.colorPosition, this.outputMap, this.optionsMap, size);
            // All five counters move by the same size, which keeps each position and each
            // remaining count consistent with the bytes actually copied.
            this.optionsMap += size;
            this.pathCollection.colorPosition += size;
            this.cancelPosition += size;
            this.lastUri -= size;
            this.pathCollection.currentData -= size;

            // Once the pending bytes are drained, the read position goes back to a fixed value so
            // the next fill starts fresh.
            if (this.pathCollection.currentData == AssemblyTypePageScope.ToggleSolution(1622169)) {
                this.pathCollection.colorPosition = AssemblyTypePageScope.ToggleSolution(1622173);
            }
        }

        internal int ReduceEditor(byte[] reasonMap, int childGenerator, int propStoreAvailable) {
            // Copies the smaller of the caller's requested count and the bytes left in reasonMap,
            // and returns that count; a zero-like result value is returned early without touching
            // state.
            int length = this.propStoreAvailable;

            if (length > propStoreAvailable)
                length = propStoreAvailable;

            if (length == AssemblyTypePageScope.ToggleSolution(1622177))
                return AssemblyTypePageScope.ToggleSolution(1622181);

            this.propStoreAvailable -= length;

            if (this.pathCollection.ConnectWindow) {
                // Runs over the same source range before the copy and before childGenerator moves,
                // so it sees exactly the bytes being handed out.
                this.wrapperSet = StreamLayout.ToggleSolution(this.wrapperSet, this.reasonMap, this.childGenerator, length);
            }

            Array.Copy(this.reasonMap, this.childGenerator, reasonMap, childGenerator, length);

            this.childGenerator += length;
            this.previousId += length;

            return length;
        }
    }
}
