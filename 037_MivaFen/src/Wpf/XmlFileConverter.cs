/*
 * Reads and applies a mapping of 16-bit ids that follows the two formats of an OpenType
 * single-substitution subtable. ViewDrive reads the format and a coverage offset, then either a
 * signed delta for format 1 or a list of replacement values for format 2. It parses the coverage
 * through GroupHelper. SortVector maps one id, either by adding the delta or by looking up the
 * id's coverage index in the list. CheckCondition maps a whole array.
 */
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	internal class XmlFileConverter : ControlOptions
	{
		private ushort childHandler;

		private ushort variableMap;

		private GroupHelper generatorCache;

		private short messageID;

		private ushort nextNode;

		private int[] reasonCache;

		public XmlFileConverter()
		{
		}

		internal ushort HideEmulator
		{
			get
			{
				return this.childHandler;
			}
			set
			{
				this.childHandler = value;
			}
		}

		internal ushort UpdateDevice
		{
			get
			{
				return this.variableMap;
			}
			set
			{
				this.variableMap = value;
			}
		}

		internal GroupHelper DeleteXmlFile
		{
			get
			{
				return this.generatorCache;
			}
			set
			{
				this.generatorCache = value;
			}
		}

		internal short RegisterClient
		{
			get
			{
				return this.messageID;
			}
			set
			{
				this.messageID = value;
			}
		}

		internal ushort OrderBitmap
		{
			get
			{
				return this.nextNode;
			}
			set
			{
				this.nextNode = value;
			}
		}

		internal int[] EditAssembly
		{
			get
			{
				return this.reasonCache;
			}
			set
			{
				this.reasonCache = value;
			}
		}

		internal static XmlFileConverter ViewDrive(Stream handlerHeader)
		{
			long position = handlerHeader.Position;
			XmlFileConverter xmlFileConverter = new XmlFileConverter();
			xmlFileConverter.childHandler = ConfigType.IncreaseCommand(handlerHeader, ref xmlFileConverter.isValid);
			xmlFileConverter.variableMap = ConfigType.IncreaseCommand(handlerHeader, ref xmlFileConverter.isValid);
			// Any format other than 1 or 2 marks the subtable invalid, and its delta and list stay
			// at zero or null.
			switch (xmlFileConverter.childHandler)
			{
			case 1:
				xmlFileConverter.messageID = ConfigType.CheckSolution(handlerHeader, ref xmlFileConverter.isValid);
				break;
			case 2:
				xmlFileConverter.nextNode = ConfigType.IncreaseCommand(handlerHeader, ref xmlFileConverter.isValid);
				xmlFileConverter.reasonCache = new int[(int)xmlFileConverter.nextNode];
				ConfigType.AllocateMemory(handlerHeader, xmlFileConverter.reasonCache, ref xmlFileConverter.isValid);
				break;
			default:
				xmlFileConverter.isValid = false;
				break;
			}
			// A zero coverage offset leaves generatorCache null, which makes format 2 return ids
			// unchanged in SortVector.
			if (xmlFileConverter.variableMap > 0)
			{
				handlerHeader.Seek(position + (long)((ulong)xmlFileConverter.variableMap), SeekOrigin.Begin);
				xmlFileConverter.generatorCache = GroupHelper.ViewDrive(handlerHeader);
			}
			return xmlFileConverter;
		}

		internal override bool OpenTeltanex(int handlerHeader)
		{
			return this.generatorCache.OpenTeltanex(handlerHeader);
		}

		internal override int SortVector(int handlerHeader)
		{
			int result = handlerHeader;
			ushort num = this.childHandler;
			if (num != 1)
			{
				if (num == 2)
				{
					if (this.generatorCache != null)
					{
						// The coverage index picks the replacement, so index 2 returns
						// reasonCache[2]. A negative or out-of-range index keeps the input id.
						int num2 = this.generatorCache.CopyConfig(handlerHeader);
						if (num2 >= 0 && num2 < this.reasonCache.Length)
						{
							result = this.reasonCache[num2];
						}
					}
				}
			}
			else
			{
				// Adds the signed delta, so id 40 with delta -3 gives 37.
				result = handlerHeader + (int)this.messageID;
			}
			return result;
		}

		internal override ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			for (int i = 0; i < handlerHeader.Length; i++)
			{
				// Overwrites the caller's array in place. A result outside 0..65535 wraps on the
				// ushort cast, so 2 with delta -5 becomes 65533.
				handlerHeader[i] = (ushort)this.SortVector((int)handlerHeader[i]);
			}
			return handlerHeader;
		}

		public override string ToString()
		{
			return MemoryInfo.BatchBuildMethod(132378);
		}
	}
}
