/*
 * Static tables of integer codes. Each DatabaseDictionary pairs a first code with its
 * SelectionProvider entries, and each entry pairs the codes that must follow it with the one
 * result code for the whole sequence. lockInstance holds 18 groups whose entries each need one
 * following code. firstCancel holds one group of five such entries, and childSession holds one
 * group whose three entries each need two following codes.
 */
namespace MivaFen.Uwp
{
    internal class PluginStream
    {
        /// <summary>
        /// One candidate sequence: the codes after the first one, and the single code that stands
        /// for all of them.
        /// </summary>
        internal class SelectionProvider
        {
            /// <summary>
            /// Following codes in order; its Length is how many codes come after the first.
            /// </summary>
            private int[] components;
            private int ligature;

            internal SelectionProvider(int[] components, int ligature)
            {
                this.components = components;
                this.ligature = ligature;
            }

            /// <summary>
            /// Returns the stored array itself, so writing through it changes the shared static
            /// tables.
            /// </summary>
            internal int[] ToggleAction
            {
                get
                {
                    return this.components;
                }
            }

            /// <summary>
            /// The result code for the whole sequence.
            /// </summary>
            internal int JoinBookmark
            {
                get
                {
                    return this.ligature;
                }
            }
        }

        /// <summary>
        /// A first code with every candidate continuation that starts from it.
        /// </summary>
        internal class DatabaseDictionary
        {
            private int first;
            private SelectionProvider[] entries;

            /// <summary>
            /// Keeps entries in the order given; nothing sorts or deduplicates them.
            /// </summary>
            internal DatabaseDictionary(int first, SelectionProvider[] entries)
            {
                this.first = first;
                this.entries = entries;
            }

            internal int ToggleAction
            {
                get
                {
                    return this.first;
                }
            }

            /// <summary>
            /// Returns the stored array, shared with the static tables.
            /// </summary>
            internal SelectionProvider[] JoinBookmark
            {
                get
                {
                    return this.entries;
                }
            }
        }

        /// <summary>
        /// Groups run in ascending order of first code, 0xFE91 through 0xFEF4, with no repeated
        /// first code, and no group repeats a following code. The same following code pairs with
        /// different results under different first codes. E.g. 0xFE91 then 0xFEE2 pairs with
        /// 0xFC08, while 0xFE97 then 0xFEE2 pairs with 0xFC0E.
        /// </summary>
        internal static DatabaseDictionary[] lockInstance = new[]
        {
            new DatabaseDictionary(0xFE91, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE2 }, 0xFC08),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFC9F),
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFC9C),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFC9D),
                new SelectionProvider(new int[]{ 0xFEA8 }, 0xFC9E),
            }),
            new DatabaseDictionary(0xFE92, new[]
            {
                new SelectionProvider(new int[]{ 0xFEAE }, 0xFC6A),
                new SelectionProvider(new int[]{ 0xFEE6 }, 0xFC6D),
                new SelectionProvider(new int[]{ 0xFEF2 }, 0xFC6F),
            }),
            new DatabaseDictionary(0xFE97, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE2 }, 0xFC0E),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCA4),
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFCA1),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFCA2),
                new SelectionProvider(new int[]{ 0xFEA8 }, 0xFCA3),
            }),
            new DatabaseDictionary(0xFE98, new[]
            {
                new SelectionProvider(new int[]{ 0xFEAE }, 0xFC70),
                new SelectionProvider(new int[]{ 0xFEE6 }, 0xFC73),
                new SelectionProvider(new int[]{ 0xFEF2 }, 0xFC75),
            }),
            new DatabaseDictionary(0xFE9B, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE2 }, 0xFC12),
            }),
            new DatabaseDictionary(0xFE9F, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCA8),
            }),
            new DatabaseDictionary(0xFEA3, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCAA),
            }),
            new DatabaseDictionary(0xFEA7, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCAC),
            }),
            new DatabaseDictionary(0xFEB3, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCB0),
            }),
            new DatabaseDictionary(0xFEB7, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFD30),
            }),
            new DatabaseDictionary(0xFED3, new[]
            {
                new SelectionProvider(new int[]{ 0xFEF2 }, 0xFC32),
            }),
            new DatabaseDictionary(0xFEDF, new[]
            {
                new SelectionProvider(new int[]{ 0xFE9E }, 0xFC3F),
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFCC9),
                new SelectionProvider(new int[]{ 0xFEA2 }, 0xFC40),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFCCA),
                new SelectionProvider(new int[]{ 0xFEA6 }, 0xFC41),
                new SelectionProvider(new int[]{ 0xFEA8 }, 0xFCCB),
                new SelectionProvider(new int[]{ 0xFEE2 }, 0xFC42),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCCC),
                new SelectionProvider(new int[]{ 0xFEF2 }, 0xFC44),
                new SelectionProvider(new int[]{ 0xFEEC }, 0xFCCD),
                new SelectionProvider(new int[]{ 0xFE82 }, 0xFEF5),
                new SelectionProvider(new int[]{ 0xFE84 }, 0xFEF7),
                new SelectionProvider(new int[]{ 0xFE88 }, 0xFEF9),
                new SelectionProvider(new int[]{ 0xFE8E }, 0xFEFB),
            }),
            new DatabaseDictionary(0xFEE0, new[]
            {
                new SelectionProvider(new int[]{ 0xFEF0 }, 0xFC86),
                new SelectionProvider(new int[]{ 0xFE82 }, 0xFEF6),
                new SelectionProvider(new int[]{ 0xFE84 }, 0xFEF8),
                new SelectionProvider(new int[]{ 0xFE88 }, 0xFEFA),
                new SelectionProvider(new int[]{ 0xFE8E }, 0xFEFC),
            }),
            new DatabaseDictionary(0xFEE3, new[]
            {
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFCCE),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFCCF),
                new SelectionProvider(new int[]{ 0xFEA8 }, 0xFCD0),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCD1),
            }),
            new DatabaseDictionary(0xFEE7, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE2 }, 0xFC4E),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCD5),
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFCD2),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFCD3),
            }),
            new DatabaseDictionary(0xFEE8, new[]
            {
                new SelectionProvider(new int[]{ 0xFEF2 }, 0xFC8F),
            }),
            new DatabaseDictionary(0xFEF3, new[]
            {
                new SelectionProvider(new int[]{ 0xFEA0 }, 0xFCDA),
                new SelectionProvider(new int[]{ 0xFEA4 }, 0xFCDB),
                new SelectionProvider(new int[]{ 0xFEA8 }, 0xFCDC),
                new SelectionProvider(new int[]{ 0xFEE4 }, 0xFCDD),
            }),
            new DatabaseDictionary(0xFEF4, new[]
            {
                new SelectionProvider(new int[]{ 0xFEAE }, 0xFC91),
                new SelectionProvider(new int[]{ 0xFEE6 }, 0xFC94)
            })
        };

        /// <summary>
        /// A single group keyed by 0x0651, far below the lockInstance keys, with five one-code
        /// continuations.
        /// </summary>
        internal static DatabaseDictionary[] firstCancel = new[]
        {
            new DatabaseDictionary(0x0651, new[]
            {
                new SelectionProvider(new int[]{ 0x064C }, 0xFC5E),
                new SelectionProvider(new int[]{ 0x064E }, 0xFC60),
                new SelectionProvider(new int[]{ 0x064F }, 0xFC61),
                new SelectionProvider(new int[]{ 0x0650 }, 0xFC62),
                new SelectionProvider(new int[]{ 0x064B }, 0xF2EE)
            })
        };

        /// <summary>
        /// The only group with two-code continuations, under 0xFEDF, which lockInstance also uses.
        /// E.g. 0xFEDF, 0xFEE4, 0xFEA4 pairs with 0xFD88 here, while 0xFEDF, 0xFEE4 alone pairs
        /// with 0xFCCC in lockInstance.
        /// </summary>
        internal static DatabaseDictionary[] childSession = new[]
        {
            new DatabaseDictionary(0xFEDF, new[]
            {
                new SelectionProvider(new int[]{ 0xFEE4, 0xFEA4 }, 0xFD88),
                new SelectionProvider(new int[]{ 0xFEE0, 0xFEEA }, 0xF201),
                new SelectionProvider(new int[]{ 0xFEE4, 0xFEA0 }, 0xF211)
            })
        };
    }
}
