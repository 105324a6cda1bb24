/*
 * Parses a table made of a count followed by that many 16-bit offsets, each measured from the
 * table's start. It then follows each offset and parses one BookmarkEditor record there. The
 * reader used for those records depends on which context argument is non-null.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ConfigType : OtfTable
	{
		private ushort previousGenerator;

		private ushort[] parentUri;

		private BookmarkEditor[] managerID;

		internal ConfigType()
		{
		}

		internal ushort DisposeQueue
		{
			get
			{
				return this.previousGenerator;
			}
			set
			{
				this.previousGenerator = value;
			}
		}

		internal ushort[] DetachStore
		{
			get
			{
				return this.parentUri;
			}
			set
			{
				this.parentUri = value;
			}
		}

		internal BookmarkEditor[] ToggleGroup
		{
			get
			{
				return this.managerID;
			}
			set
			{
				this.managerID = value;
			}
		}

		internal static ConfigType ViewDrive(Stream handlerHeader, int timerID, WindowFactory uriMap, TextFile reasonHeader)
		{
			long position = handlerHeader.Position;
			ConfigType configType = new ConfigType();
			if (timerID > 0)
			{
				// Only a positive length is checked. With position 1000 and length 200, a
				// 1100-byte stream marks the table invalid.
				configType.IsValid = (position + (long)timerID <= handlerHeader.Length);
			}
			configType.previousGenerator = ConfigType.IncreaseCommand(handlerHeader, ref configType.isValid);
			configType.parentUri = new ushort[(int)configType.previousGenerator];
			ConfigType.AllocateMemory(handlerHeader, configType.parentUri, ref configType.isValid);
			configType.managerID = new BookmarkEditor[(int)configType.previousGenerator];
			if (uriMap != null)
			{
				for (int i = 0; i < (int)configType.previousGenerator; i++)
				{
					// Offsets are relative to the table start, so offset 26 at position 1000 seeks
					// to 1026. The stream is left just after the last record read.
					handlerHeader.Seek(position + (long)((ulong)configType.parentUri[i]), SeekOrigin.Begin);
					configType.managerID[i] = ActionConverter.ViewDrive(handlerHeader, 0, uriMap);
				}
			}
			else if (reasonHeader != null)
			{
				for (int j = 0; j < (int)configType.previousGenerator; j++)
				{
					handlerHeader.Seek(position + (long)((ulong)configType.parentUri[j]), SeekOrigin.Begin);
					configType.managerID[j] = EmulatorProvider.ViewDrive(handlerHeader, 0, reasonHeader);
				}
			}
			// When neither uriMap nor reasonHeader is given, no records are parsed and every slot
			// of the array stays null.
			return configType;
		}
	}
}
