/*
 * Declares types only, with no method bodies: Int32 enums numbered from zero, one flags enum of
 * single bits, the DockingPaneLayout interface and MethodList, which extends it, and the
 * PartitionContext delegate. Many enums reuse the same member names, so each name must be
 * qualified by its enum type. Comparing or exchanging values from different enums needs an
 * explicit cast.
 */
namespace MivaFen.Xamarin.Android
{
    using global::System;

	internal enum AssemblyTree : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
		generatorCount = 5,
		keywords = 6,
		/// <summary>
		/// Value 7 has no member here, so the numbering jumps from 6 to 8. A cast of 7 to
		/// AssemblyTree still succeeds, but Enum.IsDefined reports false for it and ToString prints
		/// "7".
		/// </summary>
		idCollection = 8,
	}

	internal enum BitmapResolver : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
	}

	internal enum DeviceEditor : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
	}

	internal enum DirectoryManager : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
		generatorCount = 5,
	}

	/// <summary>
	/// An implementer must supply every member, including both SplitEmulator overloads, which
	/// differ only by parameter list and return type.
	/// </summary>
	internal interface DockingPaneLayout
	{
		Int32 ExtractTextFile { get; }

		Int32 RemoveStream { get; }

		Int32 ReduceEmulator { get; }

		Int32 OrderIcon { get; }

		Int32 EditToolbox { get; }

		Int32 DeleteTemplate { get; }

		Int32 GenerateLine(Int32 currentWindow);

		Int32 QuoteToolbar(Int32 currentWindow);

		Int32 CopyNetwork(Int32 currentWindow);

		Int32 PublishResource(Int32 currentWindow);

		Int32 ReplaceBookmark(Int32 currentWindow);

		Int32 IncreaseAddin(Int32 currentWindow);

		Int32 ReplaceDisk(Int32 currentWindow, Int32 managerLength, Int32 currentMessage);

		Int32 DisconnectDockingPane(Int32 currentWindow, Int32 managerLength, Int32 currentMessage);

		Int32 ResolveDevice(Int32 currentWindow, Int32 managerLength);

		Int32 ProcessBuilder(Int32 currentWindow, Int32 managerLength);

		void NavigateTreeNode(Int32 currentWindow, Int32 managerLength);

		void DetachLine();

		ControlSettings ViewBuilder(ControlSettings currentWindow);

		Int32 FreeStore(Int32 currentWindow, Int32 managerLength);

		Int32 DisconnectNode(Int32 currentWindow, Int32 managerLength);

		Int32 PublishPartition(Int32 currentWindow);

		Int32 GenerateVector(Int32 currentWindow);

		ControlSettings SplitEmulator(ControlSettings currentWindow);

		Int32 SplitEmulator();

		ActivityCollection Attach(Int32 currentWindow, Int32 managerLength);
	}

	internal enum FileAttribute : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
	}

	internal enum LineQueue : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
		generatorCount = 5,
	}

	/// <summary>
	/// Each member is a distinct bit, so members combine with |: currentWindow | currentMessage is
	/// 5, and ToString on 5 gives "currentWindow, currentMessage". No member is 0, so the default
	/// value has no name.
	/// </summary>
	[Flags]
	internal enum MemoryLoader : System.Int32
	{
		currentWindow = 1,
		managerLength = 2,
		currentMessage = 4,
		caption = 8,
	}

	internal interface MethodList : DockingPaneLayout
	{
		Int32 OpenActivity { get; }

		Int32 IncreaseComponent { get; }

		/// <summary>
		/// Repeats the Attach signature of DockingPaneLayout and hides the inherited one. A single
		/// public Attach on an implementing class satisfies both, while explicit implementations
		/// must be written once per interface.
		/// </summary>
		ActivityCollection Attach(Int32 currentWindow, Int32 managerLength);

		ComponentService InsertNetwork(Int32 currentWindow, Int32 managerLength, Int32 currentMessage, ActivityCollection caption, ComponentService colorSet);

		ComponentService NavigateIcon(Int32 currentWindow, Int32 managerLength, Int32 currentMessage, ActivityCollection caption, ComponentService colorSet);
	}

	internal enum NetworkEditor : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
	}

	internal enum OptionsLayout : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
	}

	internal enum OptionsSite : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
	}

	internal enum PaneInfo : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
	}

	/// <summary>
	/// Any method taking an ImageEditor and returning Int32 can be bound to this delegate.
	/// </summary>
	internal delegate System.Int32 PartitionContext(ImageEditor context);

	/// <summary>
	/// Sixteen consecutive members, 0 to 15, so every value fits in four bits.
	/// </summary>
	internal enum PathDesigner : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
		colorSet = 4,
		generatorCount = 5,
		keywords = 6,
		idCollection = 7,
		versionCount = 8,
		rootSyncObject = 9,
		activeValues = 10,
		categoryCollection = 11,
		urlInstance = 12,
		generatorMap = 13,
		lastSyncObject = 14,
		valuesCollection = 15,
	}
}
