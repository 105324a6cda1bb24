/*
 * Holds a static table of script, language and feature priority triples, arranged as seven rows of
 * six DomainAttribute entries each. DomainAttribute only stores its three values: the constructor
 * assigns them, there are no setters, and each getter returns its field unchanged with no checks
 * or derived values. The first two entries are identical in every row, so rows differ only in
 * their last four entries. Nothing in this class picks a row or compares entries; callers index
 * keywordsAvailable directly and read the three getters.
 */
namespace MivaFen.Xamarin.iOS
{
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Script, language and feature priority tables.
    /// </summary>
    internal class ActivatorResolver
    {
        /// <summary>
        /// The arrays of script/language/feature relative priorities.
        /// </summary>
        internal static DomainAttribute[][] keywordsAvailable = new DomainAttribute[][]
                                                                      {
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 0, 1), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 0, 1), 
                                                                                     new DomainAttribute(7, 0, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 0, 1), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 2, 5), 
                                                                                     new DomainAttribute(7, 0, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(6, 1, 1), 
                                                                                     new DomainAttribute(6, 1, 3), 
                                                                                     new DomainAttribute(6, 1, 4), 
                                                                                     new DomainAttribute(6, 1, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(4, 1, 1), 
                                                                                     new DomainAttribute(4, 1, 3), 
                                                                                     new DomainAttribute(4, 1, 4), 
                                                                                     new DomainAttribute(4, 1, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(5, 0, 1), 
                                                                                     new DomainAttribute(5, 0, 2), 
                                                                                     new DomainAttribute(5, 2, 5), 
                                                                                     new DomainAttribute(5, 0, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(0, 0, 1), 
                                                                                     new DomainAttribute(0, 0, 2), 
                                                                                     new DomainAttribute(0, 2, 5), 
                                                                                     new DomainAttribute(0, 0, 6), 
                                                                                 }, 
                                                                          new[]
                                                                                 {
                                                                                     new DomainAttribute(7, 7, 0), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 0, 1), 
                                                                                     new DomainAttribute(7, 0, 2), 
                                                                                     new DomainAttribute(7, 3, 5), 
                                                                                     new DomainAttribute(7, 0, 6), 
                                                                                 }, 
                                                                      };

        /// <summary>
        /// Script, Language and Feature priorities.
        /// </summary>
        internal class DomainAttribute
        {
            /// <summary>
            /// Script priority value.
            /// </summary>
            private byte scriptPriority;

            /// <summary>
            /// Language priority value.
            /// </summary>
            private byte languagePriority;

            /// <summary>
            /// Feature priority value.
            /// </summary>
            private short featurePriority;

            /// <summary>
            /// Initializes a new instance of the <see cref="DomainAttribute" /> class.
            /// </summary>
            /// <param name="scriptPriority">The script priority.</param>
            /// <param name="languagePriority">The language priority.</param>
            /// <param name="featurePriority">The feature priority.</param>
            internal DomainAttribute(byte scriptPriority, byte languagePriority, short featurePriority)
            {
                // The arguments are stored as given, with no range check. The table passes plain
                // integer literals, which convert to byte and short only because each one is a
                // constant within range, so a literal above 255 in either of the first two
                // positions would not compile.
                this.scriptPriority = scriptPriority;
                // The language value is kept separately from the script value, and both are bytes,
                // so each holds 0 to 255.
                this.languagePriority = languagePriority;
                // Unlike the other two values, the feature value is a short, so it could hold
                // negative numbers or values above 255, although the table uses only 0 to 6.
                this.featurePriority = featurePriority;
            }

            /// <summary>
            /// Gets the script priority value.
            /// </summary>
            /// <value>The script priority value.</value>
            internal byte InsertBookmark
            {
                // In the table, the first two entries of every row carry 7 here. Across the last
                // four entries of a row the value is uniform, and that value differs between rows:
                // 7, 7, 6, 4, 5, 0 and 7 in row order.
                get { return scriptPriority; }
            }

            /// <summary>
            /// Gets the language priority value.
            /// </summary>
            /// <value>The language priority value.</value>
            internal byte CloneClient
            {
                // Every row starts with 7 and then 0 here. The last four entries hold 0 through 3;
                // the third and fourth rows use 1 in all four, while other rows use 0 except in
                // their fifth entry.
                get { return languagePriority; }
            }

            /// <summary>
            /// Gets the feature priority value.
            /// </summary>
            /// <value>The feature priority value.</value>
            internal short SortVector
            {
                // Every row has 0 in its first entry, 2 in its second and 6 in its last, so only
                // the third through fifth entries vary between rows.
                get { return featurePriority; }
            }
        }
    }
}
