/*
 * Turns one TIFF image directory, held as a map from tag keys to entries, into a PDF image XObject
 * with an optional soft mask. Helper methods read array-valued entries from the site's stream into
 * fields: strip offsets and byte counts, per-sample bit depths, extra samples and a 16-bit colour
 * table. HideTeltanex then builds the PDF stream from those fields. When the constructor flag is
 * false, strip bytes are loaded into memory and re-encoded at once. When it is true, the stream
 * objects carry callbacks that re-read the strips from a given stream and write the output later:
 * GenerateImage for the image and AllocateCondition for the mask. All state lives in instance
 * fields shared by these steps, so one instance serves one image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Mono
{
	/// <summary>
	/// None of the readers is called from within this class, so the map behind ReplaceGroup must be
	/// filled and ResolveAspect, CloseDockingPane, Enable and SortBuilder run before HideTeltanex.
	/// AllocateMethod reads the _filterHeader, _rootTimer, _colorCount and strip-list fields that
	/// those calls set.
	/// </summary>
	internal class OutlineService
	{
		/// <summary>
		/// When true, output is deferred: AllocateMethod returns DatabaseStream objects whose
		/// callbacks stream the data later, and no strip bytes are decoded here.
		/// </summary>
		private bool _syncObjectHandle;

		/// <summary>
		/// Compression value stored by HideTeltanex, Uncompressed when that entry is absent; it
		/// selects the branch taken later in GenerateImage and AllocateCondition.
		/// </summary>
		private TiffCompression _firstNode;

		/// <summary>
		/// Colour model stored by HideTeltanex; it decides the PDF colour space, the pixel layout
		/// in EnableAssembly and the samples per pixel used to undo differencing in GenerateImage.
		/// </summary>
		private TeltanexContext _nodeInstance;

		/// <summary>
		/// Set to 1 by HideTeltanex unless an entry gives another value. The value 2 makes the
		/// deferred LZW paths undo byte differencing and the eager LZW path apply Predictor 2.
		/// </summary>
		private int _handlerID;

		/// <summary>
		/// Image source: every offset here refers to its DisposeMethod stream, and its
		/// DeployDatabase and ListPage read the next array value from that stream.
		/// </summary>
		private ImageSite _nodeID;

		/// <summary>
		/// Entries keyed by tag. An entry's DisposeMethod holds the value itself when UncheckNode
		/// is 1, and otherwise the stream offset of UncheckNode values.
		/// </summary>
		private Dictionary<TreeNodeLoader, DomainInfo> _lastCaption;

		/// <summary>
		/// Offsets filled by AttachConfig. Null means the ranges are unavailable or inconsistent,
		/// and the callbacks then write nothing.
		/// </summary>
		private uint[] _optionsLength;

		/// <summary>
		/// Byte counts, paired index by index with _optionsLength.
		/// </summary>
		private uint[] _outputList;

		/// <summary>
		/// Strip bytes read in order by ReduceResource and consumed by the eager paths of
		/// AllocateMethod.
		/// </summary>
		private List<byte[]> _nodePosition;

		/// <summary>
		/// Byte ranges read by ClearServer from its own pair of offset and count entries.
		/// </summary>
		private List<byte[]> _nodeAvailable;

		/// <summary>
		/// Colour table as interleaved RGB byte triplets, built by Enable.
		/// </summary>
		private byte[] _colorCount;

		/// <summary>
		/// One bit depth per sample. Element 0 is used as BitsPerComponent everywhere, and the
		/// array length is the Colors value for the LZW predictor.
		/// </summary>
		private uint[] _filterHeader;

		/// <summary>
		/// Extra-sample values from CloseDockingPane; any non-null value makes the code split off
		/// one byte per pixel for a soft mask.
		/// </summary>
		private uint[] _rootTimer;

		internal Dictionary<TreeNodeLoader, DomainInfo> ReplaceGroup => _lastCaption;

		internal List<byte[]> ResolveActivity => _nodePosition;

		internal List<byte[]> UncheckGroup => _nodeAvailable;

		internal byte[] FindPlugin
		{
			get
			{
				return _colorCount;
			}
			set
			{
				_colorCount = value;
			}
		}

		internal uint[] DisableDevice
		{
			get
			{
				return _filterHeader;
			}
			set
			{
				_filterHeader = value;
			}
		}

		internal uint[] NavigateLine
		{
			get
			{
				return _rootTimer;
			}
			set
			{
				_rootTimer = value;
			}
		}

		internal int ExitActivity
		{
			get
			{
				// Returns -1 when the entry is absent. AllocateMethod uses this value as the image
				// Width and as the CCITT column count.
				int result = -1;
				if (_lastCaption.ContainsKey(TreeNodeLoader.nodeInstance))
				{
					result = (int)_lastCaption[TreeNodeLoader.nodeInstance].DisposeMethod;
				}
				return result;
			}
		}

		internal int CloneReference
		{
			get
			{
				// Same lookup, used as the image Height and the CCITT row total; returns -1 when
				// the entry is absent.
				int result = -1;
				if (_lastCaption.ContainsKey(TreeNodeLoader.handlerID))
				{
					result = (int)_lastCaption[TreeNodeLoader.handlerID].DisposeMethod;
				}
				return result;
			}
		}

		internal double TestAction
		{
			get
			{
				double result = 0.0;
				if (_lastCaption.ContainsKey(TreeNodeLoader.containerLength))
				{
					// The stored double is cast to int before widening back, so any fraction is
					// dropped: 72.5 yields 72.0. Returns 0.0 when the entry is absent.
					result = (int)_lastCaption[TreeNodeLoader.containerLength].SelectTreeNode;
				}
				return result;
			}
		}

		internal double ListBuilder
		{
			get
			{
				double result = 0.0;
				if (_lastCaption.ContainsKey(TreeNodeLoader.nextGenerator))
				{
					// Same truncation through int as TestAction.
					result = (int)_lastCaption[TreeNodeLoader.nextGenerator].SelectTreeNode;
				}
				return result;
			}
		}

		internal int NavigatePage
		{
			get
			{
				// Returns -1 when the entry is missing, like the other integer lookups.
				int result = -1;
				if (_lastCaption.ContainsKey(TreeNodeLoader.idDisposed))
				{
					result = (int)_lastCaption[TreeNodeLoader.idDisposed].DisposeMethod;
				}
				return result;
			}
		}

		internal int CleanSolution
		{
			get
			{
				int result = -1;
				if (_lastCaption.ContainsKey(TreeNodeLoader.wrapperLength))
				{
					result = (int)_lastCaption[TreeNodeLoader.wrapperLength].DisposeMethod;
				}
				return result;
			}
		}

		/// <summary>
		/// Only the map and the two strip lists are created here. The array fields stay null until
		/// their readers run, and null carries meaning for _filterHeader, _rootTimer, _colorCount
		/// and _optionsLength.
		/// </summary>
		internal OutlineService(ImageSite syncObjectHandle, bool firstNode)
		{
			_nodeID = syncObjectHandle;
			_syncObjectHandle = firstNode;
			_lastCaption = new Dictionary<TreeNodeLoader, DomainInfo>();
			_nodePosition = new List<byte[]>();
			_nodeAvailable = new List<byte[]>();
		}

		/// <summary>
		/// Picks one of two range sources. The namesCache/addressInitialized pair takes priority
		/// and fills _nodeAvailable; otherwise the urlInstance/activeNode pair fills _nodePosition.
		/// With neither pair present, nothing is read.
		/// </summary>
		internal void SortBuilder()
		{
			if (_lastCaption.ContainsKey(TreeNodeLoader.namesCache) && _lastCaption.ContainsKey(TreeNodeLoader.addressInitialized))
			{
				ClearServer();
			}
			else if (_lastCaption.ContainsKey(TreeNodeLoader.urlInstance) && _lastCaption.ContainsKey(TreeNodeLoader.activeNode))
			{
				ReduceResource();
			}
		}

		internal void ClearServer()
		{
			if (!_lastCaption.ContainsKey(TreeNodeLoader.namesCache) || !_lastCaption.ContainsKey(TreeNodeLoader.addressInitialized))
			{
				return;
			}
			DomainInfo domainInfo = _lastCaption[TreeNodeLoader.namesCache];
			// A single value lives inline in DisposeMethod, so only an out-of-line array is
			// bounds-checked. The check assumes two bytes per value, so 10 values need 20 bytes
			// after the offset.
			if (domainInfo.UncheckNode != 1 && !WithinStream(domainInfo.DisposeMethod, 2L * domainInfo.UncheckNode, _nodeID.DisposeMethod.Length))
			{
				return;
			}
			uint[] array = new uint[domainInfo.UncheckNode];
			if (array.Length == 1)
			{
				array[0] = domainInfo.DisposeMethod;
			}
			else
			{
				_nodeID.DisposeMethod.Seek(domainInfo.DisposeMethod, SeekOrigin.Begin);
				for (int i = 0; i < array.Length; i++)
				{
					// DeployDatabase is used unless DisconnectFile equals
					// PartitionDictionary.nodeInstance, in which case ListPage reads the value.
					array[i] = ((domainInfo.DisconnectFile != PartitionDictionary.nodeInstance) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
				}
			}
			DomainInfo domainInfo2 = _lastCaption[TreeNodeLoader.addressInitialized];
			if (domainInfo2.UncheckNode != 1 && !WithinStream(domainInfo2.DisposeMethod, 2L * domainInfo2.UncheckNode, _nodeID.DisposeMethod.Length))
			{
				return;
			}
			uint[] array2 = new uint[domainInfo2.UncheckNode];
			if (array2.Length == 1)
			{
				array2[0] = domainInfo2.DisposeMethod;
			}
			else
			{
				_nodeID.DisposeMethod.Seek(domainInfo2.DisposeMethod, SeekOrigin.Begin);
				for (int j = 0; j < array2.Length; j++)
				{
					array2[j] = ((domainInfo2.DisconnectFile != PartitionDictionary.nodeInstance) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
				}
			}
			// Offsets and counts must pair up; if their lengths differ, no range is read.
			if (array2.Length != array.Length)
			{
				return;
			}
			for (int k = 0; k < array.Length; k++)
			{
				// Reading stops at the first range that falls outside the stream or reads short.
				// Ranges already added before it are kept.
				if (!WithinStream(array[k], array2[k], _nodeID.DisposeMethod.Length))
				{
					break;
				}
				byte[] array3 = new byte[array2[k]];
				_nodeID.DisposeMethod.Seek(array[k], SeekOrigin.Begin);
				if (_nodeID.DisposeMethod.Read(array3, 0, array3.Length) != array3.Length)
				{
					break;
				}
				_nodeAvailable.Add(array3);
			}
		}

		/// <summary>
		/// Fills _optionsLength and _outputList from the urlInstance and activeNode entries in the
		/// same way ClearServer reads its pair. The results stay in fields so the deferred
		/// callbacks can reuse them. Every failed check leaves _optionsLength null, which is the
		/// only failure signal.
		/// </summary>
		private void AttachConfig()
		{
			if (!_lastCaption.ContainsKey(TreeNodeLoader.urlInstance) || !_lastCaption.ContainsKey(TreeNodeLoader.activeNode))
			{
				return;
			}
			DomainInfo domainInfo = _lastCaption[TreeNodeLoader.urlInstance];
			if (domainInfo.UncheckNode != 1 && !WithinStream(domainInfo.DisposeMethod, 2L * domainInfo.UncheckNode, _nodeID.DisposeMethod.Length))
			{
				_optionsLength = null;
				return;
			}
			_optionsLength = new uint[domainInfo.UncheckNode];
			if (_optionsLength.Length == 1)
			{
				_optionsLength[0] = domainInfo.DisposeMethod;
			}
			else
			{
				_nodeID.DisposeMethod.Seek(domainInfo.DisposeMethod, SeekOrigin.Begin);
				for (int i = 0; i < _optionsLength.Length; i++)
				{
					_optionsLength[i] = ((domainInfo.DisconnectFile != PartitionDictionary.nodeInstance) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
				}
			}
			DomainInfo domainInfo2 = _lastCaption[TreeNodeLoader.activeNode];
			if (domainInfo2.UncheckNode != 1 && !WithinStream(domainInfo2.DisposeMethod, 2L * domainInfo2.UncheckNode, _nodeID.DisposeMethod.Length))
			{
				_optionsLength = null;
				return;
			}
			_outputList = new uint[domainInfo2.UncheckNode];
			if (_outputList.Length == 1)
			{
				_outputList[0] = domainInfo2.DisposeMethod;
			}
			else
			{
				_nodeID.DisposeMethod.Seek(domainInfo2.DisposeMethod, SeekOrigin.Begin);
				for (int j = 0; j < _outputList.Length; j++)
				{
					_outputList[j] = ((domainInfo2.DisconnectFile != PartitionDictionary.nodeInstance) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
				}
			}
			// Mismatched lengths also clear _optionsLength, so callers only need to test that one
			// field.
			if (_outputList.Length != _optionsLength.Length)
			{
				_optionsLength = null;
			}
		}

		/// <summary>
		/// Eager loading: reads each range into memory and appends it to _nodePosition in order. It
		/// stops at the first out-of-range or short read and returns quietly when AttachConfig
		/// failed.
		/// </summary>
		private void ReduceResource()
		{
			AttachConfig();
			if (_optionsLength == null)
			{
				return;
			}
			for (int i = 0; i < _optionsLength.Length; i++)
			{
				if (!WithinStream(_optionsLength[i], _outputList[i], _nodeID.DisposeMethod.Length))
				{
					break;
				}
				byte[] array = new byte[(int)_outputList[i]];
				_nodeID.DisposeMethod.Seek(_optionsLength[i], SeekOrigin.Begin);
				if (_nodeID.DisposeMethod.Read(array, 0, array.Length) != array.Length)
				{
					break;
				}
				// When the first bit depth is 16 and the site is a RegistryScope, the two bytes of
				// each sample are exchanged, so 0x12 0x34 becomes 0x34 0x12. An odd trailing byte
				// stays in place.
				if (_filterHeader != null && _filterHeader[0] == 16L && _nodeID is RegistryScope)
				{
					int num = array.Length >> 1;
					for (int j = 0; j < num; j++)
					{
						byte b = array[j << 1];
						array[j << 1] = array[(j << 1) + 1];
						array[(j << 1) + 1] = b;
					}
				}
				_nodePosition.Add(array);
			}
		}

		/// <summary>
		/// The test is written as count &lt;= size - offset so that offset + count is never
		/// computed and cannot overflow. For offset 100, count 50 and size 120 it checks 50 &lt;=
		/// 20, which is false. A zero count at offset == size passes.
		/// </summary>
		private static bool WithinStream(long offset, long count, long size)
		{
			return offset >= 0 && count >= 0 && offset <= size && count <= size - offset;
		}

		/// <summary>
		/// Reads the colour table as three consecutive runs of 16-bit big-endian values and
		/// interleaves them as RGB triplets. Values above 255 are scaled by 255/65535 and rounded:
		/// 32768 gives 127.50 + 0.5, so 128. Values up to 255 are kept unchanged. If the count is
		/// not divisible by 3, the trailing bytes stay 0.
		/// </summary>
		internal void Enable()
		{
			if (!_lastCaption.ContainsKey(TreeNodeLoader.currentWindow))
			{
				return;
			}
			DomainInfo domainInfo = _lastCaption[TreeNodeLoader.currentWindow];
			_colorCount = new byte[domainInfo.UncheckNode];
			// Entries per component; each of the three loops below reads one run of this length.
			int num = domainInfo.UncheckNode / 3;
			_nodeID.DisposeMethod.Seek(domainInfo.DisposeMethod, SeekOrigin.Begin);
			byte[] array = new byte[2];
			for (int i = 0; i < num; i++)
			{
				_nodeID.DisposeMethod.Read(array, 0, array.Length);
				int num2 = 256 * array[0] + array[1];
				_colorCount[i * 3] = ((num2 > 255) ? ((byte)((double)(255 * num2) / 65535.0 + 0.5)) : ((byte)num2));
			}
			for (int j = 0; j < num; j++)
			{
				_nodeID.DisposeMethod.Read(array, 0, array.Length);
				int num3 = 256 * array[0] + array[1];
				_colorCount[j * 3 + 1] = ((num3 > 255) ? ((byte)((double)(255 * num3) / 65535.0 + 0.5)) : ((byte)num3));
			}
			for (int k = 0; k < num; k++)
			{
				int num4 = _nodeID.DisposeMethod.Read(array, 0, array.Length);
				int num5 = 256 * array[0] + array[1];
				_colorCount[k * 3 + 2] = ((num5 > 255) ? ((byte)((double)(255 * num5) / 65535.0 + 0.5)) : ((byte)num5));
			}
		}

		/// <summary>
		/// Reads the bit depths, taking a single value inline. Out-of-line values use
		/// DeployDatabase only when DisconnectFile equals PartitionDictionary.firstNode.
		/// </summary>
		internal void ResolveAspect()
		{
			if (!_lastCaption.ContainsKey(TreeNodeLoader.nodeID))
			{
				return;
			}
			DomainInfo domainInfo = _lastCaption[TreeNodeLoader.nodeID];
			if (domainInfo.UncheckNode == 1)
			{
				_filterHeader = new uint[1];
				_filterHeader[0] = domainInfo.DisposeMethod;
				return;
			}
			_nodeID.DisposeMethod.Seek(domainInfo.DisposeMethod, SeekOrigin.Begin);
			_filterHeader = new uint[domainInfo.UncheckNode];
			for (int i = 0; i < domainInfo.UncheckNode; i++)
			{
				_filterHeader[i] = ((domainInfo.DisconnectFile == PartitionDictionary.firstNode) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
			}
		}

		/// <summary>
		/// Reads extra-sample values into _rootTimer the same way ResolveAspect reads bit depths.
		/// </summary>
		internal void CloseDockingPane()
		{
			if (!_lastCaption.ContainsKey(TreeNodeLoader.rootGenerator))
			{
				return;
			}
			DomainInfo domainInfo = _lastCaption[TreeNodeLoader.rootGenerator];
			if (domainInfo.UncheckNode == 1)
			{
				_rootTimer = new uint[1];
				_rootTimer[0] = domainInfo.DisposeMethod;
				return;
			}
			_nodeID.DisposeMethod.Seek(domainInfo.DisposeMethod, SeekOrigin.Begin);
			_rootTimer = new uint[domainInfo.UncheckNode];
			for (int i = 0; i < domainInfo.UncheckNode; i++)
			{
				_rootTimer[i] = ((domainInfo.DisconnectFile == PartitionDictionary.firstNode) ? _nodeID.DeployDatabase() : _nodeID.ListPage());
			}
		}

		/// <summary>
		/// Builds the image XObject and assigns its ColorSpace. The colour-model entry is required,
		/// and its absence throws TiffDecodeException. The compression and _handlerID values go
		/// into fields because the deferred callbacks read them after this method returns.
		/// </summary>
		internal PdfCosStream HideTeltanex(bool syncObjectHandle)
		{
			DomainInfo domainInfo = null;
			_nodeInstance = TeltanexContext.syncObjectHandle;
			if (!_lastCaption.ContainsKey(TreeNodeLoader.optionsLength))
			{
				throw new TiffDecodeException(ClientSettings.CloneDirectory(27512));
			}
			domainInfo = _lastCaption[TreeNodeLoader.optionsLength];
			_nodeInstance = (TeltanexContext)domainInfo.DisposeMethod;
			_firstNode = TiffCompression.Uncompressed;
			if (_lastCaption.ContainsKey(TreeNodeLoader.lastCaption))
			{
				DomainInfo domainInfo2 = _lastCaption[TreeNodeLoader.lastCaption];
				_firstNode = (TiffCompression)domainInfo2.DisposeMethod;
			}
			_handlerID = 1;
			if (_lastCaption.ContainsKey(TreeNodeLoader.timerAvailable))
			{
				DomainInfo domainInfo3 = _lastCaption[TreeNodeLoader.timerAvailable];
				_handlerID = (int)domainInfo3.DisposeMethod;
			}
			PdfCosStream result = AllocateMethod(_firstNode, _handlerID, _nodeInstance, syncObjectHandle);
			switch (_nodeInstance)
			{
			case TeltanexContext.syncObjectHandle:
			case TeltanexContext.firstNode:
				result[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				break;
			case TeltanexContext.nodeInstance:
				result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
				break;
			case TeltanexContext.handlerID:
				// An Indexed colour space needs the table; without one the image falls back to
				// DeviceGray.
				if (_colorCount != null)
				{
					PdfCosStream pdfCosStream = new PdfCosStream();
					pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
					pdfCosStream.InternalStream = Filter.UncheckNode(new MemoryStream(_colorCount));
					PdfCosArray pdfCosArray = new PdfCosArray();
					pdfCosArray.Add(PdfNames.Indexed);
					pdfCosArray.Add(PdfNames.DeviceRGB);
					// The highest index is entries minus one: a 768-byte table holds 256 entries,
					// giving 255.
					pdfCosArray.Add(new PdfCosNumber(_colorCount.Length / 3 - 1));
					pdfCosArray.Add(pdfCosStream);
					result[PdfNames.ColorSpace] = pdfCosArray;
				}
				else
				{
					result[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				}
				break;
			case TeltanexContext.lastCaption:
				result[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
				break;
			}
			return result;
		}

		/// <summary>
		/// Creates the image stream and picks filters by compression. In eager mode the strips in
		/// _nodePosition are decoded, split from extra samples when _rootTimer is set, and
		/// re-encoded. In deferred mode only the dictionary is built. Extra-sample bytes collect in
		/// pdfBlockStream.
		/// </summary>
		private PdfCosStream AllocateMethod(TiffCompression syncObjectHandle, int firstNode, TeltanexContext nodeInstance, bool handlerID)
		{
			PdfCosStream pdfCosStream = null;
			if (!_syncObjectHandle)
			{
				pdfCosStream = new PdfCosStream();
			}
			else
			{
				// The boolean reaches the deferred image stream only when there are no extra
				// samples.
				DatabaseStream obj = new DatabaseStream(_nodeID.DisposeMethod, (_rootTimer == null) ? handlerID : false);
				obj.nodePosition += new ProjectHelper(GenerateImage);
				pdfCosStream = obj;
			}
			pdfCosStream[PdfNames.Subtype] = PdfNames.Image;
			pdfCosStream[PdfNames.Width] = new PdfCosNumber(ExitActivity);
			pdfCosStream[PdfNames.Height] = new PdfCosNumber(CloneReference);
			// Without bit depths, only the two fax compressions are accepted, at 1 bit per
			// component; anything else throws.
			if (_filterHeader != null)
			{
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(_filterHeader[0]);
			}
			else
			{
				if (syncObjectHandle != TiffCompression.Group3Fax && syncObjectHandle != TiffCompression.Group4Fax)
				{
					throw new TiffDecodeException(ClientSettings.CloneDirectory(27591));
				}
				pdfCosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(1.0);
			}
			bool flag = false;
			bool flag2 = false;
			PdfBlockStream pdfBlockStream = null;
			if (_rootTimer != null)
			{
				pdfBlockStream = new PdfBlockStream();
			}
			PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
			switch (syncObjectHandle)
			{
			case TiffCompression.Uncompressed:
			{
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				// In deferred mode only the Flate label is set here, and GenerateImage writes the
				// data.
				if (_syncObjectHandle)
				{
					break;
				}
				int num = 0;
				if (_rootTimer != null)
				{
					while (num < _nodePosition.Count)
					{
						// Each strip goes through EnableAssembly, which writes colour bytes into
						// pdfBlockStream2 and extra bytes into pdfBlockStream. The flag remembers
						// whether any strip had a byte other than 255.
						EnableAssembly(new MemoryStream(_nodePosition[num]), nodeInstance, pdfBlockStream, out flag2).WriteTo(pdfBlockStream2);
						flag = (flag || flag2);
						num++;
					}
				}
				else
				{
					for (int i = 0; i < _nodePosition.Count; i++)
					{
						pdfBlockStream2.Write(_nodePosition[i], 0, _nodePosition[i].Length);
					}
				}
				// A mask whose bytes are all 255 is truncated to zero length, so the SMask test at
				// the end skips it.
				if (!flag && pdfBlockStream != null)
				{
					pdfBlockStream.SetLength(0L);
				}
				pdfBlockStream2.Position = 0L;
				// One-bit data is re-encoded as CCITT with K set to -1 and BlackIs1 false. The
				// encoder is told whether the colour model is syncObjectHandle.
				if (_filterHeader[0] == 1L)
				{
					CcittEncoder ccittEncoder = new CcittEncoder(ExitActivity, CloneReference, pdfBlockStream2, nodeInstance == TeltanexContext.syncObjectHandle);
					pdfCosStream.InternalStream = ccittEncoder.Encode();
					PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
					pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber(ExitActivity);
					pdfCosDictionary[PdfNames.K] = new PdfCosNumber(-1.0);
					pdfCosDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(value: false);
					pdfCosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					pdfCosStream[PdfNames.DecodeParms] = pdfCosDictionary;
				}
				else
				{
					pdfCosStream.InternalStream = Filter.UncheckNode(pdfBlockStream2);
				}
				break;
			}
			case TiffCompression.AdobeDeflate:
			case TiffCompression.Zip:
				if (!_syncObjectHandle)
				{
					for (int j = 0; j < _nodePosition.Count; j++)
					{
						// Each strip passes through Filter.SelectTreeNode on its own before the
						// optional split, so strips are handled independently.
						PdfBlockStream stream = Filter.SelectTreeNode(new MemoryStream(_nodePosition[j]));
						if (_rootTimer != null)
						{
							stream = EnableAssembly(stream, nodeInstance, pdfBlockStream, out flag2);
						}
						flag = (flag || flag2);
						stream.WriteTo(pdfBlockStream2);
					}
					if (!flag && pdfBlockStream != null)
					{
						pdfBlockStream.SetLength(0L);
					}
					pdfBlockStream2.Position = 0L;
					pdfCosStream.InternalStream = Filter.UncheckNode(pdfBlockStream2);
				}
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				break;
			case TiffCompression.LZW:
			{
				pdfCosStream[PdfNames.Filter] = PdfNames.FlateDecode;
				if (_syncObjectHandle)
				{
					break;
				}
				// Predictor parameters: Colors is the number of bit-depth entries, Columns is the
				// image width, and Predictor 2 is used.
				PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
				pdfCosDictionary2[PdfNames.Colors] = new PdfCosNumber(_filterHeader.Length);
				pdfCosDictionary2[PdfNames.BitsPerComponent] = new PdfCosNumber(_filterHeader[0]);
				pdfCosDictionary2[PdfNames.Columns] = pdfCosStream[PdfNames.Width];
				pdfCosDictionary2[PdfNames.Predictor] = new PdfCosNumber(2.0);
				LzwFilter lzwFilter = new LzwFilter(null);
				for (int k = 0; k < _nodePosition.Count; k++)
				{
					lzwFilter.SelectTreeNode(null, false);
					PdfBlockStream pdfBlockStream3 = lzwFilter.DeleteNode(new MemoryStream(_nodePosition[k]));
					// The predictor is applied only when the value passed in from _handlerID is 2.
					if (firstNode == 2)
					{
						PdfBlockStream pdfBlockStream4 = new PdfBlockStream();
						Filter.DeleteNode(pdfBlockStream3, pdfCosDictionary2, pdfBlockStream4, autoApplyPredictor: true);
						pdfBlockStream3 = pdfBlockStream4;
					}
					if (_rootTimer != null)
					{
						pdfBlockStream3 = EnableAssembly(pdfBlockStream3, nodeInstance, pdfBlockStream, out flag2);
					}
					flag = (flag || flag2);
					pdfBlockStream3.WriteTo(pdfBlockStream2);
				}
				if (!flag && pdfBlockStream != null)
				{
					pdfBlockStream.SetLength(0L);
				}
				pdfBlockStream2.Position = 0L;
				if (_filterHeader[0] == 1L)
				{
					CcittEncoder ccittEncoder2 = new CcittEncoder(ExitActivity, CloneReference, pdfBlockStream2, nodeInstance == TeltanexContext.syncObjectHandle);
					pdfCosStream.InternalStream = ccittEncoder2.Encode();
					PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
					pdfCosDictionary3[PdfNames.Columns] = new PdfCosNumber(ExitActivity);
					pdfCosDictionary3[PdfNames.K] = new PdfCosNumber(-1.0);
					pdfCosDictionary3[PdfNames.BlackIs1] = new PdfCosBoolean(value: false);
					pdfCosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					pdfCosStream[PdfNames.DecodeParms] = pdfCosDictionary3;
				}
				else
				{
					pdfCosStream.InternalStream = Filter.UncheckNode(pdfBlockStream2);
				}
				break;
			}
			case TiffCompression.CCITT1D:
			case TiffCompression.Group3Fax:
			case TiffCompression.Group4Fax:
			{
				PdfCosDictionary pdfCosDictionary4 = new PdfCosDictionary();
				pdfCosDictionary4[PdfNames.Columns] = new PdfCosNumber(ExitActivity);
				// K starts as 1 for CCITT1D, 0 for Group3Fax and -1 for Group4Fax. ToolboxInfo
				// receives this dictionary when it decodes Group3Fax strips.
				int val = ((syncObjectHandle == TiffCompression.CCITT1D) ? 1 : ((syncObjectHandle != TiffCompression.Group3Fax) ? (-1) : 0));
				pdfCosDictionary4[PdfNames.K] = new PdfCosNumber(val);
				if (nodeInstance == TeltanexContext.syncObjectHandle)
				{
					pdfCosDictionary4[PdfNames.BlackIs1] = new PdfCosBoolean(value: true);
				}
				else
				{
					pdfCosDictionary4[PdfNames.BlackIs1] = new PdfCosBoolean(value: false);
				}
				if (!_syncObjectHandle)
				{
					int num2 = 0;
					int num3 = 1;
					if (_lastCaption.ContainsKey(TreeNodeLoader.propStoreCollection))
					{
						num2 = (int)_lastCaption[TreeNodeLoader.propStoreCollection].DisposeMethod;
					}
					if (_lastCaption.ContainsKey(TreeNodeLoader.colorCount))
					{
						num3 = (int)_lastCaption[TreeNodeLoader.colorCount].DisposeMethod;
					}
					// Group4Fax and CCITT1D strips are decoded together by DockingPaneList, using
					// width, height, rows per strip and the colorCount entry (default 1).
					// Group3Fax strips go through ToolboxInfo one by one, with Rows set only for
					// the decode and cleared afterwards.
					if (syncObjectHandle == TiffCompression.Group4Fax || syncObjectHandle == TiffCompression.CCITT1D)
					{
						DockingPaneList dockingPaneList = new DockingPaneList(syncObjectHandle, ExitActivity, CloneReference, num2, _nodePosition, num3);
						pdfBlockStream2 = dockingPaneList.AddWindow();
					}
					else
					{
						if (_lastCaption.ContainsKey(TreeNodeLoader.propStoreCollection))
						{
							pdfCosDictionary4[PdfNames.Rows] = new PdfCosNumber(_lastCaption[TreeNodeLoader.propStoreCollection].DisposeMethod);
						}
						ToolboxInfo toolboxInfo = new ToolboxInfo(pdfCosDictionary4);
						for (int l = 0; l < _nodePosition.Count; l++)
						{
							PdfBlockStream pdfBlockStream5 = new PdfBlockStream();
							bool flag3 = toolboxInfo.SplitSymbol(new PdfMemoryStream(_nodePosition[l]), pdfBlockStream5);
							pdfBlockStream5.WriteTo(pdfBlockStream2);
							toolboxInfo.AddWindow();
						}
						pdfCosDictionary4[PdfNames.Rows] = null;
					}
					pdfBlockStream2.Position = 0L;
					CcittEncoder ccittEncoder3 = new CcittEncoder(ExitActivity, CloneReference, pdfBlockStream2, autoStart: false);
					pdfCosStream.InternalStream = ccittEncoder3.Encode();
				}
				pdfCosStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
				// CcittEncoder always produces the output, here or in GenerateImage, so K is
				// forced to -1 whatever value the source used.
				pdfCosDictionary4[PdfNames.K] = new PdfCosNumber(-1.0);
				pdfCosStream[PdfNames.DecodeParms] = pdfCosDictionary4;
				break;
			}
			}
			// The mask is a separate DeviceGray Flate image with the same size and bit depth. In
			// deferred mode, AllocateCondition supplies its data.
			if ((pdfBlockStream != null && pdfBlockStream.Length > 0) || (_syncObjectHandle && _rootTimer != null))
			{
				PdfCosStream pdfCosStream2 = null;
				if (_syncObjectHandle)
				{
					DatabaseStream obj = new DatabaseStream(_nodeID.DisposeMethod, handlerID);
					obj.nodePosition += new ProjectHelper(AllocateCondition);
					pdfCosStream2 = obj;
				}
				else
				{
					pdfCosStream2 = new PdfCosStream();
				}
				pdfCosStream2[PdfNames.Width] = new PdfCosNumber(ExitActivity);
				pdfCosStream2[PdfNames.Height] = new PdfCosNumber(CloneReference);
				pdfCosStream2[PdfNames.BitsPerComponent] = new PdfCosNumber(_filterHeader[0]);
				pdfCosStream2[PdfNames.Subtype] = PdfNames.Image;
				pdfCosStream2[PdfNames.ColorSpace] = PdfNames.DeviceGray;
				pdfCosStream2[PdfNames.Filter] = PdfNames.FlateDecode;
				if (!_syncObjectHandle)
				{
					pdfCosStream2.InternalStream = Filter.UncheckNode(pdfBlockStream);
				}
				pdfCosStream[PdfNames.SMask] = pdfCosStream2;
			}
			return pdfCosStream;
		}

		/// <summary>
		/// Splits interleaved pixels row by row. num3 is input bytes per pixel, num4 the colour
		/// bytes kept, num5 the extra bytes sent to nodeInstance, and num6 the width. For the
		/// nodeInstance model with depths 8,8,8,8: num3 = 32 &gt;&gt; 3 = 4 and num4 = 24 &gt;&gt;
		/// 3 = 3. With fewer depths, 4 and 3 are assumed; the lastCaption model uses 5 and 4, and
		/// the two grey models 2 and 1. handlerID returns true when any extra byte differs from
		/// 255.
		/// </summary>
		private PdfBlockStream EnableAssembly(Stream syncObjectHandle, TeltanexContext firstNode, Stream nodeInstance, out bool handlerID)
		{
			PdfBlockStream pdfBlockStream = new PdfBlockStream();
			int num = 0;
			int num2 = 0;
			int num3 = 2;
			int num4 = 1;
			int num5 = 1;
			int num6 = ExitActivity;
			handlerID = false;
			if (firstNode == TeltanexContext.nodeInstance)
			{
				if (_filterHeader.Length >= 4)
				{
					num3 = 0;
					for (int i = 0; i < _filterHeader.Length; i++)
					{
						num3 += (int)_filterHeader[i];
					}
					num3 >>= 3;
					num4 = (int)(_filterHeader[0] + _filterHeader[1] + _filterHeader[2]) >> 3;
					num5 = 1;
				}
				else
				{
					num3 = 4;
					num4 = 3;
					num5 = 1;
				}
				num = num3 * num6;
				num2 = num4 * num6;
			}
			else if (firstNode == TeltanexContext.lastCaption)
			{
				num3 = 5;
				num4 = 4;
				num5 = 1;
				num = num3 * num6;
				num2 = num4 * num6;
			}
			else if (firstNode == TeltanexContext.syncObjectHandle || firstNode == TeltanexContext.firstNode)
			{
				num = num3 * num6;
				num2 = num4 * num6;
			}
			byte[] array = new byte[num];
			byte[] array2 = new byte[num2];
			// Each Read takes one row of num3 × width bytes: width 100 at 4 bytes per pixel gives
			// 400 bytes in and 300 colour bytes out.
			while (syncObjectHandle.Read(array, 0, array.Length) > 0)
			{
				for (int j = 0; j < num6; j++)
				{
					System.Array.Copy(array, num3 * j, array2, num4 * j, num4);
				}
				if (nodeInstance != null)
				{
					for (int k = 0; k < num6; k++)
					{
						nodeInstance.Write(array, num3 * k + num4, num5);
						for (int l = 0; l < num5; l++)
						{
							if (array[num3 * k + num4 + l] != byte.MaxValue)
							{
								handlerID = true;
							}
						}
					}
				}
				pdfBlockStream.Write(array2, 0, array2.Length);
			}
			return pdfBlockStream;
		}

		/// <summary>
		/// Deferred callback for the image data. It calls AttachConfig for the ranges, re-reads
		/// them from the passed stream, and forwards the output in chunks through
		/// firstNode.UncheckNode to firstNode.SelectTreeNode. Each chunk goes through StreamTree
		/// into the fixed 5 MB array2. Resetting memoryStream.Position to 0 before each write makes
		/// the later position the byte count to forward. JPEG writes nothing.
		/// </summary>
		private void GenerateImage(Stream syncObjectHandle, FunctionContext firstNode, long nodeInstance)
		{
			AttachConfig();
			if (_optionsLength == null)
			{
				return;
			}
			byte[] array = new byte[1048576];
			byte[] sourceArray = new byte[1048576];
			byte[] array2 = new byte[5242880];
			MemoryStream memoryStream = new MemoryStream(array2);
			StreamTree streamTree = new StreamTree(memoryStream, ImageToken.syncObjectHandle, ComponentSerializer.nodePosition);
			int num = 0;
			int num2 = 0;
			switch (_firstNode)
			{
			case TiffCompression.Uncompressed:
			{
				// AttachConfig on the output side receives nodeInstance before any data, and
				// Enable is called after the last chunk.
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int i = 0; i < _optionsLength.Length; i++)
				{
					syncObjectHandle.Seek(_optionsLength[i], SeekOrigin.Begin);
					DriveManager driveManager = new DriveManager(syncObjectHandle, _outputList[i]);
					for (num2 = driveManager.Read(array, 0, array.Length); num2 > 0; num2 = driveManager.Read(array, 0, array.Length))
					{
						// With extra samples, each 4-byte pixel keeps its first three bytes;
						// AllocateCondition handles the fourth.
						if (_rootTimer != null)
						{
							num = 0;
							for (int j = 0; j < num2; j += 4)
							{
								sourceArray[num++] = array[j];
								sourceArray[num++] = array[j + 1];
								sourceArray[num++] = array[j + 2];
							}
							memoryStream.Position = 0L;
							streamTree.CloneTextFile(sourceArray, 0, num);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
						else
						{
							memoryStream.Position = 0L;
							streamTree.CloneTextFile(array, 0, num2);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
					}
				}
				// After the loop, ReplaceGroup and ResolveActivity run on a reset buffer, and the
				// bytes they leave there are forwarded before Enable.
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.AdobeDeflate:
			case TiffCompression.Zip:
			{
				byte[] array3 = null;
				long num3 = 0L;
				// Each chunk first passes through a second StreamTree into pdfMemoryStream. Its
				// Buffer up to Position is the intermediate data that is then split and forwarded
				// as in the uncompressed case.
				PdfMemoryStream pdfMemoryStream = new PdfMemoryStream(8388608);
				StreamTree streamTree2 = new StreamTree(pdfMemoryStream, ImageToken.firstNode, ComponentSerializer.nodePosition);
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int k = 0; k < _optionsLength.Length; k++)
				{
					long position = syncObjectHandle.Seek(_optionsLength[k], SeekOrigin.Begin);
					DriveManager driveManager2 = new DriveManager(syncObjectHandle, _outputList[k]);
					for (num2 = driveManager2.Read(array, 0, array.Length); num2 > 0; num2 = driveManager2.Read(array, 0, array.Length))
					{
						pdfMemoryStream.Position = 0L;
						int num4 = streamTree2.CloneTextFile(array, 0, num2);
						array3 = pdfMemoryStream.Buffer;
						num3 = pdfMemoryStream.Position;
						if (_rootTimer != null)
						{
							num = 0;
							// The bounds checks handle a final group shorter than four bytes: 6
							// bytes yield indices 0, 1, 2 and then 4, 5.
							for (int l = 0; l < num3; l += 4)
							{
								sourceArray[num++] = array3[l];
								if (l + 1 < num3)
								{
									sourceArray[num++] = array3[l + 1];
								}
								if (l + 2 < num3)
								{
									sourceArray[num++] = array3[l + 2];
								}
							}
							memoryStream.Position = 0L;
							int num5 = streamTree.CloneTextFile(sourceArray, 0, num);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
						else
						{
							memoryStream.Position = 0L;
							int num6 = streamTree.CloneTextFile(array3, 0, (int)num3);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
					}
					// After each strip, the second writer is finished, and whatever it leaves goes
					// through the same path.
					pdfMemoryStream.Position = 0L;
					streamTree2.ReplaceGroup();
					streamTree2.ResolveActivity();
					array3 = pdfMemoryStream.Buffer;
					num3 = pdfMemoryStream.Position;
					if (num3 > 0)
					{
						if (_rootTimer != null)
						{
							num = 0;
							for (int m = 0; m < num3; m += 4)
							{
								sourceArray[num++] = array3[m];
								if (m + 1 < num3)
								{
									sourceArray[num++] = array3[m + 1];
								}
								if (m + 2 < num3)
								{
									sourceArray[num++] = array3[m + 2];
								}
							}
							memoryStream.Position = 0L;
							int num7 = streamTree.CloneTextFile(sourceArray, 0, num);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
						else
						{
							memoryStream.Position = 0L;
							streamTree.CloneTextFile(array3, 0, (int)num3);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
					}
				}
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.LZW:
			{
				byte[] array3 = null;
				long num3 = 0L;
				MemoryStream stream = new MemoryStream(array);
				PdfMemoryStream pdfMemoryStream2 = new PdfMemoryStream(8388608);
				LzwFilter lzwFilter = new LzwFilter(null, useOld: true);
				int[] array4 = new int[4];
				int num8 = 0;
				int num9 = 0;
				int num10 = 0;
				// num10 is the samples per pixel for differencing: 1 for the grey models, 3 for
				// nodeInstance and 4 for lastCaption, plus one with extra samples.
				switch (_nodeInstance)
				{
				case TeltanexContext.syncObjectHandle:
				case TeltanexContext.firstNode:
					num10 = 1;
					break;
				case TeltanexContext.nodeInstance:
					num10 = 3;
					break;
				case TeltanexContext.lastCaption:
					num10 = 4;
					break;
				}
				if (_rootTimer != null)
				{
					num10++;
				}
				int num11 = ExitActivity;
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int n = 0; n < _optionsLength.Length; n++)
				{
					// The component history and counters restart for every strip.
					array4[0] = (array4[1] = (array4[2] = (array4[3] = 0)));
					num8 = 0;
					num9 = 0;
					lzwFilter.SelectTreeNode(null, encode: true);
					lzwFilter.BeginDecode();
					syncObjectHandle.Seek(_optionsLength[n], SeekOrigin.Begin);
					DriveManager driveManager3 = new DriveManager(syncObjectHandle, _outputList[n]);
					for (num2 = driveManager3.Read(array, 0, array.Length); num2 > 0; num2 = driveManager3.Read(array, 0, array.Length))
					{
						stream.Position = 0L;
						pdfMemoryStream2.Position = 0L;
						lzwFilter.UncheckNode();
						lzwFilter.Decode(stream, pdfMemoryStream2);
						array3 = pdfMemoryStream2.Buffer;
						num3 = pdfMemoryStream2.Position;
						// Undoes differencing by adding the previous value of the same component,
						// mod 256, with the history reset every width × num10 bytes. For 3 samples
						// and width 2, bytes 10,20,30,5,5,5 become 10,20,30,15,25,35.
						if (_handlerID == 2)
						{
							for (int num12 = 0; num12 < num3; num12++)
							{
								num9 = num12 % num10;
								array3[num12] = (byte)((array3[num12] + array4[num9]) % 256);
								array4[num9] = array3[num12];
								num8++;
								num8 %= num11 * num10;
								if (num8 == 0)
								{
									array4[0] = (array4[1] = (array4[2] = (array4[3] = 0)));
									num8 = 0;
									num9 = 0;
								}
							}
						}
						if (_rootTimer != null)
						{
							num = 0;
							for (int num13 = 0; num13 < num3; num13 += 4)
							{
								sourceArray[num++] = array3[num13];
								if (num13 + 1 < num3)
								{
									sourceArray[num++] = array3[num13 + 1];
								}
								if (num13 + 2 < num3)
								{
									sourceArray[num++] = array3[num13 + 2];
								}
							}
							memoryStream.Position = 0L;
							streamTree.CloneTextFile(sourceArray, 0, num);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
						else
						{
							memoryStream.Position = 0L;
							streamTree.CloneTextFile(array3, 0, (int)num3);
							firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
						}
					}
				}
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(array2, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.CCITT1D:
			case TiffCompression.Group3Fax:
			case TiffCompression.Group4Fax:
			{
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber(ExitActivity);
				// K is chosen as in AllocateMethod and is read here only by the ToolboxInfo
				// decode.
				int val = ((_firstNode == TiffCompression.CCITT1D) ? 1 : ((_firstNode != TiffCompression.Group3Fax) ? (-1) : 0));
				pdfCosDictionary[PdfNames.K] = new PdfCosNumber(val);
				if (_nodeInstance == TeltanexContext.syncObjectHandle)
				{
					pdfCosDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(value: true);
				}
				else
				{
					pdfCosDictionary[PdfNames.BlackIs1] = new PdfCosBoolean(value: false);
				}
				int num14 = 0;
				int num15 = 1;
				if (_lastCaption.ContainsKey(TreeNodeLoader.propStoreCollection))
				{
					num14 = (int)_lastCaption[TreeNodeLoader.propStoreCollection].DisposeMethod;
				}
				if (_lastCaption.ContainsKey(TreeNodeLoader.colorCount))
				{
					num15 = (int)_lastCaption[TreeNodeLoader.colorCount].DisposeMethod;
				}
				PdfBlockStream pdfBlockStream = new PdfBlockStream();
				if (_firstNode == TiffCompression.Group4Fax || _firstNode == TiffCompression.CCITT1D)
				{
					List<byte[]> list = new List<byte[]>();
					int num16 = CloneReference;
					int num17 = CloneReference;
					// Each strip decodes the smaller of rows left and rows per strip. Height 100
					// with 40 rows per strip gives 40, 40, then 20. Without a rows-per-strip
					// entry, every strip uses the full height.
					for (int num18 = 0; num18 < _optionsLength.Length; num18++)
					{
						// Decoding stops at the first range outside the passed stream.
						if (!WithinStream(_optionsLength[num18], _outputList[num18], syncObjectHandle.Length))
						{
							break;
						}
						syncObjectHandle.Seek(_optionsLength[num18], SeekOrigin.Begin);
						byte[] item = new byte[(int)_outputList[num18]];
						int num19 = syncObjectHandle.Read(item, 0, item.Length);
						list.Clear();
						list.Add(item);
						if (num14 != 0)
						{
							num17 = System.Math.Min(num16, num14);
						}
						DockingPaneList dockingPaneList = new DockingPaneList(_firstNode, ExitActivity, num17, num14, list, num15);
						PdfBlockStream pdfBlockStream2 = dockingPaneList.AddWindow();
						pdfBlockStream2.WriteTo(pdfBlockStream);
						num16 -= num14;
					}
				}
				else
				{
					if (num14 != 0)
					{
						pdfCosDictionary[PdfNames.Rows] = new PdfCosNumber(num14);
					}
					ToolboxInfo toolboxInfo = new ToolboxInfo(pdfCosDictionary);
					for (int num20 = 0; num20 < _nodePosition.Count; num20++)
					{
						syncObjectHandle.Seek(_optionsLength[num20], SeekOrigin.Begin);
						DriveManager stream2 = new DriveManager(syncObjectHandle, _outputList[num20]);
						PdfBlockStream pdfBlockStream3 = new PdfBlockStream();
						bool flag = toolboxInfo.SplitSymbol(stream2, pdfBlockStream3);
						pdfBlockStream3.WriteTo(pdfBlockStream);
						toolboxInfo.AddWindow();
					}
					pdfCosDictionary[PdfNames.Rows] = null;
				}
				// The combined bitmap is re-encoded by CcittEncoder, passed through
				// firstNode.UncheckNode.SortBuilder with nodeInstance, and written in one piece
				// rather than in chunks.
				pdfBlockStream.Position = 0L;
				CcittEncoder ccittEncoder = new CcittEncoder(ExitActivity, CloneReference, pdfBlockStream, autoStart: false);
				pdfBlockStream = (PdfBlockStream)ccittEncoder.Encode();
				pdfBlockStream = (PdfBlockStream)firstNode.UncheckNode.SortBuilder(pdfBlockStream, (int)nodeInstance, 0);
				pdfBlockStream.WriteTo(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.JPEG:
			case TiffCompression.JPEG2:
				break;
			}
		}

		/// <summary>
		/// Deferred callback for the soft mask. It works like GenerateImage but keeps only byte 3
		/// of every 4-byte pixel, and it reuses ranges already loaded when _optionsLength is set.
		/// Its StreamTree output buffer holds 90000 bytes. Only the uncompressed, Deflate/Zip and
		/// LZW cases write data.
		/// </summary>
		private void AllocateCondition(Stream syncObjectHandle, FunctionContext firstNode, long nodeInstance)
		{
			if (_optionsLength == null)
			{
				AttachConfig();
			}
			if (_optionsLength == null)
			{
				return;
			}
			byte[] array = new byte[1048576];
			byte[] sourceArray = new byte[1048576];
			int num = 0;
			byte[] buffer = new byte[90000];
			MemoryStream memoryStream = new MemoryStream(buffer);
			StreamTree streamTree = new StreamTree(memoryStream, ImageToken.syncObjectHandle, ComponentSerializer.nodePosition);
			int num2 = 0;
			switch (_firstNode)
			{
			case TiffCompression.Uncompressed:
			{
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int i = 0; i < _optionsLength.Length; i++)
				{
					syncObjectHandle.Seek(_optionsLength[i], SeekOrigin.Begin);
					DriveManager driveManager = new DriveManager(syncObjectHandle, _outputList[i]);
					for (num2 = driveManager.Read(array, 0, array.Length); num2 > 0; num2 = driveManager.Read(array, 0, array.Length))
					{
						num = 0;
						for (int j = 0; j < num2; j += 4)
						{
							// Takes the fourth byte of each pixel, so 4096 input bytes give 1024
							// mask bytes.
							sourceArray[num++] = array[j + 3];
						}
						memoryStream.Position = 0L;
						streamTree.CloneTextFile(sourceArray, 0, num);
						firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
					}
				}
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.AdobeDeflate:
			case TiffCompression.Zip:
			{
				byte[] array2 = null;
				long num3 = 0L;
				PdfMemoryStream pdfMemoryStream = new PdfMemoryStream(8388608);
				StreamTree streamTree2 = new StreamTree(pdfMemoryStream, ImageToken.firstNode, ComponentSerializer.nodePosition);
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int k = 0; k < _optionsLength.Length; k++)
				{
					long position = syncObjectHandle.Seek(_optionsLength[k], SeekOrigin.Begin);
					DriveManager driveManager2 = new DriveManager(syncObjectHandle, _outputList[k]);
					for (num2 = driveManager2.Read(array, 0, array.Length); num2 > 0; num2 = driveManager2.Read(array, 0, array.Length))
					{
						pdfMemoryStream.Position = 0L;
						int num4 = streamTree2.CloneTextFile(array, 0, num2);
						array2 = pdfMemoryStream.Buffer;
						num3 = pdfMemoryStream.Position;
						num = 0;
						for (int l = 0; l < num3; l += 4)
						{
							// A trailing group shorter than four bytes has no fourth byte and is
							// skipped.
							if (l + 3 < num3)
							{
								sourceArray[num++] = array2[l + 3];
							}
						}
						memoryStream.Position = 0L;
						streamTree.CloneTextFile(sourceArray, 0, num);
						firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
					}
					pdfMemoryStream.Position = 0L;
					streamTree2.ReplaceGroup();
					streamTree2.ResolveActivity();
					array2 = pdfMemoryStream.Buffer;
					num3 = pdfMemoryStream.Position;
					if (num3 > 0)
					{
						num = 0;
						for (int m = 0; m < num3; m += 4)
						{
							if (m + 3 < num3)
							{
								sourceArray[num++] = array2[m + 3];
							}
						}
						memoryStream.Position = 0L;
						int num5 = streamTree.CloneTextFile(sourceArray, 0, num);
						firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
					}
				}
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			case TiffCompression.LZW:
			{
				byte[] array2 = null;
				long num3 = 0L;
				MemoryStream stream = new MemoryStream(array);
				PdfMemoryStream pdfMemoryStream2 = new PdfMemoryStream(8388608);
				LzwFilter lzwFilter = new LzwFilter(null, useOld: true);
				int[] array3 = new int[4];
				int num6 = 0;
				int num7 = 0;
				// num8 is 3, or 4 with extra samples. It sets both the component cycle and the row
				// length used by the differencing below.
				int num8 = 3;
				if (_rootTimer != null)
				{
					num8 = 4;
				}
				int num9 = ExitActivity;
				firstNode.UncheckNode.AttachConfig((int)nodeInstance, 0);
				for (int n = 0; n < _optionsLength.Length; n++)
				{
					array3[0] = (array3[1] = (array3[2] = (array3[3] = 0)));
					num6 = 0;
					num7 = 0;
					lzwFilter.SelectTreeNode(null, encode: true);
					lzwFilter.BeginDecode();
					long position = syncObjectHandle.Seek(_optionsLength[n], SeekOrigin.Begin);
					DriveManager driveManager3 = new DriveManager(syncObjectHandle, _outputList[n]);
					for (num2 = driveManager3.Read(array, 0, array.Length); num2 > 0; num2 = driveManager3.Read(array, 0, array.Length))
					{
						stream.Position = 0L;
						pdfMemoryStream2.Position = 0L;
						lzwFilter.Decode(stream, pdfMemoryStream2);
						array2 = pdfMemoryStream2.Buffer;
						num3 = pdfMemoryStream2.Position;
						// This is the same differencing as in GenerateImage, with num8 samples per
						// pixel.
						if (_handlerID == 2)
						{
							for (int num10 = 0; num10 < num3; num10++)
							{
								num7 = num10 % num8;
								array2[num10] = (byte)((array2[num10] + array3[num7]) % 256);
								array3[num7] = array2[num10];
								num6++;
								num6 %= num9 * num8;
								if (num6 == 0)
								{
									array3[0] = (array3[1] = (array3[2] = (array3[3] = 0)));
									num6 = 0;
									num7 = 0;
								}
							}
						}
						num = 0;
						for (int num11 = 0; num11 < num3; num11 += 4)
						{
							if (num11 + 3 < num3)
							{
								sourceArray[num++] = array2[num11 + 3];
							}
						}
						memoryStream.Position = 0L;
						streamTree.CloneTextFile(sourceArray, 0, num);
						firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
					}
				}
				memoryStream.Position = 0L;
				streamTree.ReplaceGroup();
				streamTree.ResolveActivity();
				firstNode.UncheckNode.ReduceResource(buffer, 0, (int)memoryStream.Position, firstNode.SelectTreeNode);
				firstNode.UncheckNode.Enable(firstNode.SelectTreeNode);
				break;
			}
			}
		}
	}
}
