/*
 * Keeps a sequence of one-byte codes alongside a flat run of doubles, with a static table giving
 * how many doubles each code uses. Memory holds each array as a window, a start offset plus a live
 * count, and reads over it: min/max scans, a four-value extent check, a text dump and a slice
 * handed to ProjectLayout. AssistantSettings extends Memory as a growable writer: its appending
 * methods call NavigateDevice for room, then write values and one code, and a separately held pair
 * plus the last stored pair feed the relative variants. SortDisk copies the live windows into a
 * standalone Memory, and AddinSettings only holds two doubles.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Writer that appends codes and their values to the inherited arrays. It keeps a front gap
    /// before each window so FreeCommand can insert ahead of the first entry, and it keeps spare
    /// room at the end for appends.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AssistantSettings : Memory
    {
        /// <summary>
        /// Public byte constants 0 through 5. Inside this class's methods, parameters with the same
        /// names shadow them, so the method bodies read the arguments and never these constants.
        /// </summary>
        public const byte firstContainer = 0;

        public const byte activeAddress = 1;

        public const byte userDataDisposed = 2;

        public const byte currentNode = 3;

        public const byte addressSet = 4;

        public const byte queryHeader = 5;

        /// <summary>
        /// One half of a held pair that lives outside the arrays. AllocatePane, ClearDomain and the
        /// protected constructor set it, and DisconnectXmlFile adds it into the next appended pair
        /// and then resets it.
        /// </summary>
        private double addressMap;

        /// <summary>
        /// Other half of the held pair; it is always set and reset together with addressMap.
        /// </summary>
        private double timer;

        /// <summary>
        /// Reads lastColor at the live value count minus a fixed distance, without adding
        /// managerLength. The relative append methods use it as the x part of the last stored pair.
        /// The index must stay non-negative, so enough values must already be stored.
        /// </summary>
        private double CopyConfig => base.lastColor[base.valuesPosition - PaneScopeAspectDesigner.HideSolution(44072)];

        /// <summary>
        /// Companion of CopyConfig at a different fixed distance back, used as the y part of the
        /// last stored pair.
        /// </summary>
        private double RemoveEmulator => base.lastColor[base.valuesPosition - PaneScopeAspectDesigner.HideSolution(44076)];

        internal AssistantSettings()
        {
            // Both arrays start at table-given capacities. Allocate then resets the counters and
            // seeds the first code through ClearDomain(byte).
            lastColor = new double[PaneScopeAspectDesigner.HideSolution(44508)];
            userDataID = new byte[PaneScopeAspectDesigner.HideSolution(44512)];
            Allocate();
        }

        protected AssistantSettings(int firstContainer)
        {
            // Both arrays get the same capacity here, but codes and values are tracked
            // independently from then on.
            lastColor = new double[firstContainer];
            valuesPosition = PaneScopeAspectDesigner.HideSolution(44516);
            managerLength = PaneScopeAspectDesigner.HideSolution(44520);
            userDataID = new byte[firstContainer];
            lockAvailable = PaneScopeAspectDesigner.HideSolution(44524);
            handler = PaneScopeAspectDesigner.HideSolution(44528);
            // The held pair is reset to one value, so the two halves start out equal.
            addressMap = (timer = PaneScopeAspectDesigner.ReduceAspect(44532));
        }

        internal AssistantSettings(Memory firstContainer)
            : this()
        {
            // The counters set by this() are overridden before EnablePage appends, so the other
            // Memory's live window lands after whatever window these values define.
            valuesPosition = PaneScopeAspectDesigner.HideSolution(44540);
            lockAvailable = PaneScopeAspectDesigner.HideSolution(44544);
            EnablePage(firstContainer);
        }

        internal void ClearDomain()
        {
            // Resets the held pair and all four counters without touching array contents, so old
            // values stay in the arrays but fall outside the live windows.
            addressMap = PaneScopeAspectDesigner.ReduceAspect(44080);
            timer = PaneScopeAspectDesigner.ReduceAspect(44088);
            valuesPosition = PaneScopeAspectDesigner.HideSolution(44096);
            managerLength = PaneScopeAspectDesigner.HideSolution(44100);
            lockAvailable = PaneScopeAspectDesigner.HideSolution(44104);
            handler = PaneScopeAspectDesigner.HideSolution(44108);
        }

        internal void ClearDomain(byte firstContainer)
        {
            // Same reset as the overload without arguments. It can also seed the code store with
            // the given code and clear the value slots that code uses.
            addressMap = PaneScopeAspectDesigner.ReduceAspect(44112);
            timer = PaneScopeAspectDesigner.ReduceAspect(44120);
            valuesPosition = PaneScopeAspectDesigner.HideSolution(44128);
            managerLength = PaneScopeAspectDesigner.HideSolution(44132);
            // The comparison result is turned into 0 or 1 and checked against a table value, so
            // whether the clearing branch runs is decided by the table.
            if ((firstContainer > PaneScopeAspectDesigner.HideSolution(44136) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(44140))
            {
                // The live value count becomes the seeded code's entry in generatorCache.
                // Array.Clear then zeroes that many slots, so the first code starts with cleared
                // values.
                valuesPosition = generatorCache[firstContainer];
                Array.Clear(lastColor, PaneScopeAspectDesigner.HideSolution(44144), valuesPosition);
            }
            // The seed code is written at a fixed slot whatever the branch did. The code counters
            // set just after make that slot the live code window.
            userDataID[PaneScopeAspectDesigner.HideSolution(44148)] = firstContainer;
            lockAvailable = PaneScopeAspectDesigner.HideSolution(44152);
            handler = PaneScopeAspectDesigner.HideSolution(44156);
        }

        internal void Allocate()
        {
            ClearDomain((byte)PaneScopeAspectDesigner.HideSolution(44160));
        }

        private void NavigateDevice(int firstContainer, int activeAddress)
        {
            // Grows the value store when the front gap, the live values and the requested count
            // together would pass the array end; the new size adds a fixed amount, or the
            // requested count when that is larger, to the old length.
            if (managerLength + valuesPosition + firstContainer > lastColor.Length)
            {
                double[] grownValues = new double[lastColor.Length + Math.Max(PaneScopeAspectDesigner.HideSolution(44164), firstContainer)];
                // Buffer.BlockCopy works in bytes, so the start and length are value counts scaled
                // by a table factor. Only the live values move. They land at a fixed start, and
                // managerLength is reset so the old front gap is dropped. For example, with Length
                // 16, gap 2, 12 live values and 4 requested, 18 > 16 triggers the growth.
                Buffer.BlockCopy(lastColor, managerLength * PaneScopeAspectDesigner.HideSolution(44168), grownValues, PaneScopeAspectDesigner.HideSolution(44172), valuesPosition * PaneScopeAspectDesigner.HideSolution(44176));
                lastColor = grownValues;
                managerLength = PaneScopeAspectDesigner.HideSolution(44180);
            }
            if (handler + lockAvailable + activeAddress > userDataID.Length)
            {
                byte[] grownCodes = new byte[userDataID.Length + Math.Max(PaneScopeAspectDesigner.HideSolution(44184), activeAddress)];
                // Codes are single bytes, so the offsets and the length need no scaling here,
                // unlike the value copy above.
                Buffer.BlockCopy(userDataID, handler, grownCodes, PaneScopeAspectDesigner.HideSolution(44188), lockAvailable);
                userDataID = grownCodes;
                handler = PaneScopeAspectDesigner.HideSolution(44192);
            }
        }

        internal override void EnablePage(Memory firstContainer)
        {
            // Room is made for the other store's live counts first, because the two copies below
            // write past the current ends without checking.
            NavigateDevice(firstContainer.JoinFile, firstContainer.EditStub);
            // Copies only the other store's live values, starting at its own start offset, to just
            // past this store's gap plus live values.
            Buffer.BlockCopy(firstContainer.ListConfig, firstContainer.UpdateIcon * PaneScopeAspectDesigner.HideSolution(44196), lastColor, (managerLength + valuesPosition) * PaneScopeAspectDesigner.HideSolution(44200), firstContainer.JoinFile * PaneScopeAspectDesigner.HideSolution(44204));
            valuesPosition += firstContainer.JoinFile;
            // Codes are appended at handler + lockAvailable, which is directly after this store's
            // live codes.
            Buffer.BlockCopy(firstContainer.NavigateIcon, firstContainer.CheckTeltanex, userDataID, handler + lockAvailable, firstContainer.EditStub);
            lockAvailable += firstContainer.EditStub;
        }

        internal void SearchConnection()
        {
            // The live value count is checked first; when it does not pass the check, nothing is
            // removed.
            if (valuesPosition > PaneScopeAspectDesigner.HideSolution(44208))
            {
                // Drops the first live code by moving both start offsets forward. The value window
                // shrinks by the number of values that code uses in generatorCache, and the code
                // window shrinks by a fixed step.
                managerLength += generatorCache[userDataID[handler]];
                valuesPosition -= generatorCache[userDataID[handler]];
                handler += PaneScopeAspectDesigner.HideSolution(44212);
                lockAvailable -= PaneScopeAspectDesigner.HideSolution(44216);
            }
        }

        internal void FreeCommand(double firstContainer, double activeAddress)
        {
            // Writes a pair and one code into the front gaps by moving the start offsets backward.
            // There is no growth check, so managerLength and handler must already leave enough
            // room or the writes fall outside the arrays.
            managerLength -= PaneScopeAspectDesigner.HideSolution(44220);
            lastColor[managerLength] = firstContainer;
            lastColor[managerLength + PaneScopeAspectDesigner.HideSolution(44224)] = activeAddress;
            valuesPosition += PaneScopeAspectDesigner.HideSolution(44228);
            handler -= PaneScopeAspectDesigner.HideSolution(44232);
            userDataID[handler] = (byte)PaneScopeAspectDesigner.HideSolution(44236);
            lockAvailable += PaneScopeAspectDesigner.HideSolution(44240);
        }

        internal override void PrintNetwork()
        {
            // Appends a code that takes no values, so the value count is left unchanged after room
            // is checked.
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44244), PaneScopeAspectDesigner.HideSolution(44248));
            int codeIndex = lockAvailable;
            lockAvailable = codeIndex + PaneScopeAspectDesigner.HideSolution(44252);
            userDataID[codeIndex] = (byte)PaneScopeAspectDesigner.HideSolution(44256);
        }

        internal void AllocatePane(double firstContainer, double activeAddress)
        {
            // Only sets the held pair. Nothing is written to the arrays until DisconnectXmlFile
            // uses it.
            addressMap = firstContainer;
            timer = activeAddress;
        }

        internal void SortActivator(double firstContainer, double activeAddress)
        {
            // Appends two values and one code. Each index is read and then advanced, so the values
            // go in at the current end of the live window.
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44260), PaneScopeAspectDesigner.HideSolution(44264));
            int index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44268);
            lastColor[index] = firstContainer;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44272);
            lastColor[index] = activeAddress;
            index = lockAvailable;
            lockAvailable = index + PaneScopeAspectDesigner.HideSolution(44276);
            userDataID[index] = (byte)PaneScopeAspectDesigner.HideSolution(44280);
        }

        internal void ChangeNetwork(double firstContainer, double activeAddress)
        {
            // When the code store is short enough, or its last code matches a table code, the last
            // two values are overwritten in place. Otherwise a new pair and code are appended.
            if ((byte)(lockAvailable <= PaneScopeAspectDesigner.HideSolution(44284) ? PaneScopeAspectDesigner.HideSolution(44296) : (userDataID[lockAvailable - PaneScopeAspectDesigner.HideSolution(44288)] == PaneScopeAspectDesigner.HideSolution(44292) ? 1 : 0)) != 0)
            {
                // Like CopyConfig, this indexes by the live count without managerLength, so it
                // assumes the same layout as the relative readers.
                lastColor[valuesPosition - PaneScopeAspectDesigner.HideSolution(44300)] = firstContainer;
                lastColor[valuesPosition - PaneScopeAspectDesigner.HideSolution(44304)] = activeAddress;
            }
            else
            {
                SortActivator(firstContainer, activeAddress);
            }
        }

        internal void DisconnectXmlFile(double firstContainer, double activeAddress)
        {
            // C# evaluates the arguments before SortActivator runs, so CopyConfig and
            // RemoveEmulator read the previous last pair, not the one being added. The appended
            // pair is held pair + last pair + argument.
            SortActivator(addressMap + CopyConfig + firstContainer, timer + RemoveEmulator + activeAddress);
            // The held pair is used once per call: after it has been folded into the appended
            // pair, it is reset.
            addressMap = (timer = PaneScopeAspectDesigner.ReduceAspect(44308));
        }

        internal void InsertProject(double firstContainer, double activeAddress)
        {
            // Same layout as SortActivator (two values, one code) but with a different code from
            // the table.
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44316), PaneScopeAspectDesigner.HideSolution(44320));
            int index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44324);
            lastColor[index] = firstContainer;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44328);
            lastColor[index] = activeAddress;
            index = lockAvailable;
            lockAvailable = index + PaneScopeAspectDesigner.HideSolution(44332);
            userDataID[index] = (byte)PaneScopeAspectDesigner.HideSolution(44336);
        }

        internal void FindBuilder(double firstContainer, double activeAddress)
        {
            // Appends a pair measured from the last stored pair. For example, a last pair (10, 20)
            // with arguments (1, 2) stores (11, 22).
            InsertProject(CopyConfig + firstContainer, RemoveEmulator + activeAddress);
        }

        internal void PublishServer(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader)
        {
            // Six values and one code are appended in argument order, after a single room check
            // covers them all.
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44340), PaneScopeAspectDesigner.HideSolution(44344));
            int index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44348);
            lastColor[index] = firstContainer;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44352);
            lastColor[index] = activeAddress;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44356);
            lastColor[index] = userDataDisposed;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44360);
            lastColor[index] = currentNode;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44364);
            lastColor[index] = addressSet;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44368);
            lastColor[index] = queryHeader;
            index = lockAvailable;
            lockAvailable = index + PaneScopeAspectDesigner.HideSolution(44372);
            userDataID[index] = (byte)PaneScopeAspectDesigner.HideSolution(44376);
        }

        internal void GenerateResource(double firstContainer, double activeAddress, double userDataDisposed, double currentNode)
        {
            // Four values and one code are appended. SearchAction has the same shape and differs
            // only in which table entries give the sizes and the code.
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44380), PaneScopeAspectDesigner.HideSolution(44384));
            int index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44388);
            lastColor[index] = firstContainer;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44392);
            lastColor[index] = activeAddress;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44396);
            lastColor[index] = userDataDisposed;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44400);
            lastColor[index] = currentNode;
            index = lockAvailable;
            lockAvailable = index + PaneScopeAspectDesigner.HideSolution(44404);
            userDataID[index] = (byte)PaneScopeAspectDesigner.HideSolution(44408);
        }

        internal void SearchAction(double firstContainer, double activeAddress, double userDataDisposed, double currentNode)
        {
            NavigateDevice(PaneScopeAspectDesigner.HideSolution(44412), PaneScopeAspectDesigner.HideSolution(44416));
            int index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44420);
            lastColor[index] = firstContainer;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44424);
            lastColor[index] = activeAddress;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44428);
            lastColor[index] = userDataDisposed;
            index = valuesPosition;
            valuesPosition = index + PaneScopeAspectDesigner.HideSolution(44432);
            lastColor[index] = currentNode;
            index = lockAvailable;
            lockAvailable = index + PaneScopeAspectDesigner.HideSolution(44436);
            userDataID[index] = (byte)PaneScopeAspectDesigner.HideSolution(44440);
        }

        internal void QuoteView(double firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet, double queryHeader)
        {
            // Each pair builds on the previous one: the second adds its offsets to the first, and
            // the third to the second. With a last pair (10, 20) and arguments 1 to 6, it stores
            // (11, 22), (14, 26) and (19, 32).
            PublishServer(CopyConfig + firstContainer, RemoveEmulator + activeAddress, CopyConfig + firstContainer + userDataDisposed, RemoveEmulator + activeAddress + currentNode, CopyConfig + firstContainer + userDataDisposed + addressSet, RemoveEmulator + activeAddress + currentNode + queryHeader);
        }

        internal void DisposeActivator(double firstContainer, double activeAddress, double userDataDisposed, double currentNode)
        {
            // Turns a four-value form into the six-value form. The first new pair blends the last
            // stored pair with the first argument pair, and the second blends the second argument
            // pair with the first. All four weights and divisors come from the table, and the last
            // argument pair passes through unchanged as the final pair.
            double firstContainer2 = (CopyConfig + firstContainer * PaneScopeAspectDesigner.ReduceAspect(44444)) / PaneScopeAspectDesigner.ReduceAspect(44452);
            double activeAddress2 = (RemoveEmulator + activeAddress * PaneScopeAspectDesigner.ReduceAspect(44460)) / PaneScopeAspectDesigner.ReduceAspect(44468);
            double userDataDisposed2 = (userDataDisposed + firstContainer * PaneScopeAspectDesigner.ReduceAspect(44476)) / PaneScopeAspectDesigner.ReduceAspect(44484);
            double currentNode2 = (currentNode + activeAddress * PaneScopeAspectDesigner.ReduceAspect(44492)) / PaneScopeAspectDesigner.ReduceAspect(44500);
            PublishServer(firstContainer2, activeAddress2, userDataDisposed2, currentNode2, userDataDisposed, currentNode);
        }

        internal Memory SortDisk()
        {
            // The Memory constructor copies only the live windows into new arrays sized to fit
            // them exactly, so the snapshot stays separate from later writes to this store.
            return new Memory(lastColor, managerLength, valuesPosition, userDataID, handler, lockAvailable);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Memory
    {
        internal const int managerInstance = 8;

        /// <summary>
        /// One char per code, indexed by the code byte; ToString appends it after each code's
        /// values.
        /// </summary>
        internal static readonly char[] previousContainer;

        /// <summary>
        /// Number of values each code uses, indexed by the code byte. Every walk over the value
        /// window advances by these counts.
        /// </summary>
        internal static readonly int[] generatorCache;

        /// <summary>
        /// Code store. Live codes run from handler for lockAvailable entries.
        /// </summary>
        protected byte[] userDataID;

        protected int handler;

        protected int lockAvailable;

        /// <summary>
        /// Value store. Live values run from managerLength for valuesPosition entries.
        /// </summary>
        protected double[] lastColor;

        protected int managerLength;

        protected int valuesPosition;

        /// <summary>
        /// The accessors return the arrays themselves, not copies, so writes through them change
        /// this store.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] NavigateIcon => userDataID;

        public int CheckTeltanex => handler;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int EditStub => lockAvailable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] ListConfig => lastColor;

        public int UpdateIcon => managerLength;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int JoinFile => valuesPosition;

        internal Memory()
        {
            lastColor = null;
            valuesPosition = PaneScopeAspectDesigner.HideSolution(45118);
            managerLength = PaneScopeAspectDesigner.HideSolution(45122);
            userDataID = null;
            lockAvailable = PaneScopeAspectDesigner.HideSolution(45126);
            handler = PaneScopeAspectDesigner.HideSolution(45130);
        }

        internal Memory(double[] firstContainer, int activeAddress, int userDataDisposed, byte[] currentNode, int addressSet, int queryHeader)
        {
            // New arrays sized to the given counts. managerLength and handler are not assigned, so
            // they keep the C# default of 0 and the copies start at index 0.
            lastColor = new double[userDataDisposed];
            valuesPosition = userDataDisposed;
            Buffer.BlockCopy(firstContainer, activeAddress * PaneScopeAspectDesigner.HideSolution(45134), lastColor, PaneScopeAspectDesigner.HideSolution(45138), userDataDisposed * PaneScopeAspectDesigner.HideSolution(45142));
            userDataID = new byte[queryHeader];
            lockAvailable = queryHeader;
            Buffer.BlockCopy(currentNode, addressSet, userDataID, PaneScopeAspectDesigner.HideSolution(45146), queryHeader);
        }

        internal Memory(double[] firstContainer, byte[] activeAddress)
        {
            // Wraps the given arrays without copying and treats them as fully live, so later
            // writes through either reference are shared.
            lastColor = firstContainer;
            valuesPosition = firstContainer.Length;
            managerLength = PaneScopeAspectDesigner.HideSolution(45150);
            userDataID = activeAddress;
            lockAvailable = activeAddress.Length;
            handler = PaneScopeAspectDesigner.HideSolution(45154);
        }

        internal Memory(Memory firstContainer)
        {
            // Copies the other store's whole arrays, including any front gap or spare tail, and
            // treats every element as live. The source's start offsets are ignored.
            lastColor = new double[firstContainer.ListConfig.Length];
            valuesPosition = lastColor.Length;
            Buffer.BlockCopy(firstContainer.ListConfig, PaneScopeAspectDesigner.HideSolution(45158), lastColor, PaneScopeAspectDesigner.HideSolution(45162), firstContainer.ListConfig.Length * PaneScopeAspectDesigner.HideSolution(45166));
            userDataID = new byte[firstContainer.NavigateIcon.Length];
            lockAvailable = userDataID.Length;
            Buffer.BlockCopy(firstContainer.NavigateIcon, PaneScopeAspectDesigner.HideSolution(45170), userDataID, PaneScopeAspectDesigner.HideSolution(45174), firstContainer.NavigateIcon.Length);
        }

        static Memory()
        {
            // Both tables are filled by SplitBookmark from fixed positions. Every code byte used
            // elsewhere must be a valid index into them.
            char[] codeNames = new char[PaneScopeAspectDesigner.HideSolution(45178)];
            PaneScopeAspectDesigner.SplitBookmark(codeNames, 45182);
            previousContainer = codeNames;
            int[] valueCounts = new int[PaneScopeAspectDesigner.HideSolution(45195)];
            PaneScopeAspectDesigner.SplitBookmark(valueCounts, 45199);
            generatorCache = valueCounts;
        }

        internal void SaveActivator(ref double firstContainer, ref double activeAddress, ref double userDataDisposed, ref double currentNode)
        {
            // The four results start from fixed values and are then narrowed by scanning the live
            // values.
            firstContainer = PaneScopeAspectDesigner.ReduceAspect(44668);
            activeAddress = PaneScopeAspectDesigner.ReduceAspect(44676);
            userDataDisposed = PaneScopeAspectDesigner.ReduceAspect(44684);
            currentNode = PaneScopeAspectDesigner.ReduceAspect(44692);
            // Steps through the live window by a fixed stride. Entries at i feed the first and
            // third outputs (minimum and maximum), and entries at a fixed offset after i feed the
            // second and fourth.
            for (int i = managerLength; i < managerLength + valuesPosition; i += PaneScopeAspectDesigner.HideSolution(44716))
            {
                if (lastColor[i] < firstContainer)
                {
                    firstContainer = lastColor[i];
                }
                if (lastColor[i] > userDataDisposed)
                {
                    userDataDisposed = lastColor[i];
                }
                if (lastColor[i + PaneScopeAspectDesigner.HideSolution(44700)] < activeAddress)
                {
                    activeAddress = lastColor[i + PaneScopeAspectDesigner.HideSolution(44704)];
                }
                if (lastColor[i + PaneScopeAspectDesigner.HideSolution(44708)] > currentNode)
                {
                    currentNode = lastColor[i + PaneScopeAspectDesigner.HideSolution(44712)];
                }
            }
        }

        internal virtual void EnablePage(Memory firstContainer)
        {
            // Joins this store's whole arrays, including any front gap, with only the other
            // store's live window. For example, Length 10, managerLength 2 and 4 incoming values
            // give a new length of 14 and a live count of 12.
            double[] joinedValues = new double[lastColor.Length + firstContainer.JoinFile];
            Buffer.BlockCopy(lastColor, PaneScopeAspectDesigner.HideSolution(44720), joinedValues, PaneScopeAspectDesigner.HideSolution(44724), lastColor.Length * PaneScopeAspectDesigner.HideSolution(44728));
            Buffer.BlockCopy(firstContainer.ListConfig, firstContainer.UpdateIcon * PaneScopeAspectDesigner.HideSolution(44732), joinedValues, lastColor.Length * PaneScopeAspectDesigner.HideSolution(44736), firstContainer.JoinFile * PaneScopeAspectDesigner.HideSolution(44740));
            valuesPosition = lastColor.Length + firstContainer.JoinFile - managerLength;
            lastColor = joinedValues;
            byte[] joinedCodes = new byte[userDataID.Length + firstContainer.NavigateIcon.Length];
            Buffer.BlockCopy(userDataID, PaneScopeAspectDesigner.HideSolution(44744), joinedCodes, PaneScopeAspectDesigner.HideSolution(44748), userDataID.Length);
            Buffer.BlockCopy(firstContainer.NavigateIcon, firstContainer.CheckTeltanex, joinedCodes, userDataID.Length, firstContainer.EditStub);
            // The code count is figured the same way: everything after handler in the old array,
            // plus the incoming live codes.
            lockAvailable = userDataID.Length + firstContainer.EditStub - handler;
            userDataID = joinedCodes;
        }

        internal virtual void PrintNetwork()
        {
        }

        internal void HideTreeNode(ProjectLayout firstContainer)
        {
            // Uses a fixed skip taken from the table.
            HideTreeNode(firstContainer, PaneScopeAspectDesigner.HideSolution(44752));
        }

        internal void HideTreeNode(ProjectLayout firstContainer, int activeAddress)
        {
            // Hands over the shared array with the start moved forward by activeAddress values and
            // the count reduced to match, so ProjectLayout sees the live values minus that leading
            // skip.
            firstContainer.CopyConfig(lastColor, managerLength + activeAddress, valuesPosition - activeAddress);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] DeployRegistry()
        {
            // Tracks the extents of the pairs visited. The result is returned only if the code and
            // value pattern passes all the checks below; otherwise the result is null.
            double minX = PaneScopeAspectDesigner.ReduceAspect(44756);
            double minY = PaneScopeAspectDesigner.ReduceAspect(44764);
            double maxX = PaneScopeAspectDesigner.ReduceAspect(44772);
            double maxY = PaneScopeAspectDesigner.ReduceAspect(44780);
            // An empty code array returns null before any indexing. Otherwise the first live code
            // is compared with a table value and can also end the method early.
            if ((byte)(userDataID.Length == 0 ? PaneScopeAspectDesigner.HideSolution(44792) : (userDataID[handler] > (uint)PaneScopeAspectDesigner.HideSolution(44788) ? 1 : 0)) != 0)
            {
                return null;
            }
            int position = managerLength;
            // The first pair is read from the start of the live values and also kept as the
            // starting point for the closing checks.
            double x = lastColor[position];
            position += PaneScopeAspectDesigner.HideSolution(44796);
            double y = lastColor[position];
            position += PaneScopeAspectDesigner.HideSolution(44800);
            if (x < minX)
            {
                minX = x;
            }
            if (y < minY)
            {
                minY = y;
            }
            if (x > maxX)
            {
                maxX = x;
            }
            if (y > maxY)
            {
                maxY = y;
            }
            double startX = x;
            double startY = y;
            double nextX = PaneScopeAspectDesigner.ReduceAspect(44804);
            double nextY = PaneScopeAspectDesigner.ReduceAspect(44812);
            int sides = PaneScopeAspectDesigner.HideSolution(44820);
            int index = handler + PaneScopeAspectDesigner.HideSolution(44824);
            // Walks the following codes and reads one pair per code. A code matching the table
            // value ends the walk with null.
            while (index < handler + lockAvailable)
            {
                if ((userDataID[index] == PaneScopeAspectDesigner.HideSolution(44828) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(44832))
                {
                    return null;
                }
                nextX = lastColor[position];
                nextY = lastColor[position + PaneScopeAspectDesigner.HideSolution(44836)];
                if (nextX < minX)
                {
                    minX = nextX;
                }
                if (nextY < minY)
                {
                    minY = nextY;
                }
                if (nextX > maxX)
                {
                    maxX = nextX;
                }
                if (nextY > maxY)
                {
                    maxY = nextY;
                }
                // Each new pair is compared with the current pair through its x and y parts.
                // Depending on the table values, the step is either accepted (current pair moves
                // on and sides grows) or the method returns null.
                if ((byte)(!(x != nextX || y == nextY) ? PaneScopeAspectDesigner.HideSolution(44844) : (x == nextX ? PaneScopeAspectDesigner.HideSolution(44840) : (y == nextY ? 1 : 0))) != 0)
                {
                    x = nextX;
                    y = nextY;
                    sides += PaneScopeAspectDesigner.HideSolution(44848);
                }
                else
                {
                    return null;
                }
                position += PaneScopeAspectDesigner.HideSolution(44852);
                index += PaneScopeAspectDesigner.HideSolution(44856);
                // The walk stops early once the side count reaches a table target, leaving index
                // on the code that follows.
                if (sides == PaneScopeAspectDesigner.HideSolution(44860))
                {
                    break;
                }
            }
            // When the walk ends without the expected side count, or when no code remains after
            // it, the method returns null.
            if ((sides == PaneScopeAspectDesigner.HideSolution(44864) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(44868))
            {
                return null;
            }
            if (index == handler + lockAvailable)
            {
                return null;
            }
            bool isRectangle = (byte)PaneScopeAspectDesigner.HideSolution(44872) != 0;
            // The trailing code decides the outcome. For one table code, the current pair is
            // compared with the start pair, and the codes that follow (up to three ahead,
            // bounds-checked against the live end) decide whether the shape counts as closed.
            if (userDataID[index] == PaneScopeAspectDesigner.HideSolution(44876))
            {
                if ((byte)(!(x != startX || y == startY) ? PaneScopeAspectDesigner.HideSolution(44884) : (x == startX ? PaneScopeAspectDesigner.HideSolution(44880) : (y == startY ? 1 : 0))) != 0)
                {
                    bool atEnd = index + PaneScopeAspectDesigner.HideSolution(44888) == handler + lockAvailable;
                    bool flag2 = PaneScopeAspectDesigner.HideSolution(44892) != 0;
                    bool flag3 = PaneScopeAspectDesigner.HideSolution(44896) != 0;
                    bool flag4 = PaneScopeAspectDesigner.HideSolution(44900) != 0;
                    if ((atEnd ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(44904))
                    {
                        flag2 = (userDataID[index + PaneScopeAspectDesigner.HideSolution(44908)] != PaneScopeAspectDesigner.HideSolution(44912) ? PaneScopeAspectDesigner.HideSolution(44920) : (index + PaneScopeAspectDesigner.HideSolution(44916) == handler + lockAvailable ? 1 : 0)) != 0;
                        flag3 = (userDataID[index + PaneScopeAspectDesigner.HideSolution(44924)] != 0 ? PaneScopeAspectDesigner.HideSolution(44932) : (index + PaneScopeAspectDesigner.HideSolution(44928) == handler + lockAvailable ? 1 : 0)) != 0;
                        if (index + PaneScopeAspectDesigner.HideSolution(44936) < handler + lockAvailable)
                        {
                            flag4 = (!(userDataID[index + PaneScopeAspectDesigner.HideSolution(44940)] == 0 && userDataID[index + PaneScopeAspectDesigner.HideSolution(44944)] == PaneScopeAspectDesigner.HideSolution(44948)) ? PaneScopeAspectDesigner.HideSolution(44956) : (index + PaneScopeAspectDesigner.HideSolution(44952) == handler + lockAvailable ? 1 : 0)) != 0;
                        }
                    }
                    isRectangle = atEnd | flag2 | flag3 | flag4;
                }
            }
            else if (userDataID[index] == PaneScopeAspectDesigner.HideSolution(44960))
            {
                // For the other table code, the next stored pair is compared with the start pair,
                // and the code after it, or the end of the live codes, decides the outcome.
                if ((byte)(lastColor[position] != startX ? PaneScopeAspectDesigner.HideSolution(44968) : (lastColor[position + PaneScopeAspectDesigner.HideSolution(44964)] == startY ? 1 : 0)) != 0)
                {
                    if ((byte)(index + PaneScopeAspectDesigner.HideSolution(44972) == handler + lockAvailable ? PaneScopeAspectDesigner.HideSolution(44992) : (userDataID[index + PaneScopeAspectDesigner.HideSolution(44976)] != PaneScopeAspectDesigner.HideSolution(44980) ? PaneScopeAspectDesigner.HideSolution(44988) : (index + PaneScopeAspectDesigner.HideSolution(44984) == handler + lockAvailable ? 1 : 0))) != 0)
                    {
                        isRectangle = (byte)PaneScopeAspectDesigner.HideSolution(44996) != 0;
                    }
                }
            }
            double[] result = null;
            if (isRectangle)
            {
                // The result holds the four extents at table-given slots; when the checks fail,
                // the result stays null.
                result = new double[PaneScopeAspectDesigner.HideSolution(45000)];
                result[PaneScopeAspectDesigner.HideSolution(45004)] = minX;
                result[PaneScopeAspectDesigner.HideSolution(45008)] = minY;
                result[PaneScopeAspectDesigner.HideSolution(45012)] = maxX;
                result[PaneScopeAspectDesigner.HideSolution(45016)] = maxY;
            }
            return result;
        }

        internal static Memory CleanPage(double[] firstContainer)
        {
            // Builds a fixed-size value array from eight selected entries of the input, so the
            // input must hold at least as many entries as the highest index read. The codes come
            // from the table, and the result wraps both arrays without copying.
            double[] array = new double[PaneScopeAspectDesigner.HideSolution(45020)];
            array[PaneScopeAspectDesigner.HideSolution(45024)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45028)];
            array[PaneScopeAspectDesigner.HideSolution(45032)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45036)];
            array[PaneScopeAspectDesigner.HideSolution(45040)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45044)];
            array[PaneScopeAspectDesigner.HideSolution(45048)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45052)];
            array[PaneScopeAspectDesigner.HideSolution(45056)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45060)];
            array[PaneScopeAspectDesigner.HideSolution(45064)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45068)];
            array[PaneScopeAspectDesigner.HideSolution(45072)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45076)];
            array[PaneScopeAspectDesigner.HideSolution(45080)] = firstContainer[PaneScopeAspectDesigner.HideSolution(45084)];
            byte[] array2 = new byte[PaneScopeAspectDesigner.HideSolution(45088)];
            PaneScopeAspectDesigner.SplitBookmark(array2, 45092);
            return new Memory(array, array2);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            int position = managerLength;
            int remaining = PaneScopeAspectDesigner.HideSolution(45098);
            // For each live code, writes that code's share of values using one format string, then
            // the code's char. position advances through the value window in step with the codes.
            for (int index = handler; index < handler + lockAvailable; index += PaneScopeAspectDesigner.HideSolution(45114))
            {
                // A code whose table count does not pass the loop test writes no values, only its
                // char.
                remaining = generatorCache[userDataID[index]];
                while (remaining > PaneScopeAspectDesigner.HideSolution(45110))
                {
                    string valueFormat = ImageOptionsAspectDesigner.BuildDomain(34248);
                    int current = position;
                    position = current + PaneScopeAspectDesigner.HideSolution(45102);
                    stringBuilder.AppendFormat(valueFormat, lastColor[current]);
                    remaining -= PaneScopeAspectDesigner.HideSolution(45106);
                }
                stringBuilder.AppendFormat(ImageOptionsAspectDesigner.BuildDomain(34275), previousContainer[userDataID[index]]);
            }
            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Plain holder for two doubles, exposed through read-write properties. The parameterless
    /// constructor leaves both at the C# default of 0.
    /// </summary>
    internal class AddinSettings
    {
    	private double firstContainer;
    	private double activeAddress;
    	internal double HideSolution
    	{
    		get
    		{
    			return this.firstContainer;
    		}
    		set
    		{
    			this.firstContainer = value;
    		}
    	}
    	internal double OrderPackage
    	{
    		get
    		{
    			return this.activeAddress;
    		}
    		set
    		{
    			this.activeAddress = value;
    		}
    	}
    	internal AddinSettings()
    	{
    	}
    	internal AddinSettings(double firstContainer, double activeAddress)
    	{
    		this.firstContainer = firstContainer;
    		this.activeAddress = activeAddress;
    	}
    }
}
