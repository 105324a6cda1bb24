/*
 * Collects text items for a left-to-right line in the inherited lastData list. Left-to-right items
 * are appended in order. A run of other-direction items is inserted at a remembered index, so the
 * run reads reversed within the line.
 */
using System.Text;

using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class LeftToRightTextLine : PluginCollection
	{
		internal LeftToRightTextLine()
		{ }

		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				for (int i = 0; i < lastData.Count; i++)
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
					return lastData[lastData.Count - 1].UnregisterStub == ActivatorTable.lastData;
				}
				else
				{
					return false;
				}
			}
		}

		internal override PluginCollection ClearStub()
		{
			return new LeftToRightTextLine();
		}

		internal override void SelectBitmap(DriveInfo ti)
		{
			if (ti.SortImage == PdfTextDirection.LeftToRight)
			{
				lastData.Add(ti);
			}
			// Position to the "Text Cursor" position
			// Use case: when mixed r2l and l2r unicode text lines
			else if (colorInitialized == null || colorInitialized.SortImage == PdfTextDirection.LeftToRight)
			{
				lastData.Add(ti);
				reasonHeader = lastData.Count - 1;
			}
			else
			{
				// The previous item also ran the other way, so this one goes in front of the run.
				// For example, A(LTR), x, y(RTL) gives A y x.
				lastData.Insert(reasonHeader, ti);
			}

			colorInitialized = ti;
		}
	}
}
