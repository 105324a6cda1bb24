/*
 * Holds a pair of integers, set by the constructor and then read or changed directly as internal
 * fields.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class ToolboxQueue {
        #region internal fields
        internal int keywordsInstance;
        internal int valuesID;
        #endregion

        #region internal constructors
        internal ToolboxQueue(int first, int second) {
            this.keywordsInstance = first;
            this.valuesID = second;
        }
        #endregion
    }
}
