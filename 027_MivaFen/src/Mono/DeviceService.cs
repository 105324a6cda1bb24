/*
 * Holds one lookup record read from a font table: a type, a flag set, a count of subtable offsets,
 * the offsets themselves and an optional extra 16-bit value. SearchTreeNode fills a given instance
 * from the stream in that order, and each read updates the shared isValid flag. The extra value is
 * read only when the flag set contains categoryPosition. RemoveTemplate packs the flags and that
 * extra value into one int.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	class DeviceService : OtfTable
	{
		protected ushort lastCategory;

		protected ActivityScope namesCollection;

		protected ushort rootFont;

		protected ushort[] outputCache;

		protected ushort namesEnabled;

		internal ushort CloneReference
		{
			get
			{
				return this.lastCategory;
			}
			set
			{
				this.lastCategory = value;
			}
		}

		internal ActivityScope FindDeployment
		{
			get
			{
				return this.namesCollection;
			}
			set
			{
				this.namesCollection = value;
			}
		}

		internal ushort ResolveGroup
		{
			get
			{
				return this.rootFont;
			}
			set
			{
				this.rootFont = value;
			}
		}

		internal ushort[] EnablePlugin
		{
			get
			{
				return this.outputCache;
			}
			set
			{
				this.outputCache = value;
			}
		}

		internal ushort PublishComponent
		{
			get
			{
				return this.namesEnabled;
			}
			set
			{
				this.namesEnabled = value;
			}
		}

		/// <summary>
		/// When categoryPosition is set, the extra value goes into the upper 16 bits; for example,
		/// flags F with an extra value of 3 give (3 &lt;&lt; 16) | F.
		/// </summary>
		internal int RemoveTemplate()
		{
			int num = (int)this.namesCollection;
			if ((this.namesCollection & ActivityScope.categoryPosition) == ActivityScope.categoryPosition)
			{
				num = ((int)this.namesEnabled << 16 | num);
			}
			return num;
		}

		internal static void SearchTreeNode(DeviceService lookup, Stream stream)
		{
			lookup.lastCategory = OtfTable.SaveSolution(stream, ref lookup.isValid);
			lookup.namesCollection = (ActivityScope)OtfTable.SaveSolution(stream, ref lookup.isValid);
			lookup.rootFont = OtfTable.SaveSolution(stream, ref lookup.isValid);
			// The array size comes from the count just read, so a count of zero gives an empty
			// array.
			lookup.outputCache = new ushort[(int)lookup.rootFont];
			OtfTable.DeleteTeltanex(stream, lookup.outputCache, ref lookup.isValid);
			if ((lookup.FindDeployment & ActivityScope.categoryPosition) == ActivityScope.categoryPosition)
			{
				lookup.namesEnabled = OtfTable.SaveSolution(stream, ref lookup.isValid);
			}
		}
	}
}
