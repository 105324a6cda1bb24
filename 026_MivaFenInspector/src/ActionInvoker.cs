/*
 * Pairs a FunctionInvoker (DeleteServer) with a NodeScope (OrderWindow) in one RegistryProvider
 * node. Both properties are plain get/set wrappers over private fields with no checks, and the
 * node's text form comes from the FunctionInvoker alone.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F9 RID: 249
	internal class ActionInvoker : RegistryProvider
	{
		// Token: 0x060005FB RID: 1531 RVA: 0x000024A7 File Offset: 0x000006A7
		internal ActionInvoker()
		{
		}

		// Token: 0x170002A5 RID: 677
		// (get) Token: 0x060005FC RID: 1532 RVA: 0x0001DDAE File Offset: 0x0001BFAE
		// (set) Token: 0x060005FD RID: 1533 RVA: 0x0001DDB6 File Offset: 0x0001BFB6
		internal FunctionInvoker DeleteServer
		{
			get
			{
				return this.lineMap;
			}
			set
			{
				this.lineMap = value;
			}
		}

		// Token: 0x170002A6 RID: 678
		// (get) Token: 0x060005FE RID: 1534 RVA: 0x0001DDBF File Offset: 0x0001BFBF
		// (set) Token: 0x060005FF RID: 1535 RVA: 0x0001DDC7 File Offset: 0x0001BFC7
		internal NodeScope OrderWindow
		{
			get
			{
				return this.captionID;
			}
			set
			{
				this.captionID = value;
			}
		}

		// Token: 0x060005FB RID: 1531 RVA: 0x0001DDD0 File Offset: 0x0001BFD0
		public override string ToString()
		{
			// Delegates entirely to lineMap, so DeleteServer must be assigned before this object
			// is turned into text.
			return this.lineMap.ToString();
		}

		// Token: 0x04000E12 RID: 3602
		private FunctionInvoker lineMap;

		// Token: 0x04000E13 RID: 3603
		private NodeScope captionID;
	}
}
