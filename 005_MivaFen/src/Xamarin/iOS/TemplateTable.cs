/*
 * In each group [i, ResolveGroup(i)) of the DriveResolver, sets RemoveTemplate to 22 on the first
 * entry whose AttachDirectory() is true. Other entries are left as they are, and the method always
 * returns false.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class TemplateTable : AddinConverter
	{
		public bool CheckVector(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap)
		{
			FileProvider[] registerImage = keywordsMap.RegisterImage;
			int insertOutline = keywordsMap.InsertOutline;
			int i = 0;
			int num = (insertOutline != 0) ? keywordsMap.ResolveGroup(0) : 0;
			while (i < insertOutline)
			{
				// The break limits the change to one entry per group. A group with no such entry
				// is unchanged.
				for (int j = i; j < num; j++)
				{
					if (registerImage[j].AttachDirectory())
					{
						registerImage[j].RemoveTemplate = 22;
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
