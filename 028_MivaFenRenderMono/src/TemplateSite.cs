/*
 * Adapts a BitmapSet to the Selection base class. TemplateSite forwards encoding tables, the name
 * array, and index and name lookups to one BitmapSet, and builds glyph outlines through a
 * SymbolProvider that wraps it. ListFile creates and loads that set, so it must run before any
 * forwarding member is used. ActionSettings is a plain holder for two longs and a long array.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Mono
{
    internal class TemplateSite : MivaFen.Rendering.Core.Fonts.Selection
    {
        public TemplateSite()
        {
        }

        #region Properties

        internal override OtfEncodingRecordTable[] DisconnectBitmap
        {
            get { return previousAddress.DisconnectBitmap; }
        }

        #endregion

        private MivaFen.Rendering.Core.Fonts.BitmapSet previousAddress;
        internal override string[] IncreasePane
        {
            get { return previousAddress.IncreasePane; }
            set { previousAddress.IncreasePane = value; }
        }

        #region Methods

        /// <summary>
        /// A name equal to one string from BitmapSerializer.ProcessBookmark is swapped for another
        /// before loading. After loading, the name array is replaced with a fresh array of 256 null
        /// entries, and two values are copied into inherited fields.
        /// </summary>
        internal  void ListFile(string wrapper)
        {
            previousAddress = new BitmapSet();
            if (wrapper == BitmapSerializer.ProcessBookmark(42998)) 
                previousAddress.ListFile(BitmapSerializer.ProcessBookmark(43029));
            else
                previousAddress.ListFile(wrapper);

			previousAddress.IncreasePane = new string[256];
			currentContainer = previousAddress.ProcessSymbol;
			dataLength = previousAddress.LoadMenu;
        }

        internal MenuItemList EditBookmark()
        {
            return null;
        }

        #region IGlyphSelector Members

		internal override int BuildPage(int wrapper)
		{
			return previousAddress.BuildPage(wrapper);
		}

        internal ReferenceStream SearchContext
        {
            get { return ReferenceStream.pathEnabled; }
        }

		/// <summary>
		/// Builds a new SymbolProvider on every call and passes it only the glyph index and the
		/// target path.
		/// </summary>
		protected override GlyphDefinition CheckToolbox(int wrapper, double pathEnabled, ExtensibleGraphicPath sessionSet)
		{
            SymbolProvider cemetery = new SymbolProvider(previousAddress);
			return cemetery.ProcessBookmark(wrapper, sessionSet);
		}

		internal override int OpenActivator(string wrapper)
		{
			return previousAddress.OpenActivator(wrapper);
		}

		#endregion

        #endregion
    }

    internal class ActionSettings
    {
        public ActionSettings()
        {

        }

        #region Properties

        private long wrapper;

        internal long PublishTeltanex
        {
            get { return wrapper; }
            set { wrapper = value; }
        }

        private long pathEnabled;
        internal long DisposeSelection
        {
            get { return pathEnabled; }
            set { pathEnabled = value; }
        }

        private long[] sessionSet;
        internal long[] PublishBitmap
        {
            get { return sessionSet; }
            set { sessionSet = value; }
        }

        #endregion
    }
}
