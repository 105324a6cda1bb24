/*
 * Static helpers for bit counting, bit masks, sorting part of an array, inclusive range tests and
 * fixed value mappings. The class keeps no state, so its methods can be called in any order.
 * EditStore and RebuildConfig take a mode argument: 1 works on 32 bits, 2 on 64 bits, and any
 * other value returns 0. PrintResource combines DeleteConnection and OrderAssistant into a bit
 * mask, and FormatResource reuses the three-argument range test. The CommandScope helpers classify
 * a value, swap paired values, and map NetworkInvoker values onto three scopes.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class StoreQueue
    {
        /// <summary>
        /// Counts the set bits. Mode 1 adds up bits in groups of three, folds neighbouring groups
        /// together with the &gt;&gt; 3 step, and then takes the sum modulo 63 (063 is decimal 63,
        /// since C# has no octal literals). The total never exceeds 32, so the modulo leaves it
        /// unchanged. For example, 7 gives 3 and 3 gives 2.
        /// </summary>
        internal static int EditStore(long activeCancel, int optionsHandle)
        {
            if (optionsHandle == 1)
            {
                long a;
                a = activeCancel >> 1 & 3681400539L;
                a = activeCancel - a - (a >> 1 & 3681400539L);
                return (int)((a + (a >> 3) & 3340530119L) % 063);
            }
            else if (optionsHandle == 2)
            {
                // Mode 2 casts each 32-bit half to uint before counting, so sign bits cannot leak
                // into mode 1. For example, 0x100000003 gives 1 + 2 = 3.
                return EditStore((uint)activeCancel, 1) + EditStore((uint)(activeCancel >> 032), 1);
            }
            return 0;
        }

        /// <summary>
        /// Returns the bit length, meaning the 1-based position of the highest set bit. It runs a
        /// binary search over the masks from widest to narrowest: whenever the value has bits
        /// inside a mask it shifts right by that width and records the width in r. For example, 80
        /// matches 0xF0 (shift 4, giving 5), then 0xC (shift 2, giving 1), so r = 6 and the result
        /// is 7. Zero returns 1.
        /// </summary>
        internal static int RebuildConfig(long activeCancel, int optionsHandle)
        {
            if (optionsHandle == 1)
            {
                var b = new uint[] { 0x00000002, 0x0000000C, 0x000000F0, 0x0000FF00, 0xFFFF0000 };
                var v = new[] { 001, 002, 004, 008, 016 };
                int r = 0;
                for (int i = 4; i >= 0; i--)
                    if ((activeCancel & b[i]) != 0)
                    {
                        activeCancel >>= v[i];
                        r |= v[i];
                    }
                return (int)r + 1;
            }
            else if (optionsHandle == 2)
            {
                var b = new ulong[] { 0x0000000000000002, 0x000000000000000C, 0x00000000000000F0, 0x000000000000FF00, 0x00000000FFFF0000, 0xFFFFFFFF00000000 };
                var v = new[] { 001, 002, 004, 008, 016, 032 };
                int r = 0;
                // In mode 2, a negative value shifts arithmetically, so every mask keeps matching
                // and the result is 64.
                for (int i = 5; i >= 0; i--)
                    if ((activeCancel & (long)b[i]) != 0)
                    {
                        activeCancel >>= v[i];
                        r |= v[i];
                    }
                return (int)r + 1;
            }
            return 0;
        }

        /// <summary>
        /// Stable insertion sort of the count elements starting at the given offset, ordered by the
        /// comparer. A count of 0 or 1 leaves the array untouched.
        /// </summary>
        internal static void DeployPartition(PluginDictionary[] activeCancel, int optionsHandle, int handlerToken, IComparer<PluginDictionary> dataCount)
        {
            for (int v = 1; v < handlerToken; v++)
            {
                int i = v;
                while (i != 0 && dataCount.Compare(activeCancel[optionsHandle + i - 1], activeCancel[optionsHandle + v]) > 0) i--;
                if (v != i)
                {
                    PluginDictionary x = activeCancel[optionsHandle + v];
                    // Array.Copy handles the overlapping range within the same array, shifting the
                    // block one place right so the saved element can drop into the gap.
                    Array.Copy(activeCancel, optionsHandle + i, activeCancel, optionsHandle + i + 1, v - i);
                    activeCancel[optionsHandle + i] = x;
                }
            }
        }

        /// <summary>
        /// The array holds inclusive [low, high] pairs and must have an even length. Pairs are
        /// tested in order, and the first one containing the value returns true.
        /// </summary>
        internal static bool DeleteBookmark(int activeCancel, int[] optionsHandle)
        {
            for (int z = 0; z < optionsHandle.Length; z += 2)
                if (activeCancel >= (int)optionsHandle[z + 0] && activeCancel <= (int)optionsHandle[z + 1])
                    return true;
            return false;
        }

        internal static bool DeleteBookmark(int activeCancel, int optionsHandle, int handlerToken)
        {
            // Inclusive test: true when the value lies in low..high, including both ends.
            return activeCancel >= (int)optionsHandle && !(activeCancel > handlerToken);
        }

        /// <summary>
        /// Each overload checks its inclusive ranges in order and returns true at the first match.
        /// The ranges may overlap or appear in any order.
        /// </summary>
        internal static bool DeleteBookmark(int activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            if (activeCancel >= (int)optionsHandle && activeCancel <= handlerToken) return true;
            if (activeCancel >= (int)dataCount && activeCancel <= managerDisposed) return true;
            return false;
        }

        internal static bool DeleteBookmark(int activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed, int currentGenerator, int rootKeywords)
        {
            if (activeCancel >= (int)optionsHandle && activeCancel <= handlerToken) return true;
            if (activeCancel >= (int)dataCount && activeCancel <= managerDisposed) return true;
            if (activeCancel >= (int)currentGenerator && activeCancel <= rootKeywords) return true;
            return false;
        }

        internal static bool DeleteBookmark(int activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed, int currentGenerator, int rootKeywords, int uriInstance, int lineLength)
        {
            if (activeCancel >= (int)optionsHandle && activeCancel <= handlerToken) return true;
            if (activeCancel >= (int)dataCount && activeCancel <= managerDisposed) return true;
            if (activeCancel >= (int)currentGenerator && activeCancel <= rootKeywords) return true;
            if (activeCancel >= (int)uriInstance && activeCancel <= lineLength) return true;
            return false;
        }

        internal static int DeleteConnection(int activeCancel)
        {
            // C# masks an int shift count to five bits, so 1 << 32 would give 1. This guard
            // returns 0 instead, which PrintResource depends on.
            if (activeCancel >= 32) return 0;
            return 001 << activeCancel;
        }

        internal static int OrderAssistant(int activeCancel)
        {
            // Has no guard, so a count of 32 wraps back to 1.
            return 000 + (int)(001 << activeCancel);
        }

        internal static int PrintResource(int activeCancel, int optionsHandle)
        {
            // Builds a mask with bits low..high set, computed as 2^(high+1) − 2^low. For example,
            // low 2 and high 4 give 32 − 4 = 28 (binary 11100). With high 31 the first term is 0,
            // and the unchecked subtraction wraps to set every bit from low to 31, so low 0 gives
            // −1.
            return 000 + DeleteConnection(optionsHandle + 001) - OrderAssistant(activeCancel);
        }

        internal static int AllocateContext(int activeCancel)
        {
            return DeleteConnection(activeCancel);
        }

        internal static long LoadView(int activeCancel)
        {
            // Long shift: the count is masked to six bits, so 64 wraps back to 1.
            return 0L + (long)(001L << activeCancel);
        }

        internal static bool FormatResource(int activeCancel)
        {
            // Inclusive range check through the three-argument overload.
            return DeleteBookmark(activeCancel, 0x1F1E6, 0x1F1FF);
        }

        internal static bool JoinNode(CommandScope activeCancel)
        {
            // Tests for the pair of values that QuoteBuilder swaps with each other.
            return activeCancel == CommandScope.optionsHandle || activeCancel == CommandScope.handlerToken;
        }

        internal static bool ChangeActivity(CommandScope activeCancel)
        {
            return activeCancel == CommandScope.dataCount || activeCancel == CommandScope.managerDisposed;
        }

        /// <summary>
        /// Swaps each value with its partner in the JoinNode pair and the ChangeActivity pair, and
        /// returns every other value unchanged, so applying it twice gives back the input.
        /// </summary>
        internal static CommandScope QuoteBuilder(CommandScope activeCancel)
        {
            switch (activeCancel)
            {
                case CommandScope.optionsHandle:
                    return CommandScope.handlerToken;
                case CommandScope.handlerToken:
                    return CommandScope.optionsHandle;
                case CommandScope.dataCount:
                    return CommandScope.managerDisposed;
                case CommandScope.managerDisposed:
                    return CommandScope.dataCount;
                default:
                    return activeCancel;
            }
        }

        /// <summary>
        /// Sorts NetworkInvoker values into three groups: the first listed group maps to
        /// handlerToken, the second to activeCancel, and every value not listed falls to
        /// optionsHandle.
        /// </summary>
        internal static CommandScope UnregisterProcess(NetworkInvoker activeCancel)
        {
            switch (activeCancel)
            {
                case NetworkInvoker.namesToken:
                case NetworkInvoker.childId:
                case NetworkInvoker.firstHandler:
                case NetworkInvoker.colorPosition:
                case NetworkInvoker.syncObjectID:
                case NetworkInvoker.filterEnabled:
                case NetworkInvoker.lastOptions:
                case NetworkInvoker.managerInstance:
                case NetworkInvoker.colorMap:
                case NetworkInvoker.uriMap:
                case NetworkInvoker.uriHeader:
                case NetworkInvoker.rootLock:
                case NetworkInvoker.variableSet:
                case NetworkInvoker.queryEnabled:
                case NetworkInvoker.propStoreList:
                case NetworkInvoker.colorInstance:
                case NetworkInvoker.nextKeywords:
                case NetworkInvoker.urlDisposed:
                case NetworkInvoker.parentCaption:
                case NetworkInvoker.captionCache:
                case NetworkInvoker.userData:
                case NetworkInvoker.lockSet:
                case NetworkInvoker.lockInitialized:
                case NetworkInvoker.cancelSet:
                case NetworkInvoker.lastNames:
                case NetworkInvoker.propStoreAvailable:
                case NetworkInvoker.pathAvailable:
                case NetworkInvoker.previousTimer:
                case NetworkInvoker.firstColor:
                case NetworkInvoker.syncObjectInstance:
                case NetworkInvoker.currentUrl:
                case NetworkInvoker.lockHandle:
                case NetworkInvoker.handlerEnabled:
                case NetworkInvoker.activeFont:
                    return CommandScope.handlerToken;
                case NetworkInvoker.lastCaption:
                case NetworkInvoker.namesCache:
                case NetworkInvoker.wrapperHandle:
                case NetworkInvoker.handlerHandle:
                    return CommandScope.activeCancel;
                default:
                    return CommandScope.optionsHandle;
            }
        }

        /// <summary>
        /// Maps selected values to fixed replacements and returns anything unmatched unchanged. The
        /// outer switch on the value's high byte (value &gt;&gt; 8) narrows the candidates before
        /// the exact match. For example, 8211 &gt;&gt; 8 is 32, which selects the first table and
        /// returns 65074.
        /// </summary>
        internal static int ExtractIcon(int activeCancel)
        {
            switch (activeCancel >> 8)
            {
                case 32:
                    switch (activeCancel)
                    {
                        case 8211:
                            return 65074;
                        case 8212:
                            return 65073;
                        case 8229:
                            return 65072;
                        case 8230:
                            return 65049;
                    }
                    // A value whose high byte matches but which has no exact case breaks out here
                    // and falls through to the unchanged return.
                    break;
                case 48:
                    switch (activeCancel)
                    {
                        case 12289:
                            return 65041;
                        case 12290:
                            return 65042;
                        case 12296:
                            return 65087;
                        case 12297:
                            return 65088;
                        case 12298:
                            return 65085;
                        case 12299:
                            return 65086;
                        case 12300:
                            return 65089;
                        case 12301:
                            return 65090;
                        case 12302:
                            return 65091;
                        case 12303:
                            return 65092;
                        case 12304:
                            return 65083;
                        case 12305:
                            return 65084;
                        case 12308:
                            return 65081;
                        case 12309:
                            return 65082;
                        case 12310:
                            return 65047;
                        case 12311:
                            return 65048;
                    }
                    break;
                case 254:
                    // This high byte has a single candidate, so a plain comparison replaces the
                    // inner switch.
                    if (activeCancel == 65103) return 65076;
                    break;
                case 255:
                    switch (activeCancel)
                    {
                        case 65281:
                            return 65045;
                        case 65288:
                            return 65077;
                        case 65289:
                            return 65078;
                        case 65292:
                            return 65040;
                        case 65306:
                            return 65043;
                        case 65307:
                            return 65044;
                        case 65311:
                            return 65046;
                        case 65339:
                            return 65095;
                        case 65341:
                            return 65096;
                        case 65343:
                            return 65075;
                        case 65371:
                            return 65079;
                        case 65373:
                            return 65080;
                    }
                    break;
            }
            return activeCancel;
        }
    }
}
