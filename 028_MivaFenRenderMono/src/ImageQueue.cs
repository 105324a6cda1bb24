/*
 * Maps a code to finishText[c] when c is at most countText and returns zero otherwise; nothing
 * here sets the fields.
 */
namespace MivaFen.Render.Mono
{
	internal class ImageQueue
	{
		#region fields

		internal uint cutoffText;
		internal ushort[] startText;
		internal ushort[] finishText;
		internal uint countText;

		#endregion

		public ImageQueue()
		{

		}

		internal ushort FormatActivity(ushort c)
		{
			ushort mapped = 0;

			if (c <= countText)
			{
				mapped = finishText[c];
			}

			return mapped;
		}
	}
}
