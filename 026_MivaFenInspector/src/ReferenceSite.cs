/*
 * Reads a ushort type code at the start of a record and hands the stream to the matching subtype
 * parser. Code 9 goes to ComponentToken.FindActivator and code 10 to PluginScope.EditFile, each
 * starting from the start position plus 3. Any other code, or a failed read, returns null. The
 * protected fields let those parsers fill in the shared values, and DetachStream delegates to the
 * LineCollection.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F5 RID: 245
	internal class ReferenceSite : ActivatorCollection
	{
		// Token: 0x00005445 File Offset: 0x00003645
		public ReferenceSite()
		{
		}

		// Token: 0x170001E4 RID: 484
		// (get) Token: 0x060003F6 RID: 1014 RVA: 0x000187A6 File Offset: 0x000169A6
		// (set) Token: 0x060003F7 RID: 1015 RVA: 0x000187AE File Offset: 0x000169AE
		internal short AttachToolbox
		{
			get
			{
				return this.propStoreCollection;
			}
			set
			{
				this.propStoreCollection = value;
			}
		}

		// Token: 0x170001E5 RID: 485
		// (get) Token: 0x060003F8 RID: 1016 RVA: 0x000187B7 File Offset: 0x000169B7
		internal short BatchBuildView
		{
			get
			{
				return this.wrapperDisposed;
			}
		}

		// Token: 0x170001E6 RID: 486
		// (get) Token: 0x060003F9 RID: 1017 RVA: 0x000187BF File Offset: 0x000169BF
		internal LineCollection AddAspect
		{
			get
			{
				return this.parentUri;
			}
		}

		// Token: 0x060003FB RID: 1019 RVA: 0x000187D8 File Offset: 0x000169D8
		internal static ReferenceSite SortStub(Stream logID)
		{
			long position = logID.Position;
			ReferenceSite result = null;
			bool flag = false;
			ushort num = RegistryProvider.TestXmlFile(logID, ref flag);
			bool flag2 = flag;
			if (flag2)
			{
				// SeekOrigin.Begin makes the target absolute, so the subtype parser always starts
				// 3 bytes into the record, whatever the code read consumed.
				long num2 = logID.Seek(position + 3L, SeekOrigin.Begin);
				ushort num3 = num;
				ushort num4 = num3;
				if (num4 != 9)
				{
					if (num4 == 10)
					{
						result = PluginScope.EditFile(logID);
					}
				}
				else
				{
					result = ComponentToken.FindActivator(logID);
				}
			}
			return result;
		}

		// Token: 0x060003FC RID: 1020 RVA: 0x00018845 File Offset: 0x00016A45
		internal override bool DetachStream(int logID)
		{
			return this.parentUri.DetachStream(logID);
		}

		// Token: 0x04000C08 RID: 3080
		protected short propStoreCollection;

		// Token: 0x04000C09 RID: 3081
		protected short wrapperDisposed;

		// Token: 0x04000C0A RID: 3082
		protected LineCollection parentUri;
	}
}
