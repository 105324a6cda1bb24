/*
 * Reads a value and an offset. A non-zero offset is added to the caller's base position, not this
 * record's position, to reach a ToolbarStream. The stream position is saved before that jump and
 * restored afterwards, so the caller continues reading right after this record's two fields.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class StoreStack : OtfTable
	{
		private int rootCaption;

		private ToolbarStream parentData;

		// end fields

		public StoreStack()
		{
		}




		internal int RegisterBitmap
		{
			get { return rootCaption; }
		}

		internal ToolbarStream ExitContext
		{
			get { return parentData; }
		}


		// static methods
		internal static StoreStack DisposeActivator(Stream dataSet, uint keywordsList)
		{
			StoreStack act = new StoreStack();

			act.rootCaption = PrintActivator(dataSet, ref act.isValid);
			ushort offset = PrintActivator(dataSet, ref act.isValid);


			if (offset != 0)
			{
				long s = dataSet.Position;

				long s2 = dataSet.Seek(keywordsList + offset, SeekOrigin.Begin);

				act.parentData = ToolbarStream.DisposeActivator(dataSet);

				dataSet.Position = s;
			}

			return act;
		}
	}

}
