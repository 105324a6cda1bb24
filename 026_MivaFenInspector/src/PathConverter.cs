/*
 * Parses a table that maps an input value to a list of replacement values and applies it to ushort
 * sequences. SortStub reads two header ushorts and a list of offsets, then parses an optional
 * LineCollection at the offset held in dataCollection. It then reads an int list at each offset
 * into the jagged reasonSet. TestServer asks the LineCollection for each input's row and replaces
 * the value with that row's contents, so one value can become several values or none.
 */
using System.Collections.Generic;
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F7 RID: 247
	internal class PathConverter : ActivatorCollection
	{
		// Token: 0x0000545A File Offset: 0x0000365A
		public PathConverter()
		{
		}

		// Token: 0x170001E9 RID: 489
		// (get) Token: 0x06000407 RID: 1031 RVA: 0x00018B8B File Offset: 0x00016D8B
		// (set) Token: 0x06000408 RID: 1032 RVA: 0x00018B93 File Offset: 0x00016D93
		internal ushort AttachToolbox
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

		// Token: 0x170001EA RID: 490
		// (get) Token: 0x06000409 RID: 1033 RVA: 0x00018B9C File Offset: 0x00016D9C
		// (set) Token: 0x0600040A RID: 1034 RVA: 0x00018BA4 File Offset: 0x00016DA4
		internal ushort GenerateDomain
		{
			get
			{
				return this.dataCollection;
			}
			set
			{
				this.dataCollection = value;
			}
		}

		// Token: 0x170001EB RID: 491
		// (get) Token: 0x0600040B RID: 1035 RVA: 0x00018BAD File Offset: 0x00016DAD
		// (set) Token: 0x0600040C RID: 1036 RVA: 0x00018BB5 File Offset: 0x00016DB5
		internal LineCollection AddAspect
		{
			get
			{
				return this.parentUri;
			}
			set
			{
				this.parentUri = value;
			}
		}

		// Token: 0x170001EC RID: 492
		// (get) Token: 0x0600040D RID: 1037 RVA: 0x00018BBE File Offset: 0x00016DBE
		// (set) Token: 0x0600040E RID: 1038 RVA: 0x00018BC6 File Offset: 0x00016DC6
		internal int[][] DisposeComponent
		{
			get
			{
				return this.reasonSet;
			}
			set
			{
				this.reasonSet = value;
			}
		}

		// Token: 0x06000410 RID: 1040 RVA: 0x00018BD0 File Offset: 0x00016DD0
		internal static PathConverter SortStub(Stream logID)
		{
			// All offsets read below are relative to this position.
			long position = logID.Position;
			PathConverter pathConverter = new PathConverter();
			pathConverter.propStoreCollection = RegistryProvider.TestXmlFile(logID, ref pathConverter.lastUri);
			pathConverter.dataCollection = RegistryProvider.TestXmlFile(logID, ref pathConverter.lastUri);
			ushort num = RegistryProvider.TestXmlFile(logID, ref pathConverter.lastUri);
			ushort[] array = new ushort[(int)num];
			RegistryProvider.RebuildToolbar(logID, array, ref pathConverter.lastUri);
			// When dataCollection does not exceed the ReplaceFile threshold, parentUri stays null
			// and TestServer passes its input through unchanged.
			bool flag = pathConverter.dataCollection > ConfigSetDomainLoader.ReplaceFile(1402687);
			if (flag)
			{
				long num2 = logID.Seek(position + (long)((ulong)pathConverter.dataCollection), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402691));
				pathConverter.parentUri = LineCollection.SortStub(logID);
			}
			pathConverter.reasonSet = new int[(int)num][];
			// reasonSet gets one row per offset, including rows whose count is zero.
			for (int i = ConfigSetDomainLoader.ReplaceFile(1402695); i < (int)num; i += ConfigSetDomainLoader.ReplaceFile(1402703))
			{
				long num3 = logID.Seek(position + (long)((ulong)array[i]), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402699));
				ushort num4 = RegistryProvider.TestXmlFile(logID, ref pathConverter.lastUri);
				pathConverter.reasonSet[i] = new int[(int)num4];
				// Fills the row with num4 values read through the int[] overload of
				// RebuildToolbar.
				RegistryProvider.RebuildToolbar(logID, pathConverter.reasonSet[i], ref pathConverter.lastUri);
			}
			return pathConverter;
		}

		// Token: 0x06000411 RID: 1041 RVA: 0x00018845 File Offset: 0x00016A45
		internal override bool DetachStream(int logID)
		{
			return this.parentUri.DetachStream(logID);
		}

		// Token: 0x06000412 RID: 1042 RVA: 0x00018CCC File Offset: 0x00016ECC
		internal override ushort[] TestServer(params ushort[] logID)
		{
			ushort[] result;
			// Without the LineCollection there is no row lookup, so the same array is returned.
			if (this.parentUri != null)
			{
				List<ushort> list = new List<ushort>();
				for (int i = ConfigSetDomainLoader.ReplaceFile(1402707); i < logID.Length; i += ConfigSetDomainLoader.ReplaceFile(1402727))
				{
					int num = this.parentUri.OpenFile((int)logID[i]);
					// A value is expanded only when its row number passes this test, which bounds
					// it by reasonSet.Length; the other branch depends on ReplaceFile values.
					bool flag = (num < ConfigSetDomainLoader.ReplaceFile(1402711) ? ConfigSetDomainLoader.ReplaceFile(1402715) : (num < this.reasonSet.Length ? 1 : 0)) != 0;
					if (flag)
					{
						for (int j = ConfigSetDomainLoader.ReplaceFile(1402719); j < this.reasonSet[num].Length; j += ConfigSetDomainLoader.ReplaceFile(1402723))
						{
							// Each int is narrowed to ushort, so a value above 65535 wraps.
							// Example: input [5, 7], where 5 maps to row 0 holding [11, 12] and 7
							// maps outside the table, gives [11, 12, 7]. An empty row removes the
							// value.
							list.Add((ushort)this.reasonSet[num][j]);
						}
					}
					else
					{
						// Values that the LineCollection does not place in the table are kept as
						// they are.
						list.Add(logID[i]);
					}
				}
				logID = list.ToArray();
			}
			result = logID;
			return result;
		}

		// Token: 0x0600040F RID: 1039 RVA: 0x00018CFE File Offset: 0x00016EFE
		public override string ToString()
		{
			return TextFileTokenDomainLoader.CloneDialog(103176);
		}

		// Token: 0x04000C24 RID: 3108
		private ushort propStoreCollection;

		// Token: 0x04000C25 RID: 3109
		private ushort dataCollection;

		// Token: 0x04000C26 RID: 3110
		private LineCollection parentUri;

		// Token: 0x04000C27 RID: 3111
		private int[][] reasonSet;
	}
}
