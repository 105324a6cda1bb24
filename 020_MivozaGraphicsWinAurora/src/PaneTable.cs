/*
 * Implements every EditorLayout operation by forwarding to PackageStream with a native handle that
 * ListVector creates from a File's handle. Most overrides pass their arguments through unchanged.
 * The others convert values first: wrapper objects become their IntPtr fields, nulls become
 * IntPtr.Zero where allowed, colors are packed to 32 bits, and rectangles move between extent form
 * and far-corner form. FindOutline releases the handle through RemoveStream at most once, from
 * Dispose or from the finalizer.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using MivaFen.Graphics;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class PaneTable : EditorLayout, IDisposable
	{
		/// <summary>
		/// The native handle lives here, apart from the inherited Object field queryEnabled, which
		/// this class never touches.
		/// </summary>
		internal IntPtr optionsInitialized;
		bool windowHandle = false;

		/// <summary>
		/// The File must be non-null, since its optionsInitialized handle is read before the native
		/// call.
		/// </summary>
		internal PaneTable(File queryEnabled)
		{
			this.optionsInitialized = PackageStream.ListVector(queryEnabled.optionsInitialized);

			if(this.optionsInitialized == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(125));
			}
		}

		protected virtual void FindOutline(bool queryEnabled)
		{
			if(!this.windowHandle)
			{
				if (this.optionsInitialized != IntPtr.Zero)
				{
					PackageStream.RemoveStream(this.optionsInitialized);
				}

				this.windowHandle = true;
			}
		}
			
		~PaneTable()
		{
			FindOutline(false);
		}

		/// <summary>
		/// Overrides the empty base Dispose, so a PaneTable held as an EditorLayout still frees its
		/// handle when Dispose is called through the base type.
		/// </summary>
		public override void Dispose()
		{
			FindOutline(true);
			GC.SuppressFinalize(this);
		}

		internal override void NavigateView(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
			PackageStream.SplitProject(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override void JoinImage(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
			PackageStream.UncheckDatabase(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override void FormatStream(double queryEnabled, double optionsInitialized,double windowHandle,double lockLength)
		{
			PackageStream.GenerateGroup(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength);
		}
		
		internal override void InsertStream(int queryEnabled)
		{
			// A nonzero return is treated as failure and turned into InvalidOperationException; a
			// return of zero lets the method finish normally.
			var errorManager = PackageStream.SearchResource(this.optionsInitialized, queryEnabled);

			if (errorManager != 0)
			{
				throw new InvalidOperationException(TreeNodeTable.CloseCondition(64));
			}
		}

		internal override void FreeTextFile(int queryEnabled)
		{
			PackageStream.RebuildControl(this.optionsInitialized, queryEnabled);
		}

		internal override void CheckLine(int queryEnabled)
		{
			PackageStream.ReplaceActivator(this.optionsInitialized, queryEnabled);
		}

		internal override void PublishAspect(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, double filterAvailable, double generatorToken)
		{
			PackageStream.IncreaseMenuItem(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override PdfMatrix ChangeFile()
		{
			// The six values start as 1, 0, 0, 1, 0, 0 and go by ref, so ConnectReference can
			// overwrite them. Any value it leaves alone reaches the PdfMatrix with its starting
			// value.
			double queryEnabled = 1;
			double optionsInitialized = 0;
			double windowHandle = 0;
			double lockLength = 1;
			double filterAvailable = 0;
			double generatorToken = 0;
	
			PackageStream.ConnectReference(this.optionsInitialized, ref queryEnabled, ref optionsInitialized, ref windowHandle, ref lockLength, ref filterAvailable, ref generatorToken);

			return new PdfMatrix(queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override PdfMatrix AttachMemory()
		{
			double queryEnabled = 1;
			double optionsInitialized = 0;
			double windowHandle = 0;
			double lockLength = 1;
			double filterAvailable = 0;
			double generatorToken = 0;
	
			// Uses the same seeding and ref pattern as ChangeFile, but IncreaseDrive fills the
			// values.
			PackageStream.IncreaseDrive(this.optionsInitialized, ref queryEnabled, ref optionsInitialized, ref windowHandle, ref lockLength, ref filterAvailable, ref generatorToken);

			return new PdfMatrix(queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override void DetachDockingPane(TeltanexInvoker queryEnabled, PackageTree optionsInitialized)
		{
			// Neither wrapper may be null here, because their handles are read directly.
			PackageStream.DetachDisk(this.optionsInitialized, queryEnabled.queryEnabled, optionsInitialized.queryEnabled);
		}

		internal override void SplitDockingPane(BuilderConverter queryEnabled, PackageTree optionsInitialized, int windowHandle, int lockLength)
		{
			// Sends the BuilderConverter and PackageTree handles, with the two integers unchanged.
			PackageStream.RebuildFile(this.optionsInitialized, queryEnabled.queryEnabled, optionsInitialized.queryEnabled, windowHandle, lockLength);
		}

		internal override void CloneNetwork(SelectionTable queryEnabled, double optionsInitialized)
		{
			// The SelectionTable's handle is passed along with the double, so a null table throws
			// before the call.
			PackageStream.EnablePath(this.optionsInitialized, queryEnabled.queryEnabled, optionsInitialized);
		}

		internal override void NavigateConfig(PackageTree queryEnabled, TeltanexInvoker optionsInitialized, byte windowHandle, byte lockLength)
		{
		    // Unlike the PackageTree argument, the TeltanexInvoker may be null, and then
		    // IntPtr.Zero is passed in its place.
		    var slopeProcess = optionsInitialized != null ? optionsInitialized.queryEnabled : IntPtr.Zero;

			PackageStream.DisconnectPackage(this.optionsInitialized, queryEnabled.queryEnabled, slopeProcess, windowHandle, lockLength);
		}

		internal override void SplitDomain(int queryEnabled, int optionsInitialized,int windowHandle, int lockLength)
		{
			// The last two arguments arrive as extents and are sent as far corners: (10, 20, 100,
			// 50) goes out as 10, 20, 110, 70, the reverse of what File's constructor stores.
			PackageStream.DetachConfig(this.optionsInitialized, queryEnabled, optionsInitialized, queryEnabled + windowHandle, optionsInitialized + lockLength);
		}

		internal override void DisposeDisk(File queryEnabled)
		{
		    // A null File is allowed and is sent as IntPtr.Zero.
		    if(queryEnabled != null)
		    {
		        PackageStream.RegisterIcon(this.optionsInitialized, queryEnabled.optionsInitialized);
		    }
		    else
		    {
		        PackageStream.RegisterIcon(this.optionsInitialized, IntPtr.Zero);
		    }
		}

		internal override void BatchBuildServer(ref int queryEnabled, ref int optionsInitialized, ref int windowHandle, ref int lockLength)
		{
			int width = 0, height = 0;

			// The first two refs go to ReplaceContext and may change there. The third and fourth
			// refs are not sent; they are rebuilt afterwards as width and height minus the first
			// two values, so a return of 10, 20 with width 110 and height 70 gives 100 and 50.
			PackageStream.ReplaceContext(this.optionsInitialized, ref queryEnabled, ref optionsInitialized, ref width, ref height);

			windowHandle = width - queryEnabled;
			lockLength = height - optionsInitialized;
		}

		internal override void RebuildImage(File queryEnabled, int optionsInitialized, int windowHandle)
		{
			// The File's handle is passed, so the argument must be non-null.
			PackageStream.FindServer(this.optionsInitialized, queryEnabled.optionsInitialized, optionsInitialized, windowHandle);
		}

		internal override void JoinPath(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			// The byte[] and IntPtr overloads of JoinPath, UpdatePath, SplitBookmark, CloseProcess
			// and ReplaceSymbol each go to a different PackageStream call, and the data is passed
			// as given without conversion between the two forms.
			PackageStream.ProcessImage(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void JoinPath(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			PackageStream.HidePackage(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void UpdatePath(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			PackageStream.ExitAction(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void UpdatePath(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			PackageStream.IncreaseIcon(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void CleanReference(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			// CleanReference has only an IntPtr form, both in this class and in the base.
			PackageStream.UnregisterDockingPane(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void SplitBookmark(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			PackageStream.AddStream(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void SplitBookmark(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, double filterAvailable)
		{
			PackageStream.DetachContext(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
		}

		internal override void CloseProcess(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, UInt32 generatorToken, double nodePosition)
		{
			PackageStream.UncheckTeltanex(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken, nodePosition);
		}

		internal override void CloseProcess(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, UInt32 generatorToken, double nodePosition)
		{
			PackageStream.ReduceOptions(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken, nodePosition);
		}

		internal override void ReplaceSymbol(byte[] queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, double generatorToken)
		{
			PackageStream.EnableAddin(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override void ReplaceSymbol(IntPtr queryEnabled, UInt32 optionsInitialized, UInt32 windowHandle, int lockLength, byte[] filterAvailable, double generatorToken)
		{
			PackageStream.QuoteWindow(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable, generatorToken);
		}

		internal override void ProcessWindow(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength, EmulatorAttribute filterAvailable, EmulatorAttribute generatorToken, bool nodePosition)
		{
			// Both EmulatorAttribute arguments must be non-null. Each is packed by CloseCondition,
			// so (1, 0.5, 0, 1) reaches RebuildVector as 0xFF8000FF, and the bool is sent as 1 or
			// 0.
			PackageStream.RebuildVector(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable.CloseCondition(), generatorToken.CloseCondition(), nodePosition ? 1 : 0);
		}

		internal override void ResolveXmlFile(File queryEnabled, double optionsInitialized)
		{
			// As in RebuildImage, the File's handle is read directly.
			PackageStream.ShowMethod(this.optionsInitialized, queryEnabled.optionsInitialized, optionsInitialized);
		}

	}
}
