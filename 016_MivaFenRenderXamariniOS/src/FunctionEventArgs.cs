/*
 * Fills sessionLength consecutive bytes of nodeInitialized with the value childId, starting at
 * index nextData; a run past the array end throws.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FunctionEventArgs
    {
        #region Internal Static Methods

        internal static void BatchBuildLine(byte[] nodeInitialized, int nextData, byte childId, int sessionLength)
        {
            for (int a = 0; a < sessionLength; a++)
            {
                nodeInitialized[nextData + a] = childId;
            }
        }

        #endregion //Internal Static Methods
    }
}
