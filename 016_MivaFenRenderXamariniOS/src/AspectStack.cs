/*
 * Holds two floats and an int that are set only through a private constructor, so only the class
 * itself can create one.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectStack
    {
        internal float versionAvailable;

        internal float previousCancel;

        internal int valuesID;

        private AspectStack()
        {
        }

        private AspectStack(float alpha, float betaVal, int valuesID = 0)
        {
            this.versionAvailable = alpha;
            this.previousCancel = betaVal;
            this.valuesID = valuesID;
        }
    }
}
