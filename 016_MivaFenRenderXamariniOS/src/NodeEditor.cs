/*
 * Plain holder for a stream position, one offset and an array of offsets, exposed as settable
 * properties with no logic.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	class NodeEditor
	{
		public NodeEditor ()
		{
		}

		long streamPosition;
		long offset;
		long[] offsets;

		internal long AttachServer
		{
			get { return streamPosition; }
			set { streamPosition = value; }
		}

		internal long EnableToolbar
		{
			get { return offset; }
			set { offset = value; }
		}

		internal long[] DisposeDialog
		{
			get { return offsets; }
			set { offsets = value; }
		}
	}
}
