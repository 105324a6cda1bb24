/*
 * Represents one laid-out line of formatted blocks, together with its paragraph and three flags.
 * The read-only aggregates take the maximum or the sum of per-block values. CheckMethod uses the
 * paragraph's indents, bullet and alignment to find where the line starts. GenerateBookmark merges
 * neighbouring blocks whenever a block accepts its neighbour.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
	internal class DialogProviderAddinService
	{
		private PdfFormattedBlockCollection blocks;

		private bool extractDrive;

		private bool detach;

		private bool unregisterCondition;

		private PdfFormattedParagraph paragraph;

		private double extractQueue;

		private double increaseStore;

		internal PdfFormattedBlockCollection EditNetwork
		{
			get
			{
				return this.blocks;
			}
		}

		internal DialogProviderAddinService()
		{
			this.blocks = new PdfFormattedBlockCollection();
		}

		/// <summary>
		/// Returns the largest EditNetwork over all blocks, or 0 for a line with no blocks.
		/// </summary>
		internal double ChangeIcon
		{
			get
			{
				double height = 0;
				for (int i = 0; i < this.blocks.Count; i++)
				{
					height = Math.Max(height, this.blocks[i].EditNetwork);
				}
				return height;
			}
		}

		internal double Unregister
		{
			get
			{
				double value = 0;
				for (int i = 0; i < this.blocks.Count; i++)
				{
					value = Math.Max(value, this.blocks[i].ChangeIcon);
				}
				return value;
			}
		}

		/// <summary>
		/// Returns the sum of every block's Unregister value; CheckMethod treats this sum as the
		/// line's width when aligning.
		/// </summary>
		internal double ExitImage
		{
			get
			{
				double width = 0;
				for (int i = 0; i < this.blocks.Count; i++)
				{
					width = width + this.blocks[i].Unregister;
				}
				return width;
			}
		}

		internal bool ExtractDrive
		{
			get
			{
				return this.extractDrive;
			}
			set
			{
				this.extractDrive = value;
			}
		}

		internal bool Detach
		{
			get
			{
				return this.detach;
			}
			set
			{
				this.detach = value;
			}
		}

		internal bool UnregisterCondition
		{
			get
			{
				return this.unregisterCondition;
			}
			set
			{
				this.unregisterCondition = value;
			}
		}

		internal PdfFormattedParagraph DisableToolbar
		{
			get
			{
				return this.paragraph;
			}
			set
			{
				this.paragraph = value;
			}
		}

		internal double ExtractQueue
		{
			get
			{
				return this.extractQueue;
			}
			set
			{
				this.extractQueue = value;
			}
		}

		internal double IncreaseStore
		{
			get
			{
				return this.increaseStore;
			}
			set
			{
				this.increaseStore = value;
			}
		}

		/// <summary>
		/// DisableToolbar must be set before this is called. Example: available width 500, indents
		/// 20 and 10, bullet 15, Detach false, FirstLineIndent -15, centred, line width 255. Then
		/// freeWidth is 455, x starts at 35, becomes 50, and centring adds (455 - 255) / 2 = 100,
		/// giving 150.
		/// </summary>
		internal static double CheckMethod(DialogProviderAddinService line, double availableWidth)
		{
			double bulletWidth;
			if (line.DisableToolbar.Bullet == null || line.Detach)
			{
				bulletWidth = 0;
			}
			else
			{
				bulletWidth = line.DisableToolbar.Bullet.Unregister;
			}
			double freeWidth = availableWidth - line.DisableToolbar.LeftIndentation - line.DisableToolbar.RightIndentation - bulletWidth;
			double x = line.DisableToolbar.LeftIndentation + bulletWidth;
			// With Detach set, the bullet is left out and only a non-negative first-line indent
			// shifts x; without Detach, only a negative indent shifts x, by its size.
			if (line.Detach)
			{
				if (line.DisableToolbar.FirstLineIndent >= 0)
				{
					x = x + line.DisableToolbar.FirstLineIndent;
				}
			}
			if (!line.Detach)
			{
				if (line.DisableToolbar.FirstLineIndent < 0)
				{
					x = x - line.DisableToolbar.FirstLineIndent;
				}
			}
			if (line.DisableToolbar.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				x = x + (freeWidth - line.ExitImage) / 2;
			}
			else if (line.DisableToolbar.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				x = x + freeWidth - line.ExitImage;
			}
			return x;
		}

		/// <summary>
		/// After a merge, next is not advanced, because the removal shifts the following block into
		/// that slot and it must also be compared with the grown block. For blocks A, B, C where
		/// only A and B combine, A absorbs B and is then compared with C.
		/// </summary>
		internal void GenerateBookmark()
		{
			int current = 0;
			int next = 1;
			while (next < this.blocks.Count)
			{
				if (this.blocks[current].Detach(this.blocks[next]))
				{
					this.blocks[current].UnregisterCondition(this.blocks[next]);
					this.blocks.RemoveAt(next);
				}
				else
				{
					current++;
					next = current + 1;
				}
			}
		}
	}
}
