/*
 * Decodes a bitmap one pixel at a time with an adaptive arithmetic decoder, refining it against a
 * reference bitmap. SelectOptions reads the header, finds the reference, allocates the context
 * table and creates the decoder just past the header. It then calls ChangeOutline, which picks one
 * of two templates. For each pixel, already decoded neighbours and reference pixels near the same
 * spot form a bit pattern that indexes contexts.
 */
namespace MivaFen.Wpf
{
	internal class DirectoryTree
	{
		internal static int CloseDisk(QueueEditor decoder, ConnectionFactory segment, ConditionConverter region, ConditionResolver arithmetic, ActivatorProvider bitmap, byte[] contexts)
		{
			return 0;
		}

		/// <summary>
		/// Uses a 13-bit context, so contexts needs 8192 entries. Bits 0 to 3 come from the bitmap
		/// itself: left, up-right, up, and an adaptive pixel at previousLog[0] and [1]. Bits 4 to
		/// 12 come from eight neighbours of (x - offsetX, y - offsetY) in the reference, plus an
		/// adaptive pixel at previousLog[2] and [3].
		/// </summary>
		internal static int ExtractEditor(QueueEditor decoder, ConnectionFactory segment, ConditionConverter region, ConditionResolver arithmetic, ActivatorProvider bitmap, byte[] contexts)
		{
			int width = bitmap.lastPropStore;
			int height = bitmap.userDataSet;
			int offsetX = region.nextFilter;
			int offsetY = region.generatorID;
			ActivatorProvider reference = region.userDataSet;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					uint context = 0U;
					context |= (uint)ActivatorProvider.LoadSolution(bitmap, x - 1, y);
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x + 1, y - 1) << 1);
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x, y - 1) << 2);
					// The offset bytes are read as signed, so a stored 255 moves the pixel by -1.
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x + (sbyte)region.previousLog[0], y + (sbyte)region.previousLog[1]) << 3);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + 1, y - offsetY + 1) << 4);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY + 1) << 5);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX - 1, y - offsetY + 1) << 6);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + 1, y - offsetY) << 7);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY) << 8);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX - 1, y - offsetY) << 9);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + 1, y - offsetY - 1) << 10);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY - 1) << 11);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + (sbyte)region.previousLog[2], y - offsetY + (sbyte)region.previousLog[3]) << 12);
					// The context byte is passed by ref so the decoder can update that context's
					// state after each bit.
					int pixel = FunctionCollection.ChangeOutline(arithmetic, ref contexts[(int)context]);
					ActivatorProvider.FormatDrive(bitmap, x, y, pixel);
				}
			}
			return 0;
		}

		/// <summary>
		/// Uses a 10-bit context, hence 1024 entries: four pixels from the bitmap (left, up-right,
		/// up, up-left) and six from the reference, with no adaptive pixels.
		/// </summary>
		internal static int FindCommand(QueueEditor decoder, ConnectionFactory segment, ConditionConverter region, ConditionResolver arithmetic, ActivatorProvider bitmap, byte[] contexts)
		{
			int width = bitmap.lastPropStore;
			int height = bitmap.userDataSet;
			int offsetX = region.nextFilter;
			int offsetY = region.generatorID;
			ActivatorProvider reference = region.userDataSet;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					uint context = 0U;
					context |= (uint)ActivatorProvider.LoadSolution(bitmap, x - 1, y);
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x + 1, y - 1) << 1);
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x, y - 1) << 2);
					context |= (uint)(ActivatorProvider.LoadSolution(bitmap, x - 1, y - 1) << 3);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + 1, y - offsetY + 1) << 4);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY + 1) << 5);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX + 1, y - offsetY) << 6);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY) << 7);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX - 1, y - offsetY) << 8);
					context |= (uint)(ActivatorProvider.LoadSolution(reference, x - offsetX, y - offsetY - 1) << 9);
					int pixel = FunctionCollection.ChangeOutline(arithmetic, ref contexts[(int)context]);
					ActivatorProvider.FormatDrive(bitmap, x, y, pixel);
				}
			}
			return 0;
		}

		/// <summary>
		/// Decodes eight pixels per step, each byte holding eight pixels with the most significant
		/// bit first. paddedWidth rounds the width up to a multiple of 8: width 13 gives 16, so x
		/// takes 0 then 8, and count is 8 then 5. line1 to line4 are sliding windows of row bytes,
		/// each shifted so its pixels fall on their context bit positions.
		/// </summary>
		internal static int CleanFunction(QueueEditor decoder, ConnectionFactory segment, ConditionConverter region, ConditionResolver arithmetic, ActivatorProvider bitmap, byte[] contexts)
		{
			int width = bitmap.lastPropStore;
			int height = bitmap.userDataSet;
			int stride = bitmap.nextFilter;
			int referenceStride = region.userDataSet.nextFilter;
			int offsetY = region.generatorID;
			byte[] data = bitmap.generatorID;
			byte[] referenceData = region.userDataSet.generatorID;
			for (int y = 0; y < height; y++)
			{
				int paddedWidth = (width + 7 & -8);
				uint line1 = (y < 1) ? 0U : ((uint)data[(y - 1) * stride]);
				uint line2 = (y - offsetY < 1) ? 0U : ((uint)(referenceData[(y - 1 - offsetY) * stride] << 2));
				uint line3 = (y - offsetY <= 0 || y - offsetY >= height) ? 0U : ((uint)(referenceData[(y - offsetY) * stride] << 4));
				uint line4 = (y >= height - 1) ? 0U : ((uint)(referenceData[(y + 1 - offsetY) * stride] << 7));
				uint context = (line1 >> 5 & 14U) | (line4 >> 5 & 48U) | (line3 >> 5 & 448U) | (line2 >> 5 & 512U);
				for (int x = 0; x < paddedWidth; x += 8)
				{
					byte value = 0;
					int count = (width - x > 8) ? 8 : (width - x);
					if (y >= 1)
					{
						line1 = (line1 << 8 | ((x + 8 >= width) ? 0U : ((uint)data[(y - 1) * stride + (x >> 3) + 1])));
						line2 = (line2 << 8 | ((x + 8 >= width) ? 0U : ((uint)(referenceData[(y - 1) * referenceStride + (x >> 3) + 1] << 2))));
					}
					line3 = (line3 << 8 | ((x + 8 >= width) ? 0U : ((uint)(referenceData[y * referenceStride + (x >> 3) + 1] << 4))));
					if (y < height - 1)
					{
						line4 = (line4 << 8 | ((x + 8 >= width) ? 0U : ((uint)(referenceData[(y + 1) * referenceStride + (x >> 3) + 1] << 7))));
					}
					else
					{
						line4 = 0U;
					}
					for (int i = 0; i < count; i++)
					{
						int pixel = FunctionCollection.ChangeOutline(arithmetic, ref contexts[(int)context]);
						value |= (byte)(pixel << 7 - i);
						// After each pixel, the kept context bits move left, the new pixel enters
						// bit 0, and the next pixels from the four windows are masked in.
						context = ((context & 214U) << 1 | (uint)pixel | (line1 >> 9 - i & 2U) | (line4 >> 9 - i & 16U) | (line3 >> 9 - i & 64U) | (line2 >> 9 - i & 512U));
					}
					data[y * stride + (x >> 3)] = value;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns -1 without decoding when flag bit 1 was set. Otherwise a set flag bit 0 selects
		/// the 10-bit template of FindCommand, and a clear bit selects the 13-bit template of
		/// ExtractEditor.
		/// </summary>
		internal static int ChangeOutline(QueueEditor decoder, ConnectionFactory segment, ConditionConverter region, ConditionResolver arithmetic, ActivatorProvider bitmap, byte[] contexts)
		{
			int result;
			if (region.variableLength)
			{
				result = -1;
			}
			else
			{
				if (region.lastPropStore)
				{
					result = DirectoryTree.FindCommand(decoder, segment, region, arithmetic, bitmap, contexts);
				}
				else
				{
					result = DirectoryTree.ExtractEditor(decoder, segment, region, arithmetic, bitmap, contexts);
				}
			}
			return result;
		}

		/// <summary>
		/// Walks the first variableLength segment numbers in previousLog. It returns the first
		/// found segment whose userDataSet low 6 bits are 4, 20, 36 or 40 and that still holds a
		/// bitmap in categoryAvailable, or null if none qualifies.
		/// </summary>
		internal static ConnectionFactory QuoteXmlFile(QueueEditor decoder, ConnectionFactory segment)
		{
			int count = segment.variableLength;
			int i = 0;
			while (i < count)
			{
				ConnectionFactory referred = ConnectionFactory.IncreaseConfig(decoder, segment.previousLog[i]);
				if (referred != null)
				{
					switch (referred.userDataSet & 63)
					{
					case 4:
					case 20:
					case 36:
					case 40:
						if (referred.categoryAvailable != null)
						{
							return referred;
						}
						break;
					}
				}
				i++;
			}
			return null;
		}

		/// <summary>
		/// Returns -1 when segment.generatorID is below 18, or below 22 when flag bit 0 is clear.
		/// The flags byte sits at offset + 17 and the four adaptive offset bytes follow it, so the
		/// decoder starts at offset + 22 or offset + 18.
		/// </summary>
		internal static int SelectOptions(QueueEditor decoder, ConnectionFactory segment, byte[] data, int offset)
		{
			ConditionConverter region = new ConditionConverter();
			ToolboxLayout info = new ToolboxLayout();
			int position = offset;
			int result;
			if (segment.generatorID < 18U)
			{
				result = -1;
			}
			else
			{
				ConnectionFactory.LoadSolution(info, data, offset);
				byte flags = data[offset + 17];
				region.lastPropStore = ((flags & 1) != 0);
				region.variableLength = ((flags & 2) != 0);
				position += 18;
				if (!region.lastPropStore)
				{
					if (segment.generatorID < 22U)
					{
						result = -1;
						return result;
					}
					region.previousLog[0] = data[position];
					region.previousLog[1] = data[position + 1];
					region.previousLog[2] = data[position + 2];
					region.previousLog[3] = data[position + 3];
					position += 4;
				}
				if (segment.variableLength != 0)
				{
					ConnectionFactory referred = DirectoryTree.QuoteXmlFile(decoder, segment);
					if (referred == null)
					{
						throw new XmlFile(AssemblyDictionary.ExtractEditor(469662));
					}
					// The referred bitmap is moved, not shared: clearing categoryAvailable makes
					// later QuoteXmlFile calls skip this segment.
					region.userDataSet = (ActivatorProvider)referred.categoryAvailable;
					referred.categoryAvailable = null;
				}
				else
				{
					// With no referred segments, the bitmap held by the current page entry serves
					// as reference.
					region.userDataSet = decoder.generatorLength[decoder.previousVersion].lineID;
				}
				// Both reference offsets are 0, so each pixel is compared with the same spot in
				// the reference.
				region.nextFilter = 0;
				region.generatorID = 0;
				byte[] contexts = null;
				ActivatorProvider bitmap = ActivatorProvider.ChangeOutline(decoder, info.lastPropStore, info.userDataSet);
				contexts = new byte[region.lastPropStore ? 1024 : 8192];
				ConditionResolver arithmetic = FunctionCollection.FindCommand(data, position);
				DirectoryTree.ChangeOutline(decoder, segment, region, arithmetic, bitmap, contexts);
				// When the low 6 bits are 40, the bitmap stays on the segment, where QuoteXmlFile
				// can find it later. Otherwise it is handed to ServerInfo.DisablePage with the
				// current page entry.
				if ((segment.userDataSet & 63) == 40)
				{
					segment.categoryAvailable = bitmap;
				}
				else
				{
					ServerInfo.DisablePage(decoder, decoder.generatorLength[decoder.previousVersion], bitmap, info.nextFilter, info.generatorID, info.variableLength);
				}
				result = 0;
			}
			return result;
		}
	}
}
