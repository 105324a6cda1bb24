/*
 * Holds shared data for content-stream handlers: a current dictionary, two caches keyed by COS
 * dictionary, an encoding collection and a text extraction context. ResolveMemory empties both
 * caches and clears the dictionary. It keeps the encodings and the extraction context, so these
 * survive a reset.
 */
namespace MivaFen.Wpf
{
	using System.Collections.Generic;
	using MivaFen.Content;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;

	internal class StreamStack
	{
		private PdfCosDictionary parseResult;
		private Dictionary<PdfCosDictionary, PackageSite> siteCache;
		private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetricsCache;
		private PdfEncodingCollection encodings;
		private PdfTextExtractionContext extractionContext;

		internal StreamStack (PdfCosDictionary urlList)
		{
			this.parseResult = urlList;
			this.siteCache = new Dictionary<PdfCosDictionary, PackageSite> ();
			this.fontMetricsCache = new Dictionary<PdfCosDictionary, PdfFontMetrics> ();
			// The encoding collection is not created here and stays null until JoinConfig is set.
			this.extractionContext = new PdfTextExtractionContext ();
		}

		internal PdfCosDictionary PrintDeployment {
			get {
				return this.parseResult;
			}
			set {
				this.parseResult = value;
			}
		}

		internal Dictionary<PdfCosDictionary, PackageSite> ToggleSelection {
			get {
				return this.siteCache;
			}
		}

		internal Dictionary<PdfCosDictionary, PdfFontMetrics> BatchBuildServer {
			get {
				return this.fontMetricsCache;
			}
		}

		internal PdfEncodingCollection JoinConfig {
			get {
				return this.encodings;
			}
			set {
				this.encodings = value;
			}
		}

		internal PdfTextExtractionContext ProcessNetwork {
			get {
				return this.extractionContext;
			}
			set {
				this.extractionContext = value;
			}
		}

		internal void ResolveMemory ()
		{
			this.siteCache.Clear ();
			this.fontMetricsCache.Clear ();
			// After this, PrintDeployment returns null, so PluginTable's colour-space branches
			// receive a null dictionary until it is set again.
			this.parseResult = null;
		}
	}
}
