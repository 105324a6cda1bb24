/*
 * Wraps a PartitionQueue reader around a PDF stream, serving both extraction of document parts and
 * the write paths used to save the document. Constructors and ReplaceMenuItem run the reader's
 * parsing steps, then copy its catalog, trailer Info dictionary and security handler into fields
 * that the instance methods share. Extraction methods fetch page dictionaries from the reader and
 * add defaults. They also rewrite page-object destinations in links, widget actions, named
 * destinations and outlines into page numbers found by the reader's EditActivator. Saving numbers
 * the object graph reachable from the catalog, writes the objects, then a classic cross-reference
 * table or a compressed cross-reference stream, then the trailer and startxref. The writer's
 * DisconnectPlugin array links these steps: its index is the object number, and its value is
 * either a file offset or a negative packed position inside an object stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

using MivaFen.Xamarin.Mac;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Security;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Actions;
using MivaFen.Forms;
namespace MivaFen.Core
{
	/// <summary>
	/// Class representing PDF file.
	/// </summary>
	public class PdfFile
	{
		/// <summary>
		/// Seeded by ReduceMenu on every constructor path; SortWindow draws the crypt number for
		/// its inner object-stream writer from it.
		/// </summary>
		private Random _gen;
		/// <summary>
		/// Set only by OpenStream: the revision offset reported by the reader, negated when the
		/// reader's FormatConfig is true. Its sign later chooses a cross-reference stream over a
		/// classic table in QuoteNode and EnablePartition, and Math.Abs of it becomes the trailer's
		/// Prev value.
		/// </summary>
		private long _trailerOffset;

		/// <summary>
		/// Document catalog; every save numbers and writes the object graph reachable from it.
		/// </summary>
		private ReferenceLoader _catalog;
		/// <summary>
		/// Written as the trailer's Info entry and numbered before the catalog graph on each save.
		/// </summary>
		private PdfCosDictionaryContainer _trailerDictionary;
		/// <summary>
		/// Rebuilt from the security handler's ListSelection whenever a save is given a handler; it
		/// is always written with BuilderLayout, never with the document's own encryption.
		/// </summary>
		private PdfCosDictionaryContainer _encryptDictionary;

		private PdfSecurityHandler _securityHandler;

		private PartitionQueue _reader;

		/// <summary>
		/// Cross-reference entries rebuilt after an incremental save; while null, CloseResource
		/// falls back to the reader's table.
		/// </summary>
		private PdfXrefEntry[] m_xreftable;
		/// <summary>
		/// Optional raw bytes that QuoteImage writes right after the file header.
		/// </summary>
		private byte[] m_indices;
		/// <summary>
		/// Optional raw bytes that RegisterCondition writes between two fixed strings after the
		/// trailer.
		/// </summary>
		private byte[] m_results;

		/// <summary>
		/// Initializes a new instance of the PdfFile class.
		/// </summary>
		/// <param name="stream">Stream that contains PDF file content.</param>
		public PdfFile(Stream stream) : this(stream, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfFile class.
		/// </summary>
		/// <param name="stream">Stream that contains PDF file content.</param>
		/// <param name="password">Document password.</param>
		public PdfFile(Stream stream, string password)
		{
			// Creates and runs _reader over the stream; the three assignments below read what it
			// produced, so they must follow it.
			CheckDatabase(stream, password);

			_catalog = _reader.LoadToolbox;
			_trailerDictionary = _reader.DisconnectSymbol;
			_securityHandler = _reader.DeleteXmlFile;

			_gen = ReduceMenu();
		}

		/// <summary>
		/// Initializes a new instance of the PdfFile class.
		/// </summary>
		internal PdfFile()
		{
			// A new document starts with an empty page tree whose Count is 0, placed directly in
			// the catalog rather than as a reference.
			PdfCosDictionaryContainer pageTree = new PdfCosDictionaryContainer();
			pageTree[PdfNames.Type] = PdfNames.Pages;
			pageTree[PdfNames.Count] = new PdfCosNumber(0);

			_catalog = new ReferenceLoader();
			_catalog[PdfNames.Type] = PdfNames.Catalog;
			// The version name comes from a fixed string; QuoteImage later drops its first
			// character to get the header version.
			_catalog[PdfNames.Version] = new PdfCosName(FileCollection.DetachQueue(1512));
			_catalog[PdfNames.Pages] = pageTree;

            _gen = ReduceMenu();
		}

		/// <summary>
		/// Initializes a new instance of the PdfFile class.
		/// </summary>
		/// <param name="stream">Stream that contains new PDF file content.</param>
		/// <param name="password">Document password.</param>
		/// <param name="version">Document features.</param>
		internal PdfFile(Stream stream, string password, PdfDocumentFeatures version)
		{
			// Delegates to ReplaceMenuItem, which validates the stream and picks the update path
			// or the full-load path by whether version is null.
			ReplaceMenuItem(stream, password, version);
		}

        /// <summary>
        /// Identifies file encryption algorithm.
        /// </summary>
        /// <param name="stream">Pdf file stream.</param>
        /// <param name="keySize">Encryption key size.</param>
        public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
        {
            // Stays None when the reader ends up with no security handler.
            PdfEncryptionAlgorithm encryptionAlgorithm = PdfEncryptionAlgorithm.None;
            keySize = 0;

            // The position is saved so the caller's stream is put back where it was, however far
            // the probe read.
            long streamPos = stream.Position;
            PartitionQueue reader = new PartitionQueue(stream);
            // Probes with no password; when TestToolbox fails, ClearOutline retries from the saved
            // start position.
            bool foundPdf = reader.TestToolbox(null, false);
            if (foundPdf == false)
            {
                foundPdf = reader.ClearOutline(streamPos);
            }

            if (foundPdf)
            {
                // Password type 0 with an empty password; the returned flag is discarded and only
                // the handler the reader exposes afterwards is inspected.
                bool added = reader.EnableMemory("", 0);
            }

            stream.Position = streamPos;

            if (reader.DeleteXmlFile != null)
            {
                // BuilderLayout counts as no encryption. RC4 and AES handlers also report their
                // KeySize through the out parameter, and any other handler type gives Unknown with
                // keySize left at 0.
                if (reader.DeleteXmlFile is BuilderLayout)
                {
                    encryptionAlgorithm = PdfEncryptionAlgorithm.None;
                }
                else if (reader.DeleteXmlFile is PdfRc4SecurityHandler)
                {
                    encryptionAlgorithm = PdfEncryptionAlgorithm.RC4;
                    keySize = (reader.DeleteXmlFile as PdfRc4SecurityHandler).KeySize;
                }
                else if (reader.DeleteXmlFile is PdfAesSecurityHandler)
                {
                    encryptionAlgorithm = PdfEncryptionAlgorithm.AES;
                    keySize = (reader.DeleteXmlFile as PdfAesSecurityHandler).KeySize;
                }
                else
                {
                    encryptionAlgorithm = PdfEncryptionAlgorithm.Unknown;
                }
            }

            return encryptionAlgorithm;
        }

        /// <summary>
        /// Determines if pdf file content is encrypted.
        /// </summary>
        /// <param name="stream">Pdf file stream.</param>
        public static bool IsPdfFileEncrypted(Stream stream)
        {
            int keySize = 0;
            // Unknown also counts as encrypted, since only None returns false.
            return GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None;
        }

        /// <summary>
        /// Determines if specified password is pdf file user password.
        /// </summary>
        /// <param name="stream">Pdf file stream.</param>
        /// <param name="password">File password.</param>
        public static bool IsPdfFileUserPassword(Stream stream, string password)
        {
            // Password type 1 selects the user-password check in CheckPasswordType.
            return CheckPasswordType(stream, password, 1);
        }

        /// <summary>
        /// Determines if specified password is pdf file owner password.
        /// </summary>
        /// <param name="stream">Pdf file stream.</param>
        /// <param name="password">File password.</param>
        public static bool IsPdfFileOwnerPassword(Stream stream, string password)
        {
            // Password type 2 selects the owner-password check.
            return CheckPasswordType(stream, password, 2);
        }

        /// <summary>
        /// Runs the same probe-and-restore sequence as GetPdfFileEncryptionAlgorithm, but passes
        /// the password to both TestToolbox and EnableMemory, and EnableMemory's result is the
        /// answer. Returns false when no PDF structure is found, without raising an exception.
        /// </summary>
        private static bool CheckPasswordType(Stream stream, string password, int passwordType)
        {
            bool found = false;

            long streamPos = stream.Position;
            PartitionQueue reader = new PartitionQueue(stream);
            bool foundPdf = reader.TestToolbox(password, false);
            if (foundPdf == false)
            {
                foundPdf = reader.ClearOutline(streamPos);
            }

            if (foundPdf)
            {
                found = reader.EnableMemory(password, passwordType);
            }

            // Restored on both the success and not-found paths.
            stream.Position = streamPos;

            return found;
        }

		/// <summary>
		/// Returns number of COS objects in the current PDF file.
		/// </summary>
		public int GetCosObjectCount()
		{
			// Counts every slot of the reader's cross-reference table, null entries included.
			return _reader.AttachTreeNode.Length;
		}

		/// <summary>
		/// Gets cos object by id.
		/// </summary>
		/// <param name="objectNumber">Cos object number object.</param>
		/// <param name="loadStreamContent">If loadStreamContent == false actual Cos stream content and dictionary is not read at this time.</param>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
		{
			// Returns null for a number past the end of the table or for a null entry.
			PdfCosObject cosObject = null;

			if (objectNumber < this._reader.AttachTreeNode.Length)
			{
				PdfXrefEntry item = this._reader.AttachTreeNode[objectNumber];
				if (item != null)
				{
					// Loaded objects are cached on the xref entry, so repeated calls reuse the
					// same instance.
					cosObject = item.ReferencedObject;

					PdfCosStream cosStream = cosObject as PdfCosStream;

					// A cached stream with UnregisterAssembly set is reloaded when
					// loadStreamContent is true; otherwise the cached object is returned as it is.
					bool decodeStream = cosStream != null && cosStream.UnregisterAssembly && loadStreamContent;

					if (cosObject == null || decodeStream)
					{
						// Generation is always 0 here; the reader loads with this file's security
						// handler, and the result replaces the cache entry.
						PdfCosIndirectReference indirectReference = new PdfCosIndirectReference((int)objectNumber, 0);
						cosObject = this._reader.FormatTeltanex(indirectReference, this._securityHandler, loadStreamContent, "");
						item.ReferencedObject = cosObject;
					}
				}
			}

			return cosObject;
		}

		/// <summary>
		/// Extracts PDF document information.
		/// </summary>
		public PdfDocumentInformation ExtractDocumentInformation()
		{
			PdfDocumentInformation di = null;

			if (_trailerDictionary != null)
			{
				di = new PdfDocumentInformation(_trailerDictionary);
			}

			return di;
		}

		/// <summary>
		/// Extracts pdf file XMP metadata.
		/// </summary>
		public string ExtractXmpMetadata()
		{
			string xmp = null;

			// Metadata may be held directly as a stream or as an indirect reference, which is
			// resolved through GetCosObjectByNumber.
			PdfCosStream xmpStream = this._reader.LoadToolbox[PdfNames.Metadata] as PdfCosStream;
			if (xmpStream == null)
			{
				PdfCosIndirectReference metadataIndirectRef = this._reader.LoadToolbox[PdfNames.Metadata] as PdfCosIndirectReference;

				if (metadataIndirectRef != null)
				{
					xmpStream = this.GetCosObjectByNumber((uint)metadataIndirectRef.ObjectNumber) as PdfCosStream;
				}
			}

			if (xmpStream != null)
			{
				// The decoded bytes are read as UTF-8; null is returned when the catalog yields no
				// metadata stream.
				byte[] xmpContent = (xmpStream.DecodedStream as PdfBlockStream).ToArray();
				xmp = Encoding.UTF8.GetString(xmpContent, 0, xmpContent.Length);
			}

			return xmp;
		}

		/// <summary>
		/// Extracts page content stream.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		/// <param name="includeAnnotations">If true annotations are included to PageContent.</param>
		/// <param name="includeFormFields">If true widget annotations are included to PageContent.</param>
		public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
		{
			// The null cast picks the overload that takes a clip rectangle, passing no clip.
			return this.ExtractPageContent(pageNumber, null as PdfVisualRectangle, includeAnnotations, includeFormFields);
		}

		/// <summary>
		/// Extracts page content stream.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
        /// <param name="clipRectangle">Page crop rectangle.</param>
        /// <param name="includeAnnotations">If true annotations are included to PageContent.</param>
		/// <param name="includeFormFields">If true widget annotations are included to PageContent.</param>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
		{
			// The page dictionary from the reader is changed below: CropBox, Contents and Annots
			// may be replaced before it is wrapped in PdfPageContent.
			PdfCosDictionary pageObj = this._reader.SortWindow(pageNumber);

			if (clipRectangle != null)
			{
				// CropBox is preferred, and MediaBox is used when the page has none. Elements 0 to
				// 3 are read as left, bottom, right and top.
				PdfCosArray pageMediaBox = pageObj[PdfNames.CropBox] as PdfCosArray;
				if (pageMediaBox == null)
				{
					pageMediaBox = pageObj[PdfNames.MediaBox] as PdfCosArray;
				}

				double mediaBoxLeft = pageMediaBox.GetElementAsNumber(0);
				double mediaBoxBottom = pageMediaBox.GetElementAsNumber(1);
				double mediaBoxRight = pageMediaBox.GetElementAsNumber(2);
				double mediaBoxTop = pageMediaBox.GetElementAsNumber(3);

				// Rotate defaults to 0 when the page has none.
				int pageRotation = pageObj.OrderStub(PdfNames.Rotate, 0);

				// Both clip corners are mapped through DiskSet.DetachQueue with the page box and
				// rotation. The resulting pair becomes the page's new CropBox, so the extracted
				// content is cropped to the clip.
				PdfPoint leftBottomPoint = DiskSet.DetachQueue(new PdfPoint(clipRectangle.Left, clipRectangle.Top), mediaBoxLeft, mediaBoxBottom, mediaBoxRight, mediaBoxTop, pageRotation);
				PdfPoint rightTopPoint = DiskSet.DetachQueue(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), mediaBoxLeft, mediaBoxBottom, mediaBoxRight, mediaBoxTop, pageRotation);

				PdfStandardRectangle stdRect = new PdfStandardRectangle(leftBottomPoint.X, leftBottomPoint.Y, rightTopPoint.X, rightTopPoint.Y);
				pageObj[PdfNames.CropBox] = stdRect.DetachQueue;
			}

			if (includeAnnotations || includeFormFields)
			{
				PdfCosStream annotsStream = null;
				// Contents can be a single stream or an array. Both forms are turned into an array
				// so that streams can be placed around the original content.
				PdfCosArray contents = pageObj[PdfNames.Contents] as PdfCosArray;

				if (contents == null)
				{
					// A single stream is wrapped in a new array, and a page with no Contents gets
					// an empty array.
					contents = new PdfCosArray();
					if (pageObj[PdfNames.Contents] != null)
					{
						contents.Add(pageObj[PdfNames.Contents]);
					}
				}
				else
				{
					// An existing array is copied and the page is pointed at the copy, so the
					// inserts below change only the copy and not the array object the page held
					// before.
					PdfCosArray newArray = new PdfCosArray();
					newArray.AddRange(contents);
					pageObj[PdfNames.Contents] = newArray;
					contents = newArray;
				}

				if (annotsStream == null)
				{
					// Collects the appearance output of every flattened annotation; the key and
					// value set on it are fixed custom names.
					annotsStream = new PdfCosStream();
					annotsStream[PdfCustomNames.queryHeader] = PdfCustomNames.parentManager;

					annotsStream.InternalStream = new PdfBlockStream();
				}

				bool isFlattened = false;
				int counter = 0;

				// Two passes over Annots. The first flattens annotations whose subtype differs
				// from a fixed name, and the second flattens those whose subtype equals it. Each
				// pass skips annotations with flag bit 2 or bit 32 set, as well as entries that
				// are not direct dictionaries.
				PdfCosArray annots = pageObj[PdfNames.Annots] as PdfCosArray;

				if (annots != null && annots.Length > 0)
				{
					if (includeAnnotations)
					{
						// A flattened entry is removed from the array, so counter stays put and
						// the entry that shifts into that index is checked next; counter advances
						// only on skipped entries.
						while (counter < annots.Length)
						{
							PdfCosDictionary annotDictionary = annots[counter] as PdfCosDictionary;
							if (annotDictionary != null)
							{
								int annotationFlags = annotDictionary.OrderStub(PdfNames.F, 0);
								String subType = annotDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

								if (subType != FileCollection.DetachQueue(12772) && (annotationFlags & 2) != 2 && (annotationFlags & 32) != 32)
								{
									// The annotation's P entry is pointed at this page before
									// WindowScope.ListDatabase writes its output into
									// annotsStream.
									annotDictionary[PdfNames.P] = pageObj;
									WindowScope.ListDatabase(null, annotDictionary, annotsStream.InternalStream, false, false);

									isFlattened = true;
									annots.Remove(annotDictionary);
								}
								else
								{
									counter++;
								}
							}
							else
							{
								counter++;
							}
						}
					}

					if (includeFormFields)
					{
						// Counter restarts at 0 because the first pass may have removed entries.
						counter = 0;
						while (counter < annots.Length)
						{
							PdfCosDictionary annotDictionary = annots[counter] as PdfCosDictionary;
							if (annotDictionary != null)
							{
								String subType = annotDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
								int annotationFlags = annotDictionary.OrderStub(PdfNames.F, 0);
								if (subType == FileCollection.DetachQueue(12772) && (annotationFlags & 2) != 2 && (annotationFlags & 32) != 32)
								{
									annotDictionary[PdfNames.P] = pageObj;
									WindowScope.ListDatabase(null, annotDictionary, annotsStream.InternalStream, false, false);

									isFlattened = true;
									annots.Remove(annotDictionary);
								}
								else
								{
									counter++;
								}
							}
							else
							{
								counter++;
							}
						}
					}
				}

				// This runs only when something was flattened. The original contents are bracketed
				// by two streams built from fixed strings, and the annotation stream is appended
				// after the closing one, so annotation drawing comes after the page content.
				if (isFlattened)
				{
					PdfCosStream stream = new PdfCosStream();
					stream.InternalStream = new PdfBlockStream();
					Resource.DetachQueue(stream.InternalStream, FileCollection.DetachQueue(486557));
					contents.Insert(0, stream);

					PdfCosStream stream1 = new PdfCosStream();
					stream1.InternalStream = new PdfBlockStream();
					Resource.DetachQueue(stream1.InternalStream, FileCollection.DetachQueue(486564));
					contents.Add(stream1);

					contents.Add(annotsStream);
				}

				// Written back only with more than one element; otherwise Contents keeps what it
				// held.
				if (contents.Length > 1)
				{
					pageObj[PdfNames.Contents] = contents;
				}
			}

			// Annots is cleared in every case, so PdfPageContent sees no annotations; those
			// flattened above survive only in the content streams.
			pageObj[PdfNames.Annots] = null;

			PdfPageContent pgContent = new PdfPageContent(pageObj);

			// Separation info is read from a fixed key and resolved with the reader.
			PdfCosDictionary separationInfo = pageObj[FileCollection.DetachQueue(486573)] as PdfCosDictionary;
			if (separationInfo != null)
			{
				pgContent.SeparationInfo = new PdfSeparationInfo(separationInfo, this._reader);
			}

			return pgContent;
		}

		/// <summary>
		/// Extracts page content streams.
		/// </summary>
		/// <param name="fromPage">Zero-based start page number.</param>
		/// <param name="toPage">Zero-based end page number.</param>
		/// <param name="includeAnnotations">If true annotations are included to PageContent.</param>
		/// <param name="includeFormFields">If true widget annotations are included to PageContent.</param>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
		{
			List<PdfPageContent> content = new List<PdfPageContent>();

			// The range is inclusive. Unlike ExtractPages there is no range check or swap, so a
			// fromPage above toPage returns an empty array.
			for (int i = fromPage; i <= toPage; i++)
			{
				PdfPageContent pgContent = ExtractPageContent(i, includeAnnotations, includeFormFields);
				content.Add(pgContent);
			}

			return content.ToArray();
		}

		/// <summary>
		/// Extracts page Optional Content groups.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			// Valid numbers run from 0 to PageCount - 1.
			if (pageNumber < 0 || pageNumber >= this._reader.DetachConnection)
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
			}

			// Only the first returned dictionary is used, since a single page was requested.
			PdfCosDictionary[] pages = this._reader.EnablePartition(new int[] { pageNumber }, true, false);

			List<string> ocgNames = new List<string>();

			PdfCosDictionary resources = pages[0][PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;
				if (properties != null)
				{
					foreach (string name in properties.Keys)
					{
						PdfCosDictionary item = properties[name] as PdfCosDictionary;
						if (item != null)
						{
							// Only Properties entries that are direct dictionaries with a Type
							// equal to a fixed name are taken. Their Name values are collected,
							// with an empty string when Name is absent.
							if (item.GetKeyValueAsString(PdfNames.Type, "") == FileCollection.DetachQueue(12739))
							{
								string itemName = item.GetKeyValueAsString(PdfNames.Name, "");
								ocgNames.Add(itemName);
							}
						}
					}
				}
			}

			// Returns null rather than an empty array when nothing matched.
			if (ocgNames.Count > 0)
			{
				return ocgNames.ToArray();
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Extracts optional content by name.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		/// <param name="ocgName">Name of the optional content group.</param>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent pgOCContent = null;

			PdfCosDictionary pageObj = this._reader.SortWindow(pageNumber);

			// Contents is turned into an array here too; a page with no content stream returns
			// null.
			PdfCosArray pageContentArray = pageObj[PdfNames.Contents] as PdfCosArray;
			if (pageContentArray == null)
			{
				PdfCosStream singleContentStream = pageObj[PdfNames.Contents] as PdfCosStream;
				if (singleContentStream != null)
				{
					pageContentArray = new PdfCosArray();
					pageContentArray.Add(singleContentStream);
				}
			}

			if (pageContentArray != null)
			{
				// The parser keeps only content shown by the group named in Show, with the page
				// dictionary as its Context.
				OptionsDesigner extractContent = new OptionsDesigner((PdfContentStreamContainer)null, (byte[])null);
				extractContent.Show = ocgName;
				extractContent.Context = pageObj;

				int counter = 0;
				while (counter < pageContentArray.Length)
				{
					PdfCosStream contentStream = pageContentArray[counter] as PdfCosStream;
					if (contentStream != null)
					{
						// Each stream is parsed with a fresh visited set. Output accumulates in
						// ResolvePackage across all streams, and HandleEndParsing runs once, after
						// the last stream.
						extractContent.ParseContent(contentStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}

					counter++;
				}

				extractContent.HandleEndParsing();

				// When the parser produced nothing, null is returned.
				if (extractContent.ResolvePackage.Length > 0)
				{
					//create foundContentStream stream for filtered page content
					extractContent.ResolvePackage.Position = 0;
					PdfCosStream foundContentStream = new PdfCosStream();
					// The output is compressed by Filter.BuildActivity and marked FlateDecode so
					// that readers decode it.
					foundContentStream.InternalStream = Filter.BuildActivity(extractContent.ResolvePackage);
					foundContentStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// The result is a new page dictionary carrying the filtered content, the
					// parser's resources, and the page's boxes and rotation; missing entries are
					// copied as null.
					pgOCContent = new PdfPageOptionalContent(new PdfCosDictionary()
					{
						[PdfNames.Contents] = foundContentStream,
						[PdfNames.Resources] = extractContent.PublishStore,
						[PdfNames.MediaBox] = pageObj[PdfNames.MediaBox],
						[PdfNames.CropBox] = pageObj[PdfNames.CropBox],
						[PdfNames.Rotate] = pageObj[PdfNames.Rotate],
					});
				}
			}

			return pgOCContent;
		}

		/// <summary>
		/// Extracts page.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		/// <returns>Return PdfPage specified by pageIndex.</returns>
		public PdfPage ExtractPage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this._reader.DetachConnection)
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
			}

			// Single-page case of ListDatabase, without cloning.
			return this.ListDatabase(new int[] { pageNumber }, false)[0];
		}

		/// <summary>
		/// Extracts array of page objects specified by from - to page range.
		/// </summary>
		/// <param name="fromPage">Zero-based start page number.</param>
		/// <param name="toPage">Zero-based end page number.</param>
		public PdfPage[] ExtractPages(int fromPage, int toPage)
		{
			// Each end of the range is checked separately, each with its own message.
			if (fromPage < 0 || fromPage >= this._reader.DetachConnection)
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486604));
			}

			if (toPage < 0 || toPage >= this._reader.DetachConnection)
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486621));
			}

			// A reversed range is swapped, so (5, 2) extracts pages 2, 3, 4 and 5.
			if (fromPage > toPage)
			{
				int tmp = fromPage;
				fromPage = toPage;
				toPage = tmp;
			}

			// Holds toPage - fromPage + 1 consecutive numbers; for example, 2 to 5 gives four
			// entries.
			int[] pageArray = new int[toPage - fromPage + 1];
			for (int i = 0; i < pageArray.Length; i++)
			{
				pageArray[i] = fromPage + i;
			}

			return this.ListDatabase(pageArray, false);
		}

		/// <summary>
		/// Extracts page info.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		public PdfPageInfo ExtractPageInfo(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this._reader.DetachConnection)
			{
				throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(486487));
			}

			// Fetched with false as the second argument, unlike page extraction, and then wrapped
			// in PdfPageInfo.
			PdfCosDictionary[] pages = this._reader.EnablePartition(new int[] { pageNumber }, false, false);
			PdfPageInfo pgInfo = new PdfPageInfo(pages[0]);

			PdfCosDictionary separationInfo = pages[0][FileCollection.DetachQueue(486573)] as PdfCosDictionary;
			if (separationInfo != null)
			{
				pgInfo.SeparationInfo = new PdfSeparationInfo(separationInfo, this._reader);
			}

			return pgInfo;
		}

		/// <summary>
		/// Builds PdfPage objects for the given page numbers, in the same order, and passes isClone
		/// through to the reader. Each page gets defaults for CropBox and Rotate, then its link and
		/// widget destinations are rewritten from page objects into page numbers.
		/// </summary>
		internal PdfPage[] ListDatabase(int[] pageNumbers, bool isClone)
		{
			PdfCosDictionary[] pages = this._reader.EnablePartition(pageNumbers, true, isClone);

			PdfCosDictionary pageObj = null;
			PdfPage[] resultPageObjects = new PdfPage[pageNumbers.Length];
			for (int i = 0; i < resultPageObjects.Length; i++)
			{
				pageObj = pages[i];

				//Inheritable attributes
				pageObj.BuildSolution(PdfNames.Parent);

				//CropBox is equal to MediaBox if CropBox is not specified.
				if (pageObj[PdfNames.CropBox] == null)
				{
					pageObj[PdfNames.CropBox] = pageObj[PdfNames.MediaBox];
				}

				//Rotate is 0 if Rotate is not specified.
				if (pageObj[PdfNames.Rotate] == null)
				{
					pageObj[PdfNames.Rotate] = new PdfCosNumber(0);
				}

				// PrintActivity and TestStub work on the page's Annotations and Fields and look
				// pages up through the reader, so they run after the page is built and FreeDialog
				// has been given the reader.
				PdfPage tmpPage = new PdfPage(pageObj as PdfCosDictionaryContainer, 3, true, true);
				tmpPage.FreeDialog(this._reader);
				this.PrintActivity(tmpPage);
				tmpPage.CloneEmulator(this._reader.Allocate);
				this.TestStub(tmpPage);
				tmpPage.AddProcess(this._reader.ShowAspect);
				resultPageObjects[i] = tmpPage;
			}

			return resultPageObjects;
		}

		/// <summary>
		/// For each Link annotation, takes its direct destination or, failing that, its GoTo
		/// action's destination. The first element names the target page either as an indirect
		/// reference or as a loaded dictionary carrying its original object number. EditActivator
		/// maps that object number to a page number; when the result is 0 or more, the element is
		/// replaced by the number and the destination is rewrapped as PdfPageNumberDestination.
		/// </summary>
		private void PrintActivity(PdfPage pageObjld)
		{
			int i = 0;
			while (i < pageObjld.Annotations.Count)
			{
				if (pageObjld.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation pdfAnnotation = pageObjld.Annotations[i] as PdfLinkAnnotation;
					PdfPageDirectDestination linkDestination = pdfAnnotation.Destination as PdfPageDirectDestination;

					if (linkDestination == null)
					{
						PdfGoToAction goToAction = pdfAnnotation.Action as PdfGoToAction;
						if (goToAction != null)
						{
							linkDestination = goToAction.Destination as PdfPageDirectDestination;
						}
					}

					if (linkDestination != null)
					{
						// -1 means the target page could not be identified, and the destination is
						// left unchanged.
						long pageObjectNumber = -1;
						PdfCosIndirectReference indirectRef = linkDestination.ChangeNode[0] as PdfCosIndirectReference;
						if (indirectRef != null)
						{
							pageObjectNumber = indirectRef.ObjectNumber;
						}
						else
						{
							PdfCosDictionaryContainer dictionaryContainer = linkDestination.ChangeNode[0] as PdfCosDictionaryContainer;

							//If linkDestination[0] as PdfCosDictionaryContainer == null then the page is not defined.
							if (dictionaryContainer != null)
							{
								pageObjectNumber = dictionaryContainer.OriginalObjectNumber;
							}
						}

						if (pageObjectNumber != -1)
						{
							int pageNumber = this._reader.EditActivator(pageObjectNumber);
							if (pageNumber >= 0)
							{
								linkDestination.ChangeNode[0] = new PdfCosNumber(pageNumber);
								PdfPageNumberDestination pgDest = new PdfPageNumberDestination(linkDestination.ChangeNode);
								pdfAnnotation.Destination = pgDest;
							}
						}
					}
				}

				i++;
			}
		}

		/// <summary>
		/// Applies ToggleForm to the eight trigger actions of every widget of every field; only
		/// GoTo actions with page-object destinations change.
		/// </summary>
		private void TestStub(PdfPage page)
		{
			for (int i = 0; i < page.Fields.Count; i++)
			{
				int j = 0;
				while (j < page.Fields[i].Widgets.Count)
				{
					PdfFieldWidget furrentwidget = page.Fields[i].Widgets[j];

					ToggleForm(furrentwidget.MouseDown as PdfGoToAction);
					ToggleForm(furrentwidget.MouseUp as PdfGoToAction);
					ToggleForm(furrentwidget.MouseEnter as PdfGoToAction);
					ToggleForm(furrentwidget.MouseLeave as PdfGoToAction);
					ToggleForm(furrentwidget.PageOpen as PdfGoToAction);
					ToggleForm(furrentwidget.PageClose as PdfGoToAction);
					ToggleForm(furrentwidget.PageVisible as PdfGoToAction);
					ToggleForm(furrentwidget.PageInvisible as PdfGoToAction);
					j++;
				}
			}
		}

		/// <summary>
		/// Performs the same page-object to page-number conversion as PrintActivity for a single
		/// action; a null action or a destination of another kind is ignored.
		/// </summary>
		private void ToggleForm(PdfGoToAction action)
		{
			if (action != null)
			{
				PdfPageDirectDestination destination = action.Destination as PdfPageDirectDestination;
				if (destination != null)
				{
					long pageObjectNumber = -1;
					PdfCosIndirectReference indirectRef = destination.ChangeNode[0] as PdfCosIndirectReference;
					if (indirectRef != null)
					{
						pageObjectNumber = indirectRef.ObjectNumber;
					}
					else
					{
						PdfCosDictionaryContainer dictionaryContainer = destination.ChangeNode[0] as PdfCosDictionaryContainer;

						//If destination[0] as PdfCosDictionaryContainer == null then the page is not defined.
						if (dictionaryContainer != null)
						{
							pageObjectNumber = dictionaryContainer.OriginalObjectNumber;
						}
					}

					if (pageObjectNumber != -1)
					{
						int pageNumber = this._reader.EditActivator(pageObjectNumber);
						if (pageNumber >= 0)
						{
							destination.ChangeNode[0] = new PdfCosNumber(pageNumber);
							PdfPageNumberDestination pgDest = new PdfPageNumberDestination(destination.ChangeNode);
							action.Destination = pgDest;
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts java scripts fragments (document level scripts).
		/// </summary>
		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
		{
			// CopyToolbar runs on the reader before the collection reads the catalog.
			this._reader.CopyToolbar();
			return new PdfJavaScriptBlockCollection(this._catalog);
		}

		/// <summary>
		/// Extracts names destinations.
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations()
		{
			return this.ExtractNamedDestinations(false);
		}

		/// <summary>
		/// Extracts names destinations with enabled fast name lookup (slow performance but adds no overhead to default reading performance).
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
		{
			// UnregisterXmlFile runs on the reader before the collection reads the catalog.
			this._reader.UnregisterXmlFile();
			PdfNamedDestinationCollection namedDestCollection = new PdfNamedDestinationCollection(this._catalog, enableFastLookup);

			// Only destinations given as indirect references are converted; dictionary targets and
			// pages that EditActivator does not find stay as they are.
			for (int i = 0; i < namedDestCollection.Count; i++)
			{
				PdfPageDirectDestination destination = namedDestCollection[i].Destination as PdfPageDirectDestination;
				if (destination != null)
				{
					PdfCosIndirectReference indirectRef = destination.ChangeNode[0] as PdfCosIndirectReference;
					if (indirectRef != null)
					{
						int pageNumber = this._reader.EditActivator(indirectRef.ObjectNumber);
						if (pageNumber >= 0)
						{
							destination.ChangeNode[0] = new PdfCosNumber(pageNumber);
							PdfPageNumberDestination pgDest = new PdfPageNumberDestination(destination.ChangeNode);
							namedDestCollection[i].Destination = pgDest;
							destination = null;
						}
					}
				}
			}

			return namedDestCollection;
		}

		/// <summary>
		/// Extracts file attachments.
		/// </summary>
		public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
		{
			// OpenView runs on the reader before the collection reads the catalog.
			this._reader.OpenView(true);
			return new PdfDocumentFileAttachmentCollection(this._catalog);
		}

		/// <summary>
		/// Extracts document outlines.
		/// </summary>
		public PdfOutlineItemCollection ExtractOutlines()
		{
			// A temporary PdfFixedDocument supplies the outline collection; PrintDockingPane is
			// set to null on that collection before it is returned.
			PdfFixedDocument doc = new PdfFixedDocument();

			PdfCosDictionary cosOutlines = this._reader.RegisterCondition();
			if (cosOutlines != null)
			{
				PdfCosDictionary firstItem = cosOutlines[PdfNames.First] as PdfCosDictionary;
				// The walk starts from the first top-level item; with no outlines, the collection
				// stays empty.
				this.AllocateResource(firstItem, doc.Outline);
			}

			PdfOutlineItemCollection docOutlines = doc.Outline;
			docOutlines.PrintDockingPane = null;

			doc = null;

			return docOutlines;
		}

		/// <summary>
		/// Walks a sibling chain through Next in a loop and recurses into each item's First child,
		/// so the recursion depth equals the outline nesting depth. Each item's direct page-object
		/// destination, or failing that its GoTo action's destination, becomes a page-number
		/// destination when EditActivator finds the page.
		/// </summary>
		private void AllocateResource(PdfCosDictionary item, PdfOutlineItemCollection outlines)
		{
			while (item != null)
			{
				// The next sibling is taken before the current item's children are visited.
				PdfCosDictionary nextItem = item[PdfNames.Next] as PdfCosDictionary;

				PdfOutlineItem outlineItem = new PdfOutlineItem(item);
				outlines.Add(outlineItem);

				PdfPageDirectDestination destination = outlineItem.Destination as PdfPageDirectDestination;

				if (destination != null)
				{
					PdfCosIndirectReference indirectRef = destination.ChangeNode[0] as PdfCosIndirectReference;
					if (indirectRef != null)
					{
						int pageNumber = this._reader.EditActivator(indirectRef.ObjectNumber);
						if (pageNumber >= 0)
						{
							destination.ChangeNode[0] = new PdfCosNumber(pageNumber);
							PdfPageNumberDestination pgDest = new PdfPageNumberDestination(destination.ChangeNode);
							outlineItem.Destination = pgDest;
							destination = null;
						}
					}
				}
				else
				{
					PdfGoToAction goToAction = outlineItem.Action as PdfGoToAction;
					if (goToAction != null)
					{
						destination = goToAction.Destination as PdfPageDirectDestination;
						if (destination != null)
						{
							PdfCosIndirectReference indirectRef = destination.ChangeNode[0] as PdfCosIndirectReference;
							if (indirectRef != null)
							{
								int pageNumber = this._reader.EditActivator(indirectRef.ObjectNumber);
								if (pageNumber >= 0)
								{
									destination.ChangeNode[0] = new PdfCosNumber(pageNumber);
									PdfPageNumberDestination pgDest = new PdfPageNumberDestination(destination.ChangeNode);
									goToAction.Destination = pgDest;
									destination = null;
								}
							}
						}
					}
				}

				this.AllocateResource(item[PdfNames.First] as PdfCosDictionary, outlineItem.Items);
				item = nextItem;
			}
		}

		internal ReferenceLoader AllocateReference
		{
			get { return this._catalog; }
		}

		internal PdfCosDictionaryContainer EnableMemory
		{
			get 
			{ 
				return this._trailerDictionary; 
			}

			set 
			{ 
				this._trailerDictionary = value; 
			}
		}

		internal PdfCosDictionaryContainer BatchBuildTemplate
		{
			get 
			{ 
				return this._encryptDictionary;
			}

			set 
			{ 
				this._encryptDictionary = value; 
			}
		}

		/// <summary>
		/// Gets security handler for encrypted files.
		/// </summary>
		public PdfSecurityHandler SecurityHandler
		{
			get 
			{ 
				return this._securityHandler;
			}
		}

		internal PartitionQueue NavigateConnection
		{
			get 
			{ 
				return this._reader;
			}

			set 
			{ 
				this._reader = value;
			}
		}

		/// <summary>
		/// Returns the table rebuilt by the last incremental save, or the reader's table before any
		/// such save.
		/// </summary>
		internal PdfXrefEntry[] CloseResource
		{
			get
			{
				if (this.m_xreftable == null)
				{
					return this._reader.AttachTreeNode;
				}

				return this.m_xreftable;
			}
		}

		internal byte[] ProcessMenu
		{
			get 
			{ 
				return this.m_indices;
			}

			set 
			{ 
				this.m_indices = value;
			}
		}

		internal byte[] BuildConnection
		{
			get 
			{ 
				return this.m_results;
			}

			set 
			{ 
				this.m_results = value;
			}
		}

		/// <summary>
		/// Gets page count.
		/// </summary>
		public int PageCount
		{
			get 
			{
				// Read from the reader on every call.
				return this._reader.DetachConnection;
			}
		}

		/// <summary>
		/// Creates a random number generator seeded from a new guid and the current time.
		/// </summary>
		internal Random ReduceMenu()
		{
			byte[] randomNumberBuffer = Guid.NewGuid().ToByteArray();
			long ticks = DateTime.Now.Ticks;
			int tickLow;
			int tickHigh;
			// Ticks are multiplied by each non-zero GUID byte; zero bytes are skipped so they
			// cannot collapse the product to 0. In an unchecked context, the long product wraps on
			// overflow.
			for (int i = 0; i < randomNumberBuffer.Length; i++)
			{
				if (randomNumberBuffer[i] != 0)
				{
					ticks = ticks * randomNumberBuffer[i];
				}
			}

			// The seed is the sum of the low and high 32-bit halves; for example, ticks
			// 0x0000000200000003 gives 3 + 2 = 5. The int sum can also wrap.
			tickLow = (int)ticks;
			tickHigh = (int)((ticks >> 32) & 0xFFFFFFFF);

			return new Random(tickLow + tickHigh);
		}

		internal void ReplaceMenuItem(Stream stream, string password, PdfDocumentFeatures version)
		{
			// A null or zero-length stream is rejected before any parsing.
			if (stream == null || stream.Length == 0)
			{
				throw new PdfException(FileCollection.DetachQueue(486634));
			}

			try
			{
				if (version != null)
				{
					// The update path keeps the signed revision offset in _trailerOffset for later
					// incremental writes.
					this._trailerOffset = this.OpenStream(stream, password, version);
				}
				else
				{
					this.LoadImage(stream, password);
				}
			}
			catch (PdfInvalidPasswordException)
			{
				throw;
			}
			catch (PdfEncryptionException)
			{
				throw;
			}
			catch (PdfInvalidDataException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new PdfException(FileCollection.DetachQueue(486715), e);
			}

			// These assignments run only after a successful load; both paths leave _reader set.
			this._catalog = this._reader.LoadToolbox;
			this._trailerDictionary = this._reader.DisconnectSymbol;
			this._securityHandler = this._reader.DeleteXmlFile;

			this._gen = this.ReduceMenu();
		}

		/// <summary>
		/// Full load: the parsing steps of CheckDatabase, followed by three more reader passes.
		/// </summary>
		private void LoadImage(Stream stream, string password)
		{
			this.CheckDatabase(stream, password);
			this._reader.BuildConnection();
			this._reader.CheckAssistant();
			this._reader.OrderStub();
		}

		/// <summary>
		/// Creates the reader over the stream. Only when a PDF structure is found, directly or by
		/// retrying from the start position, does it run the reader's steps in a fixed order,
		/// beginning with the password. When none is found, the reader is left unparsed and no
		/// exception is raised here.
		/// </summary>
		private void CheckDatabase(Stream stream, string password)
		{
			long streamPos = stream.Position;
			this._reader = new PartitionQueue(stream);
			bool foundPdf = this._reader.TestToolbox(password, true);
			if (foundPdf == false)
			{
				foundPdf = this._reader.ClearOutline(streamPos);
			}

			if (foundPdf)
			{
				this._reader.AllocateReference(password);
				this._reader.BatchBuildTemplate();
				this._reader.ProcessMenu();
				this._reader.CloseResource();
				this._reader.NavigateConnection();

				PdfCosDictionary trailer = this._reader.ReduceMenu();
				this._reader.CheckDatabase();
			}
		}

		/// <summary>
		/// Prepares the reader for an incremental update and returns the signed revision offset.
		/// Catalog entries with certain fixed names are passed to ToggleXmlFile only when their
		/// feature flag in version is set, and entries with any other key are always passed.
		/// </summary>
		private long OpenStream(Stream file, string password, PdfDocumentFeatures version)
		{
			//We save original xreftable if file is opened for update.

			long streamPos = file.Position;
			this._reader = new PartitionQueue(file);
			long editRevisionOffset = 0;
			bool foundPdf = this._reader.TestToolbox(password, true);

			if (foundPdf == false)
			{
				foundPdf = this._reader.ClearOutline(streamPos);
			}

			if (foundPdf)
			{
				// A negative value marks the FormatConfig case. For example, an offset of 1200
				// with FormatConfig true is stored as -1200, which later selects cross-reference
				// stream output and is written back as Prev 1200.
				editRevisionOffset = this._reader.ResolveControl;
				if (this._reader.FormatConfig)
				{
					editRevisionOffset = -editRevisionOffset;
				}

				this._reader.AllocateReference(password);
				this._reader.BatchBuildTemplate();
				this._reader.ProcessMenu();

				if (version.EnablePages)
				{
					PdfCosDictionary trailer = this._reader.ReduceMenu();
					this._reader.BuildConnection();
				}

				// Each fixed-name key is handled by its own block and skipped with continue, so it
				// never reaches the unconditional call at the end of the loop.
				foreach (string key in this._reader.LoadToolbox.Keys)
				{
					if (key == FileCollection.DetachQueue(455430))
					{
						if (version.EnablePages)
						{
							this._reader.ToggleXmlFile(key);
						}
						
						continue;
					}

					if (key == FileCollection.DetachQueue(455302))
					{
						if (version.EnableDocumentOutline)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(455302));
						}
						
						continue;
					}
					
					if (key == FileCollection.DetachQueue(450933))
					{
						if (version.EnableDocumentFormFields)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(450933));
						}
						
						continue;
					}
					
					// This key does not toggle itself; instead it toggles up to four other fixed
					// names, each under its own feature flag.
					if (key == FileCollection.DetachQueue(454929))
					{
						if (version.EnableDocumentJavaScriptBlocks)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(23719));
						}
						
						if (version.EnableDocumentFileAttachments)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(452943));
						}
						
						if (version.EnableDocumentNamedDestinations)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(452588));
						}
						
						if (version.DisconnectPlugin)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(457377));
						}
						
						continue;
					}
					
					if (key == FileCollection.DetachQueue(457173))
					{
						if (version.ListDatabase)
						{
							this._reader.ToggleXmlFile(FileCollection.DetachQueue(457173));
						}
						
						continue;
					}

					this._reader.ToggleXmlFile(key); //we need to write all catalog entries since we changed some of them actually all catalog entries are required
				}

				if (version.EnablePages)
				{
					// Every page is rebuilt with the annotation and graphics flags; the returned
					// dictionary is not kept.
					for (int i = 0; i < this._reader.DetachConnection; i++)
					{
						PdfCosDictionary pageDict = this._reader.RebuildIcon(i, version.EnablePageAnnotations, version.EnablePageGraphics);
					}
				}

				this._reader.LoadToolbox.ShowAspect = false; //page tree modification flag is not required
			}

			return editRevisionOffset;
		}

		/// <summary>
		/// Saves changes to the output paramenter stream.
		/// </summary>
		internal void CheckAssistant(Stream outputStream, byte[] origFileId, byte[] newFileId, PdfSecurityHandler securityHandler, bool outputIsOriginal, int cryptNumber)
		{
			// With addIncrementalChanges false, m_xreftable and original object numbers are left
			// untouched.
			this.CheckAssistant(outputStream, origFileId, newFileId, securityHandler, outputIsOriginal, cryptNumber, false);
		}

		/// <summary>
		/// Full save in four steps: header, numbered objects, a cross-reference table unless
		/// outputIsOriginal is set, then the trailer and startxref. With outputIsOriginal set,
		/// RegisterCondition puts the cross-reference data into a stream instead.
		/// </summary>
		internal void CheckAssistant(Stream outputStream, byte[] origFileId, byte[] newFileId, PdfSecurityHandler securityHandler, bool outputIsOriginal, int cryptNumber, bool addIncrementalChanges)
		{
			this.QuoteImage(outputStream);

			QueueInvoker writer = this.ListSelection(outputStream, securityHandler, outputIsOriginal, cryptNumber, addIncrementalChanges);

			long revisionOffset = 0;
			if (outputIsOriginal == false)
			{
				// revisionOffset is where the table starts and becomes startxref; on the
				// outputIsOriginal path it stays 0, and RegisterCondition takes the position
				// itself.
				revisionOffset = this.ToggleXmlFile(writer);
			}

			// A prevTrailerOffset of 0 means a full save writes no Prev entry.
			this.RegisterCondition(writer, revisionOffset, 0, origFileId, newFileId, outputIsOriginal);
		}

		private void QuoteImage(Stream outputStream)
		{
			// The version name defaults to a fixed string, and its first character is dropped
			// before the header is written.
			string pdfVersion = this._catalog.GetKeyValueAsString(PdfNames.Version, FileCollection.DetachQueue(1512));
			pdfVersion = pdfVersion.Substring(1);
			Resource.PrintDockingPane(outputStream, pdfVersion);

			if (this.m_indices != null)
			{
				outputStream.Write(this.m_indices, 0, this.m_indices.Length);
			}
		}

		private QueueInvoker ListSelection(Stream outputStream, PdfSecurityHandler securityHandler, bool outputIsOriginal, int cryptNumber, bool addIncrementalChanges)
		{
			// BuilderLayout, the handler that GetPdfFileEncryptionAlgorithm reports as None, is
			// used when no handler is given.
			PdfSecurityHandler secHandler = securityHandler ?? new BuilderLayout();
			QueueInvoker writer = new QueueInvoker(cryptNumber, outputStream, secHandler, false);

			// Numbering starts at 1. The Info dictionary takes the first number, then the encrypt
			// dictionary, then the catalog's object graph. The incremental branch below places
			// Info at index 1 and Encrypt at index 2, matching this order.
			long objectNumber = 1;
			writer.ListDatabase = objectNumber;
			if (this._trailerDictionary != null)
			{
				objectNumber = this._trailerDictionary.DeleteXmlFile(writer, objectNumber);
			}

			if (securityHandler != null)
			{
				// A fresh encrypt dictionary is built from the handler on every save; without a
				// handler the field is cleared, so no Encrypt entry is written.
				this._encryptDictionary = securityHandler.ListSelection();
				objectNumber = this._encryptDictionary.DeleteXmlFile(writer, objectNumber);
			}
			else
			{
				this._encryptDictionary = null;
			}

			LinkedList<ImageConverter> writtenObjects = this._catalog.UncheckWindow(writer);

			foreach (ImageConverter obj in writtenObjects)
			{
				objectNumber = obj.AssignObjectNumberNoCheck(writer, objectNumber);
			}

			// One slot per object number from ListDatabase (1) up to the next free number, with
			// index 0 included. For example, objects 1 to 40 leave objectNumber at 41 and give 41
			// slots.
			writer.DisconnectPlugin = new long[(objectNumber - writer.ListDatabase + 1)];
			if (this._trailerDictionary != null)
			{
				this._trailerDictionary.UpdateDisk(writer, this._trailerDictionary.ResolveControl);

				if (addIncrementalChanges)
				{
					this._trailerDictionary.OriginalObjectNumber = this._trailerDictionary.ResolveControl;
				}
			}

			if (this._encryptDictionary != null)
			{
				// The encrypt dictionary is written with BuilderLayout swapped in, and the
				// writer's handler is restored afterwards so that later objects are encrypted.
				PdfSecurityHandler writerSecHandler = writer.DisconnectCommand;
				writer.DisconnectCommand = new BuilderLayout();

				this._encryptDictionary.UpdateDisk(writer, this._encryptDictionary.ResolveControl);

				writer.DisconnectCommand = writerSecHandler;

				if (addIncrementalChanges)
				{
					this._encryptDictionary.OriginalObjectNumber = this._encryptDictionary.ResolveControl;
				}
			}

			// Original-file layout: streams and the catalog are written as ordinary objects, and
			// all others are packed into object streams by SortWindow. SortWindow also records
			// their packed cross-reference entries and advances objectNumber past the object
			// streams it creates.
			if (outputIsOriginal)
			{
				List<ImageConverter> streamedObjects = new List<ImageConverter>();
				List<ImageConverter> writtenCosObjects = new List<ImageConverter>();

				foreach (ImageConverter wObject in writtenObjects)
				{
					PdfCosStream writtenCosStream = wObject as PdfCosStream;

					if (writtenCosStream != null)
					{
						writtenCosObjects.Add(wObject);
					}
					else if (wObject == _catalog)
					{
						writtenCosObjects.Add(wObject);
					}
					else
					{
						streamedObjects.Add(wObject);
					}
				}

				List<PdfCosStream> objStreams = this.SortWindow(writer, streamedObjects, ref objectNumber);
				writer.TestStub(objectNumber);

				// The next free number after the object streams; DisposeXmlFile later gives this
				// number to the cross-reference stream.
				writer.ListDatabase = objectNumber;

				for (int i = 0; i < writtenCosObjects.Count; i++)
				{
					writtenCosObjects[i].WriteNoCheck(writer, writtenCosObjects[i].Number);
				}

				for (int i = 0; i < objStreams.Count; i++)
				{
					objStreams[i].WriteNoCheck(writer, objStreams[i].Number);
				}
			}
			else
			{
				// Otherwise every object is written as its own object, in the order UncheckWindow
				// returned them.
				foreach (ImageConverter obj in writtenObjects)
				{
					obj.WriteNoCheck(writer, obj.Number);
				}
			}

			//Save updated xref table. This should not be done in the AssignObjectNumber method.
			if (addIncrementalChanges)
			{
				// Rebuilds m_xreftable from the offsets just written, all with generation 0 and
				// marked in use, and points each entry at its object. OriginalObjectNumber is set
				// to the new number so that a later incremental save refers to the same numbers.
				this.m_xreftable = new PdfXrefEntry[writer.DisconnectPlugin.Length];
				for (int i = 0; i < this.m_xreftable.Length; i++)
				{
					this.m_xreftable[i] = new PdfXrefEntry(writer.DisconnectPlugin[i], 0, 'n');
				}

				if (this._trailerDictionary != null)
				{
					this.m_xreftable[1].ReferencedObject = this._trailerDictionary as PdfCosObject;
				}

				if (this._encryptDictionary != null)
				{
					this.m_xreftable[2].ReferencedObject = this._encryptDictionary as PdfCosObject;
				}

				foreach (ImageConverter obj in writtenObjects)
				{
					PdfCosDictionaryContainer dicContainer = obj as PdfCosDictionaryContainer;
					if (dicContainer != null)
					{
						dicContainer.OriginalObjectNumber = dicContainer.ResolveControl;
						this.m_xreftable[dicContainer.ResolveControl].ReferencedObject = dicContainer as PdfCosObject;
					}
					else
					{
						PdfCosArrayContainer arrayContainer = obj as PdfCosArrayContainer;
						if (arrayContainer != null)
						{
							arrayContainer.OriginalObjectNumber = arrayContainer.ResolveControl;
							this.m_xreftable[arrayContainer.ResolveControl].ReferencedObject = arrayContainer as PdfCosObject;
						}
					}
				}
			}

			return writer;
		}

		/// <summary>
		/// Returns revision start offset.
		/// </summary>
		private long ToggleXmlFile(QueueInvoker writer)
		{
            // The table start is returned for startxref. The method writes a section header
            // formatted with the slot count, a fixed line, then one formatted line per offset from
            // index 1; slot 0 is not formatted from the array.
            long offset = writer.BuildActivity.Position;
			string xrefInfo = string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(486758), writer.DisconnectPlugin.Length);

			Resource.DetachQueue(writer.BuildActivity, xrefInfo);
			Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486785));
			int i = 1;
			while (i < writer.DisconnectPlugin.Length)
			{
				string strOffset = String.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(486826), writer.DisconnectPlugin[i]);
				Resource.DetachQueue(writer.BuildActivity, strOffset);
				i++;
			}

			return offset;
		}

		/// <summary>
		/// Creates trailer and writes "startxref" section.
		/// </summary>
		private void RegisterCondition(QueueInvoker writer, long startxref, long prevTrailerOffset, byte[] origFileId, byte[] newFileId, bool isOriginal)
		{
			// The ID array holds the original identifier first and the new one second, each passed
			// through ResourceTable.ChangeNode with 0 and 16.
			PdfCosArray idArray = new PdfCosArray();
			idArray.Add(new ConfigStream(ResourceTable.ChangeNode(origFileId, 0, 16)));
			idArray.Add(new ConfigStream(ResourceTable.ChangeNode(newFileId, 0, 16)));

			// A classic trailer dictionary is written when prevTrailerOffset is 0 or positive and
			// this is not an original-layout save. A negative offset (the FormatConfig case from
			// OpenStream) or an original-layout save instead produces a cross-reference stream
			// that also serves as the trailer.
			if (prevTrailerOffset >= 0 && isOriginal == false)
			{
				Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486875));
				PdfCosDictionary trailer = new PdfCosDictionary();
				trailer[PdfNames.Size] = new PdfCosNumber(writer.DisconnectPlugin.Length);
				trailer[PdfNames.Root] = this._catalog;
				if (this._trailerDictionary != null)
				{
					trailer[PdfNames.Info] = this._trailerDictionary;
				}

				if (this._encryptDictionary != null)
				{
					trailer[PdfNames.Encrypt] = this._encryptDictionary;
				}

                // 0 means there is no earlier revision. Otherwise Math.Abs removes the sign, which
                // only flags the stream form; for example, -1200 gives Prev 1200.
                if (prevTrailerOffset != 0)
				{
					trailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevTrailerOffset));
				}

				trailer[PdfNames.ID] = idArray;

				trailer.UpdateDisk(writer, 0);
			}
			else
			{
				PdfCosStream trailerStream = null;
				if (isOriginal)
				{
					// For the original layout, the current position becomes startxref and is
					// passed to DisposeXmlFile, which stores it in the last slot.
					startxref = writer.BuildActivity.Position; //for incremental save this is new file offset
					trailerStream = this.DisposeXmlFile(writer, startxref);
					if (this._encryptDictionary != null)
					{
						trailerStream[PdfNames.Encrypt] = this._encryptDictionary;
					}
				}
				else
				{
					// Update saves build the stream from the recorded offsets in sections, leaving
					// out zero slots.
					trailerStream = this.UpdateDisk(writer);
				}

				trailerStream[PdfNames.Root] = this._catalog;
				trailerStream[PdfNames.Size] = new PdfCosNumber(writer.DisconnectPlugin.Length);
				if (prevTrailerOffset != 0)
				{
					trailerStream[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevTrailerOffset));
				}

				trailerStream[PdfNames.ID] = idArray;

				// The trailer stream is written with BuilderLayout set on the writer, so it is not
				// encrypted.
				writer.DisconnectCommand = new BuilderLayout();

				trailerStream.UpdateDisk(writer, 0);
			}

			// Fixed strings frame the startxref value, and m_results, when set, is written between
			// the first two.
			Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(82325));
			if (this.m_results != null)
			{
				writer.BuildActivity.Write(this.m_results, 0, this.m_results.Length);
			}

			Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486894));

			//<xref offset>
			Resource.JoinPlugin(writer.BuildActivity, new long[] { startxref });

			Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486917));
		}

		/// <summary>
		/// Prepares a writer for the page tree, starting at the specified object number.
		/// </summary>
		/// <param name="output">PDF file output steam.</param>
		/// <param name="securityHandler">Security handler.</param>
		/// <param name="prevTrailerOffset">First object number; 1 also writes the file header.</param>
		/// <param name="cryptNumber">Crypt number.</param>
		internal QueueInvoker CopyToolbar(Stream output, PdfSecurityHandler securityHandler, long prevTrailerOffset, int cryptNumber)
		{

			bool writeXrefEntries = true;

			// prevTrailerOffset here is the first object number. A value of 1 marks a new file, so
			// the header is written and the writer is created with writeXrefEntries false.
			if (prevTrailerOffset == 1)
			{
				QuoteImage(output);
				writeXrefEntries = false;
			}

			if (securityHandler != null)
			{
				// The encrypt dictionary is only created here; it is numbered and written later,
				// by UnregisterXmlFile.
				this._encryptDictionary = securityHandler.ListSelection();
			}

			securityHandler = securityHandler ?? new BuilderLayout();
			QueueInvoker writer = new QueueInvoker(cryptNumber, output, securityHandler, writeXrefEntries);
			PdfCosDictionaryContainer pageTree = this._catalog[PdfNames.Pages] as PdfCosDictionaryContainer;

			// Page tree nodes are numbered depth first, each node before its kids. ListDatabase is
			// then set to the next free number, from which UnregisterXmlFile continues numbering.
			long objectNumber = this.OpenView(pageTree, writer, prevTrailerOffset);

			//encrypt dictionary is not added to xref for obvious reason

			writer.ListDatabase = objectNumber;

			return writer;
		}

		/// <summary>
		/// Numbers the node, then recurses into each Kids entry that is a dictionary container;
		/// other Kids entries are not numbered here.
		/// </summary>
		private long OpenView(PdfCosDictionaryContainer node, QueueInvoker writer, long objectNumber)
		{
			//write this page dictionary
			objectNumber = node.DeleteXmlFile(writer, objectNumber);

			//find document tree
			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PdfCosDictionaryContainer containedNode = kids[i] as PdfCosDictionaryContainer;
					if (containedNode != null)
					{
						objectNumber = this.OpenView(containedNode, writer, objectNumber);
					}
				}
			}

			return objectNumber;
		}

        /// <summary>
        /// Continues numbering from writer.ListDatabase: Info, then Encrypt, then every object
        /// UncheckWindow returns. After all objects are written, the cross-reference section comes
        /// from QuoteNode when writer.PrintActivity is set and from ToggleXmlFile otherwise, and
        /// the trailer names _trailerOffset as the previous revision.
        /// </summary>
        internal void UnregisterXmlFile(QueueInvoker writer, byte[] origFileId, byte[] newFileId)
        {
            long objectNumber = writer.ListDatabase;

            if (this._trailerDictionary != null)
            {
                objectNumber = this._trailerDictionary.DeleteXmlFile(writer, objectNumber);
            }

            if (this._encryptDictionary != null)
            {
                objectNumber = this._encryptDictionary.DeleteXmlFile(writer, objectNumber);
            }

            Dictionary<ImageConverter, bool> writtenObjects = this._catalog.UncheckWindow();

            foreach (KeyValuePair<ImageConverter, bool> obj in writtenObjects)
            {
                objectNumber = obj.Key.AssignObjectNumber(writer, objectNumber); //here we assign numbers to full cos object graph
            }

            // Passes the last assigned number, which is one less than the next free number.
            writer.TestStub(objectNumber - 1);

            if (this._trailerDictionary != null)
            {
                this._trailerDictionary.UpdateDisk(writer, this._trailerDictionary.ResolveControl);
            }

            if (this._encryptDictionary != null)
            {
                PdfSecurityHandler writerSecHandler = writer.DisconnectCommand;
                writer.DisconnectCommand = new BuilderLayout();

                this._encryptDictionary.UpdateDisk(writer, this._encryptDictionary.ResolveControl);

                writer.DisconnectCommand = writerSecHandler;
            }

            foreach (KeyValuePair<ImageConverter, bool> obj in writtenObjects)
            {
                obj.Key.Write(writer, obj.Key.Number);
            }

            long startxref = 0;
            if (writer.PrintActivity)
            {
                startxref = this.QuoteNode(writer, this._trailerOffset < 0);
            }
            else
            {
                startxref = this.ToggleXmlFile(writer);
            }

            this.RegisterCondition(writer, startxref, this._trailerOffset, origFileId, newFileId, false);

        }
		/// <summary>
		/// Appends the changed objects to the end of the output stream.
		/// </summary>
		/// <param name="output">PDF file output steam.</param>
		/// <param name="origFileId">Original file identifier.</param>
		/// <param name="newFileId">New file identifier.</param>
		/// <param name="securityHandler">Security handler.</param>
		/// <param name="cryptNumber">First object number.</param>
		internal void RebuildIcon(Stream output, byte[] origFileId, byte[] newFileId, PdfSecurityHandler securityHandler, long cryptNumber)
		{
			// The new revision is appended after the existing bytes, with a newline before the
			// first new object.
			long max = output.Seek(0, SeekOrigin.End);
			output.WriteByte((byte) '\n');

			QueueInvoker writer = this.EnablePartition(output, securityHandler, cryptNumber);

			// With a negative _trailerOffset, QuoteNode writes nothing and only returns the
			// position; RegisterCondition then writes a cross-reference stream at that point.
			long startxref = QuoteNode(writer, this._trailerOffset < 0);

			this.RegisterCondition(writer, startxref, this._trailerOffset, origFileId, newFileId, false);
		}

		/// <summary>
		/// Numbers the changed objects starting at cryptNumber, Info first, and writes them. The
		/// writer gets a fresh Random crypt number and is created with writeXrefEntries true.
		/// </summary>
		private QueueInvoker EnablePartition(Stream output, PdfSecurityHandler securityHandler, long cryptNumber)
		{
			Random gen = new Random();

			PdfSecurityHandler secHandler = securityHandler ?? new BuilderLayout();
			QueueInvoker writer = new QueueInvoker(gen.Next(), output, secHandler, true);

			long objectNumber = cryptNumber;
			writer.ListDatabase = objectNumber;
			if (this._trailerDictionary != null)
			{
				objectNumber = this._trailerDictionary.DeleteXmlFile(writer, objectNumber);
			}

			Dictionary<ImageConverter, bool> writtenObjects = this._catalog.UncheckWindow();

			foreach (KeyValuePair<ImageConverter, bool> obj in writtenObjects)
			{
				objectNumber = obj.Key.AssignObjectNumber(writer, objectNumber); //here we assign numbers to full cos object graph
			}

			// ListDatabase now holds the next free number, which UpdateDisk later gives to the
			// cross-reference stream object.
			writer.ListDatabase = objectNumber;

			// The stream form reserves one more slot; for example, a next free number of 41 gives
			// 42 slots instead of 41.
			if (this._trailerOffset < 0)
			{
				objectNumber = objectNumber + 1;
			}

			// Sized by absolute object number, because numbering may start above 1 in an update;
			// slots below cryptNumber stay 0 and are left out of the written sections.
			writer.DisconnectPlugin = new long[(objectNumber)];
			if (this._trailerDictionary != null)
			{
				this._trailerDictionary.UpdateDisk(writer, this._trailerDictionary.ResolveControl);
			}

			foreach (KeyValuePair<ImageConverter, bool> obj in writtenObjects)
			{
				obj.Key.Write(writer, obj.Key.Number);
			}

			return writer;
		}

		/// <summary>
		/// Writes a classic cross-reference section made of contiguous runs of non-zero slots and
		/// returns where it starts; for the stream form it writes nothing. For example, slots [0,
		/// 15, 200, 0, 900] give one subsection for objects 1 to 2 and another for object 4.
		/// </summary>
		private long QuoteNode(QueueInvoker writer, bool isXrefStream)
		{
            long offset = writer.BuildActivity.Position;

			if (isXrefStream == false)
			{
				//write xref section
				Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486936));

				int i = 1;
				while (i < writer.DisconnectPlugin.Length)
				{
					if (writer.DisconnectPlugin[i] != 0)
					{
						//write section header
						int sectionLength = 0;
						int j = i;
						while (j < writer.DisconnectPlugin.Length && writer.DisconnectPlugin[j] != 0)
						{
							sectionLength++;
							j++;
						}

						string xref = string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(486947), i, sectionLength);

						Resource.DetachQueue(writer.BuildActivity, xref);

						//write xref entries
						j = i;
						for (; j < i + sectionLength; j++)
						{
							string strOffset = string.Format(CultureInfo.InvariantCulture, FileCollection.DetachQueue(486826), writer.DisconnectPlugin[j]);
							Resource.DetachQueue(writer.BuildActivity, strOffset);
						}

						// Skips past the run; the i++ below then steps over the zero slot that
						// ended it.
						i += sectionLength;
					}

					i++;
				}

				// If at most 5 bytes were written since the table start, a fixed string is
				// appended.
				if (writer.BuildActivity.Position - offset <= 5)
				{
					Resource.DetachQueue(writer.BuildActivity, FileCollection.DetachQueue(486964));
				}
			}

			return offset;
		}

		/// <summary>
		/// Writes number big-endian across the whole buffer, most significant byte first; for
		/// example, 0x1234 into 3 bytes gives 00 12 34. Bytes above the buffer length are dropped.
		/// </summary>
		private void ViewMemory(long number, byte[] writebuff)
		{
			byte b;
			for (int i = 0; i < writebuff.Length; i++)
			{
				b = (byte) (number & 0xFF);
				writebuff[writebuff.Length - i - 1] = b;
				number = number >> 8;
			}
		}

		/// <summary>
		/// Builds the cross-reference stream for the original layout, covering every slot from 0.
		/// The last slot receives the stream's own start offset, and the field width is the byte
		/// count of that value. For example, 70000 (0x11170) needs 3 bytes, so W becomes [1 3 1].
		/// </summary>
		private PdfCosStream DisposeXmlFile(QueueInvoker writer, long offsetStreamMaxNumber)
		{
			writer.DisconnectPlugin[writer.DisconnectPlugin.Length - 1] = offsetStreamMaxNumber;
			long maxVal = writer.DisconnectPlugin[writer.DisconnectPlugin.Length - 1];
			int numberOfBytes = 0;

			while (maxVal > 0)
			{
				numberOfBytes++;
				maxVal >>= 8;
			}

			byte[] writeBuff = new byte[numberOfBytes];

			PdfBlockStream codedCrossReference = new PdfBlockStream();

			// Entry 0 is the free-list head: type 0, 0xFFFF in the middle field, and 0 in the last
			// field.
			codedCrossReference.WriteByte((byte) 0); // free object, obj 0 offset is 0
			ViewMemory(0xFFFF, writeBuff);
			codedCrossReference.Write(writeBuff, 0, numberOfBytes);
			codedCrossReference.WriteByte((byte) 0);

			byte referenceType = 0;
			byte generation = 0;

			for (int i = 1; i < writer.DisconnectPlugin.Length; i++)
			{
				referenceType = 1;
				generation = 0;

				long offset = writer.DisconnectPlugin[i];
				// Negative slots were written by SortWindow as -((stream number << 8) + index) and
				// become type 2 entries. For example, stream 10 with index 3 is stored as -2563,
				// and 2563 splits into 3 for the last field and 10 for the middle field.
				if (offset < 0)
				{
					offset = -offset;
					generation = (byte) (offset & 0xFF);
					offset >>= 8;
					referenceType = 2;
				}

				codedCrossReference.WriteByte(referenceType);
				ViewMemory(offset, writeBuff);
				codedCrossReference.Write(writeBuff, 0, numberOfBytes);
				codedCrossReference.WriteByte(generation);
			}

			PdfCosStream trailerStream = new PdfCosStream();
			// The stream takes the next object number, and ListDatabase advances past it.
			writer.ListDatabase = trailerStream.DeleteXmlFile(writer, writer.ListDatabase);
			trailerStream.InternalStream = Filter.BuildActivity(codedCrossReference);

			trailerStream[PdfNames.Filter] = PdfNames.FlateDecode;

			trailerStream[PdfNames.Type] = PdfNames.XRef;

			trailerStream[PdfNames.W] = new PdfCosArray(new double[] { 1, numberOfBytes, 1 });

			// Index [0 count] covers every slot in a single section.
			PdfCosArray index = new PdfCosArray();
			index.Add(new PdfCosNumber(0));
			index.Add(new PdfCosNumber(writer.DisconnectPlugin.Length));
			trailerStream[PdfNames.Index] = index;

			if (this._trailerDictionary != null)
			{
				trailerStream[PdfNames.Info] = this._trailerDictionary;
			}

			return trailerStream;
		}

		/// <summary>
		/// Builds the cross-reference stream for update saves. The field width comes from the
		/// largest slot value, slot 0 included. Sections are the contiguous runs of non-zero slots,
		/// as in QuoteNode, and each run's first number and length are added to Index. Every entry
		/// is type 1 with a last field of 0.
		/// </summary>
		private PdfCosStream UpdateDisk(QueueInvoker writer)
		{
			long offsetStreamMaxNumber = writer.DisconnectPlugin[0];
            int i;
            for (i = 1; i < writer.DisconnectPlugin.Length; i++)
            {
                if (writer.DisconnectPlugin[i] > offsetStreamMaxNumber)
                {
                    offsetStreamMaxNumber = writer.DisconnectPlugin[i];
                }
            }

			int numberOfBytes = 0;

			// Counts the bytes the largest value needs; for example, a largest offset of 300
			// (0x12C) gives 2 bytes.
			while (offsetStreamMaxNumber > 0)
			{
				numberOfBytes++;
				offsetStreamMaxNumber >>= 8;
			}

			byte[] writeBuffer = new byte[numberOfBytes];
			PdfCosArray index = new PdfCosArray();

			PdfBlockStream codedCrossReferenceTable = new PdfBlockStream();

			i = 1;
			while (i < writer.DisconnectPlugin.Length)
			{
				if (writer.DisconnectPlugin[i] != 0)
				{
					//write section header
					int sectionLength = 0;
					int j = i;
					while (j < writer.DisconnectPlugin.Length && writer.DisconnectPlugin[j] != 0)
					{
						sectionLength++;
						j++;
					}

					index.Add(new PdfCosNumber(i));
					index.Add(new PdfCosNumber(sectionLength));

					//write compressed xref stream
					j = i;
					for (; j < i + sectionLength; j++)
					{
						codedCrossReferenceTable.WriteByte(1);

						long number = writer.DisconnectPlugin[j];
						this.ViewMemory(number, writeBuffer);

						codedCrossReferenceTable.Write(writeBuffer, 0, numberOfBytes);
						codedCrossReferenceTable.WriteByte(0);
					}

					i += sectionLength;
				}

				i++;
			}

			PdfCosStream trailerStream = new PdfCosStream();
			writer.ListDatabase = trailerStream.DeleteXmlFile(writer, writer.ListDatabase);
			trailerStream.InternalStream = Filter.BuildActivity(codedCrossReferenceTable);

			trailerStream[PdfNames.Filter] = PdfNames.FlateDecode;

			trailerStream[PdfNames.Type] = PdfNames.XRef;

			trailerStream[PdfNames.W] = new PdfCosArray(new double[] { 1, numberOfBytes, 1 });
			trailerStream[PdfNames.Index] = index;

			if (this._trailerDictionary != null)
			{
				trailerStream[PdfNames.Info] = this._trailerDictionary;
			}

			return trailerStream;

		}

		/// <summary>
		/// Packs the given objects into object streams, up to 256 objects per stream. A separate
		/// writer serialises each object into objectStreamContents while the header text collects a
		/// formatted pair of its number and position. Every packed object's slot gets the negative
		/// encoding that DisposeXmlFile decodes. When a batch closes, the header and contents are
		/// compressed into a new ObjStm stream numbered objectNumber, and objectNumber advances.
		/// </summary>
		private List<PdfCosStream> SortWindow(QueueInvoker writer, List<ImageConverter> writtenObjects, ref long objectNumber)
		{
			List<PdfCosStream> objStreams = new List<PdfCosStream>();
			int numOfStreamedCosObjects = 0;
			PdfBlockStream objectStreamContents = new PdfBlockStream();
			QueueInvoker streamObjectsWriter = new QueueInvoker(this._gen.Next(), objectStreamContents, new BuilderLayout(), false);
			StringBuilder streamObjectsIndexOffset = new StringBuilder();

			for (int i = 0; i < writtenObjects.Count; i++)
			{
				streamObjectsIndexOffset = streamObjectsIndexOffset.AppendFormat(FileCollection.DetachQueue(486973), writtenObjects[i].Number, objectStreamContents.Position);

				PdfCosDictionaryContainer isDictionaryContainer = writtenObjects[i] as PdfCosDictionaryContainer;
				if (isDictionaryContainer != null)
				{
					isDictionaryContainer.FreeDialog(streamObjectsWriter, 0);
				}
				else
				{
					PdfCosArrayContainer isArrayContainer = writtenObjects[i] as PdfCosArrayContainer;
					if (isArrayContainer != null)
					{
						isArrayContainer.TestToolbox(streamObjectsWriter, 0);
					}
				}

				// Encodes the stream number and index: for example, objectNumber 50 with index 3
				// stores -(12800 + 3) = -12803. The index never exceeds 255, so it fits the low
				// byte.
				writer.DisconnectPlugin[writtenObjects[i].Number] = -((objectNumber << 8) + numOfStreamedCosObjects);

				numOfStreamedCosObjects++;

				// Closes the batch after the 256th object or at the last object. For example, 300
				// objects starting at 50 fill stream 50 with 256 objects and stream 51 with 44,
				// leaving objectNumber at 52.
				if (numOfStreamedCosObjects > 255 || i == writtenObjects.Count - 1)
				{
					//create object stream object and write to it
					PdfCosStream objectStream = new PdfCosStream();
					byte[] indbuf = MenuResolver.CheckDatabase.AllocateReference(streamObjectsIndexOffset.ToString());
					PdfBlockStream compressedOutput = new PdfBlockStream();
					ConfigQueue compressedWriter = new ConfigQueue(compressedOutput);
					compressedWriter.JoinPlugin(new MemoryStream(indbuf));
					objectStreamContents.Position = 0;
					compressedWriter.JoinPlugin(objectStreamContents);
					compressedWriter.PrintDockingPane();

					objectStream.InternalStream = compressedOutput;
					objectStream[PdfNames.Filter] = PdfNames.FlateDecode;
					objectStream[PdfNames.Type] = PdfNames.ObjStm;
					objectStream[PdfNames.N] = new PdfCosNumber(numOfStreamedCosObjects);
					// First is the length of the header text, which precedes the object data in
					// the stream.
					objectStream[PdfNames.First] = new PdfCosNumber(streamObjectsIndexOffset.Length);

					long objStreamObjectNumber = objectStream.AssignObjectNumber(streamObjectsWriter, objectNumber);
					objStreams.Add(objectStream);

					// The contents and header are cleared for the next batch.
					objectStreamContents.SetLength(0);
					numOfStreamedCosObjects = 0;
					objectNumber++;
					StringBuilder clearObjLengths = streamObjectsIndexOffset.Remove(0, streamObjectsIndexOffset.Length);
				}
			}

			return objStreams;
		}
	}
}
