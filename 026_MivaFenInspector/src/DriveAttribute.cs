/*
 * Reads an uncompressed bitmap from a stream in ClearFile, checking the header and then turning
 * every pixel row into a byte stream in idCache, plus a second stream of per-pixel alpha in
 * windowList when pixels are 32-bit. CopyDeployment then wraps those streams in a StoreSettings
 * dictionary with width, height, bit depth and palette entries, so ClearFile must run first.
 * DisableAction separately tests whether a stream starts with a fixed eight-byte signature.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	internal class DriveAttribute
	{
		private int logID;

		private int firstContainer;

		private int nodeInstance;

		private byte[] valuesID;

		private TreeNodeDesigner windowList;

		private TreeNodeDesigner idCache;

		/// <summary>
		/// idCache is created once here and never reset, so each ClearFile call appends more rows
		/// to it.
		/// </summary>
		internal DriveAttribute()
		{
			idCache = new TreeNodeDesigner();
		}

		internal void ClearFile(Stream logID)
		{
			BinaryReader binaryReader = new BinaryReader(logID);
			// The 14-byte file header is read as signature, eight skipped bytes and the pixel-data
			// offset (num2); the info header follows it.
			int num = binaryReader.ReadInt16();
			if (num != 0x4D42)
			{
				throw new CommandToken("Clear file format exception.");
			}
			byte[] result = binaryReader.ReadBytes(8);
			int num2 = binaryReader.ReadInt32();
			int headerSize = binaryReader.ReadInt32();
			this.logID = binaryReader.ReadInt32();
			firstContainer = binaryReader.ReadInt32();
			// A negative height is allowed, but its magnitude may not exceed the stream length,
			// which bounds the row-index array allocated next.
			if (this.logID <= 0 || firstContainer == int.MinValue || Math.Abs((long)firstContainer) > logID.Length)
			{
				throw new CommandToken("Clear file format exception.");
			}
			int[] array = new int[Math.Abs(firstContainer)];
			int num3;
			int num4;
			// array lists the stored rows in output order: a negative height keeps stored order,
			// while a positive height reverses it, so with height 3 the rows are read as 2, 1, 0.
			if (firstContainer < 0)
			{
				firstContainer = -firstContainer;
				num3 = 0;
				while (num3 < firstContainer)
				{
					array[num3] = num3;
					num3++;
				}
			}
			else
			{
				num4 = 0;
				while (num4 < firstContainer)
				{
					array[num4] = firstContainer - num4 - 1;
					num4++;
				}
			}
			int num5 = binaryReader.ReadInt16();
			nodeInstance = binaryReader.ReadInt16();
			byte[] result2 = binaryReader.ReadBytes(24);
			// The fields read so far total 54 bytes, which ends a 40-byte info header; a larger
			// header is skipped so the palette read starts at 14 + headerSize.
			if (headerSize > 40)
			{
				logID.Seek(14L + headerSize, SeekOrigin.Begin);
			}
			int num6;
			// The palette always has 2^bits entries of four bytes each, stored blue, green, red,
			// then an unused byte; valuesID keeps them as red, green, blue.
			if (nodeInstance == 1 || nodeInstance == 4 || nodeInstance == 8)
			{
				num6 = (int)Math.Pow(2.0, nodeInstance);
				valuesID = new byte[3 * num6];
				for (int i = 0; i < num6; i++)
				{
					valuesID[3 * i + 2] = binaryReader.ReadByte();
					valuesID[3 * i + 1] = binaryReader.ReadByte();
					valuesID[3 * i] = binaryReader.ReadByte();
					byte asd = binaryReader.ReadByte();
				}
			}
			if (nodeInstance == 1 || nodeInstance == 4 || nodeInstance == 8 || nodeInstance == 16 || nodeInstance == 24 || nodeInstance == 32)
			{
				long rowSize = GetRowSize(this.logID, nodeInstance);
				// This checks that the start of the last row still lies within the stream; a
				// negative data offset or a row size too large for an int is rejected.
				if (rowSize > int.MaxValue || num2 < 0 || (firstContainer > 0 && num2 + rowSize * (firstContainer - 1) > logID.Length))
				{
					throw new CommandToken("Clear file format exception.");
				}
			}
			logID.Seek(num2, SeekOrigin.Begin);
			int num7;
			byte[] array2;
			byte[] array3;
			switch (nodeInstance)
			{
			case 32:
			{
				windowList = new TreeNodeDesigner();
				// 32-bit rows need no padding; each pixel is reordered into RGB in idCache and its
				// fourth byte goes to windowList.
				num7 = 4 * this.logID;
				array2 = new byte[num7];
				array3 = new byte[3 * this.logID];
				byte[] array4 = new byte[this.logID];
				int[] array5 = array;
				foreach (int num8 in array5)
				{
					long num9 = logID.Seek(num2 + (long)num8 * num7, SeekOrigin.Begin);
					int num10 = logID.Read(array2, 0, num7);
					for (int j = 0; j < this.logID; j++)
					{
						int num11 = 4 * j;
						int num12 = 3 * j;
						array3[num12] = array2[num11 + 2];
						array3[num12 + 1] = array2[num11 + 1];
						array3[num12 + 2] = array2[num11];
						array4[j] = array2[num11 + 3];
					}
					idCache.Write(array3, 0, array3.Length);
					windowList.Write(array4, 0, array4.Length);
				}
				break;
			}
			case 24:
			{
				num7 = 3 * this.logID;
				// Rows are padded to a multiple of four bytes, so a width of 5 gives 15 bytes
				// rounded up to 16.
				if (num7 % 4 != 0)
				{
					num7 += 4 - num7 % 4;
				}
				array2 = new byte[num7];
				array3 = new byte[3 * this.logID];
				int[] array6 = array;
				foreach (int num13 in array6)
				{
					long num14 = logID.Seek(num2 + (long)num13 * num7, SeekOrigin.Begin);
					logID.Read(array2, 0, num7);
					for (int k = 0; k < this.logID; k++)
					{
						int num11 = 3 * k;
						int num12 = 3 * k;
						array3[num12] = array2[num11 + 2];
						array3[num12 + 1] = array2[num11 + 1];
						array3[num12 + 2] = array2[num11];
					}
					idCache.Write(array3, 0, array3.Length);
				}
				break;
			}
			case 16:
			{
				num7 = 2 * this.logID;
				if (num7 % 4 != 0)
				{
					num7 += 4 - num7 % 4;
				}
				array2 = new byte[num7];
				array3 = new byte[3 * this.logID];
				int[] array7 = array;
				foreach (int num15 in array7)
				{
					long num16 = logID.Seek(num2 + (long)num15 * num7, SeekOrigin.Begin);
					logID.Read(array2, 0, num7);
					for (int l = 0; l < this.logID; l++)
					{
						int num11 = 2 * l;
						int num12 = 3 * l;
						// Each pixel is a little-endian 16-bit value holding three 5-bit channels;
						// each channel is scaled from 0–31 to 0–255, so 0x7FFF gives 255, 255,
						// 255.
						int num17 = array2[num11] + array2[num11 + 1] * 256;
						array3[num12] = (byte)(((num17 & 0x7C00) >> 10) / 31.0 * 255.0);
						array3[num12 + 1] = (byte)(((num17 & 0x3E0) >> 5) / 31.0 * 255.0);
						array3[num12 + 2] = (byte)((num17 & 0x1F) / 31.0 * 255.0);
					}
					idCache.Write(array3, 0, array3.Length);
				}
				break;
			}
			case 1:
			{
				// For 1 and 4 bits, the packed row bytes are copied unchanged, only the unpadded
				// part (num19 or num23) being written.
				num7 = (this.logID + 7) / 8;
				if (num7 % 4 != 0)
				{
					num7 += 4 - num7 % 4;
				}
				array2 = new byte[num7];
				int num19 = (this.logID + 7) / 8;
				int[] array9 = array;
				foreach (int num20 in array9)
				{
					long num21 = logID.Seek(num2 + (long)num20 * num7, SeekOrigin.Begin);
					int num22 = logID.Read(array2, 0, num7);
					idCache.Write(array2, 0, num19);
				}
				break;
			}
			case 4:
			{
				num7 = (this.logID + 1) / 2;
				int num23 = num7;
				if (num7 % 4 != 0)
				{
					num7 += 4 - num7 % 4;
				}
				array2 = new byte[num7];
				int[] array10 = array;
				foreach (int num24 in array10)
				{
					long num25 = logID.Seek(num2 + (long)num24 * num7, SeekOrigin.Begin);
					logID.Read(array2, 0, num7);
					idCache.Write(array2, 0, num23);
				}
				break;
			}
			case 8:
			{
				num7 = this.logID;
				if (num7 % 4 != 0)
				{
					num7 += 4 - num7 % 4;
				}
				array2 = new byte[num7];
				int[] array11 = array;
				foreach (int num26 in array11)
				{
					long num27 = logID.Seek(num2 + (long)num26 * num7, SeekOrigin.Begin);
					logID.Read(array2, 0, num7);
					idCache.Write(array2, 0, this.logID);
				}
				break;
			}
			// Other bit depths get no pixel data, and idCache stays empty.
			default:
				return;
			}
		}

		internal StoreSettings CopyDeployment()
		{
			StoreSettings storeSettings = new StoreSettings();
			storeSettings[TextFileConverter.timerHeader] = TextFileConverter.addressCache;
			storeSettings[TextFileConverter.messageList] = new StoreStack(logID);
			storeSettings[TextFileConverter.colorLength] = new StoreStack(firstContainer);
			// Depths above 8 are reported as 8, since 16-bit and 24-bit input have already been
			// expanded to 8-bit RGB channels.
			storeSettings[TextFileConverter.activePath] = new StoreStack((nodeInstance > 8) ? 8 : nodeInstance);
			// The stream is rewound so PackageCollection.RegisterResource reads it from the first
			// row.
			idCache.Position = 0L;
			switch (nodeInstance)
			{
			case 1:
			case 4:
			{
				LineEditor lineEditor = new LineEditor();
				lineEditor.BuildControl = new ReferenceInfo();
				// 1 << bits gives the palette entry count, 2 for 1-bit and 16 for 4-bit data.
				lineEditor.CleanConnection = 1 << (nodeInstance & 0xFF);
				lineEditor.AddEditor = valuesID;
				storeSettings[TextFileConverter.optionsMap] = lineEditor.IncreaseAssistant;
				break;
			}
			case 8:
			{
				WindowInfo windowInfo = new WindowInfo();
				windowInfo.ConnectDirectory(TextFileConverter.idToken);
				windowInfo.ConnectDirectory(TextFileConverter.fontHandle);
				windowInfo.ConnectDirectory(new StoreStack(255.0));
				windowInfo.ConnectDirectory(new OptionsType(valuesID));
				storeSettings[TextFileConverter.optionsMap] = windowInfo;
				break;
			}
			case 16:
			case 24:
			case 32:
				storeSettings[TextFileConverter.optionsMap] = TextFileConverter.fontHandle;
				break;
			}
			storeSettings[TextFileConverter.reasonEnabled] = TextFileConverter.valuesDisposed;
			storeSettings.NavigateVector = PackageCollection.RegisterResource(idCache);
			// windowList exists only after 32-bit input and is attached under dataHandle as its
			// own 8-bit entry of the same width and height.
			if (windowList != null)
			{
				StoreSettings storeSettings2 = new StoreSettings();
				storeSettings2[TextFileConverter.messageList] = new StoreStack(logID);
				storeSettings2[TextFileConverter.colorLength] = new StoreStack(firstContainer);
				storeSettings2[TextFileConverter.activePath] = new StoreStack(8.0);
				storeSettings2[TextFileConverter.timerHeader] = TextFileConverter.addressCache;
				storeSettings2[TextFileConverter.optionsMap] = TextFileConverter.filterDisposed;
				storeSettings2[TextFileConverter.reasonEnabled] = TextFileConverter.valuesDisposed;
				storeSettings2.NavigateVector = PackageCollection.RegisterResource(windowList);
				storeSettings[TextFileConverter.dataHandle] = storeSettings2;
			}
			return storeSettings;
		}

		private static long GetRowSize(int width, int bitsPerPixel)
		{
			// Bits per row are rounded up to whole 32-bit words: width 5 at 24 bits gives (120 +
			// 31) / 32 = 4 words, or 16 bytes.
			return ((long)width * bitsPerPixel + 31) / 32 * 4;
		}

		internal static bool DisableAction(Stream logID)
		{
			// The check consumes eight bytes of the stream, and a shorter read leaves the rest of
			// the buffer zero.
			byte[] array = new byte[8];
			logID.Read(array, 0, 8);
			bool result = array[0] == 133 && array[1] == 46 && array[2] == 82 && array[3] == 73 && array[4] == 70 && array[5] == byte.MaxValue && array[6] == 13 && array[7] == 10;
			return result;
		}
	}
}
