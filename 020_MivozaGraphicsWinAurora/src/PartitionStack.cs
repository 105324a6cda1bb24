/*
 * Base class for the target that AddinCollection implements: every operation is a virtual method
 * whose default body does nothing, so code holding a PartitionStack can call any member even when
 * no native implementation stands behind it. Methods that return data give neutral values instead,
 * a default PdfMatrix or a zero width and height. Dispose is virtual here and overridden by
 * AddinCollection, which adds the finalizer and native release.
 */
using System;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class PartitionStack
	{
		internal Object previousWindow;

		public virtual void Dispose ()
		{
		}
		internal virtual void NavigateDomain (double a, double b, double c, double d, double e, double f)
		{
		}
		internal virtual void DisconnectMethod (double a, double b, double c, double d, double e, double f)
		{
		}
		internal virtual void QuoteNode (double a, double b, double c, double d)
		{
		}
		internal virtual void QuoteVector (int value)
		{
		}

		internal virtual void UncheckMemory (int value)
		{
		}
		internal virtual void BatchBuild (int value)
		{
		}
		internal virtual void AllocateDirectory (double a, double b, double c, double d, double e, double f)
		{
		}
		/// <summary>
		/// Returns a default-constructed PdfMatrix, unlike the identity values AddinCollection
		/// seeds before its native call.
		/// </summary>
		internal virtual PdfMatrix CleanDeployment ()
		{
			return new PdfMatrix ();
		}
		internal virtual PdfMatrix BatchBuildTextFile ()
		{
			return new PdfMatrix ();
		}
		internal virtual void PrintProject (GroupSerializer serializer, ConnectionScope scope)
		{
		}
		internal virtual void AddRegistry (DeploymentHelper helper, ConnectionScope scope, int x, int y)
		{
		}
		internal virtual void AttachPartition (LineLayout layout, double value)
		{
		}
		internal virtual void OpenTextFile (ConnectionScope scope, GroupSerializer serializer, byte firstFlag, byte secondFlag)
		{
		}

		/// <summary>
		/// Takes a position and a size; the override turns these into right and bottom edges.
		/// </summary>
		internal virtual void PublishSymbol (int x, int y, int width, int height)
		{
		}

		internal virtual void RegisterSymbol (XmlFileStack stack)
		{
		}
		/// <summary>
		/// Only width and height are reset; x and y keep what the caller passed, since ref
		/// parameters need not be assigned.
		/// </summary>
		internal virtual void ClearMenuItem (ref int x, ref int y, ref int width, ref int height)
		{
			width = 0;
			height = 0;
		}

		internal virtual void OrderDatabase (XmlFileStack stack, int x, int y)
		{
		}

		internal virtual void FindAspect (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void FindAspect (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void ResolvePartition (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void ResolvePartition (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void FreeAction (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void QuoteOptions (byte[] pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}
		internal virtual void QuoteOptions (IntPtr pixels, UInt32 width, UInt32 height, int stride, double value)
		{
		}

		/// <summary>
		/// Overloads mirror AddinCollection: one takes a managed byte[] and the other an IntPtr to
		/// pixel memory the caller provides.
		/// </summary>
		internal virtual void RebuildBookmark (byte[] pixels, UInt32 width, UInt32 height, int stride, byte[] mask, UInt32 maskSize, double value)
		{
		}
		internal virtual void RebuildBookmark (IntPtr pixels, UInt32 width, UInt32 height, int stride, byte[] mask, UInt32 maskSize, double value)
		{
		}
		internal virtual void BatchBuildForm (byte[] pixels, UInt32 width, UInt32 height, int stride, byte[] mask, double value)
		{
		}
		internal virtual void BatchBuildForm (IntPtr pixels, UInt32 width, UInt32 height, int stride, byte[] mask, double value)
		{
		}
		/// <summary>
		/// option arrives as a bool; the override sends it as 1 or 0.
		/// </summary>
		internal virtual void CloneTreeNode (double x1, double y1, double x2, double y2, SelectionDictionary firstColor, SelectionDictionary secondColor, bool option)
		{
		}
		internal virtual void SortOptions (XmlFileStack stack, double value)
		{
		}

	}
}
