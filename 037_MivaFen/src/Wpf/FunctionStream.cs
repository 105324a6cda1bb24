/*
 * Converts one TIFF image's tag entries into a PDF image stream, either filling in the data at
 * once or leaving the write to event handlers that run later. Callers fill the dictionary exposed
 * by OrderTreeNode. They then run PrintNode, TestProcess, ExitProject and ShowComponent so that
 * bit depths, extra samples, the palette and the raw data chunks are in fields before
 * ClearConnection runs. ClearConnection stores compression, photometric and predictor in fields
 * and calls AddToolbar, which decodes each chunk, splits off alpha with EditRegistry and
 * re-encodes the data with Flate or CCITT. In deferred mode AddToolbar instead returns
 * StreamInvoker objects. Their handlers, SearchTemplate for colour and DisposeSelection for the
 * soft mask, reload offsets through ShowDomain and stream the data in 1 MiB reads, using the
 * fields that ClearConnection left behind.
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
	internal class FunctionStream
	{
		/// <summary>
		/// When true, AddToolbar returns StreamInvoker objects whose data is written later by
		/// SearchTemplate and DisposeSelection. When false, the data is decoded and attached to the
		/// stream immediately.
		/// </summary>
		private bool valuesEnabled;
		/// <summary>
		/// Compression value set by ClearConnection, Uncompressed when the tag is absent. The
		/// deferred handlers switch on it, so ClearConnection must run before they fire.
		/// </summary>
		private TiffCompression optionsCollection;
		/// <summary>
		/// Photometric value set by ClearConnection. It picks the PDF colour space, the BlackIs1
		/// flag and, in the LZW handler, the bytes per pixel.
		/// </summary>
		private DockingPaneFactory currentMessage;
		/// <summary>
		/// Predictor value, 1 unless the tag is present; only the value 2 changes anything, turning
		/// on horizontal differencing in the LZW paths.
		/// </summary>
		private int currentLog;
		/// <summary>
		/// Supplies the underlying stream (HideActivity) and the two element readers, ChangeGroup
		/// and ExtractIcon, that every tag array is read with.
		/// </summary>
		private GroupLoader firstId;
		/// <summary>
		/// Tag entries keyed by DialogSettings. Every lookup first checks ContainsKey, so a missing
		/// tag falls back to a default instead of throwing; the photometric entry in
		/// ClearConnection is the one exception.
		/// </summary>
		private Dictionary<DialogSettings, AssemblyHelper> parentFilter;
		/// <summary>
		/// Offsets of the colour data chunks, paired by index with fontInitialized and refilled by
		/// ShowDomain. It is set to null when the two arrays differ in length, which makes
		/// JoinToolbox and both handlers write nothing.
		/// </summary>
		private uint[] colorHandle;
		private uint[] fontInitialized;
		/// <summary>
		/// Chunks read by JoinToolbox in offset order. AddToolbar decodes them in the same order,
		/// so their concatenation forms the image data.
		/// </summary>
		private List<byte[]> activeCategory;
		/// <summary>
		/// Chunks read by ListDevice; this class only exposes them through ListCondition.
		/// </summary>
		private List<byte[]> syncObject;
		/// <summary>
		/// Palette stored as interleaved byte triples, built by ExitProject. When set, it becomes
		/// the lookup table of an Indexed colour space.
		/// </summary>
		private byte[] parentAddress;
		/// <summary>
		/// Bits per sample, one entry per sample, filled by PrintNode. Element 0 is used as
		/// BitsPerComponent and the array length as the LZW Colors value.
		/// </summary>
		private uint[] urlDisposed;
		/// <summary>
		/// Extra-sample values filled by TestProcess. Any non-null value makes the code split an
		/// alpha channel away from the colour samples.
		/// </summary>
		private uint[] urlLength;

		/// <summary>
		/// The first argument supplies the stream and readers; the second turns on deferred mode.
		/// The collections start empty, and the arrays stay null until the loader methods run.
		/// </summary>
		internal FunctionStream(GroupLoader valuesEnabled, bool optionsCollection)
		{
			firstId = valuesEnabled;
			this.valuesEnabled = optionsCollection;
			parentFilter = new Dictionary<DialogSettings, AssemblyHelper>();
			activeCategory = new List<byte[]>();
			syncObject = new List<byte[]>();
		}

		/// <summary>
		/// Returns the live dictionary, so callers add tag entries directly; nothing in this class
		/// adds to it.
		/// </summary>
		internal Dictionary<DialogSettings, AssemblyHelper> OrderTreeNode
		{
			get { return parentFilter; }
		}

		internal List<byte[]> OpenAspect
		{
			get { return activeCategory; }
		}

		internal List<byte[]> ListCondition
		{
			get { return syncObject; }
		}

		/// <summary>
		/// Assigning this replaces the palette built by ExitProject and so changes the colour space
		/// ClearConnection picks.
		/// </summary>
		internal byte[] ProcessPane
		{
			get { return parentAddress; }
			set { parentAddress = value; }
		}

		/// <summary>
		/// Assigning null here makes AddToolbar throw for any compression other than the two fax
		/// kinds.
		/// </summary>
		internal uint[] DetachDomain
		{
			get { return urlDisposed; }
			set { urlDisposed = value; }
		}

		internal uint[] ExitLine
		{
			get { return urlLength; }
			set { urlLength = value; }
		}

		/// <summary>
		/// Image width taken from the DialogSettings.currentMessage entry, or -1 when the entry is
		/// absent. Used for Width and Columns, as the row length in EditRegistry and as the reset
		/// period of the predictor loops.
		/// </summary>
		internal int ExtractPath
		{
			get
			{
				int num = -1;
				if (parentFilter.ContainsKey(DialogSettings.currentMessage))
				{
					num = (int)parentFilter[DialogSettings.currentMessage].HideActivity;
				}

				return num;
			}
		}

		/// <summary>
		/// Image height taken from the DialogSettings.currentLog entry, or -1 when the entry is
		/// absent. Used for Height and as the row total for CCITT re-encoding.
		/// </summary>
		internal int SortBuilder
		{
			get
			{
				int num = -1;
				if (parentFilter.ContainsKey(DialogSettings.currentLog))
				{
					num = (int)parentFilter[DialogSettings.currentLog].HideActivity;
				}

				return num;
			}
		}

		/// <summary>
		/// Returns 0.0 when the parentSession entry is missing. The value passes through an int
		/// cast, so any fractional part is dropped before it is widened back to double.
		/// </summary>
		internal double ShowLine
		{
			get
			{
				double num = 0.0;
				if (parentFilter.ContainsKey(DialogSettings.parentSession))
				{
					num = (int)parentFilter[DialogSettings.parentSession].BatchBuildForm;
				}

				return num;
			}
		}

		/// <summary>
		/// Works like ShowLine but reads the dataCount entry.
		/// </summary>
		internal double ReplaceProcess
		{
			get
			{
				double num = 0.0;
				if (parentFilter.ContainsKey(DialogSettings.dataCount))
				{
					num = (int)parentFilter[DialogSettings.dataCount].BatchBuildForm;
				}

				return num;
			}
		}

		/// <summary>
		/// Like ExtractPath, this and FreeMemory return -1 when their entry is missing.
		/// </summary>
		internal int TestCommand
		{
			get
			{
				int num = -1;
				if (parentFilter.ContainsKey(DialogSettings.parentMessage))
				{
					num = (int)parentFilter[DialogSettings.parentMessage].HideActivity;
				}

				return num;
			}
		}

		internal int FreeMemory
		{
			get
			{
				int num = -1;
				if (parentFilter.ContainsKey(DialogSettings.nextLock))
				{
					num = (int)parentFilter[DialogSettings.nextLock].HideActivity;
				}

				return num;
			}
		}

		/// <summary>
		/// Loads only one layout. The urlCache/firstUri pair wins, and the
		/// syncObjectDisposed/logSet pair is read only when the first pair is incomplete; with
		/// neither pair present, nothing is loaded.
		/// </summary>
		internal void ShowComponent()
		{
			if (parentFilter.ContainsKey(DialogSettings.urlCache) && parentFilter.ContainsKey(DialogSettings.firstUri))
			{
				ListDevice();
			}
			else if (parentFilter.ContainsKey(DialogSettings.syncObjectDisposed) && parentFilter.ContainsKey(DialogSettings.logSet))
			{
				JoinToolbox();
			}
		}

		/// <summary>
		/// Reads the offset and byte-count arrays named by urlCache and firstUri, then copies each
		/// chunk they describe from the source stream into syncObject.
		/// </summary>
		internal void ListDevice()
		{
			if (parentFilter.ContainsKey(DialogSettings.urlCache) && parentFilter.ContainsKey(DialogSettings.firstUri))
			{
				AssemblyHelper helper = parentFilter[DialogSettings.urlCache];

				//offset
				uint[] offsets = new uint[helper.Build];
				// A single-element entry holds its value inline in HideActivity. With more
				// elements, HideActivity is the file position where the array starts.
				if (offsets.Length == 1)
				{
					offsets[0] = helper.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper.HideActivity, SeekOrigin.Begin);
					for (int i = 0; i < offsets.Length; i++)
					{
						// CloneXmlFile picks which of the two readers decodes each element; every
						// call advances the stream past one element.
						if (helper.CloneXmlFile == FunctionEventArgs.currentMessage)
						{
							offsets[i] = firstId.ChangeGroup();
						}
						else
						{
							offsets[i] = firstId.ExtractIcon();
						}
					}
				}

				//bytecount
				AssemblyHelper helper2 = parentFilter[DialogSettings.firstUri];

				uint[] bytecounts = new uint[helper2.Build];
				if (bytecounts.Length == 1)
				{
					bytecounts[0] = helper2.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper2.HideActivity, SeekOrigin.Begin);
					for (int i = 0; i < bytecounts.Length; i++)
					{
						if (helper2.CloneXmlFile == FunctionEventArgs.currentMessage)
						{
							bytecounts[i] = firstId.ChangeGroup();
						}
						else
						{
							bytecounts[i] = firstId.ExtractIcon();
						}
					}
				}

				// Mismatched arrays are dropped entirely, so syncObject stays empty.
				if (bytecounts.Length != offsets.Length)
				{
					return;
				}

				for (int i = 0; i < offsets.Length; i++)
				{
					// Stops at the first chunk that is out of range or reads short; chunks already
					// added stay in syncObject.
					if (!IsWithinStream(firstId.HideActivity, offsets[i], bytecounts[i]))
					{
						return;
					}

					byte[] buffer = new byte[(int)bytecounts[i]];
					firstId.HideActivity.Seek(offsets[i], SeekOrigin.Begin);
					if (firstId.HideActivity.Read(buffer, 0, buffer.Length) != buffer.Length)
					{
						return;
					}

					syncObject.Add(buffer);
				}
			}
		}

		/// <summary>
		/// Rebuilds colorHandle and fontInitialized from the syncObjectDisposed and logSet entries,
		/// using the same inline-or-seek rule as ListDevice. It moves the stream position. When
		/// either entry is missing, both arrays are left unchanged.
		/// </summary>
		private void ShowDomain()
		{
			if (parentFilter.ContainsKey(DialogSettings.syncObjectDisposed) && parentFilter.ContainsKey(DialogSettings.logSet))
			{
				//offset
				AssemblyHelper helper = parentFilter[DialogSettings.syncObjectDisposed];

				colorHandle = new uint[helper.Build];

				if (colorHandle.Length == 1)
				{
					colorHandle[0] = helper.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper.HideActivity, SeekOrigin.Begin);
					for (int i = 0; i < colorHandle.Length; i++)
					{
						if (helper.CloneXmlFile == FunctionEventArgs.currentMessage)
						{
							colorHandle[i] = firstId.ChangeGroup();
						}
						else
						{
							colorHandle[i] = firstId.ExtractIcon();
						}
					}
				}

				//Byte Count
				AssemblyHelper helper2 = parentFilter[DialogSettings.logSet];

				fontInitialized = new uint[helper2.Build];
				if (fontInitialized.Length == 1)
				{
					fontInitialized[0] = helper2.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper2.HideActivity, SeekOrigin.Begin);
					for (int i = 0; i < fontInitialized.Length; i++)
					{
						if (helper2.CloneXmlFile == FunctionEventArgs.currentMessage)
						{
							fontInitialized[i] = firstId.ChangeGroup();
						}
						else
						{
							fontInitialized[i] = firstId.ExtractIcon();
						}
					}
				}

				// A null colorHandle is the mismatch signal that every caller checks;
				// fontInitialized keeps what was read.
				if (fontInitialized.Length != colorHandle.Length)
				{
					colorHandle = null;
				}
			}
		}

		/// <summary>
		/// Loads the offsets through ShowDomain, then reads each chunk into activeCategory for
		/// AddToolbar to decode.
		/// </summary>
		private void JoinToolbox()
		{
			ShowDomain();

			if (colorHandle != null)
			{
				for (int i = 0; i < colorHandle.Length; i++)
				{
					// On an out-of-range chunk or a short read the method stops, and earlier
					// chunks stay in activeCategory.
					if (!IsWithinStream(firstId.HideActivity, colorHandle[i], fontInitialized[i]))
					{
						return;
					}

					byte[] buffer = new byte[(int)fontInitialized[i]];
					firstId.HideActivity.Seek(colorHandle[i], SeekOrigin.Begin);
					if (firstId.HideActivity.Read(buffer, 0, buffer.Length) != buffer.Length)
					{
						return;
					}

					//XmlFileContext
					if (urlDisposed != null && urlDisposed[0] == 16 && firstId is XmlFileContext)
					{
						// With 16 bits per sample and an XmlFileContext source, each byte pair is
						// swapped, e.g. 0x12 0x34 becomes 0x34 0x12; an odd final byte is left as
						// it is.
						int samples = buffer.Length / 2;
						for (int j = 0; j < samples; j++)
						{
							byte temp = buffer[j * 2];
							buffer[j * 2] = buffer[j * 2 + 1];
							buffer[j * 2 + 1] = temp;
						}
					}

					activeCategory.Add(buffer);
				}
			}
		}

		/// <summary>
		/// Compares count against length minus offset instead of adding the two, so a large offset
		/// plus count can't wrap. For example, length 1000, offset 900 and count 200 fails because
		/// 200 &gt; 100. The int.MaxValue cap matters because callers cast count to int for the
		/// buffer size.
		/// </summary>
		private static bool IsWithinStream(Stream stream, uint offset, uint count)
		{
			long length = stream.Length;
			return offset <= length && count <= length - offset && count <= int.MaxValue;
		}

		/// <summary>
		/// Builds parentAddress from the containerPosition entry, whose values are read from the
		/// stream at its HideActivity position.
		/// </summary>
		internal void ExitProject()
		{
			//colormap
			if (parentFilter.ContainsKey(DialogSettings.containerPosition))
			{
				AssemblyHelper helper = parentFilter[DialogSettings.containerPosition];

				parentAddress = new byte[helper.Build];

				// Build counts every palette value, so each plane holds a third of them. If Build
				// isn't a multiple of three, the trailing bytes of parentAddress stay zero.
				int num = helper.Build / 3;

				// The three planes are stored one after another as big-endian 16-bit values. The
				// three loops below write them into interleaved triples at 3i, 3i+1 and 3i+2.
				firstId.HideActivity.Seek(helper.HideActivity, SeekOrigin.Begin);
				byte[] values = new byte[2];
				for (int i = 0; i < num; i++)
				{
					firstId.HideActivity.Read(values, 0, values.Length);

					int temp = values[0] * 256 + values[1];

					// Values above 255 are scaled from 0..65535 to 0..255 with rounding: 65535
					// gives 255.5, stored as 255, and 32768 gives about 128.002, stored as 128.
					// Values up to 255 are kept as they are.
					parentAddress[3 * i] = (temp > 255) ? (byte)((double)temp * 255 / 65535 + 0.5) : (byte)temp;
				}

				for (int i = 0; i < num; i++)
				{
					firstId.HideActivity.Read(values, 0, values.Length);

					int temp = values[0] * 256 + values[1];

					parentAddress[3 * i + 1] = (temp > 255) ? (byte)((double)temp * 255 / 65535 + 0.5) : (byte)temp;
				}

				for (int i = 0; i < num; i++)
				{
					firstId.HideActivity.Read(values, 0, values.Length);

					int temp = values[0] * 256 + values[1];

					parentAddress[3 * i + 2] = (temp > 255) ? (byte)((double)temp * 255 / 65535 + 0.5) : (byte)temp;
				}
			}
		}

		/// <summary>
		/// Fills urlDisposed from the firstId entry using the inline-or-seek rule. The reader test
		/// here compares CloneXmlFile with FunctionEventArgs.optionsCollection and uses ExtractIcon
		/// when they match. When the entry is missing, urlDisposed stays as it was.
		/// </summary>
		internal void PrintNode()
		{
			if (parentFilter.ContainsKey(DialogSettings.firstId))
			{
				AssemblyHelper helper = parentFilter[DialogSettings.firstId];
				if (helper.Build == 1)
				{
					urlDisposed = new uint[1];
					urlDisposed[0] = helper.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper.HideActivity, SeekOrigin.Begin);
					urlDisposed = new uint[helper.Build];

					for (int i = 0; i < helper.Build; i++)
					{
						if (helper.CloneXmlFile == FunctionEventArgs.optionsCollection)
						{
							urlDisposed[i] = firstId.ExtractIcon();
						}
						else
						{
							urlDisposed[i] = firstId.ChangeGroup();
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills urlLength from the valuesLength entry using the same rule and reader test as
		/// PrintNode. A non-null result is what switches on alpha handling everywhere else.
		/// </summary>
		internal void TestProcess()
		{
			if (parentFilter.ContainsKey(DialogSettings.valuesLength))
			{
				AssemblyHelper helper = parentFilter[DialogSettings.valuesLength];
				if (helper.Build == 1)
				{
					urlLength = new uint[1];
					urlLength[0] = helper.HideActivity;
				}
				else
				{
					firstId.HideActivity.Seek(helper.HideActivity, SeekOrigin.Begin);
					urlLength = new uint[helper.Build];

					for (int i = 0; i < helper.Build; i++)
					{
						if (helper.CloneXmlFile == FunctionEventArgs.optionsCollection)
						{
							urlLength[i] = firstId.ExtractIcon();
						}
						else
						{
							urlLength[i] = firstId.ChangeGroup();
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the image stream. Photometric, compression and predictor are first stored in
		/// fields that AddToolbar and the deferred handlers read later. ColorSpace is then set from
		/// the photometric value. The argument is passed through as AddToolbar's last parameter.
		/// </summary>
		internal PdfCosStream ClearConnection(bool valuesEnabled)
		{
			//Photometric
			AssemblyHelper helper = null;
			currentMessage = DockingPaneFactory.valuesEnabled;
			// Photometric is the one required tag; without it a TiffDecodeException is thrown
			// before any field besides currentMessage changes.
			if (!parentFilter.ContainsKey(DialogSettings.colorHandle))
			{
				throw new TiffDecodeException(AssemblyDesigner.ViewDomain(27654));
			}

			helper = parentFilter[DialogSettings.colorHandle];
			// This is an enum cast from the raw entry value. An unlisted value still converts,
			// matches no case below and leaves ColorSpace unset.
			currentMessage = (DockingPaneFactory)(int)helper.HideActivity;

			//Compression
			optionsCollection = TiffCompression.Uncompressed;
			if (parentFilter.ContainsKey(DialogSettings.parentFilter))
			{
				AssemblyHelper helper2 = parentFilter[DialogSettings.parentFilter];
				optionsCollection = (TiffCompression)(int)helper2.HideActivity;
			}

			//Predictor
			currentLog = 1;
			if (parentFilter.ContainsKey(DialogSettings.versionCollection))
			{
				AssemblyHelper helper3 = parentFilter[DialogSettings.versionCollection];
				currentLog = (int)helper3.HideActivity;
			}

			// AddToolbar reads urlDisposed, urlLength and activeCategory, so PrintNode,
			// TestProcess and ShowComponent must have run before this call.
			PdfCosStream cosStream = AddToolbar(optionsCollection, currentLog, currentMessage, valuesEnabled);

			//set stream properties
			switch (currentMessage)
			{
				// DockingPaneFactory.valuesEnabled and optionsCollection both map to DeviceGray,
				// currentMessage to DeviceRGB, currentLog to Indexed and parentFilter to
				// DeviceCMYK.
				case DockingPaneFactory.valuesEnabled:
				case DockingPaneFactory.optionsCollection:
				{
					cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				}
				break;
				case DockingPaneFactory.currentMessage:
				{
					cosStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				}
				break;
				case DockingPaneFactory.currentLog:
				{
					// Without parentAddress, because ExitProject didn't run or there was no
					// palette tag, this photometric value falls back to DeviceGray.
					if (parentAddress != null)
					{
						//indexed
						PdfCosStream lookup = new PdfCosStream();
						lookup[PdfNames.Filter] = PdfNames.FlateDecode;
						lookup.InternalStream = Filter.Build(new MemoryStream(parentAddress));

						PdfCosArray indexed = new PdfCosArray();
						indexed.Add(PdfNames.Indexed);
						indexed.Add(PdfNames.DeviceRGB);
						// Indexed needs the highest palette index: a 768-byte palette of 256
						// triples gives 255.
						indexed.Add(new PdfCosNumber(parentAddress.Length / 3 - 1));
						indexed.Add(lookup);

						cosStream[PdfNames.ColorSpace] = indexed;
					}
					else
					{
						cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
					}
				}
				break;
				case DockingPaneFactory.parentFilter:
				{
					cosStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
				}
				break;
			}

			return cosStream;
		}

		/// <summary>
		/// Parameters are compression, predictor, photometric and a flag passed on to
		/// StreamInvoker. The method sets Subtype, the size and BitsPerComponent, then handles each
		/// compression. In eager mode it decodes activeCategory and stores a re-encoded
		/// InternalStream; in deferred mode it sets only the dictionary keys and leaves the data to
		/// SearchTemplate.
		/// </summary>
		private PdfCosStream AddToolbar(TiffCompression valuesEnabled, int optionsCollection, DockingPaneFactory currentMessage, bool currentLog)
		{
			//create stream
			PdfCosStream cosStream = null;
			if (!this.valuesEnabled)
			{
				cosStream = new PdfCosStream();
			}
			else
			{
				// SearchTemplate is attached to the invoker's activeCategory event. The flag
				// argument is false whenever extra samples exist.
				StreamInvoker invoker = new StreamInvoker(firstId.HideActivity, urlLength == null && currentLog);
				invoker.activeCategory += new TeltanexOptions(SearchTemplate);
				cosStream = invoker;
			}

			//set stream properties
			cosStream[PdfNames.Subtype] = PdfNames.Image;
			cosStream[PdfNames.Width] = new PdfCosNumber(ExtractPath);
			cosStream[PdfNames.Height] = new PdfCosNumber(SortBuilder);

			// Bit depth comes from the first sample. Without urlDisposed, only the two fax
			// compressions can continue, at 1 bit; every other compression throws.
			if (urlDisposed != null)
			{
				//indexed color space
				cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(urlDisposed[0]);
			}
			else
			{
				switch (valuesEnabled)
				{
					//monochrome
					case TiffCompression.Group3Fax:
					case TiffCompression.Group4Fax:
					{
						cosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
					}
					break;
					default:
					{
						throw new TiffDecodeException(AssemblyDesigner.ViewDomain(27733));
					}
				}
			}

			bool encoded = false;
			bool hasTransparency = false;
			PdfBlockStream alphaStream = null;
			// Alpha bytes are collected only when extra samples exist; a null alphaStream means
			// the eager path adds no SMask.
			if (urlLength != null)
			{
				alphaStream = new PdfBlockStream();
			}

			//create writing stream
			PdfBlockStream writeStream = new PdfBlockStream();

			switch (valuesEnabled)
			{
				case TiffCompression.Uncompressed:
				{
					cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

					// In deferred mode this case sets only the Flate filter and leaves the data to
					// SearchTemplate.
					if (!this.valuesEnabled)
					{
						if (urlLength != null)
						{
							//separate to color and alpha channel.
							for (int i = 0; i < activeCategory.Count; i++)
							{
								PdfBlockStream decoded = EditRegistry(new MemoryStream(activeCategory[i]), currentMessage, alphaStream, out encoded);
								decoded.WriteTo(writeStream);

								hasTransparency |= encoded;
							}
						}
						else
						{
							for (int i = 0; i < activeCategory.Count; i++)
							{
								writeStream.Write(activeCategory[i], 0, activeCategory[i].Length);
							}
						}

						// If every alpha byte was 255, the collected alpha is discarded so that no
						// SMask gets attached.
						if (!hasTransparency && alphaStream != null)
						{
							//clear
							alphaStream.SetLength(0);
						}

						writeStream.Position = 0;

						// urlDisposed is non-null here, since the BitsPerComponent switch throws
						// for Uncompressed without it. One-bit data is re-encoded with
						// CcittEncoder and described with K -1 and BlackIs1 false, replacing the
						// Flate filter set above.
						if (urlDisposed[0] == 1)
						{
							//CCIIT encode.
							CcittEncoder encoder = new CcittEncoder(ExtractPath, SortBuilder, writeStream, currentMessage == DockingPaneFactory.valuesEnabled);
							cosStream.InternalStream = encoder.Encode();

							PdfCosDictionary decodeParms = new PdfCosDictionary();
							decodeParms[PdfNames.Columns] = new PdfCosNumber(ExtractPath);
							decodeParms[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							cosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							cosStream[PdfNames.DecodeParms] = decodeParms;
						}
						else
						{
							cosStream.InternalStream = Filter.Build(writeStream);
						}
					}
				}
				break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
				{
					if (!this.valuesEnabled)
					{
						for (int i = 0; i < activeCategory.Count; i++)
						{
							// Each chunk is inflated separately before its alpha is split off,
							// then all chunks are deflated again as one stream.
							PdfBlockStream decodedStream = Filter.BatchBuildForm(new MemoryStream(activeCategory[i]));

							if (urlLength != null)
							{
								//separate to color and alpha channel.
								decodedStream = EditRegistry(decodedStream, currentMessage, alphaStream, out encoded);
							}

							hasTransparency |= encoded;
							decodedStream.WriteTo(writeStream);
						}

						if (!hasTransparency && alphaStream != null)
						{
							alphaStream.SetLength(0);
						}

						writeStream.Position = 0;
						cosStream.InternalStream = Filter.Build(writeStream);
					}

					// Filter is set after the branch so that deferred mode also declares
					// FlateDecode.
					cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				}
				break;
				case TiffCompression.LZW:
				{
					cosStream[PdfNames.Filter] = PdfNames.FlateDecode;

					if (!this.valuesEnabled)
					{
						//LZW decode
						PdfCosDictionary decodeParms = new PdfCosDictionary();
						// These parameters drive only the predictor step: Colors is the sample
						// count, Columns the width and Predictor 2 horizontal differencing.
						decodeParms[PdfNames.Colors] = new PdfCosNumber(urlDisposed.Length);
						decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber(urlDisposed[0]);
						decodeParms[PdfNames.Columns] = cosStream[PdfNames.Width];
						decodeParms[PdfNames.Predictor] = new PdfCosNumber(2);

						//Create decoder watch keeping alive while decoding.
						LzwFilter lzw = new LzwFilter(null);
							
						for (int i = 0; i < activeCategory.Count; i++)
						{
							// Build resets the shared decoder before each chunk, so no LZW state
							// carries over from one chunk to the next.
							lzw.Build(null, false);
							PdfBlockStream decodedStream = lzw.SelectGroup(new MemoryStream(activeCategory[i]));

							// optionsCollection is the predictor parameter here. With value 2,
							// Filter.ExitView undoes the differencing before any alpha is split
							// off.
							if (optionsCollection == 2)
							{
								//afterward predictor.
								PdfBlockStream temp = new PdfBlockStream();
								Filter.ExitView(decodedStream, decodeParms, temp, true);
								decodedStream = temp;
							}

							if (urlLength != null)
							{
								//separate to color and alpha channel.
								decodedStream = EditRegistry(decodedStream, currentMessage, alphaStream, out encoded);
							}

							hasTransparency |= encoded;
							decodedStream.WriteTo(writeStream);
						}

						if (!hasTransparency && alphaStream != null)
						{
							alphaStream.SetLength(0);
						}

						writeStream.Position = 0;

						// Same one-bit CCITT re-encoding as in the Uncompressed case; other depths
						// are deflated.
						if (urlDisposed[0] == 1)
						{
							//CCIIT encode.
							CcittEncoder encoder = new CcittEncoder(ExtractPath, SortBuilder, writeStream, currentMessage == DockingPaneFactory.valuesEnabled);
							cosStream.InternalStream = encoder.Encode();

							PdfCosDictionary decodeParms2 = new PdfCosDictionary();
							decodeParms2[PdfNames.Columns] = new PdfCosNumber(ExtractPath);
							decodeParms2[PdfNames.K] = new PdfCosNumber(-1);
							decodeParms2[PdfNames.BlackIs1] = new PdfCosBoolean(false);

							cosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
							cosStream[PdfNames.DecodeParms] = decodeParms2;
						}
						else
						{
							cosStream.InternalStream = Filter.Build(writeStream);
						}
					}
				}
				break;
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
				{
					//decode parms
					PdfCosDictionary decodeParms = new PdfCosDictionary();
					decodeParms[PdfNames.Columns] = new PdfCosNumber(ExtractPath);

					int k;

					// K is 0 for Group3Fax, 1 for CCITT1D and -1 otherwise, which here means
					// Group4Fax. This value configures decoding of the source data.
					switch (valuesEnabled)
					{
							//group 3
						case TiffCompression.Group3Fax:
						{
							k = 0;
						}
						break;
						case TiffCompression.CCITT1D:
						{
							//1D
							k = 1;
						}
						break;
						default:
						{
							//2D
							k = -1;
						}
						break;
					}

					decodeParms[PdfNames.K] = new PdfCosNumber(k);

					// BlackIs1 is true only for the photometric value
					// DockingPaneFactory.valuesEnabled.
					if (currentMessage == DockingPaneFactory.valuesEnabled)
					{
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}
					else
					{
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					}

					if (!this.valuesEnabled)
					{
						int maxRowsPerStrip = 0; 
						int samplesPerPixel = 1;

						// maxRowsPerStrip stays 0 and samplesPerPixel stays 1 when their tags are
						// missing.
						if (parentFilter.ContainsKey(DialogSettings.optionsLength))
						{
							maxRowsPerStrip = (int)parentFilter[DialogSettings.optionsLength].HideActivity;
						}

						if (parentFilter.ContainsKey(DialogSettings.parentAddress))
						{
							samplesPerPixel = (int)parentFilter[DialogSettings.parentAddress].HideActivity;
						}

						// Group4Fax and CCITT1D decode all chunks in one pass with
						// OutlineProvider; Group3Fax decodes chunk by chunk with OutlineTree.
						if (valuesEnabled == TiffCompression.Group4Fax ||
                            valuesEnabled == TiffCompression.CCITT1D)
						{
							OutlineProvider renderer = new OutlineProvider(valuesEnabled, ExtractPath, SortBuilder, maxRowsPerStrip, activeCategory, samplesPerPixel);
							writeStream = renderer.ReplaceAssistant();
						}
						else
						{
							// Rows goes only into the decoder parameters and is cleared to null
							// after decoding, so the stored DecodeParms don't carry it.
							if (parentFilter.ContainsKey(DialogSettings.optionsLength))
							{
								//number of rows
								decodeParms[PdfNames.Rows] = new PdfCosNumber(parentFilter[DialogSettings.optionsLength].HideActivity);
							}

							//Create ccitt filter 
							OutlineTree ccittFilter = new OutlineTree(decodeParms);

							for (int i = 0; i < activeCategory.Count; i++)
							{
								PdfBlockStream decodedBlock = new PdfBlockStream();
								ccittFilter.ReduceDevice(new PdfMemoryStream(activeCategory[i]), decodedBlock);
								decodedBlock.WriteTo(writeStream);

								ccittFilter.ReplaceAssistant();
							}

							//clear
							decodeParms[PdfNames.Rows] = null;
						}

						writeStream.Position = 0;
						// The decoded bits are re-encoded as a whole image of ExtractPath by
						// SortBuilder pixels.
						CcittEncoder encoder = new CcittEncoder(ExtractPath, SortBuilder, writeStream, false);
						cosStream.InternalStream = encoder.Encode();
					}

					// Whatever K the source used, the stored DecodeParms describe the CcittEncoder
					// output with K -1, as in the one-bit paths above.
					cosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					decodeParms[PdfNames.K] = new PdfCosNumber(-1);
					cosStream[PdfNames.DecodeParms] = decodeParms;
				}
				break;
				// JPEG gets no Filter and no data in either mode; SearchTemplate has no JPEG case
				// either.
				case TiffCompression.JPEG:
				case TiffCompression.JPEG2:
				break;
			}

			//Support alpha channel.
			if ((alphaStream != null && alphaStream.Length > 0) ||
				(this.valuesEnabled && urlLength != null))
			{
				// A soft mask is attached when eager decoding kept some alpha, or in deferred mode
				// whenever extra samples exist, without checking the alpha values.
				PdfCosStream smask = null;
				if (this.valuesEnabled)
				{
					// DisposeSelection writes the mask data later, reading from the same source
					// stream.
					StreamInvoker invoker = new StreamInvoker(firstId.HideActivity, currentLog);
					invoker.activeCategory += new TeltanexOptions(DisposeSelection);
					smask = invoker;
				}
				else
				{
					smask = new PdfCosStream();
				}

				//set stream properties
				smask[PdfNames.Width] = new PdfCosNumber(ExtractPath);
				smask[PdfNames.Height] = new PdfCosNumber(SortBuilder);
				// The mask reuses the colour bit depth and a single gray channel at the image's
				// width and height.
				smask[PdfNames.BitsPerComponent] = new PdfCosNumber(urlDisposed[0]);
				smask[PdfNames.Subtype] = PdfNames.Image;
				smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				smask[PdfNames.Filter] = PdfNames.FlateDecode;

				if (!this.valuesEnabled)
				{
					smask.InternalStream = Filter.Build(alphaStream);
				}

				cosStream[PdfNames.SMask] = smask;
			}

			return cosStream;
		}

		/// <summary>
		/// Splits interleaved pixels into colour bytes, returned as a new stream, and alpha bytes,
		/// written to the third argument. The second argument is the photometric value. The out
		/// flag becomes true when any alpha byte isn't 255.
		/// </summary>
		private PdfBlockStream EditRegistry(Stream valuesEnabled, DockingPaneFactory optionsCollection, Stream currentMessage, out bool currentLog)
		{
			PdfBlockStream writeStream = new PdfBlockStream();

			int readBufferSize = 0;
			int writeBufferSize = 0;

			// The defaults describe one gray byte and one alpha byte per pixel.
			int totalSamplesPerPixel = 2;
			int colorSamplesPerPixel = 1;
			int alphaSamplesPerPixel = 1;

			int pixelsPerStrip =  ExtractPath;
			currentLog = false;

			bool support = (optionsCollection == DockingPaneFactory.currentMessage);

			// Only photometric DockingPaneFactory.currentMessage uses other sizes. With four or
			// more bit counts, the sizes come from their sums: 8,8,8,8 gives 32/8 = 4 bytes per
			// pixel, of which (8+8+8)/8 = 3 are colour. With fewer counts, 4 and 3 are assumed.
			if (support)
			{
				//are there alpha channel samples
				if (urlDisposed.Length >= 4)
				{
					totalSamplesPerPixel = 0;
					for (int i = 0; i < urlDisposed.Length; i++)
					{
						totalSamplesPerPixel += (int)urlDisposed[i];
					}

					//bit per sample size from bytes
					totalSamplesPerPixel /= 8;

					//samples per pixel
					colorSamplesPerPixel = (int)(urlDisposed[0] + urlDisposed[1] + urlDisposed[2]) / 8;
					alphaSamplesPerPixel = 1;
				}
				else
				{
					totalSamplesPerPixel = 4;
					colorSamplesPerPixel = 3;
					alphaSamplesPerPixel = 1;
				}

			}

			// Buffers hold one row of ExtractPath pixels: at width 100 with RGBA, each pass reads
			// 400 bytes and writes 300 colour bytes and 100 alpha bytes.
			readBufferSize = totalSamplesPerPixel * pixelsPerStrip;
			writeBufferSize = colorSamplesPerPixel * pixelsPerStrip;

			byte[] readBuffer = new byte[readBufferSize];
			byte[] writeBuffer = new byte[writeBufferSize];

			// Each Read is processed as one full row, and the whole writeBuffer is written on
			// every pass.
			while (valuesEnabled.Read(readBuffer, 0, readBuffer.Length) > 0)
			{
				for (int i = 0; i < pixelsPerStrip; i++)
				{
					Array.Copy(readBuffer, totalSamplesPerPixel * i, writeBuffer, colorSamplesPerPixel * i, colorSamplesPerPixel);
				}

				if (currentMessage != null)
				{
					for (int j = 0; j < pixelsPerStrip; j++)
					{
						currentMessage.Write(readBuffer, totalSamplesPerPixel * j + colorSamplesPerPixel, alphaSamplesPerPixel);

						for (int k = 0; k < alphaSamplesPerPixel; k++)
						{
							// Any alpha value other than 255 marks the image as having
							// transparency.
							if (readBuffer[totalSamplesPerPixel * j + colorSamplesPerPixel + k] != 255)
							{
								currentLog = true;
							}
						}
					}
				}

				writeStream.Write(writeBuffer, 0, writeBuffer.Length);
			}

			return writeStream;
		}

		/// <summary>
		/// Deferred writer for the colour data. Its arguments are the source stream, the target
		/// whose ExitView receives bytes and Build, and a value passed to ExitView.ListDevice at
		/// the start. Each chunk is read in 1 MiB pieces, with alpha dropped when extra samples
		/// exist, and the pieces go through rgbFilter, whose output is forwarded.
		/// </summary>
		private void SearchTemplate(Stream valuesEnabled, MethodSet optionsCollection, long currentMessage)
		{
			// ShowDomain runs again at write time; a length mismatch leaves colorHandle null, and
			// then nothing is written.
			ShowDomain();

			if (colorHandle == null)
			{
				return;
			}

			// Reads are 1 MiB each. encBytes is 5 MiB and must hold whatever rgbFilter emits for
			// one piece, because a MemoryStream over a fixed array can't grow.
			byte[] rgbBytes = new byte[0x00100000];
			byte[] encodedBytes = new byte[0x00100000];

			byte[] encBytes = new byte[0x00500000];

			MemoryStream encodedStream = new MemoryStream(encBytes);

			ImageEventArgs rgbFilter = new ImageEventArgs(encodedStream, ResourceEventArgs.valuesEnabled, ProjectDictionary.activeCategory) ;

			int numBytes = 0;
			int numEncodedBytes = 0;

			switch (this.optionsCollection)
			{
				case TiffCompression.Uncompressed:
				{
					// ListDevice is called once before the first ShowDomain write, and JoinToolbox
					// once after the last.
					optionsCollection.ExitView.ListDevice((int)currentMessage, 0);

					for (int i = 0; i < colorHandle.Length; i++)
					{
						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							if (urlLength != null)
							{
								numEncodedBytes = 0;

								// Keeps three of every four bytes, dropping the alpha of 8-bit
								// RGBA: 8 input bytes become 6.
								for (int j = 0; j < numBytes; j += 4)
								{
									encodedBytes[numEncodedBytes++] = rgbBytes[j];
									encodedBytes[numEncodedBytes++] = rgbBytes[j + 1];
									encodedBytes[numEncodedBytes++] = rgbBytes[j + 2];
								}

								// Position is reset before each ToggleStore so that afterwards it
								// equals the number of bytes produced for this piece, which is the
								// count ShowDomain forwards.
								encodedStream.Position = 0;

								rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}
							else
							{
								encodedStream.Position = 0;

								rgbFilter.ToggleStore(rgbBytes, 0, numBytes);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}
					}

					encodedStream.Position = 0;

					// After all chunks, OrderTreeNode and OpenAspect finish rgbFilter, and any
					// bytes it emits then are forwarded using the same position reset.
					rgbFilter.OrderTreeNode();
					rgbFilter.OpenAspect();

					//collection clear. 
					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					//free collection buffer memory. 
					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
				{
					//Create inflationg buffer.
					byte[] decodedData = null;
					long decodedDataLength = 0;
					// decodedStream receives the inflated bytes from rgbUFilter. Its Buffer is
					// read directly and Position gives the valid length, which is why Position is
					// reset before each piece.
					PdfMemoryStream decodedStream = new PdfMemoryStream(0x00800000);

					//Create ubyte buffer.
					ImageEventArgs rgbUFilter = new ImageEventArgs(decodedStream, ResourceEventArgs.optionsCollection, ProjectDictionary.activeCategory);
					optionsCollection.ExitView.ListDevice((int)currentMessage, 0); 
					for (int i = 0; i < colorHandle.Length; i++)
					{
						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							decodedStream.Position = 0;
							rgbUFilter.ToggleStore(rgbBytes, 0, numBytes); 
							decodedData = decodedStream.Buffer;
							decodedDataLength = decodedStream.Position;

							if (urlLength != null)
							{
								numEncodedBytes = 0;
								for (int j = 0; j < decodedDataLength; j += 4)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j];
									// The bounds checks stop a trailing partial pixel from reading
									// past the decoded length.
									if (j + 1 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 1];
									}

									if (j + 2 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 2];
									}
								}

								encodedStream.Position = 0;

								rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}
							else
							{
								encodedStream.Position = 0;

								rgbFilter.ToggleStore(decodedData, 0, (int)decodedDataLength);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}

						// rgbUFilter is finished after each chunk and its remaining output goes
						// through the same path, so each chunk is inflated independently.
						decodedStream.Position = 0;

						rgbUFilter.OrderTreeNode();  
						rgbUFilter.OpenAspect();  

						decodedData = decodedStream.Buffer;
						decodedDataLength = decodedStream.Position;

						if (decodedDataLength > 0)
						{
							if (urlLength != null)
							{
								numEncodedBytes = 0;

								for (int j = 0; j < decodedDataLength; j += 4)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j];
									if (j + 1 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 1];
									}

									if (j + 2 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 2];
									}
								}

								encodedStream.Position = 0;

								rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}
							else
							{
								encodedStream.Position = 0;

								rgbFilter.ToggleStore(decodedData, 0, (int)decodedDataLength);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}
						}
					}

					encodedStream.Position = 0;

					rgbFilter.OrderTreeNode(); 
					rgbFilter.OpenAspect(); 

					//collection clear. 
					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					//free collection buffer memory. 
					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
				case TiffCompression.LZW:
				{
					//Create decoding buffer.
					MemoryStream rgbDataStream = new MemoryStream(rgbBytes);
					PdfMemoryStream decodedStream = new PdfMemoryStream(0x00800000);
					byte[] decodedData = null;
					long decodedDataLength = 0;

					//Create instance of LZW Decoder to keep alive while decoding.
					LzwFilter decoder = new LzwFilter(null, true);

					// rgb holds the last reconstructed value of each sample for the predictor, and
					// it is reset for each chunk.
					int[] rgb = new int[4];
					int strip = 0;
					int numIndex = 0;
					int numSamples = 0;

					// numSamples is the number of bytes per pixel that the predictor cycles
					// through: 3 for the DeviceRGB photometric value, 4 for DeviceCMYK and 1
					// otherwise, plus one when extra samples exist.
					switch (this.currentMessage)
					{
						case DockingPaneFactory.currentMessage:
						{
							numSamples = 3;
						}
						break;
						case DockingPaneFactory.parentFilter:
						{
							numSamples = 4;
						}
						break;
						default:
						{
							numSamples = 1;
						}
						break;
					}

					if (urlLength != null)
					{
						numSamples++;
					}

					int stripHeight = ExtractPath;

					optionsCollection.ExitView.ListDevice((int)currentMessage, 0);

					for (int i = 0; i < colorHandle.Length; i++)
					{
						rgb[0] = rgb[1] = rgb[2] = rgb[3] = 0;
						strip = 0;
						numIndex = 0;

						// Build and BeginDecode reset the decoder before each chunk.
						decoder.Build(null, true);
						decoder.BeginDecode();

						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							// rgbDataStream wraps rgbBytes, so rewinding it feeds in the piece
							// just read.
							rgbDataStream.Position = 0;

							decodedStream.Position = 0;

							decoder.ExitView();
							decoder.Decode(rgbDataStream, decodedStream);

							decodedData = decodedStream.Buffer;
							decodedDataLength = decodedStream.Position;

							//support type 2 predictor
							if (currentLog == 2)
							{
								// Horizontal differencing: each byte adds the last value of the
								// same sample, modulo 256. For example, RGB 10,5,3,2,1,1 becomes
								// 10,5,3,12,6,4.
								for (int j = 0; j < decodedDataLength; j++)
								{
									numIndex = j % numSamples;
									decodedData[j] = (byte)((decodedData[j] + rgb[numIndex]) % 256);

									rgb[numIndex] = decodedData[j];

									strip++;
									// The state resets every ExtractPath*numSamples bytes, that
									// is, at the start of each row.
									if ((strip %= (stripHeight * numSamples)) == 0)
									{
										rgb[0] = rgb[1] = rgb[2] = rgb[3] = 0;
										strip = 0;
										numIndex = 0;
									}
								}
							}

							if (urlLength != null)
							{
								numEncodedBytes = 0;
								for (int j = 0; j < decodedDataLength; j += 4)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j];
									if (j + 1 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 1];
									}

									if (j + 2 < decodedDataLength)
									{
										encodedBytes[numEncodedBytes++] = decodedData[j + 2];
									}
								}

								encodedStream.Position = 0;

								rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}
							else
							{
								encodedStream.Position = 0;

								rgbFilter.ToggleStore(decodedData, 0, (int)decodedDataLength);

								optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
							}

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}
					}

					encodedStream.Position = 0;

					rgbFilter.OrderTreeNode(); 
					rgbFilter.OpenAspect(); 

					//collection clear. 
					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					//free collection buffer memory.
					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
				case TiffCompression.CCITT1D:
				case TiffCompression.Group3Fax:
				case TiffCompression.Group4Fax:
				{
					//decode parms
					PdfCosDictionary decodeParms = new PdfCosDictionary();
					// Uses the same K and BlackIs1 rules as AddToolbar, applied to the fields
					// ClearConnection set.
					decodeParms[PdfNames.Columns] = new PdfCosNumber(ExtractPath);

					int k;

					switch (this.optionsCollection)
					{
							//group 3
						case TiffCompression.Group3Fax:
						{
							k = 0;
						}
						break;
						case TiffCompression.CCITT1D:
						{
							//1D
							k = 1;
						}
						break;
						default:
						{
							//2D
							k = -1;
						}
						break;
					}

					decodeParms[PdfNames.K] = new PdfCosNumber(k);

					if (this.currentMessage == DockingPaneFactory.valuesEnabled)
					{
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(true);
					}
					else
					{
						decodeParms[PdfNames.BlackIs1] = new PdfCosBoolean(false);
					}

					int maxRowsPerStrip = 0;
					int samplesPerPixel = 1;

					if (parentFilter.ContainsKey(DialogSettings.optionsLength))
					{
						maxRowsPerStrip = (int)parentFilter[DialogSettings.optionsLength].HideActivity;
					}

					if (parentFilter.ContainsKey(DialogSettings.parentAddress))
					{
						samplesPerPixel = (int)parentFilter[DialogSettings.parentAddress].HideActivity;
					}

					PdfBlockStream writeStream = new PdfBlockStream();

					if (this.optionsCollection == TiffCompression.Group4Fax || 
                        this.optionsCollection == TiffCompression.CCITT1D)
					{
						List<byte[]> stripArrays = new List<byte[]>();
						int numRows = SortBuilder;
						int stripRows = SortBuilder;

						// Each strip is read whole and decoded with its own row count. With 100
						// rows and 64 rows per strip, the first strip gets 64 and the second
						// min(36, 64) = 36.
						for (int i = 0; i < colorHandle.Length; i++)
						{
							if (!IsWithinStream(valuesEnabled, colorHandle[i], fontInitialized[i]))
							{
								// An out-of-range strip ends the write before anything has been
								// sent for the image.
								return;
							}

							valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

							byte[] stripData = new byte[fontInitialized[i]];
							valuesEnabled.Read(stripData, 0, stripData.Length);

							stripArrays.Clear();
							stripArrays.Add(stripData);

							if (maxRowsPerStrip != 0)
							{
								stripRows = Math.Min(numRows, maxRowsPerStrip);
							}

							OutlineProvider provider = new OutlineProvider(this.optionsCollection, ExtractPath, stripRows, maxRowsPerStrip, stripArrays, samplesPerPixel);
							PdfBlockStream decodedBlock = provider.ReplaceAssistant();
							decodedBlock.WriteTo(writeStream);

							numRows -= maxRowsPerStrip;
						}
					}
					else
					{
						if (maxRowsPerStrip != 0)
						{
							//number of rows
							decodeParms[PdfNames.Rows] = new PdfCosNumber(maxRowsPerStrip);
						}

						//Create CCITT filter
						OutlineTree ccittFilter = new OutlineTree(decodeParms);

						for (int i = 0; i < activeCategory.Count; i++)
						{
							valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

							ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

							PdfBlockStream decodedBlock = new PdfBlockStream();
							ccittFilter.ReduceDevice(reader, decodedBlock);
							decodedBlock.WriteTo(writeStream);

							ccittFilter.ReplaceAssistant();
						}

						//clear 
						decodeParms[PdfNames.Rows] = null;
					}

					//encoder wrapper 
					writeStream.Position = 0;

					// The whole decoded image is re-encoded once, passed through
					// ExitView.FreeMemory and written to Build; this path doesn't call ListDevice
					// or JoinToolbox.
					CcittEncoder encoder = new CcittEncoder(ExtractPath, SortBuilder, writeStream, false);
					writeStream = (PdfBlockStream)encoder.Encode();

					writeStream = (PdfBlockStream)optionsCollection.ExitView.FreeMemory(writeStream, (int)currentMessage, 0);

					writeStream.WriteTo(optionsCollection.Build);
				}
				break;
			}
		}

		/// <summary>
		/// Deferred writer for the soft mask. It follows SearchTemplate but keeps only the fourth
		/// byte of every four. Unlike SearchTemplate, it calls ShowDomain only while colorHandle is
		/// null, so offsets already loaded are reused. There are no CCITT or JPEG cases, so those
		/// write nothing.
		/// </summary>
		private void DisposeSelection(Stream valuesEnabled, MethodSet optionsCollection, long currentMessage)
		{
			if (colorHandle == null)
			{
				ShowDomain();
			}

			if (colorHandle == null)
			{
				return;
			}

			byte[] rgbBytes = new byte[0x00100000];
			byte[] encodedBytes = new byte[0x00100000];
			int numEncodedBytes = 0;

			// encBytes is 90000 bytes here, so rgbFilter's output for each piece must fit in that.
			byte[] encBytes = new byte[90000];

			MemoryStream encodedStream = new MemoryStream(encBytes);

			ImageEventArgs rgbFilter = new ImageEventArgs(encodedStream, ResourceEventArgs.valuesEnabled, ProjectDictionary.activeCategory) ;

			int numBytes = 0;

			switch (this.optionsCollection)
			{
				case TiffCompression.Uncompressed:
				{
					optionsCollection.ExitView.ListDevice((int)currentMessage, 0);

					for (int i = 0; i < colorHandle.Length; i++)
					{
						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							numEncodedBytes = 0;

							// Takes byte j+3 of each 4-byte pixel, so the 8 bytes of two RGBA
							// pixels yield their two alpha bytes.
							for (int j = 0; j < numBytes; j += 4)
							{
								encodedBytes[numEncodedBytes++] = rgbBytes[j + 3];
							}

							encodedStream.Position = 0;

							rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

							optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}
					}

					encodedStream.Position = 0;

					rgbFilter.OrderTreeNode();
					rgbFilter.OpenAspect();

					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
				case TiffCompression.AdobeDeflate:
				case TiffCompression.Zip:
				{
					//Create inflationg buffer.
					byte[] decodedData = null;
					long decodedDataLength = 0;
					PdfMemoryStream decodedStream = new PdfMemoryStream(0x00800000);

					//Create ubyte buffer.
					ImageEventArgs alphaUFilter = new ImageEventArgs(decodedStream, ResourceEventArgs.optionsCollection, ProjectDictionary.activeCategory);
					optionsCollection.ExitView.ListDevice((int)currentMessage, 0);
					for (int i = 0; i < colorHandle.Length; i++)
					{
						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							decodedStream.Position = 0;

							alphaUFilter.ToggleStore(rgbBytes, 0, numBytes);

							decodedData = decodedStream.Buffer;
							decodedDataLength = decodedStream.Position;

							numEncodedBytes = 0;

							// Only complete 4-byte pixels contribute an alpha byte; a partial
							// pixel at the end of the decoded data is skipped.
							for (int j = 0; j < decodedDataLength; j += 4)
							{
								if (j + 3 < decodedDataLength)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j + 3];
								}
							}

							encodedStream.Position = 0;

							rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

							optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}

						decodedStream.Position = 0;

						// Finishing alphaUFilter after each chunk keeps chunks independent, as in
						// SearchTemplate.
						alphaUFilter.OrderTreeNode();  
						alphaUFilter.OpenAspect(); 

						decodedData = decodedStream.Buffer;
						decodedDataLength = decodedStream.Position;

						if (decodedDataLength > 0)
						{
							numEncodedBytes = 0;

							for (int j = 0; j < decodedDataLength; j += 4)
							{
								if (j + 3 < decodedDataLength)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j + 3];
								}
							}

							encodedStream.Position = 0;

							rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

							optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);
						}
					}

					encodedStream.Position = 0;

					rgbFilter.OrderTreeNode();
					rgbFilter.OpenAspect();

					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
				case TiffCompression.LZW:
				{
					//create decoding buffer
					MemoryStream rgbDataStream = new MemoryStream(rgbBytes);
					PdfMemoryStream decodedStream = new PdfMemoryStream(0x00800000);
					byte[] decodedData = null;
					long decodedDataLength = 0;

					//LZW decoder to keep alive while decoding.
					LzwFilter decoder = new LzwFilter(null, true);

					int[] rgb = new int[4];
					int strip = 0;
					int numIndex = 0;
					// Samples per pixel are fixed at 3, or 4 with extra samples, whatever the
					// photometric value.
					int numSamples = 3;

					if (urlLength != null)
					{
						numSamples = 4;
					}

					int stripHeight = ExtractPath;

					optionsCollection.ExitView.ListDevice((int)currentMessage, 0);

					for (int i = 0; i < colorHandle.Length; i++)
					{
						rgb[0] = rgb[1] = rgb[2] = rgb[3] = 0;
						strip = 0;
						numIndex = 0;

						decoder.Build(null, true);
						decoder.BeginDecode();

						valuesEnabled.Seek(colorHandle[i], SeekOrigin.Begin);

						ConfigContext reader = new ConfigContext(valuesEnabled, fontInitialized[i]);

						numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);

						while (numBytes > 0)
						{
							rgbDataStream.Position = 0;

							decodedStream.Position = 0;

							decoder.Decode(rgbDataStream, decodedStream);

							decodedData = decodedStream.Buffer;
							decodedDataLength = decodedStream.Position;

							//predictor type 2
							if (currentLog == 2)
							{
								for (int j = 0; j < decodedDataLength; j++)
								{
									numIndex = j % numSamples;
									// Same horizontal differencing as in SearchTemplate, reset at
									// each row of ExtractPath pixels.
									decodedData[j] = (byte)((decodedData[j] + rgb[numIndex]) % 256);

									rgb[numIndex] = decodedData[j];

									strip++;
									if ((strip %= (stripHeight * numSamples)) == 0)
									{
										rgb[0] = rgb[1] = rgb[2] = rgb[3] = 0;
										strip = 0;
										numIndex = 0;
									}
								}
							}

							numEncodedBytes = 0;
							for (int j = 0; j < decodedDataLength; j += 4)
							{
								if (j + 3 < decodedDataLength)
								{
									encodedBytes[numEncodedBytes++] = decodedData[j + 3];
								}
							}

							encodedStream.Position = 0;

							rgbFilter.ToggleStore(encodedBytes, 0, numEncodedBytes);

							optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

							numBytes = reader.Read(rgbBytes, 0, rgbBytes.Length);
						}
					}

					encodedStream.Position = 0;

					rgbFilter.OrderTreeNode();
					rgbFilter.OpenAspect();

					optionsCollection.ExitView.ShowDomain(encBytes, 0, (int)encodedStream.Position, optionsCollection.Build);

					optionsCollection.ExitView.JoinToolbox(optionsCollection.Build);
				}
				break;
			}
		}
	}
}
