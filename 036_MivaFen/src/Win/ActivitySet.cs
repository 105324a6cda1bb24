using System;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Win
{
	/// <summary>
	/// Feature table (FeatureTable) identifies the lookups specified in a particular feature. 
	/// For a given feature tag, there must be zero or one Feature table, 
	/// in each LangSysTable summarizing that feature for that language.
	/// </summary>
	internal class ActivitySet : OtfTable
	{
		ushort parametersValue = 0;
		ushort lookupCountValue = 0;
		ushort[] lookupIndicesValue = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal ActivitySet()
		{
			// Marks the count as not yet read until EnableConfig sets it.
			lookupCountValue = UInt16.MaxValue;
		}

		/// <summary>
		/// Gets or sets feature parameters.
		/// </summary>
		internal ushort BatchBuildStub
		{
			get
			{
				return parametersValue;
			}
			set
			{
				parametersValue = value;
			}
		}

		/// <summary>
		/// Gets or sets lookup count.
		/// </summary>
		internal ushort PublishPackage
		{
			get
			{
				return lookupCountValue;
			}
			set
			{
				lookupCountValue = value;
			}
		}

		/// <summary>
		/// Gets or sets lookup indices. 
		/// </summary>
		internal ushort[] DeleteDialog
		{
			get
			{
				return lookupIndicesValue;
			}
			set
			{
				lookupIndicesValue = value;
			}
		}

		/// <summary>
		/// Reads feature table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Feature table length.</param>
		/// <returns>Feature table.</returns>
		internal static ActivitySet EnableConfig(Stream stream, int length)
		{
			long position = stream.Position;

			ActivitySet table = new ActivitySet();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			table.parametersValue = OtfTable.SortAspect(stream, ref table.isValid);
			// The count is read once: it is stored and also
			// sizes the index array.
			table.lookupCountValue = OtfTable.SortAspect(stream, ref table.isValid);
			ushort lookupCount = table.lookupCountValue;
			table.lookupIndicesValue = new ushort[lookupCount];
			OtfTable.FreePane(stream, table.lookupIndicesValue, ref table.isValid);

			return table;
		}
	}
}
