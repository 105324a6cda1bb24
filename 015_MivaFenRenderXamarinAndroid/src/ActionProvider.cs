/*
 * Holds a start offset, a length, a NodeDictionary and a ushort value. It exposes the end offset
 * that the start and length imply, and it can order instances by their start.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ActionProvider
	{
		private ushort start;
		private ushort length;
		private NodeDictionary nodes;
		private ushort value;

		internal ActionProvider()
		{
		}

		internal ActionProvider(ushort start, ushort length, NodeDictionary nodes, ushort value)
		{
			this.start = start;
			this.length = length;
			this.nodes = nodes;
			this.value = value;
		}

		internal ushort QuoteSolution
		{
			get { return this.start; }
			set { this.start = value; }
		}

		internal ushort ExtractDisk
		{
			get { return this.length; }
			set { this.length = value; }
		}

		internal ushort EnableMenu
		{
			// The sum is computed as an int and then cast back to ushort, so it wraps past 65535:
			// a start of 65530 with a length of 10 gives 4.
			get { return (ushort)(this.start + this.length); }
		}

		internal NodeDictionary RebuildToolbar
		{
			get { return this.nodes; }
			set { this.nodes = value; }
		}

		internal ushort NavigateRegistry
		{
			get { return this.value; }
			set { this.value = value; }
		}

		/// <summary>
		/// Orders instances by start alone. Because both operands are ushort, the int difference
		/// cannot overflow.
		/// </summary>
		internal static int RemoveStream(ActionProvider first, ActionProvider second)
		{
			return first.QuoteSolution - second.QuoteSolution;
		}
	}
}
