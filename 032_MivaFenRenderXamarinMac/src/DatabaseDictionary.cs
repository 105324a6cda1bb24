/*
 * Every method returns without doing anything; ToggleServer leaves x and y unchanged and always
 * returns 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DatabaseDictionary
    {
        public DatabaseDictionary()
        {
        }

        internal void BatchBuildMenu()
        {
		}

		internal void ReplaceView(double x, double y, int command)
		{
		}

		private void SplitAddin()
		{
		}

		private void DisposeAssistant(int command)
		{
		}

		internal int ToggleServer(ref double x, ref double y)
		{
			return 0;
		}
	}
}
