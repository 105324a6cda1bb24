/*
 * Holds three static lookup tables built from the nested PageSerializer and TemplateSettings
 * records, and no other logic. Each PageSerializer pairs one key code point with an array of
 * TemplateSettings. Each TemplateSettings pairs a sequence of following code points with one
 * result code point. The tables are built once by static field initializers, and the nested
 * classes expose their parts only through getters.
 */
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// The three tables differ in shape. addressInstance has eighteen keys in ascending numeric
    /// order, each with one-code-point followers. queryHeader has one key with five followers.
    /// currentCategory has one key whose followers are two code points long. Key 0xFEDF occurs in
    /// both addressInstance and currentCategory, so a key is unique only within one table.
    /// </summary>
    internal class TeltanexContext
    {
        /// <summary>
        /// Keyed by a leading presentation-form letter. Each key appears once, so a lookup can stop
        /// at the first matching key.
        /// </summary>
        internal static PageSerializer[] addressInstance = new PageSerializer[]
						{
            				new PageSerializer(0xFE91, new TemplateSettings[]
								{
									new TemplateSettings(new int[]{0xFEE2}, 0xFC08),
									new TemplateSettings(new int[]{0xFEE4}, 0xFC9F),
									new TemplateSettings(new int[]{0xFEA0}, 0xFC9C),
									new TemplateSettings(new int[]{0xFEA4}, 0xFC9D),
									new TemplateSettings(new int[]{0xFEA8}, 0xFC9E),
								}),

							new PageSerializer(0xFE92, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEAE}, 0xFC6A),
									new TemplateSettings(new int[]{0xFEE6}, 0xFC6D),
									new TemplateSettings(new int[]{0xFEF2}, 0xFC6F),
							}),
							new PageSerializer(0xFE97, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE2}, 0xFC0E),
									new TemplateSettings(new int[]{0xFEE4}, 0xFCA4),
									new TemplateSettings(new int[]{0xFEA0}, 0xFCA1),
									new TemplateSettings(new int[]{0xFEA4}, 0xFCA2),
									new TemplateSettings(new int[]{0xFEA8}, 0xFCA3),
								}),
							new PageSerializer(0xFE98, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEAE}, 0xFC70),
									new TemplateSettings(new int[]{0xFEE6}, 0xFC73),
									new TemplateSettings(new int[]{0xFEF2}, 0xFC75),
							}),

							new PageSerializer(0xFE9B, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE2}, 0xFC12),
							}),
							new PageSerializer(0xFE9F, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE4}, 0xFCA8)
							}),
							new PageSerializer(0xFEA3, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE4}, 0xFCAA)
							}),

							new PageSerializer(0xFEA7, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE4}, 0xFCAC)
							}),

							new PageSerializer(0xFEB3, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE4}, 0xFCB0)
							}),
							new PageSerializer(0xFEB7, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE4}, 0xFD30)
							}),

							new PageSerializer(0xFED3, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEF2}, 0xFC32)
							}),
							new PageSerializer(0xFEDF, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFE9E}, 0xFC3F),
									new TemplateSettings(new int[]{0xFEA0}, 0xFCC9),
									new TemplateSettings(new int[]{0xFEA2}, 0xFC40),
									new TemplateSettings(new int[]{0xFEA4}, 0xFCCA),
									new TemplateSettings(new int[]{0xFEA6}, 0xFC41),
									new TemplateSettings(new int[]{0xFEA8}, 0xFCCB),
									new TemplateSettings(new int[]{0xFEE2}, 0xFC42),
									new TemplateSettings(new int[]{0xFEE4}, 0xFCCC),
									new TemplateSettings(new int[]{0xFEF2}, 0xFC44),
									new TemplateSettings(new int[]{0xFEEC}, 0xFCCD),
									new TemplateSettings(new int[]{0xFE82}, 0xFEF5),
									new TemplateSettings(new int[]{0xFE84}, 0xFEF7),
									new TemplateSettings(new int[]{0xFE88}, 0xFEF9),
									new TemplateSettings(new int[]{0xFE8E}, 0xFEFB),
							}),

							new PageSerializer(0xFEE0, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEF0}, 0xFC86),
									new TemplateSettings(new int[]{0xFE82}, 0xFEF6),
									new TemplateSettings(new int[]{0xFE84}, 0xFEF8),
									new TemplateSettings(new int[]{0xFE88}, 0xFEFA),
									new TemplateSettings(new int[]{0xFE8E}, 0xFEFC),
							}),

							new PageSerializer(0xFEE3, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEA0}, 0xFCCE),
									new TemplateSettings(new int[]{0xFEA4}, 0xFCCF),
									new TemplateSettings(new int[]{0xFEA8}, 0xFCD0),
									new TemplateSettings(new int[]{0xFEE4}, 0xFCD1),
							}),
							new PageSerializer(0xFEE7, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEE2}, 0xFC4E),
									new TemplateSettings(new int[]{0xFEE4}, 0xFCD5),
									new TemplateSettings(new int[]{0xFEA0}, 0xFCD2),
									new TemplateSettings(new int[]{0xFEA4}, 0xFCD3)
							}),
							new PageSerializer(0xFEE8, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEF2}, 0xFC8F)
							}),
							new PageSerializer(0xFEF3, new TemplateSettings[]
							{
									new TemplateSettings(new int[]{0xFEA0}, 0xFCDA),
									new TemplateSettings(new int[]{0xFEA4}, 0xFCDB),
									new TemplateSettings(new int[]{0xFEA8}, 0xFCDC),
									new TemplateSettings(new int[]{0xFEE4}, 0xFCDD)
							}),
							new PageSerializer(
                                0xFEF4,
                                new TemplateSettings[]
                                {
									new TemplateSettings(new int[]{0xFEAE}, 0xFC91),
									new TemplateSettings(new int[]{0xFEE6}, 0xFC94)
                                }
                            )
						};

        /// <summary>
        /// Within this key the five followers are distinct, so a given follower picks at most one
        /// result. As in addressInstance, the followers are not in numeric order (0x064B comes
        /// last), so only a full scan of the list is sure to find an entry.
        /// </summary>
        internal static PageSerializer[] queryHeader = new PageSerializer[]
						{
							new PageSerializer(
								0x0651,
								new TemplateSettings[]
								{
									new TemplateSettings(new int[]{0x064C}, 0xFC5E),
									new TemplateSettings(new int[]{0x064E}, 0xFC60),
									new TemplateSettings(new int[]{0x064F}, 0xFC61),
									new TemplateSettings(new int[]{0x0650}, 0xFC62),
									new TemplateSettings(new int[]{0x064B}, 0xF2EE),
								}
							)
						};

        /// <summary>
        /// Has no setters, but the follower sequence is held by reference rather than copied, so
        /// the record is only as fixed as that array.
        /// </summary>
        internal class TemplateSettings
        {
            /// <summary>
            /// These instance fields hide the outer static tables of the same names, so inside this
            /// class the names refer to the per-record values.
            /// </summary>
            private int[] addressInstance;
            private int queryHeader;

            /// <summary>
            /// The caller's array is stored as is, and later writes to that array show through
            /// ExtractWindow.
            /// </summary>
            internal TemplateSettings(int[] addressInstance, int queryHeader)
            {
                this.addressInstance = addressInstance;
                this.queryHeader = queryHeader;
            }

            /// <summary>
            /// Returns the stored array itself, so assigning to an element changes the shared
            /// static table for every user of TeltanexContext.
            /// </summary>
            internal int[] ExtractWindow
            {
                get { return this.addressInstance; }
            }

            internal int JoinPlugin
            {
                get { return this.queryHeader; }
            }
        }

        /// <summary>
        /// One table row, made of a key code point and its candidate followers. Like
        /// TemplateSettings, it keeps the caller's array by reference.
        /// </summary>
        internal class PageSerializer
        {
            private int addressInstance;
            private TemplateSettings[] queryHeader;

            internal PageSerializer(int addressInstance, TemplateSettings[] queryHeader)
            {
                this.addressInstance = addressInstance;
                this.queryHeader = queryHeader;
            }

            internal int ExtractWindow
            {
                get { return this.addressInstance; }
            }

            /// <summary>
            /// Returns the stored array itself, so element assignments through it reach the static
            /// tables.
            /// </summary>
            internal TemplateSettings[] JoinPlugin
            {
                get { return this.queryHeader; }
            }
        }

        /// <summary>
        /// Two of these followers begin with 0xFEE4 and differ only in their second code point
        /// (0xFEA4 gives 0xFD88, 0xFEA0 gives 0x0F211). Telling them apart therefore needs a
        /// comparison of the whole sequence, not just its first element.
        /// </summary>
        internal static PageSerializer[] currentCategory = new PageSerializer[]
						{
                				new PageSerializer(0xFEDF, new TemplateSettings[]
								{

									new TemplateSettings(new int[]{0xFEE4, 0xFEA4}, 0xFD88),
									new TemplateSettings(new int[]{0xFEE0, 0xFEEA}, 0x0F201),
									new TemplateSettings(new int[]{0xFEE4, 0xFEA0}, 0x0F211)
								}),
						};
    }
}
