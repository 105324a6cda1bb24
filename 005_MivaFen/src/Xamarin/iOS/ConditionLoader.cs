/*
 * Rewrites a DriveResolver in three passes. First, BitmapSet.ConnectComponent tries to insert a
 * template entry for runs whose low nibble is 7. Next, CopyPackage reorders entries inside each
 * group [i, ResolveGroup(i)). Last, RemoveTemplate is set to 22 on the first entry of each group
 * whose AttachDirectory() is true. Only the insertion pass decides the returned value.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Tables.Layout.Feature;
namespace MivaFen.Xamarin.iOS
{
	internal class ConditionLoader : AddinConverter
	{
		/// <summary>
		/// Bit set over RemoveTemplate values, built by OR-ing DriveDesigner.OpenContext of each
		/// listed number. CopyPackage tests an entry against it through
		/// DriveDesigner.ReplaceToolbar.
		/// </summary>
		private static long activeValues = DriveDesigner.OpenContext(24) | DriveDesigner.OpenContext(25) | DriveDesigner.OpenContext(26) | DriveDesigner.OpenContext(45) | DriveDesigner.OpenContext(46) | DriveDesigner.OpenContext(47) | DriveDesigner.OpenContext(27) | DriveDesigner.OpenContext(28) | DriveDesigner.OpenContext(29) | DriveDesigner.OpenContext(30) | DriveDesigner.OpenContext(33) | DriveDesigner.OpenContext(34) | DriveDesigner.OpenContext(35) | DriveDesigner.OpenContext(22) | DriveDesigner.OpenContext(37) | DriveDesigner.OpenContext(38) | DriveDesigner.OpenContext(39) | DriveDesigner.OpenContext(23);

		public bool CheckVector(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap)
		{
			bool result = false;
			// Because this is 0 and not -1, ConnectComponent sets the template's GeneratePlugin to
			// 0.
			int activeValues2 = 0;
			if (BitmapSet.ConnectComponent(urlDisposed, keywordsMap, 7, 1, 18, activeValues2))
			{
				result = true;
			}
			FileProvider[] registerImage;
			int insertOutline = keywordsMap.InsertOutline;
			int num = 0;
			// With zero entries, both group loops are skipped and ResolveGroup is never called.
			int num2 = (insertOutline != 0) ? keywordsMap.ResolveGroup(0) : 0;
			while (num < insertOutline)
			{
				this.CopyPackage(keywordsMap, num, num2);
				num = num2;
				num2 = keywordsMap.ResolveGroup(num);
			}
			registerImage = keywordsMap.RegisterImage;
			int insertOutline2 = keywordsMap.InsertOutline;
			int i = 0;
			int num3 = (insertOutline2 != 0) ? keywordsMap.ResolveGroup(0) : 0;
			while (i < insertOutline2)
			{
				for (int j = i; j < num3; j++)
				{
					if (registerImage[j].AttachDirectory())
					{
						registerImage[j].RemoveTemplate = 22;
						break;
					}
				}
				i = num3;
				num3 = keywordsMap.ResolveGroup(i);
			}
			return result;
		}

		private void CopyPackage(DriveResolver activeValues, int urlDisposed, int keywordsMap)
		{
			// A group is reordered only when DisconnectWindow of its first entry's SaveProcess low
			// nibble hits TestIcon bit 0, 1, 2, 5 or 7. Other groups return untouched.
			if ((DriveDesigner.DisconnectWindow(activeValues.RegisterImage[urlDisposed].SaveProcess & 15) & (DriveDesigner.TestIcon(0) | DriveDesigner.TestIcon(1) | DriveDesigner.TestIcon(2) | DriveDesigner.TestIcon(5) | DriveDesigner.TestIcon(7) | 0)) == 0)
			{
				return;
			}
			FileProvider[] registerImage = activeValues.RegisterImage;
			// A first entry with RemoveTemplate 18 in a group of two or more entries is moved
			// later. It is placed just before the first following entry that is in the mask or
			// that DisconnectWindow accepts, or at the group's end if none is. Example, group
			// [0,4) with index 2 stopping: i drops to 1, entry 1 shifts to 0, and the old first
			// entry lands at 1. If index 1 stops, i becomes 0 and nothing moves.
			if (registerImage[urlDisposed].RemoveTemplate == 18 && keywordsMap - urlDisposed > 1)
			{
				for (int i = urlDisposed + 1; i < keywordsMap; i++)
				{
					bool flag = (DriveDesigner.ReplaceToolbar(registerImage[i].RemoveTemplate) & ConditionLoader.activeValues) != 0L || this.DisconnectWindow(registerImage[i]);
					if (flag || i == keywordsMap - 1)
					{
						if (flag)
						{
							i--;
						}
						// FormatPage receives the affected span [urlDisposed, i+1) before the
						// array is rearranged.
						activeValues.FormatPage(urlDisposed, i + 1);
						FileProvider fileProvider = registerImage[urlDisposed];
						for (int j = 0; j < i - urlDisposed; j++)
						{
							registerImage[urlDisposed + j] = registerImage[urlDisposed + 1 + j];
						}
						registerImage[i] = fileProvider;
						break;
					}
				}
			}
			// num is the slot just after the last entry DisconnectWindow accepted. A later entry
			// mapping to bit 22 or 23 with EnableNetwork() equal to 0 is moved back to that slot,
			// shifting the entries between one place right. Example, num 1 and i 3: the entry at 3
			// goes to 1, and entries 1 and 2 move to 2 and 3. num is not advanced after a move, so
			// a later such entry lands in front of one moved earlier.
			int num = urlDisposed;
			for (int i = urlDisposed; i < keywordsMap; i++)
			{
				int num2 = DriveDesigner.DisconnectWindow(registerImage[i].RemoveTemplate);
				if (this.DisconnectWindow(registerImage[i]))
				{
					num = i + 1;
				}
				else if ((num2 & (DriveDesigner.TestIcon(22) | DriveDesigner.TestIcon(23))) != 0 && registerImage[i].EnableNetwork() == 0 && num < i)
				{
					activeValues.FormatPage(num, i + 1);
					FileProvider fileProvider2 = registerImage[i];
					for (int j = i - num - 1; j >= 0; j--)
					{
						registerImage[num + 1 + j] = registerImage[num + j];
					}
					registerImage[num] = fileProvider2;
				}
			}
		}

		/// <summary>
		/// True for RemoveTemplate 12, 53 or 44 unless FormatDisk() is true.
		/// </summary>
		private bool DisconnectWindow(FileProvider activeValues)
		{
			return (activeValues.RemoveTemplate == 12 || activeValues.RemoveTemplate == 53 || activeValues.RemoveTemplate == 44) && !activeValues.FormatDisk();
		}
	}
}
