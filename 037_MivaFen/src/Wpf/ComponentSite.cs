/*
 * Parses a table that starts with a header of ushort values, several of them offsets from the
 * table's start to subtables, then seeks to each nonzero offset and parses the subtable there. The
 * second header value decides whether one more offset follows. UncheckRegistry then classifies an
 * integer through the first parsed PluginContext and encodes the result as flags matching the
 * constants at the top.
 */
namespace MivaFen.Wpf
{
	internal class ComponentSite : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		internal const int optionsDisposed = 2;

		internal const int lockID = 4;

		internal const int keywordsCollection = 8;

		internal const int syncObjectHeader = 16;

		internal const int optionsCollection = 32;

		internal const int userDataLength = 64;

		/// <summary>
		/// 112 is the sum of 16, 32 and 64, so it covers those three flags together.
		/// </summary>
		internal const int firstName = 112;

		private ushort handlerHeader;

		private ushort timerID;

		private PluginContext variableHandle;

		private MenuSet firstGenerator;

		private ushort addressSet;

		private PluginContext sessionInitialized;

		private ImageHelper optionsID;

		internal ComponentSite()
		{
			tag = 1195656518u;
		}

		internal ushort GeneratePath
		{
			get
			{
				return handlerHeader;
			}
			set
			{
				handlerHeader = value;
			}
		}

		internal ushort GenerateBuilder
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal PluginContext RemoveToolbar
		{
			get
			{
				return variableHandle;
			}
			set
			{
				variableHandle = value;
			}
		}

		internal MenuSet RegisterDisk
		{
			get
			{
				return firstGenerator;
			}
			set
			{
				firstGenerator = value;
			}
		}

		internal ushort DeleteMenuItem
		{
			get
			{
				return addressSet;
			}
			set
			{
				addressSet = value;
			}
		}

		internal PluginContext LoadVector
		{
			get
			{
				return sessionInitialized;
			}
			set
			{
				sessionInitialized = value;
			}
		}

		internal ImageHelper DisconnectBuilder
		{
			get
			{
				return optionsID;
			}
			set
			{
				optionsID = value;
			}
		}

		internal bool InsertPlugin => variableHandle != null;

		/// <summary>
		/// Offsets are added to position, the stream position on entry, so the stream must be at
		/// the table's first byte. A zero offset means that subtable is absent, and its property
		/// stays null.
		/// </summary>
		internal static ComponentSite ViewDrive(System.IO.Stream handlerHeader, uint timerID)
		{
			long position = handlerHeader.Position;
			ComponentSite componentSite = new ComponentSite();
			if (timerID > 0)
			{
				componentSite.IsValid = position + timerID <= handlerHeader.Length;
			}
			componentSite.handlerHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			componentSite.timerID = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			ushort value = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			ushort value2 = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			componentSite.addressSet = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			ushort value3 = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			ushort num = 0;
			// When the second header value is below 2, the extra offset is not read, num stays 0
			// and no ImageHelper is parsed.
			if (componentSite.timerID >= 2)
			{
				num = MivaFen.Graphics.Fonts.Otf.OtfTable.IncreaseCommand(handlerHeader, ref componentSite.isValid);
			}
			if (value > 0)
			{
				handlerHeader.Seek(position + value, System.IO.SeekOrigin.Begin);
				componentSite.variableHandle = PluginContext.ViewDrive(handlerHeader);
			}
			if (value2 > 0)
			{
				handlerHeader.Seek(position + value2, System.IO.SeekOrigin.Begin);
				componentSite.RegisterDisk = MenuSet.ViewDrive(handlerHeader);
			}
			_ = componentSite.addressSet;
			if (value3 > 0)
			{
				handlerHeader.Seek(position + value3, System.IO.SeekOrigin.Begin);
				componentSite.sessionInitialized = PluginContext.ViewDrive(handlerHeader);
			}
			if (num > 0)
			{
				handlerHeader.Seek(position + num, System.IO.SeekOrigin.Begin);
				componentSite.optionsID = ImageHelper.ViewDrive(handlerHeader);
			}
			return componentSite;
		}

		/// <summary>
		/// Needs variableHandle, so check InsertPlugin first. Results 1, 2 and 3 become flags 2, 4
		/// and 8; for 3, the second PluginContext's result is shifted left by 8, so 5 gives 8 |
		/// 1280 = 1288, and 0 is used when that context is absent. Any other result returns 0.
		/// </summary>
		internal short UncheckRegistry(int handlerHeader)
		{
			int num = variableHandle.BuildAction(handlerHeader);
			switch (num)
			{
			case 1:
				return 2;
			case 2:
				return 4;
			case 3:
				num = 0;
				if (sessionInitialized != null)
				{
					num = sessionInitialized.BuildAction(handlerHeader);
				}
				return (short)(8 | (num << 8));
			default:
				return 0;
			}
		}
	}
}
