/*
 * Holds an OutlineOptions field that subclasses may assign and that DeleteNetwork exposes
 * read-only.
 */
using MivaFen.Interactive.AcroForms;
using MivaFen.Operations;
using MivaFen.Zoo;

namespace MivaFen.Xamarin.Mac
{
	internal class TeltanexFactory
	{
		protected OutlineOptions firstValues;

		public TeltanexFactory()
		{
		}

		internal OutlineOptions DeleteNetwork
		{
			get
			{
				return this.firstValues;
			}
		}
	}
}
