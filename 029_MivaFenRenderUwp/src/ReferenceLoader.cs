/*
 * Holds two long values and a long array as plain get/set properties with no checks, so the array
 * reference is stored and handed back exactly as given.
 */
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal class ReferenceLoader
	{
		private long firstValue;

		private long secondValue;

		private long[] values;

		public ReferenceLoader() { }
		
		internal long CleanActivator
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		internal long ChangeConfig
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

		internal long[] ListAspect
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}
	}
}
