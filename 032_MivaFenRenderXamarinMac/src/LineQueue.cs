namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Default no-op point source; the base reports 0 and leaves the coordinates unchanged.
	/// </summary>
	internal class LineQueue
	{
		public LineQueue()
		{

		}

		internal virtual int UnregisterStub(ref double x, ref double y)
		{
			return 0;
		}


		internal virtual void DisableMethod(int size)
		{
		}
	}
}
