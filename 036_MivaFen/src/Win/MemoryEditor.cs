/*
 * A single-byte code page with one shared instance, created before the type is first used.
 */
namespace MivaFen.Win
{
	internal class MemoryEditor : DatabaseInvoker
	{
		internal MemoryEditor()
		{
			lockEnabled = ActivatorEditor.ConnectActivity(642819);
			// With this identity map, byte value i maps to character i of the string.
			for (int i = 0; i < versionEnabled.Length; i++)
			{
				versionEnabled[i] = (byte)i;
			}
			name = ActivatorEditor.ConnectActivity(73458);
		}

		private static MemoryEditor instance = new MemoryEditor();
		/// <summary>
		/// Gets the shared instance.
		/// </summary>
		internal static MemoryEditor RemoveAssistant
		{
			get
			{
				return instance;
			}
		}
	}
}
