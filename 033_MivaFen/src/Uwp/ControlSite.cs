/*
 * Groups a list of PaneStream runs into one text block that can be measured, wrapped into lines
 * and written. Lines are OutlineContext objects filled through a SymbolSerializer cursor. For the
 * PdfTextDirection.nextLine direction, the block uses StreamQueue lines fed in list order. For any
 * other direction it uses MemoryManager lines fed by EditorSerializer, which reverses the list but
 * keeps the internal order of each group of runs whose BatchBuildComponent is
 * TreeLine.activeCategory. Trimming removes whole runs of kind BuilderInfo.manager or
 * BuilderInfo.nextLine from either end.
 */
using System.IO;
using System.Collections.Generic;
using System;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	class ControlSite : NodeOptions
	{
		private List<PaneStream> idToken;

		/// <summary>
		/// The base block gets empty text and no font, because width and font state come from the
		/// runs themselves.
		/// </summary>
		internal ControlSite(List<PaneStream> nextLine, PdfTextDirection activeCategory) :
			base("", null)
		{
			idToken = nextLine;
			this.activeCategory = activeCategory;
		}

		internal List<PaneStream> BatchBuildComponent
		{
			get
			{
				return idToken;
			}
		}

		internal override void NavigateEditor(PaneStream ws)
		{
			idToken.Add(ws);
		}

		internal override void SaveIcon(char[] activeCategory)
		{
			// The character set is ignored; leading runs are removed one at a time. The loop stops
			// at the first run of another kind, and an empty list simply ends it.
			while (idToken.Count > 0)
			{
				if (idToken[0].UncheckNetwork == BuilderInfo.manager || idToken[0].UncheckNetwork == BuilderInfo.nextLine)
				{
					idToken.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
		}

		internal override void DeleteNetwork(char[] activeCategory)
		{
			while (idToken.Count > 0)
			{
				if (idToken[idToken.Count - 1].UncheckNetwork == BuilderInfo.manager || idToken[idToken.Count - 1].UncheckNetwork == BuilderInfo.nextLine)
				{
					idToken.RemoveAt(idToken.Count - 1);
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// The position array is ignored, and the width is the sum of each run's own width under
		/// the same flag.
		/// </summary>
		internal override double FreeQueue(double[] freeLibrary, bool nextLine)
		{
			double w = 0;

			for (int i = 0; i < idToken.Count; i++)
			{
				w += idToken[i].CheckEmulator(nextLine);
			}

			return w;
		}

		/// <summary>
		/// Lines are broken greedily against the layout width, and every line created is added to
		/// the result at once.
		/// </summary>
		internal override PdfTextLineCollection JoinToolbox(PdfStringLayoutOptions activeCategory)
		{
			var lines = new List<PdfTextLine>();
			OutlineContext line = null;

			SymbolSerializer wse = null;

			if (this.activeCategory == PdfTextDirection.nextLine)
			{
				line = new StreamQueue();
				wse = new AddinInfo(idToken);
			}
			else
			{
				line = new MemoryManager();
				wse = new EditorSerializer(idToken);
			}

			lines.Add(line);

			double w = activeCategory.Width;
			bool isFirst = true;

			PaneStream ws = null;
			while ((ws = wse.IncreaseFunction()) != null)
			{
				double wsWidth = ws.CheckEmulator(true);

				// A run with QuoteResource set always joins the current line, even past the width.
				// If its kind is BuilderInfo.nextLine, a fresh line starts after it.
				if (ws.QuoteResource)
				{
					isFirst = false;

					line.ExtractSelection(ws);
					w -= wsWidth;

					if (ws.UncheckNetwork == BuilderInfo.nextLine)
					{
						line = line.CheckEmulator();
						lines.Add(line);
						w = activeCategory.Width;
						isFirst = true;
					}
				}
				else
				{
					// The isFirst flag stops an empty line being emitted for a run wider than the
					// whole width. Example: with width 100 and runs of 60 and 50, the 50 run
					// exceeds the remaining 40 and starts a second line.
					if (wsWidth > w && !isFirst)
					{
						line = line.CheckEmulator();
						lines.Add(line);
						w = activeCategory.Width;
					}

					line.ExtractSelection(ws);
					w -= wsWidth;
					isFirst = false;
				}
			}

			return new PdfTextLineCollection(lines);
		}

		/// <summary>
		/// All runs go onto one line in serializer order, with no wrapping.
		/// </summary>
		internal override PdfTextLine CopyImage()
		{
			OutlineContext line = null;

			SymbolSerializer wse = null;
			if (activeCategory == PdfTextDirection.nextLine)
			{
				line = new StreamQueue();
				wse = new AddinInfo(idToken);
			}
			else
			{
				line = new MemoryManager();
				wse = new EditorSerializer(idToken);
			}

			PaneStream ws = null;
			while ((ws = wse.IncreaseFunction()) != null)
			{
				line.ExtractSelection(ws);
			}

			return line;
		}

		/// <summary>
		/// A plain OutlineContext is used here, so runs are written in stored order without
		/// direction reordering.
		/// </summary>
		internal override bool CheckEmulator(Stream libraryLocation, byte[] information, byte[] activeDevice, double category)
		{
			OutlineContext line = new OutlineContext();

			for (int i = 0; i < idToken.Count; i++)
			{
				line.ExtractSelection(idToken[i]);
			}

			line.CopyImage(libraryLocation, information, activeDevice, category);

			return false;
		}

		internal override void ExtractSelection(Stream libraryLocation, byte[] information, byte[] activeDevice, string lastLine,
			PdfTextRenderingMode category, double lastReason, double[] activeCategory, double nextLine, double manager)
		{
			// The font settings are read from the first run, so the list must not be empty.
			// Indexing an empty List throws ArgumentOutOfRangeException.
			OptionsAttribute.EnableCondition(libraryLocation, (int)category, idToken[0].SearchPlugin.CharacterSpacing, idToken[0].SearchPlugin.HorizontalScaling, lastReason, nextLine, manager);
			OptionsAttribute.FindAction(libraryLocation, lastLine, idToken[0].SearchPlugin.Size);

			// Passing 0 disables the width justification in OutlineContext.CopyImage.
			bool retStrokeless = CheckEmulator(libraryLocation, information, activeDevice, 0);

			OptionsAttribute.ChangeServer(libraryLocation);
		}

		/// <summary>
		/// A forward cursor over the run list; IncreaseFunction returns null once every element has
		/// been handed out.
		/// </summary>
		private class SymbolSerializer
		{
			protected List<PaneStream> activeCategory;
			protected int nextLine;

			internal SymbolSerializer(List<PaneStream> activeCategory)
			{
				this.activeCategory = activeCategory;
				nextLine = 0;
			}

			internal virtual PaneStream IncreaseFunction()
			{
				PaneStream value = null;
				if (nextLine < activeCategory.Count)
				{
					value = activeCategory[nextLine++];
				}

				return value;
			}
		}

		private class AddinInfo : SymbolSerializer
		{
			internal AddinInfo(List<PaneStream> activeCategory) :
				base(activeCategory)
			{
			}
		}

		private class EditorSerializer : SymbolSerializer
		{
			internal EditorSerializer(List<PaneStream> activeCategory) :
				base(activeCategory)
			{
				// The list stored by the base constructor is replaced by a copy, so reversing it
				// leaves the caller's list untouched.
				this.activeCategory = new List<PaneStream>();
				this.activeCategory.AddRange(activeCategory);

				this.activeCategory.Reverse();

				// Each run of consecutive TreeLine.activeCategory entries is flipped back to its
				// original order. Example: [A, B1, B2, C] with the B entries of that kind becomes
				// [C, B2, B1, A] and then [C, B1, B2, A].
				int i = 0;
				while (i < this.activeCategory.Count)
				{
					if (this.activeCategory[i].BatchBuildComponent == TreeLine.activeCategory)
					{
						int j = i + 1;
						while (j < this.activeCategory.Count && this.activeCategory[j].BatchBuildComponent == TreeLine.activeCategory)
						{
							j++;
						}

						int count = j - i;
						if (count > 1)
						{
							this.activeCategory.Reverse(i, count);
						}

						i = i + count - 1;
					}

					i++;
				}
			}
		}
	}
}
