/*
 * Turns the tags and strip data of one TIFF image, read through an ActionHelper source, into a PDF
 * image stream with matching ColorSpace, Filter, DecodeParms and an optional SMask. Callers fill
 * the tag dictionary exposed as RegisterMemory. They then run the loaders (DetachOutline,
 * DisablePackage, FindSymbol, ReduceMenuItem), which cache sample values, palette and strip bytes
 * in fields. Last comes ResolveSelection, which reads those fields to build the stream. In
 * deferred mode no pixel data is copied here: the returned DeviceLoader streams carry
 * RebuildTeltanex and HideAddin, which re-read the strips and push converted colour and alpha
 * bytes to a SymbolInfo target.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Holds the state for one image: the loaders only append to filterMap and nextReason and
	/// nothing clears them, so a reused instance would mix strips from different images.
	/// </summary>
	internal class OutlineConverter
	{
		/// <summary>
		/// Deferred flag: when true, UncheckMethod builds DeviceLoader streams wired to the event
		/// handlers instead of filling InternalStream, and every "if (!this.logPosition)" data step
		/// is skipped.
		/// </summary>
		private bool logPosition;
		/// <summary>
		/// Compression set by ResolveSelection, or Uncompressed when that tag is absent. The event
		/// handlers switch on this field, so ResolveSelection must run before either handler fires.
		/// </summary>
		private TiffCompression managerInitialized;

		/// <summary>
		/// Value from the nextPath tag, set by ResolveSelection. It chooses the ColorSpace, the
		/// CCITT BlackIs1 flag, the ToggleToolbar channel layout and the LZW predictor width in
		/// RebuildTeltanex.
		/// </summary>
		private WindowAttribute pathHeader = WindowAttribute.logPosition;
		/// <summary>
		/// Value from the rootManager tag, 1 when absent; only the value 2 matters, where it turns
		/// on undoing horizontal differencing after LZW decoding.
		/// </summary>
		private int firstWindow;

		/// <summary>
		/// Source reader: its PublishComponent is the stream that all tag offsets point into, and
		/// ShowCondition or CopyAddin read the next array element from it.
		/// </summary>
		private ActionHelper lockMap;

		/// <summary>
		/// Tag entries keyed by DirectoryManager. PublishComponent serves as the inline value when
		/// SelectControl (the count) is 1, and as a stream offset otherwise. ProcessAssistant picks
		/// which reader method decodes each element.
		/// </summary>
		private Dictionary<DirectoryManager, XmlFileAttribute> generatorDisposed;

		/// <summary>
		/// Strip offsets and byte counts for the pathHandle/handlerPosition pair, built by
		/// ViewXmlFile and paired by index. nextPath is null whenever the tables failed a check,
		/// and every reader tests it before touching addressInstance.
		/// </summary>
		private uint[] nextPath;
		private uint[] addressInstance;

		/// <summary>
		/// Strip bytes read by ViewAspect; UncheckMethod concatenates them, and the Group3 branch
		/// of RebuildTeltanex takes its strip count from here.
		/// </summary>
		private List<byte[]> filterMap;
		/// <summary>
		/// Strip bytes read by PrintDrive from the containerID/wrapperInitialized pair; only
		/// exposed through ClearDisk, never read inside this class.
		/// </summary>
		private List<byte[]> nextReason;
		/// <summary>
		/// Palette built by FindSymbol as three bytes per entry; when null, a palette image falls
		/// back to DeviceGray.
		/// </summary>
		private byte[] nextHandler;
		/// <summary>
		/// Values from the lockMap tag. Element 0 becomes BitsPerComponent for the image and the
		/// mask. The array length serves as the sample count for the LZW Colors entry and for the
		/// CMYK test in ToggleToolbar.
		/// </summary>
		private uint[] keywordsList;
		/// <summary>
		/// Values from the url tag; when non-null each pixel carries extra bytes that are split off
		/// into an SMask instead of staying in the colour data.
		/// </summary>
		private uint[] currentNames;

		/// <summary>
		/// The ActionHelper argument becomes lockMap and the bool becomes the deferred flag,
		/// whatever the parameter names say.
		/// </summary>
		internal OutlineConverter(ActionHelper logPosition, bool managerInitialized)
		{
			lockMap = logPosition;
			this.logPosition = managerInitialized;
			generatorDisposed = new Dictionary<DirectoryManager, XmlFileAttribute>();
			filterMap = new List<byte[]>();
			nextReason = new List<byte[]>();
		}

		/// <summary>
		/// The tag dictionary itself; this class only looks entries up, so every tag must be added
		/// before any loader or ResolveSelection runs.
		/// </summary>
		internal Dictionary<DirectoryManager, XmlFileAttribute> RegisterMemory
		{
			get { return generatorDisposed; }
		}

		internal List<byte[]> ListCondition
		{
			get { return filterMap; }
		}

		internal List<byte[]> ClearDisk
		{
			get { return nextReason; }
		}

		/// <summary>
		/// Callers may also supply or clear the palette here; ResolveSelection reads whatever is
		/// present when it runs.
		/// </summary>
		internal byte[] UpdateWindow
		{
			get { return nextHandler; }
			set { nextHandler = value; }
		}

		internal uint[] UncheckGroup
		{
			get { return keywordsList; }
			set { keywordsList = value; }
		}

		internal uint[] CleanContext
		{
			get { return currentNames; }
			set { currentNames = value; }
		}

		/// <summary>
		/// Image width from the pathHeader tag, or -1 when absent; a -1 flows unchanged into Width,
		/// Columns, the row strides and the CCITT encoders.
		/// </summary>
		internal int OrderContext
		{
			get
			{
				int width = -1;

				// ContainsKey guards the indexer, which would throw on a missing tag.
				if (generatorDisposed.ContainsKey(DirectoryManager.pathHeader))
				{
					width = (int) generatorDisposed[DirectoryManager.pathHeader].PublishComponent;
				}

				return width;
			}
		}

		/// <summary>
		/// Image height from the firstWindow tag, or -1 when absent, used for Height and the CCITT
		/// encoders.
		/// </summary>
		internal int CleanBuilder
		{
			get
			{
				int height = -1;

				if (generatorDisposed.ContainsKey(DirectoryManager.firstWindow))
				{
					height = (int) generatorDisposed[DirectoryManager.firstWindow].PublishComponent;
				}

				return height;
			}
		}


		/// <summary>
		/// Read from the nameMap tag's BatchBuildPage. The value is cast through int, so any
		/// fractional part is dropped before it is widened back to double; 0 when absent.
		/// </summary>
		internal double BuildResource
		{
			get
			{
				double xResolution = 0;

				if (generatorDisposed.ContainsKey(DirectoryManager.nameMap))
				{
					xResolution = (int) generatorDisposed[DirectoryManager.nameMap].BatchBuildPage;
				}

				return xResolution;
			}
		}

		/// <summary>
		/// Same as BuildResource but from the currentNode tag; again the int cast drops any
		/// fraction.
		/// </summary>
		internal double FindPage
		{
			get
			{
				double yResolution = 0;

				if (generatorDisposed.ContainsKey(DirectoryManager.currentNode))
				{
					yResolution = (int) generatorDisposed[DirectoryManager.currentNode].BatchBuildPage;
				}

				return yResolution;
			}
		}

		/// <summary>
		/// Value of the nextKeywords tag, -1 when absent; no method in this class reads it.
		/// </summary>
		internal int UncheckEditor
		{
			get
			{
				int photometricInterpretation = -1;

				if (generatorDisposed.ContainsKey(DirectoryManager.nextKeywords))
				{
					photometricInterpretation = (int) generatorDisposed[DirectoryManager.nextKeywords].PublishComponent;
				}

				return photometricInterpretation;
			}
		}

		/// <summary>
		/// Value of the syncObjectHandle tag, -1 when absent; no method in this class reads it.
		/// </summary>
		internal int ReduceNode
		{
			get
			{
				int planarConfiguration = -1;

				if (generatorDisposed.ContainsKey(DirectoryManager.syncObjectHandle))
				{
					planarConfiguration = (int) generatorDisposed[DirectoryManager.syncObjectHandle].PublishComponent;
				}

				return planarConfiguration;
			}
		}

		/// <summary>
		/// Loads strip data from whichever offset/count pair is complete. If containerID and
		/// wrapperInitialized are both present, PrintDrive fills nextReason and the other pair is
		/// ignored. Otherwise pathHandle with handlerPosition lets ViewAspect fill filterMap. Run
		/// DetachOutline first, because ViewAspect checks keywordsList for byte swapping.
		/// </summary>
		internal void ReduceMenuItem()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.containerID))
			{
				if (generatorDisposed.ContainsKey(DirectoryManager.wrapperInitialized))
				{
					PrintDrive();
					return;
				}
			}

			if (generatorDisposed.ContainsKey(DirectoryManager.pathHandle))
			{
				if (generatorDisposed.ContainsKey(DirectoryManager.handlerPosition))
				{
					ViewAspect();
				}
			}
		}

		/// <summary>
		/// Reads every strip named by the containerID offsets and wrapperInitialized counts into
		/// nextReason. It returns quietly at the first failed check and keeps any strips already
		/// added.
		/// </summary>
		internal void PrintDrive()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.containerID))
			{
				if (generatorDisposed.ContainsKey(DirectoryManager.wrapperInitialized))
				{
					XmlFileAttribute stripOffsetsMetaData = generatorDisposed[DirectoryManager.containerID];

					// Bounds the allocation below: the count may not exceed the whole stream
					// length, so a 1000-byte stream rejects a count of 5000.
					if (!FitsInStream(lockMap.PublishComponent, 0, stripOffsetsMetaData.SelectControl))
					{
						return;
					}

					uint[] stripOffsets = new uint[stripOffsetsMetaData.SelectControl];
					int i;

					// A count of 1 means PublishComponent holds the single value itself; larger
					// counts mean it is the offset of an array read element by element.
					if (stripOffsets.Length == 1)
					{
						stripOffsets[0] = stripOffsetsMetaData.PublishComponent;
					}
					else
					{
						lockMap.PublishComponent.Seek((long) stripOffsetsMetaData.PublishComponent, SeekOrigin.Begin);

						for (i = 0; i < stripOffsets.Length; i++)
						{
							// ProcessAssistant equal to DomainType.pathHeader selects
							// ShowCondition, any other type CopyAddin; both advance the source
							// stream.
							if (stripOffsetsMetaData.ProcessAssistant == DomainType.pathHeader)
							{
								stripOffsets[i] = lockMap.ShowCondition();
							}
							else
							{
								stripOffsets[i] = lockMap.CopyAddin();
							}
						}
					}

					XmlFileAttribute stripByteCountsMetaData = generatorDisposed[DirectoryManager.wrapperInitialized];

					if (!FitsInStream(lockMap.PublishComponent, 0, stripByteCountsMetaData.SelectControl))
					{
						return;
					}

					uint[] stripByteCounts = new uint[stripByteCountsMetaData.SelectControl];

					if (stripByteCounts.Length == 1)
					{
						stripByteCounts[0] = stripByteCountsMetaData.PublishComponent;
					}
					else
					{
						lockMap.PublishComponent.Seek((long) stripByteCountsMetaData.PublishComponent, SeekOrigin.Begin);

						for (i = 0; i < stripByteCounts.Length; i++)
						{
							if (stripByteCountsMetaData.ProcessAssistant == DomainType.pathHeader)
							{
								stripByteCounts[i] = lockMap.ShowCondition();
							}
							else
							{
								stripByteCounts[i] = lockMap.CopyAddin();
							}
						}
					}

					// Offsets and counts are matched by index, so unequal lengths abort before any
					// strip is read.
					if (stripByteCounts.Length != stripOffsets.Length)
					{
						return;
					}

					for (i = 0; i < stripOffsets.Length; i++)
					{
						// Each strip must lie fully inside the stream and be read in full; e.g.
						// offset 900 with count 200 in a 1000-byte stream fails and stops the
						// loop.
						if (!FitsInStream(lockMap.PublishComponent, stripOffsets[i], stripByteCounts[i]))
						{
							return;
						}

						byte[] stripData = new byte[stripByteCounts[i]];
						lockMap.PublishComponent.Seek((long) stripOffsets[i], SeekOrigin.Begin);

						if (lockMap.PublishComponent.Read(stripData, 0, stripData.Length) != stripData.Length)
						{
							return;
						}

						nextReason.Add(stripData);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds nextPath and addressInstance from the pathHandle and handlerPosition tags,
		/// using the same inline-or-offset rule as PrintDrive. Any failed check, including a length
		/// mismatch, leaves nextPath null, which callers treat as no strips. addressInstance may
		/// still hold an array from before the failure. It moves the source stream position, so
		/// callers seek again before reading data.
		/// </summary>
		private void ViewXmlFile()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.pathHandle))
			{
				if (generatorDisposed.ContainsKey(DirectoryManager.handlerPosition))
				{
					XmlFileAttribute stripOffsetsMetaData = generatorDisposed[DirectoryManager.pathHandle];

					if (!FitsInStream(lockMap.PublishComponent, 0, stripOffsetsMetaData.SelectControl))
					{
						nextPath = null;
						return;
					}

					nextPath = new uint[stripOffsetsMetaData.SelectControl];
					int i;

					if (nextPath.Length == 1)
					{
						nextPath[0] = stripOffsetsMetaData.PublishComponent;
					}
					else
					{
						lockMap.PublishComponent.Seek((long) stripOffsetsMetaData.PublishComponent, SeekOrigin.Begin);

						for (i = 0; i < nextPath.Length; i++)
						{
							if (stripOffsetsMetaData.ProcessAssistant == DomainType.pathHeader)
							{
								nextPath[i] = lockMap.ShowCondition();
							}
							else
							{
								nextPath[i] = lockMap.CopyAddin();
							}
						}
					}

					XmlFileAttribute stripByteCountsMetaData = generatorDisposed[DirectoryManager.handlerPosition];

					if (!FitsInStream(lockMap.PublishComponent, 0, stripByteCountsMetaData.SelectControl))
					{
						nextPath = null;
						return;
					}

					addressInstance = new uint[stripByteCountsMetaData.SelectControl];

					if (addressInstance.Length == 1)
					{
						addressInstance[0] = stripByteCountsMetaData.PublishComponent;
					}
					else
					{
						lockMap.PublishComponent.Seek((long) stripByteCountsMetaData.PublishComponent, SeekOrigin.Begin);

						for (i = 0; i < addressInstance.Length; i++)
						{
							if (stripByteCountsMetaData.ProcessAssistant == DomainType.pathHeader)
							{
								addressInstance[i] = lockMap.ShowCondition();
							}
							else
							{
								addressInstance[i] = lockMap.CopyAddin();
							}
						}
					}

					// On a mismatch only nextPath is cleared; callers rely on that null and never
					// check addressInstance.
					if (addressInstance.Length != nextPath.Length)
					{
						nextPath = null;
					}
				}
			}
		}

		/// <summary>
		/// Reads each strip listed by ViewXmlFile into filterMap, stopping at the first strip that
		/// is out of range or short-read. Earlier strips stay in the list.
		/// </summary>
		private void ViewAspect()
		{
			ViewXmlFile();

			if (nextPath != null)
			{
				for (int i = 0; i < nextPath.Length; i++)
				{
					if (!FitsInStream(lockMap.PublishComponent, nextPath[i], addressInstance[i]))
					{
						return;
					}

					byte[] stripData = new byte[addressInstance[i]];
					lockMap.PublishComponent.Seek((long) nextPath[i], SeekOrigin.Begin);

					if (lockMap.PublishComponent.Read(stripData, 0, stripData.Length) != stripData.Length)
					{
						return;
					}

					// For 16-bit samples read through a ToolbarSerializer, each byte pair is
					// swapped in place. For example 0x12 0x34 becomes 0x34 0x12; with an odd
					// length the last byte is left as is, because the loop runs Length/2 times.
					if (keywordsList != null && keywordsList[0] == 16 && lockMap is ToolbarSerializer)
					{
						int index = stripData.Length/2;

						for (int j = 0; j < index; j++)
						{
							byte t = stripData[j*2];
							stripData[j*2] = stripData[j*2 + 1];
							stripData[j*2 + 1] = t;
						}
					}

					filterMap.Add(stripData);
				}
			}
		}

		/// <summary>
		/// Builds nextHandler from the nextColor tag, three bytes per palette entry.
		/// </summary>
		internal void FindSymbol()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.nextColor))
			{
				XmlFileAttribute colorMapMetaData = generatorDisposed[DirectoryManager.nextColor];

				if (!FitsInStream(lockMap.PublishComponent, 0, colorMapMetaData.SelectControl))
				{
					return;
				}

				// The array gets one byte per stored value. num is the entry count per plane, e.g.
				// a count of 768 gives 256 entries and a 768-byte array.
				nextHandler = new byte[colorMapMetaData.SelectControl];
				var num = colorMapMetaData.SelectControl/3;
				lockMap.PublishComponent.Seek((long) colorMapMetaData.PublishComponent, SeekOrigin.Begin);
				// The tag data is three consecutive planes of num big-endian 16-bit values. Each
				// loop fills one slot of every triple, so the planes end up interleaved as entry 0
				// slot 0, 1, 2, then entry 1, and so on.
				byte[] two = new byte[2];

				for (int i = 0; i < num; i++)
				{
					int byteCounts = lockMap.PublishComponent.Read(two, 0, two.Length);
					int value = 256*two[0] + two[1];
					// Values above 255 are scaled to 0..255 with rounding, e.g. 65535 gives 255
					// and 32768 gives 255*32768/65535 + 0.5 = 128.0, hence 128. Values up to 255
					// are kept unchanged, so 200 stays 200.
					nextHandler[3*i] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
				}

				for (int i = 0; i < num; i++)
				{
					int byteCounts = lockMap.PublishComponent.Read(two, 0, two.Length);
					int value = 256*two[0] + two[1];
					nextHandler[3*i + 1] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
				}

				for (int i = 0; i < num; i++)
				{
					int byteCounts = lockMap.PublishComponent.Read(two, 0, two.Length);
					int value = 256*two[0] + two[1];
					nextHandler[3*i + 2] = value > 255 ? (byte) ((255*value/65535d) + 0.5) : (byte) value;
				}
			}
		}

		/// <summary>
		/// Reads the per-sample values of the lockMap tag into keywordsList. A zero count or a
		/// count larger than the stream leaves the field as it was, which is null unless a caller
		/// set it.
		/// </summary>
		internal void DetachOutline()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.lockMap))
			{
				var bitsPerSampleMetaData = generatorDisposed[DirectoryManager.lockMap];

				if (bitsPerSampleMetaData.SelectControl == 0 ||
					!FitsInStream(lockMap.PublishComponent, 0, bitsPerSampleMetaData.SelectControl))
				{
					return;
				}

				if (bitsPerSampleMetaData.SelectControl == 1)
				{
					keywordsList = new uint[1];
					keywordsList[0] = bitsPerSampleMetaData.PublishComponent;
				}
				else
				{
					lockMap.PublishComponent.Seek((long) bitsPerSampleMetaData.PublishComponent, SeekOrigin.Begin);

					keywordsList = new uint[bitsPerSampleMetaData.SelectControl];

					for (var i = 0; i < bitsPerSampleMetaData.SelectControl; i++)
					{
						// Here DomainType.managerInitialized selects CopyAddin and every other
						// type ShowCondition, a different test from the strip readers.
						if (bitsPerSampleMetaData.ProcessAssistant == DomainType.managerInitialized)
						{
							keywordsList[i] = lockMap.CopyAddin();
						}
						else
						{
							keywordsList[i] = lockMap.ShowCondition();
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the url tag into currentNames with the same rules as DetachOutline; a non-null
		/// result makes the converters split off extra pixel bytes into a mask.
		/// </summary>
		internal void DisablePackage()
		{
			if (generatorDisposed.ContainsKey(DirectoryManager.url))
			{
				var extraSampleMetaData = generatorDisposed[DirectoryManager.url];

				if (extraSampleMetaData.SelectControl == 0 ||
					!FitsInStream(lockMap.PublishComponent, 0, extraSampleMetaData.SelectControl))
				{
					return;
				}

				if (extraSampleMetaData.SelectControl == 1)
				{
					currentNames = new uint[1];
					currentNames[0] = extraSampleMetaData.PublishComponent;
				}
				else
				{
					lockMap.PublishComponent.Seek((long) extraSampleMetaData.PublishComponent, SeekOrigin.Begin);

					currentNames = new uint[extraSampleMetaData.SelectControl];

					for (var i = 0; i < extraSampleMetaData.SelectControl; i++)
					{
						if (extraSampleMetaData.ProcessAssistant == DomainType.managerInitialized)
						{
							currentNames[i] = lockMap.CopyAddin();
						}
						else
						{
							currentNames[i] = lockMap.ShowCondition();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the final image stream. It records the photometric value, the compression
		/// (default Uncompressed) and the rootManager value (default 1) in fields for the event
		/// handlers. It then delegates filters and data to UncheckMethod and sets ColorSpace
		/// afterwards. Call it after the loaders, since it reads keywordsList, currentNames,
		/// nextHandler and filterMap.
		/// </summary>
		internal PdfCosStream ResolveSelection(bool logPosition)
		{
			XmlFileAttribute photometricInterpretationMetaData = null;

			pathHeader = WindowAttribute.logPosition;

			// The nextPath tag is required; without it no colour space can be chosen, so decoding
			// stops with a TiffDecodeException.
			if (!generatorDisposed.ContainsKey(DirectoryManager.nextPath))
			{
				throw new TiffDecodeException(FunctionContext.SearchEditor(27654));
			}

			photometricInterpretationMetaData = generatorDisposed[DirectoryManager.nextPath];
			pathHeader = (WindowAttribute) photometricInterpretationMetaData.PublishComponent;

			managerInitialized = TiffCompression.Uncompressed;
			XmlFileAttribute compressionMetaData;

			if (generatorDisposed.ContainsKey(DirectoryManager.generatorDisposed))
			{
				compressionMetaData = generatorDisposed[DirectoryManager.generatorDisposed];
				managerInitialized = (TiffCompression) compressionMetaData.PublishComponent;
			}

			firstWindow = 1;
			XmlFileAttribute samplesPerPixelMetaData;

			if (generatorDisposed.ContainsKey(DirectoryManager.rootManager))
			{
				samplesPerPixelMetaData = generatorDisposed[DirectoryManager.rootManager];
				firstWindow = (int) samplesPerPixelMetaData.PublishComponent;
			}

			// The bool parameter is only forwarded; UncheckMethod passes it to the DeviceLoader
			// constructor, and only when there are no extra samples.
			var stream = UncheckMethod(managerInitialized, firstWindow, pathHeader, logPosition);

			// pathHeader values logPosition and managerInitialized map to DeviceGray, pathHeader
			// to DeviceRGB, firstWindow to an indexed palette and generatorDisposed to DeviceCMYK;
			// any other value leaves ColorSpace unset.
			switch (pathHeader)
			{
				case WindowAttribute.logPosition:
				case WindowAttribute.managerInitialized:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					break;
				case WindowAttribute.pathHeader:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
					break;
				case WindowAttribute.firstWindow:
					// The palette becomes [/Indexed /DeviceRGB hival table] with hival = entries -
					// 1, e.g. 768 bytes gives 255. The table bytes go through Filter.SelectControl
					// into their own stream tagged FlateDecode.
					if (nextHandler != null)
					{
						PdfCosStream indexStream = new PdfCosStream();
						indexStream[PdfNames.Filter] = PdfNames.FlateDecode;
						indexStream.InternalStream = Filter.SelectControl(new MemoryStream(nextHandler));
						PdfCosArray array = new PdfCosArray();
						array.Add(PdfNames.Indexed);
						array.Add(PdfNames.DeviceRGB);
						array.Add(new PdfCosNumber(nextHandler.Length/3 - 1));
						array.Add(indexStream);
						stream[PdfNames.ColorSpace] = array;
					}
					else
					{
						stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
					break;
				case WindowAttribute.generatorDisposed:
					stream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
					break;
			}

			return stream;
		}

		/// <summary>
		/// Creates the image stream and fills Subtype, Width, Height, BitsPerComponent, Filter and
		/// DecodeParms for the given compression. Outside deferred mode it also decodes filterMap,
		/// splits off extra samples and re-encodes the pixels. At the end it attaches an SMask when
		/// transparency was found or may be found.
		/// </summary>
		private PdfCosStream UncheckMethod(TiffCompression logPosition, int managerInitialized,
			WindowAttribute pathHeader, bool firstWindow)
		{
			PdfCosStream stream = null;

			if (!this.logPosition)
			{
				stream = new PdfCosStream();
			}
			else
			{
				// In deferred mode the DeviceLoader reads from the source stream itself, and its
				// filterMap event is handed to RebuildTeltanex, which produces the colour data.
				stream = new DeviceLoader(lockMap.PublishComponent, currentNames == null ? firstWindow : false);
				((DeviceLoader) stream).filterMap += RebuildTeltanex;
			}

			stream[PdfNames.Subtype] = PdfNames.Image;
			stream[PdfNames.Width] = new PdfCosNumber(OrderContext);
			stream[PdfNames.Height] = new PdfCosNumber(CleanBuilder);

			// Without per-sample values only the fax compressions can go on, since their output is
			// always 1 bit per component; anything else throws.
			if (keywordsList != null)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(keywordsList[0]);
			}
			else if (logPosition == TiffCompression.Group3Fax || logPosition == TiffCompression.Group4Fax ||
				logPosition == TiffCompression.CCITT1D)
			{
				stream[PdfNames.BitsPerComponent] = new PdfCosNumber(1);
			}
			else
			{
				throw new TiffDecodeException(FunctionContext.SearchEditor(27733));
			}

			var isTransparent = false;
			bool isTransparentTemp = false;

			PdfBlockStream transSampleBitmap = null;

			// A mask buffer exists only when extra samples are present; ToggleToolbar writes the
			// split-off bytes into it.
			if (currentNames != null)
			{
				transSampleBitmap = new PdfBlockStream();
			}

			PdfBlockStream imageBitmap = new PdfBlockStream();

			switch (logPosition)
			{
				// Uncompressed strips are joined, with extra samples removed when present, and
				// then either CCITT- or Flate-encoded.
				case TiffCompression.Uncompressed:
					stream[PdfNames.Filter] = PdfNames.FlateDecode;

					if (!this.logPosition)
					{
						if (currentNames != null)
						{
							for (int i = 0; i < filterMap.Count; i++)
							{
								var imageBitmap4Chanel = ToggleToolbar(new MemoryStream(filterMap[i]),
									pathHeader, transSampleBitmap, out isTransparentTemp);
								imageBitmap4Chanel.WriteTo(imageBitmap);
								isTransparent |= isTransparentTemp;
							}
						}
						else
						{
							for (int i = 0; i < filterMap.Count; i++)
							{
								imageBitmap.Write(filterMap[i], 0, filterMap[i].Length);
							}
						}

						// If every extra byte was 255 the mask is emptied, so the SMask test at
						// the end skips it.
						if (!isTransparent && transSampleBitmap != null)
						{
							transSampleBitmap.SetLength(0);
						}

						imageBitmap.Position = 0;

						// One-bit images are re-encoded as CCITT with K = -1 and BlackIs1 false.
						// The encoder's last argument is true only for the logPosition photometric
						// value.
						if (keywordsList[0] == 1) //1bpp
						{
							CcittEncoder encoder = new CcittEncoder(OrderContext, CleanBuilder, imageBitmap,
								pathHeader == WindowAttribute.logPosition);
							stream.InternalStream = encoder.Encode();

							PdfCosDictionary decodeParms = new PdfCosDictionary();
							decodeParms[PdfNames.Columns] = new PdfCosNumber(OrderContext);
							decodeParms[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							stream[PdfNames.DecodeParms] = decodeParms;
						}
						else
						{
							stream.InternalStream = Filter.SelectControl(imageBitmap);
						}
					}

					break;

				// Each deflate strip is inflated with Filter.BatchBuildPage, stripped of extra
				// samples if needed, appended, then compressed again as a whole; FlateDecode is
				// set even in deferred mode.
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					if (!this.logPosition)
					{
						for (int i = 0; i < filterMap.Count; i++)
						{
							PdfBlockStream imageBitmapCompress =
								Filter.BatchBuildPage((Stream) new MemoryStream(filterMap[i]));

							if (currentNames != null)
							{
								imageBitmapCompress = ToggleToolbar(imageBitmapCompress, pathHeader, transSampleBitmap,
									out isTransparentTemp);
							}

							isTransparent |= isTransparentTemp;

							imageBitmapCompress.WriteTo(imageBitmap);
						}

						if (!isTransparent && transSampleBitmap != null)
						{
							transSampleBitmap.SetLength(0);
						}

						imageBitmap.Position = 0;
						stream.InternalStream = Filter.SelectControl(imageBitmap);
					}

					stream[PdfNames.Filter] = PdfNames.FlateDecode;
					break;

				// JPEG variants set no Filter and no data here.
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:

					break;

				case TiffCompression.LZW:
					stream[PdfNames.Filter] = PdfNames.FlateDecode;

					if (!this.logPosition)
					{
						// These parameters describe the differencing to undo: Colors is the sample
						// count, Columns the width and Predictor 2 is horizontal differencing.
						PdfCosDictionary decodeParms = new PdfCosDictionary();
						decodeParms[PdfNames.Colors] = new PdfCosNumber(keywordsList.Length);
						decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(keywordsList[0]);
						decodeParms[PdfNames.Columns] = stream[PdfNames.Width];
						decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);

						LzwFilter filter = new LzwFilter(null);

						for (int i = 0; i < filterMap.Count; i++)
						{
							PdfBlockStream decompressed;
							// Resetting the filter before each strip is needed because every strip
							// is a separate LZW code stream.
							filter.SelectControl(null, false);
							decompressed = filter.DeployOutline(new MemoryStream(filterMap[i]));

							// Differencing is undone only when the rootManager value is exactly 2,
							// writing into a fresh buffer.
							if (managerInitialized == 2)
							{
								PdfBlockStream predicted = new PdfBlockStream();
								Filter.PrintDisk(decompressed, decodeParms, predicted, true);
								decompressed = predicted;
							}

							if (currentNames != null)
							{
								decompressed = ToggleToolbar(decompressed, pathHeader, transSampleBitmap,
									out isTransparentTemp);
							}

							isTransparent |= isTransparentTemp;

							decompressed.WriteTo(imageBitmap);
						}

						if (!isTransparent && transSampleBitmap != null)
						{
							transSampleBitmap.SetLength(0);
						}

						imageBitmap.Position = 0;

						if (keywordsList[0] == 1) //1bpp
						{
							CcittEncoder encoder = new CcittEncoder(OrderContext, CleanBuilder, imageBitmap,
								pathHeader == WindowAttribute.logPosition);
							stream.InternalStream = encoder.Encode();

							PdfCosDictionary decodeParms1 = new PdfCosDictionary();
							decodeParms1[PdfNames.Columns] = new PdfCosNumber(OrderContext);
							decodeParms1[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms1[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							stream[PdfNames.DecodeParms] = decodeParms1;
						}
						else
						{
							stream.InternalStream = Filter.SelectControl(imageBitmap);
						}
					}

					break;

				// Fax strips are decoded to a bitmap and re-encoded as one CCITT stream.
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					PdfCosDictionary decodeParms2 = new PdfCosDictionary();
					decodeParms2[PdfNames.Columns] = new PdfCosNumber(OrderContext);
					int K;

					// K here selects how OutlineSet decodes Group3 input; the value written to the
					// final DecodeParms is replaced by -1 below.
					switch (logPosition)
					{
						case TiffCompression.Group3Fax:
							K = 0;
							break;
						case TiffCompression.CCITT1D:
							K = 1;
							break;
						default:
							K = -1; // Group4Fax, default
							break;
					}

					decodeParms2[PdfNames.K] = new PdfCosNumber(K);
					if (pathHeader == WindowAttribute.logPosition)
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					else
						decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);

					if (!this.logPosition)
					{
						// Group4 and CCITT1D are converted by DriveSerializer using the
						// messageEnabled value (0 when absent) and the nextHandler value (1 when
						// absent).
						if (logPosition == TiffCompression.Group4Fax || logPosition == TiffCompression.CCITT1D)
						{
							int rowsPerStrip = 0;
							int rowsRemaining = 1;

							if (generatorDisposed.ContainsKey(DirectoryManager.messageEnabled))
							{
								rowsPerStrip = (int) generatorDisposed[DirectoryManager.messageEnabled].PublishComponent;
							}

							if (generatorDisposed.ContainsKey(DirectoryManager.nextHandler))
							{
								rowsRemaining = (int) generatorDisposed[DirectoryManager.nextHandler].PublishComponent;
							}

							DriveSerializer ccittConverter;
							ccittConverter = new DriveSerializer(logPosition, OrderContext, CleanBuilder,
								rowsPerStrip, filterMap, rowsRemaining);
							imageBitmap = ccittConverter.ExitFunction();
						}
						else
						{
							// For the other fax types OutlineSet needs Rows while decoding. The
							// entry is removed again afterwards so it does not reach the output
							// dictionary.
							if (generatorDisposed.ContainsKey(DirectoryManager.messageEnabled))
							{
								decodeParms2[PdfNames.Rows] =
									new PdfCosNumber(generatorDisposed[DirectoryManager.messageEnabled].PublishComponent);
							}
							OutlineSet ccittDecoder = new OutlineSet(decodeParms2);

							for (int i = 0; i < filterMap.Count; i++)
							{
								PdfBlockStream temp = new PdfBlockStream();
								ccittDecoder.EnableTextFile(new PdfMemoryStream(filterMap[i]), temp);
								temp.WriteTo(imageBitmap);
								ccittDecoder.ExitFunction();
							}

							decodeParms2[PdfNames.Rows] = null;
						}

						imageBitmap.Position = 0;
						// The joined bitmap is encoded again by CcittEncoder, which is why K
						// becomes -1 whatever the input compression was.
						CcittEncoder encoder = new CcittEncoder(OrderContext, CleanBuilder, imageBitmap, false);
						stream.InternalStream = encoder.Encode();
					}

					stream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					decodeParms2[PdfNames.K] = new PdfCosNumber(-1);
					stream[PdfNames.DecodeParms] = decodeParms2;

					break;
			}

			// A mask is added when the split-off bytes are not all 255. In deferred mode it is
			// added whenever extra samples exist, because no data has been examined yet.
			if ((transSampleBitmap != null && transSampleBitmap.Length > 0) ||
				(this.logPosition && currentNames != null))
			{
				PdfCosStream maskStreamDict = null;
				if (this.logPosition)
				{
					// In deferred mode the mask DeviceLoader's filterMap event is handed to
					// HideAddin, which extracts the alpha bytes.
					maskStreamDict = new DeviceLoader(lockMap.PublishComponent, firstWindow);
					((DeviceLoader) maskStreamDict).filterMap += HideAddin;
				}
				else
				{
					maskStreamDict = new PdfCosStream();
				}

				maskStreamDict[PdfNames.Width] = new PdfCosNumber(OrderContext);
				maskStreamDict[PdfNames.Height] = new PdfCosNumber(CleanBuilder);
				// The mask reuses element 0 of keywordsList, so it assumes the extra samples have
				// the same bit depth as the colour samples.
				maskStreamDict[PdfNames.BitsPerComponent] = new PdfCosNumber(keywordsList[0]);
				maskStreamDict[PdfNames.Subtype] = PdfNames.Image;
				maskStreamDict[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				maskStreamDict[PdfNames.Filter] = PdfNames.FlateDecode;

				if (!this.logPosition)
				{
					maskStreamDict.InternalStream = Filter.SelectControl(transSampleBitmap);
				}

				stream[PdfNames.SMask] = maskStreamDict;
			}

			return stream;
		}

		/// <summary>
		/// Splits interleaved pixels into colour bytes (returned) and one extra byte per pixel
		/// (written to the mask stream if given). It sets the out flag when any extra byte is not
		/// 255. For example, with width 2 and RGB, the row R1 G1 B1 A1 R2 G2 B2 A2 yields R1 G1 B1
		/// R2 G2 B2 and mask bytes A1 A2.
		/// </summary>
		private PdfBlockStream ToggleToolbar(Stream logPosition, WindowAttribute managerInitialized,
			Stream pathHeader, out bool firstWindow)
		{
			PdfBlockStream output = new PdfBlockStream();

			int inputStride = 0;
			int outputStride = 0;
			int gainInputChannels = 2; // Gx
			int gainOutputChannels = 1; // G

			int inputTransChannel = 1; // Gx
			int outputTrnsChannel = 1; // 1
			int width = OrderContext;
			firstWindow = false;
			int i;

			// For the pathHeader layout with four or more samples, bytes per pixel come from the
			// summed bit counts; e.g. 8,8,8,8 gives 32/8 = 4 in, and the first three give 24/8 = 3
			// out. Otherwise RGB with one extra byte is assumed.
			if (managerInitialized == WindowAttribute.pathHeader)
			{
				if (keywordsList.Length >= 4) // CMYK
				{
					gainInputChannels = 0;

					for (i = 0; i < keywordsList.Length; i++)
					{
						gainInputChannels += (int) keywordsList[i];
					}

					gainInputChannels /= 8;

					gainOutputChannels = (int) (keywordsList[0] + keywordsList[1] + keywordsList[2])/8;
					outputTrnsChannel = 1;
				}
				else // RGB
				{
					gainInputChannels = 4;
					gainOutputChannels = 3;
					outputTrnsChannel = 1;
				}
			}

			inputStride = gainInputChannels*width;
			outputStride = gainOutputChannels*width;

			byte[] buffer = new byte[inputStride];
			byte[] bufferOut = new byte[outputStride];

			// Each Read call is handled as one row of inputStride bytes, and the full output row
			// is written every time.
			while (logPosition.Read(buffer, 0, buffer.Length) > 0)
			{
				for (i = 0; i < width; i++)
				{
					// splitting just color channels, remove. Saving them to output
					Array.Copy(buffer, gainInputChannels*i, bufferOut, gainOutputChannels*i, gainOutputChannels);
				}

				if (pathHeader != null)
				{
					for (i = 0; i < width; i++)
					{
						// splitting just trns channel, remove. Saving it to trns stream
						pathHeader.Write(buffer, gainInputChannels*i + gainOutputChannels, outputTrnsChannel);

						for (int j = 0; j < outputTrnsChannel; j++)
						{
							if (buffer[gainInputChannels*i + gainOutputChannels + j] != 255)
							{
								firstWindow = true;
							}
						}
					}
				}

				output.Write(bufferOut, 0, bufferOut.Length);
			}

			return output;
		}

		/// <summary>
		/// Event handler that streams the colour part of the image into the SymbolInfo target. It
		/// re-reads each strip from the given stream, decodes it by the stored compression and
		/// drops extra samples. It then runs the bytes through a StreamFactory before passing each
		/// chunk to PrintDisk.ViewAspect.
		/// </summary>
		private void RebuildTeltanex(Stream logPosition, SymbolInfo managerInitialized, long pathHeader)
		{
			// The strip tables are always rebuilt, so a failed check makes the handler write
			// nothing.
			ViewXmlFile();

			if (nextPath == null)
			{
				return;
			}

			// Input is read in 1 MiB chunks; the colour buffer is five times larger to leave room
			// for the converter output of a chunk.
			byte[] bufferIn = new byte[1048576];
			byte[] bufferOut = new byte[1048576];

			byte[] bufferColors = new byte[1048576*5];
			MemoryStream msColors = new MemoryStream(bufferColors);
			// The converter writes into bufferColors through msColors. Resetting msColors.Position
			// before each call means only that call's output, msColors.Position bytes long, is
			// forwarded.
			StreamFactory ccoulorCoverter = new StreamFactory(msColors, StoreEventArgs.logPosition, SymbolSite.filterMap);
			int count = 0;
			int read = 0;
			TiffCompression compression = this.managerInitialized;

			switch (compression)
			{
				case TiffCompression.Uncompressed:
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);

					for (int i = 0; i < nextPath.Length; i++)
					{
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							// With extra samples the fourth byte of every group of four is
							// dropped, e.g. 8 bytes RGBA RGBA become 6 bytes RGB RGB.
							if (currentNames != null)
							{
								count = 0;

								for (int j = 0; j < read; j += 4)
								{
									bufferOut[count++] = bufferIn[j];
									bufferOut[count++] = bufferIn[j + 1];
									bufferOut[count++] = bufferIn[j + 2];
								}

								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(bufferOut, 0, count);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}
							else
							{
								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(bufferIn, 0, read);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}
					}

					// After all strips the converter gets RegisterMemory and ListCondition, its
					// remaining output is forwarded, and PrintDisk.FindSymbol is called on the
					// same target.
					msColors.Position = 0;
					ccoulorCoverter.RegisterMemory();
					ccoulorCoverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);

					break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					byte[] buffer = null;
					long decompressed = 0;
					// colorConverter writes decoded bytes into msDecom, and each chunk reads back
					// msDecom.Position bytes from its buffer.
					PdfMemoryStream msDecom = new PdfMemoryStream(1048576*8);
					StreamFactory colorConverter =
						new StreamFactory(msDecom, StoreEventArgs.managerInitialized, SymbolSite.filterMap);
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);

					for (int i = 0; i < nextPath.Length; i++)
					{
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							msDecom.Position = 0;
							colorConverter.TestAssembly(bufferIn, 0, read);

							buffer = msDecom.Buffer;
							decompressed = msDecom.Position;

							if (currentNames != null)
							{
								count = 0;

								// Decoded chunks need not be a multiple of four bytes, so the
								// second and third bytes are copied only when they exist.
								for (int j = 0; j < decompressed; j += 4)
								{
									bufferOut[count++] = buffer[j];
									if (j + 1 < decompressed)
										bufferOut[count++] = buffer[j + 1];
									if (j + 2 < decompressed)
										bufferOut[count++] = buffer[j + 2];
								}

								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(bufferOut, 0, count);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}
							else
							{
								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(buffer, 0, (int) decompressed);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}

						// At each strip end the decompressor gets RegisterMemory and
						// ListCondition, and whatever it then emits is handled like any other
						// chunk.
						msDecom.Position = 0;

						colorConverter.RegisterMemory();
						colorConverter.ListCondition();
						buffer = msDecom.Buffer;
						decompressed = msDecom.Position;

						if (decompressed > 0)
						{
							if (currentNames != null)
							{
								count = 0;

								for (int j = 0; j < decompressed; j += 4)
								{
									bufferOut[count++] = buffer[j];
									if (j + 1 < decompressed)
										bufferOut[count++] = buffer[j + 1];
									if (j + 2 < decompressed)
										bufferOut[count++] = buffer[j + 2];
								}

								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(bufferOut, 0, count);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}
							else
							{
								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(buffer, 0, (int) decompressed);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}
						}
					}

					msColors.Position = 0;
					ccoulorCoverter.RegisterMemory();
					ccoulorCoverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);

					break;
				case TiffCompression.LZW:
					MemoryStream lzwInput = new MemoryStream(bufferIn);
					PdfMemoryStream lzwOutput = new PdfMemoryStream(1048576*8);

					LzwFilter filter = new LzwFilter(null, true);

					int[] preditor = new int[4];
					int x = 0;
					int o = 0;
					int predictorWrapSize = 0;
					var iMode = this.pathHeader;

					// Bytes per pixel for undoing the predictor: 3 for the pathHeader layout, 4
					// for generatorDisposed, plus 1 when extra samples exist.
					switch (iMode)
					{
						case WindowAttribute.pathHeader:
							predictorWrapSize = 3;
							break;
						case WindowAttribute.generatorDisposed:
							predictorWrapSize = 4;
							break;
					}

					if (currentNames != null)
					{
						predictorWrapSize++;
					}

					int width = OrderContext;
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);
					for (int i = 0; i < nextPath.Length; i++)
					{
						// Predictor state and row position restart with each strip because strips
						// start on row boundaries.
						preditor[3] = preditor[2] = preditor[1] = preditor[0] = 0;
						x = 0;
						o = 0;

						filter.SelectControl(null, true);
						filter.BeginDecode();
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							lzwInput.Position = 0;
							lzwOutput.Position = 0;
							filter.PrintDisk();
							filter.Decode(lzwInput, lzwOutput);

							buffer = lzwOutput.Buffer;
							decompressed = lzwOutput.Position;

							// Each byte is added modulo 256 to the last byte of the same sample
							// slot, and the state resets after width * predictorWrapSize bytes.
							// For example, with RGB and width 2 the row 10,20,30,5,5,5 becomes
							// 10,20,30,15,25,35.
							if (firstWindow == 2)
							{
								for (int j = 0; j < decompressed; j++)
								{
									o = j%predictorWrapSize;

									buffer[j] = (byte) ((buffer[j] + preditor[o])%256);
									preditor[o] = buffer[j];

									//next row
									x++;
									x %= width*predictorWrapSize;

									if (x == 0)
									{
										preditor[0] = preditor[1] = preditor[2] = preditor[3] = 0;
										x = 0;
										o = 0;
									}
								}
							}

							if (currentNames != null)
							{
								count = 0;

								for (int j = 0; j < decompressed; j += 4)
								{
									bufferOut[count++] = buffer[j];
									if (j + 1 < decompressed)
										bufferOut[count++] = buffer[j + 1];
									if (j + 2 < decompressed)
										bufferOut[count++] = buffer[j + 2];
								}

								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(bufferOut, 0, count);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}
							else
							{
								msColors.Position = 0;
								ccoulorCoverter.TestAssembly(buffer, 0, (int) decompressed);
								managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
									managerInitialized.SelectControl);
							}

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}
					}

					msColors.Position = 0;
					ccoulorCoverter.RegisterMemory();
					ccoulorCoverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferColors, 0, (int) msColors.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);

					break;
				// Fax strips are decoded to a bitmap, re-encoded with CcittEncoder and written
				// whole to the target. The K and BlackIs1 set here are only used by the Group3
				// decoder.
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
					PdfCosDictionary decodeParms = new PdfCosDictionary();
					decodeParms[PdfNames.Columns] = new PdfCosNumber(OrderContext);
					int K;

					switch (this.managerInitialized)
					{
						case TiffCompression.Group3Fax:
							K = 0;
							break;
						case TiffCompression.CCITT1D:
							K = 1;
							break;
						default:
							K = -1; // Group4Fax, default
							break;
					}

					decodeParms[PdfNames.K] = new PdfCosNumber(K);
					if (this.pathHeader == WindowAttribute.logPosition)
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					else
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);


					int encodedRows = 0;
					int rowsRemaining = 1;

					if (generatorDisposed.ContainsKey(DirectoryManager.messageEnabled))
					{
						encodedRows = (int) generatorDisposed[DirectoryManager.messageEnabled].PublishComponent;
					}

					if (generatorDisposed.ContainsKey(DirectoryManager.nextHandler))
					{
						rowsRemaining = (int) generatorDisposed[DirectoryManager.nextHandler].PublishComponent;
					}

					PdfBlockStream encodedImage = new PdfBlockStream();

					if (this.managerInitialized == TiffCompression.Group4Fax ||
						this.managerInitialized == TiffCompression.CCITT1D)
					{
						List<byte[]> rawStrip = new List<byte[]>();
						var tempHeight = CleanBuilder;
						var strpHeight = CleanBuilder;


						for (int i = 0; i < nextPath.Length; i++)
						{
							logPosition.Seek(nextPath[i], SeekOrigin.Begin);

							// The read length is clipped to the bytes left in the stream, e.g.
							// offset 900 with count 300 in a 1000-byte stream reads 100 bytes.
							long available = Math.Max(0L, logPosition.Length - nextPath[i]);
							byte[] data = new byte[Math.Min((long) addressInstance[i], available)];
							int count1 = logPosition.Read(data, 0, data.Length);
							rawStrip.Clear();
							rawStrip.Add(data);

							// Each strip holds at most encodedRows rows, e.g. height 100 with 40
							// rows per strip gives strips of 40, 40 and 20.
							if (encodedRows != 0)
							{
								strpHeight = Math.Min(tempHeight, encodedRows);
							}

							DriveSerializer ccittConverter = new DriveSerializer(this.managerInitialized, OrderContext,
								strpHeight, encodedRows, rawStrip, rowsRemaining);
							PdfBlockStream tiffEncoded = ccittConverter.ExitFunction();
							tiffEncoded.WriteTo(encodedImage);
							tempHeight -= encodedRows;
						}
					}
					else
					{
						// Group3 decoding needs Rows only when the strip row count is known; it is
						// removed afterwards as in UncheckMethod.
						if (encodedRows != 0)
							decodeParms[PdfNames.Rows] = new PdfCosNumber(encodedRows);
						OutlineSet ccittDecoder = new OutlineSet(decodeParms);

						for (int i = 0; i < filterMap.Count; i++)
						{
							logPosition.Seek(nextPath[i], SeekOrigin.Begin);
							BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
							PdfBlockStream temp = new PdfBlockStream();
							ccittDecoder.EnableTextFile(bookmarkHelper, temp);
							temp.WriteTo(encodedImage);
							ccittDecoder.ExitFunction();
						}

						decodeParms[PdfNames.Rows] = null;
					}

					// The re-encoded image passes through PrintDisk.ReduceMenuItem with the
					// handler's long argument before being written to the target.
					encodedImage.Position = 0;
					CcittEncoder encoder;
					encoder = new CcittEncoder(OrderContext, CleanBuilder, encodedImage, false);
					encodedImage = (PdfBlockStream) encoder.Encode();
					encodedImage = (PdfBlockStream) managerInitialized.PrintDisk.ReduceMenuItem(encodedImage, (int) pathHeader, 0);
					encodedImage.WriteTo(managerInitialized.SelectControl);
					break;
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
					break;
			}
		}

		/// <summary>
		/// True when the range [offset, offset + length) lies inside the stream. Comparing length
		/// with size - offset after checking offset &lt;= size avoids computing offset + length.
		/// Example: size 120, offset 100, length 50 fails because 50 &gt; 20.
		/// </summary>
		private static bool FitsInStream(Stream stream, long offset, long length)
		{
			long size = stream.Length;
			return offset >= 0 && length >= 0 && offset <= size && length <= size - offset;
		}

		/// <summary>
		/// Event handler that streams the alpha part of the image. From each decoded group of four
		/// bytes it keeps only the fourth, passes it through a StreamFactory and forwards it to
		/// PrintDisk.ViewAspect. Fax and JPEG compressions write nothing.
		/// </summary>
		private void HideAddin(Stream logPosition, SymbolInfo managerInitialized, long pathHeader)
		{
			// Unlike RebuildTeltanex, the strip tables are rebuilt only when they are not already
			// loaded.
			if (nextPath == null)
			{
				ViewXmlFile();
			}

			if (nextPath == null)
			{
				return;
			}

			byte[] bufferIn = new byte[1048576];
			byte[] bufferOut = new byte[1048576];
			int count = 0;

			byte[] bufferAlpha = new byte[1048576];
			MemoryStream msAlpha = new MemoryStream(bufferAlpha);
			StreamFactory alphaConverter = new StreamFactory(msAlpha, StoreEventArgs.logPosition, SymbolSite.filterMap);
			int read = 0;
			TiffCompression compression = this.managerInitialized;

			switch (compression)
			{
				case TiffCompression.Uncompressed:
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);

					for (int i = 0; i < nextPath.Length; i++)
					{
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							count = 0;

							// Alpha is taken as the fourth byte of every four, e.g. R G B A R G B
							// A yields A A.
							for (int j = 0; j < read; j += 4)
							{
								bufferOut[count++] = bufferIn[j + 3];
							}

							msAlpha.Position = 0;
							alphaConverter.TestAssembly(bufferOut, 0, count);
							managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
								managerInitialized.SelectControl);

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}
					}

					msAlpha.Position = 0;
					alphaConverter.RegisterMemory();
					alphaConverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);
					break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
					byte[] buffer = null;
					long decompressed = 0;
					PdfMemoryStream msDecom = new PdfMemoryStream(1048576*8);
					StreamFactory colorConverter =
						new StreamFactory(msDecom, StoreEventArgs.managerInitialized, SymbolSite.filterMap);
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);

					for (int i = 0; i < nextPath.Length; i++)
					{
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							msDecom.Position = 0;
							colorConverter.TestAssembly(bufferIn, 0, read);

							buffer = msDecom.Buffer;
							decompressed = msDecom.Position;

							count = 0;

							for (int j = 0; j < decompressed; j += 4)
							{
								// Only complete groups of four give an alpha byte; a trailing
								// partial group is skipped.
								if (j + 3 < decompressed)
									bufferOut[count++] = buffer[j + 3];
							}

							msAlpha.Position = 0;
							alphaConverter.TestAssembly(bufferOut, 0, count);
							managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
								managerInitialized.SelectControl);

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}

						msDecom.Position = 0;

						colorConverter.RegisterMemory();
						colorConverter.ListCondition();
						buffer = msDecom.Buffer;
						decompressed = msDecom.Position;

						if (decompressed > 0)
						{
							count = 0;

							for (int j = 0; j < decompressed; j += 4)
							{
								if (j + 3 < decompressed)
									bufferOut[count++] = buffer[j + 3];
							}

							msAlpha.Position = 0;
							alphaConverter.TestAssembly(bufferOut, 0, count);
							managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
								managerInitialized.SelectControl);
						}
					}

					msAlpha.Position = 0;
					alphaConverter.RegisterMemory();
					alphaConverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);

					break;
				case TiffCompression.LZW:
					MemoryStream lzwInput = new MemoryStream(bufferIn);
					PdfMemoryStream lzwOutput = new PdfMemoryStream(1048576*8);

					LzwFilter filter = new LzwFilter(null, true);

					int[] preditor = new int[4];
					int x = 0;
					int o = 0;

					// The predictor width here is 3, or 4 with extra samples, whatever the
					// photometric value.
					int predictorWrapSize = 3;

					if (currentNames != null)
					{
						predictorWrapSize = 4;
					}
					int width = OrderContext;
					managerInitialized.PrintDisk.ViewXmlFile((int) pathHeader, 0);

					for (int i = 0; i < nextPath.Length; i++)
					{
						preditor[3] = preditor[2] = preditor[1] = preditor[0] = 0;
						x = 0;
						o = 0;

						filter.SelectControl(null, true);
						filter.BeginDecode();
						logPosition.Seek(nextPath[i], SeekOrigin.Begin);
						BookmarkHelper bookmarkHelper = new BookmarkHelper(logPosition, addressInstance[i]);
						read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);

						while (read > 0)
						{
							lzwInput.Position = 0;
							lzwOutput.Position = 0;
							filter.Decode(lzwInput, lzwOutput);

							buffer = lzwOutput.Buffer;
							decompressed = lzwOutput.Position;

							if (firstWindow == 2)
							{
								for (int j = 0; j < decompressed; j++)
								{
									o = j%predictorWrapSize;

									buffer[j] = (byte) ((buffer[j] + preditor[o])%256);
									preditor[o] = buffer[j];

									//next row
									x++;
									x %= width*predictorWrapSize;

									if (x == 0)
									{
										preditor[0] = preditor[1] = preditor[2] = preditor[3] = 0;
										x = 0;
										o = 0;
									}
								}
							}

							count = 0;

							for (int j = 0; j < decompressed; j += 4)
							{
								if (j + 3 < decompressed)
								{
									bufferOut[count++] = buffer[j + 3];
								}
							}

							msAlpha.Position = 0;
							alphaConverter.TestAssembly(bufferOut, 0, count);
							managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
								managerInitialized.SelectControl);

							read = bookmarkHelper.Read(bufferIn, 0, bufferIn.Length);
						}
					}

					msAlpha.Position = 0;
					alphaConverter.RegisterMemory();
					alphaConverter.ListCondition();
					managerInitialized.PrintDisk.ViewAspect(bufferAlpha, 0, (int) msAlpha.Position,
						managerInitialized.SelectControl);
					managerInitialized.PrintDisk.FindSymbol(managerInitialized.SelectControl);
					break;

				// These compressions give the mask no data.
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
					break;
			}
		}
	}
}
