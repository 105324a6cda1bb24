using System;
#if __UNIFIED__
using AppKit;
#else
using MonoMac.AppKit;
#endif

namespace MivaFen.Render.Xamarin.Mac
{
	internal class OptionsStack
	{
		internal const int MED = 14;
		internal const int MEM = 1 << MED;
		internal const int IQ_MASK = (1 << MED) - 1;
		internal const int LG = 8;
		internal const int NTAB = 1 << LG;
		internal const int IV_MASK = (1 << LG) - 1;
		private uint Q;
		private double A;
		private int Qn;
		private short[] IV_Table;


		internal OptionsStack()
		{
			IV_Table = new short[NTAB];
		}

		internal uint EntriesCount
		{
			get { return Q; }
		}

		internal short[] TableReference
		{
			get { return IV_Table; }
		}

		internal void Normalize()
		{
			uint ii;
			int jj = 1;

			for (ii = 0; ii < NTAB; ii++)
			{
				int Sum;
				uint j;
				bool corrected;
				do
				{
					Sum = 0;
					for (j = 0; j < Q; j++)
					{
						Sum = Sum + IV_Table[j * NTAB + ii];
					}

					corrected = Sum != MEM;
					if (corrected)
					{
						double Scale;
						Scale = MEM;
						Scale /= Sum;
						Sum = 0;
						for (j = 0; j < Q; j++)
						{
							Sum += IV_Table[j * NTAB + ii] = (short)(IV_Table[j * NTAB + ii] * Scale + 0.5);
						}

						Sum -= MEM; /* Correction term. */

						int incr = Sum > 0 ? -1 : 1;

						for (j = 0; j < (Q == 0 || Sum == 0 ? 0 : 1); j++)
						{
							jj ^= 1;
							uint k = (uint)(jj != 0 ? Q / 2 + j / 2 : Q / 2 - j / 2);
							if (IV_Table[k * NTAB + ii] < MEM)
							{
								IV_Table[k * NTAB + ii] = (short)(IV_Table[k * NTAB + ii] + (incr));
								Sum += incr;
							}
						}
					}
				} while (corrected);
			}

			// -(Qn - 1) <= i <= (Qn - 1) 
			/* Fill in the gaps in the table. */
			uint QQ = Q << (LG - 1); //(i + Qn -1)
			for (ii = 0; ii < QQ; ii++)
			{
				IV_Table[QQ + ii] = IV_Table[QQ - ii];
			}

			uint b = (Q << LG) - 1;
			IV_Table[0] = IV_Table[b];
		}

		internal void Init(double beta)
		{
			A = beta;

			Q = (uint)Math.Ceiling(beta) << 1;
			Qn = -(int)((Q >> 1) - 1);

			uint QQ = Q << LG;
			if (QQ > IV_Table.Length)
			{
				IV_Table = new short[QQ];
			}
		}

		internal void Init(EmulatorCollection resamplingFilter, bool normalize = true)
		{
			double beta = resamplingFilter.FilterSupport;
			Init(beta);

			/* First calculate the possitive part of the table. */
			uint TableSize = (uint)(Q << (LG - 1)); //NOTE: Half of the Q * NTAB.
			for (uint i = 0; i < TableSize; i++)
			{
				double x = i / (double)NTAB;
				double w = resamplingFilter.Value(x);
				IV_Table[TableSize + i] = IV_Table[TableSize - i] = (short)(w * MEM);
			}


			/* Fill the first entry for half of the filter to use the NTABth entry. */
			uint n = (Q << LG) - 1;
			IV_Table[0] = IV_Table[n];

			if (normalize)
			{
				Normalize();
			}
		}
	}
}
