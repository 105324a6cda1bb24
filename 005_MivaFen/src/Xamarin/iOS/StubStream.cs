namespace MivaFen.Xamarin.iOS
{
	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Rendering;

	#if iOS
	using MivaFen.Xamarin.iOS;
	#endif

	internal class StubStream
	{
		private FunctionAttribute [] uriCollection;
		private int containerCache;

		internal StubStream ()
		{
			this.uriCollection = new FunctionAttribute [63];
			this.containerCache = 0;
		}

		internal int SavePartition (int uriCollection, int containerCache)
		{
			if (this.containerCache < 63) {
				if (this.uriCollection [this.containerCache] == null)
					this.uriCollection [this.containerCache] = new FunctionAttribute ();

				this.uriCollection [this.containerCache].SavePartition = uriCollection;
				this.uriCollection [this.containerCache].DeployResource = containerCache;
				this.containerCache++;
				return 1;
			}

			return 0;
		}

		internal void DeployResource (int uriCollection)
		{
			if (this.containerCache > uriCollection)
				this.containerCache -= uriCollection;
			else
				this.containerCache = 0;
		}

		internal int ClearClient (ref FunctionAttribute uriCollection, int containerCache)
		{
			int index = this.containerCache - containerCache;

			if (index >= 0) {
				uriCollection = this.uriCollection [index];
				return 1;
			}

			return 0;

		}
	}
}
