/*
 * Turns the image fields held in a dictionary of entries keyed by FormSite into a PDF image
 * stream, with an optional soft mask. Setup calls load arrays of offsets and byte counts from the
 * source stream, plus a per-component array, a colour palette and an optional alpha flag
 * (session). ProcessDockingPane then reads the raw blocks into nodeSet. PrintMenu reads all of
 * this state, so those calls must come first. PrintMenu builds either a fully encoded stream or,
 * when reasonSet was set at construction, an ActionSerializer whose callbacks (AttachPage and
 * CloneClient) re-read and re-encode the source blocks only when the data is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;


namespace MivaFen.Win
{
	/// <summary>
	/// Holds one image's parsed entries and the buffers derived from them; each instance works on
	/// the ProcessResource stream of the PartitionManager it was built with.
	/// </summary>
	internal class PageScope
	{
		/// <summary>
		/// When true, image data is not built in memory: InsertBookmark returns ActionSerializer
		/// objects whose callbacks stream the data from the source later.
		/// </summary>
		private bool reasonSet;
		/// <summary>
		/// Compression read by PrintMenu (Uncompressed when absent); AttachPage and CloneClient
		/// switch on it because their parameter lists carry no compression.
		/// </summary>
		private TiffCompression wrapperSet;
		/// <summary>
		/// Colour kind read by PrintMenu under FormSite.messageMap; it picks the ColorSpace, and
		/// AttachPage uses it to size a pixel as 3 or 4 bytes.
		/// </summary>
		private ToolbarManager queryID;
		/// <summary>
		/// Value read under FormSite.previousMessage, 1 when absent; the LZW paths run their
		/// byte-differencing undo only when it equals 2.
		/// </summary>
		private int containerHeader;
		/// <summary>
		/// Source of all offsets and data: ProcessResource is the stream that is sought and read,
		/// and InsertOutline/CloneStore read the next array value from it.
		/// </summary>
		private PartitionManager valuesSet;
		/// <summary>
		/// Parsed entries keyed by FormSite; each entry gives a value or offset (ProcessResource),
		/// an element count (ReplaceEmulator) and an element kind (IncreaseStream).
		/// </summary>
		private Dictionary<FormSite, ConfigFactory> dataPosition;
		/// <summary>
		/// Block offsets filled by GeneratePackage, paired index by index with colorToken; null
		/// means the pair was missing, out of range or mismatched.
		/// </summary>
		private uint[] messageMap;
		/// <summary>
		/// Block byte counts matching messageMap; each is used both as a buffer length and as the
		/// read limit for a block.
		/// </summary>
		private uint[] colorToken;
		/// <summary>
		/// Raw data blocks read by AddVector, in messageMap order; the immediate encoding paths in
		/// InsertBookmark concatenate or decode these.
		/// </summary>
		private List<byte[]> nodeSet;
		/// <summary>
		/// Raw blocks read by DeleteMenu from the keywordsID/firstVariable pair; nothing in this
		/// class reads them back except through ExtractConfig.
		/// </summary>
		private List<byte[]> variableLength;
		/// <summary>
		/// Palette bytes built by FormatOutline, laid out as consecutive three-byte entries;
		/// PrintMenu turns them into an Indexed colour space.
		/// </summary>
		private byte[] keywordsSet;
		/// <summary>
		/// Per-component values from RegisterMethod; element 0 becomes BitsPerComponent, and the
		/// array length is used as the component count in ClearTemplate and the LZW predictor
		/// parameters.
		/// </summary>
		private uint[] containerToken;
		/// <summary>
		/// Array from NavigateView; any non-null value makes the encoders split a fourth byte per
		/// pixel out into a soft mask.
		/// </summary>
		private uint[] session;

		/// <summary>
		/// The second argument is stored in the reasonSet field, not in the wrapperSet field of the
		/// same name; collections start empty so the properties never return null.
		/// </summary>
		internal PageScope(PartitionManager valuesSet, bool wrapperSet)
		{
			this.valuesSet = valuesSet;
			this.reasonSet = wrapperSet;
			dataPosition = new Dictionary<FormSite, ConfigFactory>();
			nodeSet = new List<byte[]>();
			variableLength = new List<byte[]>();
		}

		internal Dictionary<FormSite, ConfigFactory> DisconnectView
		{
			get
			{
				return dataPosition;
			}
		}

		internal List<byte[]> DisconnectClient
		{
			get
			{
				return nodeSet;
			}
		}

		internal List<byte[]> ExtractConfig
		{
			get
			{
				return variableLength;
			}
		}

		internal byte[] NavigateMemory
		{
			get { return keywordsSet; }
			set { keywordsSet = value; }
		}

		internal uint[] IncreaseControl
		{
			get { return containerToken; }
			set { containerToken = value; }
		}

		internal uint[] OrderOptions
		{
			get { return session; }
			set { session = value; }
		}

		/// <summary>
		/// Returns -1 when the entry is absent, so callers can tell a missing value from a stored
		/// zero; InsertBookmark writes it as the image Width.
		/// </summary>
		internal int ListFile
		{
			get
			{
				int num = -1;
				if (dataPosition.ContainsKey(FormSite.queryID))
				{
					num = (int)dataPosition[FormSite.queryID].ProcessResource;
				}
				return num;
			}
		}

		/// <summary>
		/// Same lookup as ListFile, for FormSite.containerHeader; written as the image Height and
		/// used as the row count for the CCITT encoders.
		/// </summary>
		internal int ResolveConfig
		{
			get
			{
				int num = -1;
				if (dataPosition.ContainsKey(FormSite.containerHeader))
				{
					num = (int)dataPosition[FormSite.containerHeader].ProcessResource;
				}
				return num;
			}
		}

		/// <summary>
		/// Defaults to 0, not -1, and reads DetachPane instead of ProcessResource; the value goes
		/// through an int cast before it becomes a double.
		/// </summary>
		internal double FormatDisk
		{
			get
			{
				double num = 0;
				if (dataPosition.ContainsKey(FormSite.lastFont))
				{
					num = (int)dataPosition[FormSite.lastFont].DetachPane;
				}
				return num;
			}
		}

		internal double ListClient
		{
			get
			{
				double num = 0;
				if (dataPosition.ContainsKey(FormSite.managerSet))
				{
					num = (int)dataPosition[FormSite.managerSet].DetachPane;
				}
				return num;
			}
		}

		internal int ResolveTeltanex
		{
			get
			{
				int num = -1;
				if (dataPosition.ContainsKey(FormSite.propStoreID))
				{
					num = (int)dataPosition[FormSite.propStoreID].ProcessResource;
				}
				return num;
			}
		}

		internal int CleanDialog
		{
			get
			{
				int num = -1;
				if (dataPosition.ContainsKey(FormSite.dataAvailable))
				{
					num = (int)dataPosition[FormSite.dataAvailable].ProcessResource;
				}
				return num;
			}
		}

		/// <summary>
		/// Reads the raw blocks for whichever pair is present; the keywordsID/firstVariable pair
		/// takes precedence, and when it exists the rootLine/outputToken pair is never read.
		/// </summary>
		internal void ProcessDockingPane()
		{
			if (dataPosition.ContainsKey(FormSite.keywordsID))
			{
				if (dataPosition.ContainsKey(FormSite.firstVariable))
				{
					DeleteMenu();
					return;
				}
			}

			if (dataPosition.ContainsKey(FormSite.rootLine) && dataPosition.ContainsKey(FormSite.outputToken))
			{
				AddVector();
			}
		}

		/// <summary>
		/// Reads an offsets entry and a byte-counts entry, then copies each block into
		/// variableLength; it returns silently on the first range check or short read that fails,
		/// keeping any blocks already added.
		/// </summary>
		internal void DeleteMenu()
		{
			if (dataPosition.ContainsKey(FormSite.keywordsID))
			{
				if (dataPosition.ContainsKey(FormSite.firstVariable))
				{
					ConfigFactory workItem = dataPosition[FormSite.keywordsID];
					if (workItem.ReplaceEmulator != 1 && !IsWithinStream(valuesSet.ProcessResource, workItem.ProcessResource, workItem.ReplaceEmulator))
					{
						return;
					}

					// A count of 1 means the single value is stored inline in ProcessResource
					// itself rather than at that offset, so no seek is needed.
					uint[] data = new uint[workItem.ReplaceEmulator];
					if (data.Length == 1)
					{
						data[0] = workItem.ProcessResource;
					}
					else
					{
						// Seeks once, then each InsertOutline or CloneStore call reads the next
						// element sequentially, so no other read may touch the stream inside this
						// loop.
						valuesSet.ProcessResource.Seek(workItem.ProcessResource, SeekOrigin.Begin);
						for (int count = 0; count < data.Length; count++)
						{
							if (workItem.IncreaseStream == SymbolCollection.queryID)
							{
								data[count] = valuesSet.InsertOutline();
							}
							else
							{
								data[count] = valuesSet.CloneStore();
							}
						}
					}

					ConfigFactory workItem2 = dataPosition[FormSite.firstVariable];
					if (workItem2.ReplaceEmulator != 1 && !IsWithinStream(valuesSet.ProcessResource, workItem2.ProcessResource, workItem2.ReplaceEmulator))
					{
						return;
					}

					uint[] data2 = new uint[workItem2.ReplaceEmulator];
					if (data2.Length == 1)
					{
						data2[0] = workItem2.ProcessResource;
					}
					else
					{
						long streamPosition = valuesSet.ProcessResource.Seek(workItem2.ProcessResource, SeekOrigin.Begin);
						for (int count = 0; count < data2.Length; count++)
						{
							if (workItem2.IncreaseStream == SymbolCollection.queryID)
							{
								data2[count] = valuesSet.InsertOutline();
							}
							else
							{
								data2[count] = valuesSet.CloneStore();
							}
						}
					}

					// Offsets and counts must pair one to one; with unequal lengths nothing is
					// read.
					if (data2.Length != data.Length)
					{
						return;
					}

					for (int count = 0; count < data.Length; count++)
					{
						if (!IsWithinStream(valuesSet.ProcessResource, data[count], data2[count]))
						{
							return;
						}

						// The byte count doubles as the buffer size, so a block of 4096 bytes at
						// offset 8 needs a stream of at least 4104 bytes to pass the check above.
						byte[] buffer = new byte[(int)data2[count]];
						valuesSet.ProcessResource.Seek(data[count], SeekOrigin.Begin);
						if (valuesSet.ProcessResource.Read(buffer, 0, buffer.Length) != buffer.Length)
						{
							return;
						}

						variableLength.Add(buffer);
					}
				}
			}
		}

		/// <summary>
		/// Checks without ever adding offset and length: for a 1000-byte stream, offset 900 with
		/// length 100 passes, length 101 fails, and any negative value fails.
		/// </summary>
		private static bool IsWithinStream(Stream stream, long offset, long length)
		{
			return offset >= 0 && length >= 0 && length <= stream.Length - offset;
		}

		/// <summary>
		/// Fills messageMap and colorToken from the rootLine and outputToken entries by the same
		/// inline-or-array rule as DeleteMenu; AddVector, AttachPage and CloneClient treat a null
		/// messageMap afterwards as nothing to read.
		/// </summary>
		private void GeneratePackage()
		{
			if (dataPosition.ContainsKey(FormSite.rootLine))
			{
				if (dataPosition.ContainsKey(FormSite.outputToken))
				{
					ConfigFactory workItem = dataPosition[FormSite.rootLine];
					if (workItem.ReplaceEmulator != 1 && !IsWithinStream(valuesSet.ProcessResource, workItem.ProcessResource, workItem.ReplaceEmulator))
					{
						messageMap = null;
						return;
					}

					// The array length is taken from the entry count before any element is read; a
					// count of 0 leaves an empty array that passes the length comparison below.
					messageMap = new uint[workItem.ReplaceEmulator];
					if (messageMap.Length == 1)
					{
						messageMap[0] = workItem.ProcessResource;
					}
					else
					{
						long streamPosition = valuesSet.ProcessResource.Seek(workItem.ProcessResource, SeekOrigin.Begin);
						for (int count = 0; count < messageMap.Length; count++)
						{
							if (workItem.IncreaseStream == SymbolCollection.queryID)
							{
								messageMap[count] = valuesSet.InsertOutline();
							}
							else
							{
								messageMap[count] = valuesSet.CloneStore();
							}
						}
					}

					ConfigFactory workItem2 = dataPosition[FormSite.outputToken];
					if (workItem2.ReplaceEmulator != 1 && !IsWithinStream(valuesSet.ProcessResource, workItem2.ProcessResource, workItem2.ReplaceEmulator))
					{
						messageMap = null;
						return;
					}

					colorToken = new uint[workItem2.ReplaceEmulator];
					if (colorToken.Length == 1)
					{
						colorToken[0] = workItem2.ProcessResource;
					}
					else
					{
						long streamPosition = valuesSet.ProcessResource.Seek(workItem2.ProcessResource, SeekOrigin.Begin);
						for (int count = 0; count < colorToken.Length; count++)
						{
							if (workItem2.IncreaseStream == SymbolCollection.queryID)
							{
								colorToken[count] = valuesSet.InsertOutline();
							}
							else
							{
								colorToken[count] = valuesSet.CloneStore();
							}
						}
					}

					// A mismatch nulls only messageMap; colorToken keeps its values, but callers
					// test messageMap alone.
					if (colorToken.Length != messageMap.Length)
					{
						messageMap = null;
					}
				}
			}
		}

		/// <summary>
		/// Loads every block into nodeSet in order, stopping at the first block that is out of
		/// range or cannot be fully read, so nodeSet can be shorter than messageMap.
		/// </summary>
		private void AddVector()
		{
			GeneratePackage();
			if (messageMap != null)
			{
				for (int count = 0; count < messageMap.Length; count++)
				{
					if (!IsWithinStream(valuesSet.ProcessResource, messageMap[count], colorToken[count]))
					{
						return;
					}

					byte[] bufferMap = new byte[(int)colorToken[count]];
					valuesSet.ProcessResource.Seek(messageMap[count], SeekOrigin.Begin);
					if (valuesSet.ProcessResource.Read(bufferMap, 0, bufferMap.Length) != bufferMap.Length)
					{
						return;
					}

					if (containerToken != null)
					{
						// At 16 bits per component, when the source is a Queue, each two-byte pair
						// is swapped in place; for example, bytes 12 34 become 34 12. An odd
						// trailing byte is left alone because cnt rounds down. This only happens
						// if RegisterMethod ran first, since containerToken is otherwise null.
						if (containerToken[0] == 16)
						{
							if (valuesSet is Queue)
							{
								int cnt = bufferMap.Length / 2;
								for (int c = 0; c < cnt; c++)
								{
									byte temp = bufferMap[c * 2];
									bufferMap[c * 2] = bufferMap[c * 2 + 1];
									bufferMap[c * 2 + 1] = temp;
								}
							}
						}
					}

					nodeSet.Add(bufferMap);
				}
			}
		}

		/// <summary>
		/// Builds the palette from three planes of 16-bit big-endian values: all first components,
		/// then all second, then all third, interleaved into keywordsSet as three-byte entries.
		/// </summary>
		internal void FormatOutline()
		{
			if (dataPosition.ContainsKey(FormSite.lockPosition))
			{
				ConfigFactory workItem = dataPosition[FormSite.lockPosition];
				if (!IsWithinStream(valuesSet.ProcessResource, workItem.ProcessResource, 2L * workItem.ReplaceEmulator))
				{
					return;
				}

				keywordsSet = new byte[workItem.ReplaceEmulator];

				// An entry count of 768 gives 256 palette entries, and 1536 bytes are read from
				// the stream, two per value.
				int count = workItem.ReplaceEmulator / 3;
				valuesSet.ProcessResource.Seek(workItem.ProcessResource, SeekOrigin.Begin);
				byte[] bufferMap = new byte[2];
				for (int c1 = 0; c1 < count; c1++)
				{
					int posMap = valuesSet.ProcessResource.Read(bufferMap, 0, bufferMap.Length);
					int iValueMap = 256 * bufferMap[0] + bufferMap[1];
					// Values above 255 are scaled to 0..255 and rounded: 65535 gives 255.5, which
					// truncates to 255, and 32768 gives about 128.0, which becomes 128. Values of
					// 255 or less are stored unchanged.
					keywordsSet[3 * c1] = iValueMap > 255 ? (byte)(255 * iValueMap / 65535.0 + 0.5) : (byte)iValueMap;
				}

				for (int c1 = 0; c1 < count; c1++)
				{
					int posMap = valuesSet.ProcessResource.Read(bufferMap, 0, bufferMap.Length);
					int iValueMap = 256 * bufferMap[0] + bufferMap[1];
					keywordsSet[3 * c1 + 1] = iValueMap > 255 ? (byte)(255 * iValueMap / 65535.0 + 0.5) : (byte)iValueMap;
				}

				for (int c1 = 0; c1 < count; c1++)
				{
					int posMap = valuesSet.ProcessResource.Read(bufferMap, 0, bufferMap.Length);
					int iValueMap = 256 * bufferMap[0] + bufferMap[1];
					keywordsSet[3 * c1 + 2] = iValueMap > 255 ? (byte)(255 * iValueMap / 65535.0 + 0.5) : (byte)iValueMap;
				}
			}
		}

		/// <summary>
		/// Loads the per-component array: a count of 1 is taken inline, larger counts are read from
		/// the offset. Note that this test picks CloneStore for SymbolCollection.wrapperSet, the
		/// reverse of the SymbolCollection.queryID test used elsewhere.
		/// </summary>
		internal void RegisterMethod()
		{
			if (dataPosition.ContainsKey(FormSite.valuesSet))
			{
				ConfigFactory workItem = dataPosition[FormSite.valuesSet];
				if (workItem.ReplaceEmulator == 1)
				{
					containerToken = new uint[1];
					containerToken[0] = workItem.ProcessResource;
				}
				else
				{
					if (!IsWithinStream(valuesSet.ProcessResource, workItem.ProcessResource, workItem.ReplaceEmulator))
					{
						return;
					}

					valuesSet.ProcessResource.Seek(workItem.ProcessResource, SeekOrigin.Begin);
					containerToken = new uint[workItem.ReplaceEmulator];
					for (int count = 0; count < workItem.ReplaceEmulator; count++)
					{
						if (workItem.IncreaseStream == SymbolCollection.wrapperSet)
						{
							containerToken[count] = valuesSet.CloneStore();
						}
						else
						{
							containerToken[count] = valuesSet.InsertOutline();
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills session by the same inline-or-array rule as RegisterMethod; whether session is
		/// null is what the encoders check for alpha handling.
		/// </summary>
		internal void NavigateView()
		{
			if (dataPosition.ContainsKey(FormSite.addressToken))
			{
				ConfigFactory workItem = dataPosition[FormSite.addressToken];
				if (workItem.ReplaceEmulator == 1)
				{
					session = new uint[1];
					session[0] = workItem.ProcessResource;
				}
				else
				{
					if (!IsWithinStream(valuesSet.ProcessResource, workItem.ProcessResource, workItem.ReplaceEmulator))
					{
						return;
					}

					long streamPosition = valuesSet.ProcessResource.Seek(workItem.ProcessResource, SeekOrigin.Begin);
					session = new uint[workItem.ReplaceEmulator];
					for (int count = 0; count < workItem.ReplaceEmulator; count++)
					{
						if (workItem.IncreaseStream == SymbolCollection.wrapperSet)
						{
							session[count] = valuesSet.CloneStore();
						}
						else
						{
							session[count] = valuesSet.InsertOutline();
						}
					}
				}
			}
		}

		/// <summary>
		/// Entry point that builds the image dictionary. It reads the colour kind, compression and
		/// FormSite.previousMessage value into fields that AttachPage and CloneClient later depend
		/// on, then delegates to InsertBookmark and sets ColorSpace.
		/// </summary>
		internal PdfCosStream PrintMenu(bool reasonSet)
		{
			ConfigFactory workItem = null;

			queryID = ToolbarManager.reasonSet;
			// The colour kind entry is required; without it no image is built and a
			// TiffDecodeException is thrown.
			if (!dataPosition.ContainsKey(FormSite.messageMap))
			{
				throw new TiffDecodeException(ProcessAttribute.JoinLine(27918));
			}
			workItem = dataPosition[FormSite.messageMap];
			queryID = (ToolbarManager)((int)workItem.ProcessResource);

			wrapperSet = TiffCompression.Uncompressed;
			if (dataPosition.ContainsKey(FormSite.dataPosition))
			{
				ConfigFactory workItem2 = dataPosition[FormSite.dataPosition];
				wrapperSet = (TiffCompression)(int)workItem2.ProcessResource;
			}

			containerHeader = 1;
			if (dataPosition.ContainsKey(FormSite.previousMessage))
			{
				ConfigFactory workItem2 = dataPosition[FormSite.previousMessage];
				containerHeader = (int)workItem2.ProcessResource;
			}

			// The fields are passed as arguments whose parameter names are permuted: compression
			// lands in InsertBookmark's reasonSet, the FormSite.previousMessage value in its
			// wrapperSet, and the colour kind in its queryID.
			PdfCosStream ret = InsertBookmark(wrapperSet, containerHeader, queryID, reasonSet);
			switch (queryID)
			{
				case ToolbarManager.reasonSet:
				case ToolbarManager.wrapperSet:
					ret[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case ToolbarManager.queryID:
					ret[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case ToolbarManager.containerHeader:
					// create new color map
					if (keywordsSet != null)
					{
						// The palette is stored through Filter.ReplaceEmulator under a FlateDecode
						// filter and becomes the lookup stream of an Indexed array over DeviceRGB.
						PdfCosStream colorMap = new PdfCosStream();
						colorMap[PdfNames.Filter] = PdfNames.FlateDecode;
						colorMap.InternalStream = Filter.ReplaceEmulator(new MemoryStream(keywordsSet));
						PdfCosArray work = new PdfCosArray();
						work.Add(PdfNames.Indexed);
						work.Add(PdfNames.DeviceRGB);
						// The highest palette index is the entry count minus one: 768 palette
						// bytes give 256 entries and a value of 255.
						work.Add(new PdfCosNumber((keywordsSet.Length / 3) - 1));
						work.Add(colorMap);
						ret[PdfNames.ColorSpace] = work;
					}
					else
					{
						ret[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
					break;
				case ToolbarManager.dataPosition:
					ret[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Builds the image stream. Here reasonSet is the compression, wrapperSet the
		/// FormSite.previousMessage value and queryID the colour kind, while this.reasonSet still
		/// picks immediate versus deferred output. containerHeader is passed on to
		/// ActionSerializer.
		/// </summary>
		private PdfCosStream InsertBookmark(TiffCompression reasonSet, int wrapperSet, ToolbarManager queryID, bool containerHeader)
		{
			PdfCosStream addressToken = null;

			if (!this.reasonSet)
			{
				addressToken = new PdfCosStream();
			}
			else
			{
				// In deferred mode the data is produced later by AttachPage through the
				// variableLength event; when session is set the flag passed in is replaced by
				// false.
				ActionSerializer instance = new ActionSerializer(valuesSet.ProcessResource, OrderOptions != null ? false : containerHeader);
				instance.variableLength += AttachPage;
				addressToken = instance;
			}

			addressToken[PdfNames.Subtype] = PdfNames.Image;
			addressToken[PdfNames.Width] = new PdfCosNumber(ListFile);
			addressToken[PdfNames.Height] = new PdfCosNumber(ResolveConfig);

			// BitsPerComponent comes from the component array, or is 1 for Group 3/4 fax without
			// one; any other case throws, so RegisterMethod must run before PrintMenu for non-fax
			// images.
			if (containerToken != null)
			{
				addressToken[PdfNames.BitsPerComponent] = new PdfCosNumber(containerToken[0]);
			}
			else if ((reasonSet == TiffCompression.Group3Fax || reasonSet == TiffCompression.Group4Fax))
			{
				addressToken[PdfNames.BitsPerComponent] = new PdfCosNumber(1d);
			}
			else
			{
				throw new TiffDecodeException(ProcessAttribute.JoinLine(27997));
			}

			bool performOperation = false;
			bool checkBreak = false;
			PdfBlockStream workStream = null;
			// workStream exists only when alpha is expected; ClearTemplate writes the split-off
			// alpha bytes into it, and it later becomes the soft mask data.
			if (OrderOptions != null)
			{
				workStream = new PdfBlockStream();
			}

			PdfBlockStream check = new PdfBlockStream();
			switch (reasonSet)
			{
				case TiffCompression.Uncompressed:
					addressToken[PdfNames.Filter] = PdfNames.FlateDecode;

					// The immediate path concatenates nodeSet blocks, removing alpha when session
					// is set; in deferred mode only the Filter entry is set here.
					if (!this.reasonSet)
					{
						if (OrderOptions != null)
						{
							for (int count = 0; count < nodeSet.Count; count++)
							{
								ClearTemplate(new MemoryStream(nodeSet[count]), queryID, workStream, out checkBreak).WriteTo(check);
								performOperation |= checkBreak;
							}
						}
						else
						{
							for (int count = 0; count < nodeSet.Count; count++)
							{
								check.Write(nodeSet[count], 0, nodeSet[count].Length);
							}
						}

						// If no alpha byte differed from 255, the mask data is dropped by
						// truncating it to zero length, so the soft-mask test below fails and no
						// mask is attached.
						if (!performOperation && workStream != null)
						{
							workStream.SetLength(0);
						}

						check.Position = 0;

						// One-bit data is re-encoded with CcittEncoder and labelled with
						// CCITTFaxDecode, K -1 and BlackIs1 false; all other depths are stored
						// through Filter.ReplaceEmulator.
						if (containerToken[0] == 1)
						{
							CcittEncoder ccittEncoder = new CcittEncoder(ListFile, ResolveConfig, check, queryID == ToolbarManager.reasonSet);
							addressToken.InternalStream = ccittEncoder.Encode();
							PdfCosDictionary filterParam = new PdfCosDictionary();
							filterParam[PdfNames.Columns] = new PdfCosNumber(ListFile);
							filterParam[PdfNames.K] = new PdfCosNumber(-1d);
							filterParam[PdfNames.BlackIs1] = new PdfCosBoolean(false);
							addressToken[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							addressToken[PdfNames.DecodeParms] = filterParam;
						}
						else
						{
							addressToken.InternalStream = Filter.ReplaceEmulator(check);
						}
					}
					break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					if (!this.reasonSet)
					{
						for (int count = 0; count < nodeSet.Count; count++)
						{
							// Each block is inflated independently with Filter.DetachPane before
							// alpha splitting, then everything is stored again as one FlateDecode
							// stream.
							PdfBlockStream workItem = Filter.DetachPane(new MemoryStream(nodeSet[count]));
							if (OrderOptions != null)
							{
								workItem = ClearTemplate(workItem, queryID, workStream, out checkBreak);
							}
							performOperation |= checkBreak;
							workItem.WriteTo(check);
						}

						if (!performOperation && workStream != null)
						{
							workStream.SetLength(0);
						}

						check.Position = 0;

						addressToken.InternalStream = Filter.ReplaceEmulator(check);
					}
					addressToken[PdfNames.Filter] = PdfNames.FlateDecode;
					break;
				case TiffCompression.LZW:
					addressToken[PdfNames.Filter] = PdfNames.FlateDecode;
					if (!this.reasonSet)
					{
						// These parameters describe the decoded LZW output for
						// Filter.ReplaceMenuItem. Colors is the component count, Columns is the
						// image width, and Predictor 2 selects horizontal differencing.
						PdfCosDictionary lzwFilterParams = new PdfCosDictionary();
						lzwFilterParams[PdfNames.Colors] = new PdfCosNumber(containerToken.Length);
						lzwFilterParams[PdfNames.BitsPerComponent] = new PdfCosNumber(containerToken[0]);
						lzwFilterParams[PdfNames.Columns] = addressToken[PdfNames.Width];
						lzwFilterParams[PdfNames.Predictor] = new PdfCosNumber(2);
						// One filter instance is reset with ReplaceEmulator(null, false) before
						// each block, so no decoding state carries from one block to the next.
						LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary)null);
						for (int count = 0; count < nodeSet.Count; count++)
						{
							lzwFilter.ReplaceEmulator(null, false);
							PdfBlockStream workItem = lzwFilter.PublishDatabase(new MemoryStream(nodeSet[count]));
							// The prediction step is undone only when the FormSite.previousMessage
							// value is 2; otherwise the decoded bytes are used as they are.
							if (wrapperSet == 2)
							{
								PdfBlockStream workStream2 = new PdfBlockStream();
								Filter.ReplaceMenuItem(workItem, lzwFilterParams, workStream2, true);
								workItem = workStream2;
							}

							if (OrderOptions != null)
							{
								workItem = ClearTemplate(workItem, queryID, workStream, out checkBreak);
							}
							performOperation |= checkBreak;
							workItem.WriteTo(check);
						}

						if (!performOperation && workStream != null)
						{
							workStream.SetLength(0);
						}

						check.Position = 0;
						if (containerToken[0] == 1)
						{
							CcittEncoder ccittEncoder = new CcittEncoder(ListFile, ResolveConfig, check, queryID == ToolbarManager.reasonSet);
							addressToken.InternalStream = ccittEncoder.Encode();
							PdfCosDictionary filterParam = new PdfCosDictionary();
							filterParam[PdfNames.Columns] = new PdfCosNumber(ListFile);
							filterParam[PdfNames.K] = new PdfCosNumber(-1d);
							filterParam[PdfNames.BlackIs1] = new PdfCosBoolean(false);
							addressToken[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							addressToken[PdfNames.DecodeParms] = filterParam;
						}
						else
						{
							addressToken.InternalStream = Filter.ReplaceEmulator(check);
						}
					}
					break;
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					{
						PdfCosDictionary t4t6parms = new PdfCosDictionary();
						t4t6parms[PdfNames.Columns] = new PdfCosNumber(ListFile);
						// K follows the source scheme: -1 for Group4Fax, 1 for CCITT1D, 0 for
						// Group3Fax. BlackIs1 is true only for the ToolbarManager.reasonSet colour
						// kind.
						t4t6parms[PdfNames.K] = new PdfCosNumber(reasonSet == TiffCompression.Group4Fax ? -1 : (reasonSet == TiffCompression.CCITT1D ? 1 : 0));
						if (queryID == ToolbarManager.reasonSet)
						{
							t4t6parms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
						}
						else
						{
							t4t6parms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
						}

						if (!this.reasonSet)
						{
							if (reasonSet == TiffCompression.Group4Fax ||
								reasonSet == TiffCompression.CCITT1D)
							{
								// Group4Fax and CCITT1D blocks go through ToolboxOptions using the
								// rows-per-block value (0 when absent) and the block count (1 when
								// absent).
								int rowsInStrip = 0;
								int strips = 1;
								if (dataPosition.ContainsKey(FormSite.activeVersion))
								{
									rowsInStrip = (int)dataPosition[FormSite.activeVersion].ProcessResource;
								}
								if (dataPosition.ContainsKey(FormSite.keywordsSet))
								{
									strips = (int)dataPosition[FormSite.keywordsSet].ProcessResource;
								}
								ToolboxOptions instance = new ToolboxOptions(reasonSet, ListFile, ResolveConfig, rowsInStrip, nodeSet, strips);
								check = instance.InsertConnection();
							}
							else
							{
								if (dataPosition.ContainsKey(FormSite.activeVersion))
								{
									t4t6parms[PdfNames.Rows] = new PdfCosNumber(dataPosition[FormSite.activeVersion].ProcessResource);
								}
								// Group3Fax blocks go through OutlineConverter, which reads the
								// t4t6parms dictionary. Rows is set only while it runs and reset
								// to null before the dictionary is attached.
								OutlineConverter converter = new OutlineConverter(t4t6parms);
								for (int count = 0; count < nodeSet.Count; count++)
								{
									PdfBlockStream workItem = new PdfBlockStream();
									bool result = converter.ShowProject(new PdfMemoryStream(nodeSet[count]), workItem);
									workItem.WriteTo(check);
									converter.InsertConnection();
								}
								t4t6parms[PdfNames.Rows] = null;
							}
							check.Position = 0;
							// Every fax path is re-encoded with CcittEncoder, passing false
							// instead of the BlackIs1 setting chosen above.
							CcittEncoder ccittEncoder = new CcittEncoder(ListFile, ResolveConfig, check, false);
							addressToken.InternalStream = ccittEncoder.Encode();
						}
						addressToken[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						// K is overwritten with -1 after the conversion, so the dictionary
						// attached to the image always carries K -1, whichever scheme the source
						// used.
						t4t6parms[PdfNames.K] = new PdfCosNumber(-1d);
						addressToken[PdfNames.DecodeParms] = t4t6parms;
					}
					break;
				// JPEG and JPEG2 set neither data nor a Filter here.
				case TiffCompression.JPEG:
					break;
				case TiffCompression.JPEG2:
					break;
			}

			// A soft mask is attached when immediate mode collected alpha bytes that were not all
			// 255, or, in deferred mode, whenever session is set, because the alpha values are not
			// known until CloneClient runs.
			if ((workStream != null && (workStream.Length > 0 || (this.reasonSet && OrderOptions != null))))
			{
				PdfCosStream audit = null;
				if (this.reasonSet)
				{
					// The deferred mask is filled by CloneClient, which reads the same source
					// blocks and keeps only the fourth byte of each pixel.
					ActionSerializer instance = new ActionSerializer(valuesSet.ProcessResource, containerHeader);
					instance.variableLength += CloneClient;
					audit = instance;
				}
				else
				{
					audit = new PdfCosStream();
				}
				audit[PdfNames.Width] = new PdfCosNumber(ListFile);
				audit[PdfNames.Height] = new PdfCosNumber(ResolveConfig);
				audit[PdfNames.BitsPerComponent] = new PdfCosNumber(containerToken[0]);
				audit[PdfNames.Subtype] = PdfNames.Image;
				audit[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				audit[PdfNames.Filter] = PdfNames.FlateDecode;
				// In deferred mode audit stays without data here; only its dictionary entries are
				// set.
				if (!this.reasonSet)
				{
					audit.InternalStream = Filter.ReplaceEmulator(workStream);
				}
				addressToken[PdfNames.SMask] = audit;
			}

			return addressToken;
		}

		/// <summary>
		/// Splits interleaved pixels into colour bytes (returned) and alpha bytes (written to
		/// queryID), one image row per read. The out flag reports whether any alpha byte was not
		/// 255.
		/// </summary>
		private PdfBlockStream ClearTemplate(Stream reasonSet, ToolbarManager wrapperSet, Stream queryID, out bool containerHeader)
		{
			PdfBlockStream container = new PdfBlockStream();

			int readBufferLength = 0;
			int writeBufferLength = 0;
			int source = 2;
			int destination = 1;
			int writeCount = 1;
			int count = ListFile;
			containerHeader = false;
			if (wrapperSet == ToolbarManager.queryID)
			{
				// With at least four component sizes such as 8,8,8,8, a pixel is 32/8 = 4 bytes
				// and the colour part (first three) is 3 bytes. A width of 100 then reads 400
				// bytes and writes 300 bytes per row.
				if (containerToken.Length >= 4)
				{
					source = 0;
					for (int countIter = 0; countIter < containerToken.Length; countIter++)
					{
						source += (int)containerToken[countIter];
					}

					source /= 8;
					destination = (int)(containerToken[0] + containerToken[1] + containerToken[2]) / 8;
					writeCount = 1;
				}
				else
				{
					source = 4;
					destination = 3;
					writeCount = 1;
				}

				// The buffers are sized only for the ToolbarManager.queryID kind. For any other
				// kind both stay zero-length, so the first Read returns 0 and an empty stream
				// comes back.
				readBufferLength = source * count;
				writeBufferLength = destination * count;
			}

			byte[] bufferRead = new byte[readBufferLength];
			byte[] bufferWrite = new byte[writeBufferLength];
			while (reasonSet.Read(bufferRead, 0, bufferRead.Length) > 0)
			{
				for (int countIter = 0; countIter < count; countIter++)
				{
					// The first destination bytes of each pixel are packed together, dropping the
					// trailing alpha bytes.
					Array.Copy(bufferRead, source * countIter, bufferWrite, destination * countIter, destination);
				}

				if (queryID != null)
				{
					for (int countIter = 0; countIter < count; countIter++)
					{
						// The byte right after the colour bytes of each pixel is taken as alpha; a
						// value of 255 everywhere leaves the out flag false.
						queryID.Write(bufferRead, (source * countIter) + destination, writeCount);
						for (int countIter2 = 0; countIter2 < writeCount; countIter2++)
						{
							if (bufferRead[(source * countIter) + destination + countIter2] != 255)
							{
								// opacity/alpha exists
								containerHeader = true;
							}
						}
					}
				}

				container.Write(bufferWrite, 0, bufferWrite.Length);
			}

			return container;
		}

		/// <summary>
		/// Deferred callback for the image data. It re-reads each block from the given stream,
		/// decodes or reuses it by the compression stored in this.wrapperSet, and feeds the bytes
		/// in chunks to the ClientEditor's ReplaceMenuItem. Most paths close with a final flush and
		/// FormatOutline; the fax path finishes through ProcessDockingPane instead.
		/// </summary>
		private void AttachPage(Stream reasonSet, ClientEditor wrapperSet, long queryID)
		{
			// Offsets and counts are rebuilt on each call, so this runs correctly even when
			// AddVector was never called in deferred mode.
			GeneratePackage();

			if (messageMap == null)
			{
				return;
			}

			// pixmap and foldMap hold one 1 MiB source chunk each; containerBuffer is the fixed 5
			// MiB target that the PaneLoader writes into through writer.
			byte[] pixmap = new byte[1048576];
			byte[] foldMap = new byte[1048576];
			byte[] containerBuffer = new byte[5242880];
			MemoryStream writer = new MemoryStream(containerBuffer);
			// The pattern for each chunk is: rewind writer, push bytes through SaveTreeNode, then
			// hand the first writer.Position bytes of containerBuffer to AddVector.
			PaneLoader waitForAllDont = new PaneLoader(writer, NetworkQueue.reasonSet, OptionsAttribute.nodeSet);

			int offset = 0;
			int read = 0;
			TiffCompression compression = this.wrapperSet;
			switch (compression)
			{
				case TiffCompression.Uncompressed:
					// GeneratePackage on the ReplaceMenuItem is called with the object number
					// before any chunk, and FormatOutline is called after the last one.
					wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
					for (int countIter = 0; countIter < messageMap.Length; ++countIter)
					{
						reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
						StubToken unc = new StubToken(reasonSet, colorToken[countIter]);
						for (read = unc.Read(pixmap, 0, pixmap.Length); read > 0; read = unc.Read(pixmap, 0, pixmap.Length))
						{
							if (OrderOptions != null)
							{
								// discard alpha channel
								offset = 0;
								// Alpha removal keeps three of every four bytes: a 1048576-byte
								// chunk shrinks to 786432 bytes.
								for (int i = 0; i < read; i += 4)
								{
									foldMap[offset++] = pixmap[i];
									foldMap[offset++] = pixmap[i + 1];
									foldMap[offset++] = pixmap[i + 2];
								}

								writer.Position = 0;
								waitForAllDont.SaveTreeNode(foldMap, 0, offset);
								wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
							}
							else
							{
								writer.Position = 0;
								waitForAllDont.SaveTreeNode(pixmap, 0, read);
								wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
							}
						}
					}

					// After all blocks, ShowStore and DisconnectView flush what the PaneLoader
					// still holds, and the bytes it produces are sent as the last chunk.
					writer.Position = 0;
					waitForAllDont.ShowStore();
					waitForAllDont.DisconnectView();
					wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

					wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);

					return;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					{
						byte[] unpacker = null;
						long unpackerLength = 0;
						// The second PaneLoader writes its output into decoder; each chunk's
						// output is read back from decoder.Buffer up to decoder.Position.
						PdfMemoryStream decoder = new PdfMemoryStream(8388608);
						PaneLoader reader = new PaneLoader(decoder, NetworkQueue.wrapperSet, OptionsAttribute.nodeSet);

						wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
						for (int countIter = 0; countIter < messageMap.Length; ++countIter)
						{
							reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
							StubToken fln = new StubToken(reasonSet, colorToken[countIter]);
							for (read = fln.Read(pixmap, 0, pixmap.Length); read > 0; read = fln.Read(pixmap, 0, pixmap.Length))
							{
								decoder.Position = 0;
								int readCb = reader.SaveTreeNode(pixmap, 0, read);
								unpacker = decoder.Buffer;
								unpackerLength = decoder.Position;
								if (OrderOptions != null)
								{
									// discard alpha channel
									offset = 0;
									for (int i = 0; i < unpackerLength; i += 4)
									{
										// The bounds checks let a final partial pixel through; for
										// example, 6 decoded bytes yield bytes 0, 1, 2, 4 and 5.
										foldMap[offset++] = unpacker[i];
										if (i + 1 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 1];
										}

										if (i + 2 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 2];
										}
									}

									writer.Position = 0;
									waitForAllDont.SaveTreeNode(foldMap, 0, offset);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}
								else
								{
									writer.Position = 0;
									int write = waitForAllDont.SaveTreeNode(unpacker, 0, (int)unpackerLength);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}
							}

							// After each block, the reader is flushed so output still buffered for
							// that block is processed before the next block starts.
							decoder.Position = 0;
							reader.ShowStore();
							reader.DisconnectView();
							unpacker = decoder.Buffer;
							unpackerLength = decoder.Position;
							if (unpackerLength > 0)
							{
								if (OrderOptions != null)
								{
									// discard alpha channel
									offset = 0;
									for (int i = 0; i < unpackerLength; i += 4)
									{
										foldMap[offset++] = unpacker[i];
										if (i + 1 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 1];
										}

										if (i + 2 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 2];
										}
									}

									writer.Position = 0;
									int write = waitForAllDont.SaveTreeNode(foldMap, 0, offset);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}
								else
								{
									writer.Position = 0;
									int write = waitForAllDont.SaveTreeNode(unpacker, 0, (int)unpackerLength);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}
							}
						}

						writer.Position = 0;
						waitForAllDont.ShowStore();
						waitForAllDont.DisconnectView();
						wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

						wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);
					}
					return;
				case TiffCompression.LZW:
					{
						MemoryStream reader2 = new MemoryStream(pixmap);
						PdfMemoryStream decoder = new PdfMemoryStream(8388608);
						LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary)null, true);
						// mod is the bytes per pixel for prediction: 3 for ToolbarManager.queryID,
						// 4 for ToolbarManager.dataPosition, plus one when alpha is present. Any
						// other kind leaves it at 0 before that.
						int[] lzwPrevVal = new int[4];
						int currentPixel = 0;
						int currentComponent = 0;
						int mod = 0;
						switch (this.queryID)
						{
							case ToolbarManager.queryID:
								mod = 3;
								break;
							case ToolbarManager.dataPosition:
								mod = 4;
								break;
						}

						if (OrderOptions != null)
						{
							mod++;
						}

						int width = ListFile;
						wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
						for (int countIter = 0; countIter < messageMap.Length; ++countIter)
						{
							lzwPrevVal[0] = lzwPrevVal[1] = lzwPrevVal[2] = lzwPrevVal[3] = 0;
							currentPixel = 0;
							currentComponent = 0;
							// The LZW state and the prediction history are reset for every block,
							// so each block decodes independently.
							lzwFilter.ReplaceEmulator(null, true);
							lzwFilter.BeginDecode();
							reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
							StubToken lzw = new StubToken(reasonSet, colorToken[countIter]);
							read = lzw.Read(pixmap, 0, pixmap.Length);
							while (read > 0)
							{
								reader2.Position = 0;
								decoder.Position = 0;
								lzwFilter.ReplaceMenuItem();
								lzwFilter.Decode(reader2, decoder);
								byte[] unpacker = decoder.Buffer;
								long unpackerLength = decoder.Position;
								// Undoes byte differencing per component. With mod 3 and width 2,
								// the bytes 10,20,30,1,2,3 become 10,20,30,11,22,33; after 6 bytes
								// (one row) currentPixel wraps to 0 and the history clears.
								if (containerHeader == 2)
								{
									for (int i = 0; i < unpackerLength; ++i)
									{
										currentComponent = (i % (mod));
										unpacker[i] = (byte)((unpacker[i] + lzwPrevVal[currentComponent]) % (256));
										lzwPrevVal[currentComponent] = unpacker[i];
										currentPixel++;
										currentPixel = currentPixel % (width * mod);
										if (currentPixel == 0)
										{
											lzwPrevVal[0] = lzwPrevVal[1] = lzwPrevVal[2] = lzwPrevVal[3] = 0;
											currentPixel = 0;
											currentComponent = 0;
										}
									}
								}

								if (OrderOptions != null)
								{
									// discard alpha channel
									offset = 0;
									for (int i = 0; i < unpackerLength; i += 4)
									{
										foldMap[offset++] = unpacker[i];
										if (i + 1 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 1];
										}

										if (i + 2 < unpackerLength)
										{
											foldMap[offset++] = unpacker[i + 2];
										}
									}

									writer.Position = 0;
									int write = waitForAllDont.SaveTreeNode(foldMap, 0, offset);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}
								else
								{
									writer.Position = 0;
									int write = waitForAllDont.SaveTreeNode(unpacker, 0, (int)unpackerLength);
									wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
								}

								read = lzw.Read(pixmap, 0, pixmap.Length);
							}
						}

						writer.Position = 0;
						waitForAllDont.ShowStore();
						waitForAllDont.DisconnectView();
						wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

						wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);
					}
					return;
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					{
						PdfCosDictionary t4t6parms = new PdfCosDictionary();
						t4t6parms[PdfNames.Columns] = new PdfCosNumber(ListFile);
						// The K mapping matches InsertBookmark: 1 for CCITT1D, 0 for Group3Fax, -1
						// for Group4Fax.
						t4t6parms[PdfNames.K] = new PdfCosNumber(this.wrapperSet == TiffCompression.CCITT1D ? 1 : (this.wrapperSet == TiffCompression.Group3Fax ? 0 : -1));
						if (this.queryID == ToolbarManager.reasonSet)
						{
							t4t6parms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
						}
						else
						{
							t4t6parms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
						}

						int rowsInStrip = 0;
						int strips = 1;
						if (dataPosition.ContainsKey(FormSite.activeVersion))
						{
							rowsInStrip = (int)dataPosition[FormSite.activeVersion].ProcessResource;
						}
						if (dataPosition.ContainsKey(FormSite.keywordsSet))
						{
							strips = (int)dataPosition[FormSite.keywordsSet].ProcessResource;
						}

						PdfBlockStream t4T6Stream = new PdfBlockStream();
						if (this.wrapperSet == TiffCompression.Group4Fax ||
							this.wrapperSet == TiffCompression.CCITT1D)
						{
							// Each block is read whole and converted on its own, and an
							// out-of-range block ends the loop. With a height of 100 and 40 rows
							// per block, the blocks are converted with heights 40, 40 and 20.
							List<byte[]> cells = new List<byte[]>();
							int remainingLines = ResolveConfig;
							int stripHeight = ResolveConfig;
							for (int index = 0; index < messageMap.Length; index++)
							{
								if (!IsWithinStream(reasonSet, messageMap[index], colorToken[index]))
								{
									break;
								}

								reasonSet.Seek(messageMap[index], SeekOrigin.Begin);
								byte[] rules = new byte[colorToken[index]];
								read = reasonSet.Read(rules, 0, rules.Length);
								cells.Clear();
								cells.Add(rules);
								if (rowsInStrip != 0)
								{
									stripHeight = Math.Min(remainingLines, rowsInStrip);
								}
								ToolboxOptions instance = new ToolboxOptions(this.wrapperSet, ListFile, stripHeight, rowsInStrip, cells, strips);
								PdfBlockStream targetOutlineStream = instance.InsertConnection();
								targetOutlineStream.WriteTo(t4T6Stream);
								remainingLines -= rowsInStrip;
							}
						}
						else
						{
							// The Group3Fax path gives OutlineConverter the rows-per-block value
							// through Rows and clears it afterwards, as InsertBookmark does.
							if (rowsInStrip != 0)
							{
								t4t6parms[PdfNames.Rows] = new PdfCosNumber(rowsInStrip);
							}
							OutlineConverter converter = new OutlineConverter(t4t6parms);
							for (int count = 0; count < nodeSet.Count; count++)
							{
								long index = reasonSet.Seek(messageMap[count], SeekOrigin.Begin);
								StubToken raw = new StubToken(reasonSet, colorToken[count]);
								PdfBlockStream targetOutlineStream = new PdfBlockStream();
								bool result = converter.ShowProject(raw, targetOutlineStream);
								targetOutlineStream.WriteTo(t4T6Stream);
								converter.InsertConnection();
							}
							t4t6parms[PdfNames.Rows] = null;
						}

						t4T6Stream.Position = 0;

						// The fax output is re-encoded once as a whole, passed through the
						// ReplaceMenuItem's ProcessDockingPane with the object number, and written
						// straight to the ClientEditor's ReplaceEmulator; FormatOutline is not
						// called here.
						CcittEncoder encoder = new CcittEncoder(ListFile, ResolveConfig, t4T6Stream, false);
						t4T6Stream = (PdfBlockStream)encoder.Encode();
						t4T6Stream = (PdfBlockStream)wrapperSet.ReplaceMenuItem.ProcessDockingPane(t4T6Stream, (int)queryID, 0);

						t4T6Stream.WriteTo(wrapperSet.ReplaceEmulator);
					}
					break;
				// JPEG compressions produce no data in this callback.
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
					break;
			}
		}

		/// <summary>
		/// Deferred callback for the soft mask. It mirrors AttachPage but keeps only the fourth
		/// byte of each pixel, and it writes nothing for fax or JPEG compression.
		/// </summary>
		private void CloneClient(Stream reasonSet, ClientEditor wrapperSet, long queryID)
		{
			// Offsets left by an earlier AttachPage call are reused; GeneratePackage runs only
			// when none exist.
			if (messageMap == null)
			{
				GeneratePackage();
			}

			if (messageMap == null)
			{
				return;
			}

			byte[] pixmap = new byte[1048576];
			byte[] map = new byte[1048576];
			int decodeCount = 0;
			byte[] containerBuffer = new byte[5242880];
			MemoryStream writer = new MemoryStream(containerBuffer);
			PaneLoader waitForAllDont = new PaneLoader(writer, NetworkQueue.reasonSet, OptionsAttribute.nodeSet);

			int read = 0;
			TiffCompression compression = this.wrapperSet;
			switch (compression)
			{
				case TiffCompression.Uncompressed:
					wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
					for (int countIter = 0; countIter < messageMap.Length; ++countIter)
					{
						reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
						StubToken unc = new StubToken(reasonSet, colorToken[countIter]);
						read = unc.Read(pixmap, 0, pixmap.Length);
						while (read > 0)
						{
							// select alpha channel
							decodeCount = 0;
							// One alpha byte is taken per four-byte pixel: an 8-byte chunk yields
							// the bytes at positions 3 and 7.
							for (int i = 0; i < read; i += 4)
							{
								map[decodeCount++] = pixmap[i + 3];
							}

							writer.Position = 0;
							waitForAllDont.SaveTreeNode(map, 0, decodeCount);
							wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

							read = unc.Read(pixmap, 0, pixmap.Length);
						}
					}

					writer.Position = 0;
					waitForAllDont.ShowStore();
					waitForAllDont.DisconnectView();
					wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

					wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);

					return;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					{
						byte[] unpacker = null;
						long unpackerLength = 0;
						PdfMemoryStream decoder = new PdfMemoryStream(8388608);
						PaneLoader reader = new PaneLoader(decoder, NetworkQueue.wrapperSet, OptionsAttribute.nodeSet);

						wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
						for (int countIter = 0; countIter < messageMap.Length; ++countIter)
						{
							long index = reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
							StubToken fln = new StubToken(reasonSet, colorToken[countIter]);
							read = fln.Read(pixmap, 0, pixmap.Length);
							while (read > 0)
							{
								decoder.Position = 0;
								int readCb = reader.SaveTreeNode(pixmap, 0, read);
								unpacker = decoder.Buffer;
								unpackerLength = decoder.Position;
								// select alpha channel
								decodeCount = 0;
								// The i + 3 check drops a trailing partial pixel, so 10 decoded
								// bytes give only 2 alpha bytes.
								for (int i = 0; i < unpackerLength; i += 4)
								{
									if (i + 3 < unpackerLength)
									{
										map[decodeCount++] = unpacker[i + 3];
									}
								}

								writer.Position = 0;
								waitForAllDont.SaveTreeNode(map, 0, decodeCount);
								wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

								read = fln.Read(pixmap, 0, pixmap.Length);
							}

							decoder.Position = 0;
							reader.ShowStore();
							reader.DisconnectView();
							unpacker = decoder.Buffer;
							unpackerLength = decoder.Position;
							if (unpackerLength > 0)
							{
								// select alpha channel
								decodeCount = 0;
								for (int i = 0; i < unpackerLength; i += 4)
								{
									if (i + 3 < unpackerLength)
									{
										map[decodeCount++] = unpacker[i + 3];
									}
								}

								writer.Position = 0;
								int write = waitForAllDont.SaveTreeNode(map, 0, decodeCount);
								wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);
							}
						}

						writer.Position = 0;
						waitForAllDont.ShowStore();
						waitForAllDont.DisconnectView();
						wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

						wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);
					}
					return;
				case TiffCompression.LZW:
					{
						MemoryStream reader2 = new MemoryStream(pixmap);
						PdfMemoryStream decoder = new PdfMemoryStream(8388608);
						LzwFilter lzwFilter = new LzwFilter((PdfCosDictionary)null, true);
						int[] lzwPrevVal = new int[4];
						int currentPixel = 0;
						int currentComponent = 0;
						// Without alpha, pixels are taken as 3 bytes wide regardless of the colour
						// kind; with alpha they are 4 bytes, and the alpha byte is the one
						// extracted below.
						int mod = 3;
						if (OrderOptions != null)
						{
							mod = 4;
						}

						int width = ListFile;
						wrapperSet.ReplaceMenuItem.GeneratePackage((int)queryID, 0);
						for (int countIter = 0; countIter < messageMap.Length; ++countIter)
						{
							lzwPrevVal[0] = lzwPrevVal[1] = lzwPrevVal[2] = lzwPrevVal[3] = 0;
							currentPixel = 0;
							currentComponent = 0;
							lzwFilter.ReplaceEmulator(null, true);
							lzwFilter.BeginDecode();
							reasonSet.Seek(messageMap[countIter], SeekOrigin.Begin);
							StubToken lzw = new StubToken(reasonSet, colorToken[countIter]);
							read = lzw.Read(pixmap, 0, pixmap.Length);
							while (read > 0)
							{
								reader2.Position = 0;
								decoder.Position = 0;
								lzwFilter.Decode(reader2, decoder);
								byte[] unpacker = decoder.Buffer;
								long unpackerLength = decoder.Position;
								// The same differencing undo as in AttachPage runs here, so that
								// the alpha bytes are reconstructed before they are selected.
								if (containerHeader == 2)
								{
									for (int i = 0; i < unpackerLength; ++i)
									{
										currentComponent = (i % (mod));
										unpacker[i] = (byte)((unpacker[i] + lzwPrevVal[currentComponent]) % (256));
										lzwPrevVal[currentComponent] = unpacker[i];
										currentPixel++;
										currentPixel = currentPixel % (width * mod);
										if (currentPixel == 0)
										{
											lzwPrevVal[0] = lzwPrevVal[1] = lzwPrevVal[2] = lzwPrevVal[3] = 0;
											currentPixel = 0;
											currentComponent = 0;
										}
									}
								}

								// select alpha channel
								decodeCount = 0;
								for (int i = 0; i < unpackerLength; i += 4)
								{
									if (i + 3 < unpackerLength)
									{
										map[decodeCount++] = unpacker[i + 3];
									}
								}

								writer.Position = 0;
								waitForAllDont.SaveTreeNode(map, 0, decodeCount);
								wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

								read = lzw.Read(pixmap, 0, pixmap.Length);
							}
						}

						writer.Position = 0;
						waitForAllDont.ShowStore();
						waitForAllDont.DisconnectView();
						wrapperSet.ReplaceMenuItem.AddVector(containerBuffer, 0, (int)writer.Position, wrapperSet.ReplaceEmulator);

						wrapperSet.ReplaceMenuItem.FormatOutline(wrapperSet.ReplaceEmulator);
					}
					return;
				// Fax and JPEG compressions have no alpha channel to extract, so the callback
				// returns without calling GeneratePackage or FormatOutline on the ClientEditor.
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
					return;
			}
		}
	}
}
