/*
 * Integer fixed-point helpers built from multiplies, shifts and masks, with shift amounts, masks,
 * weights and thresholds taken from PaneScopeAspectDesigner.HideSolution and one term in
 * FormatPackage from PaneScopeAspectDesigner.ReduceAspect. Small scalar helpers combine two
 * values, some by calling SplitBookmark and Join. OrderPackage and Publish unpack two packed
 * integers into four fields, weight and sum them field by field, and repack the result. The
 * three-component methods form a pipeline: CleanEditor and UncheckEmulator call IncreaseDatabase
 * with their two input triples swapped, and UncheckEmulator then passes that result, with its
 * first triple, to DeployProject. All methods are static and keep no state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Xml.XPath;

namespace MivaFen.Inspector
{
    internal class NetworkInfo {
        /// <summary>
        /// Returns x + (x &gt;&gt; k), where k is the value returned for the shift.
        /// </summary>
        internal static int AddProcess(int firstContainer) {
            return (firstContainer + (firstContainer >> PaneScopeAspectDesigner.HideSolution(43336)));
        }
        /// <summary>
        /// Multiplies the two values and shifts the product right; the product is formed in 32-bit
        /// int before the shift.
        /// </summary>
        internal static int BuildDomain(int firstContainer, int activeAddress) {
            return ((firstContainer * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43340));
        }
        /// <summary>
        /// Sums two products, each shifted right by its own returned amount.
        /// </summary>
        internal static int HideSolution(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) {
            return (((firstContainer * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43344)) + ((userDataDisposed * currentNode) >> PaneScopeAspectDesigner.HideSolution(43348)));
        }
        /// <summary>
        /// Treats firstContainer and userDataDisposed as packed values. Each of four fields is
        /// pulled out by shift and mask, multiplied by activeAddress or currentNode respectively,
        /// and shifted back, and the two contributions are added. Each field sum is narrowed to a
        /// byte, then the four bytes are shifted into place and added to form the result.
        /// </summary>
        internal static int OrderPackage(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) {
            byte rectDesc = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43352)) & PaneScopeAspectDesigner.HideSolution(43356)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43360)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43364)) & PaneScopeAspectDesigner.HideSolution(43368)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43372)));
            byte rectTemp25 = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43376)) & PaneScopeAspectDesigner.HideSolution(43380)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43384)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43388)) & PaneScopeAspectDesigner.HideSolution(43392)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43396)));
            byte rectRoot25 = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43400)) & PaneScopeAspectDesigner.HideSolution(43404)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43408)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43412)) & PaneScopeAspectDesigner.HideSolution(43416)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43420)));
            byte row = (byte)((((firstContainer & PaneScopeAspectDesigner.HideSolution(43424)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43428)) + (((userDataDisposed & PaneScopeAspectDesigner.HideSolution(43432)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43436)));
            return ((rectDesc << PaneScopeAspectDesigner.HideSolution(43440)) + (rectTemp25 << PaneScopeAspectDesigner.HideSolution(43444)) + (rectRoot25 << PaneScopeAspectDesigner.HideSolution(43448)) + row);
        }
        /// <summary>
        /// Performs the same field-by-field blend as OrderPackage, using its own set of shift and
        /// mask values.
        /// </summary>
        internal static int Publish(int firstContainer, int activeAddress, int userDataDisposed, int currentNode) {
            byte rectDesc = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43452)) & PaneScopeAspectDesigner.HideSolution(43456)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43460)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43464)) & PaneScopeAspectDesigner.HideSolution(43468)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43472)));
            byte rectTemp25 = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43476)) & PaneScopeAspectDesigner.HideSolution(43480)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43484)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43488)) & PaneScopeAspectDesigner.HideSolution(43492)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43496)));
            byte rectRoot25 = (byte)(((((firstContainer >> PaneScopeAspectDesigner.HideSolution(43500)) & PaneScopeAspectDesigner.HideSolution(43504)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43508)) + ((((userDataDisposed >> PaneScopeAspectDesigner.HideSolution(43512)) & PaneScopeAspectDesigner.HideSolution(43516)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43520)));
            byte row = (byte)((((firstContainer & PaneScopeAspectDesigner.HideSolution(43524)) * activeAddress) >> PaneScopeAspectDesigner.HideSolution(43528)) + (((userDataDisposed & PaneScopeAspectDesigner.HideSolution(43532)) * currentNode) >> PaneScopeAspectDesigner.HideSolution(43536)));
            return ((rectDesc << PaneScopeAspectDesigner.HideSolution(43540)) + (rectTemp25 << PaneScopeAspectDesigner.HideSolution(43544)) + (rectRoot25 << PaneScopeAspectDesigner.HideSolution(43548)) + row);
        }
        /// <summary>
        /// Multiplies firstContainer - activeAddress by userDataDisposed, adds activeAddress
        /// shifted left, and shifts the total right.
        /// </summary>
        internal static int ReduceAspect(int firstContainer, int activeAddress, int userDataDisposed) {
            return ((((firstContainer - activeAddress) * userDataDisposed) + (activeAddress << PaneScopeAspectDesigner.HideSolution(43552))) >> PaneScopeAspectDesigner.HideSolution(43556));
        }
        /// <summary>
        /// Multiplies the inputs and adds a returned value. It then adds that sum shifted right by
        /// one amount and shifts the total right by another. Join returns firstContainer +
        /// activeAddress minus this result.
        /// </summary>
        internal static int SplitBookmark(int firstContainer, int activeAddress) {
            int rect = firstContainer * activeAddress + PaneScopeAspectDesigner.HideSolution(43560), rectDesc = rect + (rect >> PaneScopeAspectDesigner.HideSolution(43564));
            return (rectDesc >> PaneScopeAspectDesigner.HideSolution(43568));
        }
        internal static int Join(int firstContainer, int activeAddress) {
            return (firstContainer + activeAddress - NetworkInfo.SplitBookmark(firstContainer, activeAddress));
        }
        /// <summary>
        /// Shifts activeAddress left, then picks a path from whether activeAddress exceeds a
        /// threshold. That test is turned into 1 or 0 and compared with another returned value,
        /// which decides which outcome takes which path. One path passes the shifted value to
        /// SplitBookmark. The other subtracts the value under the same key FormatPackage uses and
        /// passes it to Join.
        /// </summary>
        internal static int ToggleResource(int firstContainer, int activeAddress) {
            int secondValue = (activeAddress << PaneScopeAspectDesigner.HideSolution(43572));
            return ((activeAddress > PaneScopeAspectDesigner.HideSolution(43576) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(43580)) ? NetworkInfo.SplitBookmark(firstContainer, secondValue) : NetworkInfo.Join(firstContainer, secondValue - PaneScopeAspectDesigner.HideSolution(43688));
        }
        /// <summary>
        /// Replaces activeAddress by a returned value minus itself. It returns one fixed value when
        /// firstContainer equals a returned value, and another when the less-than flag matches a
        /// returned value. Otherwise it divides (weight * firstContainer + activeAddress) by
        /// activeAddress shifted left, with integer division truncating toward zero.
        /// </summary>
        internal static int ReplaceConnection(int firstContainer, int activeAddress) {
            activeAddress = PaneScopeAspectDesigner.HideSolution(43584) - activeAddress;
            return (firstContainer == PaneScopeAspectDesigner.HideSolution(43588)) ? PaneScopeAspectDesigner.HideSolution(43592) : ((firstContainer < activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(43596)) ? PaneScopeAspectDesigner.HideSolution(43600) : ((PaneScopeAspectDesigner.HideSolution(43604) * firstContainer + activeAddress) / (activeAddress << PaneScopeAspectDesigner.HideSolution(43608)));
        }
        /// <summary>
        /// Works like ReplaceConnection with the roles swapped: firstContainer is the value
        /// inverted against a returned value, and the general case subtracts the quotient from
        /// another returned value.
        /// </summary>
        internal static int DetachControl(int firstContainer, int activeAddress) {
            firstContainer = PaneScopeAspectDesigner.HideSolution(43612) - firstContainer;
            return (firstContainer == PaneScopeAspectDesigner.HideSolution(43616)) ? PaneScopeAspectDesigner.HideSolution(43620) : ((firstContainer < activeAddress ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(43624)) ? PaneScopeAspectDesigner.HideSolution(43628) : (PaneScopeAspectDesigner.HideSolution(43632) - ((PaneScopeAspectDesigner.HideSolution(43636) * firstContainer + activeAddress) / (activeAddress << PaneScopeAspectDesigner.HideSolution(43640))));
        }
        /// <summary>
        /// Branches on whether activeAddress is below a threshold. The low branch subtracts from
        /// firstContainer a nested SplitBookmark of terms built from both inputs. The other branch
        /// adds a SplitBookmark whose second argument is truncated to int, then reduced by
        /// firstContainer. Before truncation it comes from nested SplitBookmark calls when
        /// firstContainer is below another threshold, and otherwise from Math.Sqrt of a
        /// PaneScopeAspectDesigner.ReduceAspect value times firstContainer.
        /// </summary>
        internal static int FormatPackage(int firstContainer, int activeAddress) {
            return ((activeAddress < PaneScopeAspectDesigner.HideSolution(43644)) ? (firstContainer - NetworkInfo.SplitBookmark(NetworkInfo.SplitBookmark(PaneScopeAspectDesigner.HideSolution(43648) - (activeAddress << PaneScopeAspectDesigner.HideSolution(43652)), firstContainer), PaneScopeAspectDesigner.HideSolution(43656) - firstContainer)) :
                    (firstContainer + NetworkInfo.SplitBookmark((activeAddress << PaneScopeAspectDesigner.HideSolution(43684)) - PaneScopeAspectDesigner.HideSolution(43688),
                                         (int)((firstContainer < PaneScopeAspectDesigner.HideSolution(43660)) ? NetworkInfo.SplitBookmark(NetworkInfo.SplitBookmark(((firstContainer << PaneScopeAspectDesigner.HideSolution(43664)) - PaneScopeAspectDesigner.HideSolution(43668)), firstContainer) + PaneScopeAspectDesigner.HideSolution(43672), firstContainer) : Math.Sqrt(PaneScopeAspectDesigner.ReduceAspect(43676) * firstContainer)) - firstContainer)));
        }
        /// <summary>
        /// Forwards to IncreaseDatabase with the triples exchanged: currentNode, addressSet and
        /// queryHeader become the base values, and firstContainer, activeAddress and
        /// userDataDisposed become the targets whose weighted difference is applied.
        /// </summary>
        internal static void CleanEditor(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, out int addressMap, out int timer, out int managerInstance) {
            NetworkInfo.IncreaseDatabase(currentNode, addressSet, queryHeader, firstContainer, activeAddress, userDataDisposed, out addressMap, out timer, out managerInstance);
        }
        /// <summary>
        /// Makes the same swapped IncreaseDatabase call into temporaries. It then passes those
        /// three results to DeployProject with the original first triple, so their spread is
        /// rescaled by that triple's spread.
        /// </summary>
        internal static void UncheckEmulator(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, out int addressMap, out int timer, out int managerInstance) {
            int rectDesc, rectTemp25, rectRoot25;
            NetworkInfo.IncreaseDatabase(currentNode, addressSet, queryHeader, firstContainer, activeAddress, userDataDisposed, out rectDesc, out rectTemp25, out rectRoot25);
            NetworkInfo.DeployProject(rectDesc, rectTemp25, rectRoot25, firstContainer, activeAddress, userDataDisposed, out addressMap, out timer, out managerInstance);
        }
        /// <summary>
        /// Moves all three base values by one common offset: the weighted sum of target-minus-base
        /// differences plus a returned value, shifted right.
        /// </summary>
        internal static void IncreaseDatabase(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, out int addressMap, out int timer, out int managerInstance) {
            int rectDesc = (((currentNode - firstContainer) * PaneScopeAspectDesigner.HideSolution(43692)) + ((addressSet - activeAddress) * PaneScopeAspectDesigner.HideSolution(43696)) + ((queryHeader - userDataDisposed) * PaneScopeAspectDesigner.HideSolution(43700)) + PaneScopeAspectDesigner.HideSolution(43704)) >> PaneScopeAspectDesigner.HideSolution(43708);
            int rectTemp25 = firstContainer + rectDesc, rectRoot25 = activeAddress + rectDesc, row = userDataDisposed + rectDesc;
            // Computes the OR of the moved values, masks it and compares it unsigned against a
            // returned limit. Only when it exceeds that limit are the values pulled toward
            // cHeight, a weighted sum of the targets.
            if ((uint)((rectTemp25 | rectRoot25 | row) & PaneScopeAspectDesigner.HideSolution(43712)) > (uint)PaneScopeAspectDesigner.HideSolution(43716)) {
                int cHeight = (((currentNode * PaneScopeAspectDesigner.HideSolution(43720)) + (addressSet * PaneScopeAspectDesigner.HideSolution(43724)) + (queryHeader * PaneScopeAspectDesigner.HideSolution(43728)) + PaneScopeAspectDesigner.HideSolution(43732)) >> PaneScopeAspectDesigner.HideSolution(43736));
                int rectWidth, rectHeight;
                // An offset above the threshold sets the factor from the gap between cHeight and
                // the largest value. Otherwise the gap to the smallest value sets it.
                if (rectDesc > PaneScopeAspectDesigner.HideSolution(43740)) {
                    rectWidth = Math.Max(rectTemp25, Math.Max(rectRoot25, row));
                    rectHeight = ((PaneScopeAspectDesigner.HideSolution(43744) - cHeight) << PaneScopeAspectDesigner.HideSolution(43748)) / (rectWidth - cHeight);
                } else {
                    int min = Math.Min(rectTemp25, Math.Min(rectRoot25, row));
                    rectHeight = (cHeight << PaneScopeAspectDesigner.HideSolution(43752)) / (cHeight - min);
                }

                // Each value keeps cHeight as its centre and has its distance from it multiplied
                // by the factor, with a returned value added before the right shift.
                rectTemp25 = cHeight + ((((rectTemp25 - cHeight) * rectHeight) + PaneScopeAspectDesigner.HideSolution(43756)) >> PaneScopeAspectDesigner.HideSolution(43760));
                rectRoot25 = cHeight + ((((rectRoot25 - cHeight) * rectHeight) + PaneScopeAspectDesigner.HideSolution(43764)) >> PaneScopeAspectDesigner.HideSolution(43768));
                row = cHeight + ((((row - cHeight) * rectHeight) + PaneScopeAspectDesigner.HideSolution(43772)) >> PaneScopeAspectDesigner.HideSolution(43776));
            }

            addressMap = rectTemp25;
            timer = rectRoot25;
            managerInstance = row;
        }
        /// <summary>
        /// Rescales the first triple by the spread of the second. When all three of the first are
        /// equal there is no spread, and activeAddress is copied to every output, which also keeps
        /// the divisor below from being zero.
        /// </summary>
        internal static void DeployProject(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, out int addressMap, out int timer, out int managerInstance) {
            int orderPackage = Math.Min(firstContainer, Math.Min(activeAddress, userDataDisposed));
            int rectDesc = Math.Max(firstContainer, Math.Max(activeAddress, userDataDisposed));
            if (orderPackage == rectDesc) {
                addressMap = activeAddress;
                timer = activeAddress;
                managerInstance = activeAddress;
            } else {
                int rectTemp25 = Math.Min(currentNode, Math.Min(addressSet, queryHeader));
                int rectRoot25 = Math.Max(currentNode, Math.Max(addressSet, queryHeader));
                // Fixed-point ratio of the second triple's spread to the first's; spreads of 20
                // and 10 give 2 shifted left by the returned amount.
                int row = ((rectRoot25 - rectTemp25) << PaneScopeAspectDesigner.HideSolution(43780)) / (rectDesc - orderPackage);
                // cHeight is a weighted sum of the first triple, and each value's distance from it
                // is scaled by the ratio while cHeight itself stays put.
                int cHeight = ((firstContainer * PaneScopeAspectDesigner.HideSolution(43784)) + (activeAddress * PaneScopeAspectDesigner.HideSolution(43788)) + (userDataDisposed * PaneScopeAspectDesigner.HideSolution(43792)) + PaneScopeAspectDesigner.HideSolution(43796)) >> PaneScopeAspectDesigner.HideSolution(43800);
                int rectWidth = cHeight + ((((firstContainer - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43804)) >> PaneScopeAspectDesigner.HideSolution(43808));
                int rectHeight = cHeight + ((((activeAddress - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43812)) >> PaneScopeAspectDesigner.HideSolution(43816));
                int secondValue = cHeight + ((((userDataDisposed - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43820)) >> PaneScopeAspectDesigner.HideSolution(43824));
                // If the rescaled values fail the masked unsigned limit test, two candidate
                // factors are computed. lowScale comes from the smallest value when it is below
                // one threshold, and highScale from the largest when it is above another, each
                // falling back to a returned default. The smaller factor is then applied about
                // cHeight.
                if ((uint)((rectWidth | rectHeight | secondValue) & PaneScopeAspectDesigner.HideSolution(43828)) > (uint)PaneScopeAspectDesigner.HideSolution(43832)) {
                    int minValue = Math.Min(rectWidth, Math.Min(rectHeight, secondValue)), maxValue = Math.Max(rectWidth, Math.Max(rectHeight, secondValue));
                    int lowScale;
                    if (minValue < PaneScopeAspectDesigner.HideSolution(43836)) lowScale = (cHeight << PaneScopeAspectDesigner.HideSolution(43840)) / (cHeight - minValue); else lowScale = PaneScopeAspectDesigner.HideSolution(43844);
                    int highScale;
                    if (maxValue > PaneScopeAspectDesigner.HideSolution(43848)) highScale = ((PaneScopeAspectDesigner.HideSolution(43852) - cHeight) << PaneScopeAspectDesigner.HideSolution(43856)) / (maxValue - cHeight); else highScale = PaneScopeAspectDesigner.HideSolution(43860);
                    row = Math.Min(lowScale, highScale);
                    rectWidth = cHeight + ((((rectWidth - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43864)) >> PaneScopeAspectDesigner.HideSolution(43868));
                    rectHeight = cHeight + ((((rectHeight - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43872)) >> PaneScopeAspectDesigner.HideSolution(43876));
                    secondValue = cHeight + ((((secondValue - cHeight) * row) + PaneScopeAspectDesigner.HideSolution(43880)) >> PaneScopeAspectDesigner.HideSolution(43884));
                }
                // Assigns outputs only after the optional second scaling, so both paths set all
                // three out parameters.
                addressMap = rectWidth;
                timer = rectHeight;
                managerInstance = secondValue;
            }
        }
    }
}
