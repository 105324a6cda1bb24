/*
 * Two extension methods convert between ViewStream values and five DriveLoader constants held in
 * SelectionLoader. OrderPartition maps each enum value to a constant, and NavigateXmlFile maps a
 * constant back to an enum value through numeric casts.
 */
using MivaFen;
using System;
using System.IO.Compression;

namespace MivaFen.Inspector
{
	internal static class ProjectHelper
	{

		internal static DriveLoader OrderPartition (this ViewStream value)
		{

			// Stays null for any ViewStream value outside the five cases.
			DriveLoader result = null;

			switch (value) {
			case ViewStream.childVariable:
				{

					result = SelectionLoader.outputLength;
					break;
				}
			case ViewStream.lineAvailable:
				{

					result = SelectionLoader.currentData;
					break;
				}
			case ViewStream.managerInitialized:
				{

					result = SelectionLoader.handlerHandle;
					break;
				}
			case ViewStream.activeMessage:
				{

					result = SelectionLoader.namePosition;
					break;
				}
			case ViewStream.lastPropStore:
				{

					result = SelectionLoader.variableHeader;
					break;
				}
			}

			return result;
		}

		internal static ViewStream NavigateXmlFile (this DriveLoader value)
		{

			// Returned when value equals none of the five constants.
			ViewStream result = (ViewStream)PaneManagerContextEditor.SaveLine(2856);

			// Equals is called on each constant rather than on value, so this method never
			// dereferences value itself.
			if (SelectionLoader.outputLength.Equals (value))
				result = (ViewStream)PaneManagerContextEditor.SaveLine(2860);
			else if (SelectionLoader.currentData.Equals (value))
				result = (ViewStream)PaneManagerContextEditor.SaveLine(2864);
			else if (SelectionLoader.handlerHandle.Equals (value))
				result = (ViewStream)PaneManagerContextEditor.SaveLine(2868);
			else if (SelectionLoader.namePosition.Equals (value))
				result = (ViewStream)PaneManagerContextEditor.SaveLine(2872);
			else if (SelectionLoader.variableHeader.Equals (value))
				result = (ViewStream)PaneManagerContextEditor.SaveLine(2876);

			return result;
		}

	}
}
