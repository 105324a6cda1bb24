/*
 * Stores doubles in a growable array used as both a stack and a queue: values are pushed at the
 * top index and taken from the top or from the front index. Once a removal empties it, both
 * indices reset so the array is reused from slot zero.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	class TextFileDictionary
	{
		private bool setInfoTip = false;

		private int limit = -1;
		private int struc = 0;

		private double[] blankRecord = null;

		internal TextFileDictionary() : this(128) { }

		internal TextFileDictionary(int capacity) : this(capacity, false) { }

		internal TextFileDictionary(int capacity, bool toBottom)
		{
			this.blankRecord = new double[capacity];
			this.limit = -1;
			this.struc = 0;
			this.setInfoTip = toBottom;
		}

		internal int TreeStructure
		{
			// Count of held values; limit -1 with struc 0 gives zero.
			get { return this.limit - this.struc + 1; }
		}

		internal void ExtractDisk(double value)
		{
			// Grows by 128 slots when the top reaches the end; slots before the front are not
			// reclaimed until the buffer empties.
			if (this.limit + 1 >= this.blankRecord.Length)
			{
				double[] newTextFile = new double[this.blankRecord.Length + 128];
				Array.Copy(this.blankRecord, 0, newTextFile, 0, this.blankRecord.Length);

				this.blankRecord = newTextFile;
			}

			this.limit++;
			this.blankRecord[this.limit] = value;
		}

		internal double EnableMenu()
		{
			// An empty buffer yields 0, the same as a stored 0.
			if (this.TreeStructure == 0)
				return 0;

			return blankRecord[limit];
		}

		internal double RebuildToolbar()
		{
			if (this.TreeStructure == 0)
				return 0;

			double returnValue = this.blankRecord[limit];
			this.limit--;

			if (this.TreeStructure == 0)
				this.RemoveStream();

			return returnValue;
		}

		internal double NavigateRegistry()
		{
			double returnValue = 0.0;

			if (this.TreeStructure == 0)
				return 0;

			returnValue = blankRecord[struc];
			this.struc++;

			if (this.TreeStructure == 0)
				this.RemoveStream();

			return returnValue;
		}

		internal void RemoveStream()
		{
			this.limit = -1;
			this.struc = 0;
		}

		internal double this[int index]
		{
			get
			{
				// Relative to the front, so index 0 is the oldest value still held.
				return this.blankRecord[index + this.struc];
			}
		}

		internal void AttachDatabase(int number, int rootOffset)
		{
			// Rotates the top number values by rootOffset; a zero or whole-turn shift changes
			// nothing.
			if (number == 0 || rootOffset == 0 || rootOffset % number == 0)
				return;

			rootOffset %= number;

			double[] temp = new double[number];

			// A positive shift moves values toward the top: [a,b,c] shifted by 1 becomes [c,a,b],
			// and by -1 becomes [b,c,a].
			if (rootOffset > 0)
			{
				int tempStart = rootOffset;

				for (int i = 0; i < number; i++)
				{
					temp[tempStart] = blankRecord[this.limit - number + 1 + i];
					tempStart++;

					if (tempStart >= temp.Length)
						tempStart = 0;
				}
			}
			else
			{
				int tempStart = temp.Length + rootOffset - 1;

				for (int i = number - 1; i >= 0; i--)
				{
					temp[tempStart] = blankRecord[this.limit - (number - 1 - i)];

					tempStart--;

					if (tempStart < 0)
						tempStart = temp.Length - 1;
				}
			}

			Array.Copy(temp, 0, blankRecord, this.limit - temp.Length + 1, temp.Length);
		}
	}
}
