/*
 * Owns a native handle created in one of three ways: from four coordinates, where a bool chooses
 * between SelectDockingPane and DeployVector; from an IntPtr plus coordinates; or from an existing
 * File's handle through ExitDirectory. Each constructor stores windowHandle and lockLength as the
 * difference of a far coordinate and a near one, and InsertStream later reuses those two values.
 * FormatStream releases the handle through CopyComponent at most once, from Dispose or from the
 * finalizer.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Security;

	[SuppressUnmanagedCodeSecurityAttribute()]
	internal class File : IDisposable
	{
		/// <summary>
		/// Set to 4 or 1 by the branch taken at construction and copied by the File-from-File
		/// constructor; nothing else in this class reads it.
		/// </summary>
		int queryEnabled;
		internal IntPtr optionsInitialized;
		internal int windowHandle, lockLength;		
		bool filterAvailable = false;

		internal File(int queryEnabled, int optionsInitialized, int windowHandle, int lockLength) 
			: this(queryEnabled, optionsInitialized, windowHandle, lockLength, true)
		{
		}

		internal File(int queryEnabled, int optionsInitialized, int windowHandle, int lockLength, bool filterAvailable)
		{
			// Example: (10, 20, 110, 70) stores windowHandle 100 and lockLength 50, while the
			// native call still gets the four raw values.
			this.windowHandle = windowHandle - queryEnabled;
			this.lockLength = lockLength - optionsInitialized;
			if (filterAvailable)
			{
				this.queryEnabled = 4;
				this.optionsInitialized = PackageStream.SelectDockingPane(queryEnabled, optionsInitialized, windowHandle, lockLength);
			}
			else
			{
				this.queryEnabled = 1;
				this.optionsInitialized = PackageStream.DeployVector(queryEnabled, optionsInitialized, windowHandle, lockLength);
			}

			if (this.optionsInitialized == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(381));
			}
		}

		internal File(IntPtr queryEnabled, int optionsInitialized, int windowHandle, int lockLength, int filterAvailable, bool generatorToken)
		{
			// Here the second through fifth arguments are subtracted in pairs, so (p, 0, 0, 640,
			// 480) stores windowHandle 640 and lockLength 480.
			this.windowHandle = lockLength - optionsInitialized;
			this.lockLength = filterAvailable - windowHandle;
			if (generatorToken)
			{
				this.queryEnabled = 4;
				this.optionsInitialized = PackageStream.DetachEmulator(queryEnabled, optionsInitialized, windowHandle, lockLength, filterAvailable);
			}
			else
			{
				this.queryEnabled = 1;
				this.optionsInitialized = PackageStream.DeployVector(optionsInitialized, windowHandle, lockLength, filterAvailable);
			}

			if (this.optionsInitialized == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(381));
			}
		}

		internal File(File queryEnabled, int optionsInitialized, int windowHandle, int lockLength, int filterAvailable)
		{
			this.queryEnabled = queryEnabled.queryEnabled;
			this.windowHandle = lockLength - optionsInitialized;
			this.lockLength = filterAvailable - windowHandle;

			this.optionsInitialized = PackageStream.ExitDirectory(queryEnabled.optionsInitialized, optionsInitialized, windowHandle, lockLength, filterAvailable);

			if (this.optionsInitialized == IntPtr.Zero)
			{
				throw new OutOfMemoryException(TreeNodeTable.CloseCondition(381));
			}
		}

		protected virtual void FormatStream(bool queryEnabled)
		{
			if (!this.filterAvailable)
			{
				if (this.optionsInitialized != IntPtr.Zero)
				{
					PackageStream.CopyComponent(this.optionsInitialized);
				}

				this.filterAvailable = true;
			}
		}
			
		~File()
		{
			FormatStream(false);
		}		

		public void Dispose()
		{
			FormatStream(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Passes a new origin together with the stored differences, so the region keeps the size
		/// fixed at construction. FreeTextFile takes all four values from the caller instead.
		/// </summary>
		internal void InsertStream(int queryEnabled, int optionsInitialized)
		{
			PackageStream.UncheckTextFile(this.optionsInitialized, queryEnabled, optionsInitialized, this.windowHandle, this.lockLength);
		}

		internal void FreeTextFile(int queryEnabled, int optionsInitialized, int windowHandle, int lockLength)
		{
			PackageStream.UncheckTextFile(this.optionsInitialized, queryEnabled, optionsInitialized, windowHandle, lockLength);
		}

		internal void CheckLine(byte[] queryEnabled)
		{
			PackageStream.SplitAddin(this.optionsInitialized, queryEnabled);
		}

		internal void PublishAspect(byte[] queryEnabled)
		{
			PackageStream.JoinConnection(this.optionsInitialized, queryEnabled);
		}
	}
}
