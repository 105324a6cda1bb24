/*
 * Holds per-font metric settings and lookup tables, finds the range record for a character code by
 * binary search, and turns character codes into glyph indices. SplitVector is the shared search.
 * AttachDialog runs it on reasonCount with default fontAvailable, and RebuildDialog runs it on
 * pathDisposed with default pathCache. CloneTreeNode needs PublishAddin to be set before it is
 * called.
 */
using System;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TeltanexEditor
	{
		private int lineMap;
		private double nextSession;
		private double nextAddress;
		private double rootOutput;
		private double querySet;
		private double propStoreSet;
		private double rootCaption;
		private DriveService queryToken;
		private bool dataToken;
		private bool parentAddress;
		private ToolbarDictionary firstPropStore;
		private ToolbarDictionary wrapperCollection;
		private ToolbarDictionary colorCount;
		private ushort[] nextFont;
		private ushort[] previousKeywords;

		private int[] fontAvailable;
		private int[] reasonCount;
		private int[] pathCache;
		private int[] pathDisposed;

		internal TeltanexEditor()
		{
			// These default records are copied out when a search fails. Their lengths, 3 and 5,
			// set the record size for each table, and both span codes 0 to 65535.
			this.fontAvailable = new int[] { 0, 65535, 1000 };
			this.pathCache = new int[] { 0, 65535, -1000, 500, 880 };

			this.previousKeywords = new ushort[0];

			this.parentAddress = true;
		}

		internal int TestImage
		{
			get { return this.lineMap; }
			set { this.lineMap = value; }
		}

		internal double DeployVector
		{
			get { return this.nextSession; }
			set { this.nextSession = value; }
		}

		internal double DisableDisk
		{
			get { return this.nextAddress; }
			set { this.nextAddress = value; }
		}

		internal double ChangeStub
		{
			get { return this.rootOutput; }
			set { this.rootOutput = value; }
		}

		internal double FormatToolbar
		{
			get { return this.querySet; }
			set { this.querySet = value; }
		}

		internal double ReplacePartition
		{
			get { return this.propStoreSet; }
			set { this.propStoreSet = value; }
		}

		internal double ProcessRegistry
		{
			get { return this.rootCaption; }
			set { this.rootCaption = value; }
		}

		internal DriveService PublishAddin
		{
			get { return this.queryToken; }
			set { this.queryToken = value; }
		}

		internal bool RebuildSymbol
		{
			get { return this.dataToken; }
			set { this.dataToken = value; }
		}

		internal bool ChangeForm
		{
			get { return this.parentAddress; }
			set { this.parentAddress = value; }
		}

		internal ToolbarDictionary ReduceTextFile
		{
			get { return this.firstPropStore; }
			set { this.firstPropStore = value; }
		}

		internal ToolbarDictionary ToggleWindow
		{
			get { return this.wrapperCollection; }
			set { this.wrapperCollection = value; }
		}

		internal ToolbarDictionary RegisterSolution
		{
			get { return this.colorCount; }
			set { this.colorCount = value; }
		}

		internal ushort[] ExitFile
		{
			get { return this.nextFont; }
			set { this.nextFont = value; }
		}

		internal ushort[] PrintFile
		{
			get { return this.previousKeywords; }
			set { this.previousKeywords = value; }
		}

		internal int[] UpdateActivator
		{
			get { return this.fontAvailable; }
			set { this.fontAvailable = value; }
		}

		internal int[] CopyAssistant
		{
			get { return this.reasonCount; }
			set { this.reasonCount = value; }
		}

		internal int[] PublishClient
		{
			get { return this.pathCache; }
			set { this.pathCache = value; }
		}

		internal int[] DisconnectAssistant
		{
			get { return this.pathDisposed; }
			set { this.pathDisposed = value; }
		}

		/// <summary>
		/// nextSession must hold at least 3 elements. Returns true only when reasonCount has a
		/// range that contains the code.
		/// </summary>
		internal bool AttachDialog(int lineMap, double[] nextSession)
		{
			return this.SplitVector(lineMap, nextSession, this.reasonCount, this.fontAvailable);
		}

		/// <summary>
		/// nextSession needs at least 5 elements. When pathDisposed has no matching range,
		/// nextSession gets the default record, and its element 3 is then replaced by half of
		/// element 2 from the other table. With the default {0, 65535, 1000}, that value is 500.
		/// </summary>
		internal void RebuildDialog(int lineMap, double[] nextSession)
		{
			if (!this.SplitVector(lineMap, nextSession, this.pathDisposed, this.pathCache))
			{
				double[] vertical = new double[3];

				bool alreadyAdjusted = this.SplitVector(lineMap, vertical, this.reasonCount, this.fontAvailable);

				nextSession[3] = vertical[2] / 2.0;
			}
		}

		/// <summary>
		/// nextAddress is a flat array of records sized like rootOutput, each starting with an
		/// inclusive start and end code and sorted by start. On a match the record is copied and
		/// true is returned; when there is no match or the table is null, the default is copied and
		/// false is returned. Example: record size 3, table {0,9,500, 10,19,600}, code 15. Middle
		/// record 0 ends at 9, so the low bound moves to 1; record 1 covers 15, so {10,19,600} is
		/// copied.
		/// </summary>
		internal bool SplitVector(int lineMap, double[] nextSession, int[] nextAddress, int[] rootOutput)
		{
			int sizeOfOutline = rootOutput.Length;
			bool outlineFound = false;

			if (nextAddress == null)
			{
				Array.Copy(rootOutput, nextSession, sizeOfOutline);
			}
			else
			{
				System.Int32 indexOfSmallerRange = 0;
				System.Int32 indexOfGreaterRange = nextAddress.Length / sizeOfOutline - 1;

				// binary search
				while (indexOfSmallerRange <= indexOfGreaterRange)
				{
					// + binds tighter than >>, so this computes (low + high) / 2.
					System.Int32 currentIndexRange = indexOfSmallerRange + indexOfGreaterRange >> 1; // divide by 2

					System.Int32 curentDataIndex = sizeOfOutline * currentIndexRange;

					if (lineMap < nextAddress[curentDataIndex])
					{
						indexOfGreaterRange = currentIndexRange - 1;
					}
					else if (lineMap > nextAddress[curentDataIndex + 1])
					{
						indexOfSmallerRange = currentIndexRange + 1;
					}
					else
					{
						Array.Copy(nextAddress, curentDataIndex, nextSession, 0, sizeOfOutline);

						outlineFound = true;
						break;
					}
				}

				if (!outlineFound)
				{
					Array.Copy(rootOutput, nextSession, sizeOfOutline);
				}
			}

			return outlineFound;
		}

		/// <summary>
		/// Returns the code unchanged when DisconnectDevice is null. Otherwise, if colorCount is
		/// set, the code goes through ToggleCommand and then through DisconnectDevice.PrintToolbox.
		/// The result is remapped through nextFont only when it is a valid index into that array.
		/// </summary>
		internal Int32 CloneTreeNode(Int32 lineMap)
		{
			if (this.queryToken.DisconnectDevice != null)
			{
				// convert grapheme to glyph

				if (this.colorCount != null)
				{
					lineMap = this.colorCount.ToggleCommand(lineMap);
					lineMap = this.queryToken.DisconnectDevice.PrintToolbox(lineMap);
				}

				Int32 convertedGlyphIndex = lineMap;


				if (this.nextFont != null && lineMap < this.nextFont.Length && lineMap >= 0)
				{
					convertedGlyphIndex = this.nextFont[lineMap];
				}

				return convertedGlyphIndex;

			}

			return lineMap;
		}
	}
}
