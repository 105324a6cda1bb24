/*
 * Exposes fixed platform flags computed once in the static constructor: only IsWindows is set
 * true, and Is64Bit reflects pointer size.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal static class OptionsTree
	{
		private static readonly bool messageInitialized;
		private static readonly bool userDataCache;
		private static readonly bool currentData;
		private static readonly bool timerEnabled;
		private static readonly bool captionDisposed;
		private static readonly bool outputToken;

		internal static bool IsUnix
		{
			get { return messageInitialized; }
		}

		internal static bool IsWindows
		{
			get { return userDataCache; }
		}

		internal static bool IsMac
		{
			get { return currentData; }
		}

		internal static bool IsLinux
		{
			get { return timerEnabled; }
		}

		internal static bool IsArm
		{
			get { return captionDisposed; }
		}

		internal static bool Is64Bit
		{
			get { return outputToken; }
		}

		/// <summary>
		/// Runs once before any property is first read, and the readonly flags cannot change
		/// afterwards. IntPtr.Size is 8 in a 64-bit process, so Is64Bit tracks the running process
		/// rather than the machine.
		/// </summary>
		static OptionsTree()
		{
			currentData = false;
			timerEnabled = false;
			messageInitialized = false;
			userDataCache = true;
			captionDisposed = false;

			//Use IntPtr to determine if we are 32bit or 64bit
			outputToken = (IntPtr.Size == 8);
		}
	}
}
