namespace MivaFen.Wpf
{
	/// <summary>
	/// <p>Enumerates barcode formats known to this package.</p>
	/// </summary>
	internal sealed class DomainEventArgs
	{
		#region Constructors

		/// <summary>
		/// Only the two static instances exist, so values are compared by reference.
		/// </summary>
		private DomainEventArgs()
		{}

		#endregion

		#region Internal Fields

		internal static readonly DomainEventArgs urlList = new DomainEventArgs();
		internal static readonly DomainEventArgs colorHeader = new DomainEventArgs();

		#endregion
	}
}
