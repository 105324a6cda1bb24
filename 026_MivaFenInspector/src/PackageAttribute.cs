/*
 * Stores doubles in a growable array between a front index and an inclusive back index. Values can
 * be pushed at the back, read or removed at the back, removed at the front, read by position
 * relative to the front, and a trailing block can be rotated in place. Publish measures the span
 * between the two indices. SplitBookmark, Join and ToggleResource test it first and, when it
 * matches a looked-up value, return a fallback from PaneScopeAspectDesigner.ReduceAspect instead
 * of reading items.
 */
using MivaFen.Inspector.Properties;
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	internal class PackageAttribute
	{
		private bool option;
		private double[] items;
		private int endIndex;
		private int startIndex;

		internal PackageAttribute() : this(PaneScopeAspectDesigner.HideSolution(90221))
		{
		}

		internal PackageAttribute(int capacity) : this(capacity, PaneScopeAspectDesigner.HideSolution(90225) != 0)
		{
		}

		/// <summary>
		/// Allocates exactly capacity slots. A negative capacity makes the array allocation throw
		/// OverflowException.
		/// </summary>
		internal PackageAttribute(int capacity, bool option)
		{
			items = new double[capacity];
			endIndex = PaneScopeAspectDesigner.HideSolution(90229);
			startIndex = PaneScopeAspectDesigner.HideSolution(90233);
			this.option = option;
		}

		internal int Publish
		{
			get
			{
				return endIndex - startIndex + PaneScopeAspectDesigner.HideSolution(90049);
			}
		}

		internal void ReduceAspect(double value)
		{
			// endIndex is advanced before the store, so it names the last written slot. The
			// capacity check decides whether items is first replaced by a new array of
			// items.Length plus a looked-up increment, with every old element copied to the same
			// position.
			if ((endIndex + PaneScopeAspectDesigner.HideSolution(90069) < items.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(90053))
			{
				double[] buffer = new double[items.Length + PaneScopeAspectDesigner.HideSolution(90057)];
				Array.Copy(items, PaneScopeAspectDesigner.HideSolution(90061), buffer, PaneScopeAspectDesigner.HideSolution(90065), items.Length);
				items = buffer;
			}
			endIndex += PaneScopeAspectDesigner.HideSolution(90069);
			items[endIndex] = value;
		}

		internal double SplitBookmark()
		{
			if (Publish == PaneScopeAspectDesigner.HideSolution(90073))
			{
				return PaneScopeAspectDesigner.ReduceAspect(90077);
			}
			return items[endIndex];
		}

		internal double Join()
		{
			if (Publish == PaneScopeAspectDesigner.HideSolution(90085))
			{
				return PaneScopeAspectDesigner.ReduceAspect(90089);
			}
			else
			{
				// The value is read before endIndex moves back, and the slot itself is not
				// cleared. The old value stays in items until a later push overwrites it.
				double value = items[endIndex];
				endIndex -= PaneScopeAspectDesigner.HideSolution(90097);
				if (Publish == PaneScopeAspectDesigner.HideSolution(90101))
				{
					// When the span reaches a looked-up value, both indices are put back to their
					// starting values. This lets later pushes reuse the buffer from its beginning.
					ReplaceConnection();
				}
				return value;
			}
		}

		internal double ToggleResource()
		{
			double value = PaneScopeAspectDesigner.ReduceAspect(90105);
			if (Publish == PaneScopeAspectDesigner.HideSolution(90113))
			{
				return PaneScopeAspectDesigner.ReduceAspect(90117);
			}
			else
			{
				// Front removal only advances startIndex and never shifts the remaining elements.
				// Its cost therefore does not depend on how many values are stored.
				value = items[startIndex];
				startIndex += PaneScopeAspectDesigner.HideSolution(90125);
				if (Publish == PaneScopeAspectDesigner.HideSolution(90129))
				{
					ReplaceConnection();
				}
				return value;
			}
		}

		internal void ReplaceConnection()
		{
			endIndex = PaneScopeAspectDesigner.HideSolution(90133);
			startIndex = PaneScopeAspectDesigner.HideSolution(90137);
		}

		[IndexerName("DetachControl")]
		internal double this[int index]
		{
			get
			{
				// index counts from the front marker, not from the start of items. Only the
				// array's own bounds check applies.
				return items[index + startIndex];
			}
		}

		internal void FormatPackage(int count, int shift)
		{
			if ((!(count != 0 && shift != 0) ? PaneScopeAspectDesigner.HideSolution(90145) : (shift % count == PaneScopeAspectDesigner.HideSolution(90141) ? 1 : 0)) != 0)
			{
				return;
			}
			// The C# remainder keeps the sign of shift. With count 5, a shift of 7 becomes 2 and a
			// shift of -7 becomes -2, and that sign picks which of the two branches below runs.
			shift %= count;
			double[] buffer = new double[count];
			if (shift > PaneScopeAspectDesigner.HideSolution(90149))
			{
				int target = shift;
				for (int i = PaneScopeAspectDesigner.HideSolution(90153); i < count; i += PaneScopeAspectDesigner.HideSolution(90173))
				{

					buffer[target] = items[endIndex - count + PaneScopeAspectDesigner.HideSolution(90157) + i];
					target += PaneScopeAspectDesigner.HideSolution(90161);
					if ((target < buffer.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(90165))
					{
						target = PaneScopeAspectDesigner.HideSolution(90169);
					}
				}
			}
			else
			{
				int target = buffer.Length + shift - PaneScopeAspectDesigner.HideSolution(90177);
				for (int i = count - PaneScopeAspectDesigner.HideSolution(90181); (i < PaneScopeAspectDesigner.HideSolution(90205) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(90209); i -= PaneScopeAspectDesigner.HideSolution(90201))
				{

					buffer[target] = items[endIndex - (count - PaneScopeAspectDesigner.HideSolution(90185) - i)];
					target -= PaneScopeAspectDesigner.HideSolution(90189);
					if (target < PaneScopeAspectDesigner.HideSolution(90193))
					{
						target = buffer.Length - PaneScopeAspectDesigner.HideSolution(90197);
					}
				}
			}
			// The rotated block is written back over the same trailing region the loops read from:
			// the count elements ending at endIndex.
			Array.Copy(buffer, PaneScopeAspectDesigner.HideSolution(90213), items, endIndex - buffer.Length + PaneScopeAspectDesigner.HideSolution(90217), buffer.Length);
		}
	}
}
