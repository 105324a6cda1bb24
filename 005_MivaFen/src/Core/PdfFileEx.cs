/*
 * Extends PdfFile with form handling: it loads the AcroForm fields lazily into a cached PdfForm,
 * sets field values and fill options, finds a widget's page and its rotated position, and flattens
 * widget annotations into page content. LoadForm runs first in every field method and gives
 * top-level field dictionaries a Parent link to the AcroForm dictionary. Save calls
 * ResetFieldParents to clear the Parent entry of every field listed in Fields, then writes the
 * document with a fresh random ID. FlattenFormFields draws widgets into a marked content stream on
 * each page, removes them from the annotations, empties the cached form and drops the AcroForm
 * entry from the catalog.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Core.Security;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core
{
	public class PdfFileEx : PdfFile
	{
	
		/// <summary>
		/// Cached form built by LoadForm. It is null until the first field method runs and is not
		/// rebuilt afterwards, even after FlattenFormFields empties it.
		/// </summary>
		private PdfForm form;
		
		public PdfFileEx(string fileName, string password = null)
		{
			// The file is read only during LoadFile; the stream is closed as soon as that call
			// returns.
			using (FileStream pdfFileStream = File.OpenRead(fileName))
				this.LoadFile(pdfFileStream, password, null);
		}

		public PdfFileEx(Stream stream, string password = null) : base(stream, password)
		{
		}

		/// <summary>
		/// Works page by page. A page with no Widget annotations keeps its content streams
		/// unchanged, but the AcroForm entry is cleared regardless.
		/// </summary>
		public void FlattenFormFields()
		{
			bool needNewContents = true;

			int pagesNumber = PageCount;
			for (int n = 0; n < pagesNumber; n++)
			{
				PdfCosStream customStream = null;
				// Reset for each page; it stays true only if none of this page's content streams
				// carries the Forms marker.
				needNewContents = true;

				PdfCosDictionary pageDictionary = this.DocumentCatalog.GetPageDictionary(n);

				var contentsArray = pageDictionary[PdfNames.Contents] as PdfCosArray;
				// A single Contents value is wrapped in a temporary one-element array so the code
				// below can treat both shapes alike. The array is written back only at the end,
				// and only if it has grown past one entry.
				if (contentsArray == null)
				{
					contentsArray = new PdfCosArray();
					contentsArray.Add(pageDictionary[PdfNames.Contents]);
				}

				for (int i = 0; i < contentsArray.Length; i++)
				{
					var stream = contentsArray[i] as PdfCosStream;
					// A stream whose Forms key equals FormsMarker was added by an earlier flatten
					// run, so widgets are drawn into it again rather than into a new stream. If
					// several streams match, the last one wins.
					if (stream != null && stream.GetKeyValueAsString(PdfCustomNames.Forms, "") == PdfCustomNames.FormsMarker.Value)
					{
						customStream = stream;
						needNewContents = false;
					}
				}

				if (customStream == null)
				{
					// New marked stream. It joins the page contents only if a widget is actually
					// flattened into it.
					customStream = new PdfCosStream();
					customStream[PdfCustomNames.Forms] = PdfCustomNames.FormsMarker;
					customStream.InternalStream = new PdfBlockStream();
				}

				bool annotationsProcessed = false;

				var annotationsArray = pageDictionary[PdfNames.Annots] as PdfCosArray;
				if (annotationsArray != null)
				{
					if (annotationsArray.Length > 0)
					{
						int i = 0;
						// The index advances only when nothing is removed, because Remove shifts
						// later entries down. Example: Annots [Link, Widget, Widget] visits Link
						// at 0, then removes both widgets at index 1, leaving [Link].
						while (i < annotationsArray.Length)
						{
							var annotationDictionary = annotationsArray[i] as PdfCosDictionary;
							if (annotationDictionary != null)
							{
								if (annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == "Widget")
								{
									// Draws the widget's appearance into the marked stream's data;
									// the widget dictionary is then dropped from Annots.
									PdfFormHelper.FlattenWidget(null, annotationDictionary, customStream.InternalStream, true, true);
									annotationsProcessed = true;
									annotationsArray.Remove(annotationDictionary);
								}
								else
								{
									i++;
								}
							}
							else
							{
								i++;
							}
						}
					}
				}

				if (form != null)
				{
					// Empties the cached form so later field lookups find nothing, removing the
					// first entry until none remain.
					while (form.Fields.Count > 0)
					{
						form.Fields.RemoveInternal(form.Fields[0]);
					}
				}

				// Runs on every page iteration, so the catalog loses its AcroForm entry even when
				// no page has widgets.
				this.DocumentCatalog.Dictionary[PdfNames.AcroForm] = null;
				// New content is appended only for a freshly created marked stream, because an
				// existing marked stream is already in the array. The page's existing streams are
				// bracketed by q and Q so any graphics state they change is restored before the
				// flattened widgets draw. Example: Contents S plus one widget becomes [q, S, Q,
				// marked].
				if (annotationsProcessed && needNewContents)
				{
					var startstream = new PdfCosStream();
					startstream.InternalStream = new PdfBlockStream();
					StreamHelper.WriteString(startstream.InternalStream, "q\n");
					contentsArray.Insert(0, startstream);

					var endstream = new PdfCosStream();
					endstream.InternalStream = new PdfBlockStream();
					StreamHelper.WriteString(endstream.InternalStream, "Q\n");
					contentsArray.Add(endstream);

					contentsArray.Add(customStream);
					// The marked stream is Flate-encoded and labeled FlateDecode only when first
					// added; these two lines must stay together so the Filter entry matches the
					// data.
					customStream.InternalStream = Filter.EncodeStream(customStream.InternalStream);
					customStream[PdfNames.Filter] = PdfNames.FlateDecode;
				}

				// A length of 1 means the temporary wrapper never grew, so the original Contents
				// value is left as it was.
				if (contentsArray.Length > 1)
				{
					pageDictionary[PdfNames.Contents] = contentsArray;
				}
			}
		}

		public void SetFormFillOptions(PdfFormFillOptions options)
		{
			LoadForm();
			this.form.FormFillOptions = options;
		}

		/// <summary>
		/// An unknown field name is ignored without error.
		/// </summary>
		public void SetFieldValue(string fieldName, object value)
		{
			LoadForm();

			var field = this.form.Fields[fieldName];
			if (field != null)
			{
				field.Value = value;
			}
		}

        /// <summary>
        /// Returns the widget rectangle mapped through the page's inherited MediaBox and Rotate. It
        /// returns null when the field, the widget's P entry, its rectangle or the MediaBox is
        /// missing. An out-of-range widgetIndex throws only when the field exists.
        /// </summary>
        public PdfVisualRectangle GetPositionForFieldWidget(string fieldName, int widgetIndex)
        {
            PdfVisualRectangle exactPosition = null;
            LoadForm();

            var field = this.form.Fields[fieldName];

            if (field != null)
            {
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new System.ArgumentOutOfRangeException("widgetIndex");
                }

                var rectangle = field.Widgets[widgetIndex].StandardRectangle;
                var dictionary = field.Widgets[widgetIndex].InternalDictionary[PdfNames.P] as PdfCosDictionary;
                if (dictionary != null && rectangle != null)
                {
                    int rotation = 0;
                    var rootArray = PdfPageHelper.FindMediaBox(dictionary);
                    var nodeRotation = PdfPageHelper.FindInheritableAttribute(dictionary, PdfNames.Rotate) as PdfCosNumber;
                    if (nodeRotation != null)
                    {
                        // Rotate is reduced to the range 0 to 359. Example: -90 % 360 is -90, and
                        // adding 360 gives 270.
                        rotation = (int)nodeRotation.Value;
                        rotation %= 360;
                        if (rotation < 0)
                            rotation += 360;
                    }

                    if (rootArray != null)
                    {
                        var virtualMediaBox = new PdfStandardRectangle(rootArray);

                        var source = rectangle.LL;
                        var target = rectangle.UR;

                        // The converted coordinates are read back from the same point objects
                        // afterwards.
                        PdfPageHelper.BuildPdfPoint(source, virtualMediaBox.LLX, virtualMediaBox.LLY, virtualMediaBox.URX, virtualMediaBox.URY, rotation);
                        PdfPageHelper.BuildPdfPoint(target, virtualMediaBox.LLX, virtualMediaBox.LLY, virtualMediaBox.URX, virtualMediaBox.URY, rotation);

                        // Rotation can swap which corner lies lowest and leftmost, so the result
                        // is rebuilt from the minimum coordinates and the absolute differences.
                        // Example: corners mapped to (100, 700) and (50, 650) give origin (50,
                        // 650), width 50 and height 50.
                        double leftBottomX = System.Math.Min(source.X, target.X);
                        double leftBottomY = System.Math.Min(source.Y, target.Y);
                        double width = System.Math.Abs(target.X - source.X);
                        double height = System.Math.Abs(target.Y - source.Y);

                        exactPosition = new PdfVisualRectangle(leftBottomX, leftBottomY, width, height);
                    }
                }
            }

            return exactPosition;
        }

        /// <summary>
        /// Zero-based page index of a widget, or -1 when the field or the widget's page link is not found.
        /// </summary>
        public int GetPageNumberForFieldWidget(string fieldName, int widgetIndex)
        {
            int pageNumber = -1;

            LoadForm();

            var field = this.form.Fields[fieldName];

            if (field != null)
            {
                // As in GetPositionForFieldWidget, a bad widgetIndex throws only for an existing
                // field; an unknown field just returns -1.
                if (widgetIndex < 0 || widgetIndex >= field.Widgets.Count)
                {
                    throw new System.ArgumentOutOfRangeException("widgetIndex");
                }

                // The page is looked up by the object number the P dictionary had when it was
                // loaded.
                var containerDictionary = field.Widgets[widgetIndex].CosDictionary[PdfNames.P] as PdfCosDictionaryContainer;
                if (containerDictionary != null)
                    pageNumber = this.DocumentCatalog.GetPageIndex(containerDictionary.OriginalObjectNumber);
            }

            return pageNumber;
        }

        /// <summary>
        /// Gets the page graphics.
        /// </summary>
        /// <param name="pageNumber">The zero-based index of the page.</param>
        /// <param name="pageGraphicsPosition">The page graphics position.</param>
        /// <returns>A reference to the <see cref="PdfPageGraphics"/> object, representing graphics of the page.</returns>
        public PdfPageGraphics GetPageGraphics(int pageNumber, PdfPageGraphicsPosition pageGraphicsPosition)
        {
            if (pageNumber < 0 || pageNumber >= DocumentCatalog.PageCount)
            {
                throw new System.ArgumentOutOfRangeException("pageNumber");
            }

            // GetPageDictionaries takes an index array, so the single requested page is element 0.
            // The dictionary is wrapped in a PdfPage whose graphics position is set before
            // Graphics is returned.
            var pageDictionary = DocumentCatalog.GetPageDictionaries(new int[] { pageNumber }, false, true)[0] as PdfCosDictionaryContainer;
            var page = new PdfPage(pageDictionary, 3, false, false);

            page.SetGraphicsPosition(pageGraphicsPosition);
            return page.Graphics;
        }

        public PdfCosDictionary GetPageCosDictionary(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= DocumentCatalog.PageCount)
            {
                throw new System.ArgumentOutOfRangeException("pageNumber");
            }

            // Same lookup as GetPageGraphics, but it returns the raw page dictionary.
            return DocumentCatalog.GetPageDictionaries(new int[] { pageNumber }, false, true)[0];
        }

        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // File.Create creates the file, or overwrites it if it already exists.
            using (FileStream fileStream = File.Create(fileName))
            {
                BufferedStream outputStream = new BufferedStream(fileStream, 8388608);
                this.Save(fileStream, securityHandler, enableObjectCompression);
                outputStream.Flush();
                fileStream.Flush();
            }
        }

        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // One generator supplies both the 16-byte document ID and the final integer passed to
            // WriteCosDocument.
            System.Random randomizer = CreateRandom();

            byte[] documentId = new byte[16];
            randomizer.NextBytes(documentId);

            // The handler receives the ID before Initialize, so it is set up with the same ID that
            // WriteCosDocument writes.
            if (securityHandler != null)
            {
                securityHandler.DocumentId = documentId;
                securityHandler.Initialize();
            }

            ResetFieldParents();

            // The same array is passed for both ID arguments.
            WriteCosDocument(output, documentId, documentId, securityHandler, enableObjectCompression, randomizer.Next());
        }

		/// <summary>
		/// Builds the form only once. With no AcroForm or no Fields array the form stays empty but
		/// is still cached, so later calls do not retry.
		/// </summary>
		private void LoadForm()
		{
			if (this.form == null)
			{
				this.form = new PdfForm(null, new PdfCosDictionary());

				var acroFormDictionary = this.DocumentCatalog.Dictionary[PdfNames.AcroForm] as PdfCosDictionary;
				if (acroFormDictionary != null)
				{
					var fieldsArray = acroFormDictionary[PdfNames.Fields] as PdfCosArray;
					for (int i = 0; fieldsArray != null && i < fieldsArray.Length; i++)
					{
						var fieldDictionary = fieldsArray[i] as PdfCosDictionary;

						// Only top-level fields that have no Parent get the AcroForm dictionary as
						// Parent, and IsModified is reset right after, as ResetFieldParents also
						// does.
						if (fieldDictionary != null && fieldDictionary[PdfNames.Parent] == null)
						{
							fieldDictionary[PdfNames.Parent] = acroFormDictionary;
							fieldDictionary.IsModified = false;
						}
					}
					
					if(fieldsArray != null)
						PdfFormHelper.LoadFields(fieldsArray, this.form.Fields, false);
				}
			}
		}

		/// <summary>
		/// Sets Parent to null on every dictionary in the AcroForm Fields array, whether or not
		/// LoadForm added it, and sets IsModified to false.
		/// </summary>
		private void ResetFieldParents()
		{
			var acroFormDictionary = this.DocumentCatalog.Dictionary[PdfNames.AcroForm] as PdfCosDictionary;
			if (acroFormDictionary != null)
			{
				var fieldsArray = acroFormDictionary[PdfNames.Fields] as PdfCosArray;
				for (int i = 0; i < fieldsArray.Length; i++)
				{
					var fieldDictionary = fieldsArray[i] as PdfCosDictionary;
					if (fieldDictionary != null)
					{
						fieldDictionary[PdfNames.Parent] = null;
						fieldDictionary.IsModified = false;
					}
				}
			}
		}
	}
}
