/*
 * Maps an input number to a stored ushort by subtracting a base value. EditFile reads the base
 * (activePath) and a count, then reads the array only when the read flag lastUri is set.
 * ReplacePlugin indexes that array with the input's distance from the base.
 */
using System.IO;



namespace MivaFen.Inspector
{
	// Token: 0x020000F1 RID: 241
	internal class FileHelper : ActivitySettings
	{
		// Token: 0x060003E6 RID: 998 RVA: 0x00018399 File Offset: 0x00016599
		internal FileHelper()
		{
			this.propStoreCollection = (ushort)ConfigSetDomainLoader.ReplaceFile(1401471);
		}

		// Token: 0x060003E7 RID: 999 RVA: 0x000183CC File Offset: 0x000165CC
		internal static FileHelper EditFile(Stream logID)
		{
			FileHelper fileHelper = new FileHelper();
			fileHelper.activePath = RegistryProvider.TestXmlFile(logID, ref fileHelper.lastUri);
			ushort num = RegistryProvider.TestXmlFile(logID, ref fileHelper.lastUri);
			// If lastUri is false after the header reads, uriEnabled is left null.
			bool flag = fileHelper.lastUri;
			if (flag)
			{
				fileHelper.uriEnabled = new ushort[(int)num];
				RegistryProvider.RebuildToolbar(logID, fileHelper.uriEnabled, ref fileHelper.lastUri);
			}
			return fileHelper;
		}

		// Token: 0x060003E8 RID: 1000 RVA: 0x00018440 File Offset: 0x00016640
		internal override int ReplacePlugin(int logID)
		{
			// Example: with activePath 40, an input of 43 gives index 3, and uriEnabled[3] is
			// returned when the array has more than three entries. The test's other branch is a
			// ReplaceFile comparison, and values that fail get a ReplaceFile fallback.
			int num = logID - (int)this.activePath;
			bool flag = (num < ConfigSetDomainLoader.ReplaceFile(1401459) ? ConfigSetDomainLoader.ReplaceFile(1401463) : (num < this.uriEnabled.Length ? 1 : 0)) != 0;
			int result;
			if (flag)
			{
				result = (int)this.uriEnabled[num];
			}
			else
			{
				result = ConfigSetDomainLoader.ReplaceFile(1401467);
			}
			return result;
		}

		// Token: 0x04000BFE RID: 3070
		private ushort activePath;

		// Token: 0x04000BFF RID: 3071
		private ushort[] uriEnabled;
	}
}
