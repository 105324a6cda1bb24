/*
 * Plain text run over a DriveInfo, marked with kind ActivatorTable.colorInitialized unless a
 * caller changes it. It trims its text, measures it with its font, wraps it into NetworkEventArgs
 * lines, writes it encoded, and can split itself into word and separator runs for line breaking.
 * Separator runs carry kinds that DriveInfo.ReduceComponent recognises, so the caller can tell
 * spaces and newlines from words after ExtractResource.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class CommandSite : DriveInfo
	{
		internal CommandSite(string webData, PdfFont pdfFont)
			: base(webData, pdfFont)
		{
			picture = ActivatorTable.colorInitialized;
		}

		internal override void Allocate(char[] characters)
		{
			inputContext = inputContext.TrimStart(characters);
		}

		internal override void RemoveProject(char[] characters)
		{
			inputContext = inputContext.TrimEnd(characters);
		}

		/// <summary>
		/// The flag is ignored; the width is always the font's measure of the full text, trailing
		/// spaces included.
		/// </summary>
		internal override double ClearStub(bool spaceAndTrimAtTheEnd)
		{
			return rawDataEditor.DisconnectBookmark(inputContext);
		}

		/// <summary>
		/// Same wrapping as the other text runs: each wrapped string becomes a NetworkEventArgs
		/// sized by the font.
		/// </summary>
		internal override PdfTextLineCollection SelectBitmap(PdfStringLayoutOptions options)
		{
			if (options == null)
				throw new System.ArgumentNullException("layoutOptions cannot be null.");

			if (options.Width <= 0.0)
				throw new System.ArgumentOutOfRangeException("width cannot be less than or equal to 0.");

		    var lines = new System.Collections.Generic.List<PdfTextLine>();
		    var lineTexts = DialogLayout.CloseConnection(inputContext, rawDataEditor, options);

		    for (var i = 0; i < lineTexts.Count; i++)
		    {
		        PdfTextLine line = new NetworkEventArgs(lineTexts[i], rawDataEditor, new PdfVisualRectangle(0.0, 0.0, rawDataEditor.DisconnectBookmark(lineTexts[i]), rawDataEditor.RebuildAssembly));
		        lines.Add(line);
		    }

		    return new PdfTextLineCollection(lines);
		}

		internal override bool SelectLine(System.IO.Stream outputStream, byte[] tempBuffer, byte[] temp2, double lineWidth)
		{
			byte[] data = null;
			// Only trailing whitespace is removed here; leading whitespace is still written.
			var text = inputContext.TrimEnd();

			// A positive lineWidth selects the width-aware encoding; otherwise the plain one.
			if (lineWidth > 0.0)
				data = rawDataEditor.BuildAction(text, lineWidth, rawDataEditor.GenerateServer);
			else
				data = rawDataEditor.CleanServer(text, rawDataEditor.GenerateServer);

			SolutionCollection.EnableProject(outputStream, data);
			return false;
		}

		/// <summary>
		/// Splits the text so each space and each newline is its own one-character run and the
		/// characters between them form word runs; for example "ab c\n" gives "ab", " ", "c", "\n".
		/// Carriage returns are not separators and stay inside words.
		/// </summary>
		internal override System.Collections.Generic.List<DriveInfo> ExtractResource()
		{
		    var list = new System.Collections.Generic.List<DriveInfo>();
		    int start = 0, length = 0;

			for (var i = 0; i < inputContext.Length; i++)
			{
				if (inputContext[i] == ' '
				    || inputContext[i] == '\n')
				{
					// Closes the pending word before emitting the separator, so runs keep their
					// original order.
					if (length > 0)
					{
						var run = new CommandSite(inputContext.Substring(start, length), rawDataEditor);
						run.UnregisterStub = ActivatorTable.colorInitialized;
						list.Add(run);
						length = 0;
					}

					var run2 = new CommandSite(inputContext.Substring(i, 1), rawDataEditor);
					// Spaces get kind versionID and newlines kind lastData, the two values
					// DriveInfo.ReduceComponent treats as separators.
					run2.UnregisterStub = inputContext[i] == ' ' ? ActivatorTable.versionID : ActivatorTable.lastData;
					list.Add(run2);
				}
				else
				{
					if (length == 0)
						start = i;

					length++;
				}
			}

			// Text that does not end in a separator still has its last word emitted here.
			if (length > 0)
			{
				var run = new CommandSite(inputContext.Substring(start, length), rawDataEditor);
				run.UnregisterStub = ActivatorTable.colorInitialized;
				list.Add(run);
			}

			return list;
		}
	}
}
