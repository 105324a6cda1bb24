/*
 * Reads a table of three position-set lists and a list of index pairs from a stream, then rewrites
 * ushort sequences with it. ExitDevice must run first, since it fills the arrays that AttachMenu
 * and RebuildPath read. AttachMenu tests each start position three ways: the input sets forward
 * from the start, the preceding sets backward and the following sets after the input run. On a
 * full match it emits one value per pair, each mapped through a FormInvoker taken from
 * AddTemplate.DisconnectEditor, and skips the matched run.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class CommandOptions : StoreList
	{
		/// <summary>
		/// Sets compared backward from the value before the start position, the first entry nearest
		/// to it.
		/// </summary>
		private Drive[] handlerCount;
		/// <summary>
		/// Sets compared forward from the start position; their count is the length of a matched
		/// run.
		/// </summary>
		private Drive[] activeContainer;
		/// <summary>
		/// Sets compared forward from the first value after the matched run.
		/// </summary>
		private Drive[] parentPath;
		/// <summary>
		/// Flat pairs: even entries give an offset into the matched run and odd entries select the
		/// FormInvoker applied there; only the low 16 bits of each are used.
		/// </summary>
		private int[] versionHeader;

		internal CommandOptions()
		{
		}

		internal Drive[] EnableSymbol
		{
			get
			{
				return handlerCount;
			}
		}

		internal Drive[] ReducePlugin
		{
			get
			{
				return activeContainer;
			}
		}

		internal Drive[] EnableAssembly
		{
			get
			{
				return parentPath;
			}
		}

		internal int[] FreeImage
		{
			get
			{
				return versionHeader;
			}
		}

		internal static CommandOptions ExitDevice(Stream urlPosition)
		{
			// Every offset read below is relative to this starting position, not to the start of
			// the stream.
			long origin = urlPosition.Position;

			CommandOptions packageData = new CommandOptions();

			packageData.windowLength = OtfTable.SelectView(urlPosition, ref packageData.isValid);

			ushort contentCount = OtfTable.SelectView(urlPosition, ref packageData.isValid);

			ushort[] contentInvoker = new ushort[contentCount];

			OtfTable.JoinPane(urlPosition, contentInvoker, ref packageData.isValid);

			// Each list is a count followed by that many 16-bit offsets. All offsets are read
			// before any seek, because seeking moves the stream away from the header.
			packageData.handlerCount = new Drive[contentCount];

			ushort contentRecordCount = OtfTable.SelectView(urlPosition, ref packageData.isValid);

			ushort[] contentRecordInvoker = new ushort[contentRecordCount];

			OtfTable.JoinPane(urlPosition, contentRecordInvoker, ref packageData.isValid);

			packageData.activeContainer = new Drive[contentRecordCount];

			ushort replaceCount = OtfTable.SelectView(urlPosition, ref packageData.isValid);

			ushort[] replaceInvoker = new ushort[replaceCount];

			OtfTable.JoinPane(urlPosition, replaceInvoker, ref packageData.isValid);

			packageData.parentPath = new Drive[replaceCount];

			ushort invokerCount = OtfTable.SelectView(urlPosition, ref packageData.isValid);

			packageData.versionHeader = new int[invokerCount * 2];

			OtfTable.TestAddin(urlPosition, packageData.versionHeader, ref packageData.isValid);

			// An offset of zero leaves the matching Drive entry null.
			for (int dropIndex = 0; dropIndex < contentCount; dropIndex++)
			{
				if (contentInvoker[dropIndex] > 0)
				{
					long time = urlPosition.Seek(origin + contentInvoker[dropIndex], SeekOrigin.Begin);

					packageData.handlerCount[dropIndex] = Drive.SearchProcess(urlPosition);
				}
			}

			for (int onIndex = 0; onIndex < contentRecordCount; onIndex++)
			{
				if (contentRecordInvoker[onIndex] > 0)
				{
					long options = urlPosition.Seek(origin + contentRecordInvoker[onIndex], SeekOrigin.Begin);

					packageData.activeContainer[onIndex] = Drive.SearchProcess(urlPosition);
				}
			}

			for (int offIndex = 0; offIndex < replaceCount; offIndex++)
			{
				if (replaceInvoker[offIndex] > 0)
				{
					long count = urlPosition.Seek(origin + replaceInvoker[offIndex], SeekOrigin.Begin);

					packageData.parentPath[offIndex] = Drive.SearchProcess(urlPosition);
				}
			}

			return packageData;
		}

		/// <summary>
		/// Example with one preceding, two input and one following set on [a,b,c,d]: start 0 fails
		/// the backward check. Start 1 matches b,c forward, a backward and d after the run, so the
		/// pair outputs are emitted and the loop resumes at d, which is copied.
		/// </summary>
		internal override ushort[] AttachMenu(params ushort[] urlPosition)
		{
			List<ushort> usageNodeGroup = new List<ushort>(urlPosition.Length);

			for (int usageStartIndex = 0; usageStartIndex < urlPosition.Length; usageStartIndex++)
			{
				bool usageMatch = false;

				int usageItemIndex = 0;

				int lookAheadUsageGroupIndex = usageStartIndex;

				for (; lookAheadUsageGroupIndex < urlPosition.Length && usageItemIndex < activeContainer.Length; lookAheadUsageGroupIndex++, usageItemIndex++)
				{
					if (activeContainer[usageItemIndex].EnableBookmark(urlPosition[lookAheadUsageGroupIndex]) == -1)
					{
						break;
					}
				}

				// The backward and following checks run only once every input set has matched, and
				// each needs its full length to fit inside the array.
				if (usageItemIndex == activeContainer.Length)
				{
					usageItemIndex = 0;

					lookAheadUsageGroupIndex = usageStartIndex - 1;

					for (; lookAheadUsageGroupIndex >= 0 && usageItemIndex < handlerCount.Length; lookAheadUsageGroupIndex--, usageItemIndex++)
					{
						if (handlerCount[usageItemIndex].EnableBookmark(urlPosition[lookAheadUsageGroupIndex]) == -1)
						{
							break;
						}
					}

					if (usageItemIndex == handlerCount.Length)
					{
						usageItemIndex = 0;

						lookAheadUsageGroupIndex = usageStartIndex + activeContainer.Length;

						for (; lookAheadUsageGroupIndex < urlPosition.Length && usageItemIndex < parentPath.Length; lookAheadUsageGroupIndex++, usageItemIndex++)
						{
							if (parentPath[usageItemIndex].EnableBookmark(urlPosition[lookAheadUsageGroupIndex]) == -1)
							{
								break;
							}
						}

						if (usageItemIndex == parentPath.Length)
						{
							usageItemIndex = 0;

							for (; usageItemIndex < versionHeader.Length; usageItemIndex += 2)
							{
								int usageCode = versionHeader[usageItemIndex] & 0xffff;

								int usageName = versionHeader[usageItemIndex + 1] & 0xffff;

								// A pair whose offset falls past the end of the array is skipped
								// rather than read.
								if (usageCode >= urlPosition.Length - usageStartIndex)
								{
									continue;
								}

								int value = urlPosition[usageStartIndex + usageCode];

								value = (ushort) ((AddTemplate.DisconnectEditor.InsertDirectory[usageName] as FormInvoker).TestBuilder(value));

								usageNodeGroup.Add((ushort) value);
							}

							usageMatch = true;

							// Together with the loop increment this moves past the whole matched
							// run, so its values are replaced by the pair outputs rather than
							// copied.
							usageStartIndex = usageStartIndex + activeContainer.Length - 1;
						}
					}
				}

				// Unmatched positions are copied through unchanged.
				if (!usageMatch)
				{
					usageNodeGroup.Add(urlPosition[usageStartIndex]);
				}
			}

			return usageNodeGroup.ToArray();
		}

		/// <summary>
		/// Only the first input set is consulted.
		/// </summary>
		internal override bool RebuildPath(int urlPosition)
		{
			return activeContainer[0].RebuildPath(urlPosition);
		}

		public override string ToString()
		{
			return MenuProvider.SearchPackage(131180);
		}
	}
}
