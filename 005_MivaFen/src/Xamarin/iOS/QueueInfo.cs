namespace MivaFen.Xamarin.iOS
{
	using System;

	using MivaFen;
	using MivaFen.Rendering;
	using MivaFen.Core;
	using MivaFen.Core.Primitives;
	using MivaFen.Descriptors;
	using MivaFen.Graphics;

	#if iOS
	using UIKit;
	using Mivoza.ImageProcessing;
	using MivaFen.Xamarin.iOS;
	using Double = System.Double;
	#endif

	internal class QueueInfo
	{
		private int uriCollection;
		private ImageSet containerCache;
		private bool filterInitialized;

		public QueueInfo ()
		{
		}

		internal int DeployResource {
			get {
				return this.uriCollection;
			}

			set {
				this.uriCollection = value;
			}
		}

		internal ImageSet ClearClient {
			get {
				return this.containerCache;
			}

			set {
				this.containerCache = value;
			}
		}

		internal bool QuoteTemplate {
			get {
				return this.filterInitialized;
			}

			set {
				this.filterInitialized = value;
			}
		}
	}
}
