/*
 * Base line that keeps its words in insertion order and draws them, optionally stretching spaces
 * to fill a width. DisconnectPartition and CloseMenuItem bound the range used for drawing and for
 * BuildPage. Subclasses change these bounds to skip leading or trailing words that have
 * UpdateGroup set.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class NodeList : PdfTextLine
	{
		protected List<TextFileQueue> nextData;
		protected TextFileQueue childId;
		protected int sessionLength;

		internal NodeList()
			: base(null)
		{
			nextData = new List<TextFileQueue>();
			childId = null;
			sessionLength = -1;
		}

		internal override double DeleteAddin
		{
			get
			{
				double length = 0;

				for (int j = 0; j < nextData.Count; j++)
					length += nextData[j].UpdateOptions(false);

				return length;
			}
		}

		internal override bool BuildPage
		{
			get
			{
				int lastIndex = CloseMenuItem;

                for (int f = DisconnectPartition; f <= lastIndex; f++)
				{
					if (nextData[f].UpdateGroup)
						return true;
				}

				return false;
			}
		}

		internal virtual int DisconnectPartition
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Index of the last word without UpdateGroup set, so trailing words of that kind are left
		/// out; it is -1 when every word has the flag or the line is empty.
		/// </summary>
		internal virtual int CloseMenuItem
		{
			get
			{
				int l = nextData.Count - 1;
				while (l >= 0 && nextData[l].UpdateGroup)
					l--;

				return l;
			}
		}

		internal override double SplitBookmark
		{
			get
			{
				int l = CloseMenuItem;
				while (l >= 0 && nextData[l].UpdateGroup)
					l--;

				double width = 0;
                for (int f = 0; f <= l; f++)
					width += nextData[f].UpdateOptions(false);

				return width;
			}
		}

		internal virtual NodeList UpdateOptions()
		{
			return null;
		}

		internal virtual void DisableDrive(TextFileQueue stream)
		{
			nextData.Add(stream);
		}

		internal override void BatchBuildTreeNode(Stream contentStream, byte[] colorHex, byte[] chunkBuffer, double wordSpacing)
		{
			double wsa = 0;
            int firstIndex = DisconnectPartition;
			int lastIndex = CloseMenuItem;

			// A positive wordSpacing acts as a target width. The gap between it and the natural
			// width of the drawn words (excluding kind PathTable.nextData) is shared over the
			// words with UpdateGroup set, and words then get no spacing of their own. Example:
			// target 200, natural 180 and 4 such words gives 5 each.
			if (wordSpacing > 0)
			{
				int ns = 0;
				double w = 0;
				for (int j = firstIndex; j <= lastIndex; j++)
				{
					if (nextData[j].BuildFile != PathTable.nextData)
					{
						if (nextData[j].UpdateGroup)
							ns++;

						w += nextData[j].UpdateOptions(true);
					}
				}

				if (ns > 0)
				{
					wsa = (wordSpacing - w) / ns;
					wordSpacing = 0;
				}
			}

			double delta = 0;
			for (int j = firstIndex; j <= lastIndex; j++)
			{
				if (nextData[j].BuildFile != PathTable.nextData)
				{
					bool r = nextData[j].DisconnectPartition(contentStream, colorHex, chunkBuffer, wordSpacing);
					delta += nextData[j].UpdateOptions(true);

					if (nextData[j].UpdateGroup && wsa > 0)
					{
						FileManager.JoinView(contentStream, wsa, 0);
						delta += wsa;
					}
				}
			}

			FileManager.JoinView(contentStream, -delta, 0);
		}
	}
}
