/*
 * Defines the blend entry points shared by two subclasses: four operation names, each with an
 * array-source form and a single-color form. The array form takes a destination array, its offset,
 * a pixel count, a source array, its offset, a coverage array and its offset. The single-color
 * form replaces the source array and offset with one packed int. Nine of the base bodies throw
 * NotSupportedException, so any form a caller uses must be overridden. The single-color
 * BuildProcess body is empty.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class ResourceProvider
	{
		public ResourceProvider()
		{
		}

		/// <summary>
		/// Packed-int destination and source; overridden by both subclasses.
		/// </summary>
		internal virtual void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			throw new NotSupportedException();
		}

		internal virtual void NavigateComponent(int[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			throw new NotSupportedException();
		}

		internal virtual void NavigateComponent(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			throw new NotSupportedException();
		}

		internal virtual void SplitSolution(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			throw new NotSupportedException();
		}

		internal virtual void SaveOptions(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, byte[] nextLog, int childGenerator, byte[] variableCount, int captionCache)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns without touching the destination, unlike the other base overloads, which throw.
		/// </summary>
		internal virtual void BuildProcess(byte[] nodeDisposed, int rootVariable, int lockEnabled, int nextLog, byte[] childGenerator, int variableCount)
		{
		}
	}
}
