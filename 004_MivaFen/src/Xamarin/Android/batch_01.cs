/*
 * Declares the Selection interface, whose members read and write Byte, Int16, Int32, Int64 and
 * Double values, a static class of Int32 constants, and small enums numbered from zero.
 */
namespace MivaFen.Xamarin.Android
{
    using global::System;

	internal interface Selection
	{
		Int32 ResolveConnection { get; }

		Int32 GenerateRegistry { get; }

		Byte AttachAssistant();

		Byte DetachDisk();

		Int16 AllocateActivator();

		Int32 UpdatePackage();

		Int32 ToggleTreeNode();

		Int64 TestView();

		Int64 DisableSelection();

		Double SelectQueue();

		Double AllocateVector();

		Int32 CloneView(Int32 currentWindow);

		void JoinAssembly(Int32 currentWindow);

		void QuoteOutline(Int32 currentWindow);

		void QuoteTextFile(Int32 currentWindow);

		void SplitComponent(Int64 currentWindow);

		void ProcessForm(Double currentWindow);

		void ConnectDomain(Double currentWindow);

		void RegisterFunction();

		void CopyToolbar();

		Int32 ClearAssembly();

		void UnregisterImage(Int32 currentWindow);

		Byte DisposeMenuItem();

		void CleanDrive(Byte[] currentWindow, Int32 managerLength, Int32 currentMessage);

		void DeleteSelection(Byte currentWindow);
	}

	internal static class SelectionLoader
	{
		/// <summary>
		/// Evaluates to 15, the lowest four bits set, the same value as managerLength written in
		/// hex. As const fields, both are copied into calling code at compile time.
		/// </summary>
		internal const Int32 currentWindow = (1 << 4) - 1;

		internal const Int32 managerLength = 0xF;

		internal const Int32 currentMessage = 0;

		internal const Int32 caption = 1;

		internal const Int32 colorSet = 2;

		internal const Int32 generatorCount = -2;

		internal const Int32 keywords = -3;

		internal const Int32 idCollection = -5;

		/// <summary>
		/// 16384 is 1 &lt;&lt; 14, and rootSyncObject's 1024 is 1 &lt;&lt; 10, so both are
		/// single-bit values.
		/// </summary>
		internal const Int32 versionCount = 16384;

		internal const Int32 rootSyncObject = 1024;
	}

	internal enum ServerCollection : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
	}

	/// <summary>
	/// Has the same four values as ServerCollection, but the two are separate types, so moving a
	/// value between them needs a cast.
	/// </summary>
	internal enum SymbolResolver : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
		caption = 3,
	}

	internal enum ToolbarStack : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
	}

	internal enum ToolboxResolver : System.Int32
	{
		currentWindow = 0,
		managerLength = 1,
		currentMessage = 2,
	}
}
