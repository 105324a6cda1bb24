/*
 * Wraps native objects reached through SymbolQueue in managed classes, each holding one IntPtr
 * handle that its constructor gets from a SymbolQueue create call and that is released at most
 * once by Dispose or the finalizer. A zero handle from creation becomes an OutOfMemoryException
 * with a message from CommanselneNoer.OpenBookmark. ResourceStream does most of the work: its
 * overrides forward to SymbolQueue with its own handle first, plus the handles of any
 * TemplateList, DatabaseSet, StoreConverter, MemoryLayout or OutlineDictionary passed in.
 * ImageFactory carries four doubles, either marshalled as a packed struct or folded into one
 * UInt32. Handles of other wrappers are passed on without checking whether those wrappers were
 * disposed.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Owns one native handle created from an ImageFactory's four values.
	/// SuppressUnmanagedCodeSecurity lets its native calls skip the runtime's unmanaged-code
	/// permission stack walk.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class MemoryLayout : IDisposable
{
		/// <summary>
		/// Never zero once construction succeeds, since the constructor throws otherwise;
		/// ResourceStream.ConnectResource passes it on to SymbolQueue.
		/// </summary>
		internal IntPtr filterHandle;
		/// <summary>
		/// Set once the handle has been released, so later Dispose or finalizer calls do nothing.
		/// </summary>
		private bool dataInstance;
		
		internal MemoryLayout(ImageFactory filterHandle)
		{
			// Hands over the RegistrySettings struct, whose sequential Pack = 1 layout gives the
			// native side the four doubles in declaration order.
			this.filterHandle = SymbolQueue.ShowDevice(filterHandle.filterHandle);
			if (this.filterHandle == IntPtr.Zero)
			{
				// A zero handle means the native create failed, and it is reported as out of
				// memory with a message looked up by number.
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(1));
			}
		}
		
		/// <summary>
		/// Releases the handle through SymbolQueue.CloneTreeNode the first time it runs; the flag
		/// makes repeated calls from Dispose and the finalizer do nothing.
		/// </summary>
		protected virtual void OpenBookmark(bool filterHandle)
		{
			if (!dataInstance)
			{
				if (this.filterHandle != IntPtr.Zero)
				{
					SymbolQueue.CloneTreeNode(this.filterHandle);
				}
				dataInstance = true;
			}
		}

		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization.
		/// </summary>
		~MemoryLayout()
		{
			OpenBookmark(false);
		}

		#region IDisposable
		public void Dispose()
		{
			OpenBookmark(true);
			// Suppressing finalization after the release keeps the object off the finalizer queue,
			// so the release is not attempted a second time.
			GC.SuppressFinalize(this);
		}
		#endregion
        
        internal void EditForm(double filterHandle, double dataInstance, double rootSession, double childUrl)
        {
            SymbolQueue.DeleteGroup(this.filterHandle, filterHandle, dataInstance, rootSession, childUrl);
        }
        
        /// <summary>
        /// The StoreConverter must be non-null; its handle goes to SymbolQueue.CopyStore together
        /// with this one.
        /// </summary>
        internal void OrderOptions(StoreConverter filterHandle)
        {
            SymbolQueue.CopyStore(this.filterHandle, filterHandle.filterHandle);
        }
	}

	/// <summary>
	/// Holds four doubles and exposes them both as a marshallable struct and as one packed 32-bit
	/// value; OpenBookmark scales each by 255, so values from 0 to 1 map to one byte each.
	/// </summary>
	internal class ImageFactory
    {
		internal ImageFactory.RegistrySettings filterHandle;
        
        internal ImageFactory(double filterHandle, double dataInstance, double rootSession, double childUrl)
        {
            // The struct is created before its fields are filled, and the constructor arguments go
            // into it in the same order.
            this.filterHandle = new RegistrySettings();

            this.filterHandle.filterHandle = filterHandle;
            this.filterHandle.dataInstance = dataInstance;
            this.filterHandle.rootSession = rootSession;
            this.filterHandle.childUrl = childUrl;
        }

		/// <summary>
		/// Packs the four values into one UInt32, first field in the top byte and last in the
		/// lowest, each scaled by 255 with 0.5 added so the truncating cast rounds. Example: 1.0,
		/// 0.5, 0.0, 1.0 gives 255, 128, 0, 255, that is 0xFF8000FF. Inputs are not clamped: 2.0
		/// becomes 510, whose ninth bit lands in the byte above.
		/// </summary>
		internal UInt32 OpenBookmark()
        {
			return (((UInt32)(filterHandle.filterHandle * 255d + 0.5)) << 24) + (((UInt32)(filterHandle.dataInstance * 255d + 0.5)) << 16) + (((UInt32)(filterHandle.rootSession * 255d + 0.5)) << 8) + (UInt32)(filterHandle.childUrl * 255d + 0.5);
        }

		/// <summary>
		/// Sequential layout with Pack = 1 keeps the four doubles contiguous, 32 bytes in
		/// declaration order, for marshalling to SymbolQueue.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct RegistrySettings
        {
            internal double filterHandle;
            internal double dataInstance;
            internal double rootSession;
            internal double childUrl;
        }
	}

	/// <summary>
	/// Owns one native handle created from an OutlineDictionary's handle and implements EditorSet
	/// by forwarding each call to SymbolQueue with that handle first.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ResourceStream : EditorSet, IDisposable
{
		/// <summary>
		/// Created by SymbolQueue.ViewBitmap and released once through SymbolQueue.SearchToolbar.
		/// </summary>
		internal IntPtr dataInstance;
		private bool rootSession;
		
		/// <summary>
		/// The OutlineDictionary must be non-null; only its handle is used, and the object itself
		/// is not kept here.
		/// </summary>
		internal ResourceStream(OutlineDictionary filterHandle)
		{
			dataInstance = SymbolQueue.ViewBitmap(filterHandle.dataInstance);
			if (dataInstance == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(125));
			}
		}
		
		/// <summary>
		/// Same release-once pattern as MemoryLayout, here through SearchToolbar.
		/// </summary>
		protected virtual void AllocateConfig(bool filterHandle)
		{
			if (!rootSession)
			{
				if (dataInstance != IntPtr.Zero)
				{
					SymbolQueue.SearchToolbar(dataInstance);
				}
				rootSession = true;
			}
		}

		~ResourceStream()
		{
			AllocateConfig(false);
		}

		#region IDisposable
		/// <summary>
		/// Overrides the EditorSet Dispose, so disposing through the base type also releases this
		/// handle.
		/// </summary>
		public override void Dispose()
		{
			AllocateConfig(true);
			GC.SuppressFinalize(this);
		}
		#endregion

        internal override void EditForm(double filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList)
        {
            SymbolQueue.SortMenuItem(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        internal override void OrderOptions(double filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList)
        {
            SymbolQueue.GenerateDatabase(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        internal override void ViewMethod(double filterHandle, double dataInstance, double rootSession, double childUrl)
        {
            SymbolQueue.SplitTextFile(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl);
        }

        /// <summary>
        /// Unlike the other forwards in this class, this one checks the native result: any nonzero
        /// return from ChangeReference raises InvalidOperationException.
        /// </summary>
        internal override void JoinTemplate(int filterHandle)
        {
            if (0 != SymbolQueue.ChangeReference(this.dataInstance, filterHandle))
            {
				throw new InvalidOperationException(CommanselneNoer.OpenBookmark(64));
            }
        }

        internal override void RegisterImage(int filterHandle)
        {
            SymbolQueue.CleanForm(this.dataInstance, filterHandle);
        }

        internal override void UncheckConnection(int filterHandle)
        {
            SymbolQueue.BuildQueue(this.dataInstance, filterHandle);
        }

        internal override void ExtractDomain(double filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList)
        {
            SymbolQueue.OrderTreeNode(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// Starts from the identity values 1, 0, 0, 1, 0, 0 and lets NavigateStream overwrite them
        /// by reference; anything the call leaves untouched stays identity in the returned
        /// PdfMatrix.
        /// </summary>
        internal override Pdf.Graphics.PdfMatrix FreeForm()
        {
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;

            SymbolQueue.NavigateStream(this.dataInstance, ref a, ref b, ref c, ref d, ref e, ref f);

            return new Pdf.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Same as FreeForm, but the six values are filled by UpdateAssistant.
        /// </summary>
        internal override Pdf.Graphics.PdfMatrix DeleteStream()
        {
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;

            SymbolQueue.UpdateAssistant(this.dataInstance, ref a, ref b, ref c, ref d, ref e, ref f);

            return new Pdf.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Both arguments must be non-null; only their handles are passed.
        /// </summary>
        internal override void LoadAction(DatabaseSet filterHandle, TemplateList dataInstance)
        {
            SymbolQueue.SearchWindow(this.dataInstance, filterHandle.filterHandle, dataInstance.filterHandle);
        }

        /// <summary>
        /// Both wrapper arguments must be non-null; their handles go first, then the two ints
        /// unchanged.
        /// </summary>
        internal override void ConnectResource(MemoryLayout filterHandle, TemplateList dataInstance, int rootSession, int childUrl)
        {
            SymbolQueue.DeleteBookmark(this.dataInstance, filterHandle.filterHandle, dataInstance.filterHandle, rootSession, childUrl);
        }

        internal override void DisconnectAssistant(StoreConverter filterHandle, double dataInstance)
        {
            SymbolQueue.HidePartition(this.dataInstance, filterHandle.filterHandle, dataInstance);
        }

        /// <summary>
        /// A null DatabaseSet is sent as a zero handle, while the TemplateList must be non-null.
        /// </summary>
        internal override void DeployView(TemplateList filterHandle, DatabaseSet dataInstance, byte rootSession, byte childUrl)
        {
            IntPtr d = (dataInstance != null) ? dataInstance.filterHandle : IntPtr.Zero;
            SymbolQueue.ConnectTreeNode(this.dataInstance, filterHandle.filterHandle, d, rootSession, childUrl);
        }

        /// <summary>
        /// Passes the first two values unchanged and the last two as sums with them, so 10, 20, 30,
        /// 40 reaches SaveDirectory as 10, 20, 40, 60; OpenServer performs the reverse conversion.
        /// </summary>
        internal override void ReplaceMemory(int filterHandle, int dataInstance, int rootSession, int childUrl)
        {
            SymbolQueue.SaveDirectory(this.dataInstance, filterHandle, dataInstance, filterHandle + rootSession, dataInstance + childUrl);
        }

        /// <summary>
        /// A null argument is passed on as a zero handle rather than rejected.
        /// </summary>
        internal override void ProcessServer(OutlineDictionary filterHandle)
        {
            if (filterHandle != null)
            {
                SymbolQueue.AttachCondition(this.dataInstance, filterHandle.dataInstance);
            }
            else
            {
                SymbolQueue.AttachCondition(this.dataInstance, IntPtr.Zero);
            }
        }

        /// <summary>
        /// SplitWindow writes the first two values straight into the ref parameters and two end
        /// values into locals, and the last two outputs become their differences. Example: 10, 20,
        /// 40, 60 from native gives 10, 20, 30, 40.
        /// </summary>
        internal override void OpenServer(ref int filterHandle, ref int dataInstance, ref int rootSession, ref int childUrl)
        {
            int x = 0, y = 0;

            SymbolQueue.SplitWindow(this.dataInstance, ref filterHandle, ref dataInstance, ref x, ref y);

            rootSession = x - filterHandle;
            childUrl = y - dataInstance;
        }

        /// <summary>
        /// The OutlineDictionary must be non-null; its handle and the two ints go to
        /// IncreaseConfig.
        /// </summary>
        internal override void ProcessStub(OutlineDictionary filterHandle, int dataInstance, int rootSession)
        {
            SymbolQueue.IncreaseConfig(this.dataInstance, filterHandle.dataInstance, dataInstance, rootSession);
        }

        /// <summary>
        /// Each byte-array overload below has an IntPtr twin mapped to a different SymbolQueue
        /// entry, so callers can pass a managed array or an unmanaged pointer with the same
        /// remaining arguments.
        /// </summary>
        internal override void CloseDevice(byte[] filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.RegisterVector(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void CloseDevice(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.SelectDevice(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void ExtractOutline(byte[] filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.CopyProject(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void ExtractOutline(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.TestActivator(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void IncreaseFunction(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.OpenDatabase(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void UnregisterFile(byte[] filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.ClearQueue(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        internal override void UnregisterFile(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, double optionsInitialized)
        {
            SymbolQueue.ViewSelection(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
        }

        /// <summary>
        /// Follows the same pairing as above, with a second byte array and an extra UInt32 before
        /// the final double.
        /// </summary>
        internal override void FormatToolbar(byte[] filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, byte[] optionsInitialized, UInt32 filterList, double nodeDisposed)
        {
            SymbolQueue.FormatToolbox(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        internal override void FormatToolbar(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, byte[] optionsInitialized, UInt32 filterList, double nodeDisposed)
        {
            SymbolQueue.DetachClient(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed);
        }

        internal override void FreeLine(byte[] filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, byte[] optionsInitialized, double filterList)
        {
            SymbolQueue.AllocateToolbar(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        internal override void FreeLine(IntPtr filterHandle, UInt32 dataInstance, UInt32 rootSession, int childUrl, byte[] optionsInitialized, double filterList)
        {
            SymbolQueue.EditAssembly(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

        /// <summary>
        /// Converts both ImageFactory arguments to packed UInt32 values through OpenBookmark and
        /// the flag to 1 or 0 before calling ResolveDatabase; both ImageFactory arguments must be
        /// non-null.
        /// </summary>
        internal override void CleanIcon(double filterHandle, double dataInstance, double rootSession, double childUrl, ImageFactory optionsInitialized, ImageFactory filterList, bool nodeDisposed)
        {
            SymbolQueue.ResolveDatabase(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized.OpenBookmark(), filterList.OpenBookmark(), nodeDisposed ? 1 : 0);
        }

        /// <summary>
        /// The OutlineDictionary must be non-null; its handle and the double go to LoadConfig.
        /// </summary>
        internal override void TestStub(OutlineDictionary filterHandle, double dataInstance)
        {
            SymbolQueue.LoadConfig(this.dataInstance, filterHandle.dataInstance, dataInstance);
        }
	}

	/// <summary>
	/// Owns a native handle created from two ints by LoadMenuItem and released once through
	/// DetachToolbox, following the same dispose pattern as MemoryLayout.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class TemplateList : IDisposable
{
		internal IntPtr filterHandle;
		private bool dataInstance;
		
		internal TemplateList(int filterHandle, int dataInstance)
		{
			this.filterHandle = SymbolQueue.LoadMenuItem(filterHandle, dataInstance);
			if (this.filterHandle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(194));
			}
		}

		protected virtual void OpenBookmark(bool filterHandle)
		{
			if (!dataInstance)
			{
				if (this.filterHandle != IntPtr.Zero)
				{
					SymbolQueue.DetachToolbox(this.filterHandle);
				}
				dataInstance = true;
			}
		}

		~TemplateList()
		{
			OpenBookmark(false);
		}

		#region IDisposable
		public void Dispose()
		{
			OpenBookmark(true);
			GC.SuppressFinalize(this);
		}
		#endregion
        
        internal void EditForm(double filterHandle, double dataInstance)
        {
            SymbolQueue.InsertIcon(this.filterHandle, filterHandle, dataInstance);
        }
        
        internal void OrderOptions(double filterHandle, double dataInstance)
        {
            SymbolQueue.CloseToolbox(this.filterHandle, filterHandle, dataInstance);
        }

        internal void ViewMethod(double filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList)
        {
            SymbolQueue.AttachOptions(this.filterHandle, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList);
        }

		internal void JoinTemplate()
		{
			SymbolQueue.ProcessGroup(filterHandle);
		}

        /// <summary>
        /// Passes each array followed by its length; both arrays must be non-null, since Length is
        /// read before the call.
        /// </summary>
        internal void RegisterImage(byte[] filterHandle, double[] dataInstance)
        {
            SymbolQueue.RemoveDevice(this.filterHandle, filterHandle, filterHandle.Length, dataInstance, dataInstance.Length);
        }
	}

	/// <summary>
	/// Owns a native handle created by ResolveAspect from an OutlineDictionary handle, twelve
	/// doubles and an Int32, and released once through SearchIcon.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class StoreConverter : IDisposable
{
		internal IntPtr filterHandle;
		private bool dataInstance;
		
		/// <summary>
		/// The OutlineDictionary must be non-null; the numeric arguments pass through unchanged and
		/// in order.
		/// </summary>
		internal StoreConverter(OutlineDictionary filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double nodeDisposed, double reasonCache, double reasonDisposed, double previousVariable, double activeWrapper, double nextLock, double currentColor, Int32 generatorInstance)
		{
			this.filterHandle = SymbolQueue.ResolveAspect(filterHandle.dataInstance, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, reasonCache, reasonDisposed, previousVariable, activeWrapper, nextLock, currentColor, generatorInstance);
			if (this.filterHandle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(255));
			}
		}
		
		protected virtual void OpenBookmark(bool filterHandle)
		{
			if (!dataInstance)
			{
				if (this.filterHandle != IntPtr.Zero)
				{
					SymbolQueue.SearchIcon(this.filterHandle);
				}
				dataInstance = true;
			}
		}

		~StoreConverter()
		{
			OpenBookmark(false);
		}

		#region IDisposable
		public void Dispose()
		{
			OpenBookmark(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}

	/// <summary>
	/// Owns a native handle built by OrderClient from an ImageFactory's struct and one double, and
	/// released once through ShowStream.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class DatabaseSet : IDisposable
{
		internal IntPtr filterHandle;
		private bool dataInstance;
		
		internal DatabaseSet(ImageFactory filterHandle, double dataInstance)
		{
			this.filterHandle = SymbolQueue.OrderClient(filterHandle.filterHandle, dataInstance);
			if (this.filterHandle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(322));
			}
		}
		
		protected virtual void OpenBookmark(bool filterHandle)
		{
			if (!dataInstance)
			{
				if (this.filterHandle != IntPtr.Zero)
				{
					SymbolQueue.ShowStream(this.filterHandle);
				}
				dataInstance = true;
			}
		}

		~DatabaseSet()
		{
			OpenBookmark(false);
		}

		#region IDisposable
		public void Dispose()
		{
			OpenBookmark(true);
			GC.SuppressFinalize(this);
		}
		#endregion
        
        internal void EditForm(double filterHandle, double dataInstance, double rootSession, double childUrl)
        {
            SymbolQueue.SaveTreeNode(this.filterHandle, filterHandle, dataInstance, rootSession, childUrl);
        }
        
        /// <summary>
        /// A null array is allowed and is sent with a count of zero; otherwise its Length is passed
        /// as the count right after it.
        /// </summary>
        internal void OrderOptions(double filterHandle, double dataInstance, double rootSession, double childUrl, double optionsInitialized, double filterList, double[] nodeDisposed, int reasonCache, int reasonDisposed, double previousVariable)
        {
            int x = (nodeDisposed != null) ? (int)nodeDisposed.Length : 0;
            SymbolQueue.HidePage(this.filterHandle, filterHandle, dataInstance, rootSession, childUrl, optionsInitialized, filterList, nodeDisposed, x, reasonCache, reasonDisposed, previousVariable);
        }

		/// <summary>
		/// The StoreConverter must be non-null; only its handle is passed.
		/// </summary>
		internal void ViewMethod(StoreConverter filterHandle)
		{
			SymbolQueue.LoadDatabase(this.filterHandle, filterHandle.filterHandle );
		}
	}

	/// <summary>
	/// Owns a native handle created in one of three ways and keeps two differences of its
	/// construction arguments, which JoinTemplate passes back to native code.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class OutlineDictionary : IDisposable
	{
        /// <summary>
        /// Set to 4 or 1 depending on which native create call made the handle, and copied from the
        /// source object in the third constructor.
        /// </summary>
        private int filterHandle;
		internal IntPtr dataInstance;
		/// <summary>
		/// Difference of two construction arguments, kept for JoinTemplate together with childUrl.
		/// </summary>
		internal int rootSession;
		internal int childUrl;
		private bool optionsInitialized;
		
		/// <summary>
		/// Defaults the flag to true, so the ExtractDatabase path is taken.
		/// </summary>
		internal OutlineDictionary(int filterHandle, int dataInstance, int rootSession, int childUrl)
            : this(filterHandle, dataInstance, rootSession, childUrl, true)
		{
		}

		internal OutlineDictionary(int filterHandle, int dataInstance, int rootSession, int childUrl, bool optionsInitialized)
		{
			// Stores differences rather than raw values: 5, 10, 105, 60 gives rootSession 100 and
			// childUrl 50.
			this.rootSession = rootSession - filterHandle;
			this.childUrl = childUrl - dataInstance;
            
            // The flag picks the native create call, and the raw four ints are passed to it, not
            // the differences.
            if (optionsInitialized)
            {
                this.filterHandle = 4;
                this.dataInstance = SymbolQueue.ExtractDatabase(filterHandle, dataInstance, rootSession, childUrl);
            }
            else
            {
                this.filterHandle = 1;
                this.dataInstance = SymbolQueue.ChangeCommand(filterHandle, dataInstance, rootSession, childUrl);
            }

			if (this.dataInstance == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(381));
			}
		}

        /// <summary>
        /// Here the four ints follow an IntPtr, and the differences are the third int minus the
        /// first and the fourth minus the second: 5, 10, 105, 60 again gives rootSession 100 and
        /// childUrl 50.
        /// </summary>
        internal OutlineDictionary(IntPtr filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized, bool filterList)
		{
			this.rootSession = childUrl - dataInstance;
			this.childUrl = optionsInitialized - rootSession;
            
            if (filterList)
            {
                this.filterHandle = 4;
                this.dataInstance = SymbolQueue.ListControl(filterHandle, dataInstance, rootSession, childUrl, optionsInitialized);
            }
            else
            {
                this.filterHandle = 1;
                // This branch passes only the four ints, reaching the same ChangeCommand form that
                // the second constructor uses.
                this.dataInstance = SymbolQueue.ChangeCommand(dataInstance, rootSession, childUrl, optionsInitialized);
            }

			if (this.dataInstance == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(381));
			}
		}

		/// <summary>
		/// Derives a new handle from an existing, non-null OutlineDictionary through BuildAddin and
		/// takes over its private 4-or-1 value; the differences are computed as in the IntPtr
		/// constructor.
		/// </summary>
		internal OutlineDictionary(OutlineDictionary filterHandle, int dataInstance, int rootSession, int childUrl, int optionsInitialized)
		{
            this.filterHandle = filterHandle.filterHandle;
			this.rootSession = childUrl - dataInstance;
			this.childUrl = optionsInitialized - rootSession;
			this.dataInstance = SymbolQueue.BuildAddin(filterHandle.dataInstance, dataInstance, rootSession, childUrl, optionsInitialized);
			if (this.dataInstance == IntPtr.Zero)
			{
				throw new OutOfMemoryException(CommanselneNoer.OpenBookmark(381));
			}
		}
		
		/// <summary>
		/// Releases through InsertDockingPane only once; the flag guards against repeated Dispose
		/// and finalizer runs.
		/// </summary>
		protected virtual void ViewMethod(bool filterHandle)
		{
			if (!optionsInitialized)
			{
				if (dataInstance != IntPtr.Zero)
				{
					SymbolQueue.InsertDockingPane(dataInstance);
				}
				optionsInitialized = true;
			}
		}

		~OutlineDictionary()
		{
			ViewMethod(false);
		}

		#region IDisposable
		public void Dispose()
		{
			ViewMethod(true);
			GC.SuppressFinalize(this);
		}
		#endregion
		/// <summary>
		/// Combines the two arguments with the differences stored at construction, while
		/// RegisterImage reaches the same EditFunction call with all four values supplied by the
		/// caller.
		/// </summary>
		internal void JoinTemplate(int filterHandle, int dataInstance)
		{
			SymbolQueue.EditFunction(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl);
		}
        internal void RegisterImage(int filterHandle, int dataInstance, int rootSession, int childUrl)
        {
            SymbolQueue.EditFunction(this.dataInstance, filterHandle, dataInstance, rootSession, childUrl);
        }
        /// <summary>
        /// Only the handle and the array are passed, with no separate length.
        /// </summary>
        internal void UncheckConnection(byte[] filterHandle)
        {
            SymbolQueue.SearchToolbox(this.dataInstance, filterHandle);
        }
        internal void ExtractDomain(byte[] filterHandle)
        {
            SymbolQueue.DisposePlugin(this.dataInstance, filterHandle);
        }
	}
}
