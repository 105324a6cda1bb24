/*
 * Builds 32-bit tags by packing four byte values, maps ContextDesigner values to an ordered list
 * of such tags, and reads two small binary tables from a stream. SplitComponent asks SelectStore
 * for a primary tag and CheckXmlFile for a fallback. Both methods use wrapperMap as a shared
 * "nothing to add" value. MethodHelper reads six consecutive ushort fields. BuilderSettings reads
 * a start index and a value array, which CopyMenuItem then indexes into.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class PackageSerializer
	{
		/// <summary>
		/// wrapperMap doubles as a sentinel: SelectStore returns it for unmapped inputs, and
		/// SplitComponent skips any tag equal to it.
		/// </summary>
		internal const uint wrapperMap = 0x44464C54;
		internal const uint rootLog = 0x64666C74;
		internal const uint nextPath = 3;
		internal const uint windowPosition = 3;

		public PackageSerializer()
		{
		}

		internal static uint[] managerPosition = {0x47535542, 0x47504F53};

		/// <summary>
		/// Keeps only the low byte of each argument and puts first in the highest byte, so (0x12,
		/// 0x34, 0x56, 0x78) gives 0x12345678 and an argument of 0x1FF contributes only 0xFF.
		/// </summary>
		internal static uint QuoteTextFile(uint first, uint second, uint third, uint fourth)
		{
			return ((first & 0xFF) << 24) | ((second & 0xFF) << 16) | ((third & 0xFF) << 8) | (fourth & 0xFF);
		}

		internal static ViewAttribute ShowMenu(uint first, uint second, uint third, uint fourth)
		{
			return (ViewAttribute) QuoteTextFile(first, second, third, fourth);
		}

		/// <summary>
		/// Values not listed fall through to wrapperMap, which callers read as having no primary
		/// tag.
		/// </summary>
		internal static uint SelectStore(ContextDesigner script)
		{
			switch (script)
			{
				case ContextDesigner.nextColor:
					return QuoteTextFile(0x6D, 0x6C, 0x6D, 0x32);
				case ContextDesigner.timerList:
					return QuoteTextFile(0x62, 0x6E, 0x67, 0x32);
				case ContextDesigner.nextContainer:
					return QuoteTextFile(0x64, 0x65, 0x76, 0x32);
				case ContextDesigner.nameEnabled:
					return QuoteTextFile(0x67, 0x6A, 0x72, 0x32);
				case ContextDesigner.containerPosition:
					return QuoteTextFile(0x67, 0x75, 0x72, 0x32);
				case ContextDesigner.windowMap:
					return QuoteTextFile(0x6B, 0x6E, 0x64, 0x32);
				case ContextDesigner.childCancel:
					return QuoteTextFile(0x6F, 0x72, 0x79, 0x32);
				case ContextDesigner.containerCache:
					return QuoteTextFile(0x74, 0x6D, 0x6C, 0x32);
				case ContextDesigner.keywordsInitialized:
					return QuoteTextFile(0x74, 0x65, 0x6C, 0x32);
				case ContextDesigner.namesID:
					return QuoteTextFile(0x6D, 0x79, 0x6D, 0x32);
			}

			return PackageSerializer.wrapperMap;
		}

		/// <summary>
		/// Values not listed return the enum's own numeric value. ContextDesigner.wrapperMap
		/// returns the wrapperMap constant, so SplitComponent drops it.
		/// </summary>
		internal static uint CheckXmlFile(ContextDesigner script)
		{
			switch (script)
			{
				case ContextDesigner.wrapperMap:
					return PackageSerializer.wrapperMap;
				case ContextDesigner.lockInstance:
					return QuoteTextFile(0x6B, 0x61, 0x6E, 0x61);
				case ContextDesigner.rootLock:
					return QuoteTextFile(0x6E, 0x6B, 0x6F, 0x20);
				case ContextDesigner.queryToken:
					return QuoteTextFile(0x6C, 0x61, 0x6F, 0x20);
				case ContextDesigner.keywordsPosition:
					return QuoteTextFile(0x79, 0x69, 0x20, 0x20);
				case ContextDesigner.firstSession:
					return QuoteTextFile(0x76, 0x61, 0x69, 0x20);
				case ContextDesigner.outputInitialized:
					return 0x6D617468;
			}

			return (uint) script;
		}

		/// <summary>
		/// count goes in as the room in tags and comes back as the number of tags written. The
		/// order is the primary tag's variant, then the primary tag, then the fallback.
		/// </summary>
		internal static void SplitComponent(ContextDesigner script, uint[] tags, ref uint count)
		{
			uint index = 0;
			uint tag = SelectStore(script);

			if (tag != PackageSerializer.wrapperMap)
			{
				if (tag != QuoteTextFile(0x6D, 0x79, 0x6D, 0x32))
				{
					// ORing with 0x33 sets low bits of the last byte, so a tag ending in 0x32
					// becomes one ending in 0x33. The single packed value checked just above gets
					// no such variant.
					tags[index++] = tag | 0x33;
				}

				if (count > index)
				{
					tags[index++] = tag;
				}
			}

			// With count 3 and a mapped input, three tags are written. With count 2, filling stops
			// after the primary tag and the fallback is never looked up.
			if (count > index)
			{
				uint fallback = CheckXmlFile(script);

				if (fallback != PackageSerializer.wrapperMap)
				{
					tags[index++] = fallback;
				}
			}

			count = index;
		}
	}

	internal class MethodHelper : OtfTable
	{
		private ushort firstValue;
		private ushort secondValue;
		private ushort thirdValue;
		private ushort fourthValue;
		private ushort fifthValue;
		private ushort sixthValue;

		internal MethodHelper()
		{
		}

		internal ushort DeployDevice
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		internal ushort JoinStub
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

		internal ushort ProcessComponent
		{
			get
			{
				return thirdValue;
			}
			set
			{
				thirdValue = value;
			}
		}

		internal ushort SearchServer
		{
			get
			{
				return fourthValue;
			}
			set
			{
				fourthValue = value;
			}
		}

		internal ushort NavigateContext
		{
			get
			{
				return fifthValue;
			}
			set
			{
				fifthValue = value;
			}
		}

		internal ushort DisposeNode
		{
			get
			{
				return sixthValue;
			}
			set
			{
				sixthValue = value;
			}
		}

		/// <summary>
		/// Reads the six fields in declaration order from the current position. When length is
		/// positive, isValid is first set from whether start + length fits in the stream; otherwise
		/// that check is skipped.
		/// </summary>
		internal static MethodHelper DeployToolbar(Stream stream, int length)
		{
			long start = stream.Position;
			MethodHelper table = new MethodHelper();

			if (length > 0)
			{
				table.IsValid = (start + length) <= stream.Length;
			}

			table.firstValue = OtfTable.EnableForm(stream, ref table.isValid);
			table.secondValue = OtfTable.EnableForm(stream, ref table.isValid);
			table.thirdValue = OtfTable.EnableForm(stream, ref table.isValid);
			table.fourthValue = OtfTable.EnableForm(stream, ref table.isValid);
			table.fifthValue = OtfTable.EnableForm(stream, ref table.isValid);
			table.sixthValue = OtfTable.EnableForm(stream, ref table.isValid);
			return table;
		}
	}

	internal class BuilderSettings : Addin
	{
		private ushort firstIndex;
		private ushort[] values;

		internal BuilderSettings()
		{
			generatorCollection = 1;
		}

		/// <summary>
		/// Reads the start index and then a count. The values array is allocated and filled only if
		/// isValid is still true after both header reads.
		/// </summary>
		internal static BuilderSettings ClearCondition(Stream stream)
		{
			BuilderSettings table = new BuilderSettings();
			table.firstIndex = OtfTable.EnableForm(stream, ref table.isValid);
			ushort count = OtfTable.EnableForm(stream, ref table.isValid);

			if (table.isValid)
			{
				table.values = new ushort[count];
				OtfTable.DisconnectPackage(stream, table.values, ref table.isValid);
			}

			return table;
		}

		/// <summary>
		/// Maps value to values[value - firstIndex]. For example, with firstIndex 10 and three
		/// values, 12 gives values[2], while 9 or 13 gives -1.
		/// </summary>
		internal override int CopyMenuItem(int value)
		{
			int index = value - firstIndex;

			if (index >= 0 && index < values.Length)
			{
				return values[index];
			}

			return -1;
		}
	}
}
