/*
 * Holds three static tables that XmlFileTree.OpenAspect turns into grouped lookup data. Each
 * AspectDictionary row holds one first value and its DockingPaneStream entries. Each entry lists
 * the values that must follow that first value and a single result value paired with the whole
 * run. OpenAspect maps every value through the font's JoinDatabase, so rows and entries the font
 * cannot map are dropped when the data is built, while the tables themselves stay unchanged.
 * XmlFileTree.ToggleStore picks the table by slot: currentMessage for 4, valuesEnabled for 5 and
 * optionsCollection for 6.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// Serves only as a container: the nested types and static tables carry all the data, and an
    /// instance has no fields of its own.
    /// </summary>
    internal class DatabaseDesigner
    {
        public DatabaseDesigner()
        {
        }

        /// <summary>
        /// One entry of a row: the run of values that must come after the row's first value, and
        /// the result value paired with that run. Both are fixed at construction and are exposed
        /// read-only.
        /// </summary>
        internal class DockingPaneStream
        {
            /// <summary>
            /// Following values, in order. OpenAspect drops the whole entry if any of them is zero
            /// or has no glyph in the font. No entry may be longer than the first entry of the
            /// first row in its table, because OpenAspect sizes its scratch buffer from that entry.
            /// </summary>
            private int[] valuesEnabled;
            /// <summary>
            /// Result value of the entry. OpenAspect maps it to FileSerializer.GenerateContext and
            /// skips the entry when JoinDatabase returns -1 for it.
            /// </summary>
            private int optionsCollection;

            /// <summary>
            /// Keeps the caller's array by reference, so any later change to that array shows
            /// through SearchTextFile.
            /// </summary>
            internal DockingPaneStream(int[] valuesEnabled, int optionsCollection)
            {
                this.valuesEnabled = valuesEnabled;
                this.optionsCollection = optionsCollection;
            }

            /// <summary>
            /// Returns the stored array itself; OpenAspect only reads it and copies the mapped
            /// glyphs into its own buffer.
            /// </summary>
            internal int[] SearchTextFile
            {
                get { return valuesEnabled; }
            }

            /// <summary>
            /// Result value read by OpenAspect as t.ExtractIcon[z].ExtractIcon.
            /// </summary>
            internal int ExtractIcon
            {
                get { return optionsCollection; }
            }
        }

        /// <summary>
        /// A table row: one first value and every entry that starts with it, kept in the order
        /// OpenAspect emits them. For example, in the slot-4 table the row 0xfedf has an entry
        /// {0xfee4, 0xfea4} -&gt; 0xfd88. OpenAspect puts the glyph of 0xfedf into the coverage
        /// list, stores the glyphs of 0xfee4 and 0xfea4 in QuoteXmlFile, and stores the glyph of
        /// 0xfd88 in GenerateContext. If 0xfea4 has no glyph, only that entry is dropped.
        /// </summary>
        internal class AspectDictionary
        {
            /// <summary>
            /// First value of the row. OpenAspect maps it through JoinDatabase into the coverage
            /// list and skips the whole row when the result is -1.
            /// </summary>
            private int valuesEnabled;
            /// <summary>
            /// Entries for this row. If none of them survives mapping, OpenAspect calls CloseNode
            /// with the row's glyph instead of adding a group.
            /// </summary>
            private DatabaseDesigner.DockingPaneStream[] optionsCollection;

            internal AspectDictionary(int valuesEnabled, DatabaseDesigner.DockingPaneStream[] optionsCollection)
            {
                this.valuesEnabled = valuesEnabled;
                this.optionsCollection = optionsCollection;
            }

            /// <summary>
            /// First value, read by OpenAspect as currentMessage[i].SearchTextFile.
            /// </summary>
            internal int SearchTextFile
            {
                get { return valuesEnabled; }
            }

            /// <summary>
            /// Entries of the row, walked in array order by OpenAspect.
            /// </summary>
            internal DatabaseDesigner.DockingPaneStream[] ExtractIcon
            {
                get { return optionsCollection; }
            }
        }

        /// <summary>
        /// Every entry here has exactly one following code point. Each row has its own first
        /// value, and OpenAspect gives each row its own coverage entry.
        /// </summary>
        internal static AspectDictionary[] valuesEnabled = {
                                                       new AspectDictionary(0xfe91 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee2}, 0xfc08),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfc9f),
                                                                                           new DockingPaneStream(new int[]{0xfea0}, 0xfc9c),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfc9d),
                                                                                           new DockingPaneStream(new int[]{0xfea8}, 0xfc9e)
                                                                                          }),

                                                       new AspectDictionary(0xfe92 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfeae}, 0xfc6a),
                                                                                           new DockingPaneStream(new int[]{0xfee6}, 0xfc6d),
                                                                                           new DockingPaneStream(new int[]{0xfef2}, 0xfc6f)
                                                                                          }),

                                                       new AspectDictionary(0xfe97 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee2}, 0xfc0e),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfca4),
                                                                                           new DockingPaneStream(new int[]{0xfea0}, 0xfca1),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfca2),
                                                                                           new DockingPaneStream(new int[]{0xfea8}, 0xfca3)
                                                                                          }),

                                                       new AspectDictionary(0xfe98 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfeae}, 0xfc70),
                                                                                           new DockingPaneStream(new int[]{0xfee6}, 0xfc73),
                                                                                           new DockingPaneStream(new int[]{0xfef2}, 0xfc75)
                                                                                          }),

                                                       new AspectDictionary(0xfe9b , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee2}, 0xfc12)
                                                                                          }),

                                                       new AspectDictionary(0xfe9f , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee4}, 0xfca8)
                                                                                          }),

                                                       new AspectDictionary(0xfea3 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee4}, 0xfcaa)
                                                                                          }),

                                                       new AspectDictionary(0xfea7 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee4}, 0xfcac)
                                                                                          }),

                                                       new AspectDictionary(0xfeb3 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee4}, 0xfcb0)
                                                                                          }),

                                                       new AspectDictionary(0xfeb7 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee4}, 0xfd30)
                                                                                          }),

                                                       new AspectDictionary(0xfed3 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfef2}, 0xfc32)
                                                                                          }),

                                                       new AspectDictionary(0xfedf , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfe9e}, 0xfc3f),
                                                                                           new DockingPaneStream(new int[]{0xfea0}, 0xfcc9),
                                                                                           new DockingPaneStream(new int[]{0xfea2}, 0xfc40),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfcca),
                                                                                           new DockingPaneStream(new int[]{0xfea6}, 0xfc41),
                                                                                           new DockingPaneStream(new int[]{0xfea8}, 0xfccb),
                                                                                           new DockingPaneStream(new int[]{0xfee2}, 0xfc42),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfccc),
                                                                                           new DockingPaneStream(new int[]{0xfef2}, 0xfc44),
                                                                                           new DockingPaneStream(new int[]{0xfeec}, 0xfccd),
                                                                                           new DockingPaneStream(new int[]{0xfe82}, 0xfef5),
                                                                                           new DockingPaneStream(new int[]{0xfe84}, 0xfef7),
                                                                                           new DockingPaneStream(new int[]{0xfe88}, 0xfef9),
                                                                                           new DockingPaneStream(new int[]{0xfe8e}, 0xfefb)
                                                                                          }),

                                                       new AspectDictionary(0xfee0 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfef0}, 0xfc86),
                                                                                           new DockingPaneStream(new int[]{0xfe82}, 0xfef6),
                                                                                           new DockingPaneStream(new int[]{0xfe84}, 0xfef8),
                                                                                           new DockingPaneStream(new int[]{0xfe88}, 0xfefa),
                                                                                           new DockingPaneStream(new int[]{0xfe8e}, 0xfefc)
                                                                                          }),

                                                       new AspectDictionary(0xfee3 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfea0}, 0xfcce),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfccf),
                                                                                           new DockingPaneStream(new int[]{0xfea8}, 0xfcd0),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfcd1)
                                                                                          }),

                                                       new AspectDictionary(0xfee7 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfee2}, 0xfc4e),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfcd5),
                                                                                           new DockingPaneStream(new int[]{0xfea0}, 0xfcd2),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfcd3)
                                                                                          }),

                                                       new AspectDictionary(0xfee8 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfef2}, 0xfc8f)
                                                                                          }),

                                                       new AspectDictionary(0xfef3 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfea0}, 0xfcda),
                                                                                           new DockingPaneStream(new int[]{0xfea4}, 0xfcdb),
                                                                                           new DockingPaneStream(new int[]{0xfea8}, 0xfcdc),
                                                                                           new DockingPaneStream(new int[]{0xfee4}, 0xfcdd)
                                                                                          }),

                                                       new AspectDictionary(0xfef4 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0xfeae}, 0xfc91),
                                                                                           new DockingPaneStream(new int[]{0xfee6}, 0xfc94)
                                                                                          }),



                };

        /// <summary>
        /// Table for slot 6: a single row with five entries, each needing one following value. The
        /// slot-5 table above has eighteen rows with distinct first values and also uses one
        /// following value per entry, so its scratch buffer is one long as well.
        /// </summary>
        internal static AspectDictionary[] optionsCollection = {
                                                         new AspectDictionary(0x651 , new DockingPaneStream[]{new DockingPaneStream(new int[]{0x64c}, 0xfc5e),
                                                                                                              new DockingPaneStream(new int[]{0x64e}, 0xfc60),
                                                                                                              new DockingPaneStream(new int[]{0x64f}, 0xfc61),
                                                                                                              new DockingPaneStream(new int[]{0x650}, 0xfc62),
                                                                                                              new DockingPaneStream(new int[]{0x64b}, 0xf2ee)
                                                                                                             })



                };

        /// <summary>
        /// Table for slot 4: one row whose three entries each need two following values.
        /// OpenAspect's scratch buffer is therefore two long for this table, and every entry here
        /// must keep at most two.
        /// </summary>
        internal static AspectDictionary[] currentMessage = {
                                                        new AspectDictionary(0xfedf , new DockingPaneStream[]{ new DockingPaneStream(new int[]{0xfee4, 0xfea4}, 0xfd88),
                                                                                                               new DockingPaneStream(new int[]{0xfee0, 0xfeea}, 0xf201),
                                                                                                               new DockingPaneStream(new int[]{0xfee4, 0xfea0}, 0xf211)
                                                                                                             })


                                                      };
    }
}
