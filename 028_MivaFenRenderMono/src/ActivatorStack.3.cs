/*
 * Builds two preset ActivatorStack objects from inline tables and returns each new instance to the
 * caller. Each builder sets a string through AssistantSet.EditComponent and sets EnablePath to
 * true. It then adds two fixed ToolboxStream entries, turns each row of a three-column ushort
 * table into a ProjectStream in LoadPath, and appends a short ushort list to ListOutline.
 * PublishAssistant also links a freshly built PrintRegistry result through FindContext, so its
 * object sits on top of a second object. Nothing is cached: every call allocates new objects and
 * lists.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds one configuration as plain settable properties and list properties, and the static
    /// builders below fill it in. Apart from the FindContext link, the class does no processing of
    /// its own.
    /// </summary>
    internal class ActivatorStack
    {
        /// <summary>
        /// Set by both builders from AssistantSet.EditComponent, each with its own ushort argument;
        /// the object never reads it.
        /// </summary>
        internal string ClearBitmap { get; set; }

        /// <summary>
        /// The property is get-only and created by its initializer, so callers add to this list
        /// rather than replacing it, and it is never null. Both builders append the same two
        /// ToolboxStream entries.
        /// </summary>
        internal List<ToolboxStream> UpdateTreeNode { get; } = new List<ToolboxStream>();

        /// <summary>
        /// Optional link to another ActivatorStack, which allows a chain of objects. PrintRegistry
        /// leaves it null, and PublishAssistant points it at a new PrintRegistry result.
        /// </summary>
        internal ActivatorStack FindContext { get; set; }

        /// <summary>
        /// Receives one ProjectStream per table row, in the order the rows appear. It starts empty,
        /// so its length equals the row count of the builder's table.
        /// </summary>
        internal List<ProjectStream> LoadPath { get; } = new List<ProjectStream>();

        /// <summary>
        /// Plain flag that both builders set to true. When not assigned it keeps the bool default
        /// of false.
        /// </summary>
        internal bool EnablePath { get; set; }

        /// <summary>
        /// Flat list of ushort values appended in one AddRange call. The builders supply seven
        /// values and one value, respectively.
        /// </summary>
        internal List<ushort> ListOutline { get; } = new List<ushort>();
        #region Private methods

        /// <summary>
        /// Builds the base object that PublishAssistant uses through FindContext. It has no
        /// FindContext of its own, so a chain that starts here ends here.
        /// </summary>
        private static ActivatorStack PrintRegistry()
        {                      
            // The object initializer runs before any list is filled, so ClearBitmap and EnablePath
            // are already set when the entries are added.
            ActivatorStack result = new ActivatorStack()
            {
                ClearBitmap = AssistantSet.EditComponent(0xae61),

                EnablePath = true
            };

            // The three arguments are passed to the ToolboxStream constructor exactly as written;
            // PublishAssistant adds the same pair.
            result.UpdateTreeNode.Add(new ToolboxStream(0x0001, 0x0000, 0x0080));
            result.UpdateTreeNode.Add(new ToolboxStream(0x0002, 0xa140, 0xfefe));

            // Each row holds three values: a key passed through unchanged, a packed value split by
            // the loop below, and a third value passed through unchanged.
            ushort[,] buffer = new ushort[,]
            {
                { 0x0020 ,377 ,13648 },
                { 0xa140 ,97 ,99 },
                { 0xa159 ,13 ,13743 },
                { 0xa15d ,133 ,128 },
                { 0xa1a1 ,337 ,162 },
                { 0xa1f6 ,6 ,0 },
                { 0xa1f8 ,25 ,249 },
                { 0xa240 ,249 ,256 },
                { 0xa2a1 ,373 ,319 },
                { 0xa340 ,249 ,413 },
                { 0xa3a1 ,105 ,476 },
                { 0xa3bd ,9 ,503 },
                { 0xa440 ,249 ,595 },
                { 0xa4a1 ,373 ,658 },
                { 0xa540 ,249 ,752 },
                { 0xa5a1 ,373 ,815 },
                { 0xa640 ,249 ,909 },
                { 0xa6a1 ,373 ,972 },
                { 0xa740 ,249 ,1066 },
                { 0xa7a1 ,373 ,1129 },
                { 0xa840 ,249 ,1223 },
                { 0xa8a1 ,373 ,1286 },
                { 0xa940 ,249 ,1380 },
                { 0xa9a1 ,373 ,1443 },
                { 0xaa40 ,249 ,1537 },
                { 0xaaa1 ,373 ,1600 },
                { 0xab40 ,249 ,1694 },
                { 0xaba1 ,373 ,1757 },
                { 0xac40 ,249 ,1851 },
                { 0xaca1 ,369 ,1914 },
                { 0xacfe ,0 ,2431 },
                { 0xad40 ,249 ,2007 },
                { 0xada1 ,373 ,2070 },
                { 0xae40 ,249 ,2164 },
                { 0xaea1 ,373 ,2227 },
                { 0xaf40 ,249 ,2321 },
                { 0xafa1 ,185 ,2384 },
                { 0xafd0 ,185 ,2432 },
                { 0xb040 ,249 ,2479 },
                { 0xb0a1 ,373 ,2542 },
                { 0xb140 ,249 ,2636 },
                { 0xb1a1 ,373 ,2699 },
                { 0xb240 ,249 ,2793 },
                { 0xb2a1 ,373 ,2856 },
                { 0xb340 ,249 ,2950 },
                { 0xb3a1 ,373 ,3013 },
                { 0xb440 ,249 ,3107 },
                { 0xb4a1 ,373 ,3170 },
                { 0xb540 ,249 ,3264 },
                { 0xb5a1 ,373 ,3327 },
                { 0xb640 ,249 ,3421 },
                { 0xb6a1 ,373 ,3484 },
                { 0xb740 ,249 ,3578 },
                { 0xb7a1 ,373 ,3641 },
                { 0xb840 ,249 ,3735 },
                { 0xb8a1 ,373 ,3798 },
                { 0xb940 ,249 ,3892 },
                { 0xb9a1 ,373 ,3955 },
                { 0xba40 ,249 ,4049 },
                { 0xbaa1 ,373 ,4112 },
                { 0xbb40 ,249 ,4206 },
                { 0xbba1 ,153 ,4269 },
                { 0xbbc8 ,217 ,4309 },
                { 0xbc40 ,249 ,4364 },
                { 0xbca1 ,373 ,4427 },
                { 0xbd40 ,249 ,4521 },
                { 0xbda1 ,373 ,4584 },
                { 0xbe40 ,69 ,4678 },
                { 0xbe52 ,0 ,4308 },
                { 0xbe53 ,173 ,4696 },
                { 0xbea1 ,373 ,4740 },
                { 0xbf40 ,249 ,4834 },
                { 0xbfa1 ,373 ,4897 },
                { 0xc040 ,249 ,4991 },
                { 0xc0a1 ,373 ,5054 },
                { 0xc140 ,249 ,5148 },
                { 0xc1a1 ,37 ,5211 },
                { 0xc1ab ,333 ,5222 },
                { 0xc240 ,249 ,5306 },
                { 0xc2a1 ,165 ,5369 },
                { 0xc2cb ,0 ,5221 },
                { 0xc2cc ,201 ,5411 },
                { 0xc340 ,129 ,5462 },
                { 0xc361 ,117 ,5496 },
                { 0xc3a1 ,93 ,5526 },
                { 0xc3b9 ,6 ,2 },
                { 0xc3bb ,269 ,5552 },
                { 0xc440 ,85 ,5620 },
                { 0xc456 ,0 ,5495 },
                { 0xc457 ,157 ,5642 },
                { 0xc4a1 ,373 ,5682 },
                { 0xc540 ,249 ,5776 },
                { 0xc5a1 ,373 ,5839 },
                { 0xc640 ,249 ,5933 },
                { 0xc6a1 ,117 ,506 },
                { 0xc6bf ,97 ,537 },
                { 0xc6d8 ,25 ,13747 },
                { 0xc6df ,0 ,6036 },
                { 0xc6e0 ,121 ,13754 },
                { 0xc740 ,249 ,13785 },
                { 0xc7a1 ,373 ,13848 },
                { 0xc840 ,249 ,13942 },
                { 0xc8a1 ,201 ,14005 },
                { 0xc940 ,37 ,5996 },
                { 0xc94a ,0 ,628 },
                { 0xc94b ,129 ,6006 },
                { 0xc96c ,73 ,6040 },
                { 0xc9a1 ,113 ,6059 },
                { 0xc9be ,0 ,6039 },
                { 0xc9bf ,181 ,6088 },
                { 0xc9ed ,69 ,6135 },
                { 0xca40 ,249 ,6153 },
                { 0xcaa1 ,341 ,6216 },
                { 0xcaf7 ,0 ,6134 },
                { 0xcaf8 ,25 ,6302 },
                { 0xcb40 ,249 ,6309 },
                { 0xcba1 ,373 ,6372 },
                { 0xcc40 ,249 ,6466 },
                { 0xcca1 ,373 ,6529 },
                { 0xcd40 ,249 ,6623 },
                { 0xcda1 ,373 ,6686 },
                { 0xce40 ,249 ,6780 },
                { 0xcea1 ,373 ,6843 },
                { 0xcf40 ,249 ,6937 },
                { 0xcfa1 ,373 ,7000 },
                { 0xd040 ,249 ,7094 },
                { 0xd0a1 ,373 ,7157 },
                { 0xd140 ,249 ,7251 },
                { 0xd1a1 ,373 ,7314 },
                { 0xd240 ,249 ,7408 },
                { 0xd2a1 ,373 ,7471 },
                { 0xd340 ,249 ,7565 },
                { 0xd3a1 ,373 ,7628 },
                { 0xd440 ,249 ,7722 },
                { 0xd4a1 ,373 ,7785 },
                { 0xd540 ,249 ,7879 },
                { 0xd5a1 ,373 ,7942 },
                { 0xd640 ,249 ,8036 },
                { 0xd6a1 ,169 ,8099 },
                { 0xd6cc ,0 ,8788 },
                { 0xd6cd ,197 ,8143 },
                { 0xd740 ,229 ,8193 },
                { 0xd77a ,0 ,8889 },
                { 0xd77b ,13 ,8251 },
                { 0xd7a1 ,373 ,8255 },
                { 0xd840 ,249 ,8349 },
                { 0xd8a1 ,373 ,8412 },
                { 0xd940 ,249 ,8506 },
                { 0xd9a1 ,373 ,8569 },
                { 0xda40 ,249 ,8663 },
                { 0xdaa1 ,245 ,8726 },
                { 0xdadf ,0 ,8142 },
                { 0xdae0 ,121 ,8789 },
                { 0xdb40 ,249 ,8820 },
                { 0xdba1 ,21 ,8883 },
                { 0xdba7 ,349 ,8890 },
                { 0xdc40 ,249 ,8978 },
                { 0xdca1 ,373 ,9041 },
                { 0xdd40 ,249 ,9135 },
                { 0xdda1 ,361 ,9198 },
                { 0xddfc ,0 ,9089 },
                { 0xddfd ,5 ,9289 },
                { 0xde40 ,249 ,9291 },
                { 0xdea1 ,373 ,9354 },
                { 0xdf40 ,249 ,9448 },
                { 0xdfa1 ,373 ,9511 },
                { 0xe040 ,249 ,9605 },
                { 0xe0a1 ,373 ,9668 },
                { 0xe140 ,249 ,9762 },
                { 0xe1a1 ,373 ,9825 },
                { 0xe240 ,249 ,9919 },
                { 0xe2a1 ,373 ,9982 },
                { 0xe340 ,249 ,10076 },
                { 0xe3a1 ,373 ,10139 },
                { 0xe440 ,249 ,10233 },
                { 0xe4a1 ,373 ,10296 },
                { 0xe540 ,249 ,10390 },
                { 0xe5a1 ,373 ,10453 },
                { 0xe640 ,249 ,10547 },
                { 0xe6a1 ,373 ,10610 },
                { 0xe740 ,249 ,10704 },
                { 0xe7a1 ,373 ,10767 },
                { 0xe840 ,249 ,10861 },
                { 0xe8a1 ,5 ,10924 },
                { 0xe8a3 ,365 ,10927 },
                { 0xe940 ,213 ,11019 },
                { 0xe976 ,33 ,11074 },
                { 0xe9a1 ,373 ,11083 },
                { 0xea40 ,249 ,11177 },
                { 0xeaa1 ,373 ,11240 },
                { 0xeb40 ,105 ,11334 },
                { 0xeb5b ,141 ,11362 },
                { 0xeba1 ,317 ,11398 },
                { 0xebf1 ,0 ,10926 },
                { 0xebf2 ,49 ,11478 },
                { 0xec40 ,249 ,11491 },
                { 0xeca1 ,241 ,11554 },
                { 0xecde ,0 ,11073 },
                { 0xecdf ,125 ,11615 },
                { 0xed40 ,249 ,11647 },
                { 0xeda1 ,33 ,11710 },
                { 0xedaa ,337 ,11720 },
                { 0xee40 ,249 ,11805 },
                { 0xeea1 ,293 ,11868 },
                { 0xeeeb ,0 ,12308 },
                { 0xeeec ,73 ,11942 },
                { 0xef40 ,249 ,11961 },
                { 0xefa1 ,373 ,12024 },
                { 0xf040 ,85 ,12118 },
                { 0xf056 ,0 ,11719 },
                { 0xf057 ,157 ,12140 },
                { 0xf0a1 ,165 ,12180 },
                { 0xf0cb ,0 ,11361 },
                { 0xf0cc ,201 ,12222 },
                { 0xf140 ,137 ,12273 },
                { 0xf163 ,29 ,12309 },
                { 0xf16b ,0 ,12640 },
                { 0xf16c ,73 ,12317 },
                { 0xf1a1 ,373 ,12336 },
                { 0xf240 ,157 ,12430 },
                { 0xf268 ,0 ,12783 },
                { 0xf269 ,85 ,12470 },
                { 0xf2a1 ,133 ,12492 },
                { 0xf2c3 ,237 ,12527 },
                { 0xf340 ,209 ,12587 },
                { 0xf375 ,37 ,12641 },
                { 0xf3a1 ,373 ,12651 },
                { 0xf440 ,149 ,12745 },
                { 0xf466 ,97 ,12784 },
                { 0xf4a1 ,77 ,12809 },
                { 0xf4b5 ,0 ,12526 },
                { 0xf4b6 ,281 ,12829 },
                { 0xf4fd ,5 ,12901 },
                { 0xf540 ,249 ,12903 },
                { 0xf5a1 ,373 ,12966 },
                { 0xf640 ,137 ,13060 },
                { 0xf663 ,0 ,12900 },
                { 0xf664 ,105 ,13095 },
                { 0xf6a1 ,373 ,13122 },
                { 0xf740 ,249 ,13216 },
                { 0xf7a1 ,373 ,13279 },
                { 0xf840 ,249 ,13373 },
                { 0xf8a1 ,373 ,13436 },
                { 0xf940 ,217 ,13530 },
                { 0xf977 ,29 ,13586 },
                { 0xf9a1 ,137 ,13594 },
                { 0xf9c4 ,10 ,4 },
                { 0xf9c7 ,41 ,13630 },
                { 0xf9d2 ,13 ,13642 },
                { 0xf9d6 ,161 ,14056 },
            };

            // GetLength(0) is the row count of the rectangular array, so the loop visits each row
            // once whatever the table's size.
            int avg = buffer.GetLength(0);
            // The middle column is unpacked with a shift and a mask. Bits from 2 up, taken with
            // the value shifted right by 2, become the ushort argument, and the low two bits
            // become a FileResolver. For the row 0x0020, 377, 13648: 377 >> 2 = 94 and 377 & 3 =
            // 1, so the entry gets 94 and (FileResolver)1. For 0xa1f6, 6, 0: 6 >> 2 = 1 and 6 & 3
            // = 2.
            for (int i = 0; i < avg; i++)
                result.LoadPath.Add(new ProjectStream(buffer[i, 0], (ushort)((buffer[i, 1] >> 2) & 0xffff), (FileResolver)(buffer[i, 1] & 3), buffer[i, 2]));

            // These seven values go into ListOutline in the order listed, after all LoadPath
            // entries.
            ushort[] singleByteArray =
            {
                0x00f8,
                0x00f7,
                0x15af,
                0x15ae,
                0x3511,
                0x353d,
                0x3549
            };

            // AddRange appends after whatever the list already holds, which on a new object is
            // nothing.
            result.ListOutline.AddRange(singleByteArray);
            // The caller owns the returned object; a second call builds a separate one with its
            // own lists.
            return result;
        }

        /// <summary>
        /// Builds an object whose own table is small and whose FindContext holds a complete
        /// PrintRegistry result. It therefore costs a second full construction, including that
        /// builder's large table.
        /// </summary>
        private static ActivatorStack PublishAssistant()
        {
            // Uses a different EditComponent argument than PrintRegistry, so the two objects can
            // be told apart by ClearBitmap.
            ActivatorStack result = new ActivatorStack()
            {
                ClearBitmap = AssistantSet.EditComponent(0xae74),

                EnablePath = true
            };

            // Same two ToolboxStream entries as in PrintRegistry, added to this object's own list.
            result.UpdateTreeNode.Add(new ToolboxStream(0x0001, 0x0000, 0x0080));
            result.UpdateTreeNode.Add(new ToolboxStream(0x0002, 0xa140, 0xfefe));
            // Each call creates a new linked object, so two PublishAssistant results never share
            // their FindContext instance.
            result.FindContext = PrintRegistry();

            // Same three-column layout as the PrintRegistry table, with thirteen rows. Every
            // middle value here is 0 or 5, so it decodes to either 0 and (FileResolver)0 or 1 and
            // (FileResolver)1.
            ushort[,] buffer = new ushort[,]
            {
                { 0xa14b ,0 ,13646 },
                { 0xa15a ,0 ,13743 },
                { 0xa15c ,0 ,13745 },
                { 0xa15d ,5 ,130 },
                { 0xa161 ,5 ,134 },
                { 0xa165 ,5 ,138 },
                { 0xa169 ,5 ,142 },
                { 0xa16d ,5 ,146 },
                { 0xa171 ,5 ,150 },
                { 0xa175 ,5 ,154 },
                { 0xa179 ,5 ,158 },
                { 0xa1e3 ,0 ,13647 },
                { 0xc6e4 ,5 ,14097 }
            };

            // Same row count logic as in PrintRegistry, applied to this table.
            int avg = buffer.GetLength(0);
            // Same unpacking as in PrintRegistry. For the row 0xa15d, 5, 130: 5 >> 2 = 1 and 5 & 3
            // = 1, giving ProjectStream(0xa15d, 1, (FileResolver)1, 130).
            for (int i = 0; i < avg; i++)
                result.LoadPath.Add(new ProjectStream(buffer[i, 0], (ushort)((buffer[i, 1] >> 2) & 0xffff), (FileResolver)(buffer[i, 1] & 3), buffer[i, 2]));

            // A single entry, so ListOutline ends up with exactly one value, 0x0000.
            ushort[] singleByteArray =
            {
                0x0000,
            };

            // AddRange appends that one value to the empty list.
            result.ListOutline.AddRange(singleByteArray);
            // The returned object carries its own entries, and the PrintRegistry data sits under
            // FindContext.
            return result;
        }

        #endregion
    }
}
