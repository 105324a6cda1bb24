/*
 * Defines flag values for path vertices and predicates over them. The low four bits hold a command
 * code from 0 to 4, or 0x0f. Bits 0x10, 0x20 and 0x40 are extra markers. Every method first clears
 * bit 0x80, so a flag tested with or without that bit gives the same answer.
 */
namespace MivaFen.Render.Xamarin.Android
{
        internal class DomainFactory
        {
                internal const int logCount = 0x00;
                internal const int activeCaption = 0x01;
                internal const int keywordsInitialized = 0x02;
                internal const int nameHandle = 0x03;
                internal const int lineID = 0x04;

                /// <summary>
                /// lastSession and generatorID are both 0x0f, the mask of the low four bits;
                /// managerToken and logCount are both zero.
                /// </summary>
                internal const int lastSession = 0x0f;
                internal const int generatorID = 0x0f;
                internal const int managerToken = 0x00;
                internal const int idLength = 0x10;
                internal const int nextLock = 0x20;
                internal const int previousVariable = 0x40;

                internal const int activeGenerator = 0x80;
                internal const int currentData = 0xf0;

                /// <summary>
                /// True for codes 1 through 14. For example, 0x81 is stripped to 0x01 and passes,
                /// while 0x0f fails the upper bound.
                /// </summary>
                internal static bool SortResource(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags >= activeCaption && flags < generatorID;
                }

                /// <summary>
                /// True for codes 2 through 14, which excludes code 1 unlike SortResource.
                /// </summary>
                internal static bool CloneTeltanex(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags >= keywordsInitialized && flags < generatorID;
                }

                /// <summary>
                /// Zero is the value NodeQueue.FindControl and AddCurve treat as the end of the
                /// vertex stream.
                /// </summary>
                internal static bool CopyImage(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == logCount;
                }

                internal static bool CloseQueue(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == activeCaption;
                }

                internal static bool CheckStore(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == keywordsInitialized;
                }

                /// <summary>
                /// True for either code 3 or code 4.
                /// </summary>
                internal static bool NavigateImage(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == nameHandle || flags == lineID;
                }

                internal static bool RegisterAddin(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == nameHandle;
                }

                internal static bool ClearDevice(int flags)
                {
                        flags &= ~activeGenerator;
                        return flags == lineID;
                }

                /// <summary>
                /// True when all four low bits are set, whatever the higher bits hold. For example,
                /// 0x4f and 0x3f both pass.
                /// </summary>
                internal static bool AttachMethod(int flags)
                {
                        flags &= ~activeGenerator;
                        return (flags & generatorID) == generatorID;
                }

                /// <summary>
                /// Ignores bits 0x10 and 0x20, then requires exactly 0x4f. For example, 0x6f
                /// becomes 0x4f and passes, while 0x0f lacks 0x40 and fails.
                /// </summary>
                internal static bool DisposeDevice(int flags)
                {
                        flags &= ~activeGenerator;
                        return (flags & ~(idLength | nextLock)) == (generatorID | previousVariable);
                }

                internal static bool FindSelection(int flags)
                {
                        flags &= ~activeGenerator;
                        // The non-short-circuit | evaluates all three tests. The result is true
                        // for code 0, code 1, or a full 0x0f low nibble.
                        return CopyImage(flags) | CloseQueue(flags) | AttachMethod(flags);
                }

                internal static bool AddOutline(int flags)
                {
                        flags &= ~activeGenerator;
                        return (flags & nextLock) != 0;
                }

                internal static bool FreeComponent(int flags)
                {
                        flags &= ~activeGenerator;
                        return (flags & idLength) != 0;
                }

                internal static bool SortRegistry(int flags)
                {
                        flags &= ~activeGenerator;
                        // True if either the 0x10 bit or the 0x20 bit is set.
                        return (flags & (idLength | nextLock)) != 0;
                }

                internal static bool AllocateIcon(int flags)
                {
                        flags &= ~activeGenerator;
                        return (flags & previousVariable) != 0;
                }

                internal static int ReplaceContext(int flags)
                {
                        flags &= ~activeGenerator;
                        // Yields either 0x40 or 0, not a bool.
                        return flags & previousVariable;
                }

                internal static int ExitSymbol(int flags)
                {
                        flags &= ~activeGenerator;
                        // Keeps every bit except 0x10, 0x20 and 0x80.
                        return flags & ~(idLength | nextLock);
                }

                internal static int ResolvePackage(int flags)
                {
                        flags &= ~activeGenerator;
                        // Yields only the 0x10 and 0x20 bits.
                        return flags & (idLength | nextLock);
                }

                /// <summary>
                /// Swaps the 0x10/0x20 markers for value. For example, flags 0x3f with value 0x10
                /// gives 0x0f | 0x10 = 0x1f. Value is not masked, so any bits it carries are kept.
                /// </summary>
                internal static int ProcessGroup(int flags, int value)
                {
                        flags &= ~activeGenerator;
                        return ExitSymbol(flags) | value;
                }
        }
}
