/*
 * Marks at most one entry per group of a DriveResolver. Groups run from i to ResolveGroup(i).
 * Within a group, the first entry whose AttachDirectory() is true gets RemoveTemplate 18, but only
 * if that entry and every entry before it in the group share a bit with the mask held in the
 * resolver's PageDesigner.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class ActivatorQueue : AddinConverter
	{
		public bool CheckVector(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap)
		{
			int activeValues2 = ((PageDesigner)activeValues.GeneratePlugin).activeValues;
			// A zero mask means no entry can match. Both exits return false, so the result never
			// reports a change.
			if (activeValues2 == 0)
			{
				return false;
			}
			FileProvider[] registerImage = keywordsMap.RegisterImage;
			int insertOutline = keywordsMap.InsertOutline;
			int i = 0;
			int num = (insertOutline != 0) ? keywordsMap.ResolveGroup(0) : 0;
			while (i < insertOutline)
			{
				for (int j = i; j < num; j++)
				{
					// An entry with no bit in common with the mask ends the scan of its group, so
					// later entries in that group are not checked.
					if ((registerImage[j].ExtractDeployment & activeValues2) == 0)
					{
						break;
					}
					if (registerImage[j].AttachDirectory())
					{
						registerImage[j].RemoveTemplate = 18;
						break;
					}
				}
				i = num;
				num = keywordsMap.ResolveGroup(i);
			}
			return false;
		}
	}
}
