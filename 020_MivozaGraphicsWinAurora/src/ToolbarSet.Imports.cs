/*
 * Exposes native drawing calls as ordinary internal static methods. Each method passes its
 * arguments unchanged to one of the delegate fields bound in ToolbarSet's static constructor, and
 * returns the native result where there is one. Calling any of these methods first runs that
 * static constructor, so every field is bound before the first call goes through. The methods keep
 * no state and check nothing: nulls, array lengths and counts reach native code exactly as given.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
	internal partial class ToolbarSet
	{
		/// <summary>
		/// The activeLock delegate takes one surface handle and returns a pointer, which comes back
		/// to the caller unchanged, including zero.
		/// </summary>
		internal static IntPtr ReduceEmulator(IntPtr activeMessage)
		{
			return activeLock(activeMessage);
		}

		/// <summary>
		/// The six doubles land on the m11, m12, m21, m22, tx and ty parameters of the caption
		/// delegate, in that order. A caller passing 1, 0, 0, 1, 0, 0 sends the identity matrix.
		/// </summary>
		internal static void FreeNode(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason)
		{
			ToolbarSet.caption(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		/// <summary>
		/// Takes the same seven arguments as FreeNode but calls colorAvailable, which is bound from
		/// a different PageContext.HideConnection argument than caption.
		/// </summary>
		internal static void FormatAddin(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason)
		{
			ToolbarSet.colorAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		/// <summary>
		/// Only the graphics handle is passed on, and nothing is returned.
		/// </summary>
		internal static void CleanActivator(IntPtr activeMessage)
		{
			@lock(activeMessage);
		}

		/// <summary>
		/// The parentReason delegate receives the channels as r, g, b, a, with alpha last.
		/// JoinXmlFile sends alpha first, so passing values in the wrong order silently swaps
		/// channels.
		/// </summary>
		internal static void UnregisterBuilder(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable)
		{
			parentReason(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		/// <summary>
		/// nextReason becomes the delegate's id parameter, and the native int result is returned as
		/// is.
		/// </summary>
		internal static int ReduceControl(IntPtr activeMessage, int nextReason)
		{
			return currentMessage(activeMessage, nextReason);
		}

		internal static void NavigateStore(IntPtr activeMessage, int nextReason)
		{
			activeColor(activeMessage, nextReason);
		}

		/// <summary>
		/// nextReason is handed on as the delegate's blendMode value with no range check.
		/// </summary>
		internal static void FormatWindow(IntPtr activeMessage, int nextReason)
		{
			childFont(activeMessage, nextReason);
		}

		internal static void SplitConnection(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason)
		{
			containerAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		/// <summary>
		/// Every double is passed by ref, so the native call can overwrite all six matrix entries
		/// in the caller's variables. C# requires each of them to be assigned before the call.
		/// </summary>
		internal static void ProcessMenuItem(IntPtr activeMessage, ref double nextReason, ref double activeLock, ref double caption, ref double colorAvailable, ref double @lock, ref double parentReason)
		{
			nodeDisposed(activeMessage, ref nextReason, ref activeLock, ref caption, ref colorAvailable, ref @lock, ref parentReason);
		}

		internal static void JoinPath(IntPtr activeMessage, ref double nextReason, ref double activeLock, ref double caption, ref double colorAvailable, ref double @lock, ref double parentReason)
		{
			userDataID(activeMessage, ref nextReason, ref activeLock, ref caption, ref colorAvailable, ref @lock, ref parentReason);
		}

		/// <summary>
		/// The order here is graphics, pen, path, while FreeQueue passes path before pen.
		/// </summary>
		internal static void BuildPage(IntPtr activeMessage, IntPtr nextReason, IntPtr activeLock)
		{
			lastReason(activeMessage, nextReason, activeLock);
		}

		/// <summary>
		/// caption and colorAvailable arrive as the int fillMode and fullCover parameters;
		/// FreeQueue sends its fill mode as a byte instead.
		/// </summary>
		internal static void RebuildDatabase(IntPtr activeMessage, IntPtr nextReason, IntPtr activeLock, int caption, int colorAvailable)
		{
			pathMap(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		internal static void DisposeSymbol(IntPtr activeMessage, IntPtr nextReason, double activeLock)
		{
			fontMap(activeMessage, nextReason, activeLock);
		}

		internal static void FreeQueue(IntPtr activeMessage, IntPtr nextReason, IntPtr activeLock, byte caption, byte colorAvailable)
		{
			urlHandle(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		/// <summary>
		/// The four ints map to x1, y1, x2 and y2 of the wrapperDisposed delegate.
		/// </summary>
		internal static void DeleteDialog(IntPtr activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			wrapperDisposed(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		internal static void FormatEditor(IntPtr activeMessage, IntPtr nextReason)
		{
			lockHeader(activeMessage, nextReason);
		}

		/// <summary>
		/// The four ref ints receive x1, y1, x2 and y2 from the native call, so after the call the
		/// caller's variables hold that rectangle.
		/// </summary>
		internal static void CloneBookmark(IntPtr activeMessage, ref int nextReason, ref int activeLock, ref int caption, ref int colorAvailable)
		{
			dataCount(activeMessage, ref nextReason, ref activeLock, ref caption, ref colorAvailable);
		}

		internal static void TestComponent(IntPtr activeMessage, IntPtr nextReason, int activeLock, int caption)
		{
			versionHeader(activeMessage, nextReason, activeLock, caption);
		}

		/// <summary>
		/// The byte[] and IntPtr methods here come in pairs, this one with BatchBuildEditor and
		/// each later byte[] method with the method after it. Both delegates of a pair are bound
		/// from the same HideConnection argument. The array form lets the marshaler hand managed
		/// pixels over for the call, while the pointer form needs the caller to keep its buffer
		/// valid. The remaining arguments are width, height, stride and alpha.
		/// </summary>
		internal static void ResolveCondition(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			generatorAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void BatchBuildEditor(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			propStoreInitialized(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void ToggleCondition(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			previousColor(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void SaveBookmark(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			idCache(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void ConnectNode(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			uriCount(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void ExitDatabase(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			parentUri(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void QuoteConfig(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			rootMessage(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void FormatServer(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			queryToken(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void ShowConnection(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			logMap(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void CheckNode(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			messageAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void CloseClient(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			nextUrl(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		internal static void AttachDockingPane(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, double @lock)
		{
			valuesToken(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock);
		}

		/// <summary>
		/// After the image come a byte[] palette and a uint bits value, with alpha last.
		/// ReduceFunction takes the same arguments but passes the image data as a pointer.
		/// </summary>
		internal static void BuildIcon(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, [In] byte[] @lock, uint parentReason, double currentMessage)
		{
			outputToken(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason, currentMessage);
		}

		internal static void ReduceFunction(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, [In] byte[] @lock, uint parentReason, double currentMessage)
		{
			previousFont(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason, currentMessage);
		}

		/// <summary>
		/// Like BuildIcon but without the bits argument: the palette is followed directly by alpha.
		/// </summary>
		internal static void UncheckMenuItem(IntPtr activeMessage, [In] byte[] nextReason, uint activeLock, uint caption, int colorAvailable, [In] byte[] @lock, double parentReason)
		{
			nextMessage(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		internal static void OrderOutline(IntPtr activeMessage, IntPtr nextReason, uint activeLock, uint caption, int colorAvailable, [In] byte[] @lock, double parentReason)
		{
			cancelCount(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		/// <summary>
		/// The four doubles are x1, y1, x2 and y2, followed by uint start and end colors and an int
		/// extend value.
		/// </summary>
		internal static void ResolveDeployment(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, uint @lock, uint parentReason, int currentMessage)
		{
			lastOutput(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason, currentMessage);
		}

		internal static void GenerateProcess(IntPtr activeMessage, IntPtr nextReason, double activeLock)
		{
			optionsCount(activeMessage, nextReason, activeLock);
		}

		/// <summary>
		/// The NodeDesigner value is passed straight through as the delegate's color parameter, and
		/// the returned pointer is handed back.
		/// </summary>
		internal static IntPtr ResolvePlugin(ActivatorConverter.NodeDesigner activeMessage)
		{
			return nextCategory(activeMessage);
		}

		internal static void QuoteMemory(IntPtr activeMessage)
		{
			lockToken(activeMessage);
		}

		/// <summary>
		/// Alpha comes first here: the doubles map to a, r, g and b on a brush handle.
		/// </summary>
		internal static void JoinXmlFile(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable)
		{
			versionAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		internal static void CopyDeployment(IntPtr activeMessage, IntPtr nextReason)
		{
			keywordsInstance(activeMessage, nextReason);
		}

		/// <summary>
		/// No handle goes in. The two ints are operatorCount and operandCount, and the native
		/// pointer result is returned.
		/// </summary>
		internal static IntPtr ViewPackage(int activeMessage, int nextReason)
		{
			return previousUrl(activeMessage, nextReason);
		}

		internal static void RebuildTreeNode(IntPtr activeMessage)
		{
			logCollection(activeMessage);
		}

		internal static void SelectNode(IntPtr activeMessage, double nextReason, double activeLock)
		{
			filterAvailable(activeMessage, nextReason, activeLock);
		}

		internal static void BatchBuildBuilder(IntPtr activeMessage, double nextReason, double activeLock)
		{
			containerEnabled(activeMessage, nextReason, activeLock);
		}

		/// <summary>
		/// The six doubles after the path handle form three points, x1, y1 through x3, y3.
		/// </summary>
		internal static void CloseDockingPane(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason)
		{
			sessionCount(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason);
		}

		internal static void PrintFile(IntPtr activeMessage)
		{
			currentVariable(activeMessage);
		}

		/// <summary>
		/// The operator bytes and operand doubles travel with their counts as separate ints, so
		/// nothing here checks a count against its array's length. [In][Out] asks the marshaler to
		/// bring native writes back into both arrays.
		/// </summary>
		internal static void ConnectBitmap(IntPtr activeMessage, [In][Out] byte[] nextReason, int activeLock, [In][Out] double[] caption, int colorAvailable)
		{
			lastCaption(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		/// <summary>
		/// The fourteen native arguments are: a pattern bitmap handle, the x and y steps, the
		/// bounding box as llx, lly, urx and ury, six matrix entries, and the int argbFill last.
		/// </summary>
		internal static IntPtr PublishBookmark(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason, double currentMessage, double activeColor, double childFont, double containerAvailable, double nodeDisposed, double userDataID, int lastReason)
		{
			return managerAvailable(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason, currentMessage, activeColor, childFont, containerAvailable, nodeDisposed, userDataID, lastReason);
		}

		internal static void ExtractEditor(IntPtr activeMessage)
		{
			managerLength(activeMessage);
		}

		/// <summary>
		/// Same as ResolvePlugin, with a width added after the color.
		/// </summary>
		internal static IntPtr EnableWindow(ActivatorConverter.NodeDesigner activeMessage, double nextReason)
		{
			return queryInstance(activeMessage, nextReason);
		}

		internal static void RemoveXmlFile(IntPtr activeMessage)
		{
			uri(activeMessage);
		}

		internal static void OpenTeltanex(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable)
		{
			colorInstance(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		/// <summary>
		/// The arguments map to a pen handle, then a, r, g and b, then width, dash offset, the dash
		/// array with its int count, line cap, line join and miter limit.
		/// </summary>
		internal static void EditDeployment(IntPtr activeMessage, double nextReason, double activeLock, double caption, double colorAvailable, double @lock, double parentReason, double[] currentMessage, int activeColor, int childFont, int containerAvailable, double nodeDisposed)
		{
			nextNode(activeMessage, nextReason, activeLock, caption, colorAvailable, @lock, parentReason, currentMessage, activeColor, childFont, containerAvailable, nodeDisposed);
		}

		internal static void HideXmlFile(IntPtr activeMessage, IntPtr nextReason)
		{
			activeSession(activeMessage, nextReason);
		}

		/// <summary>
		/// Takes four ints, x1 through y2, and no handle. ClearPackage has the same shape but calls
		/// a different delegate.
		/// </summary>
		internal static IntPtr ListProcess(int activeMessage, int nextReason, int activeLock, int caption)
		{
			return childPath(activeMessage, nextReason, activeLock, caption);
		}

		internal static IntPtr JoinDatabase(IntPtr activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			return parentVariable(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		internal static IntPtr ClearPackage(int activeMessage, int nextReason, int activeLock, int caption)
		{
			return idInstance(activeMessage, nextReason, activeLock, caption);
		}

		/// <summary>
		/// The first argument is a surface handle, followed by the x1 through y2 ints; the native
		/// pointer comes back unchanged.
		/// </summary>
		internal static IntPtr SortCondition(IntPtr activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			return outputPosition(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		internal static void ExtractEmulator(IntPtr activeMessage)
		{
			activeAddress(activeMessage);
		}

		internal static void BatchBuildToolbox(IntPtr activeMessage, int nextReason, int activeLock, int caption, int colorAvailable)
		{
			categoryEnabled(activeMessage, nextReason, activeLock, caption, colorAvailable);
		}

		/// <summary>
		/// [In][Out] lets writes the native side makes to dest come back into the array.
		/// </summary>
		internal static void ReplaceMemory(IntPtr activeMessage, [In][Out] byte[] nextReason)
		{
			userDataSet(activeMessage, nextReason);
		}

		/// <summary>
		/// The array is marked [In], which declares it as input only; compare ReplaceMemory.
		/// </summary>
		internal static void CleanCommand(IntPtr activeMessage, [In] byte[] nextReason)
		{
			valuesEnabled(activeMessage, nextReason);
		}
	}
}
