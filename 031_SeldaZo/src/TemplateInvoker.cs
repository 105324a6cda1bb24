/*
 * Declares the blending entry points that ConfigLayout and PackageScope override, each in a
 * source-array form and a single-color form. Any call a subclass does not override throws
 * NotSupportedException. The exception is the single-color EnableControl, which returns without
 * touching the destination.
 */
using System;

namespace SeldaZo
{
	/// <summary>
	/// Base class whose defaults make an unsupported pixel-format pairing fail at call time rather
	/// than write wrong pixels.
	/// </summary>
	internal class TemplateInvoker
	{
		public TemplateInvoker()
		{
		}

		internal virtual void InsertAssistant(int[] previousName, int nextLog, int versionList, int[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertAssistant(int[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertAssistant(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			throw new NotSupportedException();
		}

		internal virtual void InsertAssistant(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			throw new NotSupportedException();
		}

		internal virtual void CopyFunction(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			throw new NotSupportedException();
		}

		internal virtual void CopyFunction(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReplacePartition(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReplacePartition(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
			throw new NotSupportedException();
		}

		internal virtual void EnableControl(byte[] previousName, int nextLog, int versionList, byte[] lockAvailable, int lockInstance, byte[] rootValues, int outputLength)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the other defaults, this one does nothing instead of throwing. A subclass without
		/// an override therefore leaves the destination unchanged and raises no error.
		/// </summary>
		internal virtual void EnableControl(byte[] previousName, int nextLog, int versionList, int lockAvailable, byte[] lockInstance, int rootValues)
		{
		}
	}
}
