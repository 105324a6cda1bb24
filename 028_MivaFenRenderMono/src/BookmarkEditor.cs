/*
 * Declares in-place pixel-blending entry points that derived classes such as WindowResolver
 * override. The overloads differ by pixel layout and by whether the incoming colour comes from a
 * second buffer or from one packed int. Every overload here throws NotSupportedException except
 * the PrintStream overload that takes an int colour, which returns without doing anything. A
 * subclass must therefore override each overload it expects to be called.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class BookmarkEditor
	{
		#region ctor

		public BookmarkEditor()
		{
		}
		#endregion

		#region methods
		/// <summary>
		/// Each method name has two shapes. The seven-argument form reads a second pixel buffer at
		/// an offset, plus a coverage byte array with its own offset. The six-argument form takes
		/// one int colour, a coverage array and that array's start index.
		/// </summary>
		internal virtual void JoinNode(int[] fontMap, int namesMap, int pathPosition, int[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			throw new NotSupportedException();
		}

		internal virtual void JoinNode(int[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			throw new NotSupportedException();
		}

		internal virtual void JoinNode(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			throw new NotSupportedException();
		}

		internal virtual void JoinNode(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReduceCondition(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReduceCondition(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			throw new NotSupportedException();
		}

		internal virtual void RemoveNode(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			throw new NotSupportedException();
		}

		internal virtual void RemoveNode(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
			throw new NotSupportedException();
		}

		internal virtual void PrintStream(byte[] fontMap, int namesMap, int pathPosition, byte[] filterDisposed, int previousOutput, byte[] fontHeader, int rootReason)
		{
			throw new NotSupportedException();
		}

		internal virtual void PrintStream(byte[] fontMap, int namesMap, int pathPosition, int filterDisposed, byte[] previousOutput, int fontHeader)
		{
		}
		#endregion
	}
}
