/*
 * A named IconInvoker that keeps the name given at construction and returns it from ToString.
 */
using AppKit;

namespace MivaFen.Xamarin.Mac
{
	internal partial class AssemblyTable : IconInvoker
	{
		protected string reasonPosition;
		internal AssemblyTable(string name)
		{
			reasonPosition = name;
		}
		public override string ToString()
		{
			return reasonPosition;
		}
	}
}
