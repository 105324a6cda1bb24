/*
 * A cursor over a shared GroupManager array, holding an index and a flag that AddDatabase sets.
 */
namespace MivaFen.Wpf {
    class MethodResolver {
        int valuesEnabled;
        GroupManager[] optionsCollection;
        bool currentMessage;
        internal MethodResolver(GroupManager[] valuesEnabled) {
            this.valuesEnabled = 0;
            optionsCollection = valuesEnabled;
            currentMessage = false;
        }
        /// <summary>
        /// The copy shares the same array. Its index starts at 0 and moves by the difference
        /// between the SearchTextFile of entry 0 and that of the source's current entry. With 2 and
        /// 7 the new index is 5; equal values leave it at 0.
        /// </summary>
        internal MethodResolver(MethodResolver valuesEnabled) {
            optionsCollection = valuesEnabled.optionsCollection;
            currentMessage = valuesEnabled.currentMessage;
            int inodeFirst = optionsCollection[this.valuesEnabled].SearchTextFile;
            int inodeLast = valuesEnabled.optionsCollection[valuesEnabled.valuesEnabled].SearchTextFile;
            if (inodeFirst<inodeLast) {
                this.valuesEnabled += inodeLast-inodeFirst;
            }
            else if (inodeFirst>inodeLast) {
                this.valuesEnabled -= inodeFirst-inodeLast;
            }
        }
        /// <summary>
        /// Returns the holder after the current index, so the array must have an element at
        /// index+1.
        /// </summary>
        internal GroupManager ExtractIcon {
            get {
                return optionsCollection[valuesEnabled+1];
            }
        }
        internal void AddDatabase() {
            currentMessage = true;
        }
        internal MethodResolver ChangeGroup(int valuesEnabled) {
            return null;
        }
        internal MethodResolver CloneXmlFile(int valuesEnabled) {
            return null;
        }
        internal void HideActivity() {
        }
        internal void BatchBuildForm() {
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
