/*
 * Declares the blend operations as virtual methods, each with a per-pixel-source overload and a
 * single-packed-source overload. Every method throws NotSupportedException until a subclass
 * overrides it, except the single-source DisposeOptions, which does nothing.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Callers can hold this type and dispatch through it. A subclass overrides the layouts it
	/// handles, and any layout it does not override throws when called.
	/// </summary>
	internal class FileList
	{
		#region Constructors

		public FileList()
		{
		}

		#endregion

		#region Internal

		internal virtual void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			throw new NotSupportedException();
		}

		internal virtual void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			throw new NotSupportedException();
		}

		internal virtual void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			throw new NotSupportedException();
		}

		internal virtual void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
			throw new NotSupportedException();
		}

		internal virtual void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the other base methods, this body is empty, so calling it on an instance that
		/// does not override it leaves the buffer unchanged instead of throwing.
		/// </summary>
		internal virtual void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
		{
		}

		#endregion
	}
}
