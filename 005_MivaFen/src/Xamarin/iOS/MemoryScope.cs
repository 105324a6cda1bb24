/*
 * Single-table layout of ActivatorEditor, reporting singleTableLayout (0); its constructor is
 * private, so DisableDrive is the only way to create one.
 */
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
		internal class MemoryScope : ActivatorEditor
	{
				#region Constructors

		private MemoryScope(DomainTree tree) : base(tree)
		{
		}

		#endregion


		#region Properties

		internal override int UpdateOptions
		{
			get
			{
				return singleTableLayout;
			}
		}

		#endregion


		#region Methods

		internal new static ActivatorEditor DisableDrive(DomainTree tree)
		{
			return new MemoryScope(tree);
		}

		#endregion
	}
}
