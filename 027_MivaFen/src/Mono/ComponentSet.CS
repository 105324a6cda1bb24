using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ComponentSet : OtfTable
	{
		private int[] urlCount;
        private ushort generatorID;
        private int[] activeFont;
        private int[] handlerLength;
        private int[] lastReason;

		#region Internal properties

		internal int[] CleanPane
		{
			get
			{
				return urlCount;
			}
		}

		internal int[] OrderDirectory
		{
			get
			{
				return activeFont;
			}
		}

		internal int[] InsertPage
		{
			get
			{
				return handlerLength;
			}
		}

		internal int[] AddClient
		{
			get
			{
				return lastReason;
			}
		}
		#endregion

		internal static ComponentSet EditImage(Stream namesAvailable)
		{
			ComponentSet outlineHelper = new ComponentSet();

			ushort captionCache = OtfTable.EditAssembly(namesAvailable, ref outlineHelper.isValid);

			outlineHelper.urlCount = new int[captionCache];

			OtfTable.OrderActivity(namesAvailable, outlineHelper.urlCount, ref outlineHelper.isValid);

			outlineHelper.generatorID = OtfTable.EditAssembly(namesAvailable, ref outlineHelper.isValid);

            outlineHelper.activeFont = new int[outlineHelper.generatorID - 1];

            OtfTable.OrderActivity(namesAvailable, outlineHelper.activeFont, ref outlineHelper.isValid);

			ushort namesID = OtfTable.EditAssembly(namesAvailable, ref outlineHelper.isValid);

			outlineHelper.handlerLength = new int[namesID];

			OtfTable.OrderActivity(namesAvailable, outlineHelper.handlerLength, ref outlineHelper.isValid);

			ushort outputMap = OtfTable.EditAssembly(namesAvailable, ref outlineHelper.isValid);

			outlineHelper.lastReason = new int[outputMap * 2];

			OtfTable.OrderActivity(namesAvailable, outlineHelper.lastReason, ref outlineHelper.isValid);

			return outlineHelper;
		}
	}
}
