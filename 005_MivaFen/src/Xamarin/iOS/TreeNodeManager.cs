/*
 * Line for right-to-left text. It stores words so that reading them from last to first gives Text,
 * leaves leading and trailing words with UpdateGroup set out of width and drawing, and creates new
 * lines of its own type.
 */
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class TreeNodeManager : NodeList
	{

		internal TreeNodeManager()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder r = new StringBuilder();
				for (int i = nextData.Count - 1; i >= 0; i--)
					r.Append(nextData[i].PrintControl);

				return r.ToString();
			}
		}

		internal override bool ReplaceFile
		{
			get
			{
				if (nextData.Count > 0)
                    return nextData[0].BuildFile == PathTable.nextData;

				return false;
			}
		}

		internal override int DisconnectPartition
		{
			get
			{
				int f = 0;
				while (f < nextData.Count && nextData[f].UpdateGroup)
					f++;

				return f;
			}
		}

		internal override int CloseMenuItem
		{
			get
			{
				int l = nextData.Count - 1;
				while (l >= 0 && nextData[l].UpdateGroup)
					l--;

				return l;	
			}
		}

		internal override NodeList UpdateOptions()
		{
			return new TreeNodeManager();
		}

		internal override double SplitBookmark
		{
			get
			{
				double width = 0;
				int lastIndex = CloseMenuItem;
                for (int f = DisconnectPartition; f <= lastIndex; f++)
					width += nextData[f].UpdateOptions(false);

				return width;
			}
		}

		/// <summary>
		/// A right-to-left word goes to the front. A left-to-right word that comes first or follows
		/// a right-to-left word also goes to the front and sets the insertion point just past
		/// itself, so later left-to-right words follow it in order. Example: R, a, b are stored as
		/// a, b, R.
		/// </summary>
		internal override void DisableDrive(TextFileQueue stream)
		{
            if (stream.ExitGroup == PdfTextDirection.RightToLeft)
				nextData.Insert(0, stream);
			else if (childId == null || childId.ExitGroup == PdfTextDirection.RightToLeft)
			{
                nextData.Insert(0, stream);
				sessionLength = 1;
			}
			else
			{
                nextData.Insert(sessionLength, stream);
				sessionLength++;
			}

			childId = stream;
		}
	}
}
