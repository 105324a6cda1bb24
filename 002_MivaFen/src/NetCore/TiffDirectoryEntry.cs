using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class TiffDirectoryEntry
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TiffDirectoryEntry"/> class.
		/// </summary>
		internal TiffDirectoryEntry()
		{
		}

		internal TiffTag Tag
		{
			get;
			set;
		}

		internal TiffFieldType Type
		{
			get;
			set;
		}

		internal uint Value
		{
			get;
			set;
		}

		internal double RationalValue
		{
			get;
			set;
		}

		internal int Count
		{
			get;
			set;
		}
	}
}
