/*
 * Immutable pair of two generically typed values with value semantics. Two instances are equal
 * when both components match under the default equality comparers. The hash combines both
 * component hashes, and ToString formats them with a string read from PackageList.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal sealed class BitmapOptions<T0, T1>
	{
		private readonly T0 pan;
		private readonly T1 tab;

		public BitmapOptions(T0 pan, T1 tab)
		{
			this.pan = pan;
			this.tab = tab;
		}

		public T0 Time
		{
			get
			{
				return pan;
			}
		}

		public T1 Index
		{
			get
			{
				return tab;
			}
		}

		public override bool Equals(object obj)
		{
			BitmapOptions<T0, T1> bitmapOptions = obj as BitmapOptions<T0, T1>;
			// This is a reference comparison, so an instance compared with itself returns true at
			// once. A null or differently typed obj fails the cast and yields false.
			if (this != bitmapOptions)
			{
				if (bitmapOptions != null)
				{
					if (EqualityComparer<T0>.Default.Equals(pan, bitmapOptions.pan))
					{
						if (EqualityComparer<T1>.Default.Equals(tab, bitmapOptions.tab))
						{
							return true;
						}
					}
					return false;
				}
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Seed times multiplier, plus the first hash, times the multiplier again, plus the
			// second hash, so swapping the components usually changes the result.
			return (unchecked(669825173 * -1521134295) + EqualityComparer<T0>.Default.GetHashCode(pan)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(tab);
		}

		public override string ToString()
		{
			// The format string is entry 1 of PackageList's table. Null components are passed as
			// null, which string.Format renders as empty text.
			return string.Format(null, PackageList.CopyFunction(1), new object[2]
			{
				(((object)pan != null) ? pan.ToString() : null), 
				((object)tab != null) ? tab.ToString() : null
			});
		}
	}
}
