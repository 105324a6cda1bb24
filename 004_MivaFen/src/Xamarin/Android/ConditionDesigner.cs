/*
 * Collects ProcessHelper pieces into the inherited managerLength sequence through SplitDomain, and
 * Text joins each piece's ToggleDisk in stored order. Pieces whose direction is not left-to-right
 * are regrouped as they arrive, so each consecutive run of them comes out reversed.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
	internal class ConditionDesigner : BuilderToken
	{
		internal ConditionDesigner()
		{
		}

		public override string Text
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				for (int i = 0; i < this.managerLength.Count; i++)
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
				// Checks the last stored piece, which Text emits last; an empty sequence gives
				// false.
				return this.managerLength.Count > 0 && this.managerLength[this.managerLength.Count - 1].NavigateTextFile == DeploymentLayout.managerLength;
			}
		}

		internal override BuilderToken HideDockingPane()
		{
			return new ConditionDesigner();
		}

		internal override void SplitDomain(ProcessHelper currentWindow)
		{
			if (currentWindow.ProcessXmlFile == PdfTextDirection.LeftToRight)
			{
				this.managerLength.Add(currentWindow);
			}
			else
			{
				// A piece that is not left-to-right starts a new run when it is the first piece or
				// follows a left-to-right one, and caption records that run's index.
				if (this.currentMessage == null || this.currentMessage.ProcessXmlFile == PdfTextDirection.LeftToRight)
				{
					this.managerLength.Add(currentWindow);
					this.caption = this.managerLength.Count - 1;
				}
				else
				{
					// Later pieces in the same run go in at the run's start index: after
					// left-to-right a, then b and c, the order is a, c, b.
					this.managerLength.Insert(this.caption, currentWindow);
				}
			}
			// The next call uses this remembered piece to decide run membership.
			this.currentMessage = currentWindow;
		}
	}
}
