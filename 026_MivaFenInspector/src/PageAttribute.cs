/*
 * Holds static helpers for text layout. They classify a string by the ranges of its characters,
 * classify two optional objects into a FileTable code, offset a position by enum-selected amounts
 * before passing it to SelectionLayout, break text into pieces using ResourceSite.ExitToolbar,
 * pick which lines of a BuilderTree fit a height, and count one character in a string. The helpers
 * do not call each other, apart from SaveLine handing its offsets to RebuildAddin.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
	internal class PageAttribute
	{
		/// <summary>
		/// Scans the characters in order and updates a result code on range tests. Two of the tests
		/// end the scan at once, so the first character that hits one of them fixes the result. An
		/// empty string returns the starting code.
		/// </summary>
		internal static int OrderPartition (string lineAvailable)
		{
			int returnNumber = PaneManagerContextEditor.SaveLine(28917);
			for (int i = 0; i < lineAvailable.Length; i++)
			{
				if (lineAvailable[i] <= PaneManagerContextEditor.SaveLine(28925)
					? PaneManagerContextEditor.SaveLine(28933) != 0
					: returnNumber == PaneManagerContextEditor.SaveLine(28929))
				{
					returnNumber = PaneManagerContextEditor.SaveLine(28937);
				}

				bool inRange;
				if ((lineAvailable[i] < PaneManagerContextEditor.SaveLine(28941) || lineAvailable[i] > PaneManagerContextEditor.SaveLine(28945))
					&& (lineAvailable[i] < PaneManagerContextEditor.SaveLine(28949) || lineAvailable[i] > PaneManagerContextEditor.SaveLine(28953)))
				{
					inRange = lineAvailable[i] < PaneManagerContextEditor.SaveLine(28957)
						? PaneManagerContextEditor.SaveLine(28969) != 0
						: (lineAvailable[i] > PaneManagerContextEditor.SaveLine(28961) ? 1 : 0) == PaneManagerContextEditor.SaveLine(28965);
				}
				else
				{
					inRange = PaneManagerContextEditor.SaveLine(28973) != 0;
				}

				// A character outside both tested range pairs can end the scan here, before the
				// later tests run.
				if (inRange)
				{
					returnNumber = PaneManagerContextEditor.SaveLine(28977);

					break;
				}

				if (lineAvailable[i] < PaneManagerContextEditor.SaveLine(28981)
					? PaneManagerContextEditor.SaveLine(28993) != 0
					: (lineAvailable[i] > PaneManagerContextEditor.SaveLine(28985) ? 1 : 0) == PaneManagerContextEditor.SaveLine(28989))
				{
					returnNumber = PaneManagerContextEditor.SaveLine(28997);
				}

				if (lineAvailable[i] < PaneManagerContextEditor.SaveLine(29001)
					? PaneManagerContextEditor.SaveLine(29013) != 0
					: (lineAvailable[i] > PaneManagerContextEditor.SaveLine(29005) ? 1 : 0) == PaneManagerContextEditor.SaveLine(29009))
				{
					returnNumber = PaneManagerContextEditor.SaveLine(29017);

					break;
				}
			}

			return returnNumber;
		}

		/// <summary>
		/// Returns one code when both inputs carry their value (EditConfig on the first, SaveLine
		/// on the second), another when only the first does, another when only the second does, and
		/// a default otherwise. What a null input counts as in each test is set by a constant.
		/// </summary>
		internal static FileTable NavigateXmlFile (DockingPaneStack lineAvailable, FormFactory managerInitialized)
		{
			FileTable returnValue = (FileTable)PaneManagerContextEditor.SaveLine(29025);

			bool bothPresent;
			if (lineAvailable != null && lineAvailable.EditConfig != null)
			{
				bothPresent = managerInitialized == null
					? PaneManagerContextEditor.SaveLine(29029) != 0
					: managerInitialized.SaveLine != null;
			}
			else
			{
				bothPresent = PaneManagerContextEditor.SaveLine(29033) != 0;
			}

			if (bothPresent)
			{
				returnValue = (FileTable)PaneManagerContextEditor.SaveLine(29037);
			}
			else
			{
				if (lineAvailable == null ? PaneManagerContextEditor.SaveLine(29041) != 0 : lineAvailable.EditConfig != null)
                {
					returnValue = (FileTable)PaneManagerContextEditor.SaveLine(29045);
				}
				else
				{
					if (managerInitialized == null ? PaneManagerContextEditor.SaveLine(29049) != 0 : managerInitialized.SaveLine != null)
					{
						returnValue = (FileTable)PaneManagerContextEditor.SaveLine(29053);
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Picks an X offset from the activeMessage enum value and a Y offset from lastPropStore.
		/// Enum values that match no test keep the default offsets. It then applies the offsets to
		/// the two ref coordinates through RebuildAddin.
		/// </summary>
		internal static void SaveLine (double lineAvailable, ResourceSite managerInitialized,
            QueueEditor activeMessage, ActivityContext lastPropStore, ref double childVariable,
            ref double messageCollection, double activeManager)
		{
			double currentX = PaneManagerContextEditor.AttachDrive(29057);
			double currentY = PaneManagerContextEditor.AttachDrive(29065);

			if ((int)lastPropStore == PaneManagerContextEditor.SaveLine(29073))
            {
				currentY = managerInitialized.DisposeGroup;
			}

			if ((int)lastPropStore == PaneManagerContextEditor.SaveLine(29077))
            {
				currentY = managerInitialized.DisposeGroup / PaneManagerContextEditor.AttachDrive(29081);
			}

			if ((int)lastPropStore == PaneManagerContextEditor.SaveLine(29089))
            {
				currentY = PaneManagerContextEditor.AttachDrive(29093);
			}

			if ((int)activeMessage == PaneManagerContextEditor.SaveLine(29101))
            {
				currentX = PaneManagerContextEditor.AttachDrive(29105);
			}

			if ((int)activeMessage == PaneManagerContextEditor.SaveLine(29113))
            {
				currentX = lineAvailable / PaneManagerContextEditor.AttachDrive(29117);
			}

			if ((int)activeMessage == PaneManagerContextEditor.SaveLine(29125))
            {
				currentX = lineAvailable;
			}

			RebuildAddin(ref childVariable, ref messageCollection, currentX, currentY, activeManager);
		}

		/// <summary>
		/// Subtracts the X offset from x and adds the Y offset to y. It passes the original and
		/// shifted values to SelectionLayout.OrderPartition, which writes the final pair back
		/// through the refs. For (100, 50) with offsets 20 and 10, the shifted values are (80, 60).
		/// </summary>
		internal static void RebuildAddin (ref double lineAvailable, ref double managerInitialized, double activeMessage, double lastPropStore, double childVariable)
		{
			double valueHeight = lineAvailable - activeMessage;
			double valueWidth = managerInitialized + lastPropStore;

			SelectionLayout.OrderPartition(lineAvailable, managerInitialized, valueHeight, valueWidth, childVariable, out lineAvailable, out managerInitialized);
		}

		/// <summary>
		/// After one fixed text substitution, it repeatedly asks ExitToolbar where to break the
		/// remaining text, at a width of ReplaceTextFile plus a constant. It adds each piece and
		/// continues with the rest.
		/// </summary>
		internal static List<string> ReplaceComponent (string lineAvailable, ResourceSite managerInitialized, OptionsLoader activeMessage)
		{
			List<string> returnValue = new List<string>();

			int localX;

			StringBuilder stringBuilder = new StringBuilder(lineAvailable);

			stringBuilder.Replace(IconConverterContextEditor.NavigateXmlFile(31804), IconConverterContextEditor.NavigateXmlFile(1317));

			string stringText = stringBuilder.ToString();

			while (true)
			{
				double activeMargin = activeMessage.ReplaceTextFile;
				localX = managerInitialized.ExitToolbar(stringText, activeMargin + PaneManagerContextEditor.AttachDrive(29133), activeMessage);
				if (localX == PaneManagerContextEditor.SaveLine(29141))
                {
					break;
				}

				// A negative break position is used by its magnitude, so −12 and 12 cut the same
				// piece.
				if (localX < PaneManagerContextEditor.SaveLine(29145))
				{
					localX = -localX;
				}

				string stringValue = stringText.Substring(PaneManagerContextEditor.SaveLine(29149), localX);

				returnValue.Add(stringValue);

				// Stops once the piece covers the whole remaining text. Otherwise it continues
				// with the remainder after the cut.
				if (localX == stringText.Length)
                {
					break;
				}

				stringText = stringText.Substring(localX);
			}

			return returnValue;
		}

		/// <summary>
		/// Chooses which lines to keep within the available height HidePartition, with one of three
		/// placements selected by AttachNetwork. The out value is a vertical position computed by
		/// the chosen placement. When no placement matches, the list is empty and the out value
		/// keeps its default.
		/// </summary>
		internal static BuilderTree AttachDrive (BuilderTree lineAvailable, ResourceService managerInitialized, OptionsLoader activeMessage, out double lastPropStore)
		{
			lastPropStore = PaneManagerContextEditor.AttachDrive(29165);

			double returnHeight = managerInitialized.RebuildAddin.SaveAspect;

			// When forceLine is set, every placement keeps all lines without testing them against
			// the height.
			bool forceLine = (!(activeMessage.HidePartition <= PaneManagerContextEditor.AttachDrive(29173)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(29181);

			List<PaneQueue> shiftReturn = new List<PaneQueue>();

			// Fills from the first line down and keeps lines while the accumulated height still
			// fits. Past a fixed index, the per-line height adds the PublishReference spacing.
			if ((int)activeMessage.AttachNetwork == PaneManagerContextEditor.SaveLine(29185))
			{
				lastPropStore = managerInitialized.RebuildAddin.DisposeGroup;
				double tempHeight = PaneManagerContextEditor.AttachDrive(29189);

				for (int i = 0; i < lineAvailable.Count; i++)
				{
					if (forceLine)
					{
						shiftReturn.Add(lineAvailable[i]);

						continue;
					}

					if (tempHeight + returnHeight - activeMessage.HidePartition > PaneManagerContextEditor.AttachDrive(29201))
					{
						// Setting i to Count ends the loop, so no later line is kept after the
						// first one that does not fit.
						i = lineAvailable.Count;

						continue;
					}

					shiftReturn.Add(lineAvailable[i]);
					tempHeight += returnHeight;

					if (i > PaneManagerContextEditor.SaveLine(29209))
					{
						returnHeight = managerInitialized.RebuildAddin.SaveAspect + activeMessage.PublishReference;
					}
				}
			}

			// Starts tempHeight from the space left after the whole block's height, divided by a
			// constant. Only lines whose running position clears the first line's height are kept.
			if ((int)activeMessage.AttachNetwork == PaneManagerContextEditor.SaveLine(29217))
			{
				double valueHeight = managerInitialized.RebuildAddin.DisposeGroup + (lineAvailable.Count - PaneManagerContextEditor.SaveLine(29221)) * (returnHeight + activeMessage.PublishReference);
				double tempHeight = (activeMessage.HidePartition - valueHeight) / PaneManagerContextEditor.AttachDrive(29225);
				double distanceHeight = returnHeight;

				for (int i = 0; i < lineAvailable.Count; i++)
				{
					// The first line advances by DisposeGroup, and later lines by the current
					// per-line height.
					distanceHeight = i == 0 ? managerInitialized.RebuildAddin.DisposeGroup : returnHeight;

					if (forceLine)
					{
						if (double.IsNaN(lastPropStore))
						{
							lastPropStore = tempHeight + managerInitialized.RebuildAddin.DisposeGroup;
						}

						shiftReturn.Add(lineAvailable[i]);

						continue;
					}

					if (tempHeight + returnHeight > managerInitialized.RebuildAddin.DisposeGroup)
					{
						if (double.IsNaN(lastPropStore))
						{
							lastPropStore = tempHeight + managerInitialized.RebuildAddin.DisposeGroup;
						}

						if (tempHeight + distanceHeight > activeMessage.HidePartition)
						{
							i = lineAvailable.Count;

							continue;
						}

						shiftReturn.Add(lineAvailable[i]);
					}

					tempHeight += distanceHeight;

					if (i > PaneManagerContextEditor.SaveLine(29237))
					{
						returnHeight = managerInitialized.RebuildAddin.SaveAspect + activeMessage.PublishReference;
					}
				}
			}

			// Walks from the last line backwards. Each kept line is inserted at the front, so the
			// kept lines stay in their original order while subY moves up by one line height per
			// line.
			if ((int)activeMessage.AttachNetwork == PaneManagerContextEditor.SaveLine(29245))
			{
				double subY = activeMessage.HidePartition;

				for (int i = lineAvailable.Count - 1; i >= 0; i--)
                {
					if (forceLine)
					{
						if (i == PaneManagerContextEditor.SaveLine(29253))
                        {
							lastPropStore = subY;
                        }

						// Inserting rather than appending is what keeps the original top-to-bottom
						// order during this reverse walk.
						shiftReturn.Insert(PaneManagerContextEditor.SaveLine(29257), lineAvailable[i]);
						subY -= returnHeight;

						continue;
					}

					if ((subY - managerInitialized.RebuildAddin.DisposeGroup) > PaneManagerContextEditor.AttachDrive(29261))
					{
						shiftReturn.Insert(PaneManagerContextEditor.SaveLine(29269), lineAvailable[i]);
						subY -= returnHeight;

						if (i == PaneManagerContextEditor.SaveLine(29273))
                        {
							lastPropStore = subY + returnHeight;
						}
					}
					else
					{
						lastPropStore = subY + returnHeight;
						i = PaneManagerContextEditor.SaveLine(29277);

						continue;
					}

					if (i > PaneManagerContextEditor.SaveLine(29281))
					{
						returnHeight = managerInitialized.RebuildAddin.SaveAspect + activeMessage.PublishReference;
					}
				}
			}

			BuilderTree returnTree = new BuilderTree(shiftReturn);

			return returnTree;
		}

		/// <summary>
		/// Starts from a fixed value and adds a fixed step for each character equal to
		/// managerInitialized. A null string returns the starting value.
		/// </summary>
		internal static int ToggleDatabase (string lineAvailable, char managerInitialized)
		{
			int returnNumber = PaneManagerContextEditor.SaveLine(29297);

			if (lineAvailable != null)
			{
				for (int i = 0; i < lineAvailable.Length; i++)
				{
					if (lineAvailable[i] == managerInitialized)
                    {
						returnNumber = returnNumber + PaneManagerContextEditor.SaveLine(29305);
					}
                }
			}

			return returnNumber;
		}
	}
}
