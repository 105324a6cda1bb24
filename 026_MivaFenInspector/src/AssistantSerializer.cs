/*
 * Reads a ushort count and then that many ConnectionSettings records in sequence, handing each one
 * the stream position taken before the count. A count of zero yields an empty array.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F3 RID: 243
	internal class AssistantSerializer : RegistryProvider
	{
		// Token: 0x0000540B File Offset: 0x0000360B
		public AssistantSerializer()
		{
		}

		// Token: 0x060003EE RID: 1006 RVA: 0x00018668 File Offset: 0x00016868
		internal static ConnectionSettings[] SortStub(Stream logID)
		{
			ConnectionSettings[] array = null;
			bool flag = false;
			uint position = (uint)logID.Position;
			ushort num = RegistryProvider.TestXmlFile(logID, ref flag);
			array = new ConnectionSettings[(int)num];
			for (ushort num2 = 0; num2 < num; num2 += 1)
			{
				array[(int)num2] = ConnectionSettings.SortStub(logID, position);
			}
			return array;
		}
	}
}
