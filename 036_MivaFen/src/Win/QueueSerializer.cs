/*
 * Represents plain, unshaped text as a segment. Trimming edits the held string, width comes
 * straight from the font, and output writes the font's encoding of the string. ExitStub wraps the
 * text into ActivityLoader lines, and ExtractOutline breaks it into word and separator segments.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Win
{
	internal class QueueSerializer : StreamConverter
	{
		internal QueueSerializer(string text, MivaFen.Graphics.PdfFont font) : base(text, font)
		{
			caption = ActionContext.activeLock;
		}
		internal override void ConnectToolbox(char[] trimChars)
		{
			@lock = @lock.TrimStart(trimChars);
		}
		internal override void DisconnectControl(char[] trimChars)
		{
			@lock = @lock.TrimEnd(trimChars);
		}
		internal override double TestProcess(bool includeTrailing)
		{
			// includeTrailing is ignored; the whole current string, trailing blanks included, is
			// measured.
			return parentReason.SaveSolution(@lock);
		}
		internal override MivaFen.Graphics.Text.PdfTextLineCollection ExitStub(MivaFen.Graphics.PdfStringLayoutOptions options)
		{
			if (options == null)
			{
				throw new System.ArgumentNullException(ImageEditor.HideConnection(81832));
			}
			if (options.Width <= 0d)
			{
				throw new System.ArgumentOutOfRangeException(ImageEditor.HideConnection(81891));
			}
			System.Collections.Generic.List<MivaFen.Graphics.Text.PdfTextLine> lines = new System.Collections.Generic.List<MivaFen.Graphics.Text.PdfTextLine>();
			System.Collections.Generic.List<string> lineTexts = ToolbarType.CheckPath(@lock, parentReason, options);
			for (int i = 0; i < lineTexts.Count; i++)
			{
				// Each line's box starts at the origin, is as wide as the measured line and as
				// tall as the font's DisposeAddin value.
				MivaFen.Graphics.Text.PdfTextLine line = new ActivityLoader(lineTexts[i], parentReason, new MivaFen.Graphics.PdfVisualRectangle(0d, 0d, parentReason.SaveSolution(lineTexts[i]), parentReason.DisposeAddin));
				lines.Add(line);
			}
			return new MivaFen.Graphics.Text.PdfTextLineCollection(lines);
		}
		internal override bool ViewFunction(System.IO.Stream stream, byte[] buffer, byte[] scratch, double width)
		{
			byte[] encoded = null;
			// Trailing white space is dropped before encoding; a positive width selects the
			// width-aware ListMethod, otherwise DisconnectIcon encodes the whole string.
			string trimmed = @lock.TrimEnd(new char[0]);
			if (width > 0d)
			{
				encoded = parentReason.ListMethod(trimmed, width, parentReason.AttachForm);
			}
			else
			{
				encoded = parentReason.DisconnectIcon(trimmed, parentReason.AttachForm);
			}
			ProjectSite.FormatDeployment(stream, encoded);
			// Returns false, unlike the shaped DialogList writer, which returns true.
			return false;
		}
		internal override System.Collections.Generic.List<StreamConverter> ExtractOutline()
		{
			System.Collections.Generic.List<StreamConverter> segments = new System.Collections.Generic.List<StreamConverter>();
			int start = 0;
			int length = 0;
			// Only ' ' and '\n' split, and each separator becomes its own one-character segment of
			// kind 0 for space or 1 for newline. Example: "ab  c\n" yields "ab", " ", " ", "c",
			// "\n"; an empty string yields an empty list.
			for (int i = 0; i < @lock.Length; i++)
			{
				if (@lock[i] == ' ' || @lock[i] == '\n')
				{
					if (length > 0)
					{
						QueueSerializer word = new QueueSerializer(@lock.Substring(start, length), parentReason);
						word.UpdateBitmap = ActionContext.activeLock;
						segments.Add(word);
						length = 0;
					}
					QueueSerializer separator = new QueueSerializer(@lock.Substring(i, 1), parentReason);
					separator.UpdateBitmap = (ActionContext)(@lock[i] == ' ' ? 0 : 1);
					segments.Add(separator);
				}
				else
				{
					if (length == 0)
					{
						start = i;
					}
					length++;
				}
			}
			// Flushes a word that runs to the end of the string.
			if (length > 0)
			{
				QueueSerializer word = new QueueSerializer(@lock.Substring(start, length), parentReason);
				word.UpdateBitmap = ActionContext.activeLock;
				segments.Add(word);
			}
			return segments;
		}
	}
}
