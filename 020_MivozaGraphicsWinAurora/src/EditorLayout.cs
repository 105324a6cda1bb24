/*
 * Defines the base set of drawing operations as virtual members that do nothing, so calling any of
 * them on a plain EditorLayout has no effect. PaneTable overrides every one of them with a call
 * into PackageStream on its own handle. Members that must return or set something give fixed
 * results: ChangeFile and AttachMemory hand back a freshly built PdfMatrix, and BatchBuildServer
 * zeroes its last two outputs. The class does not implement IDisposable itself; Dispose is virtual
 * here so that PaneTable can override it.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using MivaFen.Graphics;
	using System.Security;

	internal class EditorLayout
	{
		internal Object queryEnabled;

		internal EditorLayout()
		{}

		/// <summary>
		/// Empty here, so disposing a plain EditorLayout releases nothing; PaneTable's override
		/// frees its handle.
		/// </summary>
		public virtual void Dispose()
		{
		}
		
		internal virtual void NavigateView(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
		}

		internal virtual void JoinImage(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
		}

		internal virtual void FormatStream(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength)
		{
		}

		internal virtual void InsertStream(int queryEnabled)
		{
		}

		internal virtual void FreeTextFile(int queryEnabled)
		{
		}

		internal virtual void CheckLine(int queryEnabled)
		{
		}

		internal virtual void PublishAspect(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
		}

		/// <summary>
		/// Returns a new default PdfMatrix on each call, never a shared instance, so callers may
		/// change the result freely.
		/// </summary>
		internal virtual PdfMatrix ChangeFile()
		{
		    PdfMatrix slopeFiber = new PdfMatrix();

		    return slopeFiber;
		}

		internal virtual PdfMatrix AttachMemory()
		{
		    PdfMatrix interfaceImplementation = new PdfMatrix();

		    return interfaceImplementation;
		}

		internal virtual void DetachDockingPane(TeltanexInvoker queryEnabled, PackageTree optionsInitialized)
		{
		}

		internal virtual void SplitDockingPane(BuilderConverter queryEnabled, PackageTree optionsInitialized, int windowHandle, int lockLength)
		{
		}

		internal virtual void CloneNetwork(SelectionTable queryEnabled, double optionsInitialized)
		{
		}

		internal virtual void NavigateConfig(PackageTree queryEnabled, TeltanexInvoker optionsInitialized, byte windowHandle, byte lockLength)
		{
		}

		internal virtual void SplitDomain(int queryEnabled, int optionsInitialized, int windowHandle, int lockLength)
		{
		}

		internal virtual void DisposeDisk(File queryEnabled)
		{
		}

		/// <summary>
		/// Only the last two ref values are set to 0; the first two keep whatever the caller passed
		/// in. PaneTable's override sets all four.
		/// </summary>
		internal virtual void BatchBuildServer(ref int queryEnabled, ref int optionsInitialized, ref int windowHandle, ref int lockLength)
		{
		    windowHandle = 0;
		    lockLength = 0;
		}

		internal virtual void RebuildImage(File queryEnabled, int optionsInitialized, int windowHandle)
		{
		}

		/// <summary>
		/// Each path-style operation comes as a byte[] overload and an IntPtr overload with the
		/// same remaining parameters, and PaneTable sends the two forms to different PackageStream
		/// calls.
		/// </summary>
		internal virtual void JoinPath(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void JoinPath(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void UpdatePath(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void UpdatePath(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void CleanReference(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void SplitBookmark(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void SplitBookmark(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
		}

		internal virtual void CloseProcess(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, UInt32 generatorToken, double nodePosition)
		{
		}

		internal virtual void CloseProcess(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, UInt32 generatorToken, double nodePosition)
		{
		}

		internal virtual void ReplaceSymbol(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, double generatorToken)
		{
		}

		internal virtual void ReplaceSymbol(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, double generatorToken)
		{
		}

		/// <summary>
		/// PaneTable turns the two EmulatorAttribute arguments into packed 32-bit values and the
		/// bool into 1 or 0 before passing them on.
		/// </summary>
		internal virtual void ProcessWindow(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, EmulatorAttribute filterAvailable, EmulatorAttribute generatorToken, bool nodePosition)
		{
		}

		internal virtual void ResolveXmlFile(File queryEnabled, double optionsInitialized)
		{
		}
	}
}
