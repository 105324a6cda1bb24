using System.Text;

using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class RightToLeftTextLine : PluginCollection
	{
		internal RightToLeftTextLine()
		{ }

		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				for (int i = lastData.Count - 1; i >= 0; i--)
				{
					builder.Append(lastData[i].UncheckAssembly);
				}

				return builder.ToString();
			}
		}

		internal override bool IsControlLine
		{
			get
			{
				if (lastData.Count > 0)
				{
					// Items are stored in visual order here, so the logical last item, the
					// newline, sits at index 0.
					return lastData[0].UnregisterStub == ActivatorTable.lastData;
				}
				else
				{
					return false;
				}
			}
		}

		internal override int SelectLine
		{
			get
			{
				int index = 0;

				// Find leading spaces
				while (index < lastData.Count && lastData[index].ReduceComponent)
				{
					index++;
				}

				return index;
			}
		}

		internal override int BatchBuildDrive
		{
			get
			{
				int index = lastData.Count - 1;

				// Find ending spaces
				while (index >= 0 && lastData[index].ReduceComponent)
				{
					index--;
				}

				// Returns -1 when every item is a space. VisibleWidth's loop then does not run and
				// the width is 0.
				return index;
			}
		}

		internal override PluginCollection ClearStub()
		{
			return new RightToLeftTextLine();
		}

		internal override double VisibleWidth
		{
			get
			{
				double width = 0.0;
				int end = BatchBuildDrive;

				for (int i = SelectLine; i <= end; i++)
				{
					width += lastData[i].ClearStub(false);
				}

				return width;
			}
		}

		internal override void SelectBitmap(DriveInfo ti)
		{
			// RTL character is pushed at the front position, so it appears after LTR character
			// Use case: mixed r2l and l2r unicode text lines
			if (ti.SortImage == PdfTextDirection.RightToLeft)
			{
				lastData.Insert(0, ti);
			}
			// Position to the "Text Cursor" position
			// Use case: when mixed r2l and l2r unicode text lines
			else if (colorInitialized == null || colorInitialized.SortImage == PdfTextDirection.RightToLeft)
			{
				lastData.Insert(0, ti);
				reasonHeader = 1;
			}
			else
			{
				lastData.Insert(reasonHeader, ti);
				reasonHeader++;
			}

			colorInitialized = ti;
		}
	}
}
