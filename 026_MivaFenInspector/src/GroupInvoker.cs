/*
 * Holds one optional ushort and up to two ViewOptions parsed from a stream. Callers decide through
 * SortStub's arguments which parts are present. The parts are read in a fixed order, so the
 * arguments must match the stream layout.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F4 RID: 244
	internal class GroupInvoker : RegistryProvider
	{
		// Token: 0x0000540B File Offset: 0x0000360B
		public GroupInvoker()
		{
		}

		// Token: 0x170001E1 RID: 481
		// (get) Token: 0x060003F1 RID: 1009 RVA: 0x000186E0 File Offset: 0x000168E0
		internal ushort ReduceActivator
		{
			get
			{
				return this.filterAvailable;
			}
		}

		// Token: 0x170001E2 RID: 482
		// (get) Token: 0x060003F2 RID: 1010 RVA: 0x000186E8 File Offset: 0x000168E8
		internal ViewOptions NavigateControl
		{
			get
			{
				return this.nextId;
			}
		}

		// Token: 0x170001E3 RID: 483
		// (get) Token: 0x060003F3 RID: 1011 RVA: 0x000186F0 File Offset: 0x000168F0
		internal ViewOptions InsertTemplate
		{
			get
			{
				return this.addressInstance;
			}
		}

		// Token: 0x060003F5 RID: 1013 RVA: 0x00018708 File Offset: 0x00016908
		internal static GroupInvoker SortStub(Stream logID, bool firstContainer, short nodeInstance, short valuesID)
		{
			GroupInvoker groupInvoker = new GroupInvoker();
			bool flag = firstContainer;
			if (flag)
			{
				// Read only when firstContainer is true; otherwise ReduceActivator keeps its
				// default of 0.
				groupInvoker.filterAvailable = RegistryProvider.TestXmlFile(logID, ref groupInvoker.lastUri);
			}
			// nodeInstance is a short widened to uint, so a negative value such as -1 becomes
			// 4294967295 and passes this comparison; the same holds for valuesID below.
			bool flag2 = (uint)nodeInstance > (uint)ConfigSetDomainLoader.ReplaceFile(1402343);
			if (flag2)
			{
				// The short is handed on to ViewOptions.UnregisterMenu together with the stream,
				// which continues from where the previous read stopped.
				groupInvoker.nextId = ViewOptions.UnregisterMenu(logID, nodeInstance);
			}
			bool flag3 = (uint)valuesID > (uint)ConfigSetDomainLoader.ReplaceFile(1402347);
			if (flag3)
			{
				groupInvoker.addressInstance = ViewOptions.UnregisterMenu(logID, valuesID);
			}
			return groupInvoker;
		}

		// Token: 0x04000C05 RID: 3077
		private ushort filterAvailable;

		// Token: 0x04000C06 RID: 3078
		private ViewOptions nextId;

		// Token: 0x04000C07 RID: 3079
		private ViewOptions addressInstance;
	}
}
