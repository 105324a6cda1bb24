/*
 * Looks up an enum type, by a name from IconConverterContextEditor.NavigateXmlFile, in the
 * assembly that defines System.Uri. It then caches that type and the integer values of five of its
 * members in static readonly fields. If the type is not found, the static constructor returns
 * early, leaving null in lineAvailable and zero in each int field.
 */
using System;
using System.Reflection;

namespace MivaFen.Inspector
{
	static class BookmarkProviderContextEditor
	{
		#region Fields
		
		static internal readonly Type   lineAvailable;
		static internal readonly int    managerInitialized;
		static internal readonly int    activeMessage;
		static internal readonly int    lastPropStore;
		static internal readonly int    childVariable;
		static internal readonly int    messageCollection;

		#endregion

		#region Constructors

		static BookmarkProviderContextEditor()
		{
			// Assembly.GetType returns null for an unknown name instead of throwing, which the
			// next check relies on.
			Type uriType = typeof(Uri).Assembly.GetType(IconConverterContextEditor.NavigateXmlFile(789650));
			if (uriType == null)
				return;
			lineAvailable = uriType;

			// Enum.Parse takes its ignore-case flag from SaveLine and throws for a name that is
			// not a member, which would make the type initializer fail.
			managerInitialized = (int)Enum.Parse(lineAvailable, IconConverterContextEditor.NavigateXmlFile(789717), PaneManagerContextEditor.SaveLine(2964388) != 0);
			activeMessage = (int)Enum.Parse(lineAvailable, IconConverterContextEditor.NavigateXmlFile(789732), PaneManagerContextEditor.SaveLine(2964392) != 0);
			lastPropStore = (int)Enum.Parse(lineAvailable, IconConverterContextEditor.NavigateXmlFile(789755), PaneManagerContextEditor.SaveLine(2964396) != 0);
			childVariable = (int)Enum.Parse(lineAvailable, IconConverterContextEditor.NavigateXmlFile(789770), PaneManagerContextEditor.SaveLine(2964400) != 0);
			messageCollection = (int)Enum.Parse(lineAvailable, IconConverterContextEditor.NavigateXmlFile(789781), PaneManagerContextEditor.SaveLine(2964404) != 0);
		}

		#endregion Constructors
	}
}
