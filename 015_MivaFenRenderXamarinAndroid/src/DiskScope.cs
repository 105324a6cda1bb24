/*
 * Builds a fixed-point weight table from a ServerInvoker kernel, where ONE (16384) stands for 1.0.
 * RebuildAspect sizes the table through SplitPage, samples the kernel 256 times per unit of
 * distance, mirrors the samples about the centre and, unless told not to, normalizes them with
 * RemoveDrive. The table is _actualNewWidth rows of NACCUM entries. DetachProject exposes the row
 * count and ToggleDrive the table itself.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DiskScope
	{
		#region Fields

		internal const int SUBDIVIDE = 14;
		internal const int ONE = 16384;    
		// (ONE - 1)
		internal const int ONECM1 = 16383; 
		internal const int STEP = 8;       
		internal const int NACCUM = 256;   
		internal const int MAXACCUM = 255;  
		private double _clipWidth;      
		private uint _actualNewWidth;          
		private int _negativeLeftStart; 
		/// <summary>
		/// SplitPage can grow this array but never shrinks it, so it may be longer than
		/// _actualNewWidth * NACCUM.
		/// </summary>
		private short[] _parent_accumulator;

		#endregion

		internal DiskScope()
		{
			_parent_accumulator = new short[NACCUM];
		}

		#region Properties

		internal uint DetachProject
		{
			get { return _actualNewWidth; }
		}

		internal short[] ToggleDrive
		{
			get { return _parent_accumulator;}
		}
		#endregion

		/// <summary>
		/// Makes each of the 256 columns sum to exactly ONE, where a column is the entries d *
		/// NACCUM + column across all rows d.
		/// </summary>
		internal void RemoveDrive()
		{
			const int MAX_WAVELETS = 1;
			uint pixelIndex;
			byte sign = MAX_WAVELETS;
			
			for (pixelIndex = 0 ; pixelIndex < NACCUM ; pixelIndex ++)
			{
				while (true)
				{
					// sum the column
					int total = 0;
					uint d;
					for (d = 0 ; d < _actualNewWidth ; d ++)
						total += _parent_accumulator[d * NACCUM + pixelIndex];
					if (total == ONE)
						break;

					// Rounded rescaling can leave the sum a few units off. The pass below moves
					// the entry in row _actualNewWidth / 2 one unit toward the target, and the
					// while loop repeats until the sum is exact.
					double scaling_factor = (double) ONE / total;
					
					// rescale the column
					total = 0;
					for (d = 0 ; d < _actualNewWidth ; d ++)
						total += _parent_accumulator[d * NACCUM + pixelIndex] = (short)(_parent_accumulator[d * NACCUM + pixelIndex] * scaling_factor + 0.5);
					total -= ONE;
					int increasing = total > 0 ? MAX_WAVELETS * -1 : 1;
					int rc;
					if (_actualNewWidth != 0 && total != 0)rc = 1;
					else rc = 0;
					int overfill = rc;
					
					for (d = 0 ; d < overfill ; d ++)
					{
						sign ^= 1;
						uint rindex = sign == 1 ? _actualNewWidth / 2 + d / 2 : _actualNewWidth / 2 - d / 2;
						int target = _parent_accumulator[rindex * NACCUM + pixelIndex];
						if (target < ONE)
						{
							_parent_accumulator[rindex * NACCUM + pixelIndex] += (short)increasing;
							total += increasing;
						}
					}
				}
			}
			// mirror the lower half into the upper half
			uint normalize_increment = _actualNewWidth << 7;
			for (pixelIndex = 0 ; pixelIndex < normalize_increment; pixelIndex ++)
				_parent_accumulator[normalize_increment + pixelIndex] = _parent_accumulator[normalize_increment - pixelIndex];
			uint index = _actualNewWidth << 8;
			// Neither mirror loop writes index 0, so it takes the last entry, which equals entry
			// 1.
			_parent_accumulator[0] = _parent_accumulator[--index];
		}

		internal void SplitPage(double clipWidth)
		{
			_clipWidth = clipWidth;
			
			// Example: clipWidth 1.5 gives 4 rows, _negativeLeftStart of -1 and a table of 1024
			// entries.
			_actualNewWidth = ((uint)Math.Ceiling(clipWidth)) << 1;

			_negativeLeftStart = -((int)(_actualNewWidth >> 1) - 1);

			uint size = _actualNewWidth << 8;

			if (size > _parent_accumulator.Length)
			{
				_parent_accumulator = new short[size];
			}
		}

		internal void RebuildAspect(ServerInvoker kernel, bool normalize = true)
		{
			const int SUBDIVIDE_SHIFT = 7;

			double clip_width = kernel.ChangeAssistant;
			SplitPage(clip_width);

			uint half_accumulator = _actualNewWidth << SUBDIVIDE_SHIFT;
			uint pixelIndex;
			for (pixelIndex = 0; pixelIndex < half_accumulator; pixelIndex ++)
			{
				double xroot = pixelIndex / (double)NACCUM;
				double yroot = kernel.CopyClient(xroot);
				_parent_accumulator[half_accumulator + pixelIndex] = _parent_accumulator[half_accumulator - pixelIndex] = (short)(yroot * ONE);
			}

			uint accumulator_index = (_actualNewWidth << 8) - 1;
			_parent_accumulator[0] = _parent_accumulator[accumulator_index];

			if (normalize)
				RemoveDrive();
		}
	}
}
