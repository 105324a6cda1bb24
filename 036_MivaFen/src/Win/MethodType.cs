/*
 * Builds context tables and reads multi-bit values one bit at a time.
 */
namespace MivaFen.Win
{
	internal class MethodType
	{
		internal static ConditionResolver CleanFunction(int bitCount)
		{
			int size = 1 << bitCount;
			return new ConditionResolver()
			{
				activeMessage = bitCount,
				nextReason = new byte[size]
			};
		}

		internal static int GenerateActivity(
		  ConditionResolver serializedData,
		  WindowProvider parentState,
		  ref int value)
		{
			byte[] contexts = serializedData.nextReason;
			int bitCount = serializedData.activeMessage;
			// Each decoded bit extends the prefix, which also selects that bit's context. Decoding
			// bits 1,0,1 with bitCount 3 gives prefixes 1, 3, 6, 13, and the result is 13 - 8 = 5.
			int prefix = 1;
			for (int index = 0; index < bitCount; ++index)
			{
				int bit = NodeCollection.GeneratePane(parentState, ref contexts[prefix]);
				prefix = prefix << 1 | bit;
			}
			int result = prefix - (1 << bitCount);
			value = result;
			return 0;
		}
	}
}
