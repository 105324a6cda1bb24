/*
 * Holds a lookup header and gives a combined flag value that also carries the mark filtering set
 * when the flag's nodeID bit is on. ReadHeader fills the header fields in stream order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class OtfLookupTable : OtfTable
	{
		protected ushort lookupType;

		protected NodeDesigner lookupFlag;

		protected ushort subTableCount;

		protected ushort[] subTableOffsets;

		protected ushort markFilteringSet;

		internal OtfLookupTable()
		{
		}

		internal ushort LookupType
		{
			get
			{
				return this.lookupType;
			}
			set
			{
				this.lookupType = value;
			}
		}

		internal NodeDesigner LookupFlag
		{
			get
			{
				return this.lookupFlag;
			}
			set
			{
				this.lookupFlag = value;
			}
		}

		internal ushort SubTableCount
		{
			get
			{
				return this.subTableCount;
			}
			set
			{
				this.subTableCount = value;
			}
		}

		internal ushort[] SubTableOffsets
		{
			get
			{
				return this.subTableOffsets;
			}
			set
			{
				this.subTableOffsets = value;
			}
		}

		internal ushort MarkFilteringSet
		{
			get
			{
				return this.markFilteringSet;
			}
			set
			{
				this.markFilteringSet = value;
			}
		}

		internal int GetCombinedLookupFlag()
		{
			int num = (int)this.lookupFlag;
			// When the bit is set, markFilteringSet goes into the upper 16 bits. A set of 3 gives
			// 3 << 16 = 196608, which is then OR'd with the flag.
			if ((this.lookupFlag & NodeDesigner.nodeID) == NodeDesigner.nodeID)
			{
				num = ((int)this.markFilteringSet << 16 | num);
			}
			return num;
		}

		internal static void ReadHeader(OtfLookupTable table, Stream stream)
		{
			table.lookupType = OtfTable.JoinImage(stream, ref table.isValid);
			table.lookupFlag = (NodeDesigner)OtfTable.JoinImage(stream, ref table.isValid);
			table.subTableCount = OtfTable.JoinImage(stream, ref table.isValid);
			// The offsets array is sized from the count read just before it, so the two reads must
			// keep this order.
			table.subTableOffsets = new ushort[(int)table.subTableCount];
			OtfTable.RegisterBitmap(stream, table.subTableOffsets, ref table.isValid);
			// The mark filtering set is read only when this bit is set. Otherwise the field keeps
			// its current value, which is 0 on a new instance.
			if ((table.LookupFlag & NodeDesigner.nodeID) == NodeDesigner.nodeID)
			{
				table.markFilteringSet = OtfTable.JoinImage(stream, ref table.isValid);
			}
		}
	}
}
