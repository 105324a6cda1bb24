/*
 * Holds the words of a shaped string and lays them out for measuring, wrapping and drawing. Width
 * is the sum of each word's width. Wrapping and single-line building use a TreeNodeManager line
 * with a BackwardWordEnumerator, unless the direction is LeftToRight, which uses DockingPaneScope
 * with forward order. The word list is stored as given, and BuildPage and the trim methods change
 * it in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class ActionSet : TextFileOptions
	{
		private List<TextFileQueue> words;

		internal ActionSet(List<TextFileQueue> words, PdfTextDirection direction)
			: base("", null)
		{
			this.words = words;
			this.nodeInitialized = direction;
		}

		internal List<TextFileQueue> ExitGroup
		{
			get { return words; }
		}

		internal override void BuildPage(TextFileQueue node)
		{
			words.Add(node);
		}

		/// <summary>
		/// Drops leading words of either kind that StoreTree gives separator runs, stopping at the
		/// first word of another kind; the argument is not read.
		/// </summary>
		internal override void EditAspect(char[] m)
		{
			while (words.Count > 0)
			{
				if (words[0].BuildFile == PathTable.nodeInitialized || words[0].BuildFile == PathTable.nextData)
					words.RemoveAt(0);
				else
					break;
			}
		}

		/// <summary>
		/// Same as EditAspect, but working from the end of the list.
		/// </summary>
		internal override void DeleteAddin(char[] m)
		{
			while (words.Count > 0)
			{
				if (words[words.Count - 1].BuildFile == PathTable.nodeInitialized || words[words.Count - 1].BuildFile == PathTable.nextData)
					words.RemoveAt(words.Count - 1);
				else
					break;
			}
		}

		internal override double SplitBookmark(double[] dp, bool r)
		{
			double length = 0;

			for (int f = 0; f < words.Count; f++)
				length += words[f].UpdateOptions(r);

			return length;
		}

		/// <summary>
		/// The first line is added before any word is read, so an empty word list still yields one
		/// empty line.
		/// </summary>
		internal override PdfTextLineCollection ReplaceFile(PdfStringLayoutOptions stringLayoutOptions)
		{
			List<PdfTextLine> ll = new List<PdfTextLine>();

			NodeList line = null;
			WordEnumerator enumerator = null;

			if (nodeInitialized == PdfTextDirection.LeftToRight)
			{
				line = new DockingPaneScope();
				enumerator = new ForwardWordEnumerator(words);
			}
			else
			{
				line = new TreeNodeManager();
				enumerator = new BackwardWordEnumerator(words);
			}

			ll.Add((PdfTextLine)line);

			double width = stringLayoutOptions.Width;
			// lo marks a line with no word since its last break, so a word wider than the whole
			// width still goes onto it alone.
			bool lo = true;

			TextFileQueue t = null;

			while ((t = enumerator.Next()) != null)
			{
				double w = t.UpdateOptions(true);

				// Words with UpdateGroup set never start a new line and may run past the width; a
				// word of kind PathTable.nextData also closes the line after itself.
				if (t.UpdateGroup)
				{
					lo = false;

					line.DisableDrive(t);
					width -= w;

					if (t.BuildFile == PathTable.nextData)
					{
						line = line.UpdateOptions();
						ll.Add(line);
						width = stringLayoutOptions.Width;
						lo = true;
					}
				}
				else
				{
					// Example: width 100 and words of 60, 5 and 50. After 60 and 5 the remaining
					// width is 35, so the 50 goes to a new line and the width resets to 100.
					if (w > width && !lo)
					{
						line = line.UpdateOptions();
						ll.Add(line);
						width = stringLayoutOptions.Width;
					}

					line.DisableDrive(t);
					width -= w;
					lo = false;
				}
			}

			return new PdfTextLineCollection(ll);
		}

		internal override PdfTextLine BatchBuildTreeNode()
		{
			NodeList line = null;
			WordEnumerator enumerator = null;

			if (nodeInitialized == PdfTextDirection.LeftToRight)
			{
				line = new DockingPaneScope();
				enumerator = new ForwardWordEnumerator(words);
			}
			else
			{
				line = new TreeNodeManager();
				enumerator = new BackwardWordEnumerator(words);
			}

			TextFileQueue t = null;

			while ((t = enumerator.Next()) != null)
				line.DisableDrive(t);

			return line;
		}

		internal override bool UpdateOptions(Stream contentStream, byte[] colorHex, byte[] chunkBuffer, double wordSpacing)
		{
			NodeList pdfLine = new NodeList();

			for (int f = 0; f < words.Count; f++)
				pdfLine.DisableDrive(words[f]);

			pdfLine.BatchBuildTreeNode(contentStream, colorHex, chunkBuffer, wordSpacing);

			return false;
		}

		/// <summary>
		/// Character spacing, horizontal scaling and size come from the first word for the whole
		/// set, so the list must not be empty; the words are then drawn with no extra word spacing.
		/// </summary>
		internal override void DisableDrive(Stream contentStream, byte[] colorHex, byte[] chunkBuffer, string fontResource, MivaFen.Graphics.Text.PdfTextRenderingMode renderingMode, double fillWS, double[] dp, double hScaling, double size)
		{
			FileManager.CheckFunction(contentStream, (int)renderingMode, words[0].OrderForm.CharacterSpacing, words[0].OrderForm.HorizontalScaling, fillWS, hScaling, size);
			FileManager.CloneDatabase(contentStream, fontResource, words[0].OrderForm.Size);

			UpdateOptions(contentStream, colorHex, chunkBuffer, 0);

			FileManager.UpdateVector(contentStream);
		}

		private class WordEnumerator
		{

			protected List<TextFileQueue> words;
			protected int index;

			internal WordEnumerator(List<TextFileQueue> s)
			{
				words = s;
				index = 0;
			}

			internal virtual TextFileQueue Next()
			{
				TextFileQueue stream = null;

				if (index < words.Count)
					stream = words[index++];

				return stream;
			}
		}

		private class ForwardWordEnumerator : WordEnumerator
		{
			internal ForwardWordEnumerator(List<TextFileQueue> s)
				: base(s)
			{
			}
		}

		/// <summary>
		/// Copies the list in reverse, then reverses each block of consecutive LeftToRight words
		/// back so the block keeps its reading order; the caller's list is unchanged. Example: R1 a
		/// b R2 becomes R2 b a R1, then R2 a b R1.
		/// </summary>
		private class BackwardWordEnumerator : WordEnumerator
		{
			internal BackwardWordEnumerator(List<TextFileQueue> s)
				: base(s)
			{
				words = new List<TextFileQueue>();
				words.AddRange(s);
				words.Reverse();

				for (int f = 0; f < words.Count; f++)
				{
					if (words[f].ExitGroup == PdfTextDirection.LeftToRight)
					{
						int l;
						for (l = f + 1; l < words.Count && words[l].ExitGroup == PdfTextDirection.LeftToRight; l++)
						{
						}

						int count = l - f;
						if (count > 1)
							words.Reverse(f, count);

						f = f + count - 1;
					}
				}
			}
		}
	}
}
