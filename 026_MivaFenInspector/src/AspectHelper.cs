/*
 * Parses a two-level table of DeploymentStream records from a stream and uses it to rewrite ushort
 * sequences. SortStub records the start position and reads header values and a list of first-level
 * offsets. It then parses an optional LineCollection and follows each offset to a second list of
 * offsets whose targets are DeploymentStream records, building nodeMap as a jagged array.
 * TestServer maps each input value through that LineCollection to a nodeMap row. When a record's
 * ViewDirectory matches the values that follow, it replaces the whole run with the record's
 * EditFunction.
 */
using System.Collections.Generic;
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F6 RID: 246
	internal class AspectHelper : ActivatorCollection
	{
		// Token: 0x0000545A File Offset: 0x0000365A
		public AspectHelper()
		{
		}

		// Token: 0x170001E7 RID: 487
		// (get) Token: 0x060003FE RID: 1022 RVA: 0x00018853 File Offset: 0x00016A53
		// (set) Token: 0x060003FF RID: 1023 RVA: 0x0001885B File Offset: 0x00016A5B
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

		// Token: 0x170001E8 RID: 488
		// (get) Token: 0x06000400 RID: 1024 RVA: 0x00018864 File Offset: 0x00016A64
		// (set) Token: 0x06000401 RID: 1025 RVA: 0x0001886C File Offset: 0x00016A6C
		internal DeploymentStream[][] OpenEmulator
		{
			get
			{
				return this.nodeMap;
			}
			set
			{
				this.nodeMap = value;
			}
		}

		// Token: 0x06000403 RID: 1027 RVA: 0x00018878 File Offset: 0x00016A78
		internal static AspectHelper SortStub(Stream logID)
		{
			// Every offset read below is added to this start position, so all offsets are relative
			// to the beginning of this table.
			long position = logID.Position;
			AspectHelper aspectHelper = new AspectHelper();
			int num = (int)RegistryProvider.TestXmlFile(logID, ref aspectHelper.lastUri);
			int num2 = (int)RegistryProvider.TestXmlFile(logID, ref aspectHelper.lastUri);
			ushort num3 = RegistryProvider.TestXmlFile(logID, ref aspectHelper.lastUri);
			ushort[] array = new ushort[(int)num3];
			RegistryProvider.RebuildToolbar(logID, array, ref aspectHelper.lastUri);
			// The LineCollection is parsed only when its offset num2 exceeds the ReplaceFile
			// threshold; otherwise parentUri stays null and TestServer returns its input
			// unchanged.
			bool flag = num2 > ConfigSetDomainLoader.ReplaceFile(1402507);
			if (flag)
			{
				long num4 = logID.Seek(position + (long)num2, (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402511));
				aspectHelper.parentUri = LineCollection.SortStub(logID);
			}
			aspectHelper.nodeMap = new DeploymentStream[(int)num3][];
			int num5 = ConfigSetDomainLoader.ReplaceFile(1402515);
			while (num5 < (int)num3)
			{
				// Each first-level offset leads to a count followed by that many second-level
				// offsets, which are read into array2.
				long num6 = logID.Seek(position + (long)((ulong)array[num5]), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402519));
				ushort num7 = RegistryProvider.TestXmlFile(logID, ref aspectHelper.lastUri);
				ushort[] array2 = new ushort[(int)num7];
				RegistryProvider.RebuildToolbar(logID, array2, ref aspectHelper.lastUri);
				aspectHelper.nodeMap[num5] = new DeploymentStream[(int)num7];
				int num8 = ConfigSetDomainLoader.ReplaceFile(1402523);
				while (num8 < (int)num7)
				{
					// Second-level offsets are relative to their first-level subtable, not to the
					// table start: with start 100, array[num5] = 20 and array2[num8] = 6, the seek
					// target is 126.
					long num9 = logID.Seek(position + (long)((ulong)array[num5]) + (long)((ulong)array2[num8]), (SeekOrigin)ConfigSetDomainLoader.ReplaceFile(1402527));
					aspectHelper.nodeMap[num5][num8] = DeploymentStream.SortStub(logID);
					num8 += ConfigSetDomainLoader.ReplaceFile(1402531);
				}
				num5 += ConfigSetDomainLoader.ReplaceFile(1402535);
			}
			return aspectHelper;
		}

		// Token: 0x06000404 RID: 1028 RVA: 0x00018845 File Offset: 0x00016A45
		internal override bool DetachStream(int logID)
		{
			return this.parentUri.DetachStream(logID);
		}

		// Token: 0x06000405 RID: 1029 RVA: 0x00018A00 File Offset: 0x00016C00
		internal override ushort[] TestServer(params ushort[] logID)
		{
			List<ushort> list = new List<ushort>();
			// With no LineCollection there is nothing to look values up in, so the same input
			// array is returned.
			bool flag = this.parentUri != null;
			ushort[] result;
			if (flag)
			{
				for (int i = 0; i < logID.Length; i++)
				{
					int num = this.parentUri.OpenFile((int)logID[i]);
					// OpenFile maps the current value to a row of nodeMap; a negative or too-large
					// row number leaves the value copied unchanged.
					bool flag2 = num >= 0 && num < this.nodeMap.Length;
					if (flag2)
					{
						DeploymentStream[] array = this.nodeMap[num];
						bool flag3 = false;
						for (int j = 0; j < array.Length; j++)
						{
							int num2 = 0;
							int num3 = i + 1;
							// Compares the record's ViewDirectory against the values after
							// position i, stopping at the first mismatch or at the end of either
							// array.
							while (num3 < logID.Length && num2 < array[j].ViewDirectory.Length && logID[num3] == array[j].ViewDirectory[num2])
							{
								num3++;
								num2++;
							}
							// Only a full match counts, and the first matching record in the row
							// wins. Example: input [a, b, c], where a maps to a row holding a
							// record with ViewDirectory [b, c] and EditFunction 99, gives [99].
							// Here i advances by 2 and the for loop adds 1, which skips b and c.
							bool flag4 = num2 == array[j].ViewDirectory.Length;
							if (flag4)
							{
								flag3 = true;
								list.Add((ushort)array[j].EditFunction);
								i += num2;
								break;
							}
						}
						bool flag5 = !flag3;
						if (flag5)
						{
							// No record matched, so the current value is kept and matching resumes
							// at the next value.
							list.Add(logID[i]);
						}
					}
					else
					{
						list.Add(logID[i]);
					}
				}
				logID = list.ToArray();
			}
			result = logID;
			return result;
		}

		// Token: 0x060003FD RID: 1021 RVA: 0x00018ACC File Offset: 0x00016CCC
		public override string ToString()
		{
			return TextFileTokenDomainLoader.CloneDialog(102933);
		}

		// Token: 0x04000C1A RID: 3098
		private LineCollection parentUri;

		// Token: 0x04000C1B RID: 3099
		private DeploymentStream[][] nodeMap;
	}
}
