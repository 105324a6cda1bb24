using System.Diagnostics;

namespace MivaFen.Inspector
{
	/// <summary>
	/// An ObjectNodeTag that also carries an integer index.
	/// </summary>
	internal class IndexedNodeTag : ObjectNodeTag
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int index;
		public int Index { get => this.index; set => this.index = value; }

		public IndexedNodeTag(OptionsConverter owner, OptionsConverter data, int index) : base(owner, data)
		{
			this.Index = index;
			// The base constructor leaves Type unset, so it is assigned here after the base
			// constructor has run.
			this.Type = (char)PaneManagerContextEditor.SaveLine(2669020);
		}
	}
}
