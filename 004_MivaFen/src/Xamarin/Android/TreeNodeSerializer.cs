/*
 * Combines pairs of integer codes into a single code and reorders short runs of classified
 * elements. The constructor fixes the inherited flags and the two type settings. ResolveBitmap
 * first defers to StubQueue.AttachAspect and falls back to a hard-coded pair table. ChangePane
 * scans a range of the container's DisableOptions for the first three-element pattern, reports it
 * through BatchBuildCondition and swaps two of its elements.
 */
namespace MivaFen.Xamarin.Android
{
    internal class TreeNodeSerializer : FormOptions
    {
        internal TreeNodeSerializer()
        {
            outputList = false;
            activeCancel = false;
            optionsMap = false;
            reasonHeader = false;
            pathEnabled = false;
            lastName = false;
            parentValues = true;
            nextManager = false;
            nextOptions = true;
            containerCache = PageType.outputList;
            rootContainer = AssemblyCollection.containerCache;
        }

        /// <summary>
        /// Indexed by rootContainer minus 1488, so its 27 entries cover 1488 through 1514. A zero
        /// entry means that value has no combined code.
        /// </summary>
        private static int[] idList = {
            64304, 64305, 64306, 64307, 64308, 64309, 64310, 0,
            64312, 64313, 64314, 64315, 64316, 0, 64318, 0, 64320,
            64321, 0, 64323, 64324, 0, 64326, 64327, 64328, 64329,
            64330
        };

        /// <summary>
        /// Tries StubQueue.AttachAspect first. The table is consulted only when that call fails and
        /// EnableMenu.TestContext is false. The table is keyed by containerCache, then
        /// rootContainer. If nothing matches, result stays false and cancelEnabled keeps the value
        /// that AttachAspect wrote.
        /// </summary>
        internal override bool ResolveBitmap(ControlOptions versionCache, int rootContainer, int containerCache, out int cancelEnabled)
        {
            bool result = StubQueue.AttachAspect(versionCache, rootContainer, containerCache, out cancelEnabled);
            if (!result)
            {
                if (!versionCache.EnableMenu.TestContext)
                {
                    switch (containerCache)
                    {
                        case 1460:
                            if (rootContainer == 1497)
                            {
                                cancelEnabled = 64285; result = true;
                            }
                            break;
                        case 1463:
                            if (rootContainer == 1522)
                            {
                                cancelEnabled = 64287; result = true;
                            }
                            else if (rootContainer == 1488)
                            {
                                cancelEnabled = 64302; result = true;
                            }
                            break;
                        case 1464:
                            if (rootContainer == 1488)
                            {
                                cancelEnabled = 64303; result = true;
                            }
                            break;
                        case 1465:
                            if (rootContainer == 1493)
                            {
                                cancelEnabled = 64331; result = true;
                            }
                            break;
                        case 1468:
                            // For example, 1493 gives index 5 and code 64309 with result true,
                            // while 1495 gives index 7 and code 0 with result false.
                            if (rootContainer >= 1488L && rootContainer <= 1514)
                            {
                                cancelEnabled = idList[rootContainer - 1488]; result = cancelEnabled != 0;
                            }
                            else if (rootContainer == 64298)
                            {
                                cancelEnabled = 64300; result = true;
                            }
                            else if (rootContainer == 64299)
                            {
                                cancelEnabled = 64301; result = true;
                            }
                            break;
                        case 1471:
                            switch (rootContainer)
                            {
                                case 1489:
                                    cancelEnabled = 64332; result = true; break;
                                case 1499:
                                    cancelEnabled = 64333; result = true; break;
                                case 1508:
                                    cancelEnabled = 64334; result = true; break;
                            }
                            break;
                        case 1473:
                            // These entries chain with case 1468. Here 1473 on 1513 gives 64298,
                            // and 1468 on 64298 then gives 64300. The other order reaches the same
                            // code: 1468 on 1513 gives 64329 from idList, and 1473 on 64329 then
                            // gives 64300.
                            if (rootContainer == 1513)
                            {
                                cancelEnabled = 64298; result = true;
                            }
                            else if (rootContainer == 64329)
                            {
                                cancelEnabled = 64300; result = true;
                            }
                            break;
                        case 1474:
                            // This case mirrors 1473, so either order of pairing ends at 64301.
                            if (rootContainer == 1513)
                            {
                                cancelEnabled = 64299; result = true;
                            }
                            else if (rootContainer == 64329)
                            {
                                cancelEnabled = 64301; result = true;
                            }
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Slides a three-element window over indexes containerCache up to cancelEnabled,
        /// exclusive, and classifies each element with SearchAction. Only the first window matching
        /// 20 or 21, then 22 or 23, then 25 or 220 is handled.
        /// </summary>
        internal override void ChangePane(ViewSite versionCache, ActivatorSerializer rootContainer, int containerCache, int cancelEnabled)
        {
            DeviceEventArgs[] array = rootContainer.DisableOptions;

            // Starting two past containerCache keeps index i-2 inside the range. If the range
            // holds fewer than three elements, nothing changes.
            for (int i = containerCache + 2; i < cancelEnabled; i++)
            {
                int q1 = array[i - 2].SearchAction();
                int q2 = array[i - 1].SearchAction();
                int q3 = array[i].SearchAction();
                if ((q1 == 20 || q1 == 21) && (q2 == 22 || q2 == 23) && (q3 == 25 || q3 == 220))
                {
                    // BatchBuildCondition receives indexes i-1 and i+1 before elements i-1 and i
                    // are swapped. The method returns right after the swap, so later matches are
                    // left alone.
                    rootContainer.BatchBuildCondition(i - 1, i + 1);
                    DeviceEventArgs q = array[i];
                    array[i] = array[i - 1];
                    array[i - 1] = q;
                    return;
                }
            }
        }
    }
}
