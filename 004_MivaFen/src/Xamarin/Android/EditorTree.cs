/*
 * Mirrors the left-to-right builder. SplitDomain puts right-to-left pieces at the front and Text
 * reads the sequence from the end. ToggleStore and TestDisk find the leading and trailing runs
 * whose JoinFile is set. ToggleView sums HideDockingPane(false) over only the pieces between those
 * runs.
 */
using System;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
	internal class EditorTree : BuilderToken
	{
		internal EditorTree()
		{
		}

		public override string Text
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				for (int i = this.managerLength.Count - 1; i >= 0; i--)
				{
					stringBuilder.Append(this.managerLength[i].ToggleDisk);
				}
				return stringBuilder.ToString();
			}
		}

		internal override bool CloneLine
		{
			get
			{
				// Index 0 is emitted last by Text, which matches the last-piece check used for the
				// other direction.
				return this.managerLength.Count > 0 && this.managerLength[0].NavigateTextFile == DeploymentLayout.managerLength;
			}
		}

		internal override int ToggleStore
		{
			get
			{
				// Counts the leading pieces with JoinFile set, and gives Count when every piece
				// has it set.
				int i = 0;
				while (i < this.managerLength.Count)
				{
					if (!this.managerLength[i].JoinFile)
					{
						break;
					}
					i++;
				}
				return i;
			}
		}

		internal override int TestDisk
		{
			get
			{
				// Gives the index of the last piece without JoinFile, or -1 when there is none.
				int i = this.managerLength.Count - 1;
				while (i >= 0)
				{
					if (!this.managerLength[i].JoinFile)
					{
						break;
					}
					i--;
				}
				return i;
			}
		}

		internal override BuilderToken HideDockingPane()
		{
			return new EditorTree();
		}

		internal override double ToggleView
		{
			get
			{
				double num = 0.0;
				int testDisk = this.TestDisk;
				// When the sequence is empty or every piece has JoinFile set, the range is empty
				// (for example start 3, end -1) and the sum is 0.
				for (int i = this.ToggleStore; i <= testDisk; i++)
				{
					num += this.managerLength[i].HideDockingPane(false);
				}
				return num;
			}
		}

		internal override void SplitDomain(ProcessHelper currentWindow)
		{
			if (currentWindow.ProcessXmlFile == PdfTextDirection.RightToLeft)
			{
				this.managerLength.Insert(0, currentWindow);
			}
			else
			{
				if (this.currentMessage == null || this.currentMessage.ProcessXmlFile == PdfTextDirection.RightToLeft)
				{
					this.managerLength.Insert(0, currentWindow);
					this.caption = 1;
				}
				else
				{
					// Each later run piece follows the one before it. With an earlier
					// right-to-left x, adding a then b stores a, b, x, which Text prints as x, b,
					// a.
					this.managerLength.Insert(this.caption, currentWindow);
					this.caption++;
				}
			}
			this.currentMessage = currentWindow;
		}
	}
}
