/*
 * Every method body is empty. ListVector returns 0 without changing x or y, and the other methods
 * have no effect.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class VectorResolver
	{
		public VectorResolver()
		{
		}

		internal void HidePackage()
		{
		}

		internal void CopyClient(double x, double y, int flags)
		{
		}

		private void ChangeAssistant()
		{
		}

		private void DisconnectPage(int value)
		{
		}

		internal int ListVector(ref double x, ref double y)
		{
			return 0;
		}
	}
}
