/*
 * Loads a PDF from a stream through a ConfigFactory, answers queries about it (encryption,
 * passwords, raw objects, metadata, page content, optional content, outlines, destinations,
 * attachments) and writes the object graph back out. The constructors run the handler's load
 * steps, then copy the catalog, info dictionary and security handler into fields that every later
 * call shares. Saving has two paths: a full write (header, numbered objects, xref table or xref
 * stream with object streams, trailer) and an incremental append that writes sectioned xref data
 * pointing back through Prev. In both paths object numbers are assigned and the offsets array is
 * sized before any object is written, because the xref and trailer are built from that array
 * afterwards. Methods that turn page-object references into page numbers rely on the handler's
 * FindForm mapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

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
using MivaFen.Xamarin.Android;

namespace MivaFen.Core
{
	/// <summary>
	/// Wraps one loaded or newly built document; an instance is filled either by a loading
	/// constructor or by the parameterless constructor plus the SortCommand setter.
	/// </summary>
	public class PdfFile
	{
		/// <summary>
		/// Seeded once by FreeConfig; CreateObjectStreams takes a fresh value from it for each
		/// helper CommandConverter it builds.
		/// </summary>
		private Random m_random;
		/// <summary>
		/// Set only by the partial-load path. Its magnitude is written as Prev in incremental
		/// trailers, and a negative value switches incremental saves from a cross-reference table
		/// to an xref stream.
		/// </summary>
		private long m_prevXrefPos;
		/// <summary>
		/// The catalog dictionary; written as Root in every trailer and the source of the items
		/// numbered and written on save.
		/// </summary>
		private SymbolDesigner m_cosDocument;
		/// <summary>
		/// Written under Info in trailers and xref streams when not null, and always numbered
		/// before the catalog's items.
		/// </summary>
		private PdfCosDictionaryContainer m_documentInformation;
		/// <summary>
		/// Replaced on save with the dictionary returned by the given security handler's
		/// AttachPartition, then written under Encrypt.
		/// </summary>
		private PdfCosDictionaryContainer m_userAccessPermissions;
		private PdfSecurityHandler m_securityHandler;
		/// <summary>
		/// Not set by the parameterless constructor, so members that read it need a loading
		/// constructor or the SortCommand setter first.
		/// </summary>
		private ConfigFactory m_documentHandler;
		/// <summary>
		/// Filled only by a full save with cacheXref set; until then EditFunction falls back to the
		/// handler's own table.
		/// </summary>
		private PdfXrefEntry[] m_xrefCache;
		/// <summary>
		/// Written right after the version header when not null.
		/// </summary>
		private byte[] m_zlibHeader;
		/// <summary>
		/// Written between the startxref offset and the closing %%EOF when not null.
		/// </summary>
		private byte[] m_zlibTrailer;

		/// <summary>
		/// Same as opening with no password.
		/// </summary>
		public PdfFile(Stream stream)
			: this(stream, null)
		{
		}

		/// <summary>
		/// Unlike the feature-based constructor, exceptions from loading propagate unwrapped and
		/// the extra steps of LoadFullDocument are not run.
		/// </summary>
		public PdfFile(Stream stream, string password)
		{
			LoadDocument(stream, password);

			// Copied only after LoadDocument has run, because these handler properties are what
			// the load steps fill.
			m_cosDocument = m_documentHandler.ListEditor;
			m_documentInformation = m_documentHandler.InsertBookmark;
			m_securityHandler = m_documentHandler.NavigateToolbar;

			m_random = FreeConfig();
		}

		/// <summary>
		/// Builds an empty catalog whose Pages node has a zero Count and no Kids, ready for pages
		/// to be added before a save.
		/// </summary>
		internal PdfFile()
		{
			PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();
			pages[PdfNames.Type] = PdfNames.Pages;
			pages[PdfNames.Count] = new PdfCosNumber(0);

			m_cosDocument = new SymbolDesigner();
			m_cosDocument[PdfNames.Type] = PdfNames.Catalog;
			// Stored as a name; WriteHeader reads this entry back with "1.7" as its default when
			// absent.
			m_cosDocument[PdfNames.Version] = new PdfCosName("1.7");
			m_cosDocument[PdfNames.Pages] = pages;

			m_random = FreeConfig();
		}

		/// <summary>
		/// All validation, loading and field setup happen in AllocateDevice.
		/// </summary>
		internal PdfFile(Stream stream, string password, PdfDocumentFeatures docFeatures)
		{
			AllocateDevice(stream, password, docFeatures);
		}

		/// <summary>
		/// Probes the stream with a throwaway handler, so this instance's state is untouched.
		/// keySize stays 0 unless an RC4 or AES handler is found.
		/// </summary>
		public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
		{
			PdfEncryptionAlgorithm encryptionAlgorithm = PdfEncryptionAlgorithm.None;
			keySize = 0;

			long sPos = stream.Position;
			ConfigFactory dh = new ConfigFactory(stream);

			// A false result falls back to CopyTeltanex from the starting position; only when
			// either returns true does SplitTeltanex run with an empty password and id 0 to set up
			// NavigateToolbar.
			bool encrypted = dh.UpdateDisk(null, false);
			if (!encrypted)
			{
				encrypted = dh.CopyTeltanex(sPos);
			}

			if (encrypted)
			{
				dh.SplitTeltanex(String.Empty, 0);
			}

			// Restored so a caller can reuse the stream after the probe; an exception before this
			// point leaves the position moved.
			stream.Position = sPos;

			if (dh.NavigateToolbar != null)
			{
				// ResourceProvider is the handler this class substitutes when saving with no
				// security handler, so it counts as no encryption.
				if (dh.NavigateToolbar is ResourceProvider)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.None;
				}
				else if (dh.NavigateToolbar is PdfRc4SecurityHandler)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.RC4;
					keySize = (dh.NavigateToolbar as PdfRc4SecurityHandler).KeySize;
				}
				else if (dh.NavigateToolbar is PdfAesSecurityHandler)
				{
					encryptionAlgorithm = PdfEncryptionAlgorithm.AES;
					keySize = (dh.NavigateToolbar as PdfAesSecurityHandler).KeySize;
				}
				else
				{
					// Any other handler type is reported as Unknown rather than None, which makes
					// IsPdfFileEncrypted return true for it.
					encryptionAlgorithm = PdfEncryptionAlgorithm.Unknown;
				}
			}

			return encryptionAlgorithm;
		}

		/// <summary>
		/// True for RC4, AES and Unknown; false when no handler was set up or it is a
		/// ResourceProvider.
		/// </summary>
		public static bool IsPdfFileEncrypted(Stream stream)
		{
			int keySize = 0;
			return GetPdfFileEncryptionAlgorithm(stream, out keySize) != PdfEncryptionAlgorithm.None;
		}

		public static bool IsPdfFileUserPassword(Stream stream, string password)
		{
			// Id 1 is the user-password check passed through to SplitTeltanex.
			return IsPdfFilePassword(stream, password, 1);
		}

		public static bool IsPdfFileOwnerPassword(Stream stream, string password)
		{
			// Id 2 is the owner-password check passed through to SplitTeltanex.
			return IsPdfFilePassword(stream, password, 2);
		}

		/// <summary>
		/// Runs the same probe steps as GetPdfFileEncryptionAlgorithm but with the caller's
		/// password and the given id, returning SplitTeltanex's answer; the stream position is put
		/// back afterwards.
		/// </summary>
		private static bool IsPdfFilePassword(Stream stream, string password, int pswdId)
		{
			bool result = false;

			long sPos = stream.Position;
			ConfigFactory dh = new ConfigFactory(stream);

			bool encrypted = dh.UpdateDisk(password, false);
			if (!encrypted)
			{
				encrypted = dh.CopyTeltanex(sPos);
			}

			// If neither UpdateDisk nor CopyTeltanex returned true, no password is checked and the
			// result stays false.
			if (encrypted)
			{
				result = dh.SplitTeltanex(password, pswdId);
			}

			stream.Position = sPos;

			return result;
		}

		public int GetCosObjectCount()
		{
			// Counts every slot of the handler's entry array, including slot 0 and null entries,
			// so it is an upper bound on object numbers rather than a count of live objects.
			return m_documentHandler.ReplaceTreeNode.Length;
		}

		/// <summary>
		/// Numbers at or beyond the array length, or slots with no entry, yield null. A loaded
		/// object is cached on its entry; a stream whose ExitServer flag is set is reloaded when
		/// content is requested, and the result replaces the cached one. Generation 0 is always
		/// used for the reference.
		/// </summary>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
		{
			PdfCosObject result = null;

			if (objectNumber < (uint)m_documentHandler.ReplaceTreeNode.Length)
			{
				PdfXrefEntry entry = m_documentHandler.ReplaceTreeNode[objectNumber];
				if (entry != null)
				{
					result = entry.ReferencedObject;
					if (result == null || ((result is PdfCosStream) && (result as PdfCosStream).ExitServer && loadStreamContent))
					{
						PdfCosIndirectReference iRef = new PdfCosIndirectReference((int)objectNumber, 0);
						result = m_documentHandler.ChangePane(iRef, m_securityHandler, loadStreamContent, String.Empty);
						entry.ReferencedObject = result;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null when the document has no info dictionary, otherwise a new wrapper over the
		/// same dictionary.
		/// </summary>
		public PdfDocumentInformation ExtractDocumentInformation()
		{
			PdfDocumentInformation docInfo = null;

			if (m_documentInformation != null)
			{
				docInfo = new PdfDocumentInformation(m_documentInformation);
			}

			return docInfo;
		}

		/// <summary>
		/// The Metadata entry may hold the stream itself or an indirect reference that is resolved
		/// through GetCosObjectByNumber; with neither, the result is null. The decoded bytes are
		/// read as UTF-8.
		/// </summary>
		public string ExtractXmpMetadata()
		{
			string metadataString = null;

			PdfCosStream metadata = m_documentHandler.ListEditor[PdfNames.Metadata] as PdfCosStream;
			if (metadata == null)
			{
				PdfCosIndirectReference metadataRef = m_documentHandler.ListEditor[PdfNames.Metadata] as PdfCosIndirectReference;
				if (metadataRef != null)
				{
					metadata = GetCosObjectByNumber((uint)(metadataRef.ObjectNumber)) as PdfCosStream;
				}
			}

			if (metadata != null)
			{
				byte[] metadataBytes = (metadata.DecodedStream as PdfBlockStream).ToArray();

				metadataString = Encoding.UTF8.GetString(metadataBytes, 0, metadataBytes.Length);
			}

			return metadataString;
		}

		/// <summary>
		/// Extracts the page with no clipping.
		/// </summary>
		public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
		{
			return ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
		}

		/// <summary>
		/// With a clip rectangle the page's CropBox is replaced by the clip mapped into page space.
		/// With annotations or form fields requested, their appearances are rendered into one extra
		/// content stream placed after the page's own content; Annots is cleared in every case.
		/// </summary>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
		{
			PdfCosDictionary page = m_documentHandler.FreeSelection(pageNumber);

			if (clipRectangle != null)
			{
				// CropBox takes precedence; MediaBox is the fallback when the page has no CropBox
				// array.
				PdfCosArray box = page[PdfNames.CropBox] as PdfCosArray;
				if (box == null)
				{
					box = page[PdfNames.MediaBox] as PdfCosArray;
				}

				double xCrop1 = box.GetElementAsNumber(0);
				double yCrop1 = box.GetElementAsNumber(1);
				double xCrop2 = box.GetElementAsNumber(2);
				double yCrop2 = box.GetElementAsNumber(3);

				int rotation = page.PublishPartition(PdfNames.Rotate, 0);

				// Both corners go through the same mapping with the box and Rotate value (0 when
				// absent); for a clip Left 10, Top 20, Width 100, Height 50 the corners passed are
				// (10,20) and (110,70).
				PdfPoint p1 = StreamHelper.OpenNode(new PdfPoint(clipRectangle.Left, clipRectangle.Top), xCrop1, yCrop1, xCrop2, yCrop2, rotation);
				PdfPoint p2 = StreamHelper.OpenNode(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), xCrop1, yCrop1, xCrop2, yCrop2, rotation);

				PdfStandardRectangle cropBox = new PdfStandardRectangle(p1.X, p1.Y, p2.X, p2.Y);

				page[PdfNames.CropBox] = cropBox.OpenNode;
			}

			if (includeAnnotations || includeFormFields)
			{
				// page content should be an array to be able to insert annotation and form field content streams directly
				// in order to account for their z-order properly
				PdfCosStream annotationAndFormFieldContent = null;
				// A single Contents stream is wrapped in a new array; an existing array is copied
				// and the copy put back on the page, so insertions below never touch the array
				// object that was there before.
				PdfCosArray contentArray = page[PdfNames.Contents] as PdfCosArray;
				if (contentArray == null)
				{
					contentArray = new PdfCosArray();
					if (page[PdfNames.Contents] != null)
					{
						contentArray.Add(page[PdfNames.Contents]);
					}

				}
				else
				{
					PdfCosArray copyArray = new PdfCosArray();
					copyArray.AddRange(contentArray);
					page[PdfNames.Contents] = copyArray;
					contentArray = copyArray;
				}

				if (annotationAndFormFieldContent == null)
				{
					annotationAndFormFieldContent = new PdfCosStream();
					// The new stream is tagged with a custom key so it can be told apart from the
					// page's own content streams.
					annotationAndFormFieldContent[PdfCustomNames.rootContainer] = PdfCustomNames.activeCancel;
					annotationAndFormFieldContent.InternalStream = new PdfBlockStream();
				}

				bool includedContent = false;

				int index = 0;
				PdfCosArray annotations = page[PdfNames.Annots] as PdfCosArray;
				if (annotations != null)
				{
					if (annotations.Length > 0)
					{
						if (includeAnnotations)
						{
							// Matching annotations are removed from the array as they are drawn,
							// so the index advances only when the current one is kept; for [Link,
							// Widget, Text] the first pass draws Link and Text and leaves
							// [Widget].
							while (index < annotations.Length)
							{
								PdfCosDictionary annotDict = annotations[index] as PdfCosDictionary;
								if (annotDict != null)
								{
									int annotFlags = annotDict.PublishPartition(PdfNames.F, 0);
									string annotSubtype = annotDict.GetKeyValueAsString(PdfNames.Subtype, String.Empty);
									// Widgets are left for the form-field pass; annotations with
									// bit 2 or bit 32 set in their flags are skipped and stay in
									// the array.
									if (annotSubtype != "Widget" && (annotFlags & 2) != 2 && (annotFlags & 32) != 32)
									{
										// The page is set on each annotation before its appearance
										// is written into the shared stream.
										annotDict[PdfNames.P] = page;
										AssemblyProvider.ExtractMethod(null, annotDict, annotationAndFormFieldContent.InternalStream, false, false);
										includedContent = true;
										annotations.Remove(annotDict);
									}
									else
									{
										++index;
									}
								}
								else
								{
									++index;
								}
							}
						}

						// Runs after the annotation pass, so widget appearances follow annotation
						// appearances in the same stream and are painted on top of them.
						if (includeFormFields)
						{
							index = 0;
							while (index < annotations.Length)
							{
								PdfCosDictionary annotDict = annotations[index] as PdfCosDictionary;
								if (annotDict != null)
								{
									int annotFlags = annotDict.PublishPartition(PdfNames.F, 0);
									string annotSubtype = annotDict.GetKeyValueAsString(PdfNames.Subtype, String.Empty);
									if (annotSubtype == "Widget" && (annotFlags & 2) != 2 && (annotFlags & 32) != 32)
									{
										annotDict[PdfNames.P] = page;
										AssemblyProvider.ExtractMethod(null, annotDict, annotationAndFormFieldContent.InternalStream, false, false);
										includedContent = true;
										annotations.Remove(annotDict);
									}
									else
									{
										++index;
									}
								}
								else
								{
									++index;
								}
							}
						}
					}
				}

				// Only when something was drawn is the page content bracketed by q and Q streams,
				// which save and restore the graphics state so the page's own state changes cannot
				// leak into the appended annotation content that follows Q.
				if (includedContent)
				{
					PdfCosStream qStream = new PdfCosStream();
					qStream.InternalStream = new PdfBlockStream();
					ActionDictionary.OpenNode(qStream.InternalStream, "q\n");
					contentArray.Insert(0, qStream);

					PdfCosStream QStream = new PdfCosStream();
					QStream.InternalStream = new PdfBlockStream();
					ActionDictionary.OpenNode(QStream.InternalStream, "\nQ");
					contentArray.Add(QStream);

					contentArray.Add(annotationAndFormFieldContent);
				}

				// A single-element array is not assigned back, so a page that had one stream and
				// nothing drawn keeps its original Contents entry.
				if (contentArray.Length > 1)
				{
					page[PdfNames.Contents] = contentArray;
				}
			}

			// Cleared unconditionally: annotations that were drawn are now part of the content,
			// and any left over (hidden, or of a kind not requested) are dropped from the
			// extracted page.
			page[PdfNames.Annots] = null;

			PdfPageContent content = new PdfPageContent(page);

			// Separation data is attached only when the page carries the custom dictionary under
			// rootContainer.
			PdfCosDictionary pceDict = page[PdfCustomNames.rootContainer] as PdfCosDictionary;
			if (pceDict != null)
			{
				content.SeparationInfo = new PdfSeparationInfo(pceDict, m_documentHandler);
			}

			return content;
		}

		/// <summary>
		/// Bounds are inclusive and not checked or swapped here; fromPage greater than toPage
		/// returns an empty array, and an out-of-range page fails inside the single-page overload.
		/// </summary>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
		{
			List<PdfPageContent> content = new List<PdfPageContent>();

			for (int i = fromPage; i <= toPage; ++i)
			{
				PdfPageContent c = ExtractPageContent(i, includeAnnotations, includeFormFields);
				content.Add(c);
			}

			return content.ToArray();
		}

		/// <summary>
		/// Reads the Properties dictionary in the page's Resources and keeps entries whose Type is
		/// OCG; a missing Name contributes an empty string. Returns null, not an empty array, when
		/// nothing is found.
		/// </summary>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			if ((pageNumber < 0) || (pageNumber >= m_documentHandler.AttachTemplate))
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			PdfCosDictionary[] cosPages = m_documentHandler.TestActivity(new int[] { pageNumber }, true, false);

			List<string> ocgNames = new List<string>();

			PdfCosDictionary resDict = cosPages[0][PdfNames.Resources] as PdfCosDictionary;
			if (resDict != null)
			{
				PdfCosDictionary prpsDict = resDict[PdfNames.Properties] as PdfCosDictionary;
				if (prpsDict != null)
				{
					string[] keys = prpsDict.Keys;
					for (int i = 0; i < keys.Length; ++i)
					{
						PdfCosDictionary pDict = prpsDict[keys[i]] as PdfCosDictionary;
						if (pDict != null)
						{
							string pType = pDict.GetKeyValueAsString(PdfNames.Type, String.Empty);
							if (pType == "OCG")
							{
								string name = pDict.GetKeyValueAsString(PdfNames.Name, String.Empty);
								ocgNames.Add(name);
							}
						}
					}
				}
			}

			if (ocgNames.Count > 0)
			{
				return ocgNames.ToArray();
			}

			return null;
		}

		/// <summary>
		/// Feeds every content stream of the page through a ContextSerializer set to the requested
		/// group name, and wraps the collected output in a new page dictionary with the
		/// serializer's resources and the original boxes and rotation.
		/// </summary>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent content = null;

			PdfCosDictionary cosPage = m_documentHandler.FreeSelection(pageNumber);

			PdfCosArray cosPageContents = cosPage[PdfNames.Contents] as PdfCosArray;

			// A page with a single content stream is treated as a one-element array; a page with
			// neither yields null.
			if (cosPageContents == null)
			{
				PdfCosStream contentStream = cosPage[PdfNames.Contents] as PdfCosStream;
				if (contentStream != null)
				{
					cosPageContents = new PdfCosArray();
					cosPageContents.Add(contentStream);
				}
			}

			if (cosPageContents != null)
			{
				ContextSerializer handler = new ContextSerializer(null, null);
				handler.TestToolbox = ocgName;
				handler.Context = cosPage;

				for (int i = 0; i < cosPageContents.Length; ++i)
				{
					PdfCosStream cosStream = cosPageContents[i] as PdfCosStream;
					if (cosStream != null)
					{
						// Each stream gets its own new set passed as the last argument, so nothing
						// in it is shared between streams.
						handler.ParseContent(cosStream.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}

				// Must follow the last ParseContent call, before DisableMemory is read.
				handler.HandleEndParsing();

				// Empty output means nothing belonged to the group, and the method returns null.
				if (handler.DisableMemory.Length > 0)
				{
					// Rewound because the buffer's position sits at its end after parsing, and
					// Filter.RemoveStream reads from the current position.
					handler.DisableMemory.Position = 0;

					PdfCosStream oCosPageContents = new PdfCosStream();
					oCosPageContents.InternalStream = Filter.RemoveStream(handler.DisableMemory);
					oCosPageContents[PdfNames.Filter] = PdfNames.FlateDecode;

					PdfCosDictionary oCosPage = new PdfCosDictionary();
					oCosPage[PdfNames.Contents] = oCosPageContents;
					oCosPage[PdfNames.Resources] = handler.JoinCondition;
					oCosPage[PdfNames.MediaBox] = cosPage[PdfNames.MediaBox];
					oCosPage[PdfNames.CropBox] = cosPage[PdfNames.CropBox];
					oCosPage[PdfNames.Rotate] = cosPage[PdfNames.Rotate];

					content = new PdfPageOptionalContent(oCosPage);
				}
			}

			return content;
		}

		/// <summary>
		/// Page numbers are zero-based: valid values run from 0 to PageCount - 1.
		/// </summary>
		public PdfPage ExtractPage(int pageNumber)
		{
			if ((pageNumber < 0) || (pageNumber >= m_documentHandler.AttachTemplate))
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			return ExtractMethod(new int[] { pageNumber }, false)[0];
		}

		/// <summary>
		/// Both bounds must be valid; a reversed range is swapped, so (5, 2) extracts pages 2, 3, 4
		/// and 5.
		/// </summary>
		public PdfPage[] ExtractPages(int fromPage, int toPage)
		{
			if ((fromPage < 0) || (fromPage >= m_documentHandler.AttachTemplate))
			{
				throw new ArgumentOutOfRangeException("fromPage");
			}

			if ((toPage < 0) || (toPage >= m_documentHandler.AttachTemplate))
			{
				throw new ArgumentOutOfRangeException("toPage");
			}

			if (fromPage > toPage)
			{
				int tmp = fromPage;
				fromPage = toPage;
				toPage = tmp;
			}

			int[] pages = new int[toPage - fromPage + 1];

			for (int i = 0; i < pages.Length; ++i)
			{
				pages[i] = fromPage + i;
			}

			return ExtractMethod(pages, false);
		}

		/// <summary>
		/// Builds page info from a page loaded with both TestActivity flags false, and attaches
		/// separation data when the page has the custom rootContainer dictionary.
		/// </summary>
		public PdfPageInfo ExtractPageInfo(int pageNumber)
		{
			if ((pageNumber < 0) || (pageNumber >= m_documentHandler.AttachTemplate))
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}

			PdfCosDictionary[] cosPages = m_documentHandler.TestActivity(new int[] { pageNumber }, false, false);
			PdfPageInfo info = new PdfPageInfo(cosPages[0]);

			PdfCosDictionary pceDict = cosPages[0][PdfCustomNames.rootContainer] as PdfCosDictionary;
			if (pceDict != null)
			{
				info.SeparationInfo = new PdfSeparationInfo(pceDict, m_documentHandler);
			}

			return info;
		}

		/// <summary>
		/// Loads the requested pages in one TestActivity call and builds a PdfPage for each, in the
		/// order of pageNumbers.
		/// </summary>
		internal PdfPage[] ExtractMethod(int[] pageNumbers, bool loadOption)
		{
			PdfCosDictionary[] cosPages = m_documentHandler.TestActivity(pageNumbers, true, loadOption);

			PdfCosDictionary cosPage = null;
			PdfPage[] pages = new PdfPage[pageNumbers.Length];

			for (int i = 0; i < pages.Length; ++i)
			{
				cosPage = cosPages[i];

				cosPage.EnableSymbol(PdfNames.Parent);

				// Filling CropBox from MediaBox and Rotate with 0 gives the PdfPage constructor
				// explicit values for pages that inherit or omit them.
				if (cosPage[PdfNames.CropBox] == null)
				{
					cosPage[PdfNames.CropBox] = cosPage[PdfNames.MediaBox];
				}

				if (cosPage[PdfNames.Rotate] == null)
				{
					cosPage[PdfNames.Rotate] = new PdfCosNumber(0);
				}

				PdfPage p = new PdfPage(cosPage as PdfCosDictionaryContainer, 3, true, true);
				p.HidePackage(m_documentHandler);
				// Destination conversion works on the PdfPage's Annotations and Fields
				// collections, so it has to follow the PdfPage construction and HidePackage.
				ConvertLinkDestinations(p);
				p.ResolveBitmap(m_documentHandler.DeleteMemory);
				ConvertFieldActionDestinations(p);
				p.EditView(m_documentHandler.DeleteLine);
				pages[i] = p;
			}

			return pages;
		}

		/// <summary>
		/// Rewrites link destinations that point at page objects into page-number destinations;
		/// links whose target page cannot be found by FindForm are left unchanged.
		/// </summary>
		private void ConvertLinkDestinations(PdfPage page)
		{
			for (int i = 0; i < page.Annotations.Count; ++i)
			{
				if (page.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation annot = page.Annotations[i] as PdfLinkAnnotation;
					PdfPageDirectDestination aDest = annot.Destination as PdfPageDirectDestination;
					PdfGoToAction act = null;
					// A direct destination on the annotation is used first; the destination of a
					// GoTo action is consulted only when there is none.
					if (aDest == null)
					{
						act = annot.Action as PdfGoToAction;
						if (act != null)
						{
							aDest = act.Destination as PdfPageDirectDestination;
						}
					}

					if (aDest != null)
					{
						long objNumRef = -1;
						// Element 0 of the destination array names the page, either as an indirect
						// reference or as an already resolved dictionary carrying its original
						// object number.
						PdfCosIndirectReference ir = aDest.ExtractDisk[0] as PdfCosIndirectReference;
						if (ir != null)
						{
							objNumRef = ir.ObjectNumber;
						}
						else
						{
							PdfCosDictionaryContainer objd = aDest.ExtractDisk[0] as PdfCosDictionaryContainer;
							if (objd != null)
							{
								objNumRef = objd.OriginalObjectNumber;
							}
						}

						if (objNumRef != -1)
						{
							// FindForm maps an object number to a page index, with a negative
							// result meaning no page. If it returns 2 for object 12, element 0
							// becomes the number 2 and the remaining destination elements are
							// kept.
							int pgNum = m_documentHandler.FindForm(objNumRef);
							if (pgNum >= 0)
							{
								aDest.ExtractDisk[0] = new PdfCosNumber(pgNum);
								PdfPageNumberDestination newADest = new PdfPageNumberDestination(aDest.ExtractDisk);
								if (act != null)
								{
									// The new destination replaces the old one wherever it was
									// found, on the action or on the annotation.
									act.Destination = newADest;
								}
								else
								{
									annot.Destination = newADest;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the eight trigger actions of every widget of every field; actions that are not
		/// GoTo actions become null through the cast and are skipped.
		/// </summary>
		private void ConvertFieldActionDestinations(PdfPage page)
		{
			for (int i = 0; i < page.Fields.Count; ++i)
			{
				for (int j = 0; j < page.Fields[i].Widgets.Count; ++j)
				{
					PdfFieldWidget fw = page.Fields[i].Widgets[j];
					ConvertActionDestination(fw.MouseDown as PdfGoToAction);
					ConvertActionDestination(fw.MouseUp as PdfGoToAction);
					ConvertActionDestination(fw.MouseEnter as PdfGoToAction);
					ConvertActionDestination(fw.MouseLeave as PdfGoToAction);
					ConvertActionDestination(fw.PageOpen as PdfGoToAction);
					ConvertActionDestination(fw.PageClose as PdfGoToAction);
					ConvertActionDestination(fw.PageVisible as PdfGoToAction);
					ConvertActionDestination(fw.PageInvisible as PdfGoToAction);
				}
			}
		}

		/// <summary>
		/// Same page-object to page-number mapping as for links; a null action, a non-direct
		/// destination or an unmapped page leaves the action as it is.
		/// </summary>
		private void ConvertActionDestination(PdfGoToAction action)
		{
			if (action != null)
			{
				PdfPageDirectDestination dest = action.Destination as PdfPageDirectDestination;
				if (dest != null)
				{
					long objNumRef = -1;
					PdfCosIndirectReference ir = dest.ExtractDisk[0] as PdfCosIndirectReference;
					if (ir != null)
					{
						objNumRef = ir.ObjectNumber;
					}
					else
					{
						PdfCosDictionaryContainer objd = dest.ExtractDisk[0] as PdfCosDictionaryContainer;
						if (objd != null)
						{
							objNumRef = objd.OriginalObjectNumber;
						}
					}

					if (objNumRef != -1)
					{
						int pgNum = m_documentHandler.FindForm(objNumRef);
						if (pgNum >= 0)
						{
							dest.ExtractDisk[0] = new PdfCosNumber(pgNum);
							PdfPageNumberDestination newDest = new PdfPageNumberDestination(dest.ExtractDisk);
							action.Destination = newDest;
						}
					}
				}
			}
		}

		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
		{
			// The handler step runs before the collection is built from the catalog.
			m_documentHandler.IncreaseDeployment();

			PdfJavaScriptBlockCollection jsBlocks = new PdfJavaScriptBlockCollection(m_cosDocument);
			return jsBlocks;
		}

		public PdfNamedDestinationCollection ExtractNamedDestinations()
		{
			return ExtractNamedDestinations(false);
		}

		/// <summary>
		/// Only destinations whose page element is an indirect reference are converted; a
		/// destination holding a resolved dictionary is returned unchanged.
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
		{
			m_documentHandler.UpdateMethod();

			PdfNamedDestinationCollection namedDests = new PdfNamedDestinationCollection(m_cosDocument, enableFastLookup);

			for (int i = 0; i < namedDests.Count; ++i)
			{
				PdfPageDirectDestination aDest = namedDests[i].Destination as PdfPageDirectDestination;
				if (aDest != null)
				{
					PdfCosIndirectReference ir = aDest.ExtractDisk[0] as PdfCosIndirectReference;
					if (ir != null)
					{
						int pageNum = m_documentHandler.FindForm(ir.ObjectNumber);
						if (pageNum >= 0)
						{
							aDest.ExtractDisk[0] = new PdfCosNumber(pageNum);
							PdfPageNumberDestination newDest = new PdfPageNumberDestination(aDest.ExtractDisk);
							namedDests[i].Destination = newDest;
							aDest = null;
						}
					}
				}
			}

			return namedDests;
		}

		public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
		{
			// The handler step runs before the collection is built from the catalog.
			m_documentHandler.SearchAction(true);

			PdfDocumentFileAttachmentCollection fa = new PdfDocumentFileAttachmentCollection(m_cosDocument);
			return fa;
		}

		/// <summary>
		/// Items are built inside a throwaway PdfFixedDocument's outline collection, which is
		/// returned after its QuoteSolution is cleared. A document without an outline root yields
		/// an empty collection.
		/// </summary>
		public PdfOutlineItemCollection ExtractOutlines()
		{
			PdfFixedDocument fd = new PdfFixedDocument();

			PdfCosDictionary cosOutlines = m_documentHandler.BatchBuildTreeNode();
			if (cosOutlines != null)
			{
				PdfCosDictionary oeDict = cosOutlines[PdfNames.First] as PdfCosDictionary;
				LoadOutlineItems(oeDict, fd.Outline);
			}

			PdfOutlineItemCollection outlines = fd.Outline;
			outlines.QuoteSolution = null;
			fd = null;

			return outlines;
		}

		/// <summary>
		/// Walks siblings through Next in a loop and children through First by recursion, so
		/// recursion depth follows outline nesting depth.
		/// </summary>
		private void LoadOutlineItems(PdfCosDictionary oeDict, PdfOutlineItemCollection items)
		{
			while (oeDict != null)
			{
				// Next is read before the item is built so the walk continues from the original
				// dictionary chain.
				PdfCosDictionary actOeDict = oeDict[PdfNames.Next] as PdfCosDictionary;

				PdfOutlineItem oe = new PdfOutlineItem(oeDict);
				items.Add(oe);

				// A direct destination on the item is converted; otherwise the destination of a
				// GoTo action is, using the same FindForm mapping as for links.
				PdfPageDirectDestination aDest = oe.Destination as PdfPageDirectDestination;
				if (aDest != null)
				{
					PdfCosIndirectReference ir = aDest.ExtractDisk[0] as PdfCosIndirectReference;
					if (ir != null)
					{
						int pageNum = m_documentHandler.FindForm(ir.ObjectNumber);
						if (pageNum >= 0)
						{
							aDest.ExtractDisk[0] = new PdfCosNumber(pageNum);
							PdfPageNumberDestination newDest = new PdfPageNumberDestination(aDest.ExtractDisk);
							oe.Destination = newDest;
							aDest = null;
						}
					}
				}
				else
				{
					PdfGoToAction act = oe.Action as PdfGoToAction;
					if (act != null)
					{
						aDest = act.Destination as PdfPageDirectDestination;
						if (aDest != null)
						{
							PdfCosIndirectReference ir = aDest.ExtractDisk[0] as PdfCosIndirectReference;
							if (ir != null)
							{
								int pageNum = m_documentHandler.FindForm(ir.ObjectNumber);
								if (pageNum >= 0)
								{
									aDest.ExtractDisk[0] = new PdfCosNumber(pageNum);
									PdfPageNumberDestination newDest = new PdfPageNumberDestination(aDest.ExtractDisk);
									act.Destination = newDest;
									aDest = null;
								}
							}
						}
					}
				}

				// Children are loaded into the new item's own collection before moving to the next
				// sibling, which keeps document order.
				LoadOutlineItems(oeDict[PdfNames.First] as PdfCosDictionary, oe.Items);

				oeDict = actOeDict;
			}
		}

		internal SymbolDesigner AttachAspect
		{
			get
			{
				return m_cosDocument;
			}
		}

		internal PdfCosDictionaryContainer SplitTeltanex
		{
			get
			{
				return m_documentInformation;
			}

			set
			{
				m_documentInformation = value;
			}
		}

		internal PdfCosDictionaryContainer PrintCommand
		{
			get
			{
				return m_userAccessPermissions;
			}

			set
			{
				m_userAccessPermissions = value;
			}
		}

		public PdfSecurityHandler SecurityHandler
		{
			get
			{
				return m_securityHandler;
			}
		}

		internal ConfigFactory SortCommand
		{
			get
			{
				return m_documentHandler;
			}

			set
			{
				m_documentHandler = value;
			}
		}

		/// <summary>
		/// Returns the table cached by the last full save with cacheXref, or the loader's table
		/// when no such save has happened.
		/// </summary>
		internal PdfXrefEntry[] EditFunction
		{
			get
			{
				if (m_xrefCache == null)
				{
					return m_documentHandler.ReplaceTreeNode;
				}

				return m_xrefCache;
			}
		}

		internal byte[] RegisterTreeNode
		{
			get
			{
				return m_zlibHeader;
			}

			set
			{
				m_zlibHeader = value;
			}
		}

		internal byte[] NavigateDrive
		{
			get
			{
				return m_zlibTrailer;
			}

			set
			{
				m_zlibTrailer = value;
			}
		}

		/// <summary>
		/// Comes from the handler, so it needs a loaded document.
		/// </summary>
		public int PageCount
		{
			get
			{
				return m_documentHandler.AttachTemplate;
			}
		}

		/// <summary>
		/// Derives a seed from the current ticks multiplied by every non-zero GUID byte (wrapping
		/// on overflow), then adds the low and high 32-bit halves. With ticks 1000 and non-zero
		/// bytes 2 and 3 only, the product is 6000, giving lo 6000, hi 0 and seed 6000.
		/// </summary>
		internal Random FreeConfig()
		{
			byte[] guid = Guid.NewGuid().ToByteArray();

			long tics = DateTime.Now.Ticks;

			for (int i = 0; i < guid.Length; ++i)
			{
				if (guid[i] != 0)
				{
					tics *= guid[i];
				}
			}

			int lo = (int)tics;
			int hi = (int)((tics >> 32) & 0xFFFFFFFF);

			Random random = new Random(lo + hi);
			return random;
		}

		internal void AllocateDevice(Stream stream, string password, PdfDocumentFeatures docFeatures)
		{
			// A null or zero-length stream is rejected before any parsing starts.
			if (stream == null || stream.Length == 0)
			{
				throw new PdfException("Input stream is null or empty");
			}

			try
			{
				// A feature set selects partial loading, which is the only path that sets
				// m_prevXrefPos; without one the whole document is loaded.
				if (docFeatures != null)
				{
					m_prevXrefPos = LoadDocumentParts(stream, password, docFeatures);
				}
				else
				{
					LoadFullDocument(stream, password);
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
				throw new PdfException("Document processing error", e);
			}

			// Runs only after a successful load, so on failure the fields keep their previous
			// values.
			m_cosDocument = m_documentHandler.ListEditor;
			m_documentInformation = m_documentHandler.InsertBookmark;
			m_securityHandler = m_documentHandler.NavigateToolbar;

			m_random = FreeConfig();
		}

		/// <summary>
		/// Runs the basic load and then three further handler steps in this order.
		/// </summary>
		private void LoadFullDocument(Stream stream, string password)
		{
			LoadDocument(stream, password);
			m_documentHandler.NavigateDrive();
			m_documentHandler.DisconnectNetwork();
			m_documentHandler.PublishPartition();
		}

		private void LoadDocument(Stream stream, string password)
		{
			long sPos = stream.Position;
			m_documentHandler = new ConfigFactory(stream);

			// If the first check returns false, CopyTeltanex from the starting position is tried.
			// When both return false none of the load steps run and the handler is left as
			// constructed.
			bool encrypted = m_documentHandler.UpdateDisk(password, true);
			if (!encrypted)
			{
				encrypted = m_documentHandler.CopyTeltanex(sPos);
			}

			if (encrypted)
			{
				// The password goes to the first load step; the steps after it take no arguments
				// and run in a fixed order.
				m_documentHandler.AttachAspect(password);
				m_documentHandler.PrintCommand();
				m_documentHandler.RegisterTreeNode();
				m_documentHandler.EditFunction();
				m_documentHandler.SortCommand();

				PdfCosDictionary trailer = m_documentHandler.FreeConfig();

				m_documentHandler.SplitXmlFile();
			}
		}

		/// <summary>
		/// Runs the same initial checks as LoadDocument, then loads only the catalog entries and
		/// pages the feature set enables. Returns 0 when both initial checks fail.
		/// </summary>
		private long LoadDocumentParts(Stream stream, string password, PdfDocumentFeatures docFeatures)
		{
			long sPos = stream.Position;
			m_documentHandler = new ConfigFactory(stream);
			long fileLength = 0;

			bool encrypted = m_documentHandler.UpdateDisk(password, true);
			if (!encrypted)
			{
				encrypted = m_documentHandler.CopyTeltanex(sPos);
			}

			if (encrypted)
			{
				// This value becomes m_prevXrefPos; when ReplacePath is true it is negated, which
				// later makes incremental saves write an xref stream instead of a table.
				fileLength = m_documentHandler.ReduceAction;
				if (m_documentHandler.ReplacePath)
				{
					fileLength = -fileLength;
				}

				m_documentHandler.AttachAspect(password);
				m_documentHandler.PrintCommand();
				m_documentHandler.RegisterTreeNode();

				if (docFeatures.EnablePages)
				{
					PdfCosDictionary trailer = m_documentHandler.FreeConfig();
					m_documentHandler.NavigateDrive();
				}

				// Keys are taken as an array before the loop, so the loop works on the key set as
				// it was at that point.
				string[] keys = m_documentHandler.ListEditor.Keys;
				foreach (string key in keys)
				{
					switch (key)
					{
						case "Pages":
							{
								if (docFeatures.EnablePages)
								{
									m_documentHandler.SearchConnection(key);
								}
							}
							break;
						case "Outlines":
							{
								if (docFeatures.EnableDocumentOutline)
								{
									m_documentHandler.SearchConnection("Outlines");
								}
							}
							break;
						case "AcroForm":
							{
								if (docFeatures.EnableDocumentFormFields)
								{
									m_documentHandler.SearchConnection("AcroForm");
								}
							}
							break;
						// A Names entry is not loaded as a whole; each enabled feature loads its
						// own subtree by name, and the Type lookup here is tied to AttachDatabase
						// rather than to ExtractMethod.
						case "Names":
							{
								if (docFeatures.EnableDocumentJavaScriptBlocks)
								{
									m_documentHandler.SearchConnection("JavaScript");
								}

								if (docFeatures.EnableDocumentFileAttachments)
								{
									m_documentHandler.SearchConnection("EmbeddedFiles");
								}

								if (docFeatures.EnableDocumentNamedDestinations)
								{
									m_documentHandler.SearchConnection("Dests");
								}

								if (docFeatures.AttachDatabase)
								{
									m_documentHandler.SearchConnection("Type");
								}
							}
							break;
						case "Type":
							{
								if (docFeatures.ExtractMethod)
								{
									m_documentHandler.SearchConnection("Type");
								}
							}
							break;
						// Catalog keys not listed above are always loaded.
						default:
							{
								m_documentHandler.SearchConnection(key);
							}
							break;
					}
				}

				if (docFeatures.EnablePages)
				{
					// Every page is loaded, with annotation and graphics loading controlled by the
					// feature set.
					for (int i = 0; i < m_documentHandler.AttachTemplate; ++i)
					{
						PdfCosDictionary pdObj = m_documentHandler.OrderTeltanex(i, docFeatures.EnablePageAnnotations, docFeatures.EnablePageGraphics);
					}
				}

				m_documentHandler.ListEditor.DeleteLine = false;
			}

			return fileLength;
		}

		/// <summary>
		/// Full save without caching the new cross-reference entries.
		/// </summary>
		internal void DisconnectNetwork(Stream stream, byte[] fileVersion, byte[] zrc, PdfSecurityHandler securityHandler, bool xRefStream, int optimalSize)
		{
			DisconnectNetwork(stream, fileVersion, zrc, securityHandler, xRefStream, optimalSize, false);
		}

		/// <summary>
		/// Writes a complete file: header, all objects, then either a classic xref table or, when
		/// xRefStream is set, no table so that WriteTrailer builds an xref stream at the current
		/// position. Zero as the previous offset means no Prev entry.
		/// </summary>
		internal void DisconnectNetwork(Stream stream, byte[] fileVersion, byte[] zrc, PdfSecurityHandler securityHandler, bool xRefStream, int optimalSize, bool cacheXref)
		{
			WriteHeader(stream);
			CommandConverter sh = WriteObjects(stream, securityHandler, xRefStream, optimalSize, cacheXref);
			long xrefPos = 0;
			if (!xRefStream)
			{
				xrefPos = WriteXrefTable(sh);
			}
			WriteTrailer(sh, xrefPos, 0, fileVersion, zrc, xRefStream);
		}

		private void WriteHeader(Stream stream)
		{
			// The version comes from the catalog with "1.7" as default, and its first character is
			// dropped before QuoteSolution writes the header.
			string pdfVerStr = m_cosDocument.GetKeyValueAsString(PdfNames.Version, "1.7");
			pdfVerStr = pdfVerStr.Substring(1);

			ActionDictionary.QuoteSolution(stream, pdfVerStr);

			if (m_zlibHeader != null)
			{
				stream.Write(m_zlibHeader, 0, m_zlibHeader.Length);
			}
		}

		/// <summary>
		/// Numbers every object before writing any of them: info first, then the encryption
		/// dictionary, then the catalog's items from ShowServer. The offsets array is then sized so
		/// each new number has a slot, and each write records an offset that the xref step reads
		/// later.
		/// </summary>
		private CommandConverter WriteObjects(Stream stream, PdfSecurityHandler securityHandler, bool xRefStream, int optimalSize, bool cacheXref)
		{
			PdfSecurityHandler shc = securityHandler;
			// With no handler a ResourceProvider is used, the same type treated as no encryption
			// by GetPdfFileEncryptionAlgorithm.
			if (securityHandler == null)
			{
				shc = new ResourceProvider();
			}

			CommandConverter sh = new CommandConverter(optimalSize, stream, shc, false);

			// Numbering starts at 1 because slot 0 of the xref is the free-list head written by
			// WriteXrefTable.
			long objNumValCount = 1;
			sh.ExtractMethod = objNumValCount;

			if (m_documentInformation != null)
			{
				objNumValCount = m_documentInformation.NavigateToolbar(sh, objNumValCount);
			}

			if (securityHandler != null)
			{
				m_userAccessPermissions = securityHandler.AttachPartition();
				objNumValCount = m_userAccessPermissions.NavigateToolbar(sh, objNumValCount);
			}

			LinkedList<StubScope> items = m_cosDocument.ShowServer(sh);
			foreach (StubScope item in items)
			{
				objNumValCount = item.AssignObjectNumberNoCheck(sh, objNumValCount);
			}

			// With ExtractMethod at 1 this is simply the next free number; if info takes 1,
			// encryption 2 and ten catalog items 3 to 12, the count is 13 and the array has slots
			// 0 to 12.
			sh.AttachDatabase = new long[objNumValCount - sh.ExtractMethod + 1];

			if (m_documentInformation != null)
			{
				m_documentInformation.ResolveOutline(sh, m_documentInformation.ReduceAction);

				if (cacheXref)
				{
					m_documentInformation.OriginalObjectNumber = m_documentInformation.ReduceAction;
				}
			}

			if (m_userAccessPermissions != null)
			{
				// The encryption dictionary is written through a ResourceProvider and the previous
				// handler is restored afterwards, since PDF does not encrypt the strings of the
				// encryption dictionary itself.
				shc = sh.SplitTextFile;
				sh.SplitTextFile = new ResourceProvider();
				m_userAccessPermissions.ResolveOutline(sh, m_userAccessPermissions.ReduceAction);
				sh.SplitTextFile = shc;

				if (cacheXref)
				{
					m_userAccessPermissions.OriginalObjectNumber = m_userAccessPermissions.ReduceAction;
				}
			}

			// With an xref stream, streams and the catalog are written as ordinary objects while
			// every other container goes into object streams, which CreateObjectStreams numbers
			// from the current count onwards.
			if (xRefStream)
			{
				List<StubScope> containers = new List<StubScope>();
				List<StubScope> streams = new List<StubScope>();

				foreach (StubScope item in items)
				{
					PdfCosStream pdfStream = item as PdfCosStream;
					if (pdfStream != null)
					{
						streams.Add(pdfStream);
					}
					else if ((object)item == m_cosDocument)
					{
						streams.Add(item);
					}
					else
					{
						containers.Add(item);
					}
				}

				List<PdfCosStream> objectStreams = CreateObjectStreams(sh, containers, ref objNumValCount);

				// ExtractMethod is moved to the count that now includes the object stream numbers.
				sh.OpenReference(objNumValCount);
				sh.ExtractMethod = objNumValCount;

				// Streams are written first, then the object streams that hold the packed
				// containers.
				for (int i = 0; i < streams.Count; ++i)
				{
					streams[i].WriteNoCheck(sh, streams[i].Number);
				}

				for (int i = 0; i < objectStreams.Count; ++i)
				{
					objectStreams[i].WriteNoCheck(sh, objectStreams[i].Number);
				}
			}
			else
			{
				foreach (StubScope item in items)
				{
					item.WriteNoCheck(sh, item.Number);
				}
			}

			// Rebuilds a cross-reference table from the offsets just written and links each object
			// to its entry, setting OriginalObjectNumber to the new number so later lookups use
			// the saved numbering.
			if (cacheXref)
			{
				m_xrefCache = new PdfXrefEntry[sh.AttachDatabase.Length];
				for (int i = 0; i < m_xrefCache.Length; ++i)
				{
					m_xrefCache[i] = new PdfXrefEntry(sh.AttachDatabase[i], 0, 'n');
				}

				if (m_documentInformation != null)
				{
					m_xrefCache[1].ReferencedObject = m_documentInformation;
				}

				if (m_userAccessPermissions != null)
				{
					m_xrefCache[2].ReferencedObject = m_userAccessPermissions;
				}

				foreach (StubScope item in items)
				{
					PdfCosDictionaryContainer cosCont = item as PdfCosDictionaryContainer;
					if (cosCont != null)
					{
						cosCont.OriginalObjectNumber = cosCont.ReduceAction;
						m_xrefCache[cosCont.ReduceAction].ReferencedObject = cosCont;
					}
					else
					{
						PdfCosArrayContainer cosArr = item as PdfCosArrayContainer;
						if (cosArr != null)
						{
							cosArr.OriginalObjectNumber = cosArr.ReduceAction;
							m_xrefCache[cosArr.ReduceAction].ReferencedObject = cosArr;
						}
					}
				}
			}

			return sh;
		}

		/// <summary>
		/// Writes one subsection covering every slot, starting with the free entry for object 0.
		/// With offsets [0, 15, 120] it writes "xref", "0 3", the free entry, then "0000000015
		/// 00000 n" and "0000000120 00000 n", each entry padded to ten digits.
		/// </summary>
		private long WriteXrefTable(CommandConverter saveHandler)
		{
			// The position before the table is returned so the trailer can write it after
			// startxref.
			long xrefPos = saveHandler.RemoveStream.Position;

			string xrefHeader = String.Format(CultureInfo.InvariantCulture, "xref\n0 {0}\n0000000000 65535 f \n", saveHandler.AttachDatabase.Length);
			ActionDictionary.OpenNode(saveHandler.RemoveStream, xrefHeader);

			for (int i = 1; i < saveHandler.AttachDatabase.Length; ++i)
			{
				string xrefString = String.Format(CultureInfo.InvariantCulture, "{0:d10} 00000 n \n", saveHandler.AttachDatabase[i]);
				ActionDictionary.OpenNode(saveHandler.RemoveStream, xrefString);
			}

			return xrefPos;
		}

		private void WriteTrailer(CommandConverter saveHandler, long xrefPos, long prevXrefPos, byte[] fileVersion, byte[] zrc, bool xRefStream)
		{
			PdfCosArray cosId = new PdfCosArray();
			// The ID array is built from the first 16 bytes of each of the two supplied byte
			// arrays.
			cosId.Add(new OptionsToken(DirectoryInvoker.ExtractDisk(fileVersion, 0, 16)));
			cosId.Add(new OptionsToken(DirectoryInvoker.ExtractDisk(zrc, 0, 16)));

			// A classic trailer dictionary is used for a table-based save whose previous offset is
			// not negative; otherwise the trailer is an xref stream.
			if (prevXrefPos >= 0 && !xRefStream)
			{
				ActionDictionary.OpenNode(saveHandler.RemoveStream, "trailer\n");

				PdfCosDictionary trailer = new PdfCosDictionary();
				trailer[PdfNames.Size] = new PdfCosNumber(saveHandler.AttachDatabase.Length);
				trailer[PdfNames.Root] = m_cosDocument;

				if (m_documentInformation != null)
				{
					trailer[PdfNames.Info] = m_documentInformation;
				}

				if (m_userAccessPermissions != null)
				{
					trailer[PdfNames.Encrypt] = m_userAccessPermissions;
				}

				// Zero means there is no earlier section; a stored negative offset is written by
				// its magnitude.
				if (prevXrefPos != 0)
				{
					trailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevXrefPos));
				}

				trailer[PdfNames.ID] = cosId;

				trailer.ResolveOutline(saveHandler, 0);
			}
			else
			{
				PdfCosStream trailer = null;
				// For a full xref stream the stream's own offset is both its last xref slot and
				// the startxref value; Encrypt is added only in this branch.
				if (xRefStream)
				{
					xrefPos = saveHandler.RemoveStream.Position;
					trailer = CreateXrefStream(saveHandler, xrefPos);
					if (m_userAccessPermissions != null)
					{
						trailer[PdfNames.Encrypt] = m_userAccessPermissions;
					}
				}
				else
				{
					// A negative previous offset in an incremental save reaches here, and the xref
					// stream covers only the changed objects.
					trailer = CreateIncrementalXrefStream(saveHandler);
				}

				trailer[PdfNames.Root] = m_cosDocument;
				trailer[PdfNames.Size] = new PdfCosNumber(saveHandler.AttachDatabase.Length);

				if (prevXrefPos != 0)
				{
					trailer[PdfNames.Prev] = new PdfCosNumber(Math.Abs(prevXrefPos));
				}

				trailer[PdfNames.ID] = cosId;

				// The xref stream is written through a ResourceProvider, since PDF does not
				// encrypt cross-reference streams.
				saveHandler.SplitTextFile = new ResourceProvider();
				trailer.ResolveOutline(saveHandler, 0);
			}

			ActionDictionary.OpenNode(saveHandler.RemoveStream, "startxref\n");
			// startxref receives the table position, or for xref streams the stream position set
			// above.
			ActionDictionary.OrderMenuItem(saveHandler.RemoveStream, new long[] { xrefPos });
			ActionDictionary.OpenNode(saveHandler.RemoveStream, "\n");

			if (m_zlibTrailer != null)
			{
				saveHandler.RemoveStream.Write(m_zlibTrailer, 0, m_zlibTrailer.Length);
			}

			ActionDictionary.OpenNode(saveHandler.RemoveStream, "%%EOF");
		}

		/// <summary>
		/// Prepares a CommandConverter for a save that numbers the page tree first. A padding of 1
		/// means a new file: the header is written and update mode is off; any other value
		/// continues numbering in update mode from that number.
		/// </summary>
		internal CommandConverter IncreaseDeployment(Stream stream, PdfSecurityHandler securityHandler, long padding, int optimizationSize)
		{
			bool updating = true;

			if (padding == 1)
			{
				WriteHeader(stream);
				updating = false;
			}

			if (securityHandler != null)
			{
				m_userAccessPermissions = securityHandler.AttachPartition();
			}

			Random random = new Random();

			securityHandler = securityHandler ?? new ResourceProvider();

			CommandConverter sh = new CommandConverter(optimizationSize, stream, securityHandler, updating);

			PdfCosDictionaryContainer pages = m_cosDocument[PdfNames.Pages] as PdfCosDictionaryContainer;
			// ExtractMethod is left at the next free number after the page tree, which
			// UpdateMethod continues from.
			padding = AssignPageObjectNumbers(pages, sh, padding);
			sh.ExtractMethod = padding;

			return sh;
		}

		/// <summary>
		/// Numbers the page tree depth first, the node before its kids in array order. If each call
		/// takes one number, padding 5 with two page kids gives the Pages node 5, the kids 6 and 7,
		/// and returns 8.
		/// </summary>
		private long AssignPageObjectNumbers(PdfCosDictionaryContainer pagesDict, CommandConverter saveHandler, long padding)
		{
			padding = pagesDict.NavigateToolbar(saveHandler, padding);

			PdfCosArray kids = pagesDict[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; ++i)
				{
					PdfCosDictionaryContainer kidDict = kids[i] as PdfCosDictionaryContainer;
					if (kidDict != null)
					{
						padding = AssignPageObjectNumbers(kidDict, saveHandler, padding);
					}
				}
			}

			return padding;
		}

		/// <summary>
		/// Second half of the save started by IncreaseDeployment: numbers info, the encryption
		/// dictionary and the remaining catalog items after the page tree, writes them, then writes
		/// the xref and trailer.
		/// </summary>
		internal void UpdateMethod(CommandConverter saveHandler, byte[] fileVersion, byte[] zrc)
		{
			long alloc = saveHandler.ExtractMethod;

			if (m_documentInformation != null)
			{
				alloc = m_documentInformation.NavigateToolbar(saveHandler, alloc);
			}

			if (m_userAccessPermissions != null)
			{
				alloc = m_userAccessPermissions.NavigateToolbar(saveHandler, alloc);
			}

			Dictionary<StubScope, bool> items = m_cosDocument.ShowServer();
			foreach (KeyValuePair<StubScope, bool> item in items)
			{
				alloc = item.Key.AssignObjectNumber(saveHandler, alloc);
			}

			// Passed the last assigned number, one less than the next free value in alloc.
			saveHandler.OpenReference(alloc - 1);

			if (m_documentInformation != null)
			{
				m_documentInformation.ResolveOutline(saveHandler, m_documentInformation.ReduceAction);
			}

			if (m_userAccessPermissions != null)
			{
				PdfSecurityHandler sh = saveHandler.SplitTextFile;
				saveHandler.SplitTextFile = new ResourceProvider();
				m_userAccessPermissions.ResolveOutline(saveHandler, m_userAccessPermissions.ReduceAction);
				saveHandler.SplitTextFile = sh;
			}

			foreach (KeyValuePair<StubScope, bool> item in items)
			{
				item.Key.Write(saveHandler, item.Key.Number);
			}

			long xrefPos = 0;
			// In update mode the xref is sectioned, or left to an xref stream when the previous
			// offset is negative; otherwise a full table is written.
			if (saveHandler.OpenTreeNode)
			{
				xrefPos = WriteIncrementalXrefTable(saveHandler, (m_prevXrefPos < 0));
			}
			else
			{
				xrefPos = WriteXrefTable(saveHandler);
			}

			WriteTrailer(saveHandler, xrefPos, m_prevXrefPos, fileVersion, zrc, false);
		}

		/// <summary>
		/// Appends an incremental update at the end of the stream, numbering new objects from
		/// nextNumber. A newline is written first so the appended objects start on a line of their
		/// own after the existing file end.
		/// </summary>
		internal void OrderTeltanex(Stream stream, byte[] fileVersion, byte[] zrc, PdfSecurityHandler securityHandler, long nextNumber)
		{
			long sPos = stream.Seek(0, SeekOrigin.End);
			stream.WriteByte(0x0a);
			CommandConverter sh = WriteIncrementalObjects(stream, securityHandler, nextNumber);

			long xrefPos = WriteIncrementalXrefTable(sh, (m_prevXrefPos < 0));

			WriteTrailer(sh, xrefPos, m_prevXrefPos, fileVersion, zrc, false);
		}

		/// <summary>
		/// Numbers info and the catalog's items from padding and writes them; the encryption
		/// dictionary is not written on this path.
		/// </summary>
		private CommandConverter WriteIncrementalObjects(Stream stream, PdfSecurityHandler securityHandler, long padding)
		{
			Random random = new Random();

			PdfSecurityHandler shc = securityHandler;
			if (securityHandler == null)
			{
				shc = new ResourceProvider();
			}

			CommandConverter sh = new CommandConverter(random.Next(), stream, shc, true);

			sh.ExtractMethod = padding;

			if (m_documentInformation != null)
			{
				padding = m_documentInformation.NavigateToolbar(sh, padding);
			}

			Dictionary<StubScope, bool> items = m_cosDocument.ShowServer();
			foreach (KeyValuePair<StubScope, bool> item in items)
			{
				padding = item.Key.AssignObjectNumber(sh, padding);
			}

			sh.ExtractMethod = padding;

			// A negative previous offset means the trailer will be an xref stream, so one extra
			// slot is reserved beyond the new objects.
			if (m_prevXrefPos < 0)
			{
				++padding;
			}

			// Sized by the highest number used, so slots for objects not written in this update
			// stay 0 and are left out of the sectioned xref.
			sh.AttachDatabase = new long[padding];

			if (m_documentInformation != null)
			{
				m_documentInformation.ResolveOutline(sh, m_documentInformation.ReduceAction);
			}

			foreach (KeyValuePair<StubScope, bool> item in items)
			{
				item.Key.Write(sh, item.Key.Number);
			}

			return sh;
		}

		/// <summary>
		/// Writes one subsection per run of consecutive non-zero offsets. With offsets [0, 0, 0,
		/// 500, 620, 0, 800] it writes "3 2" with two entries and then "6 1" with one. When
		/// fullxRefState is true nothing is written and only the position is returned for the xref
		/// stream that follows.
		/// </summary>
		private long WriteIncrementalXrefTable(CommandConverter saveHandler, bool fullxRefState)
		{
			long xrefPos = saveHandler.RemoveStream.Position;

			if (!fullxRefState)
			{
				ActionDictionary.OpenNode(saveHandler.RemoveStream, "xref\n");

				for (int i = 1; i < saveHandler.AttachDatabase.Length; ++i)
				{
					if (saveHandler.AttachDatabase[i] != 0)
					{
						int len = 0;
						for (int j = i; j < saveHandler.AttachDatabase.Length; ++j)
						{
							if (saveHandler.AttachDatabase[j] != 0)
							{
								++len;
							}
							else
							{
								break;
							}
						}

						string xrefSection = String.Format(CultureInfo.InvariantCulture, "{0} {1}\n", i, len);
						ActionDictionary.OpenNode(saveHandler.RemoveStream, xrefSection);

						string xrefString = String.Empty;
						for (int j = i; j < (i + len); ++j)
						{
							xrefString = String.Format(CultureInfo.InvariantCulture, "{0:d10} 00000 n \n", saveHandler.AttachDatabase[j]);
							ActionDictionary.OpenNode(saveHandler.RemoveStream, xrefString);
						}

						// Skips the run; the loop's own increment then also skips the zero slot
						// that ended it.
						i += len;
					}
				}

				//Case with update not changed xref table, just trailer
				if ((saveHandler.RemoveStream.Position - xrefPos) <= 5)
				{
					ActionDictionary.OpenNode(saveHandler.RemoveStream, "\n");
				}
			}

			return xrefPos;
		}

		/// <summary>
		/// Fills the buffer with the value's low bytes, most significant first, dropping any higher
		/// bytes; 0x1234 in a three-byte buffer becomes 00 12 34.
		/// </summary>
		private void WriteBigEndian(long value, byte[] buffer)
		{
			byte num = 0;
			for (int j = 0; j < buffer.Length; ++j)
			{
				num = (byte)(value & 0xff);
				buffer[buffer.Length - j - 1] = num;
				value >>= 8;
			}
		}

		/// <summary>
		/// Builds a full xref stream over every slot. The last slot was reserved for this stream
		/// and receives its offset, and the field width is the number of bytes that offset needs.
		/// </summary>
		private PdfCosStream CreateXrefStream(CommandConverter saveHandler, long xrefPos)
		{
			saveHandler.AttachDatabase[saveHandler.AttachDatabase.Length - 1] = xrefPos;

			long xrefMax = saveHandler.AttachDatabase[saveHandler.AttachDatabase.Length - 1];
			int fieldLength = 0;

			// 70000 (0x011170) needs three bytes, giving a width of 3 for every offset field.
			while (xrefMax > 0)
			{
				++fieldLength;
				xrefMax >>= 8;
			}

			byte[] buffer = new byte[fieldLength];
			PdfBlockStream xrefStreamData = new PdfBlockStream();

			// Entry 0 is written with type 0, 65535 in the width field and 0 in the last byte.
			xrefStreamData.WriteByte(0x00);
			WriteBigEndian(65535, buffer);
			xrefStreamData.Write(buffer, 0, fieldLength);
			xrefStreamData.WriteByte(0x00);

			byte xrefEntryType = 0;
			byte xrefGen = 0;

			for (int i = 1; i < saveHandler.AttachDatabase.Length; ++i)
			{
				xrefEntryType = 1;
				xrefGen = 0;

				long xRefOffset = saveHandler.AttachDatabase[i];

				// Negative slots come from CreateObjectStreams and mark packed objects: for -(40
				// << 8 | 3) the entry is type 2 with stream number 40 and index 3, and the
				// one-byte last field keeps indices within 0 to 255.
				if (xRefOffset < 0)
				{
					xRefOffset = Math.Abs(xRefOffset);
					xrefGen = (byte)(xRefOffset & 0xff);
					xRefOffset >>= 8;
					xrefEntryType = 2;
				}

				xrefStreamData.WriteByte(xrefEntryType);

				WriteBigEndian(xRefOffset, buffer);
				xrefStreamData.Write(buffer, 0, fieldLength);
				xrefStreamData.WriteByte(xrefGen);
			}

			PdfCosStream xrefStream = new PdfCosStream();
			// The xref stream gets its own object number from the converter, and ExtractMethod
			// moves past it.
			saveHandler.ExtractMethod = xrefStream.NavigateToolbar(saveHandler, saveHandler.ExtractMethod);
			xrefStream.InternalStream = Filter.RemoveStream(xrefStreamData);

			xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;

			xrefStream[PdfNames.Type] = PdfNames.XRef;
			// W matches the bytes written per entry: a one-byte type, fieldLength bytes of offset,
			// a one-byte last field.
			xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, fieldLength, 1 });

			PdfCosArray array = new PdfCosArray();
			array.Add(new PdfCosNumber(0));
			array.Add(new PdfCosNumber(saveHandler.AttachDatabase.Length));

			xrefStream[PdfNames.Index] = array;

			if (m_documentInformation != null)
			{
				xrefStream[PdfNames.Info] = m_documentInformation;
			}

			return xrefStream;
		}

		/// <summary>
		/// Builds an xref stream for an incremental update covering only non-zero slots. The width
		/// comes from the largest offset, and Index lists each run as a start and a count.
		/// </summary>
		private PdfCosStream CreateIncrementalXrefStream(CommandConverter saveHandler)
		{
			long xrefMax = saveHandler.AttachDatabase[0];

			for (int i = 1; i < saveHandler.AttachDatabase.Length; ++i)
			{
				if (saveHandler.AttachDatabase[i] > xrefMax)
				{
					xrefMax = saveHandler.AttachDatabase[i];
				}
			}

			int fieldLength = 0;

			while (xrefMax > 0)
			{
				++fieldLength;
				xrefMax >>= 8;
			}

			byte[] buffer = new byte[fieldLength];

			PdfCosArray index = new PdfCosArray();

			PdfBlockStream xrefStreamData = new PdfBlockStream();

			// Slot 0 is never included; for offsets [0, 0, 900, 950, 0, 1200] Index becomes [2 2 5
			// 1].
			int i2 = 1;
			while (i2 < saveHandler.AttachDatabase.Length)
			{
				if (saveHandler.AttachDatabase[i2] != 0)
				{
					int len = 0;
					for (int j = i2; j < saveHandler.AttachDatabase.Length; ++j)
					{
						if (saveHandler.AttachDatabase[j] != 0)
						{
							++len;
						}
						else
						{
							break;
						}
					}

					index.Add(new PdfCosNumber(i2));
					index.Add(new PdfCosNumber(len));

					for (int j = i2; j < (i2 + len); ++j)
					{
						xrefStreamData.WriteByte(1);
						long xRefOffset = saveHandler.AttachDatabase[j];
						WriteBigEndian(xRefOffset, buffer);
						xrefStreamData.Write(buffer, 0, fieldLength);

						xrefStreamData.WriteByte(0);
					}

					// Moves past the run; the increment below then steps over the zero slot that
					// ended it.
					i2 += len;
				}

				++i2;
			}

			PdfCosStream xrefStream = new PdfCosStream();

			saveHandler.ExtractMethod = xrefStream.NavigateToolbar(saveHandler, saveHandler.ExtractMethod);
			xrefStream.InternalStream = Filter.RemoveStream(xrefStreamData);

			xrefStream[PdfNames.Filter] = PdfNames.FlateDecode;

			xrefStream[PdfNames.Type] = PdfNames.XRef;
			xrefStream[PdfNames.W] = new PdfCosArray(new double[] { 1, fieldLength, 1 });

			xrefStream[PdfNames.Index] = index;

			if (m_documentInformation != null)
			{
				xrefStream[PdfNames.Info] = m_documentInformation;
			}

			return xrefStream;
		}

		/// <summary>
		/// Packs containers into object streams of at most 256 objects each, numbered from
		/// nextNumber, and leaves nextNumber at the first free number after them. Each container's
		/// xref slot is set to a negative value encoding the stream number and the index inside it;
		/// 300 containers from 50 fill stream 50 with 256 and stream 51 with 44, returning 52.
		/// </summary>
		private List<PdfCosStream> CreateObjectStreams(CommandConverter saveHandler, List<StubScope> containers, ref long nextNumber)
		{
			List<PdfCosStream> objcStreams = new List<PdfCosStream>();

			int num = 0;
			PdfBlockStream streamData = new PdfBlockStream();
			CommandConverter newSave = new CommandConverter(m_random.Next(), streamData, new ResourceProvider(), false);
			StringBuilder objcHeaderLine = new StringBuilder();

			for (int i = 0; i < containers.Count; ++i)
			{
				// The header lists each object's number and its offset within the packed data,
				// which shares one buffer across the batch.
				objcHeaderLine.AppendFormat("{0} {1} ", containers[i].Number, streamData.Position);

				PdfCosDictionaryContainer cosDict = containers[i] as PdfCosDictionaryContainer;
				if (cosDict != null)
				{
					cosDict.HidePackage(newSave, 0);
				}
				else
				{
					PdfCosArrayContainer cosArray = containers[i] as PdfCosArrayContainer;
					if (cosArray != null)
					{
						cosArray.UpdateDisk(newSave, 0);
					}
				}

				// Encodes stream number and index as -((stream << 8) + index); the stream number
				// is nextNumber, the number the current batch's stream receives below.
				saveHandler.AttachDatabase[containers[i].Number] = -((nextNumber << 8) + num);

				++num;
				// A batch closes after 256 objects or at the last container.
				if (num > 255 || i == (containers.Count - 1))
				{
					PdfCosStream objcStream = new PdfCosStream();

					// Header bytes go first, followed by the packed object data, both through the
					// same SolutionScope.
					byte[] objHeaderBytes = MenuItemSet.SplitXmlFile.AttachAspect(objcHeaderLine.ToString());

					PdfBlockStream objData = new PdfBlockStream();
					SolutionScope ss = new SolutionScope(objData);
					ss.OrderMenuItem(new MemoryStream(objHeaderBytes));

					// Rewound so the whole batch buffer is copied from its start.
					streamData.Position = 0;
					ss.OrderMenuItem(streamData);

					ss.QuoteSolution();

					objcStream.InternalStream = objData;

					objcStream[PdfNames.Filter] = PdfNames.FlateDecode;

					objcStream[PdfNames.Type] = PdfNames.ObjStm;
					objcStream[PdfNames.N] = new PdfCosNumber(num);
					// First is the header string length, where the object data begins after the
					// header.
					objcStream[PdfNames.First] = new PdfCosNumber(objcHeaderLine.Length);

					objcStream.AssignObjectNumber(newSave, nextNumber);

					objcStreams.Add(objcStream);
					// The buffer and header are cleared so the next batch starts at offset 0.
					streamData.SetLength(0);

					num = 0;
					++nextNumber;

					objcHeaderLine = objcHeaderLine.Remove(0, objcHeaderLine.Length);
				}
			}

			return objcStreams;
		}
	}
}
