/*
 * Holds three static tables of integer data, each an array of ClientTree entries in which a key
 * integer is paired with a list of GroupStack rules, and each rule pairs an int array with one
 * result integer. The tables are built by the static field initializers before the class is first
 * used, and they are reached only through the static fields, since the instance constructor does
 * nothing. No code in these classes validates, sorts or copies the data. The order written here is
 * therefore the order any reader of the arrays sees.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class AssistantQueue
    {
        public AssistantQueue()
        {
        }

        /// <summary>
        /// First table, with eighteen keys in ascending order and every rule holding exactly one
        /// int. Rules under a key are not sorted, for example 65250 comes before 65184 under 65169.
        /// The same input int yields different results under different keys: 65250 gives 64520
        /// under 65169 but 64526 under 65175. Key 65247 has the most rules, fourteen.
        /// </summary>
        internal static ClientTree[] nodeInitialized = 
        {
            new ClientTree(65169,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65250 }, 64520),
                    new GroupStack(new int[] { 65252 }, 64671),
                    new GroupStack(new int[] { 65184 }, 64668),
                    new GroupStack(new int[] { 65188 }, 64669),
                    new GroupStack(new int[] { 65192 }, 64670),
                }),

            new ClientTree(65170,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65198 }, 64618),
                    new GroupStack(new int[] { 65254 }, 64621),
                    new GroupStack(new int[] { 65266 }, 64623),
                }),

            new ClientTree(65175,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65250 }, 64526),
                    new GroupStack(new int[] { 65252 }, 64676),
                    new GroupStack(new int[] { 65184 }, 64673),
                    new GroupStack(new int[] { 65188 }, 64674),
                    new GroupStack(new int[] { 65192 }, 64675),
                }),

            new ClientTree(65176,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65198 }, 64624),
                    new GroupStack(new int[] { 65254 }, 64627),
                    new GroupStack(new int[] { 65266 }, 64629),
                }),

            new ClientTree(65179,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65250 }, 64530),
                }),

            new ClientTree(65183,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252 }, 64680),
                }),

            new ClientTree(65187,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252 }, 64682),
                }),

            new ClientTree(65191,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252 }, 64684),
                }),

            new ClientTree(65203,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252 }, 64688),
                }),

            new ClientTree(65207,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252 }, 64816),
                }),

            new ClientTree(65235,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65266 }, 64562),
                }),

            new ClientTree(65247,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65182 }, 64575),
                    new GroupStack(new int[] { 65184 }, 64713),
                    new GroupStack(new int[] { 65186 }, 64576),
                    new GroupStack(new int[] { 65188 }, 64714),
                    new GroupStack(new int[] { 65190 }, 64577),
                    new GroupStack(new int[] { 65192 }, 64715),
                    new GroupStack(new int[] { 65250 }, 64578),
                    new GroupStack(new int[] { 65252 }, 64716),
                    new GroupStack(new int[] { 65266 }, 64580),
                    new GroupStack(new int[] { 65260 }, 64717),
                    new GroupStack(new int[] { 65154 }, 65269),
                    new GroupStack(new int[] { 65156 }, 65271),
                    new GroupStack(new int[] { 65160 }, 65273),
                    new GroupStack(new int[] { 65166 }, 65275),
                }),

            new ClientTree(65248,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65264 }, 64646),
                    new GroupStack(new int[] { 65154 }, 65270),
                    new GroupStack(new int[] { 65156 }, 65272),
                    new GroupStack(new int[] { 65160 }, 65274),
                    new GroupStack(new int[] { 65166 }, 65276),
                }),

            new ClientTree(65251,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65184 }, 64718),
                    new GroupStack(new int[] { 65188 }, 64719),
                    new GroupStack(new int[] { 65192 }, 64720),
                    new GroupStack(new int[] { 65252 }, 64721),
                }),

            new ClientTree(65255,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65250 }, 64590),
                    new GroupStack(new int[] { 65252 }, 64725),
                    new GroupStack(new int[] { 65184 }, 64722),
                    new GroupStack(new int[] { 65188 }, 64723),
                }),

            new ClientTree(65256,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65266 }, 64655),
                }),

            new ClientTree(65267,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65184 }, 64730),
                    new GroupStack(new int[] { 65188 }, 64731),
                    new GroupStack(new int[] { 65192 }, 64732),
                    new GroupStack(new int[] { 65252 }, 64733),
                }),

            new ClientTree(65268,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65198 }, 64657),
                    new GroupStack(new int[] { 65254 }, 64660),
                }),

        };

        /// <summary>
        /// Second table, with a single key, 1617, whose five one-int rules use values far below the
        /// other tables' keys; the last rule's input, 1611, breaks the ascending run 1612 to 1616.
        /// </summary>
        internal static ClientTree[] nextData =
        {
            new ClientTree(1617,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 1612 }, 64606),
                    new GroupStack(new int[] { 1614 }, 64608),
                    new GroupStack(new int[] { 1615 }, 64609),
                    new GroupStack(new int[] { 1616 }, 64610),
                    new GroupStack(new int[] { 1611 }, 62190),
                })
        };

        /// <summary>
        /// Third table, with a single key, 65247, which is also a key in nodeInitialized, but here
        /// each rule holds two ints. The first and third rules share the first int 65252 and differ
        /// only in the second.
        /// </summary>
        internal static ClientTree[] childId =
        {
            new ClientTree(65247,
                new GroupStack[]
                {
                    new GroupStack(new int[] { 65252, 65188 }, 64904),
                    new GroupStack(new int[] { 65248, 65258 }, 61953),
                    new GroupStack(new int[] { 65252, 65184 }, 61969),
                })
        };

        /// <summary>
        /// Pairs an int array with one result int; the constructor stores the array reference as
        /// given, with no copy and no null check, so later writes to the passed array show through
        /// DisconnectForm.
        /// </summary>
        internal class GroupStack
        {
            private int[] nodeInitialized;
            private int nextData;

            internal GroupStack(int[] nodeInitialized, int nextData)
            {
                this.nodeInitialized = nodeInitialized;
                this.nextData = nextData;
            }

            /// <summary>
            /// Returns the stored array itself, so a caller that writes into it changes the static
            /// table for every other reader.
            /// </summary>
            internal int[] DisconnectForm
            {
                get { return nodeInitialized; }
            }

            internal int ResolveServer
            {
                get { return nextData; }
            }
        }

        /// <summary>
        /// Groups rules under one key int; like GroupStack it keeps the given array reference
        /// unchanged and accepts null.
        /// </summary>
        internal class ClientTree
        {
            private int nodeInitialized;
            private GroupStack[] nextData;

            internal ClientTree(int nodeInitialized, GroupStack[] nextData)
            {
                this.nodeInitialized = nodeInitialized;
                this.nextData = nextData;
            }

            internal int DisconnectForm
            {
                get { return nodeInitialized; }
            }

            /// <summary>
            /// Returns the stored GroupStack array itself, so replacing an element alters the
            /// shared table for all readers.
            /// </summary>
            internal GroupStack[] ResolveServer
            {
                get { return nextData; }
            }
        }
    }
}
