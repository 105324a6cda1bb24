/*
 * Holds the resource dictionary that MenuManager reads for color space lookups, together with
 * per-dictionary font and metrics caches, an encoding collection and a text extraction context.
 * The caches are keyed by dictionary instance, and ConnectPartition resets them.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Wpf
{
	internal class AddinSet
	{
		private PdfCosDictionary resources;
		private Dictionary<PdfCosDictionary, NetworkCollection> fonts;
		private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
		/// <summary>
		/// The constructor does not create this collection, so DetachDomain returns null until a
		/// value is assigned.
		/// </summary>
		private PdfEncodingCollection encodings;
		private PdfTextExtractionContext textExtractionContext;

		internal AddinSet(PdfCosDictionary resourcesDictionary)
		{
			resources = resourcesDictionary;
			fonts = new Dictionary<PdfCosDictionary, NetworkCollection>();
			fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
			textExtractionContext = new PdfTextExtractionContext();      
		}

		internal PdfCosDictionary PublishFunction { get { return resources; } set { resources = value; } }
		internal Dictionary<PdfCosDictionary, NetworkCollection> OpenStore { get { return fonts; } }
		internal Dictionary<PdfCosDictionary, PdfFontMetrics> CheckClient { get { return fontMetrics; } }
		internal PdfEncodingCollection DetachDomain { get { return encodings; } set { encodings = value; } }
		internal PdfTextExtractionContext IncreaseDomain { get { return textExtractionContext; } set { textExtractionContext = value; } }

		/// <summary>
		/// Empties both caches and drops the resource dictionary, so PublishFunction returns null
		/// until reassigned. Encodings and the text extraction context are kept.
		/// </summary>
		internal void ConnectPartition()
		{
			fonts.Clear();
			fontMetrics.Clear();
			resources = null;
		}
	}
}
