/*
 * Keeps an ordered list of AddinService items, placing each added item by its text direction, and
 * derives from it the joined text, the count of leading CloneOptions items, the last index and a
 * sum over the remaining items. UnregisterBitmap adds items, and it uses filterID and
 * cancelCollection to remember the previous item and the next insert point.
 */
using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class ActivityTable : ClientQueue
	{
		internal ActivityTable()
			: base()
		{

		}

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				// Walks the list from last to first, so the text comes out in the reverse of list
				// order.
				for (int i = this.keywordsDisposed.Count - 1; i >= 0; i--)
				{
					sb.Append(this.keywordsDisposed[i].TestEmulator);
				}

				return sb.ToString();
			}
		}

		internal override bool ProcessMemory
		{
			get
			{
				if (this.keywordsDisposed.Count > 0)
				{
					return this.keywordsDisposed[0].SelectWindow == ConditionScope.keywordsDisposed;
				}

				return false;
			}
		}

		internal override int PrintBuilder
		{
			get
			{
				int start = 0;

				while (start < this.keywordsDisposed.Count && this.keywordsDisposed[start].CloneOptions)
				{
					start++;
				}

				return start;
			}
		}

		internal override int IncreaseMenu
		{
			get { return this.keywordsDisposed.Count - 1; }
		}

		internal override ClientQueue FormatAssistant()
		{
			return new ActivityTable();
		}

		internal override double ExtractReference
		{
			get
			{
				int start = 0;

				while (start < this.keywordsDisposed.Count && this.keywordsDisposed[start].CloneOptions)
				{
					start++;
				}

				double result = 0;

				for (int i = start; i < this.keywordsDisposed.Count; i++)
				{
					result += this.keywordsDisposed[i].UnregisterBitmap();
				}

				return result;
			}
		}

		internal override void UnregisterBitmap(AddinService wsid)
		{
			// Adding A and B left-to-right, then C right-to-left, then D left-to-right gives [A],
			// [A,B], [C,A,B], [D,C,A,B]. A right-to-left item, or the first item of a new
			// left-to-right run, goes to the front, and later members of that run follow it.
			if (wsid.GenerateResource == PdfTextDirection.RightToLeft)
			{
				this.keywordsDisposed.Insert(0, wsid);
			}
			else if (this.filterID == null || this.filterID.GenerateResource == PdfTextDirection.RightToLeft)
			{
				this.keywordsDisposed.Insert(0, wsid);
				this.cancelCollection = 1;
			}
			else
			{
				this.keywordsDisposed.Insert(this.cancelCollection, wsid);
				this.cancelCollection++;
			}

			this.filterID = wsid;
		}
	}
}
