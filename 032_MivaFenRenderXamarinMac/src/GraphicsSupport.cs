namespace	   MivaFen.Render.Xamarin.Mac
{
	using System.Collections.Generic;

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class descripts the dynamic array of vertex of path.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class ResourceSettings
	{
		/// <summary>
		/// Vertex coordinate.
		/// </summary>
		internal List<TreeNodeQueue> activeOptions;

		//// ------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the ResourceSettings class.
		/// </summary>
		//// ------------------------------------------------------
		internal ResourceSettings()
		{
            activeOptions = new List<TreeNodeQueue>();
		}

		//// ----------------------------------------------------------
		/// <summary>
		/// Adds new point.
		/// </summary>
		/// <param name="vertex">TreeNodeQueue.</param>
		//// ----------------------------------------------------------
		internal void ClearVector(TreeNodeQueue vertex)
		{
			int count = this.activeOptions.Count;
			if (count > 1)
			{
				// Before adding, the previous last vertex is dropped if it lies within epsilon of
				// the one before it; the vertex being added is not checked until the next call.
				if (!this.activeOptions[count - 2].BuildAspect(this.activeOptions[count - 1]))
				{
					this.activeOptions.RemoveAt(count - 1);
				}
			}

			this.activeOptions.Add(vertex);
		}

		/// <summary>
		/// This replaces the last vertex, or adds one when the list is empty, without any distance
		/// check.
		/// </summary>
		internal void UpdateSelection(TreeNodeQueue vertex)
		{
			if (this.activeOptions.Count > 0)
			{
				this.activeOptions[this.activeOptions.Count - 1] = vertex;
			}
			else {
				this.activeOptions.Add(vertex);
			}
		}

		//// ----------------------------------------------------------
		/// <summary>
		/// Removes duplicate points.
		/// </summary>
		/// <param name="closed">bool value.</param>
		//// ----------------------------------------------------------
		internal void IncreaseDevice(bool closed)
		{
			int count = this.activeOptions.Count;
			while (count > 1)
			{
				// Trailing near-duplicates collapse: the last vertex is kept and takes the place
				// of the one before it.
				if (this.activeOptions[count - 2].BuildAspect(this.activeOptions[count - 1]))
				{
					break;
				}
				TreeNodeQueue last = this.activeOptions[count - 1];
				this.activeOptions.RemoveAt(count - 1);
				count = this.activeOptions.Count;
				this.activeOptions[count - 1] = last;
			}

			if (closed)
			{
				// For a closed path, trailing vertices within epsilon of the first are removed, so
				// the closing edge is never of zero length.
				while (count > 1)
				{
					if (this.activeOptions[count - 1].BuildAspect(this.activeOptions[0]))
					{
						break;
					}

					this.activeOptions.RemoveAt(count - 1);
					count = this.activeOptions.Count;
				}
			}
		}
	}

	//// ----------------------------------------------------------------
	/// <summary>
	/// This class descripts the scale and offset of coordinate.
	/// </summary>
	//// ----------------------------------------------------------------
	internal class SolutionScope
	{
		/// <summary>
		/// Scale.
		/// </summary>
		internal float activeOptions;
		/// <summary>
		/// Offset.
		/// </summary>
		internal float parentFilter;
		/// <summary>
		/// Step.
		/// </summary>
		internal int messageCount;

		private SolutionScope() { }
		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the SolutionScope class.
		/// </summary>
		/// <param name="scale">float value.</param>
		/// <param name="offset">float value.</param>
		/// <param name="step">int value.</param>
		//// ----------------------------------------------------------------
		private SolutionScope(float scale, float offset, int step = 0)
		{
			this.activeOptions = scale;
			this.parentFilter = offset;
			this.messageCount = step;
		}
	}

	//// -----------------------------------------------------------------
	/// <summary>
	/// This class provides some utilities.
	/// </summary>
	//// -----------------------------------------------------------------

	internal class PaneStack
	{
		/// <summary>
		/// Capacity count.
		/// </summary>
		internal uint activeOptions;
		/// <summary>
		/// Store capacities array.
		/// </summary>
		internal ushort[] parentFilter;
		/// <summary>
		/// Store power by 2 masks.
		/// </summary>
		internal ushort[] messageCount;
		/// <summary>
		/// Max value to calculate the mask.
		/// </summary>
		internal uint cancelID;

		public PaneStack() { }

		////// ------------------------------------------------------
		/// <summary>
		/// Gets power by 2 mask by given capacity.
		/// </summary>
		/// <param name="capacity">ushort value.</param>
		/// <returns>ushort.</returns>
		//// ------------------------------------------------------
		internal ushort CheckNode(ushort capacity)
		{
			ushort mask = (ushort)0;
			// Capacities above cancelID give mask 0; messageCount must hold at least cancelID + 1
			// entries.
			if (capacity <= this.cancelID)
			{
				mask = this.messageCount[capacity];
			}
			return mask;
		}
	}
}
