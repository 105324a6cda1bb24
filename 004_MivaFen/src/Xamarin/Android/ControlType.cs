/*
 * Three integer codes, 0 to 2; StreamList stores code 1 in its inherited lineInstance.
 */
namespace MivaFen.Xamarin.Android
{
    #region Class ControlType
    internal class ControlType
    {
        #region Fields

        internal const int lastNode = 0;
        internal const int nextReason = 1;
        internal const int captionPosition = 2;

        #endregion
    }
    #endregion
}
