/*
 * Reads a PDF from a stream through a PaneTree parser and exposes the loaded document in two ways:
 * extracting pages, page content, optional content, outlines, destinations, attachments and
 * metadata, and writing the document back out. Loading copies the catalog, info dictionary and
 * security handler out of the parser into fields that the extraction and writing members share.
 * Writing either saves a whole file (header, numbered objects, an xref table or xref stream, then
 * a trailer) or appends an incremental update after the existing bytes. The sign of the stored
 * xref start position decides between a classic xref table and an xref stream in incremental
 * saves. Page destinations read from the file are rewritten from page-object references to page
 * numbers, using the parser's object-to-page mapping.
 */
using System;
using System.Collections.Generic;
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
using MivaFen.Uwp;

namespace MivaFen.Core
{
	/// <summary>
	/// Most members read the parser's state, so an instance built with the parameterless
	/// constructor has a catalog but no parser.
	/// </summary>
	public class PdfFile
	{
		/// <summary>
		/// Opens the document without a password.
		/// </summary>
		public PdfFile(Stream stream) : this(stream, null)
		{
		}

		/// <summary>
		/// Parsing happens first because the catalog, info dictionary and security handler are all
		/// read back from the parser afterwards. Exceptions from parsing pass through unwrapped,
		/// unlike the constructor that takes features, and xrefStartPosition stays 0.
		/// </summary>
		public PdfFile(Stream stream, string password)
		{
			this.ParseFile(stream, password);
			this.catalog = this.parser.RebuildAction;
			this.infoDictionary = this.parser.QuoteMenuItem;
			this.securityHandler = this.parser.CheckEditor;
			this.random = this.EditToolbar();
		}

		/// <summary>
		/// Builds an empty document in memory: a page tree root with Count 0, and a catalog that
		/// points at it and records version /1.4. WriteHeader later strips the slash from that
		/// version name.
		/// </summary>
		internal PdfFile()
		{
			PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
			pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.Pages;
			pdfCosDictionaryContainer[PdfNames.Count] = new PdfCosNumber(0.0);
			this.catalog = new LineDesigner();
			this.catalog[PdfNames.Type] = PdfNames.Catalog;
			this.catalog[PdfNames.Version] = new PdfCosName("/1.4");
			this.catalog[PdfNames.Pages] = pdfCosDictionaryContainer;
			this.random = this.EditToolbar();
		}

		/// <summary>
		/// Load errors are filtered and wrapped by DisconnectBookmark.
		/// </summary>
		internal PdfFile(Stream stream, string password, PdfDocumentFeatures features)
		{
			this.DisconnectBookmark(stream, password, features);
		}

		/// <summary>
		/// Probes the encryption of a stream without keeping a loaded document. An empty password
		/// and access level 0 are passed to RebuildAssembly, so only the detected handler type
		/// matters here. keySize stays 0 unless an RC4 or AES handler is found.
		/// </summary>
		public static PdfEncryptionAlgorithm GetPdfFileEncryptionAlgorithm(Stream stream, out int keySize)
		{
			PdfEncryptionAlgorithm result = PdfEncryptionAlgorithm.None;
			keySize = 0;
			long position = stream.Position;
			PaneTree paneTree = new PaneTree(stream);
			bool flag = paneTree.ShowTeltanex(null, false);
			if (!flag)
			{
				// GenerateClient is tried from the saved start position only when ShowTeltanex
				// reports failure.
				flag = paneTree.GenerateClient(position);
			}
			if (flag)
			{
				paneTree.RebuildAssembly("", 0);
			}
			// The caller's stream position is restored whether or not probing worked, so the same
			// stream can be opened afterwards.
			stream.Position = position;
			// No handler means None, and so does the FileInfo handler type; any handler type not
			// listed maps to Unknown.
			if (paneTree.CheckEditor != null)
			{
				if (paneTree.CheckEditor is MivaFen.Uwp.FileInfo)
				{
					result = PdfEncryptionAlgorithm.None;
				}
				else if (paneTree.CheckEditor is PdfRc4SecurityHandler)
				{
					result = PdfEncryptionAlgorithm.RC4;
					keySize = (paneTree.CheckEditor as PdfRc4SecurityHandler).KeySize;
				}
				else if (paneTree.CheckEditor is PdfAesSecurityHandler)
				{
					result = PdfEncryptionAlgorithm.AES;
					keySize = (paneTree.CheckEditor as PdfAesSecurityHandler).KeySize;
				}
				else
				{
					result = PdfEncryptionAlgorithm.Unknown;
				}
			}
			return result;
		}

		/// <summary>
		/// Any result other than None counts as encrypted, Unknown included.
		/// </summary>
		public static bool IsPdfFileEncrypted(Stream stream)
		{
			int num = 0;
			return PdfFile.GetPdfFileEncryptionAlgorithm(stream, out num) != PdfEncryptionAlgorithm.None;
		}

		public static bool IsPdfFileUserPassword(Stream stream, string password)
		{
			// Access level 1 is passed for the user-password check.
			return PdfFile.CheckPassword(stream, password, 1);
		}

		public static bool IsPdfFileOwnerPassword(Stream stream, string password)
		{
			// Access level 2 is passed for the owner-password check.
			return PdfFile.CheckPassword(stream, password, 2);
		}

		/// <summary>
		/// Returns false without testing the password when neither ShowTeltanex nor GenerateClient
		/// succeeds. The stream position is restored before returning in every case that does not
		/// throw.
		/// </summary>
		private static bool CheckPassword(Stream stream, string password, int accessAllowed)
		{
			bool result = false;
			long position = stream.Position;
			PaneTree paneTree = new PaneTree(stream);
			bool flag = paneTree.ShowTeltanex(password, false);
			if (!flag)
			{
				flag = paneTree.GenerateClient(position);
			}
			if (flag)
			{
				result = paneTree.RebuildAssembly(password, accessAllowed);
			}
			stream.Position = position;
			return result;
		}

		public int GetCosObjectCount()
		{
			// The parser's xref entry array is indexed by object number, so its length counts slot
			// 0 as well.
			return this.parser.BuildStore.Length;
		}

		/// <summary>
		/// Loads objects lazily and caches them in their xref entry. An object number at or past
		/// the array length, or a null entry, gives null; for example, with an array length of 5,
		/// object 5 returns null. A cached object is reused unless it is a stream whose TestDevice
		/// flag is set while stream content is requested; in that case it is re-read through the
		/// parser with generation 0 and the document's security handler.
		/// </summary>
		public PdfCosObject GetCosObjectByNumber(uint objectNumber, bool loadStreamContent = true)
		{
			PdfCosObject pdfCosObject = null;
			// Widening to long before comparing keeps large uint values from turning negative.
			if ((long)((ulong)objectNumber) < this.parser.BuildStore.Length)
			{
				PdfXrefEntry pdfXrefEntry = this.parser.BuildStore[(int)objectNumber];
				if (pdfXrefEntry != null)
				{
					pdfCosObject = pdfXrefEntry.ReferencedObject;
					PdfCosStream pdfCosStream = pdfCosObject as PdfCosStream;
					bool flag = pdfCosStream != null && pdfCosStream.TestDevice && loadStreamContent;
					if (pdfCosObject == null || flag)
					{
						PdfCosIndirectReference indirectReference = new PdfCosIndirectReference((int)objectNumber, 0);
						pdfCosObject = this.parser.RebuildDeployment(indirectReference, this.securityHandler, loadStreamContent, "");
						pdfXrefEntry.ReferencedObject = pdfCosObject;
					}
				}
			}
			return pdfCosObject;
		}

		public PdfDocumentInformation ExtractDocumentInformation()
		{
			PdfDocumentInformation result = null;
			// Returns null when the file has no info dictionary.
			if (this.infoDictionary != null)
			{
				result = new PdfDocumentInformation(this.infoDictionary);
			}
			return result;
		}

		/// <summary>
		/// Metadata may sit in the catalog as a direct stream or as an indirect reference that
		/// GetCosObjectByNumber resolves. The decoded bytes are read as UTF-8, and null is returned
		/// when neither form is present.
		/// </summary>
		public string ExtractXmpMetadata()
		{
			string result = null;
			PdfCosStream pdfCosStream = this.parser.RebuildAction[PdfNames.Metadata] as PdfCosStream;
			if (pdfCosStream == null)
			{
				PdfCosIndirectReference pdfCosIndirectReference = this.parser.RebuildAction[PdfNames.Metadata] as PdfCosIndirectReference;
				if (pdfCosIndirectReference != null)
				{
					pdfCosStream = (this.GetCosObjectByNumber((uint)pdfCosIndirectReference.ObjectNumber, true) as PdfCosStream);
				}
			}
			if (pdfCosStream != null)
			{
				PdfBlockStream pdfBlockStream = pdfCosStream.DecodedStream as PdfBlockStream;
				byte[] array = pdfBlockStream.ToArray();
				result = Encoding.UTF8.GetString(array, 0, array.Length);
			}
			return result;
		}

		public PdfPageContent ExtractPageContent(int pageNumber, bool includeAnnotations = false, bool includeFormFields = false)
		{
			return this.ExtractPageContent(pageNumber, null, includeAnnotations, includeFormFields);
		}

		/// <summary>
		/// Works on the page dictionary from UncheckConnection and changes its CropBox, Contents
		/// and Annots before wrapping it in PdfPageContent. With a clip rectangle, the crop box is
		/// replaced by that rectangle's two opposite corners, mapped through
		/// IconTree.UnregisterClient using the page box and Rotate. With either include flag, the
		/// chosen annotations are drawn into an extra content stream, and that stream is appended
		/// after the original content.
		/// </summary>
		public PdfPageContent ExtractPageContent(int pageNumber, PdfVisualRectangle clipRectangle, bool includeAnnotations = false, bool includeFormFields = false)
		{
			PdfCosDictionary pdfCosDictionary = this.parser.UncheckConnection(pageNumber);
			if (clipRectangle != null)
			{
				PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.CropBox] as PdfCosArray;
				// The clip is mapped against the CropBox when one is present, otherwise against
				// the MediaBox.
				if (pdfCosArray == null)
				{
					pdfCosArray = (pdfCosDictionary[PdfNames.MediaBox] as PdfCosArray);
				}
				double elementAsNumber = pdfCosArray.GetElementAsNumber(0);
				double elementAsNumber2 = pdfCosArray.GetElementAsNumber(1);
				double elementAsNumber3 = pdfCosArray.GetElementAsNumber(2);
				double elementAsNumber4 = pdfCosArray.GetElementAsNumber(3);
				// Rotate defaults to 0 when the key is absent.
				int keyValueAsInt = pdfCosDictionary.HideIcon(PdfNames.Rotate, 0);
				PdfPoint pdfPoint = IconTree.UnregisterClient(new PdfPoint(clipRectangle.Left, clipRectangle.Top), elementAsNumber, elementAsNumber2, elementAsNumber3, elementAsNumber4, keyValueAsInt);
				PdfPoint pdfPoint2 = IconTree.UnregisterClient(new PdfPoint(clipRectangle.Left + clipRectangle.Width, clipRectangle.Top + clipRectangle.Height), elementAsNumber, elementAsNumber2, elementAsNumber3, elementAsNumber4, keyValueAsInt);
				PdfStandardRectangle pdfStandardRectangle = new PdfStandardRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X, pdfPoint2.Y);
				pdfCosDictionary[PdfNames.CropBox] = pdfStandardRectangle.UnregisterClient;
			}
			if (includeAnnotations || includeFormFields)
			{
				PdfCosStream pdfCosStream = null;
				// Contents may be an array, a single stream, or missing; it is normalized to an
				// array here.
				PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.Contents] as PdfCosArray;
				if (pdfCosArray2 == null)
				{
					pdfCosArray2 = new PdfCosArray();
					if (pdfCosDictionary[PdfNames.Contents] != null)
					{
						pdfCosArray2.Add(pdfCosDictionary[PdfNames.Contents]);
					}
				}
				else
				{
					// An existing array is copied into a new one and stored back on the page, so
					// the inserts below change the copy and not the array that was read.
					PdfCosArray pdfCosArray3 = new PdfCosArray();
					pdfCosArray3.AddRange(pdfCosArray2);
					pdfCosDictionary[PdfNames.Contents] = pdfCosArray3;
					pdfCosArray2 = pdfCosArray3;
				}
				if (pdfCosStream == null)
				{
					// Collects the appearance output of every annotation drawn below.
					pdfCosStream = new PdfCosStream();
					pdfCosStream[PdfCustomNames.lastData] = PdfCustomNames.pathInstance;
					pdfCosStream.InternalStream = new PdfBlockStream();
				}
				bool flag = false;
				int i = 0;
				PdfCosArray pdfCosArray4 = pdfCosDictionary[PdfNames.Annots] as PdfCosArray;
				if (pdfCosArray4 != null && pdfCosArray4.Length > 0)
				{
					if (includeAnnotations)
					{
						i = 0;
						// The index advances only when nothing was removed, because Remove shifts
						// later entries down. For example, with Annots [A, B] where A is drawn, B
						// moves to index 0 and is checked next.
						while (i < pdfCosArray4.Length)
						{
							PdfCosDictionary pdfCosDictionary2 = pdfCosArray4[i] as PdfCosDictionary;
							if (pdfCosDictionary2 != null)
							{
								int keyValueAsInt2 = pdfCosDictionary2.HideIcon(PdfNames.F, 0);
								// In PDF annotation flags, bit 2 is Hidden and bit 32 is NoView,
								// so hidden and non-viewable annotations stay undrawn. Widgets are
								// left for the form-field pass.
								if (pdfCosDictionary2.GetKeyValueAsString(PdfNames.Subtype, "") != "/Widget" && (keyValueAsInt2 & 2) != 2 && (keyValueAsInt2 & 32) != 32)
								{
									// The annotation's P entry is pointed at this page before it
									// is drawn.
									pdfCosDictionary2[PdfNames.P] = pdfCosDictionary;
									XmlFileSerializer.SelectBitmap(null, pdfCosDictionary2, pdfCosStream.InternalStream, false, false);
									flag = true;
									pdfCosArray4.Remove(pdfCosDictionary2);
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
					// A second pass over whatever annotations remain, this time drawing only
					// widgets that are visible under the same flag rules.
					if (includeFormFields)
					{
						i = 0;
						while (i < pdfCosArray4.Length)
						{
							PdfCosDictionary pdfCosDictionary3 = pdfCosArray4[i] as PdfCosDictionary;
							if (pdfCosDictionary3 != null)
							{
								int keyValueAsInt3 = pdfCosDictionary3.HideIcon(PdfNames.F, 0);
								if (pdfCosDictionary3.GetKeyValueAsString(PdfNames.Subtype, "") == "/Widget" && (keyValueAsInt3 & 2) != 2 && (keyValueAsInt3 & 32) != 32)
								{
									pdfCosDictionary3[PdfNames.P] = pdfCosDictionary;
									XmlFileSerializer.SelectBitmap(null, pdfCosDictionary3, pdfCosStream.InternalStream, false, false);
									flag = true;
									pdfCosArray4.Remove(pdfCosDictionary3);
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
				// The original content is bracketed by q and Q so that graphics state it leaves
				// behind is restored before the annotation stream, which is appended last, runs.
				if (flag)
				{
					PdfCosStream pdfCosStream2 = new PdfCosStream();
					pdfCosStream2.InternalStream = new PdfBlockStream();
					ControlFactory.UnregisterClient(pdfCosStream2.InternalStream, "q\r\n");
					pdfCosArray2.Insert(0, pdfCosStream2);
					PdfCosStream pdfCosStream3 = new PdfCosStream();
					pdfCosStream3.InternalStream = new PdfBlockStream();
					ControlFactory.UnregisterClient(pdfCosStream3.InternalStream, " Q\r\n");
					pdfCosArray2.Add(pdfCosStream3);
					pdfCosArray2.Add(pdfCosStream);
				}
				// A one-element array is not stored, so a single original stream stays as it was
				// when nothing was drawn.
				if (pdfCosArray2.Length > 1)
				{
					pdfCosDictionary[PdfNames.Contents] = pdfCosArray2;
				}
			}
			// Annots is cleared in every case, so the returned content carries no annotation list;
			// drawn annotations exist only as content.
			pdfCosDictionary[PdfNames.Annots] = null;
			PdfPageContent pdfPageContent = new PdfPageContent(pdfCosDictionary);
			// A SeparationInfo dictionary, if present, is resolved against the parser.
			PdfCosDictionary pdfCosDictionary4 = pdfCosDictionary["/SeparationInfo"] as PdfCosDictionary;
			if (pdfCosDictionary4 != null)
			{
				pdfPageContent.SeparationInfo = new PdfSeparationInfo(pdfCosDictionary4, this.parser);
			}
			return pdfPageContent;
		}

		/// <summary>
		/// The range is inclusive and is neither checked nor reordered, so a fromPage greater than
		/// toPage gives an empty array.
		/// </summary>
		public PdfPageContent[] ExtractPageContent(int fromPage, int toPage, bool includeAnnotations = false, bool includeFormFields = false)
		{
			List<PdfPageContent> list = new List<PdfPageContent>();
			for (int i = fromPage; i <= toPage; i++)
			{
				PdfPageContent item = this.ExtractPageContent(i, includeAnnotations, includeFormFields);
				list.Add(item);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Page numbers are zero-based. Only entries in the page's Resources/Properties whose Type
		/// is /OCG contribute, each by its Name, or an empty string when Name is missing. null is
		/// returned instead of an empty array.
		/// </summary>
		public string[] ExtractPageOptionalContentGroupNames(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this.parser.UncheckOptions)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary[] array = this.parser.CloneIcon(new int[]
			{
				pageNumber
			}, true, false);
			List<string> list = new List<string>();
			PdfCosDictionary pdfCosDictionary = array[0][PdfNames.Resources] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Properties] as PdfCosDictionary;
				if (pdfCosDictionary2 != null)
				{
					foreach (string text in pdfCosDictionary2.Keys)
					{
						PdfCosDictionary pdfCosDictionary3 = pdfCosDictionary2[text] as PdfCosDictionary;
						if (pdfCosDictionary3 != null)
						{
							if (pdfCosDictionary3.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
							{
								string keyValueAsString = pdfCosDictionary3.GetKeyValueAsString(PdfNames.Name, "");
								list.Add(keyValueAsString);
							}
						}
					}
				}
			}
			if (list.Count > 0)
			{
				return list.ToArray();
			}
			return null;
		}

		/// <summary>
		/// Rebuilds a page that shows only the content of the named optional content group. Each
		/// content stream is run through one SolutionService set up with the group name and the
		/// page dictionary, and HandleEndParsing is called once after all streams. When output was
		/// produced, it is stored as a new stream marked FlateDecode, with resources from
		/// CleanDomain and boxes and rotation copied from the page. null is returned when the page
		/// has no content or nothing was produced.
		/// </summary>
		public PdfPageOptionalContent ExtractPageOptionalContentGroup(int pageNumber, string ocgName)
		{
			PdfPageOptionalContent result = null;
			PdfCosDictionary pdfCosDictionary = this.parser.UncheckConnection(pageNumber);
			PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Contents] as PdfCosArray;
			// A single Contents stream is wrapped in an array so both forms share one loop;
			// non-stream entries are skipped.
			if (pdfCosArray == null)
			{
				PdfCosStream pdfCosStream = pdfCosDictionary[PdfNames.Contents] as PdfCosStream;
				if (pdfCosStream != null)
				{
					pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(pdfCosStream);
				}
			}
			if (pdfCosArray != null)
			{
				SolutionService solutionService = new SolutionService((PdfContentStreamContainer)null, (byte[])null);
				solutionService.ViewAssistant = ocgName;
				solutionService.Context = pdfCosDictionary;
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					PdfCosStream pdfCosStream2 = pdfCosArray[i] as PdfCosStream;
					if (pdfCosStream2 != null)
					{
						solutionService.ParseContent(pdfCosStream2.DecodedStream, false, false, new HashSet<PdfCosDictionary>());
					}
				}
				solutionService.HandleEndParsing();
				if (solutionService.DetachCommand.Length > 0L)
				{
					// Rewound so that Filter.Allocate reads the output from its start.
					solutionService.DetachCommand.Position = 0L;
					PdfCosStream pdfCosStream3 = new PdfCosStream();
					pdfCosStream3.InternalStream = Filter.Allocate(solutionService.DetachCommand);
					pdfCosStream3[PdfNames.Filter] = PdfNames.FlateDecode;
					result = new PdfPageOptionalContent(new PdfCosDictionary
					{
						[PdfNames.Contents] = pdfCosStream3,
						[PdfNames.Resources] = solutionService.CleanDomain,
						[PdfNames.MediaBox] = pdfCosDictionary[PdfNames.MediaBox],
						[PdfNames.CropBox] = pdfCosDictionary[PdfNames.CropBox],
						[PdfNames.Rotate] = pdfCosDictionary[PdfNames.Rotate]
					});
				}
			}
			return result;
		}

		/// <summary>
		/// Zero-based. Annotations are not copied into the page: copyAnnotations is false.
		/// </summary>
		public PdfPage ExtractPage(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this.parser.UncheckOptions)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			return this.SelectLine(new int[]
			{
				pageNumber
			}, false)[0];
		}

		/// <summary>
		/// Both ends must be valid zero-based page numbers; reversed bounds are swapped. For
		/// example, fromPage 5 and toPage 2 give pages 2, 3, 4 and 5, so the array has 4 entries.
		/// </summary>
		public PdfPage[] ExtractPages(int fromPage, int toPage)
		{
			if (fromPage < 0 || fromPage >= this.parser.UncheckOptions)
			{
				throw new ArgumentOutOfRangeException("fromPage");
			}
			if (toPage < 0 || toPage >= this.parser.UncheckOptions)
			{
				throw new ArgumentOutOfRangeException("toPage");
			}
			if (fromPage > toPage)
			{
				int num = fromPage;
				fromPage = toPage;
				toPage = num;
			}
			int[] array = new int[toPage - fromPage + 1];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = fromPage + i;
			}
			return this.SelectLine(array, false);
		}

		/// <summary>
		/// Unlike ExtractPage, CloneIcon gets false as its second argument here, and the dictionary
		/// is wrapped as page information only.
		/// </summary>
		public PdfPageInfo ExtractPageInfo(int pageNumber)
		{
			if (pageNumber < 0 || pageNumber >= this.parser.UncheckOptions)
			{
				throw new ArgumentOutOfRangeException("pageNumber");
			}
			PdfCosDictionary[] array = this.parser.CloneIcon(new int[]
			{
				pageNumber
			}, false, false);
			PdfPageInfo pdfPageInfo = new PdfPageInfo(array[0]);
			PdfCosDictionary pdfCosDictionary = array[0]["/SeparationInfo"] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				pdfPageInfo.SeparationInfo = new PdfSeparationInfo(pdfCosDictionary, this.parser);
			}
			return pdfPageInfo;
		}

		/// <summary>
		/// Turns cloned page dictionaries into PdfPage objects, one per requested number and in the
		/// same order. Every page ends up with a CropBox (defaulting to its MediaBox) and a Rotate
		/// (defaulting to 0). Link destinations are converted after ToggleMethod, and field
		/// destinations after ShowAssistant; each conversion reads page.Annotations or page.Fields,
		/// so these steps stay in this order.
		/// </summary>
		internal PdfPage[] SelectLine(int[] pageNumbers, bool copyAnnotations)
		{
			PdfCosDictionary[] array = this.parser.CloneIcon(pageNumbers, true, copyAnnotations);
			PdfCosDictionary pdfCosDictionary = null;
			PdfPage[] array2 = new PdfPage[pageNumbers.Length];
			for (int i = 0; i < array2.Length; i++)
			{
				pdfCosDictionary = array[i];
				pdfCosDictionary.SaveConfig(PdfNames.Parent);
				if (pdfCosDictionary[PdfNames.CropBox] == null)
				{
					pdfCosDictionary[PdfNames.CropBox] = pdfCosDictionary[PdfNames.MediaBox];
				}
				if (pdfCosDictionary[PdfNames.Rotate] == null)
				{
					pdfCosDictionary[PdfNames.Rotate] = new PdfCosNumber(0.0);
				}
				PdfPage pdfPage = new PdfPage(pdfCosDictionary as PdfCosDictionaryContainer, 3, true, true);
				pdfPage.ToggleMethod(this.parser);
				this.ConvertLinkDestinations(pdfPage);
				pdfPage.ShowAssistant(this.parser.ResolveTemplate);
				this.ConvertFieldDestinations(pdfPage);
				pdfPage.EnableProject(this.parser.IncreaseAssistant);
				array2[i] = pdfPage;
			}
			return array2;
		}

		/// <summary>
		/// For each link annotation, takes its direct destination or, failing that, the destination
		/// of its GoTo action. The first array element names the page either as an indirect
		/// reference or as a container carrying OriginalObjectNumber. ProcessDirectory maps that
		/// object number to a page index. For example, if object 12 maps to 2, then [12 0 R /XYZ 0
		/// 792 0] becomes [2 /XYZ 0 792 0] and is wrapped in a PdfPageNumberDestination.
		/// </summary>
		private void ConvertLinkDestinations(PdfPage page)
		{
			int i = 0;
			while (i < page.Annotations.Count)
			{
				if (page.Annotations[i].Type == PdfAnnotationType.Link)
				{
					PdfLinkAnnotation pdfLinkAnnotation = page.Annotations[i] as PdfLinkAnnotation;
					PdfPageDirectDestination pdfPageDirectDestination = pdfLinkAnnotation.Destination as PdfPageDirectDestination;
					if (pdfPageDirectDestination == null)
					{
						PdfGoToAction pdfGoToAction = pdfLinkAnnotation.Action as PdfGoToAction;
						if (pdfGoToAction != null)
						{
							pdfPageDirectDestination = (pdfGoToAction.Destination as PdfPageDirectDestination);
						}
					}
					if (pdfPageDirectDestination != null)
					{
						// -1 marks that no object number was found, and the destination is then
						// left unchanged.
						long num = -1L;
						PdfCosIndirectReference pdfCosIndirectReference = pdfPageDirectDestination.RebuildActivity[0] as PdfCosIndirectReference;
						if (pdfCosIndirectReference != null)
						{
							num = pdfCosIndirectReference.ObjectNumber;
						}
						else
						{
							PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfPageDirectDestination.RebuildActivity[0] as PdfCosDictionaryContainer;
							if (pdfCosDictionaryContainer != null)
							{
								num = pdfCosDictionaryContainer.OriginalObjectNumber;
							}
						}
						if (num != -1L)
						{
							int num2 = this.parser.ProcessDirectory(num);
							// A negative result means the object is not a known page, so the
							// destination is kept as it is.
							if (num2 >= 0)
							{
								pdfPageDirectDestination.RebuildActivity[0] = new PdfCosNumber((double)num2);
								PdfPageNumberDestination pdfPageNumberDestination = new PdfPageNumberDestination(pdfPageDirectDestination.RebuildActivity);
								pdfLinkAnnotation.Destination = pdfPageNumberDestination;
							}
						}
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Covers the eight event actions of every widget of every field; actions that are not GoTo
		/// become null through the cast and are ignored.
		/// </summary>
		private void ConvertFieldDestinations(PdfPage page)
		{
			int i = 0;
			while (i < page.Fields.Count)
			{
				int j = 0;
				while (j < page.Fields[i].Widgets.Count)
				{
					PdfFieldWidget pdfFieldWidget = page.Fields[i].Widgets[j];
					this.ConvertActionDestination(pdfFieldWidget.MouseDown as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.MouseUp as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.MouseEnter as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.MouseLeave as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.PageOpen as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.PageClose as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.PageVisible as PdfGoToAction);
					this.ConvertActionDestination(pdfFieldWidget.PageInvisible as PdfGoToAction);
					j++;
				}
				i++;
			}
		}

		/// <summary>
		/// Same conversion as for links, except that the page-number destination is stored back on
		/// the action itself. Null actions and non-direct destinations are left untouched.
		/// </summary>
		private void ConvertActionDestination(PdfGoToAction action)
		{
			if (action != null)
			{
				PdfPageDirectDestination pdfPageDirectDestination = action.Destination as PdfPageDirectDestination;
				if (pdfPageDirectDestination != null)
				{
					long num = -1L;
					PdfCosIndirectReference pdfCosIndirectReference = pdfPageDirectDestination.RebuildActivity[0] as PdfCosIndirectReference;
					if (pdfCosIndirectReference != null)
					{
						num = pdfCosIndirectReference.ObjectNumber;
					}
					else
					{
						PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfPageDirectDestination.RebuildActivity[0] as PdfCosDictionaryContainer;
						if (pdfCosDictionaryContainer != null)
						{
							num = pdfCosDictionaryContainer.OriginalObjectNumber;
						}
					}
					if (num != -1L)
					{
						int num2 = this.parser.ProcessDirectory(num);
						if (num2 >= 0)
						{
							pdfPageDirectDestination.RebuildActivity[0] = new PdfCosNumber((double)num2);
							PdfPageNumberDestination destination = new PdfPageNumberDestination(pdfPageDirectDestination.RebuildActivity);
							action.Destination = destination;
						}
					}
				}
			}
		}

		public PdfJavaScriptBlockCollection ExtractJavaScriptFragments()
		{
			// The parser is prepared first; the collection is then built from the catalog.
			this.parser.SearchDrive();
			return new PdfJavaScriptBlockCollection(this.catalog);
		}

		public PdfNamedDestinationCollection ExtractNamedDestinations()
		{
			return this.ExtractNamedDestinations(false);
		}

		/// <summary>
		/// Only destinations whose first element is an indirect reference are converted to page
		/// numbers; any others are returned as loaded. enableFastLookup is passed through to the
		/// collection.
		/// </summary>
		public PdfNamedDestinationCollection ExtractNamedDestinations(bool enableFastLookup)
		{
			this.parser.AddTextFile();
			PdfNamedDestinationCollection pdfNamedDestinationCollection = new PdfNamedDestinationCollection(this.catalog, enableFastLookup);
			for (int i = 0; i < pdfNamedDestinationCollection.Count; i++)
			{
				PdfPageDirectDestination pdfPageDirectDestination = pdfNamedDestinationCollection[i].Destination as PdfPageDirectDestination;
				if (pdfPageDirectDestination != null)
				{
					PdfCosIndirectReference pdfCosIndirectReference = pdfPageDirectDestination.RebuildActivity[0] as PdfCosIndirectReference;
					if (pdfCosIndirectReference != null)
					{
						int num = this.parser.ProcessDirectory(pdfCosIndirectReference.ObjectNumber);
						if (num >= 0)
						{
							pdfPageDirectDestination.RebuildActivity[0] = new PdfCosNumber((double)num);
							PdfPageNumberDestination destination = new PdfPageNumberDestination(pdfPageDirectDestination.RebuildActivity);
							pdfNamedDestinationCollection[i].Destination = destination;
							pdfPageDirectDestination = null;
						}
					}
				}
			}
			return pdfNamedDestinationCollection;
		}

		public PdfDocumentFileAttachmentCollection ExtractFileAttachments()
		{
			// The parser is prepared before the collection reads the catalog.
			this.parser.CheckIcon(true);
			return new PdfDocumentFileAttachmentCollection(this.catalog);
		}

		/// <summary>
		/// A temporary fixed document only hosts the outline collection. HideRegistry is cleared
		/// before the collection is returned on its own. With no outline root, the collection comes
		/// back empty.
		/// </summary>
		public PdfOutlineItemCollection ExtractOutlines()
		{
			PdfFixedDocument pdfFixedDocument = new PdfFixedDocument();
			PdfCosDictionary pdfCosDictionary = this.parser.ShowContext();
			if (pdfCosDictionary != null)
			{
				PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.First] as PdfCosDictionary;
				this.LoadOutlineItems(pdfCosDictionary2, pdfFixedDocument.Outline);
			}
			PdfOutlineItemCollection outline = pdfFixedDocument.Outline;
			outline.HideRegistry = null;
			pdfFixedDocument = null;
			return outline;
		}

		/// <summary>
		/// Walks siblings through Next and recurses into First for children, so the recursion depth
		/// equals the outline's nesting depth. Next is read before the item is built. Page
		/// references in the item's direct destination, or in its GoTo action when there is no
		/// direct destination, are converted to page numbers as in the link conversion.
		/// </summary>
		private void LoadOutlineItems(PdfCosDictionary item, PdfOutlineItemCollection parent)
		{
			while (item != null)
			{
				PdfCosDictionary pdfCosDictionary = item[PdfNames.Next] as PdfCosDictionary;
				PdfOutlineItem pdfOutlineItem = new PdfOutlineItem(item);
				parent.Add(pdfOutlineItem);
				PdfPageDirectDestination pdfPageDirectDestination = pdfOutlineItem.Destination as PdfPageDirectDestination;
				if (pdfPageDirectDestination != null)
				{
					PdfCosIndirectReference pdfCosIndirectReference = pdfPageDirectDestination.RebuildActivity[0] as PdfCosIndirectReference;
					if (pdfCosIndirectReference != null)
					{
						int num = this.parser.ProcessDirectory(pdfCosIndirectReference.ObjectNumber);
						if (num >= 0)
						{
							pdfPageDirectDestination.RebuildActivity[0] = new PdfCosNumber((double)num);
							PdfPageNumberDestination destination = new PdfPageNumberDestination(pdfPageDirectDestination.RebuildActivity);
							pdfOutlineItem.Destination = destination;
							pdfPageDirectDestination = null;
						}
					}
				}
				else
				{
					PdfGoToAction pdfGoToAction = pdfOutlineItem.Action as PdfGoToAction;
					if (pdfGoToAction != null)
					{
						pdfPageDirectDestination = (pdfGoToAction.Destination as PdfPageDirectDestination);
						if (pdfPageDirectDestination != null)
						{
							PdfCosIndirectReference pdfCosIndirectReference2 = pdfPageDirectDestination.RebuildActivity[0] as PdfCosIndirectReference;
							if (pdfCosIndirectReference2 != null)
							{
								int num2 = this.parser.ProcessDirectory(pdfCosIndirectReference2.ObjectNumber);
								if (num2 >= 0)
								{
									pdfPageDirectDestination.RebuildActivity[0] = new PdfCosNumber((double)num2);
									PdfPageNumberDestination destination2 = new PdfPageNumberDestination(pdfPageDirectDestination.RebuildActivity);
									pdfGoToAction.Destination = destination2;
									pdfPageDirectDestination = null;
								}
							}
						}
					}
				}
				this.LoadOutlineItems(item[PdfNames.First] as PdfCosDictionary, pdfOutlineItem.Items);
				item = pdfCosDictionary;
			}
		}

		/// <summary>
		/// The catalog in use, whether loaded or built empty.
		/// </summary>
		internal LineDesigner UncheckAssembly
		{
			get
			{
				return this.catalog;
			}
		}

		internal PdfCosDictionaryContainer RebuildAssembly
		{
			get
			{
				return this.infoDictionary;
			}
			set
			{
				this.infoDictionary = value;
			}
		}

		internal PdfCosDictionaryContainer ShowPlugin
		{
			get
			{
				return this.encryptDictionary;
			}
			set
			{
				this.encryptDictionary = value;
			}
		}

		public PdfSecurityHandler SecurityHandler
		{
			get
			{
				return this.securityHandler;
			}
		}

		internal PaneTree CleanServer
		{
			get
			{
				return this.parser;
			}
			set
			{
				this.parser = value;
			}
		}

		/// <summary>
		/// After a save with updateXrefEntries, the table rebuilt by WriteAllObjects replaces the
		/// parser's table.
		/// </summary>
		internal PdfXrefEntry[] BuildAction
		{
			get
			{
				if (this.documentXrefTable == null)
				{
					return this.parser.BuildStore;
				}
				return this.documentXrefTable;
			}
		}

		/// <summary>
		/// Raw bytes written right after the version line by WriteHeader.
		/// </summary>
		internal byte[] GenerateServer
		{
			get
			{
				return this.headerSuffix;
			}
			set
			{
				this.headerSuffix = value;
			}
		}

		/// <summary>
		/// Raw bytes written after the trailer and before startxref.
		/// </summary>
		internal byte[] EnableXmlFile
		{
			get
			{
				return this.trailerSuffix;
			}
			set
			{
				this.trailerSuffix = value;
			}
		}

		/// <summary>
		/// Reads the page count from the parser, so it needs a loaded document.
		/// </summary>
		public int PageCount
		{
			get
			{
				return this.parser.UncheckOptions;
			}
		}

		/// <summary>
		/// Builds a seed from the current ticks multiplied by every nonzero GUID byte; zero bytes
		/// are skipped so that the product cannot collapse to 0. Overflow wraps in an unchecked
		/// context. The low and high 32-bit halves are then added together. For example, ticks 10
		/// with GUID bytes 3, 0 and 5 give 150, and a seed of 150.
		/// </summary>
		internal Random EditToolbar()
		{
			byte[] array = Guid.NewGuid().ToByteArray();
			long num = DateTime.Now.Ticks;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != 0)
				{
					num *= (long)((ulong)array[i]);
				}
			}
			int seed = (int)num;
			int seed2 = (int)((num >> 32) & 4294967295L);
			return new Random(seed + seed2);
		}

		/// <summary>
		/// An empty or null stream is rejected before parsing. With features, the signed xref start
		/// from LoadWithFeatures is kept for later incremental saves; otherwise everything is
		/// loaded and xrefStartPosition stays 0. Password, encryption and invalid-data exceptions
		/// reach the caller unchanged, and any other exception is wrapped in a PdfException. The
		/// document fields are copied from the parser only after loading has succeeded.
		/// </summary>
		internal void DisconnectBookmark(Stream stream, string password, PdfDocumentFeatures features)
		{
			if (stream == null || stream.Length == 0L)
			{
				throw new PdfException("Invalid PDF file, its length is 0 bytes.");
			}
			try
			{
				if (features != null)
				{
					this.xrefStartPosition = this.LoadWithFeatures(stream, password, features);
				}
				else
				{
					this.LoadAllObjects(stream, password);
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
			catch (Exception innerException)
			{
				throw new PdfException("Cannot load PDF file.", innerException);
			}
			this.catalog = this.parser.RebuildAction;
			this.infoDictionary = this.parser.QuoteMenuItem;
			this.securityHandler = this.parser.CheckEditor;
			this.random = this.EditToolbar();
		}

		/// <summary>
		/// Runs the same parse as the public constructors, then three more parser steps that the
		/// constructors do not run.
		/// </summary>
		private void LoadAllObjects(Stream stream, string password)
		{
			this.ParseFile(stream, password);
			this.parser.EnableXmlFile();
			this.parser.ClearPlugin();
			this.parser.HideIcon();
		}

		/// <summary>
		/// Tries ShowTeltanex first, then GenerateClient from the original position. The setup
		/// sequence runs only when one of them succeeds; otherwise the new parser is left as it is.
		/// </summary>
		private void ParseFile(Stream stream, string password)
		{
			long position = stream.Position;
			this.parser = new PaneTree(stream);
			bool flag = this.parser.ShowTeltanex(password, true);
			if (!flag)
			{
				flag = this.parser.GenerateClient(position);
			}
			if (flag)
			{
				this.parser.UncheckAssembly(password);
				this.parser.ShowPlugin();
				this.parser.GenerateServer();
				this.parser.BuildAction();
				this.parser.CleanServer();
				PdfCosDictionary pdfCosDictionary = this.parser.EditToolbar();
				this.parser.CloneProcess();
			}
		}

		/// <summary>
		/// Loads only the parts of the catalog that the feature flags select. Returns the parser's
		/// RemoveDomain, negated when PublishActivity is set; for example, 1234 becomes -1234.
		/// Later saves treat a negative value as the cue for an xref stream and write its absolute
		/// value as Prev. Returns 0 when the file could not be opened.
		/// </summary>
		private long LoadWithFeatures(Stream stream, string password, PdfDocumentFeatures features)
		{
			long position = stream.Position;
			this.parser = new PaneTree(stream);
			long num = 0L;
			bool flag = this.parser.ShowTeltanex(password, true);
			if (!flag)
			{
				flag = this.parser.GenerateClient(position);
			}
			if (flag)
			{
				num = this.parser.RemoveDomain;
				if (this.parser.PublishActivity)
				{
					num = -num;
				}
				this.parser.UncheckAssembly(password);
				this.parser.ShowPlugin();
				this.parser.GenerateServer();
				if (features.EnablePages)
				{
					PdfCosDictionary trailerDictionary = this.parser.EditToolbar();
					this.parser.EnableXmlFile();
				}
				// /Pages is passed only when pages are enabled. Outlines, AcroForm and
				// StructTreeRoot each depend on their own flag. For /Names, its JavaScript,
				// EmbeddedFiles, Dests and Threads entries are passed one by one under separate
				// flags. Every other catalog key is always passed.
				foreach (string text in this.parser.RebuildAction.Keys)
				{
					if (!(text == "/Pages"))
					{
						if (text == "/Outlines")
						{
							if (features.EnableDocumentOutline)
							{
								this.parser.InsertCommand("/Outlines");
							}
						}
						else if (text == "/AcroForm")
						{
							if (features.EnableDocumentFormFields)
							{
								this.parser.InsertCommand("/AcroForm");
							}
						}
						else if (text == "/Names")
						{
							if (features.EnableDocumentJavaScriptBlocks)
							{
								this.parser.InsertCommand("/JavaScript");
							}
							if (features.EnableDocumentFileAttachments)
							{
								this.parser.InsertCommand("/EmbeddedFiles");
							}
							if (features.EnableDocumentNamedDestinations)
							{
								this.parser.InsertCommand("/Dests");
							}
							if (features.SelectBitmap)
							{
								this.parser.InsertCommand("/Threads");
							}
						}
						else if (text == "/StructTreeRoot")
						{
							if (features.SelectLine)
							{
								this.parser.InsertCommand("/StructTreeRoot");
							}
						}
						else
						{
							this.parser.InsertCommand(text);
						}
					}
					else if (features.EnablePages)
					{
						this.parser.InsertCommand(text);
					}
				}
				// Each page is prepared separately with the annotation and graphics flags.
				if (features.EnablePages)
				{
					for (int i = 0; i < this.parser.UncheckOptions; i++)
					{
						this.parser.ChangeComponent(i, features.EnablePageAnnotations, features.EnablePageGraphics);
					}
				}
				this.parser.RebuildAction.IncreaseAssistant = false;
			}
			return num;
		}

		internal void ClearPlugin(Stream stream, byte[] permanentId, byte[] instanceId, PdfSecurityHandler security, bool useXrefStream, int seed)
		{
			this.ClearPlugin(stream, permanentId, instanceId, security, useXrefStream, seed, false);
		}

		/// <summary>
		/// Writes a complete file in order: header, objects, the xref, then the trailer. A classic
		/// xref table is written only without an xref stream. In the xref-stream case, 0 is passed
		/// as the position, and WriteTrailer takes the position itself. A previous position of 0
		/// means no Prev entry is written.
		/// </summary>
		internal void ClearPlugin(Stream stream, byte[] permanentId, byte[] instanceId, PdfSecurityHandler security, bool useXrefStream, int seed, bool updateXrefEntries)
		{
			this.WriteHeader(stream);
			GroupSet groupSet = this.WriteAllObjects(stream, security, useXrefStream, seed, updateXrefEntries);
			long xrefPosition = 0L;
			if (!useXrefStream)
			{
				xrefPosition = this.WriteXrefTable(groupSet);
			}
			this.WriteTrailer(groupSet, xrefPosition, 0L, permanentId, instanceId, useXrefStream);
		}

		/// <summary>
		/// The version name defaults to /1.4, and its leading slash is removed, so /1.7 is written
		/// as 1.7.
		/// </summary>
		private void WriteHeader(Stream stream)
		{
			string version = this.catalog.GetKeyValueAsString(PdfNames.Version, "/1.4");
			version = version.Substring(1);
			ControlFactory.CloseConnection(stream, version);
			if (this.headerSuffix != null)
			{
				stream.Write(this.headerSuffix, 0, this.headerSuffix.Length);
			}
		}

		/// <summary>
		/// Numbers every object from 1: first the info dictionary, then the encryption dictionary
		/// built from the security handler, then each object that CloneDrive returns from the
		/// catalog. With info numbered 1 and eight more objects, numbering ends at 10, and the
		/// offset array gets 10 slots (0 to 9). Without a security handler, a FileInfo handler
		/// writes the objects and no encryption dictionary is made. With object streams, streams
		/// and the catalog are written directly, and every other object is packed into object
		/// streams.
		/// </summary>
		private GroupSet WriteAllObjects(Stream stream, PdfSecurityHandler security, bool useObjectStreams, int seed, bool updateXrefEntries)
		{
			PdfSecurityHandler pdfSecurityHandler = security;
			if (security == null)
			{
				pdfSecurityHandler = new MivaFen.Uwp.FileInfo();
			}
			GroupSet groupSet = new GroupSet(seed, stream, pdfSecurityHandler, false);
			long num = 1L;
			groupSet.SelectLine = num;
			if (this.infoDictionary != null)
			{
				num = this.infoDictionary.CheckEditor(groupSet, num);
			}
			if (security != null)
			{
				this.encryptDictionary = security.SortWindow();
				num = this.encryptDictionary.CheckEditor(groupSet, num);
			}
			LinkedList<DockingPaneList> list = this.catalog.CloneDrive(groupSet);
			foreach (DockingPaneList dockingPaneList in list)
			{
				num = dockingPaneList.AssignObjectNumberNoCheck(groupSet, num);
			}
			// SelectLine is 1 here, so the array length equals the next free number, which leaves
			// slot 0 for the free-list head.
			groupSet.SelectBitmap = new long[num - groupSet.SelectLine + 1L];
			if (this.infoDictionary != null)
			{
				this.infoDictionary.SelectView(groupSet, this.infoDictionary.RemoveDomain);
				if (updateXrefEntries)
				{
					this.infoDictionary.OriginalObjectNumber = this.infoDictionary.RemoveDomain;
				}
			}
			// The encryption dictionary is written with a FileInfo handler swapped in and the real
			// handler restored afterwards, because PDF does not encrypt the strings of the
			// encryption dictionary itself.
			if (this.encryptDictionary != null)
			{
				pdfSecurityHandler = groupSet.ClearStub;
				groupSet.ClearStub = new MivaFen.Uwp.FileInfo();
				this.encryptDictionary.SelectView(groupSet, this.encryptDictionary.RemoveDomain);
				groupSet.ClearStub = pdfSecurityHandler;
				if (updateXrefEntries)
				{
					this.encryptDictionary.OriginalObjectNumber = this.encryptDictionary.RemoveDomain;
				}
			}
			if (useObjectStreams)
			{
				List<DockingPaneList> list2 = new List<DockingPaneList>();
				List<DockingPaneList> list3 = new List<DockingPaneList>();
				foreach (DockingPaneList dockingPaneList2 in list)
				{
					// PDF does not allow streams inside object streams, so streams are always
					// written directly.
					if (dockingPaneList2 is PdfCosStream)
					{
						list3.Add(dockingPaneList2);
					}
					else if (object.ReferenceEquals(dockingPaneList2, this.catalog))
					{
						list3.Add(dockingPaneList2);
					}
					else
					{
						list2.Add(dockingPaneList2);
					}
				}
				// Object streams take numbers after all other objects; the new next free number is
				// then passed to UnregisterStub and becomes SelectLine.
				List<PdfCosStream> list4 = this.CreateObjectStreams(groupSet, list2, ref num);
				groupSet.UnregisterStub(num);
				groupSet.SelectLine = num;
				for (int i = 0; i < list3.Count; i++)
				{
					list3[i].WriteNoCheck(groupSet, list3[i].Number);
				}
				for (int i = 0; i < list4.Count; i++)
				{
					list4[i].WriteNoCheck(groupSet, list4[i].Number);
				}
			}
			else
			{
				foreach (DockingPaneList dockingPaneList3 in list)
				{
					dockingPaneList3.WriteNoCheck(groupSet, dockingPaneList3.Number);
				}
			}
			// Rebuilds the document's own xref table from the offsets just written, marks every
			// entry as in use, and links each written container back to its slot. Containers also
			// get their new number as OriginalObjectNumber.
			if (updateXrefEntries)
			{
				this.documentXrefTable = new PdfXrefEntry[groupSet.SelectBitmap.Length];
				for (int i = 0; i < this.documentXrefTable.Length; i++)
				{
					this.documentXrefTable[i] = new PdfXrefEntry(groupSet.SelectBitmap[i], 0, 'n');
				}
				if (this.infoDictionary != null)
				{
					// Slot 1 holds the info dictionary, because numbering started at 1 and it was
					// numbered first, as above.
					this.documentXrefTable[1].ReferencedObject = this.infoDictionary;
				}
				if (this.encryptDictionary != null)
				{
					this.documentXrefTable[this.encryptDictionary.RemoveDomain].ReferencedObject = this.encryptDictionary;
				}
				foreach (DockingPaneList dockingPaneList4 in list)
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = dockingPaneList4 as PdfCosDictionaryContainer;
					if (pdfCosDictionaryContainer != null)
					{
						pdfCosDictionaryContainer.OriginalObjectNumber = pdfCosDictionaryContainer.RemoveDomain;
						this.documentXrefTable[pdfCosDictionaryContainer.RemoveDomain].ReferencedObject = pdfCosDictionaryContainer;
					}
					else
					{
						PdfCosArrayContainer pdfCosArrayContainer = dockingPaneList4 as PdfCosArrayContainer;
						if (pdfCosArrayContainer != null)
						{
							pdfCosArrayContainer.OriginalObjectNumber = pdfCosArrayContainer.RemoveDomain;
							this.documentXrefTable[pdfCosArrayContainer.RemoveDomain].ReferencedObject = pdfCosArrayContainer;
						}
					}
				}
			}
			return groupSet;
		}

		/// <summary>
		/// Writes a classic xref table whose single subsection starts at 0. Each entry is exactly
		/// 20 bytes: a 10-digit offset, generation 00000, n, and CRLF; for example, offset 1234
		/// becomes 0000001234 00000 n. Entry 0 is the free-list head with generation 65535. Returns
		/// where the xref keyword starts, for startxref.
		/// </summary>
		private long WriteXrefTable(GroupSet command)
		{
			long position = command.RemoveProject.Position;
			string header = string.Format(CultureInfo.InvariantCulture, "xref\r\n0 {0}\r\n", command.SelectBitmap.Length);
			ControlFactory.UnregisterClient(command.RemoveProject, header);
			ControlFactory.UnregisterClient(command.RemoveProject, "0000000000 65535 f\r\n");
			for (int i = 1; i < command.SelectBitmap.Length; i++)
			{
				string entry = string.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", command.SelectBitmap[i]);
				ControlFactory.UnregisterClient(command.RemoveProject, entry);
			}
			return position;
		}

		/// <summary>
		/// The two ID strings come from the first 16 bytes of the permanent and instance IDs. A
		/// classic trailer is used when the previous position is not negative and no xref stream
		/// was requested; otherwise an xref stream is built. Prev is written as an absolute value
		/// and only when it is nonzero, so a negative previous position from LoadWithFeatures still
		/// gives a valid offset. Every path ends with startxref, the xref position and %%EOF.
		/// </summary>
		private void WriteTrailer(GroupSet command, long xrefPosition, long previousXrefPosition, byte[] permanentId, byte[] instanceId, bool useXrefStream)
		{
			PdfCosArray idArray = new PdfCosArray();
			idArray.Add(new DockingPaneDictionary(WindowTree.HideRegistry(permanentId, 0, 16)));
			idArray.Add(new DockingPaneDictionary(WindowTree.HideRegistry(instanceId, 0, 16)));
			if (previousXrefPosition >= 0L && !useXrefStream)
			{
				ControlFactory.UnregisterClient(command.RemoveProject, "trailer\r\n");
				PdfCosDictionary trailer = new PdfCosDictionary();
				trailer[PdfNames.Size] = new PdfCosNumber((double)command.SelectBitmap.Length);
				trailer[PdfNames.Root] = this.catalog;
				if (this.infoDictionary != null)
				{
					trailer[PdfNames.Info] = this.infoDictionary;
				}
				if (this.encryptDictionary != null)
				{
					trailer[PdfNames.Encrypt] = this.encryptDictionary;
				}
				if (previousXrefPosition != 0L)
				{
					trailer[PdfNames.Prev] = new PdfCosNumber((double)Math.Abs(previousXrefPosition));
				}
				trailer[PdfNames.ID] = idArray;
				trailer.SelectView(command, 0L);
			}
			else
			{
				// With useXrefStream, the stream records its own offset. An incremental save lands
				// here when the previous position is negative, and gets a subsection-based stream
				// instead.
				PdfCosStream xrefStream = null;
				if (useXrefStream)
				{
					xrefPosition = command.RemoveProject.Position;
					xrefStream = this.CreateXrefStreamWithSelf(command, xrefPosition);
					if (this.encryptDictionary != null)
					{
						xrefStream[PdfNames.Encrypt] = this.encryptDictionary;
					}
				}
				else
				{
					xrefStream = this.CreateXrefStream(command);
				}
				xrefStream[PdfNames.Root] = this.catalog;
				xrefStream[PdfNames.Size] = new PdfCosNumber((double)command.SelectBitmap.Length);
				if (previousXrefPosition != 0L)
				{
					xrefStream[PdfNames.Prev] = new PdfCosNumber((double)Math.Abs(previousXrefPosition));
				}
				xrefStream[PdfNames.ID] = idArray;
				// PDF does not encrypt xref streams, so the stream is written with a FileInfo
				// handler.
				command.ClearStub = new MivaFen.Uwp.FileInfo();
				xrefStream.SelectView(command, 0L);
			}
			ControlFactory.UnregisterClient(command.RemoveProject, "\r\n");
			if (this.trailerSuffix != null)
			{
				command.RemoveProject.Write(this.trailerSuffix, 0, this.trailerSuffix.Length);
			}
			ControlFactory.UnregisterClient(command.RemoveProject, "startxref\r\n");
			ControlFactory.ToggleView(command.RemoveProject, new long[]
			{
				xrefPosition
			});
			ControlFactory.UnregisterClient(command.RemoveProject, "\r\n%%EOF\r\n");
		}

		/// <summary>
		/// Starts a save that numbers only the page tree. A startNumber of 1 means a fresh file:
		/// the header is written and the writer is not marked incremental; any other start
		/// continues an existing numbering. SelectLine is left at the next free number, where
		/// AddTextFile continues.
		/// </summary>
		internal GroupSet SearchDrive(Stream stream, PdfSecurityHandler security, long startNumber, int seed)
		{
			bool incremental = true;
			if (startNumber == 1L)
			{
				this.WriteHeader(stream);
				incremental = false;
			}
			if (security != null)
			{
				this.encryptDictionary = security.SortWindow();
			}
			if (security == null)
			{
				security = new MivaFen.Uwp.FileInfo();
			}
			GroupSet groupSet = new GroupSet(seed, stream, security, incremental);
			PdfCosDictionaryContainer page = this.catalog[PdfNames.Pages] as PdfCosDictionaryContainer;
			startNumber = this.NumberPageTree(page, groupSet, startNumber);
			groupSet.SelectLine = startNumber;
			return groupSet;
		}

		/// <summary>
		/// Numbers each node before its kids, depth first. For example, if each call takes one
		/// number, a root with two leaf kids starting at 5 gets 5, the kids get 6 and 7, and 8 is
		/// returned.
		/// </summary>
		private long NumberPageTree(PdfCosDictionaryContainer page, GroupSet command, long objNumber)
		{
			objNumber = page.CheckEditor(command, objNumber);
			PdfCosArray pdfCosArray = page[PdfNames.Kids] as PdfCosArray;
			if (pdfCosArray != null)
			{
				for (int i = 0; i < pdfCosArray.Length; i++)
				{
					PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosArray[i] as PdfCosDictionaryContainer;
					if (pdfCosDictionaryContainer != null)
					{
						objNumber = this.NumberPageTree(pdfCosDictionaryContainer, command, objNumber);
					}
				}
			}
			return objNumber;
		}

		/// <summary>
		/// Continues from SelectLine to number the info dictionary, the encryption dictionary and
		/// the catalog's objects. The last number used, not the next free one, is passed to
		/// UnregisterStub. Writing follows the same order as numbering, with the encryption
		/// dictionary written through a FileInfo handler. The xref form follows BatchBuildDrive,
		/// and the trailer links to the loaded file's xref start.
		/// </summary>
		internal void AddTextFile(GroupSet command, byte[] permanentId, byte[] instanceId)
		{
			long num = command.SelectLine;
			if (this.infoDictionary != null)
			{
				num = this.infoDictionary.CheckEditor(command, num);
			}
			if (this.encryptDictionary != null)
			{
				num = this.encryptDictionary.CheckEditor(command, num);
			}
			Dictionary<DockingPaneList, bool> dictionary = this.catalog.CloneDrive();
			foreach (KeyValuePair<DockingPaneList, bool> keyValuePair in dictionary)
			{
				num = keyValuePair.Key.AssignObjectNumber(command, num);
			}
			command.UnregisterStub(num - 1L);
			if (this.infoDictionary != null)
			{
				this.infoDictionary.SelectView(command, this.infoDictionary.RemoveDomain);
			}
			if (this.encryptDictionary != null)
			{
				PdfSecurityHandler clearStub = command.ClearStub;
				command.ClearStub = new MivaFen.Uwp.FileInfo();
				this.encryptDictionary.SelectView(command, this.encryptDictionary.RemoveDomain);
				command.ClearStub = clearStub;
			}
			foreach (KeyValuePair<DockingPaneList, bool> keyValuePair2 in dictionary)
			{
				keyValuePair2.Key.Write(command, keyValuePair2.Key.Number);
			}
			long currentObjectStreamEndPosition = 0L;
			if (command.BatchBuildDrive)
			{
				currentObjectStreamEndPosition = this.WriteXrefSubsections(command, this.xrefStartPosition < 0L);
			}
			else
			{
				currentObjectStreamEndPosition = this.WriteXrefTable(command);
			}
			this.WriteTrailer(command, currentObjectStreamEndPosition, this.xrefStartPosition, permanentId, instanceId, false);
		}

		/// <summary>
		/// Appends an incremental update at the end of the stream. A newline byte is written first
		/// so that the new objects start on a fresh line after the existing end-of-file marker. The
		/// xref and trailer then refer back to the loaded xref start through Prev.
		/// </summary>
		internal void ChangeComponent(Stream stream, byte[] permanentId, byte[] instanceId, PdfSecurityHandler security, long startNumber)
		{
			stream.Seek(0L, SeekOrigin.End);
			stream.WriteByte(10);
			GroupSet groupSet = this.WriteIncrementalObjects(stream, security, startNumber);
			long currentObjectStreamEndPosition = this.WriteXrefSubsections(groupSet, this.xrefStartPosition < 0L);
			this.WriteTrailer(groupSet, currentObjectStreamEndPosition, this.xrefStartPosition, permanentId, instanceId, false);
		}

		/// <summary>
		/// Uses an unseeded Random of its own, not the document's seeded one. Only the info
		/// dictionary and the catalog's objects are numbered and written, starting from
		/// startNumber. The offset array covers every number used; when the loaded xref start is
		/// negative, it gets one more slot at the index equal to SelectLine, which is the number
		/// the xref stream takes in CreateXrefStream.
		/// </summary>
		private GroupSet WriteIncrementalObjects(Stream stream, PdfSecurityHandler security, long startNumber)
		{
			Random random = new Random();
			if (security == null)
			{
				security = new MivaFen.Uwp.FileInfo();
			}
			GroupSet groupSet = new GroupSet(random.Next(), stream, security, true);
			groupSet.SelectLine = startNumber;
			if (this.infoDictionary != null)
			{
				startNumber = this.infoDictionary.CheckEditor(groupSet, startNumber);
			}
			Dictionary<DockingPaneList, bool> dictionary = this.catalog.CloneDrive();
			foreach (KeyValuePair<DockingPaneList, bool> keyValuePair in dictionary)
			{
				startNumber = keyValuePair.Key.AssignObjectNumber(groupSet, startNumber);
			}
			groupSet.SelectLine = startNumber;
			if (this.xrefStartPosition < 0L)
			{
				startNumber += 1L;
			}
			groupSet.SelectBitmap = new long[startNumber];
			if (this.infoDictionary != null)
			{
				this.infoDictionary.SelectView(groupSet, this.infoDictionary.RemoveDomain);
			}
			foreach (KeyValuePair<DockingPaneList, bool> keyValuePair2 in dictionary)
			{
				keyValuePair2.Key.Write(groupSet, keyValuePair2.Key.Number);
			}
			return groupSet;
		}

		/// <summary>
		/// With createSubSections set, nothing is written here and the xref goes into a stream in
		/// WriteTrailer; only the position is returned. Otherwise, each run of nonzero offsets
		/// becomes one subsection, and zero marks an object not written in this update. For
		/// example, offsets [0, 0, 500, 620, 0, 900] give subsection 2 2 with two entries, then 5 1
		/// with one.
		/// </summary>
		private long WriteXrefSubsections(GroupSet command, bool createSubSections)
		{
			long position = command.RemoveProject.Position;
			if (!createSubSections)
			{
				ControlFactory.UnregisterClient(command.RemoveProject, "xref\n");
				int i = 1;
				while (i < command.SelectBitmap.Length)
				{
					if (command.SelectBitmap[i] != 0L)
					{
						int num = 0;
						for (int j = i; j < command.SelectBitmap.Length; j++)
						{
							if (command.SelectBitmap[j] == 0L)
							{
								break;
							}
							num++;
						}
						string value = string.Format(CultureInfo.InvariantCulture, "{0} {1}\n", new object[]
						{
							i,
							num
						});
						ControlFactory.UnregisterClient(command.RemoveProject, value);
						for (int j = i; j < i + num; j++)
						{
							string value2 = string.Format(CultureInfo.InvariantCulture, "{0:0000000000} 00000 n\r\n", new object[]
							{
								command.SelectBitmap[j]
							});
							ControlFactory.UnregisterClient(command.RemoveProject, value2);
						}
						// The run's length is added and i++ then passes the zero that ended the
						// run, which needs no entry.
						i += num;
					}
					i++;
				}
				// Only the 5-byte xref line was written, so an empty 0 0 subsection is added to
				// keep the section well formed.
				if (command.RemoveProject.Position - position <= 5L)
				{
					ControlFactory.UnregisterClient(command.RemoveProject, "0 0\n");
				}
			}
			return position;
		}

		/// <summary>
		/// Fills the whole buffer, most significant byte first; bytes above its length are dropped.
		/// For example, 0x1234 in 2 bytes gives 0x12 0x34.
		/// </summary>
		private void WriteBigEndian(long value, byte[] buffer)
		{
			byte b = 0;
			for (int i = 0; i < buffer.Length; i++)
			{
				b = (byte)(value & 255L);
				buffer[buffer.Length - i - 1] = b;
				value >>= 8;
			}
		}

		/// <summary>
		/// Stores the stream's own offset (passed as startNumber) in the last slot and sizes the
		/// offset field to the bytes that offset needs; for example, 70000 needs 3. Entry 0 is type
		/// 0 with 65535 cut to that width. A positive slot becomes type 1 with generation 0. A
		/// negative slot holds -((stream number &lt;&lt; 8) + index) from CreateObjectStreams and
		/// becomes type 2: for example, -10243 gives stream 40, index 3. W is [1 width 1], and
		/// Index covers 0 through the array length.
		/// </summary>
		private PdfCosStream CreateXrefStreamWithSelf(GroupSet command, long startNumber)
		{
			command.SelectBitmap[command.SelectBitmap.Length - 1] = startNumber;
			long num = command.SelectBitmap[command.SelectBitmap.Length - 1];
			int num2 = 0;
			while (num > 0L)
			{
				num2++;
				num >>= 8;
			}
			byte[] array = new byte[num2];
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			pdfBlockStream.WriteByte(0);
			this.WriteBigEndian(65535L, array);
			pdfBlockStream.Write(array, 0, num2);
			pdfBlockStream.WriteByte(0);
			byte b = 0;
			byte b2 = 0;
			for (int i = 1; i < command.SelectBitmap.Length; i++)
			{
				b = 1;
				b2 = 0;
				long num3 = command.SelectBitmap[i];
				if (num3 < 0L)
				{
					num3 = -num3;
					b2 = (byte)(num3 & 255L);
					num3 >>= 8;
					b = 2;
				}
				pdfBlockStream.WriteByte(b);
				this.WriteBigEndian(num3, array);
				pdfBlockStream.Write(array, 0, num2);
				pdfBlockStream.WriteByte(b2);
			}
			PdfCosStream pdfCosStream = new PdfCosStream();
			// The xref stream takes the next object number, and SelectLine moves past it.
			command.SelectLine = pdfCosStream.CheckEditor(command, command.SelectLine);
			pdfCosStream.InternalStream = Filter.Allocate(pdfBlockStream);
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			pdfCosStream[PdfNames.Type] = PdfNames.XRef;
			pdfCosStream[PdfNames.W] = new PdfCosArray(new double[]
			{
				1.0,
				(double)num2,
				1.0
			});
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(new PdfCosNumber(0.0));
			pdfCosArray.Add(new PdfCosNumber((double)command.SelectBitmap.Length));
			pdfCosStream[PdfNames.Index] = pdfCosArray;
			if (this.infoDictionary != null)
			{
				pdfCosStream[PdfNames.Info] = this.infoDictionary;
			}
			return pdfCosStream;
		}

		/// <summary>
		/// The field width comes from the largest offset, slot 0 included. Only runs of nonzero
		/// slots are written, each as type 1 with generation 0, and each run adds a start and count
		/// pair to Index. For example, offsets [0, 0, 500, 620, 0, 900] give Index [2 2 5 1]. Slot
		/// 0 never gets an entry.
		/// </summary>
		private PdfCosStream CreateXrefStream(GroupSet command)
		{
			long num = command.SelectBitmap[0];
			for (int i = 1; i < command.SelectBitmap.Length; i++)
			{
				if (command.SelectBitmap[i] > num)
				{
					num = command.SelectBitmap[i];
				}
			}
			int num2 = 0;
			while (num > 0L)
			{
				num2++;
				num >>= 8;
			}
			byte[] array = new byte[num2];
			PdfCosArray pdfCosArray = new PdfCosArray();
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			for (int i = 1; i < command.SelectBitmap.Length; i++)
			{
				if (command.SelectBitmap[i] != 0L)
				{
					int num3 = 0;
					for (int j = i; j < command.SelectBitmap.Length; j++)
					{
						if (command.SelectBitmap[j] == 0L)
						{
							break;
						}
						num3++;
					}
					pdfCosArray.Add(new PdfCosNumber((double)i));
					pdfCosArray.Add(new PdfCosNumber((double)num3));
					for (int j = i; j < i + num3; j++)
					{
						pdfBlockStream.WriteByte(1);
						long num4 = command.SelectBitmap[j];
						this.WriteBigEndian(num4, array);
						pdfBlockStream.Write(array, 0, num2);
						pdfBlockStream.WriteByte(0);
					}
					i += num3;
				}
			}
			PdfCosStream pdfCosStream = new PdfCosStream();
			command.SelectLine = pdfCosStream.CheckEditor(command, command.SelectLine);
			pdfCosStream.InternalStream = Filter.Allocate(pdfBlockStream);
			pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
			pdfCosStream[PdfNames.Type] = PdfNames.XRef;
			pdfCosStream[PdfNames.W] = new PdfCosArray(new double[]
			{
				1.0,
				(double)num2,
				1.0
			});
			pdfCosStream[PdfNames.Index] = pdfCosArray;
			if (this.infoDictionary != null)
			{
				pdfCosStream[PdfNames.Info] = this.infoDictionary;
			}
			return pdfCosStream;
		}

		/// <summary>
		/// Serializes each object into a buffer through its own writer with a FileInfo handler, and
		/// records "number offset " pairs in a header. Each object's slot gets -((stream number
		/// &lt;&lt; 8) + index). A stream is closed after 256 objects, because the index must fit
		/// in one byte, or after the last object. The header contains only digits and spaces, so
		/// its length is the First offset; for example, objects 7 and 9 of 30 bytes each give "7 0
		/// 9 30 " and First 9. An empty list returns no streams.
		/// </summary>
		private List<PdfCosStream> CreateObjectStreams(GroupSet command, List<DockingPaneList> freeObjs, ref long nextFreeObjNumber)
		{
			List<PdfCosStream> list = new List<PdfCosStream>();
			int num = 0;
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			GroupSet groupSet = new GroupSet(this.random.Next(), pdfBlockStream, new MivaFen.Uwp.FileInfo(), false);
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < freeObjs.Count; i++)
			{
				stringBuilder.AppendFormat("{0} {1} ", freeObjs[i].Number, pdfBlockStream.Position);
				PdfCosDictionaryContainer pdfCosDictionaryContainer = freeObjs[i] as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					pdfCosDictionaryContainer.ToggleMethod(groupSet, 0L);
				}
				else
				{
					PdfCosArrayContainer pdfCosArrayContainer = freeObjs[i] as PdfCosArrayContainer;
					if (pdfCosArrayContainer != null)
					{
						pdfCosArrayContainer.ShowTeltanex(groupSet, 0L);
					}
				}
				command.SelectBitmap[freeObjs[i].Number] = -((nextFreeObjNumber << 8) + (long)num);
				num++;
				if (num > 255 || i == freeObjs.Count - 1)
				{
					PdfCosStream pdfCosStream = new PdfCosStream();
					byte[] array = StreamTree.CloneProcess.UncheckAssembly(stringBuilder.ToString());
					PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
					AddinContext addinContext = new AddinContext(pdfBlockStream2);
					// The header bytes go in first, then the rewound object bytes, so the First
					// offset points just past the header.
					addinContext.CloseConnection(new MemoryStream(array));
					pdfBlockStream.Position = 0L;
					addinContext.CloseConnection(pdfBlockStream);
					addinContext.HideRegistry();
					pdfCosStream.InternalStream = pdfBlockStream2;
					pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
					pdfCosStream[PdfNames.Type] = PdfNames.ObjStm;
					pdfCosStream[PdfNames.N] = new PdfCosNumber((double)num);
					pdfCosStream[PdfNames.First] = new PdfCosNumber((double)stringBuilder.Length);
					pdfCosStream.AssignObjectNumber(groupSet, nextFreeObjNumber);
					list.Add(pdfCosStream);
					// The buffer and header are reset for the next stream, and the next stream
					// number is reserved.
					pdfBlockStream.SetLength(0L);
					num = 0;
					nextFreeObjNumber += 1L;
					stringBuilder.Remove(0, stringBuilder.Length);
				}
			}
			return list;
		}

		/// <summary>
		/// Seeded by EditToolbar; supplies the seeds for the writers that build object streams.
		/// </summary>
		private Random random;

		/// <summary>
		/// The signed xref start from LoadWithFeatures; a negative value makes incremental saves
		/// use an xref stream. It is 0 for any other kind of load.
		/// </summary>
		private long xrefStartPosition;

		/// <summary>
		/// The catalog, taken from the parser or built empty; its CloneDrive results decide which
		/// objects get written.
		/// </summary>
		private LineDesigner catalog;

		/// <summary>
		/// Written before the catalog's objects in every save path; may be null.
		/// </summary>
		private PdfCosDictionaryContainer infoDictionary;

		/// <summary>
		/// Set from the security handler during a save; it gets its own slot and is always written
		/// through a FileInfo handler.
		/// </summary>
		private PdfCosDictionaryContainer encryptDictionary;

		/// <summary>
		/// The handler detected at load, used when objects are read lazily.
		/// </summary>
		private PdfSecurityHandler securityHandler;

		private PaneTree parser;

		/// <summary>
		/// Null until a save with updateXrefEntries rebuilds it; BuildAction then prefers it over
		/// the parser's table.
		/// </summary>
		private PdfXrefEntry[] documentXrefTable;

		private byte[] headerSuffix;

		private byte[] trailerSuffix;
	}
}
