/*
 * Reads a small header and a byte block stored elsewhere in the stream, then leaves the stream
 * just after the header. SortStub reads two ushorts, a uint offset and a uint length. It jumps to
 * the block at nodeInstance plus that offset and copies at most the bytes that remain. It then
 * seeks back so the caller can keep reading sequentially.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000ED RID: 237
	internal class IconService : RegistryProvider
	{
		// Token: 0x060003D1 RID: 977 RVA: 0x00017E80 File Offset: 0x00016080
		internal IconService()
		{
			this.queryList = ConfigSetDomainLoader.ReplaceFile(1400359);
		}

		// Token: 0x170001D6 RID: 470
		// (get) Token: 0x060003D2 RID: 978 RVA: 0x00017E90 File Offset: 0x00016090
		internal ushort UnregisterToolbar
		{
			get
			{
				return this.activePath;
			}
		}

		// Token: 0x170001D7 RID: 471
		// (get) Token: 0x060003D3 RID: 979 RVA: 0x00017E98 File Offset: 0x00016098
		internal ushort ProcessOutline
		{
			get
			{
				return this.userDataInitialized;
			}
		}

		// Token: 0x170001D8 RID: 472
		// (get) Token: 0x060003D4 RID: 980 RVA: 0x00017EA0 File Offset: 0x000160A0
		// (set) Token: 0x060003D5 RID: 981 RVA: 0x00017EA8 File Offset: 0x000160A8
		internal byte[] FindMenu
		{
			get
			{
				return this.activeWindow;
			}
			set
			{
				this.activeWindow = value;
			}
		}

		// Token: 0x060003D7 RID: 983 RVA: 0x00017EC4 File Offset: 0x000160C4
		internal static IconService SortStub(Stream logID, uint firstContainer, uint nodeInstance)
		{
			long position = logID.Position;
			IconService iconService = new IconService();
			bool flag = firstContainer > (uint)ConfigSetDomainLoader.ReplaceFile(1400343);
			if (flag)
			{
				// Tests whether the declared extent firstContainer would run past the end of the
				// stream; NavigatePlugin records the outcome through a comparison with a
				// ReplaceFile value.
				bool flag2 = (long)((ulong)firstContainer) + position > logID.Length;
				iconService.NavigatePlugin = (flag2 ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1400347);
			}
			iconService.activePath = RegistryProvider.TestXmlFile(logID, ref iconService.lastUri);
			iconService.userDataInitialized = RegistryProvider.TestXmlFile(logID, ref iconService.lastUri);
			uint num = RegistryProvider.PublishOutline(logID, ref iconService.lastUri);
			uint num2 = RegistryProvider.PublishOutline(logID, ref iconService.lastUri);
			long position2 = logID.Position;
			// nodeInstance and num are both uint, so their sum is computed in uint and wraps past
			// 4294967295 before being widened to long.
			long num3 = logID.Seek((long)(nodeInstance + num), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1400351));
			// Clamps the block length to what the stream still holds: with Length 1000, a seek to
			// 900 and a declared length of 300, only 100 bytes are allocated and requested.
			long available = logID.Length - logID.Position;
			if (available < 0L)
			{
				available = 0L;
			}
			if ((long)((ulong)num2) > available)
			{
				num2 = (uint)available;
			}
			iconService.activeWindow = new byte[num2];
			// Read may return fewer bytes than requested; bytes it does not fill keep the zero
			// that new byte[] gives them.
			int num4 = logID.Read(iconService.activeWindow, ConfigSetDomainLoader.ReplaceFile(1400355), (int)num2);
			// Restoring position2 puts the stream back just after the header, so the next parser
			// starts on the following field rather than after the byte block.
			logID.Position = position2;
			return iconService;
		}

		// Token: 0x04000BDB RID: 3035
		private ushort activePath;

		// Token: 0x04000BDC RID: 3036
		private ushort userDataInitialized;

		// Token: 0x04000BDD RID: 3037
		private byte[] activeWindow;
	}
}
