/*
 * Builds a short lookup table over indices 0 to maxValue from a curve, then remaps buffers through
 * it. The constructor rejects a profile whose SortDevice is non-zero, takes the curve from
 * StoreOptions.ReduceDeployment and subtracts offset from every entry. Both SortDevice overloads
 * grow the target's ResolvePane array when it is too short and map idCache × timerMap elements,
 * clamping each to the table's range.
 */
namespace MivaFen.Xamarin.iOS {
	class PaneDesigner {
		internal virtual void SortDevice(MenuItemHelper source, MenuItemHelper target)
		{
			int[] src = (int[])source.ResolvePane;
			int[] dstData = (int[])target.ResolvePane;

			if (dstData == null || dstData.Length < src.Length) {
				dstData = new int[src.Length];
				target.ResolvePane = dstData;
			}

			target.rootKeywords = source.rootKeywords;
			target.previousCancel = source.previousCancel;
			target.idCache = source.idCache;
			target.timerMap = source.timerMap;
			target.handlerCache = source.handlerCache;
			target.firstMessage = source.firstMessage;

			// Lookup

			for (int i = 0; i < source.idCache * source.timerMap; i++) {
				int p = src[i];
				if (p < 0)
					p = 0;
				else if (p > maxIndex)
					p = maxIndex;
				dstData[i] = lookupTable[p];
			}
		}

		internal virtual void SortDevice(ConditionSettings source, ConditionSettings target)
		{
			double[] src = (double[])source.ResolvePane;
			double[] dstData = (double[])target.ResolvePane;

			if (dstData == null || dstData.Length < src.Length) {
				dstData = new double[src.Length];
				target.ResolvePane = dstData;

				// Here the shape fields are copied only when a new array is allocated; a target
				// whose array is already long enough keeps its own fields.
				target.rootKeywords = source.rootKeywords;
				target.previousCancel = source.previousCancel;
				target.idCache = source.idCache;
				target.timerMap = source.timerMap;
				target.handlerCache = source.handlerCache;
				target.firstMessage = source.firstMessage;
			}

			for (int i = 0; i < source.idCache * source.timerMap; i++) {
				// The cast truncates toward zero, so 2.9 reads entry 2 and -0.5 reads entry 0.
				int p = (int)src[i];
				if (p < 0)
					p = 0;
				else if (p > maxIndex)
					p = maxIndex;
				dstData[i] = lookupTable[p];
			}
		}

		internal static readonly double timerMap = 3294.6;
		internal const double managerCache = 14.025;
		internal const double uriCache = 269.025;
		internal const double handlerInitialized = 0.4166666666666667;
		internal const double cancelPosition = 0.0031308;
		internal const double idCache = 12.92;
		private readonly int maxIndex;
		private readonly StoreOptions gammaCurve;
		private readonly short[] lookupTable;

		internal PaneDesigner(AssistantEditor profile, int maxValue, int offset)
		{
			if (profile.SortDevice != 0)
				throw new System.ArgumentException(ProcessSerializer.UnregisterClient(516823));

			this.maxIndex = maxValue;

			lookupTable = new short[maxValue + 1];

			gammaCurve = StoreOptions.ReduceDeployment(profile.firstMessage[0], maxValue + 1);

			// Both loops share i: the first stops at the first curve value above 0.0031308, and
			// every later index uses the power formula even if its curve value is smaller.
			int i = 0;
			for (; i <= maxValue; i++) {
				if (gammaCurve.idCache[i] > cancelPosition)
					break;

				// Linear part: a curve value of 0.001 gives floor(3.2946 + 0.5) = 3, minus offset.
				lookupTable[i] = (short)(System.Math.Floor(timerMap * gammaCurve.idCache[i] + 0.5) - offset);
			}
			// Power with exponent 1/2.4: a curve value of 1.0 gives floor(269.025 - 14.025 + 0.5)
			// = 255, minus offset.
			for (; i <= maxValue; i++)
				lookupTable[i] = (short)(System.Math.Floor(PaneDesigner.uriCache * System.Math.Pow(gammaCurve.idCache[i], PaneDesigner.handlerInitialized) - PaneDesigner.managerCache + 0.5) - offset);
		}
	}
}
