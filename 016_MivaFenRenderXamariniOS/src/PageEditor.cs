/*
 * Holds the state shared by the samplers derived from it: the source image, the coordinate mapper,
 * the opacity byte, the bytes per pixel and the half-pixel offsets used in fixed point. Subclasses
 * override RegisterToolbox to fill a run of packed ARGB values; here it does nothing.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	class PageEditor
	{
		protected const int urlInitialized = 256;

		protected const int keywordsHeader = 8;

		protected const int syncObjectID = 255;

		protected ActivatorInfo childId;
		protected PdfVisualImage nameToken;

		//2^7 = 128
		protected int parentPropStore;
		protected int currentTimer;

		protected double currentQuery;
		protected double uriDisposed;

		protected int uriHeader;

		protected byte containerEnabled;

		internal PageEditor (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte generatorList)
		{
			this.nameToken = previousMessage;
			this.childId = firstColor;
			this.containerEnabled = generatorList;

			// Subclasses add 0.5 to destination coordinates before mapping them, so sampling
			// happens at pixel centres.
			this.currentQuery = this.uriDisposed = 0.5;

			this.parentPropStore = this.currentTimer = 128;
		}

		internal ActivatorInfo FreeDeployment {
			get {
				return this.childId;
			}
			set {
				this.childId = value;
			}
		}

		internal PdfVisualImage ToggleView {
			get {
				return nameToken;
			}
		}

		internal virtual void FreeResource ()
		{
		}

		internal virtual void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
		}
	}
}
