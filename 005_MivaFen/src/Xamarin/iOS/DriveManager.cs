/*
 * Parses a table from a stream into an OtfTable. It reads a run of ushort header values, up to
 * four of which are offsets from the table start, and each nonzero offset leads to a
 * SolutionHelper, RegistrySet or ClientManager subtable. Properties expose the parsed parts.
 * PublishXmlFile maps an int, through the first SolutionHelper and possibly the second, to one of
 * the flag constants declared here.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class DriveManager : OtfTable
	{
		/// <summary>
		/// PublishXmlFile returns 2, 4 and 8 from this set of flag values.
		/// </summary>
		internal const int windowSet = 2;

		internal const int categoryAvailable = 4;

		internal const int nextPath = 8;

		internal const int keywordsLength = 16;

		internal const int colorSet = 32;

		internal const int reasonToken = 64;

		internal const int valuesMap = 112;

		private ushort optionsToken;

		private ushort variableHandle;

		private SolutionHelper generatorCount;

		private RegistrySet versionCollection;

		private ushort firstCancel;

		private SolutionHelper lastCaption;

		private ClientManager wrapper;

		internal DriveManager()
		{
			// Every instance gets the same inherited tag value.
			this.tag = 1195656518;
		}

		internal ushort EnableComponent
		{
			get
			{
				return this.optionsToken;
			}
			set
			{
				this.optionsToken = value;
			}
		}

		internal ushort ListEmulator
		{
			get
			{
				return this.variableHandle;
			}
			set
			{
				this.variableHandle = value;
			}
		}

		internal SolutionHelper BatchBuildActivator
		{
			get
			{
				return this.generatorCount;
			}
			set
			{
				this.generatorCount = value;
			}
		}

		internal RegistrySet ResolveDialog
		{
			get
			{
				return this.versionCollection;
			}
			set
			{
				this.versionCollection = value;
			}
		}

		internal ushort QuoteTeltanex
		{
			get
			{
				return this.firstCancel;
			}
			set
			{
				this.firstCancel = value;
			}
		}

		internal SolutionHelper SelectFile
		{
			get
			{
				return this.lastCaption;
			}
			set
			{
				this.lastCaption = value;
			}
		}

		internal ClientManager ReplaceEditor
		{
			get
			{
				return this.wrapper;
			}
			set
			{
				this.wrapper = value;
			}
		}

		/// <summary>
		/// True only when the first offset was nonzero and its SolutionHelper was parsed.
		/// </summary>
		internal bool ListStub
		{
			get
			{
				return this.generatorCount != null;
			}
		}

		/// <summary>
		/// The start position is saved before any read because every subtable offset is relative to
		/// it. A zero offset leaves its subtable null. The fourth offset is read only when the
		/// second header value is at least 2, so a header with a lower value holds six values.
		/// </summary>
		internal static DriveManager UpdateControl(Stream optionsToken, uint variableHandle)
		{
			long position = optionsToken.Position;
			DriveManager driveManager = new DriveManager();
			if (variableHandle > 0u)
			{
				driveManager.IsValid = (position + (long)((ulong)variableHandle) <= optionsToken.Length);
			}
			driveManager.optionsToken = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			driveManager.variableHandle = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			ushort num = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			ushort num2 = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			driveManager.firstCancel = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			ushort num3 = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			ushort num4 = 0;
			if (driveManager.variableHandle >= 2)
			{
				num4 = OtfTable.PrintPlugin(optionsToken, ref driveManager.isValid);
			}
			if (num > 0)
			{
				long length = optionsToken.Seek(position + (long)((ulong)num), SeekOrigin.Begin);
				driveManager.generatorCount = SolutionHelper.UpdateControl(optionsToken);
			}
			if (num2 > 0)
			{
				long length2 = optionsToken.Seek(position + (long)((ulong)num2), SeekOrigin.Begin);
				driveManager.ResolveDialog = RegistrySet.UpdateControl(optionsToken);
			}
			if (num3 > 0)
			{
				optionsToken.Seek(position + (long)((ulong)num3), SeekOrigin.Begin);
				driveManager.lastCaption = SolutionHelper.UpdateControl(optionsToken);
			}
			if (num4 > 0)
			{
				long length3 = optionsToken.Seek(position + (long)((ulong)num4), SeekOrigin.Begin);
				driveManager.wrapper = ClientManager.UpdateControl(optionsToken);
			}
			return driveManager;
		}

		/// <summary>
		/// Maps the value that generatorCount.IncreaseResource returns: 1 gives 2, 2 gives 4, 3
		/// gives 8 with the lastCaption lookup in the high byte, and anything else gives 0. For
		/// example, 3 with a second lookup of 5 gives 8 | 5 &lt;&lt; 8 = 1288. generatorCount must
		/// be non-null, which ListStub reports.
		/// </summary>
		internal short PublishXmlFile(int optionsToken)
		{
			int num = this.generatorCount.IncreaseResource(optionsToken);
			switch (num)
			{
			case 1:
			{
				short result = 2;
				return result;
			}
			case 2:
			{
				short result = 4;
				return result;
			}
			case 3:
			{
				num = 0;
				// Without the second table the high byte stays 0, so the result is plain 8.
				if (this.lastCaption != null)
				{
					num = this.lastCaption.IncreaseResource(optionsToken);
				}
				short result = (short)(8 | num << 8);
				return result;
			}
			default:
			{
				short result = 0;
				return result;
			}
			}
		}
	}
}
