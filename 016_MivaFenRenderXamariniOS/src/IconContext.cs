/*
 * Declares two overridable hooks that do nothing here: RegisterView returns zero and
 * AllocateActivity is empty.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class IconContext
	{
		public IconContext()
		{
		}

		internal virtual int RegisterView(ref double nameInstance, ref double queryInstance)
		{
            return 0;
		}

		internal virtual void AllocateActivity(int nameInstance)
		{
		}
	}
}
