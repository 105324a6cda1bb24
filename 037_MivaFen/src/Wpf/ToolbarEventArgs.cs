/*
 * An OtfTable that holds a QueueSettings and a WindowManager set from outside. ToString defers to
 * the QueueSettings, so it throws NullReferenceException while ListPage is null.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ToolbarEventArgs : OtfTable
	{
		private QueueSettings firstUri;
		private WindowManager activeCancel;

		internal ToolbarEventArgs()
			: base()
		{

		}

		internal QueueSettings ListPage
		{
			get { return this.firstUri; }
			set { this.firstUri = value; }
		}

		internal WindowManager ConnectPartition
		{
			get { return this.activeCancel; }
			set { this.activeCancel = value; }
		}

		public override string ToString()
		{
			return this.firstUri.ToString();
		}
	}
}
