/*
 * Base for two holder shapes: one MenuEventArgs alone, or three MenuEventArgs paired with three
 * StreamStream values. The static SplitTextFile overloads choose the subclass by argument count:
 * six arguments give AspectResolver and one gives ProjectTable.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal abstract class AssistantHelper
	{
		#region Static Fields

		internal static readonly string optionsMap = Environment.NewLine;

		#endregion

		#region Fields

		internal const int versionCache = 0;

		internal const int rootContainer = 1;

		internal static readonly int containerCache = 2;

		/// <summary>
		/// Left at its default of 0, it is the slot index used by the single-argument constructor.
		/// </summary>
		internal static readonly int cancelEnabled;

		internal static readonly int outputList = 1;

		internal static readonly int activeCancel = 0;

		internal StreamStream[] reasonHeader;

		internal MenuEventArgs[] pathEnabled;

		#endregion

		#region Constructors and Destructors

		protected internal AssistantHelper(MenuEventArgs versionCache)
		{
			this.pathEnabled = new MenuEventArgs[1];
			this.reasonHeader = null;
			// No parameter here is named cancelEnabled, so this is the static field. The value
			// lands at index 0 of the one-element array, and reasonHeader stays null.
			this.pathEnabled[cancelEnabled] = versionCache;
		}

		protected internal AssistantHelper(MenuEventArgs versionCache, MenuEventArgs rootContainer,
			MenuEventArgs containerCache, StreamStream cancelEnabled, StreamStream outputList, StreamStream activeCancel)
		{
			this.pathEnabled = new MenuEventArgs[3];
			this.reasonHeader = new StreamStream[3];

			// Parameters hide the static index fields with the same names, hence the qualified
			// names. For example, the sixth argument, activeCancel, lands in reasonHeader[2]
			// because AssistantHelper.containerCache is 2.
			this.pathEnabled[AssistantHelper.activeCancel] = versionCache;
			this.pathEnabled[AssistantHelper.outputList] = rootContainer;
			this.pathEnabled[AssistantHelper.containerCache] = containerCache;

			this.reasonHeader[AssistantHelper.activeCancel] = cancelEnabled;
			this.reasonHeader[AssistantHelper.outputList] = outputList;
			this.reasonHeader[AssistantHelper.containerCache] = activeCancel;
		}

		#endregion

		#region Properties

		internal abstract int RemoveStream { get; }

		#endregion

		#region Methods

		internal static AssistantHelper SplitTextFile(MenuEventArgs versionCache, MenuEventArgs rootContainer,
			MenuEventArgs containerCache, StreamStream cancelEnabled, StreamStream outputList, StreamStream activeCancel)
		{
			return AspectResolver.SplitTextFile(
				versionCache, rootContainer, containerCache, cancelEnabled, outputList, activeCancel);
		}

		internal static AssistantHelper SplitTextFile(MenuEventArgs versionCache)
		{
			return ProjectTable.SplitTextFile(versionCache);
		}

		#endregion
	}
}
