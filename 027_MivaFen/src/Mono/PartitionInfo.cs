/*
 * Reorders the elements of a ClientManager segment by segment, keyed on each element's integer
 * ConnectAddin code. ClearPlugin runs LineDesigner.SortPane and passes each [start, end) segment
 * found through ConnectMemory to OpenPackage. OpenPackage moves elements and reports each moved
 * span through ReplaceSolution. ClearPlugin then recodes to 22 the first element in each segment
 * whose FormatPlugin() holds.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    internal class PartitionInfo : DeploymentProvider
    {
        /// <summary>
        /// Bit set of the codes 22–30, 33–35, 37–39 and 45–47 built with EnablePath, tested against
        /// FindContext of an element's code.
        /// </summary>
        private static readonly long activeUserData =
            OptionsTree.EnablePath(24) | OptionsTree.EnablePath(25) | OptionsTree.EnablePath(26) | OptionsTree.EnablePath(45) |
            OptionsTree.EnablePath(46) | OptionsTree.EnablePath(47) | OptionsTree.EnablePath(27) | OptionsTree.EnablePath(28) |
            OptionsTree.EnablePath(29) | OptionsTree.EnablePath(30) | OptionsTree.EnablePath(33) | OptionsTree.EnablePath(34) |
            OptionsTree.EnablePath(35) | OptionsTree.EnablePath(22) | OptionsTree.EnablePath(37) | OptionsTree.EnablePath(38) |
            OptionsTree.EnablePath(39) | OptionsTree.EnablePath(23);

        /// <summary>
        /// Only SortPane decides the return value.
        /// </summary>
        public bool ClearPlugin(DialogProvider activeUserData, OtfFont generatorHandle, ClientManager filterList)
        {
            var num = false;
            var num2 = 0;
            if (LineDesigner.SortPane(generatorHandle, filterList, 7, 1, 18, num2))
            {
                num = true;
            }

            var loadConnection = filterList.LoadConnection;
            var i = 0;
            // ConnectMemory(i) gives the end of the segment starting at i; an empty list skips the
            // loop.
            var num3 = loadConnection != 0 ? filterList.ConnectMemory(0) : 0;
            while (i < loadConnection)
            {
                OpenPackage(filterList, i, num3);
                i = num3;
                num3 = filterList.ConnectMemory(i);
            }

            var connectAddin2 = filterList.ConnectAddin;
            var loadConnection2 = filterList.LoadConnection;
            var j = 0;
            
            var num4 = loadConnection2 != 0 ? filterList.ConnectMemory(0) : 0;
            while (j < loadConnection2)
            {
                var num5 = j;
                while (num5 < num4)
                {
                    if (connectAddin2[num5].FormatPlugin())
                    {
                        connectAddin2[num5].ConnectAddin = 22;
                        // Only the first match per segment is recoded.
                        break;
                    }

                    num5++;
                }

                j = num4;
                num4 = filterList.ConnectMemory(j);
            }

            return num;
        }

        private void OpenPackage(ClientManager activeUserData, int generatorHandle, int filterList)
        {
            // Segments are reordered only when OptionsTree.FormatActivity of the first element's
            // low four OpenIcon bits hits SearchTemplate bit 0, 1, 2, 5 or 7.
            if ((OptionsTree.FormatActivity(activeUserData.ConnectAddin[generatorHandle].OpenIcon & 15) &
                 (OptionsTree.SearchTemplate(0) | OptionsTree.SearchTemplate(1) | OptionsTree.SearchTemplate(2) |
                  OptionsTree.SearchTemplate(5) | OptionsTree.SearchTemplate(7))) == 0L)
            {
                return;
            }

            var connectAddin = activeUserData.ConnectAddin;
            // A leading code-18 element is rotated forward to just before the first element that
            // is in the bit set or passes FormatActivity, or to the segment end if none does.
            if (connectAddin[generatorHandle].ConnectAddin == 18 && filterList - generatorHandle > 1)
            {
                int i;
                for (i = generatorHandle + 1; i < filterList; i++)
                {
                    var flag =
                        (OptionsTree.FindContext(connectAddin[i].ConnectAddin) & PartitionInfo.activeUserData) != 0L ||
                        FormatActivity(connectAddin[i]);
                    if (flag || i == filterList - 1)
                    {
                        if (flag)
                        {
                            // Stepping back leaves the flagged element in place: start 0, end 4,
                            // flag at 2 gives i = 1, so [A, B, C, D] becomes [B, A, C, D].
                            i--;
                        }

                        activeUserData.ReplaceSolution(generatorHandle, i + 1);
                        var contextSerializer = connectAddin[generatorHandle];
                        for (var j = 0; j <= i - generatorHandle - 1; j++)
                        {
                            connectAddin[generatorHandle + j] = connectAddin[generatorHandle + 1 + j];
                        }

                        connectAddin[i] = contextSerializer;
                        break;
                    }
                }
            }

            // num is the slot after the latest FormatActivity element, else the segment start.
            var num = generatorHandle;
            for (var i = generatorHandle; i < filterList; i++)
            {
                var num2 = OptionsTree.FormatActivity(connectAddin[i].ConnectAddin);
                if (FormatActivity(connectAddin[i]))
                {
                    num = i + 1;
                }
                else if ((num2 & (OptionsTree.SearchTemplate(22) | OptionsTree.SearchTemplate(23))) != 0L &&
                         connectAddin[i].ShowConfig() == 0 && num < i)
                {
                    // An element whose FormatActivity bits hit SearchTemplate 22 or 23 and whose
                    // ShowConfig() is zero is pulled back to num. num stays put, so from num 0,
                    // [X, Z1, Z2] becomes [Z1, X, Z2], then [Z2, Z1, X].
                    activeUserData.ReplaceSolution(num, i + 1);
                    var contextSerializer = connectAddin[i];
                    for (var j = i - num - 1; j >= 0; j--)
                    {
                        connectAddin[num + 1 + j] = connectAddin[num + j];
                    }

                    connectAddin[num] = contextSerializer;
                }
            }
        }

        /// <summary>
        /// Codes are compared directly here, not through OptionsTree bit sets.
        /// </summary>
        private bool FormatActivity(ContextSerializer activeUserData)
        {
            return ((activeUserData.ConnectAddin == 12 || activeUserData.ConnectAddin == 53) ||
                    activeUserData.ConnectAddin == 44) && !activeUserData.NavigateDomain();
        }
    }
}
