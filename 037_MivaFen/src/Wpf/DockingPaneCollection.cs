/*
 * Groups a sequence of formatted text blocks into one block whose text is their concatenation and
 * whose length is the sum of theirs. It can also split that sequence at a length limit. TrySplit
 * keeps whole blocks while their running length fits, and passes the first block that does not fit
 * to that block's SortBuilder with the leftover length. Every block after it goes into a second
 * collection.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Wpf
{
	internal class DockingPaneCollection : PdfFormattedBlock
	{
		/// <summary>
		/// Initializes a new instance of the DockingPaneCollection class.
		/// </summary>
		internal DockingPaneCollection()
		{
			this.CoordinatesTranslation = new List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Part blocks in order. Text, OrderTreeNode and TrySplit all read the list front to back,
		/// and it starts empty, so an empty collection has text "" and length 0.
		/// </summary>
		internal List<PdfFormattedTextBlock> CoordinatesTranslation {get; private set;}

		internal string Text
		{
			get
			{
				string result = "";

				if (CoordinatesTranslation.Count == 1)
				{
					result = CoordinatesTranslation[0].Text;
				}
				else
				{
					for (int textBlockIndex = 0; textBlockIndex < this.CoordinatesTranslation.Count; textBlockIndex++)
					{
						result += this.CoordinatesTranslation[textBlockIndex].Text;
					}
				}

				return result;
			}
		}

		internal override double OrderTreeNode
		{
			get
			{
				double length = 0;

				for (int textBlockIndex = 0; textBlockIndex < this.CoordinatesTranslation.Count; textBlockIndex++)
				{
					length += this.CoordinatesTranslation[textBlockIndex].OrderTreeNode;
				}
				return length;
			}
		}

		internal DockingPaneCollection[] TrySplit(double availableLength)
		{
			DockingPaneCollection availableLengthContent = new DockingPaneCollection();
			DockingPaneCollection remainingTextContent = new DockingPaneCollection();
			int textBlockIndex = 0;

			double currentLength = 0;

			// Example: with part lengths 10, 20 and 30 and an availableLength of 35, the first two
			// blocks are taken (total 30), which leaves 5 for splitting the third.
			while (textBlockIndex < this.CoordinatesTranslation.Count && currentLength + this.CoordinatesTranslation[textBlockIndex].OrderTreeNode <= availableLength)
			{
				availableLengthContent.CoordinatesTranslation.Add(this.CoordinatesTranslation[textBlockIndex]);
				currentLength += this.CoordinatesTranslation[textBlockIndex].OrderTreeNode;
				textBlockIndex++;
			}

			if (textBlockIndex < this.CoordinatesTranslation.Count)
			{
				double availableTextLength = availableLength - currentLength;
				PdfFormattedTextBlock[] splitBlocks = this.CoordinatesTranslation[textBlockIndex].SortBuilder(availableTextLength);

				// A null first piece adds nothing to the fitting part. A single-element result
				// sends nothing to the remainder, so that block counts as fully placed.
				if (splitBlocks[0] != null)
				{
					availableLengthContent.CoordinatesTranslation.Add(splitBlocks[0]);
				}
				if (splitBlocks.Length > 1)
				{
					remainingTextContent.CoordinatesTranslation.Add(splitBlocks[1]);
				}

				textBlockIndex++;
			}

			while (textBlockIndex < this.CoordinatesTranslation.Count)
			{
				remainingTextContent.CoordinatesTranslation.Add(this.CoordinatesTranslation[textBlockIndex]);
				textBlockIndex++;
			}

			// A second collection is returned only when something is left over, so callers can
			// tell from the array length whether a split happened.
			if (remainingTextContent.CoordinatesTranslation.Count > 0)
			{
				return new[]{availableLengthContent, remainingTextContent};
			}
			return new[]{availableLengthContent};
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="DockingPaneCollection"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="DockingPaneCollection"/>.</returns>
		public override string ToString()
		{
			return this.Text;
		}
	}
}
