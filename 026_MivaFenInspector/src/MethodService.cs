/*
 * A small immutable record of a name and two numbers, with 41 shared predefined instances and a
 * tolerance-based lookup over them. ExitEditor tests whether both numbers lie within a tolerance
 * of given values. FreeSolution runs that test against each predefined instance in declaration
 * order with activeManager as the tolerance, returning the first hit or else a new unnamed-list
 * instance. Equals and GetHashCode use only the two numbers, never the name, so lookups and
 * hash-based collections treat same-numbered instances alike. All static values come from
 * TextFileTokenDomainLoader and ConfigSetDomainLoader, which must be usable when the type is first
 * touched.
 */
using System;

namespace MivaFen.Inspector
{
    public class MethodService
    {
        /// <summary>
        /// The name: used by ToString and DisconnectTreeNode, but ignored by Equals, GetHashCode
        /// and ExitEditor.
        /// </summary>
        private string logID;
        /// <summary>
        /// First number: tested first in both Equals and ExitEditor, so a mismatch here decides the
        /// result before the second number is looked at.
        /// </summary>
        private double firstContainer;
        /// <summary>
        /// Second number: consulted only once the first number has matched.
        /// </summary>
        private double nodeInstance;

        /// <summary>
        /// Stores the three values as given; nothing in the class writes the fields later, so an
        /// instance never changes after construction.
        /// </summary>
        public MethodService(string logID, double firstContainer, double nodeInstance)
        {
            this.logID = logID;
            this.firstContainer = firstContainer;
            this.nodeInstance = nodeInstance;
        }

        /// <summary>
        /// FreeSolution tests these instances in exactly this order, so when two tolerance windows
        /// overlap, the earlier declaration wins. The fields are public and assignable, and
        /// FreeSolution reads them at call time, so replacing one changes lookup results.
        /// </summary>
        public static MethodService valuesID = new MethodService(TextFileTokenDomainLoader.CloneDialog(2541), ConfigSetDomainLoader.DetachDirectory(2916), ConfigSetDomainLoader.DetachDirectory(2924));
        public static MethodService windowList = new MethodService(TextFileTokenDomainLoader.CloneDialog(2546), ConfigSetDomainLoader.DetachDirectory(2932), ConfigSetDomainLoader.DetachDirectory(2940));
        public static MethodService idCache = new MethodService(TextFileTokenDomainLoader.CloneDialog(2551), ConfigSetDomainLoader.DetachDirectory(2948), ConfigSetDomainLoader.DetachDirectory(2956));
        public static MethodService lineEnabled = new MethodService(TextFileTokenDomainLoader.CloneDialog(2556), ConfigSetDomainLoader.DetachDirectory(2964), ConfigSetDomainLoader.DetachDirectory(2972));
        public static MethodService variableLength = new MethodService(TextFileTokenDomainLoader.CloneDialog(2561), ConfigSetDomainLoader.DetachDirectory(2980), ConfigSetDomainLoader.DetachDirectory(2988));
        public static MethodService lastFilter = new MethodService(TextFileTokenDomainLoader.CloneDialog(2566), ConfigSetDomainLoader.DetachDirectory(2996), ConfigSetDomainLoader.DetachDirectory(3004));
        public static MethodService logMap = new MethodService(TextFileTokenDomainLoader.CloneDialog(2571), ConfigSetDomainLoader.DetachDirectory(3012), ConfigSetDomainLoader.DetachDirectory(3020));
        public static MethodService rootAddress = new MethodService(TextFileTokenDomainLoader.CloneDialog(2576), ConfigSetDomainLoader.DetachDirectory(3028), ConfigSetDomainLoader.DetachDirectory(3036));
        public static MethodService lineLength = new MethodService(TextFileTokenDomainLoader.CloneDialog(2581), ConfigSetDomainLoader.DetachDirectory(3044), ConfigSetDomainLoader.DetachDirectory(3052));
        public static MethodService cancelEnabled = new MethodService(TextFileTokenDomainLoader.CloneDialog(2586), ConfigSetDomainLoader.DetachDirectory(3060), ConfigSetDomainLoader.DetachDirectory(3068));
        public static MethodService valuesSet = new MethodService(TextFileTokenDomainLoader.CloneDialog(2591), ConfigSetDomainLoader.DetachDirectory(3076), ConfigSetDomainLoader.DetachDirectory(3084));
        public static MethodService filterCollection = new MethodService(TextFileTokenDomainLoader.CloneDialog(2598), ConfigSetDomainLoader.DetachDirectory(3092), ConfigSetDomainLoader.DetachDirectory(3100));
        public static MethodService logCache = new MethodService(TextFileTokenDomainLoader.CloneDialog(2603), ConfigSetDomainLoader.DetachDirectory(3108), ConfigSetDomainLoader.DetachDirectory(3116));
        public static MethodService uriCount = new MethodService(TextFileTokenDomainLoader.CloneDialog(2608), ConfigSetDomainLoader.DetachDirectory(3124), ConfigSetDomainLoader.DetachDirectory(3132));
        public static MethodService rootWrapper = new MethodService(TextFileTokenDomainLoader.CloneDialog(2613), ConfigSetDomainLoader.DetachDirectory(3140), ConfigSetDomainLoader.DetachDirectory(3148));
        public static MethodService managerPosition = new MethodService(TextFileTokenDomainLoader.CloneDialog(2618), ConfigSetDomainLoader.DetachDirectory(3156), ConfigSetDomainLoader.DetachDirectory(3164));
        public static MethodService firstLog = new MethodService(TextFileTokenDomainLoader.CloneDialog(2623), ConfigSetDomainLoader.DetachDirectory(3172), ConfigSetDomainLoader.DetachDirectory(3180));
        public static MethodService childCancel = new MethodService(TextFileTokenDomainLoader.CloneDialog(2628), ConfigSetDomainLoader.DetachDirectory(3188), ConfigSetDomainLoader.DetachDirectory(3196));
        public static MethodService filterCache = new MethodService(TextFileTokenDomainLoader.CloneDialog(2633), ConfigSetDomainLoader.DetachDirectory(3204), ConfigSetDomainLoader.DetachDirectory(3212));
        public static MethodService wrapperEnabled = new MethodService(TextFileTokenDomainLoader.CloneDialog(2638), ConfigSetDomainLoader.DetachDirectory(3220), ConfigSetDomainLoader.DetachDirectory(3228));
        public static MethodService currentQuery = new MethodService(TextFileTokenDomainLoader.CloneDialog(2643), ConfigSetDomainLoader.DetachDirectory(3236), ConfigSetDomainLoader.DetachDirectory(3244));
        public static MethodService previousColor = new MethodService(TextFileTokenDomainLoader.CloneDialog(2648), ConfigSetDomainLoader.DetachDirectory(3252), ConfigSetDomainLoader.DetachDirectory(3260));
        public static MethodService outputSet = new MethodService(TextFileTokenDomainLoader.CloneDialog(2655), ConfigSetDomainLoader.DetachDirectory(3268), ConfigSetDomainLoader.DetachDirectory(3276));
        public static MethodService activeSyncObject = new MethodService(TextFileTokenDomainLoader.CloneDialog(2660), ConfigSetDomainLoader.DetachDirectory(3284), ConfigSetDomainLoader.DetachDirectory(3292));
        public static MethodService windowCollection = new MethodService(TextFileTokenDomainLoader.CloneDialog(2665), ConfigSetDomainLoader.DetachDirectory(3300), ConfigSetDomainLoader.DetachDirectory(3308));
        public static MethodService currentNames = new MethodService(TextFileTokenDomainLoader.CloneDialog(2670), ConfigSetDomainLoader.DetachDirectory(3316), ConfigSetDomainLoader.DetachDirectory(3324));
        public static MethodService syncObjectInstance = new MethodService(TextFileTokenDomainLoader.CloneDialog(2675), ConfigSetDomainLoader.DetachDirectory(3332), ConfigSetDomainLoader.DetachDirectory(3340));
        public static MethodService nameInstance = new MethodService(TextFileTokenDomainLoader.CloneDialog(2680), ConfigSetDomainLoader.DetachDirectory(3348), ConfigSetDomainLoader.DetachDirectory(3356));
        public static MethodService namesInstance = new MethodService(TextFileTokenDomainLoader.CloneDialog(2685), ConfigSetDomainLoader.DetachDirectory(3364), ConfigSetDomainLoader.DetachDirectory(3372));
        public static MethodService firstPropStore = new MethodService(TextFileTokenDomainLoader.CloneDialog(2690), ConfigSetDomainLoader.DetachDirectory(3380), ConfigSetDomainLoader.DetachDirectory(3388));
        public static MethodService previousContainer = new MethodService(TextFileTokenDomainLoader.CloneDialog(2695), ConfigSetDomainLoader.DetachDirectory(3396), ConfigSetDomainLoader.DetachDirectory(3404));
        public static MethodService activeQuery = new MethodService(TextFileTokenDomainLoader.CloneDialog(2700), ConfigSetDomainLoader.DetachDirectory(3412), ConfigSetDomainLoader.DetachDirectory(3420));
        public static MethodService logEnabled = new MethodService(TextFileTokenDomainLoader.CloneDialog(2705), ConfigSetDomainLoader.DetachDirectory(3428), ConfigSetDomainLoader.DetachDirectory(3436));
        public static MethodService categoryCount = new MethodService(TextFileTokenDomainLoader.CloneDialog(2712), ConfigSetDomainLoader.DetachDirectory(3444), ConfigSetDomainLoader.DetachDirectory(3452));
        public static MethodService namesLength = new MethodService(TextFileTokenDomainLoader.CloneDialog(2725), ConfigSetDomainLoader.DetachDirectory(3460), ConfigSetDomainLoader.DetachDirectory(3468));
        public static MethodService managerInitialized = new MethodService(TextFileTokenDomainLoader.CloneDialog(2736), ConfigSetDomainLoader.DetachDirectory(3476), ConfigSetDomainLoader.DetachDirectory(3484));
        public static MethodService parentCaption = new MethodService(TextFileTokenDomainLoader.CloneDialog(2751), ConfigSetDomainLoader.DetachDirectory(3492), ConfigSetDomainLoader.DetachDirectory(3500));
        public static MethodService cancelLength = new MethodService(TextFileTokenDomainLoader.CloneDialog(2764), ConfigSetDomainLoader.DetachDirectory(3508), ConfigSetDomainLoader.DetachDirectory(3516));
        public static MethodService fontDisposed = new MethodService(TextFileTokenDomainLoader.CloneDialog(2783), ConfigSetDomainLoader.DetachDirectory(3524), ConfigSetDomainLoader.DetachDirectory(3532));
        public static MethodService outputCache = new MethodService(TextFileTokenDomainLoader.CloneDialog(2794), ConfigSetDomainLoader.DetachDirectory(3540), ConfigSetDomainLoader.DetachDirectory(3548));
        public static MethodService addressAvailable = new MethodService(TextFileTokenDomainLoader.CloneDialog(2813), ConfigSetDomainLoader.DetachDirectory(3556), ConfigSetDomainLoader.DetachDirectory(3564));
        /// <summary>
        /// The tolerance FreeSolution passes to every comparison; it is read when FreeSolution
        /// runs, so its position after the instances in the static initialisers does not affect the
        /// lookup.
        /// </summary>
        public static double activeManager = ConfigSetDomainLoader.DetachDirectory(3572);

        public string DisconnectTreeNode
        {
            get
            {
                return logID;
            }
        }

        public double SplitMenu
        {
            get
            {
                return firstContainer;
            }
        }

        public double RebuildBookmark
        {
            get
            {
                return nodeInstance;
            }
        }

        /// <summary>
        /// Passes the name and both numbers to the CloneDialog(2495) format string as arguments 0,
        /// 1 and 2.
        /// </summary>
        public override string ToString()
        {
            return string.Format(TextFileTokenDomainLoader.CloneDialog(2495), logID, firstContainer, nodeInstance);
        }

        /// <summary>
        /// A null argument or any object that is not a MethodService yields the ReplaceFile(2880)
        /// constant as a bool, without comparing anything.
        /// </summary>
        public override bool Equals(object obj)
        {
            MethodService other = obj as MethodService;

            if (other == null)
            {
                return ConfigSetDomainLoader.ReplaceFile(2880) != 0;
            }
            else
            {
                // Differing first numbers return the ReplaceFile(2884) result; equal first numbers
                // return whether the second numbers are exactly equal. For example, (1.0, 2.0)
                // against (1.0, 2.0) passes the first test and yields true, whatever the names
                // are.
                return (firstContainer != other.firstContainer ? ConfigSetDomainLoader.ReplaceFile(2884) : nodeInstance == other.nodeInstance ? 1 : 0) != 0;
            }
        }

        public override int GetHashCode()
        {
            // Uses the same two numbers Equals compares, so equal instances hash alike. Each
            // scaled number is truncated toward zero by the int cast before the sum, so nearby
            // numbers can share a hash.
            return (int)(firstContainer * ConfigSetDomainLoader.DetachDirectory(2888)) + (int)(nodeInstance * ConfigSetDomainLoader.DetachDirectory(2896));
        }

        /// <summary>
        /// A null instance yields the ReplaceFile(2904) constant. Otherwise the instance's two
        /// numbers go to the three-argument overload, and firstContainer here acts as the
        /// tolerance, not a number to match.
        /// </summary>
        public bool ExitEditor(MethodService logID, double firstContainer)
        {
            if (logID == null)
            {
                return ConfigSetDomainLoader.ReplaceFile(2904) != 0;
            }
            else
            {
                return ExitEditor(logID.firstContainer, logID.nodeInstance, firstContainer);
            }
        }

        /// <summary>
        /// Here logID and firstContainer are the numbers to match, and the parameter nodeInstance
        /// is the tolerance, which shadows the field; the fields are reached through this. If the
        /// first number misses by more than the tolerance, the ReplaceFile(2912) result is returned
        /// without testing the second. Otherwise the second test's miss flag (1 or 0) is compared
        /// with ReplaceFile(2908). Both tests are written as !(diff &lt;= tolerance), so a NaN
        /// difference counts as a miss.
        /// </summary>
        public bool ExitEditor(double logID, double firstContainer, double nodeInstance)
        {
            // Example: with this.firstContainer 1.0, logID 1.05 and tolerance 0.1, |1.0 − 1.05| =
            // 0.05 ≤ 0.1, so the first test passes and the outcome rests on the second number.
            return (!(System.Math.Abs(this.firstContainer - logID) <= nodeInstance) ? ConfigSetDomainLoader.ReplaceFile(2912) : (!(System.Math.Abs(this.nodeInstance - firstContainer) <= nodeInstance) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2908) ? 1 : 0) != 0;
        }

        /// <summary>
        /// Returns the first predefined instance for which ExitEditor(logID, firstContainer,
        /// activeManager) is true, checking the instances in declaration order.
        /// </summary>
        public static MethodService FreeSolution(double logID, double firstContainer)
        {
            if (valuesID.ExitEditor(logID, firstContainer, activeManager))
            {
                return valuesID;
            }
            else if (windowList.ExitEditor(logID, firstContainer, activeManager))
            {
                return windowList;
            }
            else if (idCache.ExitEditor(logID, firstContainer, activeManager))
            {
                return idCache;
            }
            else if (lineEnabled.ExitEditor(logID, firstContainer, activeManager))
            {
                return lineEnabled;
            }
            else if (variableLength.ExitEditor(logID, firstContainer, activeManager))
            {
                return variableLength;
            }
            else if (lastFilter.ExitEditor(logID, firstContainer, activeManager))
            {
                return lastFilter;
            }
            else if (logMap.ExitEditor(logID, firstContainer, activeManager))
            {
                return logMap;
            }
            else if (rootAddress.ExitEditor(logID, firstContainer, activeManager))
            {
                return rootAddress;
            }
            else if (lineLength.ExitEditor(logID, firstContainer, activeManager))
            {
                return lineLength;
            }
            else if (cancelEnabled.ExitEditor(logID, firstContainer, activeManager))
            {
                return cancelEnabled;
            }
            else if (valuesSet.ExitEditor(logID, firstContainer, activeManager))
            {
                return valuesSet;
            }
            else if (filterCollection.ExitEditor(logID, firstContainer, activeManager))
            {
                return filterCollection;
            }
            else if (logCache.ExitEditor(logID, firstContainer, activeManager))
            {
                return logCache;
            }
            else if (uriCount.ExitEditor(logID, firstContainer, activeManager))
            {
                return uriCount;
            }
            else if (rootWrapper.ExitEditor(logID, firstContainer, activeManager))
            {
                return rootWrapper;
            }
            else if (managerPosition.ExitEditor(logID, firstContainer, activeManager))
            {
                return managerPosition;
            }
            else if (firstLog.ExitEditor(logID, firstContainer, activeManager))
            {
                return firstLog;
            }
            else if (childCancel.ExitEditor(logID, firstContainer, activeManager))
            {
                return childCancel;
            }
            else if (filterCache.ExitEditor(logID, firstContainer, activeManager))
            {
                return filterCache;
            }
            else if (wrapperEnabled.ExitEditor(logID, firstContainer, activeManager))
            {
                return wrapperEnabled;
            }
            else if (currentQuery.ExitEditor(logID, firstContainer, activeManager))
            {
                return currentQuery;
            }
            else if (previousColor.ExitEditor(logID, firstContainer, activeManager))
            {
                return previousColor;
            }
            else if (outputSet.ExitEditor(logID, firstContainer, activeManager))
            {
                return outputSet;
            }
            else if (activeSyncObject.ExitEditor(logID, firstContainer, activeManager))
            {
                return activeSyncObject;
            }
            else if (windowCollection.ExitEditor(logID, firstContainer, activeManager))
            {
                return windowCollection;
            }
            else if (currentNames.ExitEditor(logID, firstContainer, activeManager))
            {
                return currentNames;
            }
            else if (syncObjectInstance.ExitEditor(logID, firstContainer, activeManager))
            {
                return syncObjectInstance;
            }
            else if (nameInstance.ExitEditor(logID, firstContainer, activeManager))
            {
                return nameInstance;
            }
            else if (namesInstance.ExitEditor(logID, firstContainer, activeManager))
            {
                return namesInstance;
            }
            else if (firstPropStore.ExitEditor(logID, firstContainer, activeManager))
            {
                return firstPropStore;
            }
            else if (previousContainer.ExitEditor(logID, firstContainer, activeManager))
            {
                return previousContainer;
            }
            else if (activeQuery.ExitEditor(logID, firstContainer, activeManager))
            {
                return activeQuery;
            }
            else if (logEnabled.ExitEditor(logID, firstContainer, activeManager))
            {
                return logEnabled;
            }
            else if (categoryCount.ExitEditor(logID, firstContainer, activeManager))
            {
                return categoryCount;
            }
            else if (namesLength.ExitEditor(logID, firstContainer, activeManager))
            {
                return namesLength;
            }
            else if (managerInitialized.ExitEditor(logID, firstContainer, activeManager))
            {
                return managerInitialized;
            }
            else if (parentCaption.ExitEditor(logID, firstContainer, activeManager))
            {
                return parentCaption;
            }
            else if (cancelLength.ExitEditor(logID, firstContainer, activeManager))
            {
                return cancelLength;
            }
            else if (fontDisposed.ExitEditor(logID, firstContainer, activeManager))
            {
                return fontDisposed;
            }
            else if (outputCache.ExitEditor(logID, firstContainer, activeManager))
            {
                return outputCache;
            }
            else if (addressAvailable.ExitEditor(logID, firstContainer, activeManager))
            {
                return addressAvailable;
            }
            else
            {
                // The fallback object is not stored anywhere, so each miss allocates a new
                // instance named by CloneDialog(2526). Repeated misses with the same numbers give
                // distinct objects that Equals still reports equal unless a number is NaN.
                return new MethodService(TextFileTokenDomainLoader.CloneDialog(2526), logID, firstContainer);
            }
        }
    }
}
