/*
 * Holds two flags set by callers, a PathFactory that starts null and has only a getter, and an
 * eight-int array that SplitAspect hands out by reference, so callers write into it directly.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DialogStack
	{
		private bool attached;
		private bool updated;
		private PathFactory pathFactory;
		private int[] values;

		internal DialogStack()
		{
			values = new int[8];
			pathFactory = null;
		}


		internal bool Attach
		{
			get
			{
				return attached;
			}
			set
			{
				attached = value;
			}
		}


		internal bool UpdateOptions
		{
			get
			{
				return updated;
			}
			set
			{
				updated = value;
			}
		}


		internal PathFactory SelectProcess
		{
			get
			{
				return pathFactory;
			}
		}


		internal int[] SplitAspect
		{
			get
			{
				return values;
			}
		}
	}
}
