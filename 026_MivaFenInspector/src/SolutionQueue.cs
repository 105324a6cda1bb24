/*
 * Reads a ushort count followed by that many ushort values into RebuildActivity, with both reads
 * sharing the inherited lastUri flag.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F0 RID: 240
	internal class SolutionQueue : RegistryProvider
	{
		// Token: 0x060003E1 RID: 993 RVA: 0x000024A7 File Offset: 0x000006A7
		internal SolutionQueue()
		{
		}

		// Token: 0x170001DC RID: 476
		// (get) Token: 0x060003E2 RID: 994 RVA: 0x0001832F File Offset: 0x0001652F
		// (set) Token: 0x060003E3 RID: 995 RVA: 0x00018337 File Offset: 0x00016537
		internal ushort[] RebuildActivity
		{
			get
			{
				return this.uriDisposed;
			}
			set
			{
				this.uriDisposed = value;
			}
		}

		// Token: 0x060003E5 RID: 997 RVA: 0x0001834C File Offset: 0x0001654C
		internal static SolutionQueue SortStub(Stream logID)
		{
			SolutionQueue solutionQueue = new SolutionQueue();
			ushort num = RegistryProvider.TestXmlFile(logID, ref solutionQueue.lastUri);
			// When the count does not exceed the ReplaceFile threshold, no array is allocated and
			// RebuildActivity stays null rather than empty.
			bool flag = num > ConfigSetDomainLoader.ReplaceFile(1400871);
			if (flag)
			{
				solutionQueue.uriDisposed = new ushort[(int)num];
				RegistryProvider.RebuildToolbar(logID, solutionQueue.uriDisposed, ref solutionQueue.lastUri);
			}
			return solutionQueue;
		}

		// Token: 0x04000BFD RID: 3069
		private ushort[] uriDisposed;
	}
}
