/*
 * Mutable holder for an int, a MenuSite and a flag, each exposed through a read-write property
 * that stores the value without checks.
 */
namespace MivaFen.Wpf
{
	internal class VectorSite
	{
		private int urlPosition;

		private MenuSite filterEnabled;

		private bool rootReason;

		public VectorSite()
		{
		}

		internal int OpenPackage
		{
			get
			{
				return urlPosition;
			}

			set
			{
				urlPosition = value;
			}
		}

		internal MenuSite ShowSymbol
		{
			get
			{
				return filterEnabled;
			}

			set
			{
				filterEnabled = value;
			}
		}

		internal bool CleanResource
		{
			get
			{
				return rootReason;
			}

			set
			{
				rootReason = value;
			}
		}
	}
}
