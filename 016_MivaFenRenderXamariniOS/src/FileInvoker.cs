namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Base point source: it has no points, so ReadPoint returns 0 right away.
	/// </summary>
	internal class FileInvoker
	{
		// returns x and y
		// @return point type, 0 when there are no more points
		internal virtual int ReadPoint(ref double x, ref double posY)
		{
			return 0;
		}

		internal virtual void SetReadPosition(int position)
		{
		}
	}
}
