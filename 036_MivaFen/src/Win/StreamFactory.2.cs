/*
 * Builds a new StreamFactory with fixed settings, then fills UncheckConfig from a packed table and
 * appends four fixed values to TestEditor.
 */
namespace MivaFen.Win
{
	internal partial class StreamFactory
	{
		/// <summary>
		/// Each call creates and fills a separate instance, so callers do not share its lists.
		/// </summary>
		private static StreamFactory OrderBitmap()
		{
			StreamFactory pdfEmfProcessor = new StreamFactory();
			pdfEmfProcessor.RebuildXmlFile = TreeNodeStream.RebuildEmulator(542803);
			pdfEmfProcessor.BuildSelection = true;
			pdfEmfProcessor.QuoteRegistry.Add(new AddinSet(0, 0, 0));
			// Each row is one entry: a key, a packed middle value and a third value that is passed
			// through unchanged.
			ushort[,] array = new ushort[22, 3]
			{
				{
					8212,
					0,
					598
				},
				{
					8230,
					0,
					599
				},
				{
					8741,
					0,
					7708
				},
				{
					12289,
					6,
					0
				},
				{
					12296,
					29,
					584
				},
				{
					12304,
					5,
					594
				},
				{
					12307,
					0,
					7706
				},
				{
					12308,
					5,
					582
				},
				{
					12310,
					5,
					592
				},
				{
					65281,
					0,
					578
				},
				{
					65288,
					5,
					580
				},
				{
					65292,
					0,
					573
				},
				{
					65294,
					0,
					7707
				},
				{
					65306,
					5,
					576
				},
				{
					65309,
					0,
					7708
				},
				{
					65311,
					0,
					579
				},
				{
					65339,
					0,
					7709
				},
				{
					65341,
					0,
					7710
				},
				{
					65343,
					0,
					600
				},
				{
					65371,
					0,
					596
				},
				{
					65373,
					6,
					2
				},
				{
					65507,
					0,
					7711
				}
			};
			// GetLength(0) counts rows (22), not the 66 cells.
			int length = array.GetLength(0);
			for (int i = 0; i < length; i++)
			{
				// The middle value splits in two: 29 gives 29 >> 2 = 7 as the second argument and
				// 29 & 3 = 1 as the AddinTable.
				pdfEmfProcessor.UncheckConfig.Add(new OutlineHelper(array[i, 0], (ushort)(array[i, 1] >> 2), (AddinTable)(array[i, 1] & 3), array[i, 2]));
			}
			ushort[] collection = new ushort[4]
			{
				575,
				574,
				597,
				7704
			};
			// These values are stored without the unpacking applied to the table.
			pdfEmfProcessor.TestEditor.AddRange(collection);
			return pdfEmfProcessor;
		}
	}
}
