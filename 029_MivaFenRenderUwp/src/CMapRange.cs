namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One mapping range of a CMap: codes Start .. End map to Value
	/// onwards; Type tells how (see CMap.Lookup).
	/// </summary>
	internal class CMapRange
	{
		internal ushort Start;
		internal ushort Length;
		internal CMapType Type;
		internal ushort Value;

		internal CMapRange()
		{
		}

		internal CMapRange(ushort start, ushort length, CMapType kind, ushort value)
		{
			Start = start;
			Length = length;
			Type = kind;
			Value = value;
		}

		/// <summary>
		/// The last code of the range.
		/// </summary>
		internal int End
		{
			get { return Start + Length; }
		}

		/// <summary>
		/// Orders ranges by their first code.
		/// </summary>
		internal static int CompareByStart(CMapRange x, CMapRange y)
		{
			return x.Start.CompareTo(y.Start);
		}
	}
}
