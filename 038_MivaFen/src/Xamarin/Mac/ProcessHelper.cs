namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// ProcessHelper.
	/// </summary>
	internal class ProcessHelper : StoreDesigner
	{
		private ResourceTree options;

		internal ProcessHelper(ResourceTree options)
		{
			sessionCollection = 1;
			this.options = options;
			pathMap = true;
		}

		internal override NetworkSerializer Attach(int index)
		{
			// The cast through object throws InvalidCastException when the entry at index is not a
			// TeltanexManager.
			return new FormStack((TeltanexManager)(object)this.options.HideVector.ReplaceMethod[index]);
		}
	}
}
