using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// A line made of ProcessHelper pieces; trailing space and line-break pieces are left out of
	/// its extent and its width.
	/// </summary>
	internal class BuilderToken : Graphics.Text.PdfTextLine
	{
		internal BuilderToken() : base(null)
		{
			this.managerLength = new List<ProcessHelper>();
			this.currentMessage = null;
			this.caption = -1;
		}

		internal override double ViewQueue
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this.managerLength.Count; i++)
				{
					num += this.managerLength[i].HideDockingPane(false);
				}
				return num;
			}
		}

		internal override bool ConnectStub
		{
			get
			{
				// Scans the visible range from ToggleStore to TestDisk; true when any piece inside
				// it is a space or a line break.
				int toggleView = this.TestDisk;
				int toggleStore = this.ToggleStore;
				for (int i = toggleStore; i <= toggleView; i++)
				{
					if (this.managerLength[i].JoinFile)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal override double ToggleView
		{
			get
			{
				// Width leaves out trailing whitespace pieces, unlike ViewQueue, which adds up
				// every piece.
				int num = this.TestDisk;
				while (num >= 0 && this.managerLength[num].JoinFile)
				{
					num--;
				}
				double num2 = 0.0;
				for (int i = 0; i <= num; i++)
				{
					num2 += this.managerLength[i].HideDockingPane(false);
				}
				return num2;
			}
		}

		internal virtual int ToggleStore
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Index of the last piece that is not whitespace, or -1 when the line is empty or only
		/// whitespace.
		/// </summary>
		internal virtual int TestDisk
		{
			get
			{
				int toggleView = this.managerLength.Count - 1;
				while (toggleView >= 0 && this.managerLength[toggleView].JoinFile)
				{
					toggleView--;
				}
				return toggleView;
			}
		}

		internal virtual BuilderToken HideDockingPane()
		{
			return null;
		}

		internal virtual void SplitDomain(ProcessHelper process)
		{
			this.managerLength.Add(process);
		}

		/// <summary>
		/// With a positive stringWidth and at least one space, the spare width is shared equally
		/// between the spaces and stringWidth is reset to 0, so pieces are not also stretched on
		/// their own.
		/// </summary>
		internal override void ReduceSymbol(Stream stream, byte[] line2, byte[] tempBuffer, double stringWidth)
		{
			double num = 0.0;
			int toggleStore = this.ToggleStore;
			int testDisk = this.TestDisk;
			if (stringWidth > 0.0)
			{
				int num2 = 0;
				double num3 = 0.0;
				for (int i = toggleStore; i <= testDisk; i++)
				{
					if (this.managerLength[i].NavigateTextFile != DeploymentLayout.managerLength)
					{
						if (this.managerLength[i].JoinFile)
						{
							num2++;
						}
						num3 += this.managerLength[i].HideDockingPane(true);
					}
				}
				if (num2 > 0)
				{
					// Example: target 100, pieces 90 wide, 2 spaces gives 5 extra after each
					// space.
					num = (stringWidth - num3) / (double)num2;
					stringWidth = 0.0;
				}
			}
			double num4 = 0.0;
			for (int j = toggleStore; j <= testDisk; j++)
			{
				if (this.managerLength[j].NavigateTextFile != DeploymentLayout.managerLength)
				{
					this.managerLength[j].ToggleStore(stream, line2, tempBuffer, stringWidth);
					num4 += this.managerLength[j].HideDockingPane(true);
					if (this.managerLength[j].JoinFile && num > 0.0)
					{
						ActionFactory.DeployConnection(stream, num, 0.0);
						num4 += num;
					}
				}
			}
			// Moves the text position back by the full width written, so the caller's position is
			// left where it was before the line.
			ActionFactory.DeployConnection(stream, -num4, 0.0);
		}

		protected List<ProcessHelper> managerLength;

		protected ProcessHelper currentMessage;

		protected int caption;
	}
}
