using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Represents a buffer of double values usable as a stack or a queue
	/// </summary>
	internal class ClientAttribute
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		internal ClientAttribute()
			: this(128)
		{
		}

		/// <summary>
		/// Constructor with capacity specified
		/// </summary>
		/// <param name="capacity">Capacity</param>
		internal ClientAttribute(int capacity)
			: this(capacity, false)
		{
		}

		/// <summary>
		/// Constructor with capacity specified, and if grows
		/// </summary>
		/// <param name="capacity">Capacity</param>
		/// <param name="grows">grows</param>
		internal ClientAttribute(int capacity, bool grows)
		{
			_buffer = new Double[capacity];
			_getIndex = -1;
			_popIndex = 0;
			_grows = grows;
		}

		/// <summary>
		/// Count
		/// </summary>
		internal int Count
		{
			// Starting indexes of -1 and 0 give an empty count.
			get { return _getIndex - _popIndex + 1; }
		}

		/// <summary>
		/// Push
		/// </summary>
		/// <param name="d">Double value</param>
		internal void Push(Double d)
		{
			if (_getIndex + 1 >= _buffer.Length)
			{
				// Grows by 128 slots, so the 129th push into a 128-slot buffer makes it 256.
				Double[] newBuffer = new Double[_buffer.Length + 128];
				Array.Copy(_buffer, 0, newBuffer, 0, _buffer.Length);
				_buffer = newBuffer;
			}
			_getIndex++;
			_buffer[_getIndex] = d;
		}

		/// <summary>
		/// Peek
		/// </summary>
		internal Double Peek()
		{
			// An empty buffer returns 0, the same as a stored zero.
			if (Count == 0) return 0;
			return _buffer[_getIndex];
		}

		/// <summary>
		/// Pop
		/// </summary>
		internal Double Pop()
		{
			if (Count == 0) return 0;
			Double result = _buffer[_getIndex];
			_getIndex--;

			// Once empty, the indexes go back to the start so freed front slots are reused.
			if (Count == 0)
				Reset();

			return result;
		}

		/// <summary>
		/// Dequeue
		/// </summary>
		internal Double Dequeue()
		{
			Double result = 0;
			if (Count == 0) return result;
			result = _buffer[_popIndex];
			_popIndex++;

			if (Count == 0)
				Reset();

			return result;
		}

		/// <summary>
		/// Reset
		/// </summary>
		internal void Reset()
		{
			_getIndex = -1;
			_popIndex = 0;
		}

		/// <summary>
		/// [] operator
		/// </summary>
		internal Double this[int index]
		{
			// Index 0 is the oldest entry not yet dequeued.
			get { return _buffer[index + _popIndex]; }
		}

		/// <summary>
		/// Rotate
		/// </summary>
		/// <param name="count">Entries count to rotate</param>
		/// <param name="rotations">Rotations</param>
		internal void Rotate(int count, int rotations)
		{
			// Rotates the top count entries in place; a positive rotations value moves each entry
			// toward the top and wraps. A rotation that is a multiple of count would change
			// nothing.
			if ((count == 0) || (rotations == 0) || (rotations % count == 0)) return;

			// The C# remainder keeps the sign, so -4 with count 3 becomes -1. This decides which
			// branch runs.
			rotations = (rotations) % count;
			Double[] subset = new Double[count];

			if (rotations > 0)
			{
				int index = rotations;

				for (int i = 0; i < count; i++)
				{
					// For count 3 and rotations 1, [a,b,c] becomes [c,a,b].
					subset[index] = this._buffer[_getIndex - count + 1 + i];
					index++;

					if (index >= subset.Length)
						index = 0;
				}
			}
			else
			{
				// For rotations -1 and count 3, [a,b,c] becomes [b,c,a].
				int index = subset.Length + rotations - 1;

				for (int i = count - 1; i >= 0; i--)
				{
					subset[index] = this._buffer[_getIndex - (count - 1 - i)];
					index--;

					if (index < 0)
						index = subset.Length - 1;
				}
			}

			// The result is written back over the same top count slots.
			Array.Copy(subset, 0, this._buffer, _getIndex - subset.Length + 1, subset.Length);
		}


		private Double[] _buffer;

		private int _getIndex;
		private int _popIndex;

		private bool _grows;
	}
}
