using System;
using System.Diagnostics.CodeAnalysis;

namespace SeldaZo
{
	/// <summary>
	/// DOC: Defines stack array structure representing an offset.
	/// </summary>
	internal class DirectoryDictionary
	{
		/// <summary>
		/// Indicates whether we should expand array if we peek out of the size range.
		/// </summary>
		private bool userDataAvailable = false;
		/// <summary>
		/// An array containing stack elements.
		/// </summary>
		private double[] userDataInitialized;
        /// <summary>
        /// Current possition in a stack.
        /// </summary>
        private int valuesAvailable;

		/// <summary>
		/// Defines front of the queue.
		/// </summary>
		private int colorHandle;

		/// <summary>
		/// Creates a queue for double.
		/// </summary>
		internal DirectoryDictionary()
			: this(128)
		{
		}

		/// <summary>
		/// Creates a queue for double.
		/// </summary>
		internal DirectoryDictionary(int userDataAvailable)
			: this(userDataAvailable, false)
		{
		}

		/// <summary>
		/// Create queue and initialize values
		/// </summary>
		internal DirectoryDictionary(int userDataAvailable, bool userDataInitialized)
		{
			this.userDataInitialized = new double[userDataAvailable];
			// -1 marks an empty stack, so the first push lands at index 0.
			valuesAvailable = -1;
			colorHandle = 0;
			this.userDataAvailable = userDataInitialized;
		}

		internal int FindView
		{
			get
			{
				// Count of live values: 0 when the top index sits one below the front.
				return this.valuesAvailable - this.colorHandle + 1;
			}
		}

		/// <summary>
		/// Adds element to the stack.
		/// 1) we compare position marker to the size of the available space in a stack.
		/// 2) if there is no room left, expands an array.
		/// 3) we increment position marker.
		/// 4) we set element.
		/// </summary>
		internal void EnableNetwork(double userDataAvailable)
		{
			// Grows by a fixed 128 slots and keeps every old value in place, so the top and front
			// indices stay valid.
			if (this.valuesAvailable + 1 >= this.userDataInitialized.Length)
			{
				// DOC: Requested to create new array with bigger size than existing one.
				double[] Paste = new double[this.userDataInitialized.Length + 128];
				System.Array.Copy(this.userDataInitialized, 0, Paste, 0, this.userDataInitialized.Length);
				this.userDataInitialized = Paste;
			}

            this.valuesAvailable++;
			this.userDataInitialized[this.valuesAvailable] = userDataAvailable; // add coordinates to the stack at the right place.
		}

		/// <summary>
		/// Return last value entered on the stack.
		/// </summary>
		internal double TestAssembly()
		{
			// An empty buffer returns 0, which looks the same as a stored 0.
			if (this.FindView == 0) return 0;
			return this.userDataInitialized[this.valuesAvailable];
		}

		/// <summary>
		/// Removes and returns last value entered on the stack.
		/// </summary>
		internal double LoadDomain()
		{
			if (this.FindView == 0) return 0;

			double isValue = this.userDataInitialized[this.valuesAvailable];
			this.valuesAvailable--;
			// Once the last value is gone, both markers reset so the array is reused from index 0.
			if (this.FindView == 0)
			{
				this.ProcessBuilder();
			}
			return isValue;
		}

		/// <summary>
		/// Removes and returns first value entered in a list.
		/// </summary>
		/// <returns></returns>
		internal double RegisterQueue()
		{
			if (this.FindView == 0) return 0;

			double returnValue = this.userDataInitialized[this.colorHandle];
			// Slots before the front are not reclaimed until the buffer empties.
			this.colorHandle++;
			if (this.FindView == 0)
			{
				this.ProcessBuilder();
			}
			return returnValue;
		}

		/// <summary>
		/// Clears the queue.
		/// </summary>
		internal void ProcessBuilder()
		{
			this.valuesAvailable = -1;
			this.colorHandle = 0;
		}

		/// <summary>
		/// Return value from array.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		[System.Runtime.CompilerServices.IndexerName("JoinReference")]
		internal double this[int userDataAvailable]
		{
			get
			{
				// Positions count from the front, so 0 is the oldest value not yet taken.
				return this.userDataInitialized[userDataAvailable + this.colorHandle];
			}
		}

		/// <summary>
		/// Replaces items in the list
		/// </summary>
		/// <param name="userDataAvailable">Number of items to replace</param>
		/// <param name="userDataInitialized">number of items to shift</param>
		internal void OpenAddin(int userDataAvailable, int userDataInitialized)
		{
			// A zero count or shift, or a shift that is a whole multiple of the count, leaves the
			// run unchanged. The zero check also avoids dividing by zero.
			if (userDataAvailable == 0 || userDataInitialized == 0 || userDataInitialized % userDataAvailable == 0) return;

			// The remainder keeps the sign of the shift. With a count of 3, a shift of -4 becomes
			// -1.
			userDataInitialized %= userDataAvailable;
            
			double[] Paste = new double[userDataAvailable];
			if (userDataInitialized > 0)
			{
				int httpModules = userDataInitialized;
				for (int deviceHeight = 0; deviceHeight < userDataAvailable; deviceHeight++)
				{
					// A positive shift moves values toward the top. [a,b,c] shifted by 1 becomes
					// [c,a,b].
					Paste[httpModules] = this.userDataInitialized[this.valuesAvailable - userDataAvailable + 1 + deviceHeight];
					httpModules++;
					if (httpModules >= Paste.Length) httpModules = 0;
				}
			}
            else
            {
            	// A negative shift moves values toward the front. [a,b,c] shifted by -1 becomes
            	// [b,c,a].
            	int siblingItem = Paste.Length + userDataInitialized - 1;
            	for (int deviceHeight = userDataAvailable - 1; deviceHeight >= 0; deviceHeight--)
            	{
            		Paste[siblingItem] = this.userDataInitialized[this.valuesAvailable - (userDataAvailable - 1 - deviceHeight)];
            		siblingItem--;
            		if (siblingItem < 0) siblingItem = Paste.Length - 1;
            	}
            }

			// The count must not exceed the number of live values, or this writes below the front.
			System.Array.Copy(Paste, 0, this.userDataInitialized, this.valuesAvailable - Paste.Length + 1, Paste.Length);
		}
	}
}
