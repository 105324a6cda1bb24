/*
 * Orders DriveHelper objects by ascending nextPropStore, using comparisons rather than subtraction
 * so extreme values cannot overflow the result.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class ContextTable : System.Collections.Generic.IComparer<DriveHelper> {
        #region public methods
        public int Compare(DriveHelper x, DriveHelper y) {
            if (x.nextPropStore < y.nextPropStore) {
                return -1;
            } else if (x.nextPropStore > y.nextPropStore) {
                return 1;
            } else {
                return 0;
            }
        }
        #endregion
    }
}
