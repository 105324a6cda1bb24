/*
 * Parses a set of subtables that all share one type code and hands each one to the parser for that
 * type. SortStub first lets HideReference fill the inherited header fields userDataHandle
 * (offsets) and messageCache (type code). It then follows every offset from the table start.
 * DetachStream asks the parsed subtables in turn, and Test always reports true.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F2 RID: 242
	internal class MenuItemConverter : ServerOptions
	{
		// Token: 0x060003E9 RID: 1001 RVA: 0x00004C18 File Offset: 0x00002E18
		internal MenuItemConverter()
		{
		}

		// Token: 0x170001DF RID: 479
		// (get) Token: 0x060003EA RID: 1002 RVA: 0x0001848A File Offset: 0x0001668A
		internal ActivatorCollection[] ViewPath
		{
			get
			{
				return this.lastSession;
			}
		}

		// Token: 0x060003EC RID: 1004 RVA: 0x00018494 File Offset: 0x00016694
		internal static MenuItemConverter SortStub(Stream logID, int firstContainer, AssemblyConverter nodeInstance)
		{
			long position = logID.Position;
			MenuItemConverter menuItemConverter = new MenuItemConverter();
			bool flag = firstContainer > ConfigSetDomainLoader.ReplaceFile(1401995);
			if (flag)
			{
				bool flag2 = position + (long)firstContainer > logID.Length;
				// NavigatePlugin records, through a comparison with a ReplaceFile value, whether
				// the declared length firstContainer would run past the end of the stream.
				menuItemConverter.NavigatePlugin = (flag2 ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(1401999);
			}
			// Must run before the array is sized, since userDataHandle supplies both the number of
			// subtables and their offsets.
			MenuItemConverter.HideReference(menuItemConverter, logID);
			menuItemConverter.lastSession = new ActivatorCollection[menuItemConverter.userDataHandle.Length];
			for (int i = ConfigSetDomainLoader.ReplaceFile(1402003); i < menuItemConverter.userDataHandle.Length; i += ConfigSetDomainLoader.ReplaceFile(1402015))
			{
				// Offsets are relative to position, the start of this table.
				long num = logID.Seek(position + (long)((ulong)menuItemConverter.userDataHandle[i]), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402007));
				ushort num2 = menuItemConverter.messageCache;
				ushort num3 = num2;
				// messageCache does not change inside the loop, so every entry is parsed by the
				// same parser. The code minus a ReplaceFile base selects one of nine cases; for
				// example, a difference of 2 selects TeltanexCollection. Any other difference
				// leaves the entry null.
				switch (num3 - ConfigSetDomainLoader.ReplaceFile(1402011))
				{
				case 0:
					menuItemConverter.lastSession[i] = ReferenceSite.SortStub(logID);
					break;
				case 1:
					menuItemConverter.lastSession[i] = EmulatorManager.SortStub(logID);
					break;
				case 2:
					menuItemConverter.lastSession[i] = TeltanexCollection.SortStub(logID);
					break;
				case 3:
					menuItemConverter.lastSession[i] = ConditionEditor.SortStub(logID);
					break;
				case 4:
					menuItemConverter.lastSession[i] = AddinManager.SortStub(logID);
					break;
				case 5:
					menuItemConverter.lastSession[i] = DeploymentList.SortStub(logID);
					break;
				case 6:
					menuItemConverter.lastSession[i] = MenuService.SortStub(logID, null);
					break;
				case 7:
					menuItemConverter.lastSession[i] = XmlFileOptions.SortStub(logID, null);
					break;
				case 8:
				{
					ushort num4;
					// Only this parser receives the AssemblyConverter; its out value is dropped.
					menuItemConverter.lastSession[i] = XmlFileList.SortStub(logID, nodeInstance, out num4);
					break;
				}
				}
			}
			return menuItemConverter;
		}

		// Token: 0x060003ED RID: 1005 RVA: 0x00018636 File Offset: 0x00016836
		internal override bool Test()
		{
			return true;
		}

		// Token: 0x060003EE RID: 1006 RVA: 0x0001863C File Offset: 0x0001683C
		internal override bool DetachStream(int logID)
		{
			bool flag = false;
			// Stops at the first subtable that returns true; with no subtables the result is
			// false.
			for (int i = 0; i < this.lastSession.Length; i++)
			{
				flag = this.lastSession[i].DetachStream(logID);
				bool flag2 = flag;
				if (flag2)
				{
					break;
				}
			}
			return flag;
		}

		// Token: 0x060003ED RID: 1005 RVA: 0x0001863C File Offset: 0x0001683C
		public override string ToString()
		{
			string text = TextFileTokenDomainLoader.CloneDialog(102269);
			return text;
		}

		// Token: 0x04000C04 RID: 3076
		private ActivatorCollection[] lastSession;
	}
}
