/*
 * Holds the state shared while parsing a content stream: the resource dictionary, caches of font
 * objects and font metrics keyed by their font dictionaries, an encoding collection and a text
 * extraction context. ImageType reads the resources through ClearMenu when it resolves color space
 * names.
 */
using System.Collections.Generic;

using MivaFen.Core.Encodings;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandInfo
	{
		private PdfCosDictionary resources;
		private Dictionary <PdfCosDictionary, WindowFactory> fonts;
		private Dictionary <PdfCosDictionary, PdfFontMetrics> fontMetrics;
		/// <summary>
		/// The constructor does not set this, so it stays null until DetachQueue is assigned.
		/// </summary>
		private PdfEncodingCollection encodings;
		private PdfTextExtractionContext extractionContext;

		internal CommandInfo(PdfCosDictionary resources)
		{
			this.resources = resources;
			this.fonts = new Dictionary <PdfCosDictionary, WindowFactory>();
			this.fontMetrics = new Dictionary <PdfCosDictionary, PdfFontMetrics>();
			this.extractionContext = new PdfTextExtractionContext();
		}

		internal PdfCosDictionary ClearMenu
		{
			get
			{
				return this.resources;
			}
			set
			{
				this.resources = value;
			}
		}

		internal Dictionary <PdfCosDictionary, WindowFactory> AddStub
		{
			get
			{
				return this.fonts;
			}
		}

		internal Dictionary <PdfCosDictionary, PdfFontMetrics> UncheckEmulator
		{
			get
			{
				return this.fontMetrics;
			}
		}

		internal PdfEncodingCollection DetachQueue
		{
			get
			{
				return this.encodings;
			}
			set
			{
				this.encodings = value;
			}
		}

		internal PdfTextExtractionContext ExtractFile
		{
			get
			{
				return this.extractionContext;
			}
			set
			{
				this.extractionContext = value;
			}
		}

		/// <summary>
		/// Empties both caches and drops the resources, but leaves the encodings and the extraction
		/// context as they are.
		/// </summary>
		internal void ReduceSymbol()
		{
			fonts.Clear();
			fontMetrics.Clear();
			resources = null;
		}
	}
}
