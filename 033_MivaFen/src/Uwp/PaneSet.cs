/*
 * Holds read-only-by-convention lookup tables in static arrays. Each ClientStream pairs an integer
 * key with a list of ResourceInvoker entries, and each entry maps an integer sequence to a single
 * result integer. The three tables differ in their keys and in sequence length: parentLine and
 * childLock use one-element sequences, while currentUrl uses two-element ones. Nothing here
 * performs a lookup; callers read the arrays through the CloseEmulator and QuotePlugin properties.
 */
using System;



namespace MivaFen.Uwp
{
    /// <summary>
    /// In parentLine the keys are listed in ascending order, and entries under one key use distinct
    /// sequence values. For example, under key 65169 the sequence {65252} yields 64671. Key 65247
    /// has the longest list, with fourteen entries.
    /// </summary>
    internal class PaneSet
    {

        #region Construction
        /// <summary>
        /// Instances carry no state, since every table is static.
        /// </summary>
        public PaneSet()
        {
        }
        #endregion

        #region Type Tables Definitions

        #region Static Type Table
        /// <summary>
        /// Entries are matched in array order, and each key appears once.
        /// </summary>
        internal static ClientStream[] parentLine = new ClientStream[]
		{
            new ClientStream(
                65169,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65250}, 64520),
                    new ResourceInvoker(new int[]{65252}, 64671),
                    new ResourceInvoker(new int[]{65184}, 64668),
                    new ResourceInvoker(new int[]{65188}, 64669),
                    new ResourceInvoker(new int[]{65192}, 64670),
                }                
            ),

            new ClientStream(
                65170,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65198}, 64618),
                    new ResourceInvoker(new int[]{65254}, 64621),
                    new ResourceInvoker(new int[]{65266}, 64623),

                }
            ),

            new ClientStream(
                65175,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65250}, 64526),
                    new ResourceInvoker(new int[]{65252}, 64676),
                    new ResourceInvoker(new int[]{65184}, 64673),
                    new ResourceInvoker(new int[]{65188}, 64674),
                    new ResourceInvoker(new int[]{65192}, 64675),
                }
            ),

            new ClientStream(
                65176,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65198}, 64624),
                    new ResourceInvoker(new int[]{65254}, 64627),
                    new ResourceInvoker(new int[]{65266}, 64629),
                }
            ),

            new ClientStream(
                65179,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65250}, 64530),
                }
            ),

            new ClientStream(
                65183,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252}, 64680),
                }
            ),
            new ClientStream(
                65187,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252}, 64682),
                }
            ),
            new ClientStream(
                65191,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252}, 64684),
                }
            ),
            new ClientStream(
                65203,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252}, 64688),
                }
            ),
            new ClientStream(
                65207,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252}, 64816),
                }
            ),
            new ClientStream(
                65235,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65266}, 64562),
                }
            ),
            new ClientStream(
                65247,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65182}, 64575),
                    new ResourceInvoker(new int[]{65184}, 64713),
                    new ResourceInvoker(new int[]{65186}, 64576),
                    new ResourceInvoker(new int[]{65188}, 64714),
                    new ResourceInvoker(new int[]{65190}, 64577),
                    new ResourceInvoker(new int[]{65192}, 64715),
                    new ResourceInvoker(new int[]{65250}, 64578),
                    new ResourceInvoker(new int[]{65252}, 64716),
                    new ResourceInvoker(new int[]{65266}, 64580),
                    new ResourceInvoker(new int[]{65260}, 64717),
                    new ResourceInvoker(new int[]{65154}, 65269),
                    new ResourceInvoker(new int[]{65156}, 65271),
                    new ResourceInvoker(new int[]{65160}, 65273),
                    new ResourceInvoker(new int[]{65166}, 65275),
                }
            ),
            new ClientStream(
                65248,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65264}, 64646),
                    new ResourceInvoker(new int[]{65154}, 65270),
                    new ResourceInvoker(new int[]{65156}, 65272),
                    new ResourceInvoker(new int[]{65160}, 65274),
                    new ResourceInvoker(new int[]{65166}, 65276),
                }
            ),
            new ClientStream(
                65251,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65184}, 64718),
                    new ResourceInvoker(new int[]{65188}, 64719),
                    new ResourceInvoker(new int[]{65192}, 64720),
                    new ResourceInvoker(new int[]{65252}, 64721),
                }
            ),
            new ClientStream(
                65255,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65250}, 64590),
                    new ResourceInvoker(new int[]{65252}, 64725),
                    new ResourceInvoker(new int[]{65184}, 64722),
                    new ResourceInvoker(new int[]{65188}, 64723),
                }
            ),
            new ClientStream(
                65256,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65266}, 64655),
                }
            ),
            new ClientStream(
                65267,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65184}, 64730),
                    new ResourceInvoker(new int[]{65188}, 64731),
                    new ResourceInvoker(new int[]{65192}, 64732),
                    new ResourceInvoker(new int[]{65252}, 64733),
                }
            ),
            new ClientStream(
                65268,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65198}, 64657),
                    new ResourceInvoker(new int[]{65254}, 64660),
                }
            ),
        };
        #endregion

        #region Static Type Table
        /// <summary>
        /// Holds a single key, 1617, with five one-element sequences; its results are taken by
        /// entry order like the other tables.
        /// </summary>
        internal static ClientStream[] childLock = new ClientStream[]
		{
            new ClientStream(
                1617,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{1612}, 64606),
                    new ResourceInvoker(new int[]{1614}, 64608),
                    new ResourceInvoker(new int[]{1615}, 64609),
                    new ResourceInvoker(new int[]{1616}, 64610),
                    new ResourceInvoker(new int[]{1611}, 62190),
                }
            ),
		};

        /// <summary>
        /// Key 65247 also appears in parentLine, but here each sequence has two values. For
        /// example, {65252, 65188} yields 64904, so a caller must match both positions, not just
        /// the first.
        /// </summary>
        internal static ClientStream[] currentUrl =
        {
            new ClientStream(
                65247,
                new ResourceInvoker[]
                {
                    new ResourceInvoker(new int[]{65252, 65188}, 64904),
                    new ResourceInvoker(new int[]{65248, 65258}, 61953),
                    new ResourceInvoker(new int[]{65252,65184}, 61969),
                }
            ),
        };
        #endregion

        #region Nested Class Definition
        /// <summary>
        /// Stores one sequence-to-result mapping. Its fields are set only in the constructor and
        /// have no setters, but the array it holds can still be changed in place.
        /// </summary>
        internal class ResourceInvoker
        {
            #region Object Fields
            /// <summary>
            /// The constructor's array reference is kept as-is, so writes to it through
            /// CloseEmulator change the shared static table for every reader.
            /// </summary>
            private int[] parentLine;
            /// <summary>
            /// The result value returned when the sequence matches.
            /// </summary>
            private int childLock;
            #endregion

            #region Construction
            /// <summary>
            /// Takes no copy and does no null or length check; the tables pass arrays of length one
            /// or two.
            /// </summary>
            internal ResourceInvoker(int[] parentLine, int childLock)
            {
                this.parentLine = parentLine;
                this.childLock = childLock;
            }
            #endregion

            #region Property Definition
            /// <summary>
            /// Returns the stored array itself, not a copy.
            /// </summary>
            internal int[] CloseEmulator
            {
                get
                {
                    return parentLine;
                }
            }

            /// <summary>
            /// Exposes the result value.
            /// </summary>
            internal int QuotePlugin
            {
                get
                {
                    return childLock;
                }
            }
            #endregion
        }
        /// <summary>
        /// Groups all mappings that share one key. Like ResourceInvoker, it has no setters, and the
        /// array it holds is shared by reference.
        /// </summary>
        internal class ClientStream
        {
            #region Object Fields
            /// <summary>
            /// The key that callers compare against.
            /// </summary>
            private int parentLine;
            /// <summary>
            /// The mappings for this key, in declaration order.
            /// </summary>
            private ResourceInvoker[] childLock;
            #endregion

            #region Construction
            /// <summary>
            /// Keeps both arguments as given, without checks.
            /// </summary>
            internal ClientStream(int parentLine, ResourceInvoker[] childLock)
            {
                this.parentLine = parentLine;
                this.childLock = childLock;
            }
            #endregion

            #region Property Definition
            /// <summary>
            /// Exposes the key.
            /// </summary>
            internal int CloseEmulator
            {
                get
                {
                    return parentLine;
                }
            }

            /// <summary>
            /// Returns the live array, so edits to it affect the static tables.
            /// </summary>
            internal ResourceInvoker[] QuotePlugin
            {
                get
                {
                    return childLock;
                }
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
