/*
 * Stores one glyph run as parallel arrays of character codes, glyph ids, marker bytes and
 * positions, built either from shaped ViewStream entries or as a slice of another run. ViewOutline
 * cuts a run into pieces. Every element with a nonzero marker becomes a one-element run,
 * consecutive zero-marker elements stay together, and each piece inherits the direction.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Collections.Generic;

	internal class ReferenceTable
	{
		private EditorStack direction;

		private byte[] markers;

		private int[] characters;

		private int[] glyphs;

		private SymbolOptions[] positions;

		private bool useActualText;

		internal ReferenceTable(ViewStream[] infos, SymbolOptions[] positions, int count)
		{
			// Defaults to EditorStack.captionCollection, the one value TemplateLoader treats as
			// left to right.
			this.direction = EditorStack.captionCollection;
			this.glyphs = new int[count];
			this.characters = new int[count];
			this.markers = new byte[count];
			for (int i = 0; i < this.glyphs.Length; i++)
			{
				this.characters[i] = infos[i].DeleteActivator;
				this.glyphs[i] = infos[i].ViewOutline;
				this.markers[i] = infos[i].EnableDirectory;
			}
			this.positions = new SymbolOptions[count];
			// Only the position references are copied, so runs and slices share the same
			// SymbolOptions objects.
			Array.Copy(positions, 0, this.positions, 0, count);
		}

		/// <summary>
		/// Copies elements start to start+count-1 of each source array.
		/// </summary>
		internal ReferenceTable(int[] characters, int[] glyphs, byte[] markers, SymbolOptions[] positions, int start, int count)
		{
			this.direction = EditorStack.captionCollection;
			this.characters = new int[count];
			this.glyphs = new int[count];
			this.markers = new byte[count];
			Array.Copy(characters, start, this.characters, 0, count);
			Array.Copy(glyphs, start, this.glyphs, 0, count);
			Array.Copy(markers, start, this.markers, 0, count);
			this.positions = new SymbolOptions[count];
			Array.Copy(positions, start, this.positions, 0, count);
		}

		internal EditorStack CloneView
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}

		internal byte[] NavigateImage
		{
			get
			{
				return this.markers;
			}
		}

		internal int[] SearchBitmap
		{
			get
			{
				return this.characters;
			}
		}

		internal int[] AllocateProject
		{
			get
			{
				return this.glyphs;
			}
		}

		internal SymbolOptions[] ReplacePane
		{
			get
			{
				return this.positions;
			}
		}

		/// <summary>
		/// Total of every position's SearchBitmap (x advance).
		/// </summary>
		internal double ConnectDrive
		{
			get
			{
				double total = 0;
				for (int i = 0; i < this.positions.Length; i++)
				{
					total += (double)this.positions[i].SearchBitmap;
				}
				return total;
			}
		}

		/// <summary>
		/// True only for a run of exactly one element whose marker is nonzero, the shape
		/// ViewOutline gives marker elements.
		/// </summary>
		internal bool ShowBuilder
		{
			get
			{
				return this.markers.Length == 1 && this.markers[0] != 0;
			}
		}

		internal bool EnableDirectory
		{
			get
			{
				return this.useActualText;
			}
			set
			{
				this.useActualText = value;
			}
		}

		/// <summary>
		/// Example: markers 0 0 1 0 give runs [0..1], [2] and [3]; an empty run gives an empty
		/// list. Only the zero-marker pieces copy the actual-text flag.
		/// </summary>
		internal List<ReferenceTable> ViewOutline()
		{
			List<ReferenceTable> runs = new List<ReferenceTable>();
			ReferenceTable run;
			int start = 0;
			int length = 0;
			for (int i = 0; i < this.glyphs.Length; i++)
			{
				if (this.markers[i] != 0)
				{
					if (length > 0)
					{
						run = new ReferenceTable(this.characters, this.glyphs, this.markers, this.positions, start, length);
						run.EnableDirectory = this.useActualText;
						run.direction = this.direction;
						runs.Add(run);
						length = 0;
					}
					run = new ReferenceTable(this.characters, this.glyphs, this.markers, this.positions, i, 1);
					run.direction = this.direction;
					runs.Add(run);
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
			if (length > 0)
			{
				run = new ReferenceTable(this.characters, this.glyphs, this.markers, this.positions, start, length);
				run.EnableDirectory = this.useActualText;
				run.direction = this.direction;
				runs.Add(run);
				length = 0;
			}
			return runs;
		}
	}
}
