/*
 * Holds fixed lookup tables that map short sequences of integer character values to a single
 * replacement value, along with the two small classes that give those tables their shape. Each
 * table is an array of LigatureGroup: a group is keyed by the first character's value and lists
 * LigatureMatch entries. Each entry pairs the values that must follow with the value that replaces
 * the whole sequence. The tables are static and built once when the type is initialized. Nothing
 * here searches them, so lookup order and any preference between tables rest with callers.
 */
namespace MivaFen.Win
{
    /// <summary>
    /// Carries only static data and nested types, with no instance members, so an instance of this
    /// class has nothing to offer.
    /// </summary>
    internal class ArabicLigatures
    {
        #region static fields

        /// <summary>
        /// Holds eighteen groups, each first value appearing once in ascending order. Every match
        /// has exactly one following value, so each entry covers a two-value sequence. For example,
        /// 65169 followed by 65250 maps to 64520. Matches inside a group are not sorted, and the
        /// 65247 group is the largest, with fourteen entries.
        /// </summary>
        internal static LigatureGroup[] twoCharLigatures =
        {
            new LigatureGroup(65169, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65250}, 64520),
                new LigatureMatch(new int[] {65252}, 64671),
                new LigatureMatch(new int[] {65184}, 64668),
                new LigatureMatch(new int[] {65188}, 64669),
                new LigatureMatch(new int[] {65192}, 64670),
            }),
            new LigatureGroup(65170, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65198}, 64618),
                new LigatureMatch(new int[] {65254}, 64621),
                new LigatureMatch(new int[] {65266}, 64623)
            }),
            new LigatureGroup(65175, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65250}, 64526),
                new LigatureMatch(new int[] {65252}, 64676),
                new LigatureMatch(new int[] {65184}, 64673),
                new LigatureMatch(new int[] {65188}, 64674),
                new LigatureMatch(new int[] {65192}, 64675)
            }),
            new LigatureGroup(65176, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65198}, 64624),
                new LigatureMatch(new int[] {65254}, 64627),
                new LigatureMatch(new int[] {65266}, 64629)
            }),
            new LigatureGroup(65179, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65250}, 64530)
            }),
            new LigatureGroup(65183, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252}, 64680)
            }),
            new LigatureGroup(65187, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252}, 64682)
            }),
            new LigatureGroup(65191, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252}, 64684)
            }),
            new LigatureGroup(65203, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252}, 64688)
            }),
            new LigatureGroup(65207, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252}, 64816)
            }),
           new LigatureGroup(65235, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65266}, 64562)
            }),
            new LigatureGroup(65247, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65182}, 64575),
                new LigatureMatch(new int[] {65184}, 64713),
                new LigatureMatch(new int[] {65186}, 64576),
                new LigatureMatch(new int[] {65188}, 64714),
                new LigatureMatch(new int[] {65190}, 64577),
                new LigatureMatch(new int[] {65192}, 64715),
                new LigatureMatch(new int[] {65250}, 64578),
                new LigatureMatch(new int[] {65252}, 64716),
                new LigatureMatch(new int[] {65266}, 64580),
                new LigatureMatch(new int[] {65260}, 64717),
                new LigatureMatch(new int[] {65154}, 65269),
                new LigatureMatch(new int[] {65156}, 65271),
                new LigatureMatch(new int[] {65160}, 65273),
                new LigatureMatch(new int[] {65166}, 65275)
            }),
            new LigatureGroup(65248, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65264}, 64646),
                new LigatureMatch(new int[] {65154}, 65270),
                new LigatureMatch(new int[] {65156}, 65272),
                new LigatureMatch(new int[] {65160}, 65274),
                new LigatureMatch(new int[] {65166}, 65276)
            }),
            new LigatureGroup(65251, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65184}, 64718),
                new LigatureMatch(new int[] {65188}, 64719),
                new LigatureMatch(new int[] {65192}, 64720),
                new LigatureMatch(new int[] {65252}, 64721)
            }),
            new LigatureGroup(65255, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65250}, 64590),
                new LigatureMatch(new int[] {65252}, 64725),
                new LigatureMatch(new int[] {65184}, 64722),
                new LigatureMatch(new int[] {65188}, 64723)
            }),
            new LigatureGroup(65256, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65266}, 64655)
            }),
            new LigatureGroup(65267, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65184}, 64730),
                new LigatureMatch(new int[] {65188}, 64731),
                new LigatureMatch(new int[] {65192}, 64732),
                new LigatureMatch(new int[] {65252}, 64733)
            }),
            new LigatureGroup(65268, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65198}, 64657),
                new LigatureMatch(new int[] {65254}, 64660)
            }),
        };

        /// <summary>
        /// Holds a single group keyed on 1617 with five one-value followers; for example, 1617
        /// followed by 1614 maps to 64608. Its key and followers lie far below the values used in
        /// the other two tables.
        /// </summary>
        internal static LigatureGroup[] shaddaLigatures =
        {
            new LigatureGroup(1617, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {1612}, 64606),
                new LigatureMatch(new int[] {1614}, 64608),
                new LigatureMatch(new int[] {1615}, 64609),
                new LigatureMatch(new int[] {1616}, 64610),
                new LigatureMatch(new int[] {1611}, 62190)
            }),
            
        };

                /// <summary>
                /// Holds one group, keyed on 65247, whose matches each need two following values,
                /// so each entry covers a three-value sequence. The same key heads a
                /// twoCharLigatures group where 65247 then 65252 maps to 64716. For input 65247,
                /// 65252, 65188 the result is therefore 64904 or 64716, depending on which table a
                /// caller tries first.
                /// </summary>
                internal static LigatureGroup[] threeCharLigatures =
        {

            new LigatureGroup(65247, new LigatureMatch[]
            {
                new LigatureMatch(new int[] {65252, 65188}, 64904),
                new LigatureMatch(new int[] {65248, 65258}, 61953),
                new LigatureMatch(new int[] {65252, 65184}, 61969)
            })
        };

        #endregion

        #region fields

        #endregion

        #region auxiliary classes

        /// <summary>
        /// Represents one candidate continuation within a group: the values that must follow the
        /// group's first character, in order, and the single value that replaces the whole run.
        /// </summary>
        internal class LigatureMatch
        {
            /// <summary>
            /// The array length fixes the sequence size: one element in the two-value and shadda
            /// tables, two in the three-value table.
            /// </summary>
            int[] nextChars;
            int ligature;

            /// <summary>
            /// Stores both arguments as given, keeping the array by reference rather than copying
            /// it. No argument is checked, so a null array passes straight through to NextChars.
            /// </summary>
            internal LigatureMatch(int[] nextChars, int ligature)
            {
                this.nextChars = nextChars;
                this.ligature = ligature;
            }

            /// <summary>
            /// Returns the stored array itself, so a caller that writes into it changes the shared
            /// static table for every later reader.
            /// </summary>
            internal int[] NextChars
            {
                get
                {
                    return this.nextChars;
                }
            }

            internal int Ligature
            {
                get
                {
                    return this.ligature;
                }
            }
        }

        /// <summary>
        /// Bundles every match that starts with the same first value, so a lookup can select a
        /// group by FirstChar and then test only that group's matches.
        /// </summary>
        internal class LigatureGroup
        {
            int firstChar;
            LigatureMatch[] matches;

            /// <summary>
            /// Keeps the matches array by reference and does not check it for null or for repeated
            /// followers.
            /// </summary>
            internal LigatureGroup(int firstChar, LigatureMatch[] matches)
            {
                this.firstChar = firstChar;
                this.matches = matches;
            }

            internal int FirstChar
            {
                get
                {
                    return this.firstChar;
                }
            }

            /// <summary>
            /// Returns the shared array in declaration order, which the tables do not sort by
            /// follower value.
            /// </summary>
            internal LigatureMatch[] Matches
            {
                get
                {
                    return this.matches;
                }
            }
        }

        #endregion
    }
}
