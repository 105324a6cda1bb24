/*
 * Holds three static tables of integer mappings, each a set of groups keyed by a first value whose
 * entries map one or two following values to a single result value. LigatureGroup pairs a key with
 * its LigatureEntry array, and LigatureEntry pairs a component array with its result. Both are
 * built in the static initializers and exposed through get-only properties. The tables hold no
 * matching logic of their own, so how keys and components are compared is left to whatever code
 * reads them.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Within Ligatures the group keys are distinct and rise strictly from first to last, and each
    /// entry there holds exactly one component. In every table the count in each array's brackets
    /// must equal the number of initializer items, or the code will not compile, so adding an entry
    /// means raising that count too. For example, the group keyed 65169 declares five entries and
    /// maps the component sequence {65250} to 64520.
    /// </summary>
    internal class ArabicLigatures
    {
        #region Constants

        /// <summary>
        /// One group per first character, with the entries listed under it. Each key appears in
        /// exactly one group, so a lookup that stops at the first matching group sees all entries
        /// for that character.
        /// </summary>
        internal static ArabicLigatures.LigatureGroup[] Ligatures = new ArabicLigatures.LigatureGroup[18]
        {
            new ArabicLigatures.LigatureGroup(65169, new ArabicLigatures.LigatureEntry[5]{
                new ArabicLigatures.LigatureEntry(new int[1]{ 65250 }, 64520), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64671), new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64668), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64669), new ArabicLigatures.LigatureEntry(new int[1]{ 65192 }, 64670)}),
            new ArabicLigatures.LigatureGroup(65170, new ArabicLigatures.LigatureEntry[3]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65198 }, 64618), new ArabicLigatures.LigatureEntry(new int[1]{ 65254 }, 64621), new ArabicLigatures.LigatureEntry(new int[1]{ 65266 }, 64623)}),
            new ArabicLigatures.LigatureGroup(65175, new ArabicLigatures.LigatureEntry[5]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65250 }, 64526), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64676), new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64673), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64674), new ArabicLigatures.LigatureEntry(new int[1]{ 65192 }, 64675)}),
            new ArabicLigatures.LigatureGroup(65176, new ArabicLigatures.LigatureEntry[3]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65198 }, 64624), new ArabicLigatures.LigatureEntry(new int[1]{ 65254 }, 64627), new ArabicLigatures.LigatureEntry(new int[1]{ 65266 }, 64629)}),
            new ArabicLigatures.LigatureGroup(65179, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65250 }, 64530)}),
            new ArabicLigatures.LigatureGroup(65183, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64680)}),
            new ArabicLigatures.LigatureGroup(65187, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64682)}),
            new ArabicLigatures.LigatureGroup(65191, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64684)}),
            new ArabicLigatures.LigatureGroup(65203, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64688)}),
            new ArabicLigatures.LigatureGroup(65207, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64816)}),
            new ArabicLigatures.LigatureGroup(65235, new ArabicLigatures.LigatureEntry[1]
            {
              new ArabicLigatures.LigatureEntry(new int[1]{ 65266 }, 64562)
            }),
            new ArabicLigatures.LigatureGroup(65247, new ArabicLigatures.LigatureEntry[14]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65182 }, 64575), new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64713), new ArabicLigatures.LigatureEntry(new int[1]{ 65186 }, 64576), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64714), new ArabicLigatures.LigatureEntry(new int[1]{ 65190 }, 64577), new ArabicLigatures.LigatureEntry(new int[1]{ 65192 }, 64715), new ArabicLigatures.LigatureEntry(new int[1]{ 65250 }, 64578), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64716), new ArabicLigatures.LigatureEntry(new int[1]{ 65266 }, 64580), new ArabicLigatures.LigatureEntry(new int[1]{ 65260 }, 64717), new ArabicLigatures.LigatureEntry(new int[1]{ 65154 }, 65269), new ArabicLigatures.LigatureEntry(new int[1]{ 65156 }, 65271), new ArabicLigatures.LigatureEntry(new int[1]{ 65160 }, 65273), new ArabicLigatures.LigatureEntry(new int[1]{ 65166 }, 65275)}),
            new ArabicLigatures.LigatureGroup(65248, new ArabicLigatures.LigatureEntry[5]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65264 }, 64646), new ArabicLigatures.LigatureEntry(new int[1]{ 65154 }, 65270), new ArabicLigatures.LigatureEntry(new int[1]{ 65156 }, 65272), new ArabicLigatures.LigatureEntry(new int[1]{ 65160 }, 65274), new ArabicLigatures.LigatureEntry(new int[1]{ 65166 }, 65276)}),
            new ArabicLigatures.LigatureGroup(65251, new ArabicLigatures.LigatureEntry[4]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64718), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64719), new ArabicLigatures.LigatureEntry(new int[1]{ 65192 }, 64720), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64721)}),
            new ArabicLigatures.LigatureGroup(65255, new ArabicLigatures.LigatureEntry[4]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65250 }, 64590), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64725), new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64722), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64723)}),
            new ArabicLigatures.LigatureGroup(65256, new ArabicLigatures.LigatureEntry[1]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65266 }, 64655)}),
            new ArabicLigatures.LigatureGroup(65267, new ArabicLigatures.LigatureEntry[4]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65184 }, 64730), new ArabicLigatures.LigatureEntry(new int[1]{ 65188 }, 64731), new ArabicLigatures.LigatureEntry(new int[1]{ 65192 }, 64732), new ArabicLigatures.LigatureEntry(new int[1]{ 65252 }, 64733)}),
            new ArabicLigatures.LigatureGroup(65268, new ArabicLigatures.LigatureEntry[2]{ new ArabicLigatures.LigatureEntry(new int[1]{ 65198 }, 64657), new ArabicLigatures.LigatureEntry(new int[1]
            {
              65254
            }, 64660)})
        };
        /// <summary>
        /// A single group keyed by 1617 whose five entries each hold one component, so 1617
        /// followed by 1614 pairs with 64608. A key other than 1617 has no entries in this table,
        /// since it holds no other group.
        /// </summary>
        internal static ArabicLigatures.LigatureGroup[] DiacriticLigatures = new ArabicLigatures.LigatureGroup[1]
        {
            new ArabicLigatures.LigatureGroup(1617, new ArabicLigatures.LigatureEntry[5]{ new ArabicLigatures.LigatureEntry(new int[1]{ 1612 }, 64606), new ArabicLigatures.LigatureEntry(new int[1]{ 1614 }, 64608), new ArabicLigatures.LigatureEntry(new int[1]{ 1615 }, 64609), new ArabicLigatures.LigatureEntry(new int[1]{ 1616 }, 64610), new ArabicLigatures.LigatureEntry(new int[1]{ 1611 }, 62190)})
        };
        /// <summary>
        /// Entries here hold two components each, so matching must compare the whole Components
        /// array in order. The first-character value 65247 also appears as a key in Ligatures.
        /// </summary>
        internal static ArabicLigatures.LigatureGroup[] ThreePartLigatures = new ArabicLigatures.LigatureGroup[1]
        {
            new ArabicLigatures.LigatureGroup(65247, new ArabicLigatures.LigatureEntry[3]{ new ArabicLigatures.LigatureEntry(new int[2]{ 65252, 65188 }, 64904), new ArabicLigatures.LigatureEntry(new int[2]{ 65248, 65258 }, 61953), new ArabicLigatures.LigatureEntry(new int[2]{ 65252, 65184 }, 61969)})
        };
    #endregion

    #region LigatureEntry
        /// <summary>
        /// Couples an ordered component sequence with the one value it yields. Entries built in
        /// this class hold one component in Ligatures and DiacriticLigatures, and two in
        /// ThreePartLigatures.
        /// </summary>
        internal class LigatureEntry
        {
            #region Fields

            /// <summary>
            /// Kept as the very array passed in, not a copy, so later changes to that array, or to
            /// the one returned by Components, change this entry as well.
            /// </summary>
            private int[] components;
            /// <summary>
            /// The single value the component sequence maps to, for example 64904 for the
            /// components 65252, 65188 under key 65247.
            /// </summary>
            private int ligature;
            #endregion

            #region Constructors

            /// <summary>
            /// Performs no checks: a null or empty components array is stored exactly as given.
            /// </summary>
            internal LigatureEntry(int[] components, int ligature)
            {
                this.components = components;
                this.ligature = ligature;
            }
            #endregion

            #region Properties

            /// <summary>
            /// Returns the stored array itself, so its element order is the order written in the
            /// table initializers, and element writes through it are shared with the table.
            /// </summary>
            internal int[] Components
            {
                get
                {
                    return this.components;
                }
            }
            internal int Ligature
            {
                get
                {
                    return this.ligature;
                }
            }
            #endregion
        }
        #endregion

        #region LigatureGroup
        /// <summary>
        /// Ties one key value to all the entries listed under it. Keys are distinct within each of
        /// the three tables, though the same key may recur in a different table.
        /// </summary>
        internal class LigatureGroup
        {
            #region Fields

            /// <summary>
            /// The key shared by every entry in this group; in Ligatures these keys ascend from
            /// 65169 up to 65268.
            /// </summary>
            private int firstCharacter;
            /// <summary>
            /// Stored by reference, like the components array of an entry. Entry order within a
            /// group follows the initializer and is not sorted; for example, 65250 precedes 65184
            /// in the group keyed 65169.
            /// </summary>
            private LigatureEntry[] entries;

            #endregion

            #region Constructors

            /// <summary>
            /// Accepts any arguments without validation; a null or empty entries array is stored
            /// unchanged.
            /// </summary>
            internal LigatureGroup(int firstCharacter, LigatureEntry[] entries)
            {
                this.firstCharacter = firstCharacter;
                this.entries = entries;
            }

            #endregion

            #region Properties

            internal int FirstCharacter
            {
                get
                {
                    return this.firstCharacter;
                }
            }

            /// <summary>
            /// Returns the stored array rather than a copy, so writes to its elements alter the
            /// shared static tables for every reader.
            /// </summary>
            internal LigatureEntry[] Entries
            {
                get
                {
                    return this.entries;
                }
            }

            #endregion
        }
        #endregion
    }
}
