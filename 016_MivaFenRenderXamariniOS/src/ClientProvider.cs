namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Provides reusable LineConverter objects, to avoid allocating new ones
	/// each time they are needed and discarded.
	/// </summary>
	internal class ClientProvider
	{

		private LineConverter _mixer;

		private LineConverter cache;

		/// <summary>
		/// Create and initialize the provider.
		/// </summary>
		internal ClientProvider()
		{
			this.CloneClient();
		}

		/// <summary>
		/// Gets the next available or creates a new LineConverter object.
		/// </summary>
		internal LineConverter ReduceDialog(double x, 
							                    double y, 
							                    int element)
		{
			// A node is created only when the chain runs out; otherwise an existing node is
			// overwritten.
			LineConverter t = this.cache.parentData;
			if (t == null)
			{
				t = new LineConverter(x, y, element);
				this.cache.parentData = t;
			}
			else
			{
				t.lastUserData = x;
				t.namesCount = y;
				t.propStoreHeader = element;
			}

			this.cache = this.cache.parentData;

			return t;
		}

		/// <summary>
		/// Reset the provider to start again
		/// </summary>
		internal void InsertBookmark()
		{
			// Records handed out earlier are reused and will be overwritten by later calls.
			this.cache = this._mixer;
		}

		internal void CloneClient()
		{
			// The head node is a sentinel and is never returned itself.
			this._mixer = this.cache = new LineConverter(0, 0, 0);
		}
	}
}
