namespace MivaFen.Render.Xamarin.Android
{
	using System;

	/// <summary>
	/// Represents an utility class with non-managed memory copy operations.
	/// </summary>
	internal class ProcessLayout
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProcessLayout"/> class.
		/// </summary>
		public ProcessLayout()
		{
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="destinationIndex">The destination index.</param>
		/// <param name="count">int value of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">Arrays offset.</param>
		internal virtual void SortStub(int[] source, int sourceIndex, int destination, int[] destinationIndex, int count, byte[] array, int offset)
		{
			// The base class does no copying; each overload throws and must be overridden to be
			// used.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="count">int value of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">The callbacks offset.</param>
		internal virtual void SortStub(int[] source, int sourceIndex, int destination, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="destinationIndex">The destination index.</param>
		/// <param name="count">The number of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">The arrays offset.</param>
		internal virtual void SortStub(byte[] source, int sourceIndex, int destination, byte[] destinationIndex, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="count">The number of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">The callbacks offset.</param>
		internal virtual void SortStub(byte[] source, int sourceIndex, int destination, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="destinationIndex">The destination index.</param>
		/// <param name="count">The number of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">The array offset.</param>
		internal virtual void UpdateDisk(byte[] source, int sourceIndex, int destination, byte[] destinationIndex, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents a unmanaged memory copying method.
		/// </summary>
		/// <param name="source">The source of the copy operation.</param>
		/// <param name="sourceIndex">The source index.</param>
		/// <param name="destination">Memory destination.</param>
		/// <param name="count">int value of bytes to copy.</param>
		/// <param name="array">The arrays as pointers.</param>
		/// <param name="offset">The arrays values offset.</param>
		internal virtual void UpdateDisk(byte[] source, int sourceIndex, int destination, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Does the move.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="sourceIndex">Index of the source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="destinationIndex">Index of the destination.</param>
		/// <param name="count">The count.</param>
		/// <param name="array">The array.</param>
		/// <param name="offset">The offset.</param>
		internal virtual void CleanDisk(byte[] source, int sourceIndex, int destination, byte[] destinationIndex, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copies the menu b.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="sourceIndex">Index of the source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="count">The count.</param>
		/// <param name="array">The array.</param>
		/// <param name="offset">The offset.</param>
		internal virtual void CleanDisk(byte[] source, int sourceIndex, int destination, int count, byte[] array, int offset)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copies the menu b.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="sourceIndex">Index of the source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="destinationIndex">Index of the destination.</param>
		/// <param name="count">The count.</param>
		/// <param name="array">The array.</param>
		/// <param name="offset">The offset.</param>
		internal virtual void TestSolution(byte[] source, int sourceIndex, int destination, byte[] destinationIndex, int count, byte[] array, int offset)
		{
			// Overloads keep the same argument order: source and start, destination, optional
			// destination array, count, then a byte array and offset.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copies the menu b.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="sourceIndex">Index of the source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="count">The count.</param>
		/// <param name="array">The array.</param>
		/// <param name="offset">The offset.</param>
		internal virtual void TestSolution(byte[] source, int sourceIndex, int destination, int count, byte[] array, int offset)
		{
		}
	}
}
