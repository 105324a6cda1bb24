/*
 * Decodes a JPEG byte stream into 8-bit component samples and hands them out pixel by pixel or
 * writes them to a stream. PublishToolbox is the entry point. It walks the marker segments through
 * ResolveAssistant and the handlers it dispatches to, sizes the buffers from the frame header, and
 * then takes one of two paths. On the first path it decodes every scan into full-image planes
 * (ExitWindow) and then transforms them (NavigateOptions). On the second it sets up a band buffer
 * of one block row that FindTreeNode refills on demand. JoinView, CloneDatabase and TestPackage
 * then read samples through the shared cursor fields nodeID, reason, nodeDisposed and
 * firstGenerator. All input comes byte by byte from addressToken through JoinMemory, so each call
 * consumes the stream in order.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Services;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Holds all decoder state for one stream. PublishToolbox must succeed before any sample reader
	/// is called, and the fields below are shared mutable state, so an instance serves one decode
	/// at a time.
	/// </summary>
	internal class FormContext
	{
		/// <summary>
		/// True when the frame header came through EditForm. Every scan then goes through
		/// ReduceWindow and the full-plane path.
		/// </summary>
		private bool nodeInitialized;

		/// <summary>
		/// True when the last scan header lists every frame component. Together with
		/// nodeInitialized being false, this selects the band-at-a-time path.
		/// </summary>
		private bool nextData;

		/// <summary>
		/// Width in pixels of one block group, that is the largest horizontal sampling factor times
		/// 8.
		/// </summary>
		private int childId;

		/// <summary>
		/// Height in pixels of one block group, that is the largest vertical sampling factor times
		/// 8.
		/// </summary>
		private int sessionLength;

		/// <summary>
		/// Image width rounded up to a multiple of childId. It is the row stride of every
		/// generatorID plane and the length of every band row.
		/// </summary>
		private int containerSet;

		/// <summary>
		/// Image height rounded up to a multiple of sessionLength.
		/// </summary>
		private int syncObjectSet;

		/// <summary>
		/// Colour-mix mode: -1 means not yet decided, 0 leaves the planes untouched, any other
		/// value applies the three-plane mix after each block group.
		/// </summary>
		private int parentCancel;

		/// <summary>
		/// Set by CheckStream when an application segment starts with the JFIF signature. It forces
		/// the colour mix on for three-component images.
		/// </summary>
		private bool parentAddress;

		/// <summary>
		/// Set by RebuildDisk once an Adobe-tagged segment has been read. It is exposed through
		/// CheckFunction.
		/// </summary>
		private bool filterAvailable;

		/// <summary>
		/// Number of block groups between expected restart markers, from FindContext. Zero disables
		/// restart checking.
		/// </summary>
		private int parentSession;

		/// <summary>
		/// One past the highest quantisation table index that DisconnectEditor has seen.
		/// </summary>
		private int childNames;

		/// <summary>
		/// One past the highest table index that AddDirectory has loaded into logID;
		/// userDataInstance does the same for rootNames.
		/// </summary>
		private int lineHandle;

		private int userDataInstance;

		/// <summary>
		/// Output cursor: the component index within the current pixel, used by JoinView.
		/// </summary>
		private int nodeID;

		/// <summary>
		/// Output cursor: the x position in the current row.
		/// </summary>
		private int reason;

		/// <summary>
		/// Output cursor: the image row. Once it reaches namesLength, every reader reports the end.
		/// </summary>
		private int nodeDisposed;

		/// <summary>
		/// Row within the current band buffer. It starts at sessionLength so that the first read
		/// triggers FindTreeNode.
		/// </summary>
		private int firstGenerator;

		/// <summary>
		/// Block groups left until the next restart marker is due. ReplaceStore reloads it from
		/// parentSession.
		/// </summary>
		private int wrapperDisposed;

		/// <summary>
		/// Marker value expected at the next restart. It starts at 208 and cycles up to 215 before
		/// wrapping back to 208.
		/// </summary>
		private int lineAvailable;

		/// <summary>
		/// Pending count of blocks in ReduceWindow whose remaining band only needs refinement bits.
		/// It is cleared by ReplaceStore.
		/// </summary>
		private int lockSet;

		/// <summary>
		/// Byte from which ReplaceContext is currently taking bits.
		/// </summary>
		private int cancelHeader;

		/// <summary>
		/// Number of bits still unread in cancelHeader. Zero forces the next byte to be fetched.
		/// </summary>
		private int queryHeader;

		/// <summary>
		/// Source stream. Every header and entropy byte is pulled from it in strict order.
		/// </summary>
		private Stream addressToken;

		/// <summary>
		/// Stored from PublishToolbox's first argument. It makes TestPackage treat the samples as
		/// four channels and convert them through PdfColorUtility.
		/// </summary>
		private bool managerEnabled;

		/// <summary>
		/// activeMessage through addressID are fixed-point multipliers used only by the two
		/// transform passes in UpdateAssistant.
		/// </summary>
		private const int activeMessage = 4017;

		private const int timerHandle = 799;

		private const int activeData = 3406;

		private const int firstHandler = 2276;

		private const int queryPosition = 1567;

		private const int categoryList = 3784;

		private const int lineToken = 5793;

		private const int addressID = 2896;

		/// <summary>
		/// wrapperCount, cancelID, fontDisposed and fontToken weight the second and third planes in
		/// the three-plane mix that FindTreeNode and NavigateOptions apply.
		/// </summary>
		private const int wrapperCount = 91881;

		private const int cancelID = -22553;

		private const int fontDisposed = -46802;

		private const int fontToken = 116130;

		private const int currentNames = 256;

		private int rootWrapper;

		private int handlerInitialized;

		private int namesLength;

		private int rootWindow;

		private int activeWrapper;

		/// <summary>
		/// Per-component frame records. nodeInitialized is the component id, nextData and childId
		/// are the horizontal and vertical sampling factors, sessionLength is the quantisation
		/// table index, and containerSet is the running first-coefficient predictor.
		/// </summary>
		private EmulatorInvoker[] userDataHeader = new EmulatorInvoker[4];

		/// <summary>
		/// Current scan header. It holds the component count, which components take part, the
		/// per-component table selectors, the coefficient band start and end, and the two nibbles
		/// of the final header byte.
		/// </summary>
		private TeltanexCollection valuesEnabled = new TeltanexCollection();

		/// <summary>
		/// Four quantisation tables of 64 entries each, stored in natural block order by
		/// DisconnectEditor.
		/// </summary>
		private short[][] valuesList = new short[4][];

		/// <summary>
		/// Code tables used for each block's first coefficient; rootNames holds the tables used for
		/// the rest of the block.
		/// </summary>
		private AssistantCollection[] logID = new AssistantCollection[4];

		private AssistantCollection[] rootNames = new AssistantCollection[4];

		/// <summary>
		/// Band buffers, indexed by component, then row within the band, then x. They are allocated
		/// only on the streaming path.
		/// </summary>
		private int[][][] currentCancel = new int[4][][];

		/// <summary>
		/// Full-image planes of containerSet by syncObjectSet per component. They first hold
		/// coefficients and then, after NavigateOptions, final samples.
		/// </summary>
		private int[][] generatorID = new int[4][];

		/// <summary>
		/// Clamp table: the entry at 256 plus v is 0 for v below 0, v for v in 0..255, and 255 for
		/// v in 256..511.
		/// </summary>
		private int[] urlDisposed = new int[768];

		/// <summary>
		/// Only stores the stream and sets cursors and table slots. No byte is read until
		/// PublishToolbox.
		/// </summary>
		internal FormContext(Stream nodeInitialized)
		{
			addressToken = nodeInitialized;
			parentCancel = -1;
			this.nodeInitialized = (nextData = false);
			handlerInitialized = (namesLength = 0);
			activeWrapper = 1;
			childId = (sessionLength = 0);
			rootWindow = 0;
			nodeID = 0;
			reason = (nodeDisposed = (firstGenerator = 0));
			currentCancel[0] = new int[32][];
			currentCancel[1] = new int[32][];
			currentCancel[2] = new int[32][];
			currentCancel[3] = new int[32][];
			valuesList[0] = new short[64];
			valuesList[1] = new short[64];
			valuesList[2] = new short[64];
			valuesList[3] = new short[64];
			logID[0] = new AssistantCollection();
			logID[1] = new AssistantCollection();
			logID[2] = new AssistantCollection();
			logID[3] = new AssistantCollection();
			rootNames[0] = new AssistantCollection();
			rootNames[1] = new AssistantCollection();
			rootNames[2] = new AssistantCollection();
			rootNames[3] = new AssistantCollection();
			int i = 0;
			int j;
			for (; i < 4; i++)
			{
				for (j = 0; j < 32; j++)
				{
					currentCancel[i][j] = null;
				}
				generatorID[i] = null;
			}
			// Fills urlDisposed in three ranges so that any value from -256 to 511, offset by 256,
			// maps into 0..255.
			if (rootWrapper == 0)
			{
				i = -256;
				for (; i < 0; i++)
				{
					urlDisposed[256 + i] = 0;
				}
				i = 0;
				for (; i < 256; i++)
				{
					urlDisposed[256 + i] = i;
				}
				i = 256;
				for (; i < 512; i++)
				{
					urlDisposed[256 + i] = 255;
				}
				rootWrapper = 1;
			}
		}

		/// <summary>
		/// Maps the position of a coefficient in stream order to its index in the 8x8 block.
		/// QuoteCondition, ReduceWindow, NavigateOptions and DisconnectEditor all index through it.
		/// </summary>
		private static int[] optionsHandle = new int[]
		{
			0,
			1,
			8,
			16,
			9,
			2,
			3,
			10,
			17,
			24,
			32,
			25,
			18,
			11,
			4,
			5,
			12,
			19,
			26,
			33,
			40,
			48,
			41,
			34,
			27,
			20,
			13,
			6,
			7,
			14,
			21,
			28,
			35,
			42,
			49,
			56,
			57,
			50,
			43,
			36,
			29,
			22,
			15,
			23,
			30,
			37,
			44,
			51,
			58,
			59,
			52,
			45,
			38,
			31,
			39,
			46,
			53,
			60,
			61,
			54,
			47,
			55,
			62,
			63
		};

		/// <summary>
		/// Image width in pixels as read from the frame header. OpenNetwork is the height and
		/// ExtractDirectory the component count.
		/// </summary>
		internal int SortCondition
		{
			get
			{
				return handlerInitialized;
			}
		}

		internal int OpenNetwork
		{
			get
			{
				return namesLength;
			}
		}

		internal int ExtractDirectory
		{
			get
			{
				return rootWindow;
			}
		}

		/// <summary>
		/// Value taken from the parsed metadata in UnregisterDevice. It is 1 when none was found.
		/// </summary>
		internal int UncheckGroup
		{
			get
			{
				return activeWrapper;
			}
		}

		internal bool CheckFunction
		{
			get
			{
				return filterAvailable;
			}
		}

		/// <summary>
		/// Returns false if the headers cannot be read or the padded image would exceed
		/// int.MaxValue samples. A non-negative second argument overrides the height taken from the
		/// header. The third argument supplies the colour-mix mode for three-component images when
		/// no segment has decided it.
		/// </summary>
		internal bool PublishToolbox(bool nodeInitialized, int nextData, int childId)
		{
			managerEnabled = nodeInitialized;
			this.nodeInitialized = (this.nextData = false);
			handlerInitialized = (namesLength = 0);
			rootWindow = 0;
			childNames = 0;
			lineHandle = 0;
			userDataInstance = 0;
			parentAddress = false;
			filterAvailable = false;
			parentSession = 0;
			// A failed header parse leaves nodeDisposed equal to namesLength, so later reads
			// report the end at once.
			if (!ResolveAssistant())
			{
				nodeDisposed = namesLength;
				return false;
			}
			if (nextData >= 0)
			{
				namesLength = nextData;
			}
			// A single component is always treated as 1x1 sampled, whatever its header says.
			if (rootWindow == 1)
			{
				userDataHeader[0].nextData = (userDataHeader[0].childId = 1);
			}
			this.childId = userDataHeader[0].nextData;
			sessionLength = userDataHeader[0].childId;
			int i = 1;
			for (; i < rootWindow; i++)
			{
				if (userDataHeader[i].nextData > this.childId)
				{
					this.childId = userDataHeader[i].nextData;
				}
				if (userDataHeader[i].childId > sessionLength)
				{
					sessionLength = userDataHeader[i].childId;
				}
			}
			// Example: sampling factors 2x2, 1x1 and 1x1 give a block group of 16 by 16 pixels.
			this.childId *= 8;
			sessionLength *= 8;
			// The mode is decided only on the first call in which no segment has set it. For three
			// components a JFIF segment wins, then the caller's value, then a check of the three
			// component ids. Other component counts never mix.
			if (parentCancel == -1)
			{
				if (rootWindow == 3)
				{
					if (parentAddress)
					{
						parentCancel = 1;
					}
					else if (childId != -1)
					{
						parentCancel = childId;
					}
					else if (userDataHeader[0].nodeInitialized == 82 && userDataHeader[1].nodeInitialized == 71 && userDataHeader[2].nodeInitialized == 66)
					{
						parentCancel = 0;
					}
					else
					{
						parentCancel = 1;
					}
				}
				else
				{
					parentCancel = 0;
				}
			}
			int j;
			// The full-plane path handles refinement frames and frames whose scans each carry only
			// some components, because every scan must add into one shared set of coefficients.
			if (this.nodeInitialized || !this.nextData)
			{
				// Rounds the width up to a whole number of block groups. Example: width 100 with a
				// 16-pixel group gives 112.
				containerSet = (handlerInitialized + this.childId - 1) / this.childId * this.childId;
				syncObjectSet = (namesLength + sessionLength - 1) / sessionLength * sessionLength;
				if ((long)containerSet * syncObjectSet > int.MaxValue)
				{
					return false;
				}
				i = 0;
				for (; i < rootWindow; i++)
				{
					generatorID[i] = new int[containerSet * syncObjectSet];
				}
				// Decodes scans until ResolveAssistant fails. Reaching the closing marker makes it
				// return false, which ends the loop normally.
				do
				{
					lineAvailable = 208;
					ReplaceStore();
					ExitWindow();
				}
				while (ResolveAssistant());
				// Turns the stored coefficients into samples in place and then rewinds the output
				// cursors.
				NavigateOptions();
				nodeID = 0;
				reason = 0;
				nodeDisposed = (reason = 0);
			}
			else
			{
				// On the streaming path only one band of sessionLength rows per component is kept.
				// Setting firstGenerator to sessionLength makes the first read decode the first
				// band.
				containerSet = (handlerInitialized + this.childId - 1) / this.childId * this.childId;
				i = 0;
				for (; i < rootWindow; i++)
				{
					for (j = 0; j < sessionLength; j++)
					{
						currentCancel[i][j] = new int[containerSet];
					}
				}
				nodeID = 0;
				reason = 0;
				nodeDisposed = (reason = 0);
				firstGenerator = sessionLength;
				lineAvailable = 208;
				ReplaceStore();
			}
			return true;
		}

		/// <summary>
		/// Writes every decoded pixel. With the second argument true the samples go to the first
		/// strip of a PdfImageStream as 3 bytes per pixel; otherwise raw rows go to the given
		/// stream. Three components with managerEnabled produce 4 bytes per pixel, and the fourth
		/// stays zero because CloneDatabase fills only rootWindow bytes.
		/// </summary>
		internal void TestPackage(Stream nodeInitialized, bool nextData)
		{
			int num = (rootWindow == 3 && managerEnabled)
			          ? 4
			          : rootWindow;
			if (nextData)
			{
				byte[] array = new byte[num];
				byte[] array2 = (nodeInitialized as PdfImageStream).Strips[0];
				// Each channel is scaled to 0..1 and converted by
				// PdfColorUtility.ConvertCmykToRgb. Each result is scaled back by 255 and rounded
				// by adding 0.5 before the byte cast.
				if (managerEnabled)
				{
					double num2 = 0.0;
					double num3 = 0.0;
					double num4 = 0.0;
					double[] array3 = new double[4];
					byte b = 0;
					byte b2 = 0;
					byte b3 = 0;
					for (int i = 0; i < handlerInitialized * namesLength; i++)
					{
						CloneDatabase(array, 0);
						array3[0] = (double)(int)array[0] / 255.0;
						array3[1] = (double)(int)array[1] / 255.0;
						array3[2] = (double)(int)array[2] / 255.0;
						array3[3] = (double)(int)array[3] / 255.0;
						PdfColorUtility.ConvertCmykToRgb(array3, 0, ref num2, ref num3, ref num4);
						b = (byte)(num2 * 255.0 + 0.5);
						b2 = (byte)(num3 * 255.0 + 0.5);
						b3 = (byte)(num4 * 255.0 + 0.5);
						array2[3 * i] = b;
						array2[3 * i + 1] = b2;
						array2[3 * i + 2] = b3;
					}
				}
				else
				{
					// Without conversion, the first three components of each pixel are copied
					// unchanged.
					for (int j = 0; j < handlerInitialized * namesLength; j++)
					{
						CloneDatabase(array, 0);
						array2[3 * j] = array[0];
						array2[3 * j + 1] = array[1];
						array2[3 * j + 2] = array[2];
					}
				}
			}
			else
			{
				// One buffer of width times bytes per pixel is filled and written per row.
				byte[] buffer = new byte[num * handlerInitialized];
				for (int k = 0; k < namesLength; k++)
				{
					int num5 = 0;
					int l = 0;
					while (l < handlerInitialized)
					{
						CloneDatabase(buffer, num5);
						num5 += num;
						l++;
					}
					nodeInitialized.Write(buffer, 0, buffer.Length);
				}
			}
		}

		/// <summary>
		/// Drops the references to the band buffers and full planes. After this call the sample
		/// readers must not be used until PublishToolbox allocates them again.
		/// </summary>
		internal void PublishLine()
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					currentCancel[i][j] = null;
				}
				generatorID[i] = null;
			}
		}

		/// <summary>
		/// Returns one component sample and then advances the cursor in the order component, x,
		/// row. It returns -1 once every row has been read or a band fails to decode.
		/// </summary>
		internal int JoinView()
		{
			if (nodeDisposed >= namesLength)
			{
				return -1;
			}
			int result;
			if (nodeInitialized || !nextData)
			{
				int num = generatorID[nodeID][nodeDisposed * containerSet + reason];
				int num2;
				// After the last component the cursor moves to the next x, and after the last x to
				// the next row.
				nodeID = (num2 = nodeID + 1);
				if (num2 == rootWindow)
				{
					nodeID = 0;
					int num3;
					reason = (num3 = reason + 1);
					if (num3 == handlerInitialized)
					{
						reason = 0;
						nodeDisposed++;
					}
				}
				result = num;
			}
			else
			{
				// On the streaming path an exhausted band is refilled first. If decoding fails,
				// the reader jumps to the end so that every later call returns -1.
				if (firstGenerator >= sessionLength && !FindTreeNode())
				{
					nodeDisposed = namesLength;
					result = -1;
				}
				else
				{
					if (firstGenerator >= sessionLength)
					{
						nodeID = 0;
						reason = 0;
						firstGenerator = 0;
					}
					int num4 = currentCancel[nodeID][firstGenerator][reason];
					int num5;
					nodeID = (num5 = nodeID + 1);
					if (num5 == rootWindow)
					{
						nodeID = 0;
						int num6;
						reason = (num6 = reason + 1);
						if (num6 == handlerInitialized)
						{
							reason = 0;
							nodeDisposed++;
							firstGenerator++;
							// After the final row the next marker is read, so the stream position
							// ends past it.
							if (nodeDisposed == namesLength)
							{
								DisposeActivator();
							}
						}
					}
					result = num4;
				}
			}
			return result;
		}

		/// <summary>
		/// Copies every component of the current pixel into the array starting at the given offset,
		/// then advances to the next pixel. It does nothing once all rows are read. It shares the
		/// cursor with JoinView, so mixing the two calls shifts their positions.
		/// </summary>
		internal void CloneDatabase(byte[] nodeInitialized, int nextData)
		{
			if (nodeDisposed >= namesLength)
			{
				return;
			}
			if (this.nodeInitialized || !this.nextData)
			{
				for (int i = 0; i < rootWindow; i++)
				{
					nodeInitialized[i + nextData] = (byte)generatorID[i][nodeDisposed * containerSet + reason];
				}
				// Resetting nodeID keeps a later JoinView call starting at the first component.
				nodeID = 0;
				int num;
				reason = (num = reason + 1);
				if (num == handlerInitialized)
				{
					reason = 0;
					nodeDisposed++;
				}
			}
			else
			{
				if (firstGenerator >= sessionLength && !FindTreeNode())
				{
					nodeDisposed = namesLength;
				}
				else
				{
					if (firstGenerator >= sessionLength)
					{
						nodeID = 0;
						reason = 0;
						firstGenerator = 0;
					}
					for (int j = 0; j < rootWindow; j++)
					{
						nodeInitialized[j + nextData] = (byte)currentCancel[j][firstGenerator][reason];
					}
					nodeID = 0;
					int num2;
					reason = (num2 = reason + 1);
					if (num2 == handlerInitialized)
					{
						reason = 0;
						nodeDisposed++;
						firstGenerator++;
						if (nodeDisposed == namesLength)
						{
							DisposeActivator();
						}
					}
				}
			}
		}

		/// <summary>
		/// Same lookup as JoinView but without moving the cursor. It may still refill the band on
		/// the streaming path.
		/// </summary>
		private int UpdateVector()
		{
			if (nodeDisposed >= namesLength)
			{
				return -1;
			}
			int result;
			if (nodeInitialized || !nextData)
			{
				result = generatorID[nodeID][nodeDisposed * containerSet + reason];
			}
			else
			{
				if (firstGenerator >= sessionLength && !FindTreeNode())
				{
					nodeDisposed = namesLength;
					result = -1;
				}
				else
				{
					if (firstGenerator >= sessionLength)
					{
						nodeID = 0;
						reason = 0;
						firstGenerator = 0;
					}
					result = currentCancel[nodeID][firstGenerator][reason];
				}
			}
			return result;
		}

		/// <summary>
		/// Restarts the entropy state: discards the rest of the bit buffer, reloads the restart
		/// countdown, and zeroes every predictor and any pending refinement run. It is called
		/// before each scan and at every restart marker.
		/// </summary>
		private void ReplaceStore()
		{
			queryHeader = 0;
			wrapperDisposed = parentSession;
			for (int i = 0; i < rootWindow; i++)
			{
				userDataHeader[i].containerSet = 0;
			}
			lockSet = 0;
		}

		/// <summary>
		/// Decodes one band, a full row of block groups, into currentCancel. Each block is decoded,
		/// transformed and written immediately. It returns false on a bad restart marker or a
		/// failed code read.
		/// </summary>
		private bool FindTreeNode()
		{
			int[] array = new int[64];
			int[] array2 = new int[64];
			int num = 0;
			while (num < handlerInitialized)
			{
				// When the restart countdown runs out, the next marker must equal lineAvailable.
				// The expected value then advances and wraps from 215 back to 208.
				if (parentSession > 0 && wrapperDisposed == 0)
				{
					if (OrderActivator() != lineAvailable)
					{
						return false;
					}
					int num2;
					lineAvailable = (num2 = lineAvailable + 1);
					if (num2 == 216)
					{
						lineAvailable = 208;
					}
					ReplaceStore();
				}
				for (int i = 0; i < rootWindow; i++)
				{
					int num3 = userDataHeader[i].nextData;
					int num4 = userDataHeader[i].childId;
					// These are horizontal and vertical pixel spans per block for this component.
					// Example: with a 16-pixel group and a factor of 1, num5 is 16 and num7 is 2,
					// so each decoded sample covers 2 columns.
					int num5 = childId / num3;
					int num6 = sessionLength / num4;
					int num7 = num5 / 8;
					int num8 = num6 / 8;
					int j = 0;
					while (j < sessionLength)
					{
						for (int k = 0; k < childId; k += num5)
						{
							// The component's table selectors from the scan header choose which
							// logID and rootNames entries decode its blocks.
							if (!QuoteCondition(logID[valuesEnabled.childId[i]], rootNames[valuesEnabled.sessionLength[i]],
						                                 ref userDataHeader[i].containerSet, array))
							{
								return false;
							}
							UpdateAssistant(valuesList[userDataHeader[i].sessionLength], array, array2);
							// Three write strategies follow: a direct 8x8 copy, a copy where each
							// sample fills a 2x2 square, and a general loop that repeats each
							// sample num7 wide and num8 tall.
							if (num7 == 1 && num8 == 1)
							{
								int num9 = 0;
								int num10 = 0;
								while (num9 < 8)
								{
									int[] array3 = currentCancel[i][j + num9];
									array3[num + k] = array2[num10];
									array3[num + k + 1] = array2[num10 + 1];
									array3[num + k + 2] = array2[num10 + 2];
									array3[num + k + 3] = array2[num10 + 3];
									array3[num + k + 4] = array2[num10 + 4];
									array3[num + k + 5] = array2[num10 + 5];
									array3[num + k + 6] = array2[num10 + 6];
									array3[num + k + 7] = array2[num10 + 7];
									num9++;
									num10 += 8;
								}
							}
							else if (num7 == 2 && num8 == 2)
							{
								int num11 = 0;
								int num12 = 0;
								while (num11 < 16)
								{
									int[] array4 = currentCancel[i][j + num11];
									int[] array5 = currentCancel[i][j + num11 + 1];
									array4[num + k] = (array4[num + k + 1] = (array5[num + k] = (array5[num + k + 1] = array2[num12])));
									array4[num + k + 2] =
										(array4[num + k + 3] = (array5[num + k + 2] = (array5[num + k + 3] = array2[num12 + 1])));
									array4[num + k + 4] =
										(array4[num + k + 5] = (array5[num + k + 4] = (array5[num + k + 5] = array2[num12 + 2])));
									array4[num + k + 6] =
										(array4[num + k + 7] = (array5[num + k + 6] = (array5[num + k + 7] = array2[num12 + 3])));
									array4[num + k + 8] =
										(array4[num + k + 9] = (array5[num + k + 8] = (array5[num + k + 9] = array2[num12 + 4])));
									array4[num + k + 10] =
										(array4[num + k + 11] = (array5[num + k + 10] = (array5[num + k + 11] = array2[num12 + 5])));
									array4[num + k + 12] =
										(array4[num + k + 13] = (array5[num + k + 12] = (array5[num + k + 13] = array2[num12 + 6])));
									array4[num + k + 14] =
										(array4[num + k + 15] = (array5[num + k + 14] = (array5[num + k + 15] = array2[num12 + 7])));
									num11 += 2;
									num12 += 8;
								}
							}
							else
							{
								int num37 = 0;
								int num38 = 0;
								int num39 = 0;
								while (num38 < 8)
								{
									int num40 = 0;
									int num41 = 0;
									while (num40 < 8)
									{
										for (int l = 0; l < num8; l++)
										{
											for (int m = 0; m < num7; m++)
											{
												currentCancel[i][j + num39 + l][num + k + num41 + m] = array2[num37];
											}
										}
										num37++;
										num40++;
										num41 += num7;
									}
									num38++;
									num39 += num8;
								}
							}
						}
						j += num6;
					}
				}
				// One block group has been consumed, so the restart countdown drops by one.
				wrapperDisposed--;
				// The mix runs over the block group just written. With four components the first
				// three results are inverted as 255 minus the value, and the fourth plane is left
				// as decoded.
				if (parentCancel != 0)
				{
					if (rootWindow == 3)
					{
						for (int j = 0; j < sessionLength; j++)
						{
							for (int k = 0; k < childId; k++)
							{
								int num42 = currentCancel[0][j][num + k];
								int num43 = currentCancel[1][j][num + k] - 128;
								int num44 = currentCancel[2][j][num + k] - 128;
								// The second and third planes are centred on 128 and combined in
								// 16-bit fixed point with rounding, then clamped through
								// urlDisposed. Example: 100, 128, 128 gives offsets of 0 and
								// leaves each output at 100.
								int num45 = (num42 << 16) + wrapperCount * num44 + 32768 >> 16;
								currentCancel[0][j][num + k] = urlDisposed[256 + num45];
								int num46 = (num42 << 16) + cancelID * num43 + fontDisposed * num44 + 32768 >> 16;
								currentCancel[1][j][num + k] = urlDisposed[256 + num46];
								int num47 = (num42 << 16) + fontToken * num43 + 32768 >> 16;
								currentCancel[2][j][num + k] = urlDisposed[256 + num47];
							}
						}
					}
					else if (rootWindow == 4)
					{
						for (int j = 0; j < sessionLength; j++)
						{
							for (int k = 0; k < childId; k++)
							{
								int num48 = currentCancel[0][j][num + k];
								int num49 = currentCancel[1][j][num + k] - 128;
								int num50 = currentCancel[2][j][num + k] - 128;
								int num51 = (num48 << 16) + wrapperCount * num50 + 32768 >> 16;
								currentCancel[0][j][num + k] = 255 - urlDisposed[256 + num51];
								int num52 = (num48 << 16) + cancelID * num49 + fontDisposed * num50 + 32768 >> 16;
								currentCancel[1][j][num + k] = 255 - urlDisposed[256 + num52];
								int num53 = (num48 << 16) + fontToken * num49 + 32768 >> 16;
								currentCancel[2][j][num + k] = 255 - urlDisposed[256 + num53];
							}
						}
					}
				}
				// Moves to the next block group to the right.
				num += childId;
			}
			return true;
		}

		/// <summary>
		/// Decodes one scan into the generatorID planes, without transforming anything. The
		/// existing coefficients are read in and written back after decoding, so refinement scans
		/// can add to the earlier passes.
		/// </summary>
		private void ExitWindow()
		{
			int[] array = new int[64];
			int num;
			int num2;
			int num3;
			// A scan with one component visits that component's blocks one at a time instead of
			// whole block groups. The step sizes therefore come from its own sampling factors.
			if (valuesEnabled.nextData == 1)
			{
				num = 0;
				while (num < rootWindow && !valuesEnabled.nodeInitialized[num])
				{
					num++;
				}
				num2 = childId / userDataHeader[num].nextData;
				num3 = sessionLength / userDataHeader[num].childId;
			}
			else
			{
				num2 = childId;
				num3 = sessionLength;
			}
			int i = 0;
			while (i < namesLength)
			{
				int num4 = 0;
				while (num4 < handlerInitialized)
				{
					// The same restart check as in FindTreeNode. A bad marker ends the scan early
					// and silently.
					if (parentSession > 0 && wrapperDisposed == 0)
					{
						if (OrderActivator() != lineAvailable)
						{
							return;
						}
						int num5;
						lineAvailable = (num5 = lineAvailable + 1);
						if (num5 == 216)
						{
							lineAvailable = 208;
						}
						ReplaceStore();
					}
					num = 0;
					while (num < rootWindow)
					{
						if (valuesEnabled.nodeInitialized[num])
						{
							int num6 = userDataHeader[num].nextData;
							int num7 = userDataHeader[num].childId;
							int num8 = childId / num6;
							int num9 = sessionLength / num7;
							int num10 = num9 / 8;
							int j = 0;
							while (j < num3)
							{
								int k = 0;
								while (k < num2)
								{
									int[] array2 = generatorID[num];
									// Coefficients are stored in the plane at the block's pixel
									// origin: 8 consecutive entries per block row, with rows num10
									// plane rows apart. NavigateOptions reads them back with this
									// same layout.
									int num11 = (i + j) * containerSet + (num4 + k);
									int l = 0;
									int num12 = 0;
									while (l < 8)
									{
										array[num12] = array2[num11];
										array[num12 + 1] = array2[num11 + 1];
										array[num12 + 2] = array2[num11 + 2];
										array[num12 + 3] = array2[num11 + 3];
										array[num12 + 4] = array2[num11 + 4];
										array[num12 + 5] = array2[num11 + 5];
										array[num12 + 6] = array2[num11 + 6];
										array[num12 + 7] = array2[num11 + 7];
										num11 += containerSet * num10;
										l++;
										num12 += 8;
									}
									// Refinement frames go through ReduceWindow; every other frame
									// decodes the whole block at once with QuoteCondition.
									if (nodeInitialized)
									{
										if (!ReduceWindow(logID[valuesEnabled.childId[num]],
										                           rootNames[valuesEnabled.sessionLength[num]],
										                           ref userDataHeader[num].containerSet,
										                           array))
										{
											return;
										}
									}
									else if (!QuoteCondition(logID[valuesEnabled.childId[num]],
									                                  rootNames[valuesEnabled.sessionLength[num]], ref userDataHeader[num].containerSet, array))
									{
										return;
									}
									array2 = generatorID[num];
									num11 = (i + j) * containerSet + (num4 + k);
									l = 0;
									num12 = 0;
									while (l < 8)
									{
										array2[num11] = array[num12];
										array2[num11 + 1] = array[num12 + 1];
										array2[num11 + 2] = array[num12 + 2];
										array2[num11 + 3] = array[num12 + 3];
										array2[num11 + 4] = array[num12 + 4];
										array2[num11 + 5] = array[num12 + 5];
										array2[num11 + 6] = array[num12 + 6];
										array2[num11 + 7] = array[num12 + 7];
										num11 += containerSet * num10;
										l++;
										num12 += 8;
									}
									k += num8;
								}
								j += num9;
							}
						}
						num++;
					}
					// The countdown drops once per block group, or once per block in a
					// single-component scan.
					wrapperDisposed--;
					num4 += num2;
				}
				i += num3;
			}
		}

		/// <summary>
		/// Decodes one whole block in sequential order. The first coefficient's difference is added
		/// to the predictor passed by reference. Returns false when a code or value cannot be read,
		/// signalled by 9999.
		/// </summary>
		private bool QuoteCondition(AssistantCollection nodeInitialized, AssistantCollection nextData, ref int childId,
		                                     int[] sessionLength)
		{
			int num = ListActivator(nodeInitialized);
			if (num == 9999)
			{
				return false;
			}
			int num2;
			if (num > 0)
			{
				num2 = InsertOptions(num);
				if (num2 == 9999)
				{
					return false;
				}
			}
			else
			{
				num2 = 0;
			}
			// The predictor is updated and stored as coefficient 0, and the remaining 63
			// coefficients are cleared before the others are placed.
			sessionLength[0] = (childId = childId + num2);
			int i = 1;
			for (; i < 64; i++)
			{
				sessionLength[i] = 0;
			}
			i = 1;
			while (i < 64)
			{
				int j = 0;
				num = ListActivator(nextData);
				// Symbol 240 skips 16 positions, at most 48 in total, before a real symbol is
				// read.
				while (num == 240 && j < 48)
				{
					j += 16;
					num = ListActivator(nextData);
				}
				if (num == 9999)
				{
					return false;
				}
				// Symbol 0 ends the block early and leaves the rest at zero.
				if (num == 0)
				{
					break;
				}
				// The high nibble is the number of zero positions to skip and the low nibble is
				// the bit length of the value. Example: 0x23 skips two positions and then reads a
				// 3-bit value.
				j += (num >> 4 & 15);
				num2 = InsertOptions(num & 15);
				if (num2 == 9999)
				{
					return false;
				}
				// Positions at 64 or beyond are dropped instead of written.
				i += j;
				if (i < 64)
				{
					int num4 = optionsHandle[i++];
					sessionLength[num4] = num2;
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one block's part of a multi-pass scan into the coefficients already present. The
		/// coefficient band runs from the scan's start to its end index. New values are shifted
		/// left by the low nibble of the header's last byte. Returns false on a read failure.
		/// </summary>
		private bool ReduceWindow(AssistantCollection nodeInitialized, AssistantCollection nextData, ref int childId,
		                                   int[] sessionLength)
		{
			int num3;
			int scaleState = valuesEnabled.containerSet;
			// A band that starts at 0 includes the first coefficient. A zero high nibble means a
			// full difference against the predictor; otherwise a single bit is added.
			if (scaleState == 0)
			{
				if (valuesEnabled.userDataHeader == 0)
				{
					int num = ListActivator(nodeInitialized);
					if (num == 9999)
					{
						return false;
					}
					int num2;
					if (num > 0)
					{
						num2 = InsertOptions(num);
						if (num2 == 9999)
						{
							return false;
						}
					}
					else
					{
						num2 = 0;
					}
					sessionLength[0] += (childId = childId + num2) << valuesEnabled.valuesEnabled;
				}
				else
				{
					num3 = ReplaceContext();
					if (num3 == -1)
					{
						return false;
					}
					sessionLength[0] += num3 << valuesEnabled.valuesEnabled;
				}
				scaleState++;
			}
			// A scan with end index 0 touches only the first coefficient.
			if (valuesEnabled.syncObjectSet == 0)
			{
				return true;
			}
			int num4;
			int num5;
			// While a run of blocks is pending, this block only receives one refinement bit for
			// each coefficient in the band that is already nonzero.
			if (lockSet > 0)
			{
				while (scaleState <= valuesEnabled.syncObjectSet)
				{
					num4 = optionsHandle[scaleState++];
					if (sessionLength[num4] != 0)
					{
						num3 = ReplaceContext();
						if (num3 == -1)
						{
							return false;
						}
						if (num3 != 0)
						{
							sessionLength[num4] += sessionLength[num4] > 0 ? 1 << valuesEnabled.valuesEnabled : -(1 << valuesEnabled.valuesEnabled);
						}
					}
				}
				lockSet--;
				return true;
			}
			while (scaleState <= valuesEnabled.syncObjectSet)
			{
				num4 = ListActivator(nextData);
				if (num4 == 9999)
				{
					return false;
				}
				// Symbol 240 moves past 16 zero coefficients. Any nonzero coefficients passed on
				// the way get a refinement bit instead of being counted.
				if (num4 == 240)
				{
					num5 = 0;
					while (num5 < 16)
					{
						num4 = optionsHandle[scaleState++ % optionsHandle.Length];
						if (sessionLength[num4] == 0)
						{
							num5++;
						}
						else
						{
							num3 = ReplaceContext();
							if (num3 == -1)
							{
								return false;
							}
							if (num3 != 0)
							{
								sessionLength[num4] += sessionLength[num4] > 0 ? 1 << valuesEnabled.valuesEnabled : -(1 << valuesEnabled.valuesEnabled);
							}
						}
					}
				}
				else
				{
					// A zero low nibble, other than 240, starts a run of blocks. The run count is
					// the high nibble's worth of extra bits plus 1 shifted by that nibble, and it
					// includes this block. Example: a nibble of 2 with bits 01 gives 1 plus 4, so
					// 5.
					if ((num4 & 15) == 0)
					{
						num4 >>= 4;
						lockSet = 0;
						for (num5 = 0; num5 < num4; num5++)
						{
							num3 = ReplaceContext();
							if (num3 == -1)
							{
								return false;
							}
							lockSet = (lockSet << 1 | num3);
						}
						lockSet += 1 << num4;
						while (scaleState <= valuesEnabled.syncObjectSet)
						{
							num4 = optionsHandle[scaleState++];
							if (sessionLength[num4] != 0)
							{
								num3 = ReplaceContext();
								if (num3 == -1)
								{
									return false;
								}
								if (num3 != 0)
								{
									sessionLength[num4] += sessionLength[num4] > 0 ? 1 << valuesEnabled.valuesEnabled : -(1 << valuesEnabled.valuesEnabled);
								}
							}
						}
						lockSet--;
						break;
					}
					// Otherwise the high nibble counts zero positions to skip, the low nibble
					// gives the value's bit length, and nonzero coefficients passed on the way get
					// refinement bits.
					int num6 = num4 >> 4 & 15;
					int num7 = num4 & 15;
					int num8 = InsertOptions(num7);
					if (num8 == 9999)
					{
						return false;
					}
					num5 = 0;
					do
					{
						num4 = optionsHandle[scaleState++ % optionsHandle.Length];
						while (sessionLength[num4] != 0)
						{
							num3 = ReplaceContext();
							if (num3 == -1)
							{
								return false;
							}
							if (num3 != 0)
							{
								sessionLength[num4] += sessionLength[num4] > 0 ? 1 << valuesEnabled.valuesEnabled : -(1 << valuesEnabled.valuesEnabled);
							}
							num4 = optionsHandle[scaleState++ % optionsHandle.Length];
						}
						num5++;
					}
					while (num5 <= num6);
					// The new value lands on the first zero position after skipping the counted
					// zeros.
					sessionLength[num4] = num8 << valuesEnabled.valuesEnabled;
				}
			}
			return true;
		}

		/// <summary>
		/// Turns the coefficients in the generatorID planes into samples in place, one block group
		/// at a time. Each block is dequantised and transformed, then spread over its pixel area,
		/// and each finished group is colour-mixed as in FindTreeNode.
		/// </summary>
		private void NavigateOptions()
		{
			int[] array = new int[64];
			int[] array2 = new int[64];
			for (int i = 0; i < syncObjectSet; i += sessionLength)
			{
				for (int j = 0; j < containerSet; j += childId)
				{
					for (int k = 0; k < rootWindow; k++)
					{
						// Each component uses the quantisation table chosen in its frame record.
						short[] scaleBox = valuesList[userDataHeader[k].sessionLength];
						int num = userDataHeader[k].nextData;
						int num2 = userDataHeader[k].childId;
						int num3 = childId / num;
						int num4 = sessionLength / num2;
						int num5 = num3 / 8;
						int num6 = num4 / 8;
						for (int l = 0; l < sessionLength; l += num4)
						{
							for (int m = 0; m < childId; m += num3)
							{
								int[] array3 = generatorID[k];
								// This gathers from the same origin and row spacing that
								// ExitWindow wrote to.
								int num7 = (i + l) * containerSet + (j + m);
								int num8 = 0;
								int num9 = 0;
								while (num8 < 8)
								{
									array[num9] = array3[num7];
									array[num9 + 1] = array3[num7 + 1];
									array[num9 + 2] = array3[num7 + 2];
									array[num9 + 3] = array3[num7 + 3];
									array[num9 + 4] = array3[num7 + 4];
									array[num9 + 5] = array3[num7 + 5];
									array[num9 + 6] = array3[num7 + 6];
									array[num9 + 7] = array3[num7 + 7];
									num7 += containerSet * num6;
									num8++;
									num9 += 8;
								}
								UpdateAssistant(scaleBox, array, array2);
								array3 = generatorID[k];
								num7 = (i + l) * containerSet + (j + m);
								// The results overwrite the block's coefficient slots. All 64 are
								// gathered before any write, so the overlap does no harm.
								if (num5 == 1 && num6 == 1)
								{
									int num10 = 0;
									int num11 = 0;
									while (num10 < 8)
									{
										array3[num7] = array2[num11] & 255;
										array3[num7 + 1] = array2[num11 + 1] & 255;
										array3[num7 + 2] = array2[num11 + 2] & 255;
										array3[num7 + 3] = array2[num11 + 3] & 255;
										array3[num7 + 4] = array2[num11 + 4] & 255;
										array3[num7 + 5] = array2[num11 + 5] & 255;
										array3[num7 + 6] = array2[num11 + 6] & 255;
										array3[num7 + 7] = array2[num11 + 7] & 255;
										num7 += containerSet;
										num10++;
										num11 += 8;
									}
								}
								else if (num5 == 2 && num6 == 2)
								{
									int num12 = num7 + containerSet;
									int num13 = 0;
									int num14 = 0;
									while (num13 < 16)
									{
										array3[num7] = (array3[num7 + 1] = (array3[num12] = (array3[num12 + 1] = array2[num14] & 255)));
										array3[num7 + 2] =
											(array3[num7 + 3] = (array3[num12 + 2] = (array3[num12 + 3] = array2[num14 + 1] & 255)));
										array3[num7 + 4] =
											(array3[num7 + 5] = (array3[num12 + 4] = (array3[num12 + 5] = array2[num14 + 2] & 255)));
										array3[num7 + 6] =
											(array3[num7 + 7] = (array3[num12 + 6] = (array3[num12 + 7] = array2[num14 + 3] & 255)));
										array3[num7 + 8] =
											(array3[num7 + 9] = (array3[num12 + 8] = (array3[num12 + 9] = array2[num14 + 4] & 255)));
										array3[num7 + 10] =
											(array3[num7 + 11] = (array3[num12 + 10] = (array3[num12 + 11] = array2[num14 + 5] & 255)));
										array3[num7 + 12] =
											(array3[num7 + 13] = (array3[num12 + 12] = (array3[num12 + 13] = array2[num14 + 6] & 255)));
										array3[num7 + 14] =
											(array3[num7 + 15] = (array3[num12 + 14] = (array3[num12 + 15] = array2[num14 + 7] & 255)));
										num7 += containerSet * 2;
										num12 += containerSet * 2;
										num13 += 2;
										num14 += 8;
									}
								}
								else
								{
									int num15 = 0;
									int num16 = 0;
									int num17 = 0;
									while (num16 < 8)
									{
										int num18 = 0;
										int num19 = 0;
										while (num18 < 8)
										{
											int num20 = num7 + num19;
											for (int n = 0; n < num6; n++)
											{
												for (int num21 = 0; num21 < num5; num21++)
												{
													array3[num20 + num21] = (array2[num15] & 255);
												}
												num20 += containerSet;
											}
											num15++;
											num18++;
											num19 += num5;
										}
										num7 += containerSet * num6;
										num16++;
										num17 += num6;
									}
								}
							}
						}
					}
					// The mix uses the planes' running indexes directly, one row of the group at a
					// time.
					if (parentCancel != 0)
					{
						if (rootWindow == 3)
						{
							for (int l = 0; l < sessionLength; l++)
							{
								int[] array4 = generatorID[0];
								int num22 = (i + l) * containerSet + j;
								int[] array5 = generatorID[1];
								int num23 = (i + l) * containerSet + j;
								int[] array6 = generatorID[2];
								int num24 = (i + l) * containerSet + j;
								for (int m = 0; m < childId; m++)
								{
									int num25 = array4[num22];
									int num26 = array5[num23] - 128;
									int num27 = array6[num24] - 128;
									int num28 = (num25 << 16) + wrapperCount * num27 + 32768 >> 16;
									array4[num22++] = urlDisposed[256 + num28];
									int num29 = (num25 << 16) + cancelID * num26 + fontDisposed * num27 + 32768 >> 16;
									array5[num23++] = urlDisposed[256 + num29];
									int num30 = (num25 << 16) + fontToken * num26 + 32768 >> 16;
									array6[num24++] = urlDisposed[256 + num30];
								}
							}
						}
						else if (rootWindow == 4)
						{
							for (int l = 0; l < sessionLength; l++)
							{
								int[] array4 = generatorID[0];
								int num31 = (i + l) * containerSet + j;
								int[] array5 = generatorID[1];
								int num32 = (i + l) * containerSet + j;
								int[] array6 = generatorID[2];
								int num33 = (i + l) * containerSet + j;
								for (int m = 0; m < childId; m++)
								{
									int num34 = array4[num31];
									int num35 = array5[num32] - 128;
									int num36 = array6[num33] - 128;
									int num37 = (num34 << 16) + wrapperCount * num36 + 32768 >> 16;
									array4[num31++] = 255 - urlDisposed[256 + num37];
									int num38 = (num34 << 16) + cancelID * num35 + fontDisposed * num36 + 32768 >> 16;
									array5[num32++] = 255 - urlDisposed[256 + num38];
									int num39 = (num34 << 16) + fontToken * num35 + 32768 >> 16;
									array6[num33++] = 255 - urlDisposed[256 + num39];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Dequantises and inverse-transforms one block. It multiplies the coefficients by the
		/// table in place (the input array is modified), runs a fixed-point pass over rows and then
		/// over columns, and writes 64 clamped samples to the output array.
		/// </summary>
		private void UpdateAssistant(short[] nodeInitialized, int[] nextData, int[] childId)
		{
			int num;
			int num2;
			int num3;
			int num4;
			int num5;
			int num6;
			int num7;
			int num8;
			int num9;
			int i = 0;
			for (; i < 64; i++)
			{
				nextData[i] *= (int)nodeInitialized[i];
			}
			for (i = 0; i < 64; i += 8)
			{
				// A row whose entries after the first are all zero is filled with its scaled first
				// value, which avoids the full butterfly.
				if (nextData[i + 1] == 0 && nextData[i + 2] == 0 && nextData[i + 3] == 0 && nextData[i + 4] == 0 && nextData[i + 5] == 0 && nextData[i + 6] == 0 && nextData[i + 7] == 0)
				{
					num = lineToken * nextData[i] + 512 >> 10;
					nextData[i] = num;
					nextData[i + 1] = num;
					nextData[i + 2] = num;
					nextData[i + 3] = num;
					nextData[i + 4] = num;
					nextData[i + 5] = num;
					nextData[i + 6] = num;
					nextData[i + 7] = num;
				}
				else
				{
					num2 = lineToken * nextData[i] + 128 >> 8;
					num3 = lineToken * nextData[i + 4] + 128 >> 8;
					num4 = nextData[i + 2];
					num5 = nextData[i + 6];
					num6 = addressID * (nextData[i + 1] - nextData[i + 7]) + 128 >> 8;
					num7 = addressID * (nextData[i + 1] + nextData[i + 7]) + 128 >> 8;
					num8 = nextData[i + 3] << 4;
					num9 = nextData[i + 5] << 4;
					num = num2 - num3 + 1 >> 1;
					num2 = (num2 + num3 + 1 >> 1);
					num3 = num;
					num = num4 * categoryList + num5 * queryPosition + 128 >> 8;
					num4 = num4 * queryPosition - num5 * categoryList + 128 >> 8;
					num5 = num;
					num = num6 - num9 + 1 >> 1;
					num6 = (num6 + num9 + 1 >> 1);
					num9 = num;
					num = num7 + num8 + 1 >> 1;
					num8 = num7 - num8 + 1 >> 1;
					num7 = num;
					num = num2 - num5 + 1 >> 1;
					num2 = (num2 + num5 + 1 >> 1);
					num5 = num;
					num = num3 - num4 + 1 >> 1;
					num3 = (num3 + num4 + 1 >> 1);
					num4 = num;
					num = num6 * firstHandler + num7 * activeData + 2048 >> 12;
					num6 = num6 * activeData - num7 * firstHandler + 2048 >> 12;
					num7 = num;
					num = num8 * timerHandle + num9 * activeMessage + 2048 >> 12;
					num8 = num8 * activeMessage - num9 * timerHandle + 2048 >> 12;
					num9 = num;
					nextData[i] = num2 + num7;
					nextData[i + 7] = num2 - num7;
					nextData[i + 1] = num3 + num9;
					nextData[i + 6] = num3 - num9;
					nextData[i + 2] = num4 + num8;
					nextData[i + 5] = num4 - num8;
					nextData[i + 3] = num5 + num6;
					nextData[i + 4] = num5 - num6;
				}
			}
			// The column pass shifts further right to drop the extra precision that the row pass
			// kept.
			for (i = 0; i < 8; i++)
			{
				if (nextData[i + 8] == 0 && nextData[i + 16] == 0 && nextData[i + 24] == 0 && nextData[i + 32] == 0 && nextData[i + 40] == 0 && nextData[i + 48] == 0 && nextData[i + 56] == 0)
				{
					num = lineToken * nextData[i] + 8192 >> 14;
					nextData[i] = num;
					nextData[i + 8] = num;
					nextData[i + 16] = num;
					nextData[i + 24] = num;
					nextData[i + 32] = num;
					nextData[i + 40] = num;
					nextData[i + 48] = num;
					nextData[i + 56] = num;
				}
				else
				{
					num2 = lineToken * nextData[i] + 2048 >> 12;
					num3 = lineToken * nextData[i + 32] + 2048 >> 12;
					num4 = nextData[i + 16];
					num5 = nextData[i + 48];
					num6 = addressID * (nextData[i + 8] - nextData[i + 56]) + 2048 >> 12;
					num7 = addressID * (nextData[i + 8] + nextData[i + 56]) + 2048 >> 12;
					num8 = nextData[i + 24];
					num9 = nextData[i + 40];
					num = num2 - num3 + 1 >> 1;
					num2 = (num2 + num3 + 1 >> 1);
					num3 = num;
					num = num4 * categoryList + num5 * queryPosition + 2048 >> 12;
					num4 = num4 * queryPosition - num5 * categoryList + 2048 >> 12;
					num5 = num;
					num = num6 - num9 + 1 >> 1;
					num6 = (num6 + num9 + 1 >> 1);
					num9 = num;
					num = num7 + num8 + 1 >> 1;
					num8 = num7 - num8 + 1 >> 1;
					num7 = num;
					num = num2 - num5 + 1 >> 1;
					num2 = (num2 + num5 + 1 >> 1);
					num5 = num;
					num = num3 - num4 + 1 >> 1;
					num3 = (num3 + num4 + 1 >> 1);
					num4 = num;
					num = num6 * firstHandler + num7 * activeData + 2048 >> 12;
					num6 = num6 * activeData - num7 * firstHandler + 2048 >> 12;
					num7 = num;
					num = num8 * timerHandle + num9 * activeMessage + 2048 >> 12;
					num8 = num8 * activeMessage - num9 * timerHandle + 2048 >> 12;
					num9 = num;
					nextData[i] = num2 + num7;
					nextData[i + 56] = num2 - num7;
					nextData[i + 8] = num3 + num9;
					nextData[i + 48] = num3 - num9;
					nextData[i + 16] = num4 + num8;
					nextData[i + 40] = num4 - num8;
					nextData[i + 24] = num5 + num6;
					nextData[i + 32] = num5 - num6;
				}
			}
			i = 0;
			while (i < 64)
			{
				// Adds 128 after dividing by 16 with rounding and clamps through urlDisposed.
				// Example: a lone first coefficient of 64 after dequantising becomes 362 after the
				// row pass, 128 after the column pass, and 136 at the output. An index outside the
				// table leaves that output entry unchanged.
				int num10 = 384 + (nextData[i] + 8 >> 4);
				if (num10 >= 0 && num10 < urlDisposed.Length)
				{
					childId[i] = urlDisposed[num10];
				}
				i++;
			}
		}

		/// <summary>
		/// Reads bits one at a time, most significant first, until the code matches a length in the
		/// table, and returns the stored symbol. It returns 9999 at end of stream or if no match is
		/// found within 16 bits.
		/// </summary>
		private int ListActivator(AssistantCollection nodeInitialized)
		{
			short code = 0;
			int num = 0;
			do
			{
				int num2 = ReplaceContext();
				if (num2 == -1)
				{
					return 9999;
				}
				code = (short)(((int)code << 1) + num2);
				num++;
				// At length n a code matches when it lies within the count of codes starting at
				// that length's first code. Example: counts of 0, 2, 1 for lengths 1 to 3 and bits
				// 100 give code 4, which matches at length 3 and returns the first symbol stored
				// for that length.
				if ((int)(code - nodeInitialized.nextData[num]) < (int)nodeInitialized.childId[num])
				{
					code = (short)((int)code - (int)nodeInitialized.nextData[num]);
					return (int)nodeInitialized.sessionLength[(int)nodeInitialized.nodeInitialized[num] + (int)code];
				}
			}
			while (num < 16);
			return 9999;
		}

		/// <summary>
		/// Reads the given number of bits as a signed value and returns 9999 if the stream ends.
		/// </summary>
		private int InsertOptions(int nodeInitialized)
		{
			int num = 0;
			for (int i = 0; i < nodeInitialized; i++)
			{
				int num2 = ReplaceContext();
				if (num2 == -1)
				{
					return 9999;
				}
				num = (num << 1) + num2;
			}
			// Values in the lower half of the range are negative. Example: 3 bits reading 010 give
			// 2, which is below 4, so the result is 2 minus 7, that is -5.
			if (num < 1 << nodeInitialized - 1)
			{
				num -= (1 << nodeInitialized) - 1;
			}
			return num;
		}

		/// <summary>
		/// Returns the next entropy-coded bit, most significant first, or -1 at end of stream or on
		/// a marker.
		/// </summary>
		private int ReplaceContext()
		{
			if (queryHeader == 0)
			{
				int num = JoinMemory();
				if (num == -1)
				{
					return -1;
				}
				// A 255 byte is accepted as data only when a 0 follows after any repeated 255s.
				// Any other following byte ends bit reading with -1.
				if (num == 255)
				{
					int num2;
					while ((num2 = JoinMemory()) == 255)
					{
					}
					if (num2 != 0)
					{
						return -1;
					}
				}
				cancelHeader = num;
				queryHeader = 8;
			}
			int result = cancelHeader >> queryHeader - 1 & 1;
			queryHeader--;
			return result;
		}

		/// <summary>
		/// Reads marker segments up to and including the first scan header and returns true only
		/// once that header has been parsed. It returns false at end of stream, at the closing
		/// marker, on any handler failure, or on a marker below 224 that has no handler.
		/// </summary>
		internal bool ResolveAssistant()
		{
			bool flag = false;
			int num = 0;
			while (!flag)
			{
				num = OrderActivator();
				if (num <= 196)
				{
					if (num == -1)
					{
						return false;
					}
					switch (num)
					{
						case 192:
						case 193:
						{
							if (!RegisterLine())
							{
								return false;
							}
							continue;
						}
						case 194:
						{
							if (!EditForm())
							{
								return false;
							}
							continue;
						}
						case 196:
						{
							if (!AddDirectory())
							{
								return false;
							}
							continue;
						}
					}
				}
				else
				{
					switch (num)
					{
						// This marker has no length field, so parsing goes straight on.
						case 216:
						continue;
						case 217:
						return false;
						// A scan header ends the header walk. The entropy data that follows is
						// read next.
						case 218:
						{
							if (!DisableConfig())
							{
								return false;
							}
							flag = true;
							continue;
						}
						case 219:
						{
							if (!DisconnectEditor())
							{
								return false;
							}
							continue;
						}
						case 221:
						{
							if (!FindContext())
							{
								return false;
							}
							continue;
						}
						case 224:
						{
							if (!CheckStream())
							{
								return false;
							}
							continue;
						}
						// UnregisterDevice reads its own length and payload, so the generic skip
						// below must not run for it.
						case 225:
						{
							UnregisterDevice();
							continue;
						}
						case 238:
						{
							if (!RebuildDisk())
							{
								return false;
							}
							continue;
						}
						case 220:
						case 222:
						case 223:
						break;
						default:
						break;
					}
				}
				if (num < 224)
				{
					return false;
				}
				// Any other marker from 224 upward is skipped by its big-endian length, which
				// counts its own two bytes.
				int num2 = DeployStore() - 2;
				for (int i = 0; i < num2; i++)
				{
					JoinMemory();
				}
			}
			return true;
		}

		/// <summary>
		/// Parses a frame header for the single-pass path. It reads the length, sample precision,
		/// height, width and component count, then each component's id, sampling nibbles and table
		/// index. Precision must be 8 and there must be 1 to 4 components.
		/// </summary>
		private bool RegisterLine()
		{
			DeployStore();
			int i = JoinMemory();
			namesLength = DeployStore();
			handlerInitialized = DeployStore();
			// The component count is checked before the precision, so a bad count also clears
			// rootWindow.
			rootWindow = JoinMemory();
			if (rootWindow <= 0 || rootWindow > 4)
			{
				rootWindow = 0;
				return false;
			}
			if (i != 8)
			{
				return false;
			}
			for (i = 0; i < rootWindow; i++)
			{
				userDataHeader[i] = new EmulatorInvoker();
				userDataHeader[i].nodeInitialized = JoinMemory();
				int num = JoinMemory();
				userDataHeader[i].nextData = (num >> 4 & 15);
				userDataHeader[i].childId = (num & 15);
				userDataHeader[i].sessionLength = JoinMemory();
				if (!HasValidSampling(userDataHeader[i]))
				{
					return false;
				}
			}
			nodeInitialized = false;
			return true;
		}

		/// <summary>
		/// Same frame-header parse as RegisterLine, except that it selects the multi-pass path
		/// decoded through ReduceWindow.
		/// </summary>
		private bool EditForm()
		{
			DeployStore();
			int i = JoinMemory();
			namesLength = DeployStore();
			handlerInitialized = DeployStore();
			rootWindow = JoinMemory();
			if (rootWindow <= 0 || rootWindow > 4)
			{
				rootWindow = 0;
				return false;
			}
			if (i != 8)
			{
				return false;
			}
			for (int j = 0; j < rootWindow; j++)
			{
				userDataHeader[j] = new EmulatorInvoker();
				userDataHeader[j].nodeInitialized = JoinMemory();
				int num = JoinMemory();
				userDataHeader[j].nextData = (num >> 4 & 15);
				userDataHeader[j].childId = (num & 15);
				userDataHeader[j].sessionLength = JoinMemory();
				if (!HasValidSampling(userDataHeader[j]))
				{
					return false;
				}
			}
			nodeInitialized = true;
			return true;
		}

		/// <summary>
		/// Sampling factors must be 1 to 4 and the table index 0 to 3. This keeps later divisions
		/// and table lookups in range.
		/// </summary>
		private static bool HasValidSampling(EmulatorInvoker component)
		{
			return component.nextData >= 1 && component.nextData <= 4 &&
			       component.childId >= 1 && component.childId <= 4 &&
			       component.sessionLength >= 0 && component.sessionLength < 4;
		}

		/// <summary>
		/// Parses a scan header. It checks the component count against the frame and checks the
		/// segment length against that count, then records the participating components, their
		/// table selectors, the band limits and the last byte's two nibbles.
		/// </summary>
		private bool DisableConfig()
		{
			int i = DeployStore() - 2;
			valuesEnabled.nextData = JoinMemory();
			if (valuesEnabled.nextData <= 0 || valuesEnabled.nextData > 4 || valuesEnabled.nextData > rootWindow)
			{
				valuesEnabled.nextData = 0;
				return false;
			}
			i--;
			// The length must equal twice the component count plus 6. Example: 3 components need a
			// length of 12.
			if (i != 2 * valuesEnabled.nextData + 3)
			{
				return false;
			}
			nextData = (valuesEnabled.nextData == rootWindow);
			for (int j = 0; j < rootWindow; j++)
			{
				valuesEnabled.nodeInitialized[j] = false;
			}
			for (int k = 0; k < valuesEnabled.nextData; k++)
			{
				int num = JoinMemory();
				int j;
				// Ids are matched at the same index first, then by a search over all frame
				// components. An unknown id rejects the scan.
				if (num == userDataHeader[k].nodeInitialized)
				{
					j = k;
				}
				else
				{
					j = 0;
					while (j < rootWindow && num != userDataHeader[j].nodeInitialized)
					{
						j++;
					}
					if (j == rootWindow)
					{
						return false;
					}
				}
				valuesEnabled.nodeInitialized[j] = true;
				int num2 = JoinMemory();
				if (num2 < 0 || (num2 >> 4 & 15) >= 4 || (num2 & 15) >= 4)
				{
					return false;
				}
				valuesEnabled.childId[j] = (num2 >> 4 & 15);
				valuesEnabled.sessionLength[j] = (num2 & 15);
			}
			valuesEnabled.containerSet = JoinMemory();
			valuesEnabled.syncObjectSet = JoinMemory();
			int num3 = JoinMemory();
			valuesEnabled.userDataHeader = (num3 >> 4 & 15);
			valuesEnabled.valuesEnabled = (num3 & 15);
			return true;
		}

		/// <summary>
		/// Loads quantisation tables until the segment length is used up. A high nibble of 1 means
		/// 16-bit entries, which take 129 bytes per table; 0 means 8-bit entries, which take 65.
		/// Entries are stored in natural order through optionsHandle.
		/// </summary>
		private bool DisconnectEditor()
		{
			int i = DeployStore() - 2;
			while (i > 0)
			{
				int num = JoinMemory();
				int num2;
				int j;
				num2 = (num >> 4 & 15);
				num &= 15;
				if (num2 > 1 || num >= 4)
				{
					return false;
				}
				if (num == childNames)
				{
					childNames = num + 1;
				}
				for (j = 0; j < 64; j++)
				{
					if (num2 != 0)
					{
						valuesList[num][optionsHandle[j]] = (short)DeployStore();
					}
					else
					{
						valuesList[num][optionsHandle[j]] = (short)JoinMemory();
					}
				}
				if (num2 != 0)
				{
					i -= 129;
				}
				else
				{
					i -= 65;
				}
			}
			return true;
		}

		/// <summary>
		/// Loads code tables. Bit 16 of the first byte selects rootNames over logID, and the low
		/// nibble selects the slot. Sixteen per-length counts build a canonical table, followed by
		/// the symbols.
		/// </summary>
		private bool AddDirectory()
		{
			int num = DeployStore() - 2;
			while (num > 0)
			{
				int num2 = JoinMemory();
				num--;
				if ((num2 & 15) >= 4)
				{
					return false;
				}
				AssistantCollection hufTable;
				if ((num2 & 16) != 0)
				{
					num2 &= 15;
					if (num2 >= userDataInstance)
					{
						userDataInstance = num2 + 1;
					}
					hufTable = rootNames[num2];
				}
				else
				{
					num2 &= 15;
					if (num2 >= lineHandle)
					{
						lineHandle = num2 + 1;
					}
					hufTable = logID[num2];
				}
				short code;
				int k;
				int num4;
				code = 0;
				num4 = 0;
				k = 1;
				while (k <= 16)
				{
					int num3 = JoinMemory();
					hufTable.nodeInitialized[k] = num4;
					hufTable.nextData[k] = code;
					hufTable.childId[k] = (short)num3;
					num4 += num3;
					// Next first code: add this length's count and shift left. Example: counts 0,
					// 2, 1 give first codes 0, 0 and 4 for lengths 1 to 3.
					code = (short)(code + num3 << 1);
					k++;
				}
				num -= 16;
				// A table whose total symbol count exceeds its storage is rejected before any
				// symbol is read.
				if (num4 > hufTable.sessionLength.Length)
				{
					return false;
				}
				k = 0;
				while (k < num4)
				{
					hufTable.sessionLength[k] = JoinMemory();
					k++;
				}
				num -= num4;
			}
			return true;
		}

		/// <summary>
		/// A restart-interval segment must have length 4. Its value becomes the number of block
		/// groups between restart markers.
		/// </summary>
		private bool FindContext()
		{
			if (DeployStore() != 4)
			{
				return false;
			}
			parentSession = DeployStore();
			return true;
		}

		/// <summary>
		/// Reads an application segment and sets parentAddress if the first five bytes are the JFIF
		/// signature followed by a NUL. It always skips the rest of the segment.
		/// </summary>
		private bool CheckStream()
		{
			int num = DeployStore();
			num -= 2;
			if (num >= 5)
			{
				char[] array = new char[5];
				for (int i = 0; i < 5; i++)
				{
					int num2 = JoinMemory();
					if (num2 == -1)
					{
						return false;
					}
					array[i] = (char)num2;
				}
				num -= 5;
				if (array[0] == 'J' && array[1] == 'F' && array[2] == 'I' && array[3] == 'F' && array[4] == '\0')
				{
					parentAddress = true;
				}
			}
			while (num > 0)
			{
				if (JoinMemory() == -1)
				{
					return false;
				}
				num--;
			}
			return true;
		}

		/// <summary>
		/// Reads a segment of at least 14 bytes. If its first 12 payload bytes contain "Adobe", the
		/// twelfth becomes the colour-mix mode; otherwise the mode returns to undecided (-1).
		/// </summary>
		private bool RebuildDisk()
		{
			int num = DeployStore();
			if (num < 14)
			{
				return false;
			}
			char[] array = new char[12];
			int num2;
			for (num2 = 0; num2 < 12; num2++)
			{
				int num3 = JoinMemory();
				if (num3 == -1)
				{
					return false;
				}
				array[num2] = (char)num3;
			}
			// This runs on each such segment, so a later one replaces the mode set by an earlier
			// one.
			parentCancel = ((new string(array).IndexOf("Adobe") != -1)
				                   ? ((int)array[11])
				                   : -1);
			filterAvailable = true;
			for (num2 = 14; num2 < num; num2++)
			{
				if (JoinMemory() == -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads an application segment whole. If its first four bytes match a fixed signature and
		/// the next two are zero, DriveCollection parses the payload from that point and a value
		/// looked up under ProcessContext.lineHandle becomes activeWrapper. Any exception during
		/// that parse is swallowed and activeWrapper keeps its value.
		/// </summary>
		private void UnregisterDevice()
		{
			byte[] array = new byte[64];
			byte[] array2 = new byte[PdfNumberReader.ReadUShort(addressToken, array) - 2];
			addressToken.Read(array2, 0, array2.Length);
			MemoryStream memoryStream = new MemoryStream(array2);
			memoryStream.Read(array, 0, 4);
			if (array[0] == 69 && array[1] == 120 && array[2] == 105 && array[3] == 102)
			{
				if (PdfNumberReader.ReadUShort(memoryStream, array) == 0)
				{
					long position = memoryStream.Position;
					try
					{
						DriveCollection driveCollection = new DriveCollection();
						driveCollection.DisconnectForm(memoryStream, position, false, false);
						AspectCollection aspectCollection = null;
						if (driveCollection.NavigateProcess[0].UpdateGroup.TryGetValue(ProcessContext.lineHandle,
						                                                               out aspectCollection))
						{
							activeWrapper = (int)aspectCollection.SplitBookmark;
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Reads the next marker and reports whether it is 217. The sample readers ignore the
		/// result.
		/// </summary>
		private bool DisposeActivator()
		{
			if (OrderActivator() != 217)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Skips bytes until a 255 is followed, after any repeated 255s, by a nonzero byte, and
		/// returns that byte. At end of stream it returns -1.
		/// </summary>
		private int OrderActivator()
		{
			int num;
			while (true)
			{
				num = JoinMemory();
				if (num != 255 && num != -1)
				{
					continue;
				}
				do
				{
					num = JoinMemory();
				}
				while (num == 255);
				if (num != 0)
				{
					break;
				}
			}
			return num;
		}

		/// <summary>
		/// Reads a big-endian 16-bit value. Example: bytes 0x01 and 0x02 give 258. It returns -1 if
		/// either byte is missing.
		/// </summary>
		private int DeployStore()
		{
			int num;
			if ((num = JoinMemory()) == -1)
			{
				return -1;
			}
			int num2;
			if ((num2 = JoinMemory()) == -1)
			{
				return -1;
			}
			return (num << 8) + num2;
		}

		/// <summary>
		/// The single point where bytes are read. It returns -1 at end of stream, following
		/// Stream.ReadByte.
		/// </summary>
		private int JoinMemory()
		{
			return addressToken.ReadByte();
		}
	}
}
