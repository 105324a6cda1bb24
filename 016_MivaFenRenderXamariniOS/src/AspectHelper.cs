/*
 * Declares a helper whose constructor and methods all have empty bodies; SplitStore leaves both
 * ref arguments as passed and returns 0, so no call here changes any state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectHelper
    {
        public AspectHelper()
        {
        }
        internal void FindView()
        {
        }
        internal void EditConnection(double previousOutput, double activeLock, int lastNames)
        {
        }
        private void OrderImage()
        {

        }
        private void NavigateTemplate(int previousOutput)
        {
        }
        
        internal int SplitStore(ref double previousOutput, ref double activeLock)
        {
            return 0;
        }
    }
}
