namespace MivaFen.Xamarin.iOS
{
	internal class DialogInvoker
	{
		/// <summary>
		/// Exposed read-only through DisposeDialog; derived types set it.
		/// </summary>
		protected SelectionAttribute activePath;
		internal SelectionAttribute DisposeDialog
		{
			get
			{
				return this.activePath;
			}
		}
	}
}
