using System;

namespace SeldaZo {

	/// <summary>
	/// Growable store of double values that can be used as a stack or a queue.
	/// </summary>
	internal class DriveEventArgs {
		/// <summary>
		/// Flag passed at construction.
		/// </summary>
		private bool flag;
		/// <summary>
		/// The stored values.
		/// </summary>
		private double[] items;
		/// <summary>
		/// Index of the last stored value.
		/// </summary>
		private int tail;
		/// <summary>
		/// Index of the first stored value.
		/// </summary>
		private int head;

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveEventArgs"/> class.
		/// </summary>
		internal DriveEventArgs()
			: this(128) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveEventArgs"/> class.
		/// </summary>
		/// <param name="capacity">The initial capacity<see cref="int"/></param>
		internal DriveEventArgs(int capacity)
			: this(capacity, false) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DriveEventArgs"/> class.
		/// </summary>
		/// <param name="capacity">The initial capacity<see cref="int"/></param>
		/// <param name="flag">The flag<see cref="bool"/></param>
		internal DriveEventArgs(int capacity, bool flag) {
			this.items = new double[capacity];
			// A tail one below head makes the count 0.
			tail = -1;
			head = 0;
			this.flag = flag;
		}

		/// <summary>
		/// Gets the number of stored values.
		/// </summary>
		internal int ProcessSelection
		{
			get {
				return tail - head + 1;
			}
		}

		/// <summary>
		/// Adds a value at the top, growing the storage when needed.
		/// </summary>
		/// <param name="value">The value<see cref="double"/></param>
		internal void ShowCondition(double value) {
			if (tail + 1 >= items.Length) {
				// Growth adds a fixed 128 slots. Slots before head are copied too and are only
				// reclaimed after the store empties.
				double[] grown = new double[items.Length + 128];
				System.Array.Copy(items, 0, grown, 0, items.Length);
				items = grown;
			}
			tail++;
			items[tail] = value;
		}

		/// <summary>
		/// Returns the top value without removing it, or 0 when empty.
		/// </summary>
		/// <returns>The <see cref="double"/></returns>
		internal double ProcessAssistant() {
			// A stored 0 and an empty store both return 0.
			if (ProcessSelection == 0) {
				return 0;
			}
			return items[tail];
		}

		/// <summary>
		/// Removes and returns the top value, or 0 when empty.
		/// </summary>
		/// <returns>The <see cref="double"/></returns>
		internal double PublishComponent() {
			if (ProcessSelection == 0) {
				return 0;
			}
			double value = items[tail];
			tail--;
			// Resetting once the store is empty lets new pushes reuse the slots below head that
			// taking from the bottom left behind.
			if (ProcessSelection == 0) {
				SelectControl();
			}
			return value;
		}

		/// <summary>
		/// Removes and returns the bottom value, or 0 when empty.
		/// </summary>
		internal double BatchBuildPage() {
			if (ProcessSelection == 0) {
				return 0;
			}
			double value = items[head];
			head++;
			if (ProcessSelection == 0) {
				SelectControl(); // reset
			}
			return value;
		}

		/// <summary>
		/// Removes all values.
		/// </summary>
		internal void SelectControl() {
			tail = -1;
			head = 0;
		}

		/// <summary>
		/// Gets the value at the specified offset from the bottom.
		/// </summary>
		/// <param name="index">The index<see cref="int"/></param>
		/// <returns>The <see cref="double"/></returns>
		[System.Runtime.CompilerServices.IndexerName("PrintDisk")]
		internal double this[int index]
		{
			get {
				// Positions are relative to head, so index 0 is the bottom value.
				return items[index + head];
			}
		}

		/// <summary>
		/// Rotates the topmost values by the specified number of places.
		/// A negative shift rotates to the left.
		/// </summary>
		/// <param name="count">The number of topmost values<see cref="int"/></param>
		/// <param name="shift">The number of places<see cref="int"/></param>
		internal void DeployOutline(int count, int shift) {
			// A shift that is a multiple of count would leave the order unchanged, so it returns
			// early. A count of 0 is also rejected here, before the remainder below would divide
			// by zero.
			if (count == 0 || shift == 0 || shift % count == 0) {
				return;
			}
			// C# remainder keeps the sign of shift, so a left rotation stays negative: count 3
			// with shift -4 becomes -1 and still takes the left branch.
			shift %= count; // trim to avoid extra loop
			double[] rotated = new double[count];
			if (shift > 0) {
				// right rotate
				int target = shift;
				for (int i = 0; i < count; i++) {
					rotated[target] = this.items[tail - count + 1 + i];
					target++;
					if (target >= rotated.Length) {
						target = 0;
					}
				}
			} else {
				// left rotate
				int target = rotated.Length + shift - 1;
				for (int i = count - 1; i >= 0; i--) {
					rotated[target] = this.items[tail - (count - 1 - i)];
					target--;
					if (target < 0) {
						target = rotated.Length - 1;
					}
				}
			}
			// The rotated values are written back over the same topmost count slots they were read
			// from.
			System.Array.Copy(rotated, 0, this.items, tail - rotated.Length + 1, rotated.Length);
		}
	}
}
