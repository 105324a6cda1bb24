/*
 * Builds two preset LineOptions objects from literal number tables. EditBitmap fills in a name, a
 * flag, two BookmarkType entries, a long list of AssemblyService entries and seven UInt16 values.
 * DetachOutline builds a second preset with the same name pattern, flag and BookmarkType values
 * but its own short AssemblyService list and a single UInt16 value. It also links a freshly built
 * EditBitmap result through ShowCommand. Nothing is cached or shared between calls, so every call
 * returns a new object graph whose lists the caller may change without affecting later calls.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace MivaFen.Uwp
{
    /// <summary>
    /// Plain holder of settings with internal auto-properties and no validation or behaviour of its
    /// own. The three list properties have no setter and start as empty lists, so on any instance
    /// they are never null. Code fills them by adding items, either through collection initializers
    /// as in the two factory methods below or by calling Add later. Because a LineOptions can point
    /// at another LineOptions through ShowCommand, one preset can carry a second, complete preset
    /// inside it.
    /// </summary>
    internal class LineOptions
    {
        /// <summary>
        /// Free-form name, set here to one of two short literals that differ only in their last
        /// letter. Nothing in this class checks the value or ties it to the list contents, so the
        /// name and the tables must be kept in step by hand when either is edited.
        /// </summary>
        internal string PublishFile { get; set; }

        /// <summary>
        /// Optional link to another LineOptions. EditBitmap leaves it null and DetachOutline sets
        /// it to a new EditBitmap result, so the presets built here form a chain at most two
        /// objects long that ends in null. Code that follows the link repeatedly stops at the
        /// EditBitmap object. Assigning an object that points back to itself would make such a walk
        /// endless, since nothing here guards against cycles.
        /// </summary>
        internal LineOptions ShowCommand { get; set; }

        /// <summary>
        /// Boolean switch that both factory methods set to true. A plain `new LineOptions()` leaves
        /// it at the default false, so it only holds true for objects built by these methods or set
        /// by hand.
        /// </summary>
        internal bool PrintActivity { get; set; }

        /// <summary>
        /// Get-only list created along with the object. The `ViewSelection = { ... }` syntax in the
        /// factories does not replace it. It calls Add on this existing list once per item, which
        /// is why the property needs no setter. Both presets add the same two entries, (1, 0, 128)
        /// and (2, 41280, 65278), as separate BookmarkType objects in separate lists.
        /// </summary>
        internal List<BookmarkType> ViewSelection { get; } = new List<BookmarkType>();

        /// <summary>
        /// Get-only list of four-argument AssemblyService entries, filled in written order. In the
        /// factory tables, the second and third arguments of each entry are both derived from one
        /// small integer. The second argument is that integer shifted right by two bits, and the
        /// third is its low two bits cast to OutlineInvoker. Editing a row therefore means choosing
        /// one packed integer rather than two separate values.
        /// </summary>
        internal List<AssemblyService> CopyAction { get; } = new List<AssemblyService>();

        /// <summary>
        /// Holds 16-bit unsigned values, so every literal added here must lie between 0 and 65535.
        /// The largest value EditBitmap adds, 0x3549, is well inside that range. A literal above
        /// 65535 would not convert to UInt16 and the initializer would fail to compile rather than
        /// wrap.
        /// </summary>
        internal List<UInt16> ProcessCondition { get; } = new List<UInt16>();

        /// <summary>
        /// Builds the larger preset from scratch on every call and returns it without storing it
        /// anywhere. It leaves ShowCommand null, so the returned object is the end of any
        /// ShowCommand chain. DetachOutline calls it once per DetachOutline call, so building a
        /// DetachOutline preset also pays for allocating this whole table again.
        /// </summary>
        private static LineOptions EditBitmap()
        {
            // Decoding a packed integer x works as follows: x >> 2 gives the second argument and x
            // & 3 gives the third. For 377 that is 94 and 1, for 249 it is 62 and 1, for 6 it is 1
            // and 2, for 10 it is 2 and 2, and for 0 both are 0. The x & 3 result is always
            // between 0 and 3, and the enum cast accepts it without checking whether
            // OutlineInvoker names that value. In runs of neighbouring rows, the fourth argument
            // grows by (x >> 2) + 1. For example, 256 with x = 249 gives 256 + 63 = 319, then 319
            // with x = 373 gives 319 + 94 = 413.
            var vectorOptions = new LineOptions
            {
                PublishFile = "ETen-B5-H",
                PrintActivity = true,
                ViewSelection =
                {
                    new BookmarkType(1, 0, 128),
                    new BookmarkType(2, 41280, 65278)
                },
                CopyAction =
                {
                    new AssemblyService(32, 377 >> 2, (OutlineInvoker) (377 & 3), 13648),
                    new AssemblyService(41280, 97 >> 2, (OutlineInvoker) (97 & 3), 99),
                    new AssemblyService(41305, 13 >> 2, (OutlineInvoker) (13 & 3), 13743),
                    new AssemblyService(41309, 133 >> 2, (OutlineInvoker) (133 & 3), 128),
                    new AssemblyService(41377, 337 >> 2, (OutlineInvoker) (337 & 3), 162),
                    new AssemblyService(41462, 6 >> 2, (OutlineInvoker) (6 & 3), 0),
                    new AssemblyService(41464, 25 >> 2, (OutlineInvoker) (25 & 3), 249),
                    new AssemblyService(41536, 249 >> 2, (OutlineInvoker) (249 & 3), 256),
                    new AssemblyService(41633, 373 >> 2, (OutlineInvoker) (373 & 3), 319),
                    new AssemblyService(41792, 249 >> 2, (OutlineInvoker) (249 & 3), 413),
                    new AssemblyService(41889, 105 >> 2, (OutlineInvoker) (105 & 3), 476),
                    new AssemblyService(41917, 9 >> 2, (OutlineInvoker) (9 & 3), 503),
                    new AssemblyService(42048, 249 >> 2, (OutlineInvoker) (249 & 3), 595),
                    new AssemblyService(42145, 373 >> 2, (OutlineInvoker) (373 & 3), 658),
                    new AssemblyService(42304, 249 >> 2, (OutlineInvoker) (249 & 3), 752),
                    new AssemblyService(42401, 373 >> 2, (OutlineInvoker) (373 & 3), 815),
                    new AssemblyService(42560, 249 >> 2, (OutlineInvoker) (249 & 3), 909),
                    new AssemblyService(42657, 373 >> 2, (OutlineInvoker) (373 & 3), 972),
                    new AssemblyService(42816, 249 >> 2, (OutlineInvoker) (249 & 3), 1066),
                    new AssemblyService(42913, 373 >> 2, (OutlineInvoker) (373 & 3), 1129),
                    new AssemblyService(43072, 249 >> 2, (OutlineInvoker) (249 & 3), 1223),
                    new AssemblyService(43169, 373 >> 2, (OutlineInvoker) (373 & 3), 1286),
                    new AssemblyService(43328, 249 >> 2, (OutlineInvoker) (249 & 3), 1380),
                    new AssemblyService(43425, 373 >> 2, (OutlineInvoker) (373 & 3), 1443),
                    new AssemblyService(43584, 249 >> 2, (OutlineInvoker) (249 & 3), 1537),
                    new AssemblyService(43681, 373 >> 2, (OutlineInvoker) (373 & 3), 1600),
                    new AssemblyService(43840, 249 >> 2, (OutlineInvoker) (249 & 3), 1694),
                    new AssemblyService(43937, 373 >> 2, (OutlineInvoker) (373 & 3), 1757),
                    new AssemblyService(44096, 249 >> 2, (OutlineInvoker) (249 & 3), 1851),
                    new AssemblyService(44193, 369 >> 2, (OutlineInvoker) (369 & 3), 1914),
                    new AssemblyService(44286, 0, (OutlineInvoker) (0 & 3), 2431),
                    new AssemblyService(44352, 249 >> 2, (OutlineInvoker) (249 & 3), 2007),
                    new AssemblyService(44449, 373 >> 2, (OutlineInvoker) (373 & 3), 2070),
                    new AssemblyService(44608, 249 >> 2, (OutlineInvoker) (249 & 3), 2164),
                    new AssemblyService(44705, 373 >> 2, (OutlineInvoker) (373 & 3), 2227),
                    new AssemblyService(44864, 249 >> 2, (OutlineInvoker) (249 & 3), 2321),
                    new AssemblyService(44961, 185 >> 2, (OutlineInvoker) (185 & 3), 2384),
                    new AssemblyService(45008, 185 >> 2, (OutlineInvoker) (185 & 3), 2432),
                    new AssemblyService(45120, 249 >> 2, (OutlineInvoker) (249 & 3), 2479),
                    new AssemblyService(45217, 373 >> 2, (OutlineInvoker) (373 & 3), 2542),
                    new AssemblyService(45376, 249 >> 2, (OutlineInvoker) (249 & 3), 2636),
                    new AssemblyService(45473, 373 >> 2, (OutlineInvoker) (373 & 3), 2699),
                    new AssemblyService(45632, 249 >> 2, (OutlineInvoker) (249 & 3), 2793),
                    new AssemblyService(45729, 373 >> 2, (OutlineInvoker) (373 & 3), 2856),
                    new AssemblyService(45888, 249 >> 2, (OutlineInvoker) (249 & 3), 2950),
                    new AssemblyService(45985, 373 >> 2, (OutlineInvoker) (373 & 3), 3013),
                    new AssemblyService(46144, 249 >> 2, (OutlineInvoker) (249 & 3), 3107),
                    new AssemblyService(46241, 373 >> 2, (OutlineInvoker) (373 & 3), 3170),
                    new AssemblyService(46400, 249 >> 2, (OutlineInvoker) (249 & 3), 3264),
                    new AssemblyService(46497, 373 >> 2, (OutlineInvoker) (373 & 3), 3327),
                    new AssemblyService(46656, 249 >> 2, (OutlineInvoker) (249 & 3), 3421),
                    new AssemblyService(46753, 373 >> 2, (OutlineInvoker) (373 & 3), 3484),
                    new AssemblyService(46912, 249 >> 2, (OutlineInvoker) (249 & 3), 3578),
                    new AssemblyService(47009, 373 >> 2, (OutlineInvoker) (373 & 3), 3641),
                    new AssemblyService(47168, 249 >> 2, (OutlineInvoker) (249 & 3), 3735),
                    new AssemblyService(47265, 373 >> 2, (OutlineInvoker) (373 & 3), 3798),
                    new AssemblyService(47424, 249 >> 2, (OutlineInvoker) (249 & 3), 3892),
                    new AssemblyService(47521, 373 >> 2, (OutlineInvoker) (373 & 3), 3955),
                    new AssemblyService(47680, 249 >> 2, (OutlineInvoker) (249 & 3), 4049),
                    new AssemblyService(47777, 373 >> 2, (OutlineInvoker) (373 & 3), 4112),
                    new AssemblyService(47936, 249 >> 2, (OutlineInvoker) (249 & 3), 4206),
                    new AssemblyService(48033, 153 >> 2, (OutlineInvoker) (153 & 3), 4269),
                    new AssemblyService(48072, 217 >> 2, (OutlineInvoker) (217 & 3), 4309),
                    new AssemblyService(48192, 249 >> 2, (OutlineInvoker) (249 & 3), 4364),
                    new AssemblyService(48289, 373 >> 2, (OutlineInvoker) (373 & 3), 4427),
                    new AssemblyService(48448, 249 >> 2, (OutlineInvoker) (249 & 3), 4521),
                    new AssemblyService(48545, 373 >> 2, (OutlineInvoker) (373 & 3), 4584),
                    new AssemblyService(48704, 69 >> 2, (OutlineInvoker) (69 & 3), 4678),
                    new AssemblyService(48722, 0, (OutlineInvoker) (0 & 3), 4308),
                    new AssemblyService(48723, 173 >> 2, (OutlineInvoker) (173 & 3), 4696),
                    new AssemblyService(48801, 373 >> 2, (OutlineInvoker) (373 & 3), 4740),
                    new AssemblyService(48960, 249 >> 2, (OutlineInvoker) (249 & 3), 4834),
                    new AssemblyService(49057, 373 >> 2, (OutlineInvoker) (373 & 3), 4897),
                    new AssemblyService(49216, 249 >> 2, (OutlineInvoker) (249 & 3), 4991),
                    new AssemblyService(49313, 373 >> 2, (OutlineInvoker) (373 & 3), 5054),
                    new AssemblyService(49472, 249 >> 2, (OutlineInvoker) (249 & 3), 5148),
                    new AssemblyService(49569, 37 >> 2, (OutlineInvoker) (37 & 3), 5211),
                    new AssemblyService(49579, 333 >> 2, (OutlineInvoker) (333 & 3), 5222),
                    new AssemblyService(49728, 249 >> 2, (OutlineInvoker) (249 & 3), 5306),
                    new AssemblyService(49825, 165 >> 2, (OutlineInvoker) (165 & 3), 5369),
                    new AssemblyService(49867, 0, (OutlineInvoker) (0 & 3), 5221),
                    new AssemblyService(49868, 201 >> 2, (OutlineInvoker) (201 & 3), 5411),
                    new AssemblyService(49984, 129 >> 2, (OutlineInvoker) (129 & 3), 5462),
                    new AssemblyService(50017, 117 >> 2, (OutlineInvoker) (117 & 3), 5496),
                    new AssemblyService(50081, 93 >> 2, (OutlineInvoker) (93 & 3), 5526),
                    new AssemblyService(50105, 6 >> 2, (OutlineInvoker) (6 & 3), 2),
                    new AssemblyService(50107, 269 >> 2, (OutlineInvoker) (269 & 3), 5552),
                    new AssemblyService(50240, 85 >> 2, (OutlineInvoker) (85 & 3), 5620),
                    new AssemblyService(50262, 0, (OutlineInvoker) (0 & 3), 5495),
                    new AssemblyService(50263, 157 >> 2, (OutlineInvoker) (157 & 3), 5642),
                    new AssemblyService(50337, 373 >> 2, (OutlineInvoker) (373 & 3), 5682),
                    new AssemblyService(50496, 249 >> 2, (OutlineInvoker) (249 & 3), 5776),
                    new AssemblyService(50593, 373 >> 2, (OutlineInvoker) (373 & 3), 5839),
                    new AssemblyService(50752, 249 >> 2, (OutlineInvoker) (249 & 3), 5933),
                    new AssemblyService(50849, 117 >> 2, (OutlineInvoker) (117 & 3), 506),
                    new AssemblyService(50879, 97 >> 2, (OutlineInvoker) (97 & 3), 537),
                    new AssemblyService(50904, 25 >> 2, (OutlineInvoker) (25 & 3), 13747),
                    new AssemblyService(50911, 0, (OutlineInvoker) (0 & 3), 6036),
                    new AssemblyService(50912, 121 >> 2, (OutlineInvoker) (121 & 3), 13754),
                    new AssemblyService(51008, 249 >> 2, (OutlineInvoker) (249 & 3), 13785),
                    new AssemblyService(51105, 373 >> 2, (OutlineInvoker) (373 & 3), 13848),
                    new AssemblyService(51264, 249 >> 2, (OutlineInvoker) (249 & 3), 13942),
                    new AssemblyService(51361, 201 >> 2, (OutlineInvoker) (201 & 3), 14005),
                    new AssemblyService(51520, 37 >> 2, (OutlineInvoker) (37 & 3), 5996),
                    new AssemblyService(51530, 0, (OutlineInvoker) (0 & 3), 628),
                    new AssemblyService(51531, 129 >> 2, (OutlineInvoker) (129 & 3), 6006),
                    new AssemblyService(51564, 73 >> 2, (OutlineInvoker) (73 & 3), 6040),
                    new AssemblyService(51617, 113 >> 2, (OutlineInvoker) (113 & 3), 6059),
                    new AssemblyService(51646, 0, (OutlineInvoker) (0 & 3), 6039),
                    new AssemblyService(51647, 181 >> 2, (OutlineInvoker) (181 & 3), 6088),
                    new AssemblyService(51693, 69 >> 2, (OutlineInvoker) (69 & 3), 6135),
                    new AssemblyService(51776, 249 >> 2, (OutlineInvoker) (249 & 3), 6153),
                    new AssemblyService(51873, 341 >> 2, (OutlineInvoker) (341 & 3), 6216),
                    new AssemblyService(51959, 0, (OutlineInvoker) (0 & 3), 6134),
                    new AssemblyService(51960, 25 >> 2, (OutlineInvoker) (25 & 3), 6302),
                    new AssemblyService(52032, 249 >> 2, (OutlineInvoker) (249 & 3), 6309),
                    new AssemblyService(52129, 373 >> 2, (OutlineInvoker) (373 & 3), 6372),
                    new AssemblyService(52288, 249 >> 2, (OutlineInvoker) (249 & 3), 6466),
                    new AssemblyService(52385, 373 >> 2, (OutlineInvoker) (373 & 3), 6529),
                    new AssemblyService(52544, 249 >> 2, (OutlineInvoker) (249 & 3), 6623),
                    new AssemblyService(52641, 373 >> 2, (OutlineInvoker) (373 & 3), 6686),
                    new AssemblyService(52800, 249 >> 2, (OutlineInvoker) (249 & 3), 6780),
                    new AssemblyService(52897, 373 >> 2, (OutlineInvoker) (373 & 3), 6843),
                    new AssemblyService(53056, 249 >> 2, (OutlineInvoker) (249 & 3), 6937),
                    new AssemblyService(53153, 373 >> 2, (OutlineInvoker) (373 & 3), 7000),
                    new AssemblyService(53312, 249 >> 2, (OutlineInvoker) (249 & 3), 7094),
                    new AssemblyService(53409, 373 >> 2, (OutlineInvoker) (373 & 3), 7157),
                    new AssemblyService(53568, 249 >> 2, (OutlineInvoker) (249 & 3), 7251),
                    new AssemblyService(53665, 373 >> 2, (OutlineInvoker) (373 & 3), 7314),
                    new AssemblyService(53824, 249 >> 2, (OutlineInvoker) (249 & 3), 7408),
                    new AssemblyService(53921, 373 >> 2, (OutlineInvoker) (373 & 3), 7471),
                    new AssemblyService(54080, 249 >> 2, (OutlineInvoker) (249 & 3), 7565),
                    new AssemblyService(54177, 373 >> 2, (OutlineInvoker) (373 & 3), 7628),
                    new AssemblyService(54336, 249 >> 2, (OutlineInvoker) (249 & 3), 7722),
                    new AssemblyService(54433, 373 >> 2, (OutlineInvoker) (373 & 3), 7785),
                    new AssemblyService(54592, 249 >> 2, (OutlineInvoker) (249 & 3), 7879),
                    new AssemblyService(54689, 373 >> 2, (OutlineInvoker) (373 & 3), 7942),
                    new AssemblyService(54848, 249 >> 2, (OutlineInvoker) (249 & 3), 8036),
                    new AssemblyService(54945, 169 >> 2, (OutlineInvoker) (169 & 3), 8099),
                    new AssemblyService(54988, 0, (OutlineInvoker) (0 & 3), 8788),
                    new AssemblyService(54989, 197 >> 2, (OutlineInvoker) (197 & 3), 8143),
                    new AssemblyService(55104, 229 >> 2, (OutlineInvoker) (229 & 3), 8193),
                    new AssemblyService(55162, 0, (OutlineInvoker) (0 & 3), 8889),
                    new AssemblyService(55163, 13 >> 2, (OutlineInvoker) (13 & 3), 8251),
                    new AssemblyService(55201, 373 >> 2, (OutlineInvoker) (373 & 3), 8255),
                    new AssemblyService(55360, 249 >> 2, (OutlineInvoker) (249 & 3), 8349),
                    new AssemblyService(55457, 373 >> 2, (OutlineInvoker) (373 & 3), 8412),
                    new AssemblyService(55616, 249 >> 2, (OutlineInvoker) (249 & 3), 8506),
                    new AssemblyService(55713, 373 >> 2, (OutlineInvoker) (373 & 3), 8569),
                    new AssemblyService(55872, 249 >> 2, (OutlineInvoker) (249 & 3), 8663),
                    new AssemblyService(55969, 245 >> 2, (OutlineInvoker) (245 & 3), 8726),
                    new AssemblyService(56031, 0, (OutlineInvoker) (0 & 3), 8142),
                    new AssemblyService(56032, 121 >> 2, (OutlineInvoker) (121 & 3), 8789),
                    new AssemblyService(56128, 249 >> 2, (OutlineInvoker) (249 & 3), 8820),
                    new AssemblyService(56225, 21 >> 2, (OutlineInvoker) (21 & 3), 8883),
                    new AssemblyService(56231, 349 >> 2, (OutlineInvoker) (349 & 3), 8890),
                    new AssemblyService(56384, 249 >> 2, (OutlineInvoker) (249 & 3), 8978),
                    new AssemblyService(56481, 373 >> 2, (OutlineInvoker) (373 & 3), 9041),
                    new AssemblyService(56640, 249 >> 2, (OutlineInvoker) (249 & 3), 9135),
                    new AssemblyService(56737, 361 >> 2, (OutlineInvoker) (361 & 3), 9198),
                    new AssemblyService(56828, 0, (OutlineInvoker) (0 & 3), 9089),
                    new AssemblyService(56829, 5 >> 2, (OutlineInvoker) (5 & 3), 9289),
                    new AssemblyService(56896, 249 >> 2, (OutlineInvoker) (249 & 3), 9291),
                    new AssemblyService(56993, 373 >> 2, (OutlineInvoker) (373 & 3), 9354),
                    new AssemblyService(57152, 249 >> 2, (OutlineInvoker) (249 & 3), 9448),
                    new AssemblyService(57249, 373 >> 2, (OutlineInvoker) (373 & 3), 9511),
                    new AssemblyService(57408, 249 >> 2, (OutlineInvoker) (249 & 3), 9605),
                    new AssemblyService(57505, 373 >> 2, (OutlineInvoker) (373 & 3), 9668),
                    new AssemblyService(57664, 249 >> 2, (OutlineInvoker) (249 & 3), 9762),
                    new AssemblyService(57761, 373 >> 2, (OutlineInvoker) (373 & 3), 9825),
                    new AssemblyService(57920, 249 >> 2, (OutlineInvoker) (249 & 3), 9919),
                    new AssemblyService(58017, 373 >> 2, (OutlineInvoker) (373 & 3), 9982),
                    new AssemblyService(58176, 249 >> 2, (OutlineInvoker) (249 & 3), 10076),
                    new AssemblyService(58273, 373 >> 2, (OutlineInvoker) (373 & 3), 10139),
                    new AssemblyService(58432, 249 >> 2, (OutlineInvoker) (249 & 3), 10233),
                    new AssemblyService(58529, 373 >> 2, (OutlineInvoker) (373 & 3), 10296),
                    new AssemblyService(58688, 249 >> 2, (OutlineInvoker) (249 & 3), 10390),
                    new AssemblyService(58785, 373 >> 2, (OutlineInvoker) (373 & 3), 10453),
                    new AssemblyService(58944, 249 >> 2, (OutlineInvoker) (249 & 3), 10547),
                    new AssemblyService(59041, 373 >> 2, (OutlineInvoker) (373 & 3), 10610),
                    new AssemblyService(59200, 249 >> 2, (OutlineInvoker) (249 & 3), 10704),
                    new AssemblyService(59297, 373 >> 2, (OutlineInvoker) (373 & 3), 10767),
                    new AssemblyService(59456, 249 >> 2, (OutlineInvoker) (249 & 3), 10861),
                    new AssemblyService(59553, 5 >> 2, (OutlineInvoker) (5 & 3), 10924),
                    new AssemblyService(59555, 365 >> 2, (OutlineInvoker) (365 & 3), 10927),
                    new AssemblyService(59712, 213 >> 2, (OutlineInvoker) (213 & 3), 11019),
                    new AssemblyService(59766, 33 >> 2, (OutlineInvoker) (33 & 3), 11074),
                    new AssemblyService(59809, 373 >> 2, (OutlineInvoker) (373 & 3), 11083),
                    new AssemblyService(59968, 249 >> 2, (OutlineInvoker) (249 & 3), 11177),
                    new AssemblyService(60065, 373 >> 2, (OutlineInvoker) (373 & 3), 11240),
                    new AssemblyService(60224, 105 >> 2, (OutlineInvoker) (105 & 3), 11334),
                    new AssemblyService(60251, 141 >> 2, (OutlineInvoker) (141 & 3), 11362),
                    new AssemblyService(60321, 317 >> 2, (OutlineInvoker) (317 & 3), 11398),
                    new AssemblyService(60401, 0, (OutlineInvoker) (0 & 3), 10926),
                    new AssemblyService(60402, 49 >> 2, (OutlineInvoker) (49 & 3), 11478),
                    new AssemblyService(60480, 249 >> 2, (OutlineInvoker) (249 & 3), 11491),
                    new AssemblyService(60577, 241 >> 2, (OutlineInvoker) (241 & 3), 11554),
                    new AssemblyService(60638, 0, (OutlineInvoker) (0 & 3), 11073),
                    new AssemblyService(60639, 125 >> 2, (OutlineInvoker) (125 & 3), 11615),
                    new AssemblyService(60736, 249 >> 2, (OutlineInvoker) (249 & 3), 11647),
                    new AssemblyService(60833, 33 >> 2, (OutlineInvoker) (33 & 3), 11710),
                    new AssemblyService(60842, 337 >> 2, (OutlineInvoker) (337 & 3), 11720),
                    new AssemblyService(60992, 249 >> 2, (OutlineInvoker) (249 & 3), 11805),
                    new AssemblyService(61089, 293 >> 2, (OutlineInvoker) (293 & 3), 11868),
                    new AssemblyService(61163, 0, (OutlineInvoker) (0 & 3), 12308),
                    new AssemblyService(61164, 73 >> 2, (OutlineInvoker) (73 & 3), 11942),
                    new AssemblyService(61248, 249 >> 2, (OutlineInvoker) (249 & 3), 11961),
                    new AssemblyService(61345, 373 >> 2, (OutlineInvoker) (373 & 3), 12024),
                    new AssemblyService(61504, 85 >> 2, (OutlineInvoker) (85 & 3), 12118),
                    new AssemblyService(61526, 0, (OutlineInvoker) (0 & 3), 11719),
                    new AssemblyService(61527, 157 >> 2, (OutlineInvoker) (157 & 3), 12140),
                    new AssemblyService(61601, 165 >> 2, (OutlineInvoker) (165 & 3), 12180),
                    new AssemblyService(61643, 0, (OutlineInvoker) (0 & 3), 11361),
                    new AssemblyService(61644, 201 >> 2, (OutlineInvoker) (201 & 3), 12222),
                    new AssemblyService(61760, 137 >> 2, (OutlineInvoker) (137 & 3), 12273),
                    new AssemblyService(61795, 29 >> 2, (OutlineInvoker) (29 & 3), 12309),
                    new AssemblyService(61803, 0, (OutlineInvoker) (0 & 3), 12640),
                    new AssemblyService(61804, 73 >> 2, (OutlineInvoker) (73 & 3), 12317),
                    new AssemblyService(61857, 373 >> 2, (OutlineInvoker) (373 & 3), 12336),
                    new AssemblyService(62016, 157 >> 2, (OutlineInvoker) (157 & 3), 12430),
                    new AssemblyService(62056, 0, (OutlineInvoker) (0 & 3), 12783),
                    new AssemblyService(62057, 85 >> 2, (OutlineInvoker) (85 & 3), 12470),
                    new AssemblyService(62113, 133 >> 2, (OutlineInvoker) (133 & 3), 12492),
                    new AssemblyService(62147, 237 >> 2, (OutlineInvoker) (237 & 3), 12527),
                    new AssemblyService(62272, 209 >> 2, (OutlineInvoker) (209 & 3), 12587),
                    new AssemblyService(62325, 37 >> 2, (OutlineInvoker) (37 & 3), 12641),
                    new AssemblyService(62369, 373 >> 2, (OutlineInvoker) (373 & 3), 12651),
                    new AssemblyService(62528, 149 >> 2, (OutlineInvoker) (149 & 3), 12745),
                    new AssemblyService(62566, 97 >> 2, (OutlineInvoker) (97 & 3), 12784),
                    new AssemblyService(62625, 77 >> 2, (OutlineInvoker) (77 & 3), 12809),
                    new AssemblyService(62645, 0, (OutlineInvoker) (0 & 3), 12526),
                    new AssemblyService(62646, 281 >> 2, (OutlineInvoker) (281 & 3), 12829),
                    new AssemblyService(62717, 5 >> 2, (OutlineInvoker) (5 & 3), 12901),
                    new AssemblyService(62784, 249 >> 2, (OutlineInvoker) (249 & 3), 12903),
                    new AssemblyService(62881, 373 >> 2, (OutlineInvoker) (373 & 3), 12966),
                    new AssemblyService(63040, 137 >> 2, (OutlineInvoker) (137 & 3), 13060),
                    new AssemblyService(63075, 0, (OutlineInvoker) (0 & 3), 12900),
                    new AssemblyService(63076, 105 >> 2, (OutlineInvoker) (105 & 3), 13095),
                    new AssemblyService(63137, 373 >> 2, (OutlineInvoker) (373 & 3), 13122),
                    new AssemblyService(63296, 249 >> 2, (OutlineInvoker) (249 & 3), 13216),
                    new AssemblyService(63393, 373 >> 2, (OutlineInvoker) (373 & 3), 13279),
                    new AssemblyService(63552, 249 >> 2, (OutlineInvoker) (249 & 3), 13373),
                    new AssemblyService(63649, 373 >> 2, (OutlineInvoker) (373 & 3), 13436),
                    new AssemblyService(63808, 217 >> 2, (OutlineInvoker) (217 & 3), 13530),
                    new AssemblyService(63863, 29 >> 2, (OutlineInvoker) (29 & 3), 13586),
                    new AssemblyService(63905, 137 >> 2, (OutlineInvoker) (137 & 3), 13594),
                    new AssemblyService(63940, 10 >> 2, (OutlineInvoker) (10 & 3), 4),
                    new AssemblyService(63943, 41 >> 2, (OutlineInvoker) (41 & 3), 13630),
                    new AssemblyService(63954, 13 >> 2, (OutlineInvoker) (13 & 3), 13642),
                    new AssemblyService(63958, 161 >> 2, (OutlineInvoker) (161 & 3), 14056),
                },
                ProcessCondition =
                {
                    0xf8, 0xf7, 0x15af, 0x15ae, 0x3511, 0x353d, 0x3549
                }
            };
            // Returns the newly built object directly. Any caller that keeps it and later changes
            // its lists changes only its own copy, because the next call constructs a fresh one.
            return vectorOptions;
        }

        /// <summary>
        /// Builds the second preset, which differs in its name, its much shorter AssemblyService
        /// list and its single UInt16 value. It reuses the EditBitmap preset by calling EditBitmap
        /// and assigning the result to ShowCommand. Its own CopyAction list does not copy the
        /// EditBitmap rows. It holds only its own short list, and any combining of the two lists
        /// happens in code that reads ShowCommand.
        /// </summary>
        private static LineOptions DetachOutline()
        {
            // Properties are assigned in written order, so EditBitmap runs after the ViewSelection
            // adds and before the CopyAction adds. Neither step touches the other's data, so
            // reordering them changes nothing. Rows written with x = 0 get 0 for both derived
            // arguments. The eight rows from 41309 to 41337 use x = 5, giving 1 and 1, and both
            // their first and fourth arguments step by 4. The first argument 41309 also appears in
            // the EditBitmap table, with x = 133 and fourth argument 128. Which row counts is up
            // to the code that reads both objects, not this class.
            var vectorOptions = new LineOptions
            {
                PublishFile = "ETen-B5-V",
                PrintActivity = true,
                ViewSelection =
                {
                    new BookmarkType(1, 0, 128),
                    new BookmarkType(2, 41280, 65278)
                },
                ShowCommand = EditBitmap(),
                CopyAction =
                {
                    new AssemblyService(41291, 0, (OutlineInvoker) (0 & 3), 13646),
                    new AssemblyService(41306, 0, (OutlineInvoker) (0 & 3), 13743),
                    new AssemblyService(41308, 0, (OutlineInvoker) (0 & 3), 13745),
                    new AssemblyService(41309, 5 >> 2, (OutlineInvoker) (5 & 3), 130),
                    new AssemblyService(41313, 5 >> 2, (OutlineInvoker) (5 & 3), 134),
                    new AssemblyService(41317, 5 >> 2, (OutlineInvoker) (5 & 3), 138),
                    new AssemblyService(41321, 5 >> 2, (OutlineInvoker) (5 & 3), 142),
                    new AssemblyService(41325, 5 >> 2, (OutlineInvoker) (5 & 3), 146),
                    new AssemblyService(41329, 5 >> 2, (OutlineInvoker) (5 & 3), 150),
                    new AssemblyService(41333, 5 >> 2, (OutlineInvoker) (5 & 3), 154),
                    new AssemblyService(41337, 5 >> 2, (OutlineInvoker) (5 & 3), 158),
                    new AssemblyService(41443, 0, (OutlineInvoker) (0 & 3), 13647),
                    new AssemblyService(50916, 5 >> 2, (OutlineInvoker) (5 & 3), 14097),
                },
                ProcessCondition =
                {
                    0
                }
            };
            // Returns the object, which also carries a separate, fully built EditBitmap preset
            // under ShowCommand. Its ProcessCondition list holds exactly one value, 0. So a
            // DetachOutline preset is never empty in that list, even though it adds far fewer
            // values than the EditBitmap preset's seven.
            return vectorOptions;
        }
    }
}
