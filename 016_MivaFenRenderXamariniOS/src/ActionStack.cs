/*
 * Declares the pixel-blending calls that subclasses override. Four ShowTemplate overloads work on
 * 32-bit pixels, stored either as packed ints or as four bytes. UncheckBookmark works on one-byte
 * grey pixels, SplitPlugin on three-byte pixels, and there is also RegisterDeployment. Each kind
 * has a form that reads a per-pixel source array at its own offset, and a form that takes one
 * colour as an int. A call that a subclass does not override throws NotSupportedException, except
 * the last SplitPlugin, whose body is empty and leaves the destination as it was.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionStack
	{
		/// <summary>
		/// In the overrides shown, activeNames is written in place from colorHeader for versionSet
		/// pixels. The source comes from idCount at previousKeywords, and one coverage byte per
		/// pixel comes from logInitialized at variablePosition.
		/// </summary>
		internal virtual void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			throw new NotSupportedException();
		}

		internal virtual void ShowTemplate(int[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			throw new NotSupportedException();
		}

		internal virtual void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			throw new NotSupportedException();
		}

		internal virtual void ShowTemplate(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			throw new NotSupportedException();
		}

		internal virtual void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			throw new NotSupportedException();
		}

		internal virtual void UncheckBookmark(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			throw new NotSupportedException();
		}

		internal virtual void RegisterDeployment(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			throw new NotSupportedException();
		}

		internal virtual void RegisterDeployment(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, byte[] idCount,
			int previousKeywords, byte[] logInitialized, int variablePosition)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitPlugin(byte[] activeNames, int colorHeader, int versionSet, int idCount,
			byte[] previousKeywords, int logInitialized)
		{
		}
	}
}
