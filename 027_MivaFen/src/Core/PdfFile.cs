/*
 * Reads a PDF byte stream through the parser held in mParser and turns its catalog, pages,
 * annotations, outlines, destinations and metadata into the library's page and document objects.
 * It also writes a catalog back out, either as a complete file or as an incremental section
 * appended to an existing one. Every extraction method needs a constructor to have opened the
 * stream first, because they all query mParser. Page references in destinations, outlines, links
 * and widget actions are rewritten from object references to zero-based page indexes through the
 * parser's ViewDomain lookup. Writing runs in a fixed order: header, numbered objects,
 * cross-reference table or stream, trailer, then the startxref tail, with each object's offset
 * kept in the context's DeleteNode array under its object number. For piecewise writing,
 * EnableAssembly numbers the page tree and returns the context that AllocateCondition continues
 * numbering from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Core.Security;
using MivaFen.Destinations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Core
{
	/// <summary>
	/// Provides methods for extracting data from Adobe Portable Document Format files.
	/// </summary>
	public class PdfFile
	{
		/// <summary>
		/// Seeds the FunctionContext that CreateObjectStreams builds; each constructor creates a
		/// new one through CleanSolution.
		/// </summary>
		private System.Random mRandomizer;
		/// <summary>
		/// Set only by OpenDocumentWithFeatures. A negative value means the parsed file ended in a
		/// cross-reference stream, and the incremental writers then emit a stream instead of a
		/// table. WriteTrailer writes its absolute value as Prev.
		/// </summary>
		private long mPrevXrefOffset;
		/// <summary>
		/// The document catalog. It comes from the parser's SaveMenu after opening, or is built
		/// from scratch by the internal parameterless constructor.
		/// </summary>
		private Mono.PluginDesigner mDocumentRootDictionary;
		/// <summary>
		/// The information dictionary. It is null when the file has none, and every writer checks
		/// for null before numbering or writing it.
		/// </summary>
		private Cos.PdfCosDictionaryContainer mDocumentInformationDictionary;
		/// <summary>
		/// Filled from the security handler's CloseDockingPane only when a writer gets a non-null
		/// handler; it is then numbered, written unencrypted and linked from the trailer as
		/// Encrypt.
		/// </summary>
		private Cos.PdfCosDictionaryContainer mDocumentEncryptionDictionary;
		private PdfSecurityHandler mSecurityHandler;
		private Mono.AssistantInvoker mParser;
		/// <summary>
		/// Filled by WriteObjects only when keepObjectsList is true. Until then TestAction falls
		/// back to the parser's xref entries.
		/// </summary>
		private PdfXrefEntry[] mObjectsList;
		/// <summary>
		/// Extra bytes that WritePdfHeader writes right after the version line.
		/// </summary>
		private byte[] mHeaderContentBytes;
		/// <summary>
		/// Extra bytes that WriteTrailer writes between the startxref offset and the final %%EOF.
		/// </summary>
		private byte[] mFooterContentBytes;

		#region Constructors

		/// <summary>
		/// Represents a new instance of the PdfFile class for the specified file.
		///
		/// </summary>
		/// <param name="stream">Stream to open as Adobe PDF file for reading.</param>
		/// <exception cref="PdfException">Thrown when the PDF file is invalid.  </exception>
		public PdfFile(Stream stream) : this(stream, null)
		{
		}

		/// <summary>
		/// Represents a new instance of the PdfFile class for the specified file and password.
		/// </summary>
		/// <param name="stream">Stream to open as Adobe PDF file for reading.</param>
		/// <param name="password">A password used to unlock encoded PDF file. This parameter is optional.</param>
		/// <exception cref="PdfException">Thrown when the PDF file is invalid.</exception>
		public PdfFile(Stream stream, string password)
		{
			// This path runs only OpenDocument, not the extra parser steps OpenFullDocument adds.
			// It does not check for an empty stream, and parser exceptions reach the caller
			// without being wrapped.
			OpenDocument(stream, password);

            // The parser exposes the catalog, the information dictionary and the security handler
            // once OpenDocument has run. Copying them into fields lets later calls use them
            // without asking the parser again.
            mDocumentRootDictionary = mParser.SaveMenu;
			this.mDocumentInformationDictionary = mParser.DisconnectToolbar;
			this.mSecurityHandler = mParser.AddWindow;
			mRandomizer = CleanSolution();
		}

		internal PdfFile()
		{ 
			// Starts from an empty document: a Catalog whose Pages node has Count 0. No parser is
			// created here, so members that read mParser need CloneReference to assign one first.
			Cos.PdfCosDictionaryContainer pagesDict = new Cos.PdfCosDictionaryContainer();
			pagesDict[PdfNames.Type] = PdfNames.Pages;
			pagesDict[PdfNames.Count] = new PdfCosNumber(0);

			this.mDocumentRootDictionary = new Mono.PluginDesigner();
			this.mDocumentRootDictionary[PdfNames.Type] = PdfNames.Catalog;
			// WritePdfHeader drops the first character of the version's string form, in line with
			// its own default "/1.4".
			this.mDocumentRootDictionary[PdfNames.Version] = new PdfCosName("1.4");
			this.mDocumentRootDictionary[PdfNames.Pages] = pagesDict;

            mRandomizer = CleanSolution();
		}

		internal PdfFile(System.IO.Stream stream, string password, PdfDocumentFeatures features)
		{ 
			// When features is non-null, only the selected catalog parts and pages are loaded and
			// the previous xref offset is recorded. When it is null, the whole document is opened.
			SortBuilder(stream, password, features);
		}

		#endregion Constructors

		public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(System.IO.Stream stream, out int keySize)
		{
			// The result stays None, and keySize stays 0, when the parser finds no security
			// handler.
			PdfEncryptionAlgorithm encryptionAlgorithm = PdfEncryptionAlgorithm.None;
			keySize = 0;
			long save = stream.Position;
			// A throwaway parser is used, so probing leaves no state behind in any PdfFile
			// instance.
			Mono.AssistantInvoker parser = new Mono.AssistantInvoker(stream);
			// The first attempt to locate the file structure is ChangeComponent. If it fails,
			// PublishActivator retries from the saved start position. The security handler is set
			// up only when one of the two succeeds.
			bool result = parser.ChangeComponent(null, false);
			if (!result)
			{
				result = parser.PublishActivator(save);
			}
			bool res = false;
			if (result)
			{
				res = parser.NavigateLine("", 0);
			}
			// The caller's stream position is restored, so the same stream can be probed again or
			// opened afterwards.
			stream.Position = save;

			// Handlers are mapped by runtime type. ConfigEventArgs is the handler type the writers
			// use for unencrypted output, so it reports None. RC4 and AES also report their key
			// size, and any other handler type reports Unknown.
			if (parser.AddWindow != null)
			{
				if (parser.AddWindow is ConfigEventArgs)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.None;
				}
				else if (parser.AddWindow is PdfRc4SecurityHandler)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.RC4;
					keySize = (parser.AddWindow as PdfRc4SecurityHandler).KeySize;
				}
				else if (parser.AddWindow is PdfAesSecurityHandler)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.AES;
					keySize = (parser.AddWindow as PdfAesSecurityHandler).KeySize;
				}
				else
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.Unknown;
				}
			}
			return encryptionAlgorithm;
		}

		public static bool IsPdfFileEncrypted(System.IO.Stream stream)
		{
			int k = 0;
			// Unknown also counts as encrypted, because only None makes this false.
			return GetPdfFileEncryptionAlgorithm(stream, out k) != PdfEncryptionAlgorithm.None;
		}

		public static bool IsPdfFileUserPassword(System.IO.Stream stream, string password)
		{
			// Password type 1 is passed for the user password; IsPdfFileOwnerPassword passes 2
			// through the same CheckPassword path.
			return CheckPassword(stream, password, 1);
		}

		public static bool IsPdfFileOwnerPassword(System.IO.Stream stream, string password)
		{
			return CheckPassword(stream, password, 2);
		}

		private static bool CheckPassword(System.IO.Stream stream, string password, int passwordType)
		{
			bool valdiated = false;
			long save = stream.Position;
			// The probe mirrors GetPdfFileEncryptionAlgorithm: the same two attempts to locate the
			// structure, then NavigateLine with the given password and type. If the structure
			// cannot be located, the result is false and no check runs.
			Mono.AssistantInvoker parser = new Mono.AssistantInvoker(stream);
			bool result = parser.ChangeComponent(password, false);
			if (!result)
			{
				result = parser.PublishActivator(save);
			}
			if (result)
			{
				valdiated = parser.NavigateLine(password, passwordType);
			}
			// The position is restored on every return path that does not throw.
			stream.Position = save;
			return valdiated;
		}

		/// <summary>
		/// Gets total number of COS objects (not only indirect but all, so be careful and do not confuse it with PageCount property)
		/// </summary>
		/// <returns>total number of COS objects.</returns>
		public int GetCosObjectCount()
		{
			// The count is the length of the parser's xref entry array, which GetCosObjectByNumber
			// indexes by object number. It therefore includes slot 0 and any empty slots.
			return mParser.HideQueue.Length;
		}

		/// <summary>
		/// Returns a Common Object Structure object based on object number.
		/// </summary>
		/// <param name="objectNumber">The object number of the object to return.</param>
		/// <param name="loadStreamContent">Specifies whether to load stream content if it was not loaded yet or not.</param>
		/// <returns>The COS object with the specified number, or null if there is no such object.</returns>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
		{
			PdfCosObject pdfCosObject = null;
			// Numbers at or past the array length, and slots holding no entry, give null instead
			// of throwing.
			if (objectNumber < mParser.HideQueue.Length)
			{
				PdfXrefEntry entry = mParser.HideQueue[objectNumber];
				if (entry != null)
				{
					pdfCosObject = entry.ReferencedObject;
					PdfCosStream stream = pdfCosObject as PdfCosStream;
					// The entry is loaded on demand when nothing is cached yet, or when a cached
					// stream has FreeProject set and the caller asked for content. In every other
					// case the cached object is returned as is.
					bool loadStream = stream != null && stream.FreeProject && loadStreamContent;
					if (pdfCosObject == null || loadStream)
					{
						// The reference always uses generation 0. The loaded object is stored back
						// in the entry, so the next call returns it without parsing again.
						PdfCosIndirectReference reference = new PdfCosIndirectReference((int)objectNumber, 0);
						pdfCosObject = mParser.TestMenuItem(reference, mSecurityHandler, loadStreamContent, "");
						entry.ReferencedObject = pdfCosObject;
					}
				}
			}
			return pdfCosObject;
		}

		/// <summary>
		/// Extract document information.
		/// </summary>
		/// <returns>Document information.</returns>
		public PdfDocumentInformation ExtractDocumentInformation()
		{
			// Null is returned when the file has no information dictionary. Otherwise the wrapper
			// is built over the same dictionary the writers use.
			PdfDocumentInformation retValue = null;
			if (mDocumentInformationDictionary != null)
			{
				retValue = new PdfDocumentInformation(mDocumentInformationDictionary);
			}
			return retValue;
		}

		/// <summary>
		/// Extracts document Xmp metadata stored in document.
		/// </summary>
		/// <returns>Xmp metadata stored in document. If metadata is not found, returns null.</returns>
		public string ExtractXmpMetadata()
		{
			string retValue = null;
			// The Metadata entry may hold the stream directly or an indirect reference. The
			// reference case is resolved through GetCosObjectByNumber, which also loads the stream
			// content.
			PdfCosStream metadataStream = mParser.SaveMenu[PdfNames.Metadata] as PdfCosStream;
			if (metadataStream == null)
			{
				PdfCosIndirectReference reference = mParser.SaveMenu[PdfNames.Metadata] as PdfCosIndirectReference;
				if (reference != null)
				{
					metadataStream = GetCosObjectByNumber((uint)reference.ObjectNumber) as PdfCosStream;
				}
			}
			if (metadataStream != null)
			{
				// The decoded bytes are read as UTF-8. A file with no Metadata stream gives null,
				// not an empty string.
				byte[] data = (metadataStream.DecodedStream as PdfBlockStream).ToArray();
				retValue = Encoding.UTF8.GetString(data, 0, data.Length);
			}
			return retValue;
		}

		/// <summary>
		/// Extracts page content of specified page. Note, that extracted page content will contain content streams
		/// of all layers, including optional layers of all types, if document uses such.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number to extract.</param>
		/// <param name="includeAnnotations">Specifies whether to include page annotations to extracted page content.</param>
		/// <param name="includeFormFields">Specifies whether to include page interactive form fields to page content or not.</param>
		/// <returns>Page content of specified page.</returns>
		public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
		{
			return ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
		}

		/// <summary>
		/// Extracts page content of specified page. Note, that extracted page content will contain content streams
		/// of all layers, including optional layers of all types, if document uses such.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number to extract.</param>
		/// <param name="clipRectangle">Page clip rectangle. Content will be extracted from the page clip rectangle area.</param>
		/// <param name="includeAnnotations">Specifies whether to include page annotations to extracted page content.</param>
		/// <param name="includeFormFields">Specifies whether to include page interactive form fields to page content or not.</param>
		/// <returns>Page content of specified page.</returns>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
		{
            // Every later step changes this page dictionary in place: the clip writes CropBox, the
            // flattening rewrites Contents, and Annots is cleared.
            Cos.PdfCosDictionary pageDict = this.mParser.HideGroup(pageNumber);
            PdfPageContent retValue = null;
			if (clipRectangle != null)
			{
				// The clip is taken relative to CropBox when the page has one, and relative to
				// MediaBox otherwise. The four array elements are read as left, top, right, bottom
				// in that order.
				var mediaRect = pageDict[PdfNames.CropBox] as PdfCosArray;
				if (mediaRect == null)
				{
					mediaRect = pageDict[PdfNames.MediaBox] as PdfCosArray;
				}

				double pageLeft = mediaRect.GetElementAsNumber(0);
				double pageTop = mediaRect.GetElementAsNumber(1);
				double pageRight = mediaRect.GetElementAsNumber(2);
				double pageBottom = mediaRect.GetElementAsNumber(3);
				// The rotation defaults to 0 when the page has no Rotate entry. It is passed with
				// the box so PathQueue.CloneDirectory can map the clip corners into the page's own
				// coordinate space.
				int rotation = pageDict.ChangeConnection(PdfNames.Rotate, 0);

				// Two opposite corners of the clip are converted: top-left, and top-left plus
				// width and height. For example, a clip at (10, 20) sized 100×50 converts the
				// points (10, 20) and (110, 70).
				PdfPoint corner1 = PathQueue.CloneDirectory(new PdfPoint(clipRectangle.Left, clipRectangle.Top), pageLeft, pageTop, pageRight, pageBottom, rotation);
				PdfPoint corner2 = PathQueue.CloneDirectory(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), pageLeft, pageTop, pageRight, pageBottom, rotation);

				PdfStandardRectangle rect = new PdfStandardRectangle(corner1.X, corner1.Y, corner2.X, corner2.Y);

				// The clip takes effect only through the new CropBox. The content streams
				// themselves are left untouched.
				pageDict[PdfNames.CropBox] = rect.CloneDirectory;
			}

			// When either flag is set, visible annotations are rendered into one extra content
			// stream and appended after the page's own content.
			if (includeAnnotations || includeFormFields)
			{
				{
					PdfCosStream hackStream = null;
					// A Contents array is copied into a new array before anything is inserted, so
					// the array object originally stored on the page is not changed. A single
					// stream is wrapped in a new array.
					PdfCosArray contentsArray = pageDict[PdfNames.Contents] as PdfCosArray;
					if (contentsArray == null)
					{
						contentsArray = new PdfCosArray();
						if (pageDict[PdfNames.Contents] != null)
						{
							contentsArray.Add(pageDict[PdfNames.Contents]);
						}
					}
					else
					{
						PdfCosArray newArray = new PdfCosArray();
						newArray.AddRange(contentsArray);
                        pageDict[PdfNames.Contents] = newArray;
						contentsArray = newArray;
					}

					if (hackStream == null)
					{
						// This stream collects every rendered appearance. It is tagged with a
						// custom key, which the page content consumer can use to tell it apart
						// from the page's own streams.
						hackStream = new PdfCosStream();
						hackStream[PdfCustomNames.firstNode] = PdfCustomNames.lastCaption;
						hackStream.InternalStream = new PdfBlockStream();
					}

					// hasAnnots records whether anything was rendered. Without it, no q/Q wrapper
					// and no extra stream are added.
					bool hasAnnots = false;
					int i = 0;
					PdfCosArray annotationsArray = pageDict[PdfNames.Annots] as PdfCosArray;
					if (annotationsArray != null)
					{
						if (annotationsArray.Length > 0)
						{
							if (includeAnnotations)
							{
							    // The index advances only when the current element is kept. Remove
							    // shifts the later elements down, so after a removal the same
							    // index already points at the next annotation.
							    while (i < annotationsArray.Length)
							    {
							        Cos.PdfCosDictionary annotDict = annotationsArray[i] as Cos.PdfCosDictionary;
							        if (annotDict != null)
							        {
							            int flags = annotDict.ChangeConnection(PdfNames.F, 0);
							            // This pass takes every subtype except the one named by
							            // ClientSettings.CloneDirectory(12772); the form-field
							            // pass takes only that one. Annotations flagged NoView or
							            // Hidden are skipped in both passes.
							            if (annotDict.GetKeyValueAsString(PdfNames.Subtype, "") != Mono.ClientSettings.CloneDirectory(12772) &&
                                            ((flags & (int) PdfAnnotationFlag.NoView) != (int) PdfAnnotationFlag.NoView) && ((flags & (int) PdfAnnotationFlag.Hidden) != (int) PdfAnnotationFlag.Hidden))
							            {
							                annotDict[PdfNames.P] = pageDict;

							                // The annotation's P entry is pointed at this page
							                // before its appearance is drawn into the collecting
							                // stream.
							                Mono.IconStack.ReplaceGroup(null, annotDict, hackStream.InternalStream, false, false);
							                hasAnnots = true;
							                // A rendered annotation is taken out of the array, so
							                // the form-field pass below never draws it again.
							                annotationsArray.Remove(annotDict);
							            }
							            else
							            {
							                // Skipped annotations stay in the array; the loop just
							                // moves past them.
							                i++;
							            }
							        }
							        else
							        {
							            i++;
							        }
							    }
							}

							// The form-field pass restarts at index 0, because the annotation pass
							// may have shortened the array.
							if (includeFormFields)
							{
								i = 0;
                                while (i < annotationsArray.Length)
                                {
                                    Cos.PdfCosDictionary annotDict = annotationsArray[i] as Cos.PdfCosDictionary;
                                    if (annotDict != null)
                                    {
                                        int flags = annotDict.ChangeConnection(PdfNames.F, 0);
                                        if (annotDict.GetKeyValueAsString(PdfNames.Subtype, "") == Mono.ClientSettings.CloneDirectory(12772) &&
                                            ((flags & (int)PdfAnnotationFlag.NoView) != (int)PdfAnnotationFlag.NoView) &&
                                            ((flags & (int)PdfAnnotationFlag.Hidden) != (int)PdfAnnotationFlag.Hidden))
                                        {
                                            annotDict[PdfNames.P] = pageDict;

                                            Mono.IconStack.ReplaceGroup(null, annotDict, hackStream.InternalStream, false, false);
                                            hasAnnots = true;
                                            annotationsArray.Remove(annotDict);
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
					}

					// Example: contents [C1, C2] become [q, C1, C2, Q, annotations]. The page
					// content runs inside a save/restore pair, so the annotation appearances start
					// from the page's initial graphics state.
					if (hasAnnots)
					{
						PdfCosStream stream1 = new PdfCosStream();
						stream1.InternalStream = new PdfBlockStream();
						BookmarkInvoker.CloneDirectory(stream1.InternalStream, "\nq ");
						contentsArray.Insert(0, stream1);

						PdfCosStream stream2 = new PdfCosStream();
						stream2.InternalStream = new PdfBlockStream();
						BookmarkInvoker.CloneDirectory(stream2.InternalStream, " Q\n");
						contentsArray.Add(stream2);
						contentsArray.Add(hackStream);
					}

					// A single original stream with nothing added stays as it was, because the new
					// array is stored only when it holds more than one element.
					if (contentsArray.Length > 1)
					{
                        pageDict[PdfNames.Contents] = contentsArray;
					}
				}
			}

			//remove annotations
			pageDict[PdfNames.Annots] = null;
			// Annots is cleared before the content is wrapped. Even with both flags off, the
			// extracted content carries no annotations.
			retValue = new PdfPageContent(pageDict);

            // Separation information is attached only when the page holds a dictionary under the
            // key from ClientSettings.CloneDirectory(486266). The parser is passed along so that
            // dictionary can resolve its references.
            PdfCosDictionary separationDict = pageDict[Mono.ClientSettings.CloneDirectory(486266)] as PdfCosDictionary;
            if (separationDict != null)
            {
                retValue.SeparationInfo = new PdfSeparationInfo(separationDict, mParser);
            }

            return retValue;
		}

		/// <summary>
		/// Extracts a page content of specified pages range from the PDF file. Note, that extracted page content will contain content streams
		/// of all layers, including optional layers of all types, if document uses such.
		/// </summary>
		/// <param name="fromPage">Zero-based page number to start range.</param>
		/// <param name="toPage">Zero-based page number to end range.</param>
		/// <param name="includeAnnotations">Specifies whether to include page annotations to extracted page content.</param>
		/// <param name="includeFormFields">Specifies whether to include page interactive form fields to extracted page content or not.</param>
		/// <returns>Pages content of specified pages range.</returns>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
		{
			List<PdfPageContent> pageContents = new List<PdfPageContent>();
			// Both ends are inclusive and are not validated or swapped here. When fromPage is
			// greater than toPage, the loop never runs and the result is an empty array.
			for (int i = fromPage; i <= toPage; i++)
			{
				PdfPageContent pageContent = ExtractPageContent(i, includeAnnotations, includeFormFields);
				pageContents.Add(pageContent);
			}
			return pageContents.ToArray();
		}

		/// <summary>
		/// Extracts optional content group names, that are defined in the specified page.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number.</param>
		/// <returns>Optional content group names for specified page.</returns>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			// InsertEmulator is the page count also returned by PageCount, so valid indexes run
			// from 0 to PageCount − 1.
			if (pageNumber < 0 || pageNumber >= mParser.InsertEmulator)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486180));
			}
			// One page dictionary is requested, and it is read from index 0 of the result.
			PdfCosDictionary[] pageArray = mParser.ResolveEmulator(new int[] { pageNumber }, true, false);
			List<string> names = new List<string>();
			// Property entries that are not direct dictionaries are skipped by these pattern
			// checks, as are pages without Resources or Properties.
			if (pageArray[0][PdfNames.Resources] is Cos.PdfCosDictionary resourcesDict)
			{
				if (resourcesDict[PdfNames.Properties] is Cos.PdfCosDictionary propertiesDict)
				{
					foreach (string name in propertiesDict.Keys)
					{
						if (propertiesDict[name] is Cos.PdfCosDictionary ocDict)
						{
							// Only properties whose Type equals the string from
							// ClientSettings.CloneDirectory(12739) contribute a name. A missing
							// Name entry adds an empty string.
							if (ocDict.GetKeyValueAsString(PdfNames.Type, "") == Mono.ClientSettings.CloneDirectory(12739))
							{
								string nameStr = ocDict.GetKeyValueAsString(PdfNames.Name, "");
								names.Add(nameStr);
							}
						}
					}
				}
			}

			// A page with no matching groups gives null, not an empty array.
			if (names.Count > 0)
			{
				return names.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Extracts define optional content group from the specified page.
		/// </summary>
		/// <param name="pageNumber">Zero-based page number to search for optional content group to be extracted.</param>
		/// <param name="ocgName">Optional content group in the page to be extracted.</param>
		/// <returns>The optional content group content without parent resources and other page dictionary keys, or null if ocgName is not found in specified page.</returns>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent ocgContent = null;
			// There is no page range check here, unlike ExtractPageOptionalContentGroupNames;
			// HideGroup gets the index directly.
			Cos.PdfCosDictionary pageDict = this.mParser.HideGroup(pageNumber);
            // Contents may be an array or a single stream. A single stream is wrapped so the loop
            // below handles both shapes alike.
            var content = pageDict[PdfNames.Contents] as PdfCosArray;
			if (content == null)
			{
				var contentStream = pageDict[PdfNames.Contents] as PdfCosStream;
				if (contentStream != null)
				{
					content = new PdfCosArray();
					content.Add(contentStream);
				}
			}
			if (content != null)
			{
				// The content parser is given the group name and the page dictionary. It runs over
				// every content stream in order, and its output collects the operators it keeps
				// for that group.
				SolutionType contentParser = new SolutionType(null, null);
                contentParser.QuoteCommand = ocgName;
				contentParser.Context = pageDict;
				for (int i = 0; i < content.Length; i++)
				{
					PdfCosStream streamObject = content[i] as PdfCosStream;
					if (streamObject != null)
					{
						// Array elements that are not streams are skipped. Each call gets a new
						// empty set.
						contentParser.ParseContent(streamObject.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}
				// HandleEndParsing runs once, after every stream has been parsed.
				contentParser.HandleEndParsing();
				// Null is returned when the parser produced no output, which includes a group name
				// that does not occur on the page.
				if (contentParser.ResolveAssistant.Length > 0)
				{
					contentParser.ResolveAssistant.Position = 0;
					PdfCosStream contentStream = new PdfCosStream();
					// The output stream is rewound before it is compressed, so compression reads
					// it from its first byte. The result is declared FlateDecode.
					contentStream.InternalStream = Filter.UncheckNode(contentParser.ResolveAssistant);
					contentStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// The result is a new dictionary. Only Contents, the parser's Resources and
					// the page's MediaBox, CropBox and Rotate are copied, so other page keys and
					// the parent resources are left out.
					ocgContent = new PdfPageOptionalContent(new Cos.PdfCosDictionary()
					{
						[PdfNames.Contents] = contentStream,
						[PdfNames.Resources] = contentParser.NavigateNode,
						[PdfNames.MediaBox] = pageDict[PdfNames.MediaBox],
						[PdfNames.CropBox] = pageDict[PdfNames.CropBox],
						[PdfNames.Rotate] = pageDict[PdfNames.Rotate],
					});
				}
			}
			return ocgContent;
		}

		/// <summary>
		/// Extracts page specified by page number.
		/// </summary>
		/// <param name="pageNumber">Zero-based number of the page to extract.</param>
		/// <returns>Extracted page from PDF file.</returns>
		public PdfPage ExtractPage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= mParser.InsertEmulator)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486180));
			}
			// The single-page case shares CloneTextFile with ExtractPages, passing newObject
			// false.
			PdfPage[] page = CloneTextFile(new int[] { pageNumber }, false);
			return page[0];
		}

		/// <summary>
		/// Extracts specified page range from the PDF file.
		/// </summary>
		/// <param name="fromPage">Zero-based page number to start range.</param>
		/// <param name="toPage">Zero-based page number to end range.</param>
		/// <returns>Extracted pages from PDF file.</returns>
		public PdfPage[] ExtractPages(int fromPage, int toPage)
		{
			if (fromPage < 0 || fromPage >= mParser.InsertEmulator)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486297));
			}
			if (toPage < 0 || toPage >= mParser.InsertEmulator)
			{
				throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486314));
			}
			// Reversed bounds are swapped rather than rejected, so ExtractPages(5, 2) returns
			// pages 2, 3, 4 and 5 in ascending order.
			if (fromPage > toPage)
			{
                int tmp = fromPage;
                fromPage = toPage;
                toPage = tmp;
            }
			// Both ends are inclusive: pages 2 to 5 give an array of 4 indexes.
			int[] pagesArray = new int[(toPage - fromPage) + 1];

			for (int i = 0; i < pagesArray.Length; i++)
			{
                pagesArray[i] = fromPage + i;
            }
			return CloneTextFile(pagesArray, false);
		}

        /// <summary>
        /// Extracts information related to the specified page.
        /// </summary>
        /// <param name="pageNumber">Zero-based number of the page to extract.</param>
        /// <returns>Extracted page information.</returns>
        public PdfPageInfo ExtractPageInfo(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.mParser.InsertEmulator) 
            {
                throw new ArgumentOutOfRangeException(Mono.ClientSettings.CloneDirectory(486180));
            }
            // The call matches the one in CloneTextFile except that the second argument is false.
            PdfCosDictionary[] dicts = this.mParser.ResolveEmulator(new int[] { pageNumber }, false, false);
            PdfPageInfo retValue = new PdfPageInfo(dicts[0]);
            PdfCosDictionary separationDict = dicts[0][Mono.ClientSettings.CloneDirectory(486266)] as PdfCosDictionary;
            if (separationDict != null)
            {
                retValue.SeparationInfo = new PdfSeparationInfo(separationDict, this.mParser);
            }
            return retValue;
        }

        
        internal PdfPage[] CloneTextFile(int[] pageNumbers, bool newObject)
		{
			// The parser returns one dictionary per requested index, in the same order, so
			// pages[i] belongs to pageNumbers[i].
			Cos.PdfCosDictionary[] pages = this.mParser.ResolveEmulator(pageNumbers, true, newObject);
			PdfCosDictionary pageDict = null;
			PdfPage[] retValue = new PdfPage[pageNumbers.Length];

			for (int i = 0; i < retValue.Length; i++)
			{
				pageDict = pages[i];
				pageDict.FindDeployment(PdfNames.Parent);
				// Missing CropBox and Rotate entries are filled in, CropBox with the MediaBox
				// value and Rotate with 0, so every extracted page dictionary carries explicit
				// values for both.
				if (pageDict[PdfNames.CropBox] == null)
				{
					pageDict[PdfNames.CropBox] = pageDict[PdfNames.MediaBox];
				}
				if (pageDict[PdfNames.Rotate] == null)
				{
					pageDict[PdfNames.Rotate] = new PdfCosNumber(0);
				}
				PdfPage page = new PdfPage(pageDict as PdfCosDictionaryContainer, 3, true, true);
				// Setup runs in this order. The destination and widget-action rewrites read
				// page.Annotations and page.Fields, so they come after the page object is built,
				// and the two parser-driven calls surround them.
				page.UpdateNetwork(this.mParser);
				ResolveLinkDestinations(page);
				page.DeleteIcon(mParser.SplitSymbol);
				ResolveWidgetActions(page);
				page.PublishMenuItem(mParser.IncreasePackage);

				retValue[i] = page;
			}

			return retValue;
		}

		private void ResolveLinkDestinations(PdfPage pageObject)
		{
			int i = 0;
			while (i < pageObject.Annotations.Count)
			{
				if (pageObject.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation linkObject = pageObject.Annotations[i] as PdfLinkAnnotation;
					// A direct Destination is tried first. Only when there is none is the
					// destination of a GoTo action used.
					var destination = linkObject.Destination as PdfPageDirectDestination;
					if (destination == null)
					{
						var actonObject = linkObject.Action as PdfGoToAction;
						if (actonObject != null)
						{
						    destination = actonObject.Destination as PdfPageDirectDestination;
						}
					}
					if (destination != null)
					{
						long objectNumber = -1;
						// The target page is element 0 of the destination array. It can be an
						// indirect reference or an already loaded dictionary that remembers its
						// original object number; anything else leaves objectNumber at −1 and
						// nothing changes.
						var refItem = destination.ListPage[0] as PdfCosIndirectReference;
						if (refItem != null)
						{
							objectNumber = refItem.ObjectNumber;
						}
						else
						{
							var dic = destination.ListPage[0] as PdfCosDictionaryContainer;
							if (dic != null)
							{
								objectNumber = dic.OriginalObjectNumber;
							}
						}
						if (objectNumber != -1)
						{
							int pageIndex = mParser.ViewDomain(objectNumber);
							// A negative index means the object is not a known page, and the
							// destination is then left as found. Example: a reference to object 12
							// that ViewDomain maps to index 3 becomes the number 3 inside a
							// PdfPageNumberDestination.
							if (pageIndex >= 0)
							{
								destination.ListPage[0] = new PdfCosNumber(pageIndex);
								PdfPageNumberDestination destObj = new PdfPageNumberDestination(destination.ListPage);
								linkObject.Destination = destObj;
							}
						}
					}
				}
				i++;
			}
		}

		private void ResolveWidgetActions(PdfPage pageObject)
		{
			// The loop visits every widget of every field and covers eight trigger actions on
			// each. The `as` casts turn non-GoTo actions into null, which
			// ResolveGoToActionDestination ignores.
			for (int i = 0; i < pageObject.Fields.Count; i++)
			{
				int j = 0;
				while (j < pageObject.Fields[i].Widgets.Count)
				{
					PdfFieldWidget fieldWidget = pageObject.Fields[i].Widgets[j];
					ResolveGoToActionDestination(fieldWidget.MouseDown as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.MouseUp as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.MouseEnter as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.MouseLeave as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.PageOpen as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.PageClose as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.PageVisible as PdfGoToAction);
					ResolveGoToActionDestination(fieldWidget.PageInvisible as PdfGoToAction); j++;
				}
			}
		}

		/// <summary>
		/// Applies the same page-reference rewrite as ResolveLinkDestinations to one GoTo action; a
		/// null action or a destination of another type is left as is.
		/// </summary>
		private void ResolveGoToActionDestination(PdfGoToAction actionObject)
		{
			if (actionObject != null)
			{
				var destination = actionObject.Destination as PdfPageDirectDestination;
				if (destination != null)
				{
					long objectNumber = -1;
					var refItem = destination.ListPage[0] as PdfCosIndirectReference;
					if (refItem != null)
					{
						objectNumber = refItem.ObjectNumber;
					}
					else
					{
						var dic = destination.ListPage[0] as PdfCosDictionaryContainer;
						if (dic != null)
						{
							objectNumber = dic.OriginalObjectNumber;
						}
					}
					if (objectNumber != -1)
					{
						int pageIndex = mParser.ViewDomain(objectNumber);
						if (pageIndex >= 0)
						{
							destination.ListPage[0] = new PdfCosNumber(pageIndex);
							PdfPageNumberDestination destObj = new PdfPageNumberDestination(destination.ListPage);
							actionObject.Destination = destObj;
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts JavaScript code fragments embedded in the PDF file.
		/// </summary>
		/// <returns>JavaScript code fragments embedded in the PDF file.</returns>
		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
		{
			// The parser's EnableAssembly step runs before the catalog is wrapped, so the
			// collection is built after that step.
			mParser.EnableAssembly();
			return new PdfJavaScriptBlockCollection(mDocumentRootDictionary);
		}

		/// <summary>
		/// Extracts named destinations.
		/// </summary>
		/// <returns>Document named destinations.</returns>
		public PdfNamedDestinationCollection ExtractNamedDestinations()
		{
			return ExtractNamedDestinations(false);
		}

		/// <summary>
		/// Extracts named destinations with optional fast lookup specification.
		/// </summary>
		/// <param name="enableFastLookup">Determines whether to use fast lookup related to names tree.</param>
		/// <returns>Document named destinations.</returns>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
		{
			// AllocateCondition runs on the parser before the collection reads the catalog.
			mParser.AllocateCondition();
			var retValue = new PdfNamedDestinationCollection(mDocumentRootDictionary, enableFastLookup);
			for (int i = 0; i < retValue.Count; i++)
			{
				PdfPageDirectDestination obj = retValue[i].Destination as PdfPageDirectDestination;
				if (obj != null)
				{
					// Unlike link annotations, only indirect page references are rewritten here. A
					// dictionary in element 0 keeps its direct destination.
					var dirRef = obj.ListPage[0] as PdfCosIndirectReference;
					if (dirRef != null)
					{
						int pageIndex = mParser.ViewDomain(dirRef.ObjectNumber);
						if (pageIndex >= 0)
						{
							obj.ListPage[0] = new PdfCosNumber(pageIndex);
							PdfPageNumberDestination destObj = new PdfPageNumberDestination(obj.ListPage);
							retValue[i].Destination = destObj;
							obj = null;
						}
					}
				}
			}
			return retValue;
		}

		/// <summary>
		/// Extracts document file attachments.
		/// </summary>
		/// <returns>Document file attachments.</returns>
		public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
		{
			// GenerateImage(true) runs on the parser before the attachment collection reads the
			// catalog.
			mParser.GenerateImage(true);
			return new PdfDocumentFileAttachmentCollection(mDocumentRootDictionary);
		}

		/// <summary>
		/// Extracts document outlines.
		/// </summary>
		/// <returns>Document outlines.</returns>
		public PdfOutlineItemCollection ExtractOutlines()
		{
			// A temporary document provides an empty outline collection to fill. AddOutline is
			// cleared on the collection before it is returned, and the temporary document is then
			// dropped.
			PdfFixedDocument tmpDoc = new PdfFixedDocument();
            Cos.PdfCosDictionary outlinesDict = mParser.AllocateMethod();
			if (outlinesDict != null)
			{
				var first = outlinesDict[PdfNames.First] as Cos.PdfCosDictionary;
				LoadOutlineItems(first, tmpDoc.Outline);
			}
			PdfOutlineItemCollection retValue = tmpDoc.Outline;
			retValue.AddOutline = null;
			tmpDoc = null;

			return retValue;
		}

		/// <summary>
		/// Siblings are walked in a loop through Next, and children are loaded by recursion through
		/// First. Recursion depth therefore follows outline nesting, not the number of siblings.
		/// </summary>
		private void LoadOutlineItems(Cos.PdfCosDictionary itemDict, PdfOutlineItemCollection parent)
		{
			while (itemDict != null)
			{
				// The Next link is read before the item is built, so the walk does not depend on
				// anything PdfOutlineItem does to the dictionary.
				Cos.PdfCosDictionary nextDict = itemDict[PdfNames.Next] as Cos.PdfCosDictionary;

				PdfOutlineItem item = new PdfOutlineItem(itemDict);
				parent.Add(item);

				// Only indirect page references are converted to page numbers. A direct
				// Destination is tried first, and the destination of a GoTo action is used only
				// when the item has no direct destination.
				PdfPageDirectDestination destination = item.Destination as PdfPageDirectDestination;

				if (destination != null)
				{
					var dirRef = destination.ListPage[0] as PdfCosIndirectReference;
					if (dirRef != null)
					{
						int pageIndex = mParser.ViewDomain(dirRef.ObjectNumber);
						if (pageIndex >= 0)
						{
							destination.ListPage[0] = new PdfCosNumber(pageIndex);
							PdfPageNumberDestination destObj = new PdfPageNumberDestination(destination.ListPage);
							item.Destination = destObj;
							destination = null;
						}
					}
				}
				else
				{
					PdfGoToAction goToAction = item.Action as PdfGoToAction;
					if (goToAction != null)
					{
						destination = goToAction.Destination as PdfPageDirectDestination;
						if (destination != null)
						{
							var dirRef = destination.ListPage[0] as PdfCosIndirectReference;
							if (dirRef != null)
							{
								int pageIndex = mParser.ViewDomain(dirRef.ObjectNumber);
								if (pageIndex >= 0)
								{
									destination.ListPage[0] = new PdfCosNumber(pageIndex);
									PdfPageNumberDestination destObj = new PdfPageNumberDestination(destination.ListPage);
									goToAction.Destination = destObj;
									destination = null;
								}
							}
						}
					}
				}

				// Children go into the new item's own collection, so the tree shape matches the
				// First/Next links.
				LoadOutlineItems(itemDict[PdfNames.First] as Cos.PdfCosDictionary, item.Items);
				itemDict = nextDict;
			}
		}

		/// <summary>
		/// Exposes the catalog to other library classes, including the one built by the internal
		/// constructor.
		/// </summary>
		internal PluginDesigner DisableDevice
		{
			get
			{
				return mDocumentRootDictionary;
			}
		}

		/// <summary>
		/// The information dictionary can be replaced before writing. WriteObjects,
		/// AllocateCondition and the incremental writers number and write whatever is set here at
		/// that time.
		/// </summary>
		internal Cos.PdfCosDictionaryContainer NavigateLine
		{
			get
			{
				return mDocumentInformationDictionary;
			}
			set
			{
				mDocumentInformationDictionary = value;
			}
		}

		/// <summary>
		/// The writers overwrite this whenever they get a non-null security handler, so a value set
		/// here lasts only until such a call.
		/// </summary>
		internal Cos.PdfCosDictionaryContainer ExitActivity
		{
			get
			{
				return mDocumentEncryptionDictionary;
			}
			set
			{
				mDocumentEncryptionDictionary = value;
			}
		}

		/// <summary>
		/// Gets security handler used to decrypt PDF file.
		/// </summary>
		/// <value>
		/// Security handler which used to decrypt PDF file, or null if PDF file is not encrypted.
		/// </value>
		public PdfSecurityHandler SecurityHandler
		{
			get
			{
				return mSecurityHandler;
			}
		}

		internal Mono.AssistantInvoker CloneReference
		{
			get
			{
				return mParser;
			}
			set
			{
				mParser = value;
			}
		}

		/// <summary>
		/// Prefers the list WriteObjects rebuilt with keepObjectsList. Before any such write, the
		/// parser's own xref entries are returned.
		/// </summary>
		internal PdfXrefEntry[] TestAction
		{
			get
			{
				if (mObjectsList == null)
				{
					return mParser.HideQueue;
				}
				return mObjectsList;
			}
		}

		/// <summary>
		/// Written by WritePdfHeader after the version line; null writes nothing.
		/// </summary>
		internal byte[] ListBuilder
		{
			get
			{
				return mHeaderContentBytes;
			}
			set
			{
				mHeaderContentBytes = value;
			}
		}

		/// <summary>
		/// Written by WriteTrailer between the startxref offset and %%EOF; null writes nothing.
		/// </summary>
		internal byte[] NavigatePage
		{
			get
			{
				return mFooterContentBytes;
			}
			set
			{
				mFooterContentBytes = value;
			}
		}

		/// <summary>
		/// Gets PDF file page count.
		/// </summary>
		public int PageCount
		{
			get
			{
				return mParser.InsertEmulator;
			}
		}

		internal System.Random CleanSolution()
		{
			// The seed mixes 16 random GUID bytes with the current tick count. In the default
			// unchecked context the product wraps around instead of throwing.
			byte[] key = Guid.NewGuid().ToByteArray();
			long temp = DateTime.Now.Ticks;
			for (int i = 0; i < key.Length; i++)
			{
				// Zero bytes are skipped, because a single multiplication by zero would make the
				// whole product, and so the seed, zero.
				if (key[i] != 0)
				{
					temp *= key[i];
				}
			}
			// The low and high 32-bit halves are added together. Example: temp 0x0000000300000005
			// gives v1 = 5, v2 = 3 and seed 8.
			int v1 = (int)temp;
			int v2 = (int)((temp >> 32) & 0xffffffff);

			return new System.Random(v1 + v2);
		}

		internal void SortBuilder(System.IO.Stream stream, string password, PdfDocumentFeatures features)
		{
			// A null or zero-length stream is rejected before any parsing. Reading Length requires
			// a stream that supports seeking.
			if (stream == null || stream.Length == 0)
			{
				throw new PdfException(Mono.ClientSettings.CloneDirectory(486327));
			}
			// Password, encryption and invalid-data exceptions keep their own type so callers can
			// tell them apart. Every other failure is wrapped in a PdfException that keeps the
			// original as the inner exception.
			try
			{
				if (features != null)
				{
					mPrevXrefOffset = OpenDocumentWithFeatures(stream, password, features);
				}
				else
				{
					OpenFullDocument(stream, password);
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
			catch (Exception ex)
			{
				throw new PdfException(Mono.ClientSettings.CloneDirectory(486408), ex);
			}

			// These copies run only after opening succeeded; every failure has already left the
			// method through a throw.
			mDocumentRootDictionary = mParser.SaveMenu;
			mDocumentInformationDictionary = mParser.DisconnectToolbar;
			mSecurityHandler = mParser.AddWindow;

			mRandomizer = CleanSolution();
		}

		private void OpenFullDocument(System.IO.Stream stream, string password)
		{
			OpenDocument(stream, password);
			// Beyond OpenDocument, the full open runs three more parser steps in this order.
			mParser.NavigatePage();
			mParser.Enable();
			mParser.ChangeConnection();
		}

        private void OpenDocument(System.IO.Stream stream, string password)
        {
            // The start position is saved so that PublishActivator can retry from it when
            // ChangeComponent fails.
            long save = stream.Position;
            mParser = new Mono.AssistantInvoker(stream);
            bool result = mParser.ChangeComponent(password, true);
            if (!result)
            {
                result = mParser.PublishActivator(save);
            }
            // The remaining parser steps run only when one of the two attempts succeeded.
            // Otherwise the method returns without them, and the parser keeps whatever state the
            // attempts left.
            if (result)
            {
                mParser.DisableDevice(password);
                mParser.ExitActivity();
                mParser.ListBuilder();
                mParser.TestAction();
                mParser.CloneReference();
                var config = mParser.CleanSolution();
                mParser.AttachConfig();
            }
        }

		/// <summary>
		/// Returns the parser's CopyTreeNode value, negated when EnableToolbox is set, or 0 when
		/// the file structure could not be located. SortBuilder stores it as mPrevXrefOffset.
		/// </summary>
		private long OpenDocumentWithFeatures(System.IO.Stream stream, string password, PdfDocumentFeatures features)
		{
			long save = stream.Position;
			mParser = new Mono.AssistantInvoker(stream);
			long endTail = 0;
			bool result = mParser.ChangeComponent(password, true);
			if (!result)
			{
				result = mParser.PublishActivator(save);
			}
			if (result)
			{
				// The sign carries one bit of information: negative means the incremental writers
				// must produce a cross-reference stream. WriteTrailer uses the absolute value for
				// Prev.
				endTail = mParser.CopyTreeNode;
				if (mParser.EnableToolbox)
				{
					endTail = -endTail;
				}

				mParser.DisableDevice(password);
				mParser.ExitActivity();
				mParser.ListBuilder();

				// With pages enabled, CleanSolution and NavigatePage run before any catalog keys
				// are loaded.
				if (features.EnablePages)
				{
					Cos.PdfCosDictionary config=mParser.CleanSolution();
					mParser.NavigatePage();
				}
				// Each catalog key is compared against names from ClientSettings.CloneDirectory
				// and loaded only when its feature flag is set. One of these keys can trigger up
				// to four loads of other names. Keys that match none of the names are always
				// loaded.
				foreach (string item in mParser.SaveMenu.Keys)
				{
					if (item == Mono.ClientSettings.CloneDirectory(455123))
					{
						if (features.EnablePages)
						{
							mParser.HideTeltanex(item);
						}
					}
					else if (item == Mono.ClientSettings.CloneDirectory(454995))
					{
						if (features.EnableDocumentOutline)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(454995));
						}
					}
					else if (item == Mono.ClientSettings.CloneDirectory(450626))
					{
						if (features.EnableDocumentFormFields)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(450626));
						}
					}
					else if (item == Mono.ClientSettings.CloneDirectory(454622))
					{
						if (features.EnableDocumentJavaScriptBlocks)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(23577));
						}
                        if (features.EnableDocumentFileAttachments)
                        {
                            mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(452636));
                        }
						if (features.EnableDocumentNamedDestinations)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(452281));
						}
						if (features.DeleteNode)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(457070));
						}
					}
					else if (item == Mono.ClientSettings.CloneDirectory(456866))
					{
						if (features.CloneTextFile)
						{
							mParser.HideTeltanex(Mono.ClientSettings.CloneDirectory(456866));
						}
					}
					else
					{
						mParser.HideTeltanex(item);
					}
				}

				// Each page is loaded on its own through CleanDockingPane, which also gets the
				// annotation and graphics flags. Pages load only when EnablePages is set.
				if (features.EnablePages)
				{
					for (int i = 0; i < mParser.InsertEmulator; i++)
					{
                        Cos.PdfCosDictionary page = mParser.CleanDockingPane(i, features.EnablePageAnnotations, features.EnablePageGraphics);
					}
				}

				// IncreasePackage on the catalog is cleared after loading. CloneTextFile passes
				// this property to every page it builds.
				mParser.SaveMenu.IncreasePackage = false;
			}

			// Callers receive 0 when the structure could not be located, the same value that marks
			// a file with no previous cross-reference section.
			return endTail;
		}

		internal void Enable(System.IO.Stream stream, byte[] fileIdPart1, byte[] fileIdPart2, PdfSecurityHandler securityHandler, bool useObjectStreams, int seed)
		{
			// A full write that does not keep the object list.
			Enable(stream, fileIdPart1, fileIdPart2, securityHandler, useObjectStreams, seed, false);
		}

		internal void Enable(System.IO.Stream stream, byte[] fileIdPart1, byte[] fileIdPart2, PdfSecurityHandler securityHandlerInput, bool useObjectStreams, int seed, bool keepObjectsList)
		{
			// Writes a complete file in one pass. A previous xref offset of 0 means the trailer
			// gets no Prev entry.
			WritePdfHeader(stream);

			// Object numbers and offsets end up in the returned context; the xref writers read
			// them from there.
			FunctionContext context = WriteObjects(stream, securityHandlerInput, useObjectStreams, seed, keepObjectsList);

			long trailerPos = 0;
			// With object streams the cross-reference data goes into an xref stream that
			// WriteTrailer builds, so trailerPos stays 0 here and WriteTrailer takes the stream's
			// position instead.
			if (!useObjectStreams)
			{
				trailerPos = WriteXrefTable(context);
			}

			WriteTrailer(context, trailerPos, 0, fileIdPart1, fileIdPart2, useObjectStreams);
		}

		private void WritePdfHeader(System.IO.Stream stream)
		{
			// A catalog without Version falls back to "/1.4". Substring(1) drops the leading
			// character from either form.
			string version = mDocumentRootDictionary.GetKeyValueAsString(PdfNames.Version, "/1.4");
			version = version.Substring(1);
			Mono.BookmarkInvoker.AddOutline(stream, version);
			if (mHeaderContentBytes != null)
			{
				stream.Write(mHeaderContentBytes, 0, mHeaderContentBytes.Length);
			}
		}

		/// <summary>
		/// Numbers every object reachable from the catalog, then writes each object, recording byte
		/// offsets in context.DeleteNode. The result is the context holding the offset table.
		/// </summary>
		private FunctionContext WriteObjects(System.IO.Stream pdfFileStream, PdfSecurityHandler securityHandlerInput, bool useObjectStreams, int seed, bool keepObjectsList)
		{
			var enableDevice = securityHandlerInput;
			// Without a handler, a ConfigEventArgs stands in, the handler type that
			// GetPdfFileEncryptionAlgorithm reports as None. The context always gets a non-null
			// handler.
			if (securityHandlerInput == null)
			{
				enableDevice = new ConfigEventArgs();
			}
			PdfSecurityHandler requestConfig = enableDevice;
			Mono.FunctionContext context = new Mono.FunctionContext(seed, pdfFileStream, requestConfig, false);

			// Numbering starts at 1. The information dictionary takes the first number, the
			// encryption dictionary comes next and catalog-reachable objects follow.
			// keepObjectsList relies on this order when it puts the information dictionary at
			// index 1.
			long num = 1;
			context.CloneTextFile = num;
			if (mDocumentInformationDictionary != null)
			{
				num = mDocumentInformationDictionary.AddWindow(context, num);
			}

			if (securityHandlerInput != null)
			{
				mDocumentEncryptionDictionary = securityHandlerInput.CloseDockingPane();
				num = mDocumentEncryptionDictionary.AddWindow(context, num);
			}

			// This call assigns numbers with AssignObjectNumberNoCheck, in list order.
			LinkedList<Mono.DeviceTree> supplementalObjects = mDocumentRootDictionary.ExtractDatabase(context);
			foreach (Mono.DeviceTree obj in supplementalObjects)
			{
				num = obj.AssignObjectNumberNoCheck(context, num);
			}

			// The array has one slot per object number from 0 up to the last number assigned;
			// WriteXrefTable writes slot 0 as the free entry.
			context.DeleteNode = new long[(num - context.CloneTextFile) + 1];
			if (mDocumentInformationDictionary != null)
			{
				mDocumentInformationDictionary.OpenMenuItem(context, mDocumentInformationDictionary.CopyTreeNode);
				if (keepObjectsList)
				{
					mDocumentInformationDictionary.OriginalObjectNumber = mDocumentInformationDictionary.CopyTreeNode;
				}
			}

			if (mDocumentEncryptionDictionary != null)
			{
				// The encryption dictionary is written with a ConfigEventArgs handler, so it is
				// never encrypted with the handler it describes. The caller's handler is restored
				// right after.
				PdfSecurityHandler prevRequestConfig = context.UncheckNode;
				context.UncheckNode = new ConfigEventArgs();
				mDocumentEncryptionDictionary.OpenMenuItem(context, mDocumentEncryptionDictionary.CopyTreeNode);
				context.UncheckNode = prevRequestConfig;
				if (keepObjectsList)
				{
					mDocumentEncryptionDictionary.OriginalObjectNumber = mDocumentEncryptionDictionary.CopyTreeNode;
				}
			}

			// With object streams, streams and the catalog are written as top-level objects. Every
			// other dictionary or array is packed into compressed object streams, which get
			// numbers continuing after the last one.
			if (useObjectStreams)
			{
				List<Mono.DeviceTree> objectList = new List<Mono.DeviceTree>();
				List<Mono.DeviceTree> streamList = new List<Mono.DeviceTree>();
				foreach (Mono.DeviceTree obj in supplementalObjects)
				{
                    
					if (obj is Cos.PdfCosStream stream)
					{
						streamList.Add(stream);
					}
					else
					{
						if (obj == mDocumentRootDictionary)
						{
							streamList.Add(obj);
						}
						else
						{
							objectList.Add(obj);
						}
					}
				}
				List<Cos.PdfCosStream> objStreams = CreateObjectStreams(context, objectList, ref num);
				// The context learns the new highest number before any object is written, so the
				// offset table can cover the object streams too.
				context.ResolveActivity(num);
				context.CloneTextFile = num; //correct number when more streams were added

				// The order is fixed: the unpacked objects come first, then the object streams
				// that hold the packed ones.
				for (int i = 0; i < streamList.Count; i++)
				{
					streamList[i].WriteNoCheck(context, streamList[i].Number);
				}

				for (int i = 0; i < objStreams.Count; i++)
				{
					objStreams[i].WriteNoCheck(context, objStreams[i].Number);
				}
			}
			else
			{
				foreach (Mono.DeviceTree obj in supplementalObjects)
				{
					obj.WriteNoCheck(context, obj.Number);
				}
			}

			// Rebuilds the object list from the offsets just written, with generation 0 and status
			// 'n'. Packed objects keep the negative values that CreateObjectStreams stored.
			if (keepObjectsList)
			{
				mObjectsList = new PdfXrefEntry[context.DeleteNode.Length];
				for (int i = 0; i < mObjectsList.Length; i++)
				{
                    mObjectsList[i]=new PdfXrefEntry(context.DeleteNode[i], 0, 'n');
				}
				// Index 1 holds the information dictionary because it was numbered first.
				if (mDocumentInformationDictionary != null)
				{
					mObjectsList[1].ReferencedObject = mDocumentInformationDictionary;
				}
				if (mDocumentEncryptionDictionary != null)
				{
					mObjectsList[mDocumentEncryptionDictionary.CopyTreeNode].ReferencedObject = mDocumentEncryptionDictionary;
				}
				foreach (Mono.DeviceTree obj in supplementalObjects)
				{
					if (obj is Cos.PdfCosDictionaryContainer dictCont)
					{
						// OriginalObjectNumber is set to the newly assigned number, so later
						// lookups by number find these objects in mObjectsList.
						dictCont.OriginalObjectNumber = dictCont.CopyTreeNode;
						mObjectsList[dictCont.CopyTreeNode].ReferencedObject = dictCont;
					}
					else
					{
						var arrayCont = obj as Cos.PdfCosArrayContainer;
						if (arrayCont != null)
						{
							arrayCont.OriginalObjectNumber = arrayCont.CopyTreeNode;
							mObjectsList[arrayCont.CopyTreeNode].ReferencedObject = arrayCont;
						}
					}
				}
			}

			return context;
		}

		/// <summary>
		/// Writes a single subsection that covers every number from 0. Each entry line is exactly
		/// 20 bytes: ten offset digits, space, five generation digits, space, type, space, newline.
		/// </summary>
		private long WriteXrefTable(FunctionContext context)
		{
			long trailerPos = context.SelectTreeNode.Position;
			// The subsection header gives the first number and the count; for DeleteNode of length
			// 10 it reads "0 10".
			var xrefOffset = string.Format(System.Globalization.CultureInfo.InvariantCulture, "0 {0}\n", context.DeleteNode.Length);
			Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, xrefOffset);
			// Entry 0 is always the head of the free list, with generation 65535.
			Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "0000000000 65535 f \n");
			// Slots from 1 on are written as in-use entries with generation 0, whatever value the
			// slot holds.
			for (int i = 1; i < context.DeleteNode.Length; i++)
			{
				var entry = string.Format(System.Globalization.CultureInfo.InvariantCulture,
						 "{0:0000000000} 00000 n \n", context.DeleteNode[i]);
				Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, entry);
			}

			return trailerPos;
		}

        /// <summary>
        /// Writes the trailer or xref stream and then the startxref tail.
        /// </summary>
        private void WriteTrailer(Mono.FunctionContext context, long xrefOffset, long prevXrefOffset, byte[] fileIdPart1, byte[] fileIdPart2, bool useXRefStm)
		{
			Cos.PdfCosArray idDict = new Cos.PdfCosArray();
			// The two ID parts go into the trailer's ID array in the order given.
			idDict.Add(new Mono.DialogStack(Mono.ControlContext.ListPage(fileIdPart1, 0, 16)));
            idDict.Add(new Mono.DialogStack(Mono.ControlContext.ListPage(fileIdPart2, 0, 16)));
			// A classic trailer dictionary is written when the previous offset is not negative and
			// no xref stream was requested. Every other case, including an appended section after
			// a file that ended in an xref stream, writes a stream.
			if (prevXrefOffset >= 0 && !useXRefStm)
			{
				Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "trailer\n");
				Cos.PdfCosDictionary trailerDict = new Cos.PdfCosDictionary();
				trailerDict[PdfNames.Size] = new PdfCosNumber(context.DeleteNode.Length);
				trailerDict[PdfNames.Root] = mDocumentRootDictionary as PdfCosObject;
				if (mDocumentInformationDictionary != null)
				{
					trailerDict[PdfNames.Info] = mDocumentInformationDictionary;
				}
				if (mDocumentEncryptionDictionary != null)
				{
					trailerDict[PdfNames.Encrypt] = mDocumentEncryptionDictionary;
				}
				// Prev is left out when there is no previous section, which callers mark with 0.
				if (prevXrefOffset != 0)
				{
					trailerDict[PdfNames.Prev] = new PdfCosNumber(System.Math.Abs(prevXrefOffset));
				}
                trailerDict[PdfNames.ID] = idDict;
				trailerDict.OpenMenuItem(context, 0);
			}
			else
			{
				// Full writes with object streams build a stream covering every number from 0.
				// Incremental writes build one that covers only the changed numbers.
				Cos.PdfCosStream objectStream = null;
				if (useXRefStm)
				{
					// For a full xref stream, startxref points at the stream itself, which starts
					// at the current position.
					xrefOffset = context.SelectTreeNode.Position;
					objectStream = CreateXrefStream(context, xrefOffset);
					if (mDocumentEncryptionDictionary != null)
					{
						objectStream[PdfNames.Encrypt] = mDocumentEncryptionDictionary;
					}
				}
				else
				{
					objectStream = CreateIncrementalXrefStream(context);
				}

				objectStream[PdfNames.Root] = mDocumentRootDictionary as PdfCosObject;
				objectStream[PdfNames.Size] = new PdfCosNumber(context.DeleteNode.Length);

				if (prevXrefOffset != 0)
				{
					objectStream[PdfNames.Prev] = new PdfCosNumber(System.Math.Abs(prevXrefOffset));
				}
                objectStream[PdfNames.ID] = idDict;
				// The xref stream is written with a ConfigEventArgs handler, so it is never
				// encrypted.
				context.UncheckNode = new ConfigEventArgs();
				objectStream.OpenMenuItem(context, 0);
			}

			// startxref is followed by the offset the caller passed in, or by the stream position
			// set above.
			Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "startxref\n");
			// The xref offset is written right after "startxref", then the footer bytes, then "%%EOF". The
			// order of these writes decides the file's tail layout.
			Mono.BookmarkInvoker.DeployDatabase(context.SelectTreeNode, new long[] { xrefOffset });
			Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "\n");
			if (this.mFooterContentBytes != null)
			{
				context.SelectTreeNode.Write(this.mFooterContentBytes, 0, this.mFooterContentBytes.Length);
			}
			Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "\n%%EOF");
		}

		/// <summary>
		/// Starts a piecewise write. It returns a context whose CloneTextFile holds the next free
		/// object number after the page tree, and AllocateCondition continues from that number.
		/// </summary>
		internal Mono.FunctionContext EnableAssembly(System.IO.Stream fileStream, PdfSecurityHandler securityHandler, long firstObjectNumber, int seed)
		{
			bool writeHeader = true;
			// A first object number of 1 means a new file, so the header is written here and the
			// context is told not to write one. Any other start writes no header.
			if (firstObjectNumber == 1)
			{
				WritePdfHeader(fileStream);
				writeHeader = false;
			}

			// A non-null handler replaces the stored encryption dictionary.
			if (securityHandler != null)
			{
				mDocumentEncryptionDictionary = securityHandler.CloseDockingPane();
			}
			// A missing handler is replaced by a ConfigEventArgs, the same as in the other
			// writers.
			var config = securityHandler ?? new ConfigEventArgs();
			Mono.FunctionContext context = new Mono.FunctionContext(seed, fileStream, config, writeHeader);

			var pagesDict = mDocumentRootDictionary[PdfNames.Pages] as PdfCosDictionaryContainer;
			// The page tree is numbered first, starting from firstObjectNumber.
			firstObjectNumber = AssignPageTreeNumbers(pagesDict, context, firstObjectNumber);
			context.CloneTextFile = firstObjectNumber;
			return context;
		}

        /// <summary>
        /// Numbers the tree depth-first. Each node receives its number before its kids, and kids
        /// follow array order, so the Pages root gets the lowest number. Kids that are not
        /// dictionary containers are skipped.
        /// </summary>
        private long AssignPageTreeNumbers(Cos.PdfCosDictionaryContainer parent, Mono.FunctionContext context, long num)
		{
			// AddWindow returns the next free number, which is passed down to the kids and
			// returned to the caller.
			num = parent.AddWindow(context, num);
			PdfCosArray kidsArray = parent[PdfNames.Kids] as PdfCosArray;
			if (kidsArray != null)
			{
				for (int i = 0; i < kidsArray.Length; i++)
				{
					PdfCosDictionaryContainer kid = kidsArray[i] as PdfCosDictionaryContainer;
					if (kid != null)
					{
						num = AssignPageTreeNumbers(kid, context, num);
					}
				}
			}

			return num;
		}

		/// <summary>
		/// Finishes a piecewise write: it numbers the information and encryption dictionaries and
		/// the catalog's objects after the page tree, writes them, then writes the xref and
		/// trailer.
		/// </summary>
		internal void AllocateCondition(Mono.FunctionContext context, byte[] fileIdPart1, byte[] fileIdPart2)
		{
			// Continues from the number EnableAssembly left in the context, so the page tree keeps
			// its numbers.
			long num = context.CloneTextFile;
			if (mDocumentInformationDictionary != null)
			{
				num = mDocumentInformationDictionary.AddWindow(context, num);
			}
			if (mDocumentEncryptionDictionary != null)
			{
				num = mDocumentEncryptionDictionary.AddWindow(context, num);
			}

			// Unlike WriteObjects, this uses the dictionary form of ExtractDatabase and the
			// checked AssignObjectNumber.
			Dictionary<Mono.DeviceTree, bool> supplementalObjects = mDocumentRootDictionary.ExtractDatabase();

			foreach (var item in supplementalObjects)
			{
				num = item.Key.AssignObjectNumber(context, num);
			}
			// The context is given the last assigned number, one below the next free number.
			context.ResolveActivity(num - 1);
			if (mDocumentInformationDictionary != null)
			{
				mDocumentInformationDictionary.OpenMenuItem(context, mDocumentInformationDictionary.CopyTreeNode);
			}

			if (mDocumentEncryptionDictionary != null)
			{
				// As in WriteObjects, the encryption dictionary is written with a ConfigEventArgs
				// handler and the previous handler is restored afterwards.
				var prevRequestConfig = context.UncheckNode;
				context.UncheckNode = new ConfigEventArgs();
				mDocumentEncryptionDictionary.OpenMenuItem(context, mDocumentEncryptionDictionary.CopyTreeNode);
				context.UncheckNode = prevRequestConfig;
			}

			foreach (var item in supplementalObjects)
			{
				item.Key.Write(context, item.Key.Number);
			}

			long trailerPos = 0;
			// When the context reports ReplaceGroup, an incremental table is written, or nothing
			// when mPrevXrefOffset is negative. Otherwise a full table is written.
			if (context.ReplaceGroup)
			{
				trailerPos = WriteIncrementalXrefTable(context, mPrevXrefOffset < 0);
			}
			else
			{
				trailerPos = WriteXrefTable(context);
			}

			WriteTrailer(context, trailerPos, mPrevXrefOffset, fileIdPart1, fileIdPart2, false);
		}

		/// <summary>
		/// Appends an incremental update after the existing bytes: new objects, an xref section and
		/// a trailer whose Prev points back through mPrevXrefOffset.
		/// </summary>
		internal void CleanDockingPane(System.IO.Stream stream, byte[] fileIdPart1, byte[] fileIdPart2, PdfSecurityHandler securityHandlerInput, long nextObjectNumber)
		{
			
			// Writing starts at the current end of the stream, so existing bytes are never
			// overwritten.
			long pos = stream.Seek(0, System.IO.SeekOrigin.End);
            stream.WriteByte(0x0A); //just to be sure that \n is there
			// nextObjectNumber is the first free object number; new objects are numbered from it.
			Mono.FunctionContext context = WriteIncrementalObjects(stream, securityHandlerInput, nextObjectNumber);
            long trailerPos = WriteIncrementalXrefTable(context, mPrevXrefOffset < 0);
			WriteTrailer(context, trailerPos, mPrevXrefOffset, fileIdPart1, fileIdPart2, false);
		}

		/// <summary>
		/// Only the information dictionary and the objects reachable from the catalog are numbered
		/// and written here; no encryption dictionary is.
		/// </summary>
		private Mono.FunctionContext WriteIncrementalObjects(System.IO.Stream stream, PdfSecurityHandler securityHandlerInput, long num)
		{
			// This context is seeded from a new unseeded Random, not from mRandomizer.
			System.Random random = new System.Random();
			var input = securityHandlerInput;
			if (securityHandlerInput == null)
			{
				input = new ConfigEventArgs();
			}
			securityHandlerInput = input;
			// The last argument is true here, unlike a full write, where WriteObjects passes
			// false.
			Mono.FunctionContext context = new Mono.FunctionContext(random.Next(), stream, securityHandlerInput, true);
			context.CloneTextFile = num;

			if (mDocumentInformationDictionary != null)
			{
				num = mDocumentInformationDictionary.AddWindow(context, num);
			}

			Dictionary<Mono.DeviceTree, bool> supplementalObjects = mDocumentRootDictionary.ExtractDatabase();
			foreach (var item in supplementalObjects)
			{
				num = item.Key.AssignObjectNumber(context, num);
			}

			// After numbering, CloneTextFile holds the next free number, which an incremental xref
			// stream then takes as its own number.
			context.CloneTextFile = num;
			// When the previous section was a stream, one more slot is reserved for the xref
			// stream that gets that next number.
			if (mPrevXrefOffset < 0)
				num += 1;

			// The array is indexed by absolute object number. Numbers of objects left unchanged
			// from the earlier file stay 0 and are skipped as gaps by the incremental xref
			// writers.
			context.DeleteNode = new long[num];
			if (mDocumentInformationDictionary != null)
			{
				mDocumentInformationDictionary.OpenMenuItem(context, mDocumentInformationDictionary.CopyTreeNode);
			}

			foreach (var item in supplementalObjects)
			{
				item.Key.Write(context, item.Key.Number);
			}

			return context;
		}

		/// <summary>
		/// Writes one subsection per run of consecutive non-zero slots. With useXRefStm it writes
		/// nothing and returns the current position, where WriteTrailer will then put the xref
		/// stream.
		/// </summary>
		private long WriteIncrementalXrefTable(Mono.FunctionContext context, bool useXRefStm)
		{
			// This position is returned to WriteTrailer as the startxref value.
			long trailerPos = context.SelectTreeNode.Position;
			if (!useXRefStm)
			{
				Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "xref\n");
				// Example: slots [0, 0, 0, 812, 930, 0, 1044] give subsection "3 2" with offsets
				// 812 and 930, then "6 1" with offset 1044.
				for (int i = 1; i < context.DeleteNode.Length; i++)
				{
					if (context.DeleteNode[i] != 0)
					{
						int count = 0;
						// The run length counts non-zero slots up to the first zero or the end of
						// the array.
						for (int j = i; j < context.DeleteNode.Length; j++)
						{
							if (context.DeleteNode[j] == 0)
							{
								break;
							}
							count++;
						}

						var subsection = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}\n", i, count);
						Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, subsection);
						for (int j = i; j < (i + count); j++)
						{
							var entry = string.Format(System.Globalization.CultureInfo.InvariantCulture,
									"{0:0000000000} 00000 n \n", context.DeleteNode[j]);
							Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, entry);
						}

						// Jumping past the run, plus the loop's own increment, also steps over the
						// zero that ended it.
						i += count;
					}
				}

				// If nothing followed the five bytes of "xref\n", a single entry line is written.
				if ((context.SelectTreeNode.Position - trailerPos) <= 5)
				{
					Mono.BookmarkInvoker.CloneDirectory(context.SelectTreeNode, "0000000000 65535 n \n");
				}
			}

			return trailerPos;
		}

		/// <summary>
		/// Writes value into bytes with the most significant byte first, filling the whole array.
		/// Bytes above the array's width are dropped: 0x1234 into three bytes gives 00 12 34.
		/// </summary>
		private void WriteBigEndian(long value, byte[] bytes)
		{
			byte b = 0;

			for (int i = 0; i < bytes.Length; i++)
			{
				b = (byte)(value & 0xff);
				bytes[bytes.Length - i - 1] = b;
				value = value >> 8;
			}
		}

		/// <summary>
		/// Builds the xref stream for a full write. Each entry has three fields with widths 1,
		/// byteCount and 1. Type 1 entries hold an offset; type 2 entries name an object stream and
		/// an index.
		/// </summary>
		private Cos.PdfCosStream CreateXrefStream(Mono.FunctionContext context, long xRefOffset)
		{
			// The last slot receives this stream's own offset. As the last thing written, it is
			// the largest offset and so sets the field width.
			context.DeleteNode[context.DeleteNode.Length - 1] = xRefOffset;
			long lastObject = context.DeleteNode[context.DeleteNode.Length - 1];
			int byteCount = 0;
			// byteCount is the number of bytes the largest value needs: 70000 (0x11170) shifts to
			// 273, then 1, then 0, which gives 3 bytes.
			while (lastObject > 0)
			{
				lastObject = lastObject >> 8;
				byteCount++;
			}

			byte[] numberBytes = new byte[byteCount];
			PdfBlockStream tableStream = new PdfBlockStream();

			//first entry in XRef stream points to a free entry
			tableStream.WriteByte(0);
			// Entry 0 is type 0 with the middle field set to 65535 and the last field set to 0.
			WriteBigEndian(65535, numberBytes);
			tableStream.Write(numberBytes, 0, byteCount);
			tableStream.WriteByte(0);
			byte genBytes1 = 0;
			byte genBytes2 = 0;
			for (int i = 1; i < context.DeleteNode.Length; i++)
			{
				genBytes1 = 1;
				genBytes2 = 0;
				long num = context.DeleteNode[i];
				// A negative slot marks an object packed by CreateObjectStreams. Example: −10244 =
				// −((40 << 8) + 4) becomes type 2 with stream number 40 and index 4.
				if (num < 0)
				{
					num = -num;
					genBytes2 = (byte)(num & 0xff);
					num = num >> 8;
					genBytes1 = 2;
				}
				tableStream.WriteByte(genBytes1);
				WriteBigEndian(num, numberBytes);
				tableStream.Write(numberBytes, 0, byteCount);
				tableStream.WriteByte(genBytes2);
			}

			PdfCosStream xRefStream = new PdfCosStream();

            context.CloneTextFile=xRefStream.AddWindow(context, context.CloneTextFile);
            xRefStream.InternalStream = Filter.UncheckNode(tableStream);
			xRefStream[PdfNames.Filter] = PdfNames.FlateDecode;

			xRefStream[PdfNames.Type] = PdfNames.XRef;
			// The W array tells a reader the widths of the three fields: 1 byte, byteCount bytes
			// and 1 byte.
			xRefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, byteCount, 1 });
			PdfCosArray array = new PdfCosArray();
			array.Add(new PdfCosNumber(0));
			// A single Index segment from 0 covers every slot, matching the one-entry-per-slot
			// table written above.
			array.Add(new PdfCosNumber(context.DeleteNode.Length));
			xRefStream[PdfNames.Index] = array;

			if (mDocumentInformationDictionary != null)
			{
				xRefStream[PdfNames.Info] = mDocumentInformationDictionary;
			}

			return xRefStream;
		}

		/// <summary>
		/// Builds an xref stream that lists only the changed objects, as (start, count) pairs in
		/// Index with matching type 1 entries.
		/// </summary>
		private Cos.PdfCosStream CreateIncrementalXrefStream(Mono.FunctionContext context)
		{
			// The width comes from the largest slot in the whole array, since an incremental
			// update has no guarantee which object ends up last.
			long lastObject = context.DeleteNode[0];
			for (int i = 1; i < context.DeleteNode.Length; i++)
			{
				if (context.DeleteNode[i] > lastObject)
				{
					lastObject = context.DeleteNode[i];
				}
			}
			int byteCount = 0;
			while (lastObject > 0)
			{
				lastObject = lastObject >> 8;
				byteCount++;
			}

			byte[] numberBytes = new byte[byteCount];

			PdfCosArray segments = new PdfCosArray();
			PdfBlockStream entries = new PdfBlockStream();

			// The runs are split the same way as in WriteIncrementalXrefTable; each run adds one
			// start/count pair to Index.
			for (int i = 1; i < context.DeleteNode.Length; i++)
			{
				//skip free entries
				if (context.DeleteNode[i] != 0)
				{
					int count = 0;
					for (int j = i; j < context.DeleteNode.Length; j++)
					{
						//count all non free entries
						if (context.DeleteNode[j] == 0)
						{
							break;
						}
						count++;
					}

					// Pairs follow object number order, the same order as the entries written
					// below.
					segments.Add(new PdfCosNumber(i));
					segments.Add(new PdfCosNumber(count));

					for (int j = i; j < (i + count); j++)
					{
						//genBytes are always 0, no reason to keep it
						entries.WriteByte(1);
						long value = context.DeleteNode[j];
						WriteBigEndian(value, numberBytes);
						entries.Write(numberBytes, 0, byteCount);
						entries.WriteByte(0);
					}

					// Skips the run; the loop's own increment then steps past the zero that ended
					// it.
					i += count;
				}
			}

            PdfCosStream xRefStream = new PdfCosStream();

            context.CloneTextFile=xRefStream.AddWindow(context, context.CloneTextFile);
			xRefStream.InternalStream = Filter.UncheckNode(entries);
			xRefStream[PdfNames.Filter] = PdfNames.FlateDecode;
			xRefStream[PdfNames.Type] = PdfNames.XRef;
			xRefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, byteCount, 1 });
			// Index holds the run pairs instead of a single range, so a reader skips the numbers
			// this update leaves out.
			xRefStream[PdfNames.Index] = segments;

			if (mDocumentInformationDictionary != null)
			{
				xRefStream[PdfNames.Info] = mDocumentInformationDictionary;
			}

			return xRefStream;
		}

		/// <summary>
		/// Packs dictionaries and arrays into compressed object streams of at most 256 objects
		/// each. New stream numbers are taken from num, which is advanced by one per stream. An
		/// empty list leaves num unchanged and returns no streams.
		/// </summary>
		private List<Cos.PdfCosStream> CreateObjectStreams(Mono.FunctionContext context, List<Mono.DeviceTree> objects, ref long num)
		{
			List<Cos.PdfCosStream> streamList = new List<Cos.PdfCosStream>();

			int objStmCount = 0;
			PdfBlockStream objStmStream = new PdfBlockStream();

			// Objects are serialized through a separate context that has a ConfigEventArgs handler
			// and writes into a memory buffer; it does not write to the file.
			Mono.FunctionContext objStmContext = new Mono.FunctionContext(this.mRandomizer.Next(), objStmStream, new ConfigEventArgs(), false);

			StringBuilder entryArray = new StringBuilder();

			for (int i = 0; i < objects.Count; i++)
			{
				// The header table pairs each object's number with its offset in the buffer. The
				// offsets restart at 0 for every stream, because the buffer is emptied after each
				// one is flushed.
				entryArray.AppendFormat("{0} {1} ", objects[i].Number, objStmStream.Position);

				Cos.PdfCosDictionaryContainer dict = objects[i] as Cos.PdfCosDictionaryContainer;
				if (dict != null)
				{
					dict.UpdateNetwork(objStmContext, 0);
				}
				else
				{
					var arrayCont = objects[i] as Cos.PdfCosArrayContainer;
					if (arrayCont != null)
					{
						arrayCont.ChangeComponent(objStmContext, 0);
					}
				}
                // The slot stores the negated value of stream number × 256 + index.
                // CreateXrefStream later splits it back into a type 2 entry, so the index has to
                // fit in one byte.
                context.DeleteNode[objects[i].Number] = -((num << 8) + objStmCount);

				objStmCount++;

				// The stream is flushed once it holds 256 objects, which keeps the index between 0
				// and 255, and again after the last object.
				if (objStmCount > 255 || i == objects.Count - 1)
				{
					Cos.PdfCosStream objStmCOSStream = new Cos.PdfCosStream();

					// The stream body is the header table followed by the serialized objects, both
					// passed in that order through the same filter into tableStream.
					byte[] table = Mono.DatabaseSerializer.AttachConfig.DisableDevice(entryArray.ToString());

					PdfBlockStream tableStream = new PdfBlockStream();
					Mono.DockingPaneContext tableFilter = new Mono.DockingPaneContext(tableStream);
					tableFilter.DeployDatabase(new System.IO.MemoryStream(table));
					objStmStream.Position = 0;
					tableFilter.DeployDatabase(objStmStream);
					tableFilter.AddOutline();

					objStmCOSStream.InternalStream = tableStream;
					objStmCOSStream[PdfNames.Filter] = PdfNames.FlateDecode;
					objStmCOSStream[PdfNames.Type] = PdfNames.ObjStm;
					objStmCOSStream[PdfNames.N] = new PdfCosNumber(objStmCount);
					// First is the length of the header text, which is where the first object
					// starts in the body.
					objStmCOSStream[PdfNames.First] = new PdfCosNumber(entryArray.Length);
					// The stream gets number num; the loop then increments num so the next stream
					// gets the following number.
					objStmCOSStream.AssignObjectNumber(objStmContext, num);
					streamList.Add(objStmCOSStream);

					// The buffer, count and header are reset, so the next stream starts again at
					// offset 0 and index 0.
					objStmStream.SetLength(0);
					objStmCount = 0;
					num += 1;
					entryArray.Remove(0, entryArray.Length);
				}
			}
			return streamList;
		}
	}
}
