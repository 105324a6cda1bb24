/*
 * Handles a text run that has one font and is not split into fragments: it trims the string,
 * appends to it, measures it, breaks it into lines and writes it out as encoded bytes. The text
 * and font live in the inherited parentFilter and messageCount fields, which every method reads.
 * CheckNode, OrderMenuItem and BuildAspect change the text, so they take effect only if they run
 * before measuring, layout or output.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class ControlStream : MenuService
	{
		internal ControlStream(string text, PdfFont font) : base(text, font)
		{
		}

		internal override void CheckNode(char[] trimChars)
		{
			parentFilter = parentFilter.TrimStart(trimChars);
		}

		internal override void OrderMenuItem(char[] trimChars)
		{
			parentFilter = parentFilter.TrimEnd(trimChars);
		}

		internal override void BuildAspect(FileLoader fragment)
		{
			TextFileList			textFileList = fragment as TextFileList;
			if (textFileList != null)
			{
				parentFilter += textFileList.ClearMenu;
			}
		}

		/// <summary>
		/// Without positions, the width is the font's UnregisterAddin measure of the whole text.
		/// With positions, each character adds Size * GetCharWidth / 1000, and each later character
		/// that has a position also adds the gap between its position and the previous one beyond
		/// that advance; a NaN position adds no gap. Example: "ab" at size 10, char width 500,
		/// positions {0, 7} gives 5 + 5 + (7 - 0 - 5) = 12. Characters past the end of positions
		/// add only their advance.
		/// </summary>
		internal override double CheckVector(double[] positions, bool measureFlag)
		{
			double			num = 0;
			if (positions == null || positions.Length == 0)
			{
				num = messageCount.UnregisterAddin(this.parentFilter);
			}
			else
			{
				double			num2 = positions[0];
				int				i = 0;
				for (; i < this.parentFilter.Length; i++)
				{
					double			num3 = (messageCount.Size * messageCount.GetCharWidth(this.parentFilter[i])) / 1000;
					num += num3;
					if (i <= 0 || i >= positions.Length)
					{
						continue;
					}
					double			num4 = positions[i];
					if (double.IsNaN(num4))
					{
						num4 = num2 + num3;
					}
					num += num4 - num2 - num3;
					num2 = num4;
				}
			}
			return num;
		}

		internal override PdfTextLineCollection NavigateGroup(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
			{
				throw new System.ArgumentNullException(TreeNodeService.ClearVector(82350));
			}
			if (layoutOptions.Width <= 0)
			{
				throw new System.ArgumentOutOfRangeException(TreeNodeService.ClearVector(82409));
			}
			System.Collections.Generic.List<PdfTextLine>	list = new System.Collections.Generic.List<PdfTextLine>();
			System.Collections.Generic.List<string>		lines = TreeNodeStream.CheckNode(parentFilter, messageCount, layoutOptions);
			for (int i = 0; i < lines.Count; i++)
			{
				// Each line's rectangle starts at the origin and takes the line's own measured
				// width.
				PdfTextLine			item = new DeviceCollection(lines[i], messageCount, new PdfVisualRectangle(0, 0, messageCount.UnregisterAddin(lines[i]), messageCount.AddStub));
				list.Add(item);
			}
			return new PdfTextLineCollection(list);
		}

		internal override PdfTextLine FindPane()
		{
			return new DeviceCollection(parentFilter, messageCount, new PdfVisualRectangle(0, 0, messageCount.UnregisterAddin(parentFilter), messageCount.AddStub));
		}

		internal override bool RebuildSolution(System.IO.Stream stream, byte[] prefix, byte[] suffix, double width)
		{
			byte[]			bytes = null;
			string			text = this.parentFilter.Trim();
			if (width > 0)
			{
				// A positive width selects the ExtractFile encoding, which takes that width;
				// otherwise DetachQueue encodes the trimmed text alone.
				bytes = this.messageCount.ExtractFile(text, width, this.messageCount.ReduceSymbol);
			}
			else
			{
				bytes = this.messageCount.DetachQueue(text, this.messageCount.ReduceSymbol);
			}
			DockingPaneEditor.PublishEditor(stream, bytes);
			return false; 
		}

		internal override void DisableComponent(System.IO.Stream stream, byte[] prefix, byte[] suffix, string fontName, PdfTextRenderingMode renderingMode, double wordSpacing, double[] glyphPositions, double leading, double textRise)
		{
			this.messageCount.DeleteQueue(this.parentFilter);
			byte[]			bytes = this.messageCount.DetachQueue(TreeNodeProvider.ReplaceBitmap, this.parentFilter, glyphPositions, this.messageCount.ReduceSymbol);
			DockingPaneEditor.RemoveOutline(stream, bytes, fontName, this.messageCount.Size, (int)renderingMode, this.messageCount.CharacterSpacing, this.messageCount.HorizontalScaling, wordSpacing, leading, textRise);
		}
	}
}
