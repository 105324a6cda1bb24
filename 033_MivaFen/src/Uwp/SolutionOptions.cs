/*
 * A single run of text in one font that can trim, measure, wrap, write and split itself. Its width
 * is captionMap.OrderReference of the whole string. Wrapping delegates to Editor.SaveIcon and
 * turns each returned string into a DomainEditor line. FreeQueue breaks the text into separate
 * word, space and newline runs.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	// Word
	class SolutionOptions : PaneStream
	{
		internal SolutionOptions(string text, PdfFont font) :
			base(text, font)
		{
			// A newly built run is of kind BuilderInfo.manager until a caller such as FreeQueue
			// changes it.
			idToken = BuilderInfo.manager;
		}

		internal override void JoinToolbox(char[] activeCategory)
		{
			lastReason = lastReason.TrimStart(activeCategory);
		}

		internal override void CopyImage(char[] activeCategory)
		{
			lastReason = lastReason.TrimEnd(activeCategory);
		}

		internal override double CheckEmulator(bool activeCategory)
		{
			return captionMap.OrderReference(lastReason);
		}

		internal override PdfTextLineCollection ExtractSelection(PdfStringLayoutOptions activeCategory)
		{
			if (activeCategory == null)
			{
				throw new ArgumentNullException("layoutOptions cannot be null.");
			}

			if (activeCategory.Width <= 0.0d)
			{
				throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
			}

			var lines = new List<PdfTextLine>();

			// Each wrapped string gets a rectangle as wide as its own measured text.
			var ls = Editor.SaveIcon(lastReason, captionMap, activeCategory);

			for (int i = 0; i < ls.Count; i++)
			{
				var line = new DomainEditor(ls[i], captionMap, new PdfVisualRectangle(0, 0, captionMap.OrderReference(ls[i]), captionMap.SearchPlugin));

				lines.Add(line);
			}

			return new PdfTextLineCollection(lines);
		}

		internal override bool DeployAddin(System.IO.Stream libraryLocation, byte[] information, byte[] activeDevice, double category)
		{
			byte[] data = null;

			// Trailing whitespace is never written. A positive category selects SelectFile with
			// that target width, and any other value selects UpdateFile.
			string str = lastReason.TrimEnd();
			if (category > 0)
			{
				data = captionMap.SelectFile(str, category, captionMap.DisposeClient);
			}
			else
			{
				data = captionMap.UpdateFile(str, captionMap.DisposeClient);
			}

			OptionsAttribute.FindDisk(libraryLocation, data);
			return false;
		}

		/// <summary>
		/// Example: "ab c\n" yields "ab", " ", "c" and "\n", where the last has kind
		/// BuilderInfo.nextLine and the others BuilderInfo.manager. Each separator gets its own
		/// run, and an empty string yields an empty list.
		/// </summary>
		internal override List<PaneStream> FreeQueue()
		{
			List<PaneStream> activeCategoryList = new List<PaneStream>();

			SolutionOptions line;

			int startIndex = 0;
			int index = 0;
			for (int i = 0; i < lastReason.Length; i++)
			{
				// Only space and '\n' split words, so tabs and '\r' stay inside word runs.
				if (lastReason[i] == ' ' || lastReason[i] == '\n')
				{
					if (index > 0)
					{
						line = new SolutionOptions(lastReason.Substring(startIndex, index), captionMap);
						line.UncheckNetwork = BuilderInfo.manager;
						activeCategoryList.Add(line);
						index = 0;
					}

					line = new SolutionOptions(lastReason.Substring(i, 1), captionMap);
					line.UncheckNetwork = (lastReason[i] == ' ' ? BuilderInfo.manager : BuilderInfo.nextLine);
					activeCategoryList.Add(line);
				}
				else
				{
					if (index == 0)
					{
						startIndex = i;
					}

					index++;
				}
			}

			if (index > 0)
			{
				line = new SolutionOptions(lastReason.Substring(startIndex, index), captionMap);
				line.UncheckNetwork = BuilderInfo.manager;
				activeCategoryList.Add(line);
			}

			return activeCategoryList;
		}
	}
}
