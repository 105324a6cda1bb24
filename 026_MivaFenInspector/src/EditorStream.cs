/*
 * Decodes one-bit decisions from a byte array, keeping the interval, code register, bit counter
 * and input position in a PackageInfo. SaveLine sets this state up at an offset. NavigateXmlFile
 * feeds the next input byte into the code register, treating the byte after a marker value
 * specially. RebuildAddin shifts the registers until the interval passes a test, refilling input
 * when the bit counter runs out. ReplaceComponent decodes one decision for a caller-owned context
 * byte and moves that byte to its next state through the shared table, so SaveLine must run first.
 */
namespace MivaFen.Inspector
{
    internal class EditorStream
    {
        /// <summary>
        /// Shared by all decoders and loaded once in the static constructor. Each context index
        /// owns a group holding the value subtracted from the interval and two XOR masks that move
        /// the context byte to its next state.
        /// </summary>
        internal static short[] lineAvailable;

        static EditorStream()
        {
            short[] creverse = new short[PaneManagerContextEditor.SaveLine(1856093)];
            PaneManagerContextEditor.ToggleDatabase(creverse, 1856097);
            EditorStream.lineAvailable = creverse;
        }

        /// <summary>
        /// Input step. lastPropStore is a lookahead word filled four bytes at a time by
        /// ServerList.NavigateXmlFile, childVariable counts its unread bytes, and activeManager is
        /// the offset of the next word.
        /// </summary>
        internal static void NavigateXmlFile(PackageInfo node)
        {
            byte v = (byte)((int)(node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855833)) & PaneManagerContextEditor.SaveLine(1855837));

            // After a marker byte, the following byte decides the case: up to a threshold it is
            // consumed as data, and above it the byte stays unconsumed and a fixed value is added
            // instead.
            if (v == PaneManagerContextEditor.SaveLine(1855841))
            {
                if (node.childVariable == PaneManagerContextEditor.SaveLine(1855845))
                {

                    node.lastPropStore = (uint)ServerList.NavigateXmlFile(node.messageCollection, node.activeManager);
                    node.activeManager += PaneManagerContextEditor.SaveLine(1855849);

                    byte cur_byte = (byte)((int)(node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855853)) & PaneManagerContextEditor.SaveLine(1855857));

                    if (cur_byte > PaneManagerContextEditor.SaveLine(1855861))
                    {
                        node.lineAvailable += (uint)PaneManagerContextEditor.SaveLine(1855865);
                        node.activeMessage = PaneManagerContextEditor.SaveLine(1855869);
                        node.lastPropStore = (uint)((PaneManagerContextEditor.SaveLine(1855873) | cur_byte) << PaneManagerContextEditor.SaveLine(1855877));
                        node.childVariable = PaneManagerContextEditor.SaveLine(1855881);
                    }
                    else
                    {
                        node.lineAvailable += (uint)cur_byte << PaneManagerContextEditor.SaveLine(1855885);
                        node.activeMessage = PaneManagerContextEditor.SaveLine(1855889);
                        node.childVariable = PaneManagerContextEditor.SaveLine(1855893);
                    }
                }
                else
                {
                    byte cur_byte = (byte)((node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855897)) & PaneManagerContextEditor.SaveLine(1855901));

                    if (cur_byte > PaneManagerContextEditor.SaveLine(1855905))
                    {
                        node.lineAvailable += (uint)PaneManagerContextEditor.SaveLine(1855909);
                        node.activeMessage = PaneManagerContextEditor.SaveLine(1855913);
                    }
                    else
                    {
                        node.childVariable -= PaneManagerContextEditor.SaveLine(1855917);
                        node.lastPropStore <<= PaneManagerContextEditor.SaveLine(1855921);
                        node.lineAvailable += (uint)cur_byte << PaneManagerContextEditor.SaveLine(1855925);
                        node.activeMessage = PaneManagerContextEditor.SaveLine(1855929);
                    }

                }
            }
            else
            {
                // Ordinary byte: shift the next byte of the word into place, reloading the word
                // when its count reaches the end value.
                node.activeMessage = PaneManagerContextEditor.SaveLine(1855933);
                node.lastPropStore <<= PaneManagerContextEditor.SaveLine(1855937);
                node.childVariable -= PaneManagerContextEditor.SaveLine(1855941);

                if (node.childVariable == PaneManagerContextEditor.SaveLine(1855945))
                {
                    node.lastPropStore = (uint)ServerList.NavigateXmlFile(node.messageCollection, node.activeManager);
                    node.activeManager += PaneManagerContextEditor.SaveLine(1855949);
                    node.childVariable = PaneManagerContextEditor.SaveLine(1855953);
                }

                v = (byte)((node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855957)) & PaneManagerContextEditor.SaveLine(1855961));
                node.lineAvailable += (uint)v << PaneManagerContextEditor.SaveLine(1855965);
            }
        }

        /// <summary>
        /// Reads the first word at offset and primes the code register from it. It runs one input
        /// step, then sets the bit counter and the interval to their starting values.
        /// </summary>
        internal static PackageInfo SaveLine(byte[] input, int offset)
        {
            PackageInfo node = new PackageInfo();
            node.messageCollection = input;

            node.lastPropStore = (uint)ServerList.NavigateXmlFile(input, offset);
            node.childVariable = PaneManagerContextEditor.SaveLine(1855969);
            node.activeManager = offset + PaneManagerContextEditor.SaveLine(1855973);

            node.lineAvailable = node.lastPropStore >> PaneManagerContextEditor.SaveLine(1855977) & (uint)PaneManagerContextEditor.SaveLine(1855981);
            NavigateXmlFile(node);

            node.lineAvailable <<= PaneManagerContextEditor.SaveLine(1855985);
            node.activeMessage -= PaneManagerContextEditor.SaveLine(1855989);
            node.managerInitialized = PaneManagerContextEditor.SaveLine(1855993);

            return node;
        }

        /// <summary>
        /// The do-while always shifts at least once, and it fetches a new input byte each time the
        /// bit counter hits its reload value.
        /// </summary>
        internal static void RebuildAddin(PackageInfo node)
        {
            do
            {
                if (node.activeMessage == PaneManagerContextEditor.SaveLine(1855997))
                    NavigateXmlFile(node);

                node.managerInitialized <<= PaneManagerContextEditor.SaveLine(1856001);
                node.lineAvailable <<= PaneManagerContextEditor.SaveLine(1856005);
                node.activeMessage -= PaneManagerContextEditor.SaveLine(1856009);

            } while ((node.managerInitialized & PaneManagerContextEditor.SaveLine(1856013)) == PaneManagerContextEditor.SaveLine(1856017));
        }

        /// <summary>
        /// bit is both input and output. Its masked low part picks the table group and its upper
        /// bits (c &gt;&gt; shift) give the symbol; it is XORed with one of the group's masks so
        /// the caller keeps the next context state. With group size k, index 3 reads x at 3k and p,
        /// q at fixed offsets after it.
        /// </summary>
        internal static int ReplaceComponent(PackageInfo node, ref byte bit)
        {
            byte c = bit;
            int i = c & PaneManagerContextEditor.SaveLine(1856021);
            short x = EditorStream.lineAvailable[PaneManagerContextEditor.SaveLine(1856025) * i];

            short p = EditorStream.lineAvailable[PaneManagerContextEditor.SaveLine(1856029) * i + PaneManagerContextEditor.SaveLine(1856033)];
            short q = EditorStream.lineAvailable[PaneManagerContextEditor.SaveLine(1856037) * i + PaneManagerContextEditor.SaveLine(1856041)];

            node.managerInitialized -= x;

            if ((((node.lineAvailable >> PaneManagerContextEditor.SaveLine(1856045)) < x) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1856049))
            {
                node.lineAvailable -= (uint)(x << PaneManagerContextEditor.SaveLine(1856053));

                // If the interval already passes the test that ends renormalisation, the symbol
                // comes straight from bit and bit is left unchanged.
                if ((node.managerInitialized & PaneManagerContextEditor.SaveLine(1856057)) == PaneManagerContextEditor.SaveLine(1856061))
                {
                    int res;
                    // When the reduced interval is below x, the other symbol is returned and bit
                    // takes the q mask; otherwise the coded symbol is returned with the p mask.
                    if (node.managerInitialized < x)
                    {
                        res = PaneManagerContextEditor.SaveLine(1856065) - (c >> PaneManagerContextEditor.SaveLine(1856069));
                        bit = (byte)(bit ^ q);
                    }
                    else
                    {
                        res = c >> PaneManagerContextEditor.SaveLine(1856073);
                        bit = (byte)(bit ^ p);
                    }

                    RebuildAddin(node);
                    return res;
                }
                else return (c >> PaneManagerContextEditor.SaveLine(1856077));
            }

            int resw;
            // The interval becomes x in both branches. Comparing the reduced interval with x
            // decides the symbol and which mask updates bit.
            if (node.managerInitialized < x)
            {
                node.managerInitialized  = x;
                resw = c >> PaneManagerContextEditor.SaveLine(1856081);
                bit = (byte)(bit ^ p);
            }
            else
            {
                node.managerInitialized = x;
                resw = PaneManagerContextEditor.SaveLine(1856085) - (c >> PaneManagerContextEditor.SaveLine(1856089));
                bit = (byte)(bit ^ q);
            }
            RebuildAddin(node);
            return resw;
        }
    }
}
