/*
 * Static lookup tables that map a key glyph, followed by one or two next glyphs, to a single
 * replacement value. Each entry (XmlFileStream) holds a key and an array of Template objects. Each
 * Template holds the sequence of glyphs that must follow the key and the value that replaces the
 * whole run. A caller finds the entry whose GenerateIcon equals the current glyph, then checks
 * each Template's GenerateIcon sequence against the glyphs after it and takes that Template's
 * AttachEmulator. The three tables differ only in key set and sequence length.
 */
using System.Windows;
using System.Windows.Controls;
namespace MivaFen.Wpf
{
    internal class MenuItemOptions
    {
        /// <summary>
        /// Each entry pairs a first glyph with the second glyphs that can follow it and the
        /// ligature that replaces the pair. Each key glyph appears in one entry only, so a lookup
        /// can stop at the first match.
        /// </summary>
        internal static XmlFileStream[] handlerHeader =
        {
            new XmlFileStream(65169, new Template[] {
                new Template(new int[]{65250}, 64520),
                new Template(new int[]{65252}, 64671),
                new Template(new int[]{65184}, 64668),
                new Template(new int[]{65188}, 64669),
                new Template(new int[]{65192}, 64670),
            }),
            new XmlFileStream(65170, new Template[] {
                new Template(new int[]{65198}, 64618),
                new Template(new int[]{65254}, 64621),
                new Template(new int[]{65266}, 64623),
            }),
            new XmlFileStream(65175, new Template[] {
                new Template(new int[]{65250}, 64526),
                new Template(new int[]{65252}, 64676),
                new Template(new int[]{65184}, 64673),
                new Template(new int[]{65188}, 64674),
                new Template(new int[]{65192}, 64675),
            }),
            new XmlFileStream(65176, new Template[] {
                new Template(new int[]{65198}, 64624),
                new Template(new int[]{65254}, 64627),
                new Template(new int[]{65266}, 64629),
            }),
            new XmlFileStream(65179, new Template[] {
                new Template(new int[]{65250}, 64530),
            }),
            new XmlFileStream(65183, new Template[] {
                new Template(new int[]{65252}, 64680),
            }),
            new XmlFileStream(65187, new Template[] {
                new Template(new int[]{65252}, 64682),
            }),
            new XmlFileStream(65191, new Template[] {
                new Template(new int[]{65252}, 64684),
            }),
            new XmlFileStream(65203, new Template[] {
                new Template(new int[]{65252}, 64688),
            }),
            new XmlFileStream(65207, new Template[] {
                new Template(new int[]{65252}, 64816),
            }),
            new XmlFileStream(65235, new Template[] {
                new Template(new int[]{65266}, 64562),
            }),
            new XmlFileStream(65247, new Template[] {
                new Template(new int[]{65182}, 64575),
                new Template(new int[]{65184}, 64713),
                new Template(new int[]{65186}, 64576),
                new Template(new int[]{65188}, 64714),
                new Template(new int[]{65190}, 64577),
                new Template(new int[]{65192}, 64715),
                new Template(new int[]{65250}, 64578),
                new Template(new int[]{65252}, 64716),
                new Template(new int[]{65266}, 64580),
                new Template(new int[]{65260}, 64717),
                new Template(new int[]{65154}, 65269),
                new Template(new int[]{65156}, 65271),
                new Template(new int[]{65160}, 65273),
                new Template(new int[]{65166}, 65275),
            }),
            new XmlFileStream(65248, new Template[] {
                new Template(new int[]{65264}, 64646),
                new Template(new int[]{65154}, 65270),
                new Template(new int[]{65156}, 65272),
                new Template(new int[]{65160}, 65274),
                new Template(new int[]{65166}, 65276),
            }),
            new XmlFileStream(65251, new Template[] {
                new Template(new int[]{65184}, 64718),
                new Template(new int[]{65188}, 64719),
                new Template(new int[]{65192}, 64720),
                new Template(new int[]{65252}, 64721),
            }),
            new XmlFileStream(65255, new Template[] {
                new Template(new int[]{65250}, 64590),
                new Template(new int[]{65252}, 64725),
                new Template(new int[]{65184}, 64722),
                new Template(new int[]{65188}, 64723),
            }),
            new XmlFileStream(65256, new Template[] {
                new Template(new int[]{65266}, 64655),
            }),
            new XmlFileStream(65267, new Template[] {
                new Template(new int[]{65184}, 64730),
                new Template(new int[]{65188}, 64731),
                new Template(new int[]{65192}, 64732),
                new Template(new int[]{65252}, 64733),
            }),
            new XmlFileStream(65268, new Template[] {
                new Template(new int[]{65198}, 64657),
                new Template(new int[]{65254}, 64660),
            }),
        };

        /// <summary>
        /// Holds one entry keyed by 1617 with five single-glyph followers. For example, 1617
        /// followed by 1614 gives 64608. The keys and values here fall in a different numeric range
        /// from handlerHeader, so the two tables cannot be merged into one key search without care.
        /// </summary>
        internal static XmlFileStream[] timerID =
        {
            new XmlFileStream(1617, new Template[] {
                new Template(new int[]{1612}, 64606),
                new Template(new int[]{1614}, 64608),
                new Template(new int[]{1615}, 64609),
                new Template(new int[]{1616}, 64610),
                new Template(new int[]{1611}, 62190),
            }),
        };

        /// <summary>
        /// Uses two-glyph follower sequences under the single key 65247. For example, 65247 then
        /// 65252 then 65188 gives 64904. The first and third Templates both begin with 65252 and
        /// differ only in the second glyph, so both positions must be compared before a match is
        /// taken.
        /// </summary>
        internal static XmlFileStream[] uriMap =
       {
            new XmlFileStream(65247, new Template[] {
                new Template(new int[]{65252, 65188}, 64904),
                new Template(new int[]{65248, 65258}, 61953),
                new Template(new int[]{65252, 65184}, 61969),
            }),
        };

        /// <summary>
        /// A single rule: the glyph sequence that must follow a key, paired with the one value that
        /// replaces the key and that sequence together.
        /// </summary>
        internal class Template
        {
            /// <summary>
            /// Sequence of follower glyphs, one element for handlerHeader and timerID rules and two
            /// for uriMap rules.
            /// </summary>
            private int[] handlerHeader;
            /// <summary>
            /// Replacement value emitted when the sequence matches.
            /// </summary>
            private int timerID;
            internal Template(int[] handlerHeader, int timerID)
            {
                this.handlerHeader = handlerHeader;
                this.timerID = timerID;
            }

            /// <summary>
            /// Returns the stored array itself, not a copy, so writing into it changes the shared
            /// static table for every later lookup.
            /// </summary>
            internal int[] GenerateIcon
            {
                get { return handlerHeader; }
            }

            /// <summary>
            /// Same property name as XmlFileStream.AttachEmulator but returns a single int here
            /// rather than a Template array.
            /// </summary>
            internal int AttachEmulator
            {
                get { return timerID; }
            }
        }



        /// <summary>
        /// One table entry: a key glyph and every Template that may follow it. In handlerHeader,
        /// for example, key 65170 with follower 65254 maps to 64621.
        /// </summary>
        internal class XmlFileStream
        {
            /// <summary>
            /// Key glyph; in handlerHeader the keys are listed in ascending numeric order.
            /// </summary>
            private int handlerHeader;
            /// <summary>
            /// Candidate rules for this key, tried in array order.
            /// </summary>
            private Template[] timerID;
            internal XmlFileStream(int handlerHeader, Template[] timerID)
            {
                this.handlerHeader = handlerHeader;
                this.timerID = timerID;
            }

            /// <summary>
            /// Returns the int key here, while Template.GenerateIcon returns an int array, so the
            /// same name yields different types.
            /// </summary>
            internal int GenerateIcon
            {
                get { return handlerHeader; }
            }

            /// <summary>
            /// Returns the stored array directly; callers share it with the static table.
            /// </summary>
            internal Template[] AttachEmulator
            {
                get { return timerID; }
            }
        }


    }
}
