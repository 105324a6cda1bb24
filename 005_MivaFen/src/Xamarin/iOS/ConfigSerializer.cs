/*
 * Parses one kerning subtable header. For format 0, it loads the pairs into a dictionary keyed by
 * left and right glyph packed into one int, with values rescaled to 1000 units per em.
 * DisconnectDockingPane looks pairs up by that same key and returns 0 when a pair is absent.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic; 

namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Graphics.Fonts.Otf;

    internal class ConfigSerializer : OtfTable
    {
		private ushort version;
		private ushort subtableLength;
		private ushort coverage;
		private Dictionary<int, short> kerningPairs;

		internal ConfigSerializer()		
			: base()
		{
			kerningPairs = new Dictionary<int, short>();
		}

		internal ushort ListAction
		{
			get { return coverage; }
		}

		internal bool CloseDialog
		{
			// Bits 0 to 3 of coverage feed these four flags. ExitComponent takes the high byte as
			// the subtable format.
			get { return (coverage & 1) == 1; }
		}

		internal bool UpdateAddin
		{
			get { return (coverage & 2) == 2; }
		}

		internal bool AttachDrive
		{
			get { return (coverage & 4) == 4; }
		}

		internal bool DeployPage
		{
			get { return (coverage & 8) == 8; }
		}

		internal bool ViewRegistry
		{
			get { return false; }
		}

		internal bool ViewCommand
		{
			get { return false; }
		} 

		internal byte ExitComponent
		{
			get { return (byte)(coverage >> 8); }
		}

		internal Dictionary<int, short> ResolveNetwork
		{
			get { return kerningPairs; }
			set { kerningPairs = value; }
		}

		internal short DisconnectDockingPane(int left, int right)
		{
			// Same packing as the loader: left 3 and right 5 give 0x00030005.
			int key = (left << 16) | (right & 0xFFFF);

			if (kerningPairs.ContainsKey(key))
				return kerningPairs[key];

			return 0;
		}

		internal static ConfigSerializer CopyTreeNode(System.IO.Stream stream, uint length, ushort unitsPerEm)
		{
			long pos = stream.Position;
			ConfigSerializer result = new ConfigSerializer();

			if (length > 0)
				result.IsValid = pos + length <= stream.Length;

			result.version = ProcessEditor(stream, ref result.isValid);
			result.subtableLength = ProcessEditor(stream, ref result.isValid);
			result.coverage = ProcessEditor(stream, ref result.isValid);

			if (result.ExitComponent == (byte)0) //if subType is 0 then it is format 0. visit http://developer.apple.com/fonts/TTRefMan/RM06/Chap6kern.html
			{
				// A subtableLength of 74 allows (74 - 14) / 6 = 10 pairs, and the declared count
				// is clamped to that.
				ushort maxPairs = (ushort)((result.subtableLength - 14) / 6); //Calculate how many kerning pairs fit into the subtable after its header
				ushort pairCount = Math.Min(ProcessEditor(stream, ref result.isValid), maxPairs); //Read and check pair count. Actual number of pairs in stream can be less than actual.
				stream.Seek(6, System.IO.SeekOrigin.Current); //Skip searchRange, entrySelector, rangeShift

                ushort left, right;
                short value;

				for (int i = 0; i < pairCount; i++)
				{
					left = ProcessEditor(stream, ref result.isValid); //left
					right = ProcessEditor(stream, ref result.isValid); //right
					value = ClearResource(stream, ref result.isValid); //value

					// Rounds by adding 0.5 and then truncating toward zero. With unitsPerEm 2048,
					// a value of 50 gives 24.41 + 0.5, stored as 24, and -50 gives -23.91, stored
					// as -23.
					value = (short)((((double)value * 1000) / unitsPerEm) + 0.5);

					// A repeated pair overwrites the earlier value.
					result.ResolveNetwork[((int)left << 16) + right] = value;
				}
			}

			return result;
		}
	}
}
