#if NET_40_OR_GREATER


using MivaFen;


namespace MivaFen.Wpf
{
	internal partial class LineQueue
	{
		public LineQueue()
		{
		}
	}
}

#endif
