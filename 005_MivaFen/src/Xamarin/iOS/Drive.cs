/*
 * Adjusts a MenuResolver only when the file's OpenPath, cast to ProcessQueue, has EditAspect set:
 * each entry whose SplitCommand is true gets ReduceOutline 9 or 8, and the resolver gains bit 24
 * (16777216) in lineHandle. False is returned on both paths.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class Drive : PathStream
    {
        public Drive()
        {
        }

        public bool DisconnectForm(FileInfo nodeInitialized, OtfFont nextData, MenuResolver childId)
        {
            if (!((ProcessQueue)nodeInitialized.OpenPath).EditAspect)
                return false;

            var sessionLength = childId.ReduceOutline;
            var reference = childId.SortContext;
            for (var containerSet = 0; containerSet < sessionLength; containerSet++)
            {
                if (reference[containerSet].SplitCommand())
                {
                    var syncObjectSet = reference[containerSet].ReplaceStore();
                    // Odd ReplaceStore values give 9 and even ones give 8: 5 gives 9, 4 gives 8,
                    // and -3 gives 9 since -3 % 2 is -1.
                    reference[containerSet].ReduceOutline = (byte)(syncObjectSet % 2 != 0 ? 9 : 8);
                    childId.lineHandle |= 16777216;
                }
            }

            return false;
        }
    }
}
