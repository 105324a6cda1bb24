using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents a Bates number.
	/// </summary>
	public class PdfBatesNumber
	{
		#region constructors
		/// <summary>
		/// Initialize a new instance of the PdfBatesNumber class.
		/// </summary>
		internal PdfBatesNumber()
		{
		}
		#endregion //constructors

		#region methods
		/// <summary>
		/// Write Bates number to document.
		/// </summary>
		/// <param name="document">Document of which to write Bates number.</param>
		/// <param name="batesNumberProvider">Bates number provider.</param>
		/// <param name="appearance">Bates number appearance.</param>
		/// <exception cref="System.ArgumentNullException"><i>page</i>, <i>provider</i> or <i>appearance</i> is <b>null</b>.</exception>
		public static void WriteBatesNumber(PdfFixedDocument document, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			// Only the document is checked here; a null provider or appearance is rejected by the
			// page overload on the first page, so an empty document never checks them.
			if (document == null)
				throw new ArgumentNullException(PdfMessages.InvalidArgument_Page);

			// Pages.Count is read on every pass, so each page present when the loop runs gets its
			// own number from its index.
			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfPage page = document.Pages[i];
				WriteBatesNumber(page, batesNumberProvider, batesNumberAppearance);
			}
		}

		/// <summary>
		/// Write Bates number to page.
		/// </summary>
		/// <param name="page">Page to which to write Bates number.</param>
		/// <param name="batesNumberProvider">Bates number provider.</param>
		/// <param name="appearance">Bates number appearance.</param>
		/// <exception cref="System.ArgumentNullException"><i>page</i>, <i>provider</i> or <i>appearance</i> is <b>null</b>.</exception>
		public static void WriteBatesNumber(PdfPage page, PdfBatesNumberProvider batesNumberProvider, PdfBatesNumberAppearance batesNumberAppearance)
		{
			if (page == null)
				throw new ArgumentNullException(PdfMessages.InvalidArgument_Page);

			if (batesNumberProvider == null)
				throw new ArgumentNullException(PdfMessages.InvalidArgument_BatesNumberProvider);

			if (batesNumberAppearance == null)
				throw new ArgumentNullException(PdfMessages.InvalidArgument_BatesNumberAppearance);

			PdfCosDictionary batesProps = new PdfCosDictionary();
			batesProps[PdfNames.Type] = PdfNames.Pagination;
			batesProps[PdfNames.Subtype] = PdfNames.BatesN;

			//store Bates number pattern
			string pattern = batesNumberProvider.GetPattern();

			//get page index
			int pageIndex = -1;
			// A page with no document keeps index -1, so its number is start - 1 (start 1 gives 0,
			// padded to "000000").
			if (page.Document != null)
				pageIndex = page.Document.Pages.IndexOf(page);

			//get Bates number for current page
			string batesNumber = batesNumberProvider.GetBatesNumber(pageIndex);

			//set string options of Bates number
			PdfStringAppearanceOptions stringOptions = new PdfStringAppearanceOptions(batesNumberAppearance.Font, null, batesNumberAppearance.Brush);

			//set layout options of Bates number
			PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.X = batesNumberAppearance.Location.X;
			layoutOptions.Y = batesNumberAppearance.Location.Y;
			layoutOptions.HorizontalAlign = batesNumberAppearance.HorizontalAlign;
			layoutOptions.VerticalAlign = batesNumberAppearance.VerticalAlign;

			//draw Bates number
			batesProps[PdfNames.Contents] = new PdfCosString(batesNumber);
			// The number is wrapped in marked content whose property list has Contents holding the
			// text; the reader and remover find stamps by this property list, not by the drawn
			// glyphs.
			page.Graphics.BeginMarkedContent(PdfNames.Bates, batesProps);
			page.Graphics.DrawString(batesNumber, stringOptions, layoutOptions);
			page.Graphics.EndMarkedContent();

			//set page bates number identifier
			PdfCosDictionary pieceInfo = page.CosDictionary[PdfNames.PieceInfo] as PdfCosDictionary;
			// An existing PieceInfo dictionary is kept so other entries survive; only the
			// ADBE_BatesN entry is replaced.
			if (pieceInfo == null)
			{
				pieceInfo = new PdfCosDictionary();
				page.CosDictionary[PdfNames.PieceInfo] = pieceInfo;
			}
			// The pattern recorded here holds the provider settings, not the number drawn on this
			// page.
			PdfCosDictionary bates = new PdfCosDictionary();
			pieceInfo[PdfNames.ADBE_BatesN] = bates;
			bates[PdfNames.LastModified] = new PdfCosString(ConditionTable.UpdateOptions(DateTime.Now));
			bates[PdfNames.Subtype] = new PdfCosName("Pagination");
			bates[PdfNames.Pattern] = new PdfCosString(pattern);
		}

		/// <summary>
		/// Read Bates number from page.
		/// </summary>
		/// <param name="page">Page to read Bates number from.</param>
		public static string ReadBatesNumber(PdfPage page)
		{
			//get bates number
			string batesNumber = "";

			//get page content stream container
			PdfCosArray dict = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// Only a Contents array is read; when Contents is not an array the result is an empty
			// string.
			if (dict != null)
			{
				//create content parser and target
				PdfBatesNumberContentParser md = new PdfBatesNumberContentParser(page, null);
				// The parser resolves named resources such as form XObjects through this context.
				md.Context = page.ContentStreamContainer;

				//read content stream of page
				for (int i = 0; i < dict.Length; i++)
				{
					PdfCosStream stream = dict[i] as PdfCosStream;
					if (stream != null)
					{
						// Each stream is parsed separately with a fresh ancestor set, and numbers
						// from all streams build up in one list.
						md.ParseContent(stream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				//handle potential missing graphics state diectionaries 
				md.HandleEndParsing();

				//get bates number
				if (md.BatesNumbers.Count > 0)
				{
					//get bates number from page
					batesNumber = md.BatesNumbers[md.BatesNumbers.Count - 1];
				}
			}

			// Returns the last number found in content order, or an empty string when the page has
			// none.
			return batesNumber;
		}

		/// <summary>
		/// Remove Bates number from page.
		/// </summary>
		/// <param name="page">Page from which to remove Bates number.</param>
		public static void RemoveBatesNumber(PdfPage page)
		{
			// Content is cleaned before the PieceInfo entries are cleared; each step works alone.
			RemoveBatesNumberContent(page);
			RemoveBatesNumberPieceInfo(page.CosDictionary);
		}

		/// <summary>
		/// Rewrites the page content without Bates marked content. Runs of streams where
		/// FormatPlugin is false are joined in newContent and parsed together at the next stream
		/// where it is true, so marked content that spans those streams is cut out as a whole.
		/// </summary>
		static void RemoveBatesNumberContent(PdfPage page)
		{
			PdfCosArray dict = page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			if (dict != null)
			{
				//create content parser and target
				PdfBatesNumberContentParser md = new PdfBatesNumberContentParser(page, null);
				md.Context = page.ContentStreamContainer;
				md.RebuildContent = true;
				PdfBlockStream newContent = new PdfBlockStream();

				//process content stream of page
				int i = 0;
				// indexItem is where the first stream of the current run sat, and count is how
				// many streams the run has, so the run can be swapped for one stream.
				int indexItem = -1;
				int count = 0;
				HashSet<PdfCosDictionary> ancestors = new HashSet<PdfCosDictionary>();
				// The do-while reads dict[0] before any length check, so an empty Contents array
				// is not guarded here.
				do
				{
					PdfCosStream stream = dict[i] as PdfCosStream;
					if (stream != null)
					{
						if (!(stream.FormatPlugin))
						{
							if (indexItem == -1)
								indexItem = i;

							stream.DecodedStream.WriteTo(newContent);
							count++;
						}
						else if (newContent.Position > 0)
						{
							//parse previous content
							newContent.Position = 0;
							md.OutputStream = new PdfBlockStream();
							md.ParseContent(newContent, true, true, ancestors);
							md.OutputStream.Position = 0;

							//replace content
							stream = new PdfCosStream();
							stream[PdfNames.Filter] = PdfNames.FlateDecode;
							stream.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(md.OutputStream);
							while(count > 0)
							{
								// Removing at the same index over and over drops the run, since
								// later items move down each time.
								dict.RemoveAt(indexItem);
								count--;
							}
							// After the run is swapped for one stream, the array is shorter, so i
							// goes back and the stream that ended the run is processed next.
							dict.Insert(indexItem, stream);
							i = indexItem;
							indexItem = -1;
							newContent.SetLength(0);
						}
						else
						{
							//parse content
							md.OutputStream = new PdfBlockStream();
							// A stream that stands alone is parsed in place, and the ancestor set
							// is shared across the whole page.
							md.ParseContent(stream.DecodedStream, true, true, ancestors);
							md.OutputStream.Position = 0;

							//replace content
							if (stream[PdfNames.Filter] != null)
							{
								// The stream is compressed again only when it had a filter before;
								// otherwise the plain output is stored.
								stream.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(md.OutputStream);
							}
							else
							{
								stream.InternalStream = md.OutputStream;
							}
						}
					}

					i++;
				} while (i < dict.Length);

				if (newContent.Position > 0)
				{
					//parse remaining content
					newContent.Position = 0;
					md.OutputStream = new PdfBlockStream();
					md.ParseContent(newContent, true, true, ancestors);
					md.OutputStream.Position = 0;

					//replace content
					PdfCosStream runStream = new PdfCosStream();
					runStream[PdfNames.Filter] = PdfNames.FlateDecode;
					runStream.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(md.OutputStream);
					while(count > 0)
					{
						dict.RemoveAt(indexItem);
						count--;
					}
					dict.Insert(indexItem, runStream);
				}
			}
		}

		/// <summary>
		/// Clears pagination PieceInfo entries from this dictionary, then recurses into its form
		/// XObjects, since stamps may also be noted there.
		/// </summary>
		static void RemoveBatesNumberPieceInfo(PdfCosDictionary dictionary)
		{
			RemoveBatesNumberPieceInfo(dictionary, new HashSet<PdfCosDictionary>());
		}

		private static void RemoveBatesNumberPieceInfo(PdfCosDictionary dictionary, HashSet<PdfCosDictionary> visited)
		{
			if (!visited.Add(dictionary))
				return;

			PdfCosDictionary pieceInfo = dictionary[PdfNames.PieceInfo] as PdfCosDictionary;
			if (pieceInfo != null)
			{
				foreach(string propName in pieceInfo.Keys)
				{
					PdfCosDictionary piece = pieceInfo[propName] as PdfCosDictionary;
					if (piece != null)
					{
						// The entry is set to null, not removed, which avoids changing Keys while
						// it is being looped over.
						if (piece.ReplaceContext(PdfNames.Subtype, "") == PdfNames.Paginagion)
							pieceInfo[propName] = null;
					}
				}
			}

			PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xobjects != null)
				{
					foreach(string xObjectName in xobjects.Keys)
					{
						PdfCosDictionary xobject = xobjects[xObjectName] as PdfCosDictionary;
						if (xobject != null)
						{
							if (xobject.ReplaceContext(PdfNames.Subtype, "") == PdfNames.Form)
							{
								// Visited dictionaries are tracked, so form XObjects that point back
								// to each other are handled once.
								RemoveBatesNumberPieceInfo(xobject, visited);
							}
						}
					}
				}
			}
		}
		#endregion //methods
    }

    /// <summary>
    /// Represents the Bates number appearance.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        private PdfFont font;
        private PdfBrush brush;
        private PdfPoint location;
        private PdfStringHorizontalAlign horizontalAlign;
        private PdfStringVerticalAlign verticalAlign;

        /// <summary>
        /// Defaults are 8 pt Helvetica, a brush from the default RGB color, and the origin point.
        /// </summary>
        public PdfBatesNumberAppearance()
        {
            this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
			this.brush = new PdfBrush(new PdfRgbColor());
            this.location = new PdfPoint(0, 0);
        }

		/// <summary>
		/// Font of Bates number.
		/// </summary>
		/// <exception cref="ArgumentNullException"><i>value</i> is <b>null</b>.</exception> 
		public PdfFont Font
		{
			get
			{
				return this.font;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(PdfMessages.InvalidArgument_Font);

				this.font = value;
			}
		}

		/// <summary>
		/// Brush of Bates number.
		/// </summary>
		/// <exception cref="ArgumentNullException"><i>value</i> is <b>null</b>.</exception> 
		public PdfBrush Brush
		{
			get
			{
				return this.brush;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(PdfMessages.InvalidArgument_Brush);

				this.brush = value;
			}
		}

		/// <summary>
		/// Location of Bates number (PDF units).
		/// </summary>
		/// <exception cref="ArgumentNullException"><i>value</i> is <b>null</b>.</exception> 
		public PdfPoint Location
		{
			get
			{
				return this.location;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException(PdfMessages.InvalidArgument_Point);

				this.location = value;
			}
		}

		/// <summary>
		/// Horizontal alignment of Bates number.
		/// </summary>
		public PdfStringHorizontalAlign HorizontalAlign
		{
			get
			{
				return this.horizontalAlign;
			}
			set
			{
				this.horizontalAlign = value;
			}
		}

		/// <summary>
		/// Vertical alignment of Bates number.
		/// </summary>
		public PdfStringVerticalAlign VerticalAlign
		{
			get
			{
				return this.verticalAlign;
			}
			set
			{
				this.verticalAlign = value;
			}
		}
    }
}
