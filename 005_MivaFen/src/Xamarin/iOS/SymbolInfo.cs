/*
 * Immutable pair of TeltanexInvoker values fixed at construction; SavePartition returns the min
 * one and DeployResource returns the max one.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	sealed class SymbolInfo
	{
		TeltanexInvoker optionMin;
		TeltanexInvoker optionMax;

		internal SymbolInfo(TeltanexInvoker min, TeltanexInvoker max)
		{
			this.optionMin = min;
			this.optionMax = max;
		}

		internal TeltanexInvoker SavePartition()
		{
			return optionMin;
		}

		internal TeltanexInvoker DeployResource()
		{
			return optionMax;
		}
	}
}
