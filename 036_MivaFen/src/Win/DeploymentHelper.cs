/*
 * Splits the integer values held by each CommandResolver into consecutive runs that share one
 * category, and returns one ResourceSite per run. UncheckActivator walks each resolver's
 * optionsPosition array and asks ConnectConfig for the category of every value, given the
 * resolver's direction. It closes a run whenever a non-neutral value's category differs from the
 * current one. The neutral category, MemoryHelper.previousUserData, never breaks a run and never
 * replaces the current category. State is reset between resolvers, so a run never spans two
 * resolvers.
 */
using System.Collections.Generic;
namespace MivaFen.Win
{
    internal class DeploymentHelper
    {
        public DeploymentHelper()
        {
        }
        internal static List<ResourceSite> UncheckActivator(List<CommandResolver> userDataCount)
        {
            var list1 = new List<ResourceSite>();
            // This is the category of the open run. It starts neutral, so the first value of each
            // resolver always joins the open run.
            MemoryHelper MemoryHelper1 = MemoryHelper.previousUserData;
            var int32List = new List<int>();
            for (int index1 = 0; index1 < userDataCount.Count; ++index1)
            {
                int[] position = userDataCount[index1].optionsPosition;
                for (int index2 = 0; index2 < position.Length; ++index2)
                {
                    MemoryHelper MemoryHelper2 = ConnectConfig(position[index2], userDataCount[index1].propStoreID);
                    // A value extends the open run when it is neutral, when the run has no
                    // category yet, or when its category matches. Example, not right-to-left,
                    // values 65 then 1488: 65 maps to propStoreID and joins the empty run. 1488
                    // maps to variableHandle, so the run [65] is emitted tagged propStoreID and a
                    // new run starts with 1488.
                    if (MemoryHelper2 == MemoryHelper.previousUserData || MemoryHelper1 == MemoryHelper.previousUserData || MemoryHelper2 == MemoryHelper1)
                    {
                        int32List.Add(position[index2]);
                    }
                    else
                    {
                        // The emitted run is tagged with the category that was current before this
                        // value. The first argument depends only on whether the resolver is
                        // right-to-left.
                        var functionStack = new FunctionStack(
                          userDataCount[index1].propStoreID == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? ConditionDesigner.eventName : ConditionDesigner.textFunction,
                          MemoryHelper1,
                          "");
                        var runList = new ResourceSite(int32List.ToArray(), functionStack);
                        list1.Add(runList);
                        int32List.Clear();
                        int32List.Add(position[index2]);
                    }
                    // Neutral values leave the current category in place, so leading neutral
                    // values take the category of the first categorised value after them.
                    if (MemoryHelper2 != MemoryHelper.previousUserData)
                        MemoryHelper1 = MemoryHelper2;
                }
                // Flushes this resolver's last open run. An empty optionsPosition still yields one
                // ResourceSite with an empty array and the neutral category.
                var functionStack1 = new FunctionStack(userDataCount[index1].propStoreID == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? ConditionDesigner.eventName : ConditionDesigner.textFunction, MemoryHelper1, "");
                var runList1 = new ResourceSite(int32List.ToArray(), functionStack1);
                list1.Add(runList1);
                int32List.Clear();
                MemoryHelper1 = MemoryHelper.previousUserData;
            }
            return list1;
        }

        /// <summary>
        /// Maps one value to a category using fixed inclusive ranges, checked top to bottom. 0 to
        /// 591 is neutral for right-to-left text and propStoreID otherwise. Any value outside every
        /// listed range, negatives included, returns the neutral previousUserData.
        /// </summary>
        private static MemoryHelper ConnectConfig(int userDataCount, Pdf.Graphics.Text.PdfTextDirection previousUserData)
        {
            MemoryHelper MemoryHelper = MemoryHelper.previousUserData;
            if (userDataCount >= 0 && userDataCount <= 591)
                MemoryHelper = previousUserData == Pdf.Graphics.Text.PdfTextDirection.RightToLeft ? MemoryHelper.previousUserData : MemoryHelper.propStoreID;
            else if (userDataCount >= 1424 && userDataCount <= 1535 || userDataCount >= 64256 && userDataCount <= 64335)
                MemoryHelper = MemoryHelper.variableHandle;
            else if (userDataCount >= 1536 && userDataCount <= 1791 || userDataCount >= 2160 && userDataCount <= 2207 || userDataCount >= 2208 && userDataCount <= 2303 || userDataCount >= 64336 && userDataCount <= 65023 || userDataCount >= 65136 && userDataCount <= 65279 || userDataCount >= 69312 && userDataCount <= 69375)
                MemoryHelper = MemoryHelper.lastVersion;
            else if (userDataCount >= 2304 && userDataCount <= 2431 || userDataCount >= 43232 && userDataCount <= 43263 || userDataCount >= 72448 && userDataCount <= 72543)
                MemoryHelper = MemoryHelper.firstHandler;
            else if (userDataCount >= 2432 && userDataCount <= 2559)
                MemoryHelper = MemoryHelper.activeColor;
            else if (userDataCount >= 2560 && userDataCount <= 2687)
                MemoryHelper = MemoryHelper.userDataInitialized;
            else if (userDataCount >= 2688 && userDataCount <= 2815)
                MemoryHelper = MemoryHelper.nextData;
            else if (userDataCount >= 2816 && userDataCount <= 2943)
                MemoryHelper = MemoryHelper.reasonHandle;
            else if (userDataCount >= 2944 && userDataCount <= 3071)
                MemoryHelper = MemoryHelper.optionsPosition;
            else if (userDataCount >= 3072 && userDataCount <= 3199)
                MemoryHelper = MemoryHelper.parentMessage;
            else if (userDataCount >= 3200 && userDataCount <= 3327)
                MemoryHelper = MemoryHelper.windowPosition;
            else if (userDataCount >= 3328 && userDataCount <= 3455)
                MemoryHelper = MemoryHelper.currentCaption;
            else if (userDataCount >= 3584 && userDataCount <= 3711)
                MemoryHelper = MemoryHelper.firstContainer;
            else if (userDataCount >= 3712 && userDataCount <= 3839)
                MemoryHelper = MemoryHelper.keywordsInitialized;
            else if (userDataCount >= 4096 && userDataCount <= 4255 || userDataCount >= 43616 && userDataCount <= 43647 || userDataCount >= 43488 && userDataCount <= 43519)
                MemoryHelper = MemoryHelper.categoryInitialized;
            else if (userDataCount >= 6016 && userDataCount <= 6143 || userDataCount >= 6624 && userDataCount <= 6655)
                MemoryHelper = MemoryHelper.uriCollection;
            return MemoryHelper;
        }
    }
}
