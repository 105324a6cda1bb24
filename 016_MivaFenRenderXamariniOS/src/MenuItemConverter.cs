/*
 * Builds six 256-slot string tables, plus a seventh array, from integer arguments passed to
 * AddinLayout.EditConnection, and returns a copy of one table chosen by name. Every array is set
 * by a static field initializer, so each EditConnection call in them runs once, in textual order,
 * the first time the class is used. RebuildAddin compares its argument with six keys, which also
 * come from EditConnection, picks the first table whose key matches and copies slots 0 to 255 into
 * a new array. An unknown name gives back 256 nulls. Warning 1591, for visible members without XML
 * documentation, is turned off for the rest of the file.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds only static data and one static method. It has no constructor and no instance fields,
    /// so callers always go through the type name. The arrays are internal and not readonly, so
    /// other code in the assembly can replace an array or overwrite a slot. RebuildAddin then
    /// copies whatever the slots hold at the moment of the call. If EditConnection throws while the
    /// fields are being set up, the first access fails with a TypeInitializationException, and the
    /// type stays unusable for the rest of the application domain.
    /// </summary>
    internal class MenuItemConverter
    {
        /// <summary>
        /// Table that RebuildAddin returns for the key EditConnection(37404), read by index 0 to
        /// 255. Slots 0 to 31 and 127 to 160 are null, and the upper range has more null gaps, such
        /// as slot 176 and slots 209 to 224. Slots 32 to 126 are all filled. Slot 32 holds
        /// EditConnection(30922), as it does in each of the other five tables RebuildAddin can
        /// select. Within 32 to 126 it agrees with lastNames and rootSession slot for slot, except
        /// at 39 (31031 here, 31807 there) and at 96 (31526 here, 32229 there). The array must keep
        /// at least 256 entries because RebuildAddin reads up to index 255.
        /// </summary>
        internal static string[] previousOutput = new string[]
        {
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(30933), AddinLayout.EditConnection(30946), AddinLayout.EditConnection(30963),
            AddinLayout.EditConnection(30984), AddinLayout.EditConnection(30997), AddinLayout.EditConnection(31012), AddinLayout.EditConnection(31031),
            AddinLayout.EditConnection(31052), AddinLayout.EditConnection(31071), AddinLayout.EditConnection(31092), AddinLayout.EditConnection(31109),
            AddinLayout.EditConnection(31118), AddinLayout.EditConnection(31129), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31155),
            AddinLayout.EditConnection(31166), AddinLayout.EditConnection(31175), AddinLayout.EditConnection(31182), AddinLayout.EditConnection(31189),
            AddinLayout.EditConnection(31200), AddinLayout.EditConnection(31209), AddinLayout.EditConnection(31218), AddinLayout.EditConnection(31225),
            AddinLayout.EditConnection(31236), AddinLayout.EditConnection(31247), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267),
            AddinLayout.EditConnection(31286), AddinLayout.EditConnection(31295), AddinLayout.EditConnection(31306), AddinLayout.EditConnection(31321),
            AddinLayout.EditConnection(31338), AddinLayout.EditConnection(31343), AddinLayout.EditConnection(31346), AddinLayout.EditConnection(31349),
            AddinLayout.EditConnection(31352), AddinLayout.EditConnection(31355), AddinLayout.EditConnection(31358), AddinLayout.EditConnection(31361),
            AddinLayout.EditConnection(166), AddinLayout.EditConnection(31364), AddinLayout.EditConnection(31367), AddinLayout.EditConnection(31370),
            AddinLayout.EditConnection(31373), AddinLayout.EditConnection(31376), AddinLayout.EditConnection(31379), AddinLayout.EditConnection(31382),
            AddinLayout.EditConnection(31385), AddinLayout.EditConnection(31388), AddinLayout.EditConnection(31391), AddinLayout.EditConnection(31394),
            AddinLayout.EditConnection(31397), AddinLayout.EditConnection(31400), AddinLayout.EditConnection(163), AddinLayout.EditConnection(31403),
            AddinLayout.EditConnection(31406), AddinLayout.EditConnection(31409), AddinLayout.EditConnection(31412), AddinLayout.EditConnection(31415),
            AddinLayout.EditConnection(31438), AddinLayout.EditConnection(31457), AddinLayout.EditConnection(31482), AddinLayout.EditConnection(31505),
            AddinLayout.EditConnection(31526), AddinLayout.EditConnection(31545), AddinLayout.EditConnection(31548), AddinLayout.EditConnection(31551),
            AddinLayout.EditConnection(31554), AddinLayout.EditConnection(31557), AddinLayout.EditConnection(31560), AddinLayout.EditConnection(31563),
            AddinLayout.EditConnection(31566), AddinLayout.EditConnection(31569), AddinLayout.EditConnection(31572), AddinLayout.EditConnection(31575),
            AddinLayout.EditConnection(31578), AddinLayout.EditConnection(31581), AddinLayout.EditConnection(31584), AddinLayout.EditConnection(31587),
            AddinLayout.EditConnection(31590), AddinLayout.EditConnection(31593), AddinLayout.EditConnection(31596), AddinLayout.EditConnection(31599),
            AddinLayout.EditConnection(31602), AddinLayout.EditConnection(31605), AddinLayout.EditConnection(31608), AddinLayout.EditConnection(31611),
            AddinLayout.EditConnection(31614), AddinLayout.EditConnection(31617), AddinLayout.EditConnection(31620), AddinLayout.EditConnection(31623),
            AddinLayout.EditConnection(31642), AddinLayout.EditConnection(31649), AddinLayout.EditConnection(31670),
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null,
            AddinLayout.EditConnection(31691), AddinLayout.EditConnection(31712), AddinLayout.EditConnection(31721), AddinLayout.EditConnection(31738),
            AddinLayout.EditConnection(31755), AddinLayout.EditConnection(31762), AddinLayout.EditConnection(31775), AddinLayout.EditConnection(31790),
            AddinLayout.EditConnection(31807), AddinLayout.EditConnection(31830), AddinLayout.EditConnection(31855), AddinLayout.EditConnection(31882),
            AddinLayout.EditConnection(31909), AddinLayout.EditConnection(31938), AddinLayout.EditConnection(31943), null,
            AddinLayout.EditConnection(31948), AddinLayout.EditConnection(31961), AddinLayout.EditConnection(31974), AddinLayout.EditConnection(31993),
            null, AddinLayout.EditConnection(32022), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(32054),
            AddinLayout.EditConnection(32083), AddinLayout.EditConnection(32108), AddinLayout.EditConnection(32135), AddinLayout.EditConnection(32164),
            AddinLayout.EditConnection(32181), null, AddinLayout.EditConnection(32204), null,
            AddinLayout.EditConnection(32229), AddinLayout.EditConnection(32240), AddinLayout.EditConnection(32251), AddinLayout.EditConnection(32272),
            AddinLayout.EditConnection(32283), AddinLayout.EditConnection(32296), AddinLayout.EditConnection(32307), AddinLayout.EditConnection(32326),
            null, AddinLayout.EditConnection(32343), AddinLayout.EditConnection(32352), null,
            AddinLayout.EditConnection(32367), AddinLayout.EditConnection(32392), AddinLayout.EditConnection(32405), AddinLayout.EditConnection(32416),
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            AddinLayout.EditConnection(32429), null, AddinLayout.EditConnection(32434), null,
            null, null, null, AddinLayout.EditConnection(32457),
            AddinLayout.EditConnection(32470), AddinLayout.EditConnection(32483), AddinLayout.EditConnection(32488), null,
            null, null, null, null,
            AddinLayout.EditConnection(32513), null, null, null,
            AddinLayout.EditConnection(32518), null, null, AddinLayout.EditConnection(32535),
            AddinLayout.EditConnection(32548), AddinLayout.EditConnection(32561), AddinLayout.EditConnection(32566), null,
            null, null, null
        };

        /// <summary>
        /// Unlike the six tables around it, this array has no null slots and no key in
        /// RebuildAddin, so that method never returns it. From index 3 on it lists the same
        /// arguments as lastNames from index 32, in the same order. For example, activeLock[3] is
        /// EditConnection(30922) like lastNames[32], and activeLock[67] is EditConnection(32229)
        /// like lastNames[96]. This run continues to activeLock[97]. activeLock[98] is then
        /// EditConnection(32972), which lastNames places at 128, just past its null slot 127. The
        /// first entry, EditConnection(30907), is the filler that nextCategory and lastPath use for
        /// their low slots.
        /// </summary>
        internal static string[] activeLock = new string[]
        {
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(37538), AddinLayout.EditConnection(37549), AddinLayout.EditConnection(30922),
            AddinLayout.EditConnection(30933), AddinLayout.EditConnection(30946), AddinLayout.EditConnection(30963), AddinLayout.EditConnection(30984),
            AddinLayout.EditConnection(30997), AddinLayout.EditConnection(31012), AddinLayout.EditConnection(31807), AddinLayout.EditConnection(31052),
            AddinLayout.EditConnection(31071), AddinLayout.EditConnection(31092), AddinLayout.EditConnection(31109), AddinLayout.EditConnection(31118),
            AddinLayout.EditConnection(31129), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31155), AddinLayout.EditConnection(31166),
            AddinLayout.EditConnection(31175), AddinLayout.EditConnection(31182), AddinLayout.EditConnection(31189), AddinLayout.EditConnection(31200),
            AddinLayout.EditConnection(31209), AddinLayout.EditConnection(31218), AddinLayout.EditConnection(31225), AddinLayout.EditConnection(31236),
            AddinLayout.EditConnection(31247), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267), AddinLayout.EditConnection(31286),
            AddinLayout.EditConnection(31295), AddinLayout.EditConnection(31306), AddinLayout.EditConnection(31321), AddinLayout.EditConnection(31338),
            AddinLayout.EditConnection(31343), AddinLayout.EditConnection(31346), AddinLayout.EditConnection(31349), AddinLayout.EditConnection(31352),
            AddinLayout.EditConnection(31355), AddinLayout.EditConnection(31358), AddinLayout.EditConnection(31361), AddinLayout.EditConnection(166),
            AddinLayout.EditConnection(31364), AddinLayout.EditConnection(31367), AddinLayout.EditConnection(31370), AddinLayout.EditConnection(31373),
            AddinLayout.EditConnection(31376), AddinLayout.EditConnection(31379), AddinLayout.EditConnection(31382), AddinLayout.EditConnection(31385),
            AddinLayout.EditConnection(31388), AddinLayout.EditConnection(31391), AddinLayout.EditConnection(31394), AddinLayout.EditConnection(31397),
            AddinLayout.EditConnection(31400), AddinLayout.EditConnection(163), AddinLayout.EditConnection(31403), AddinLayout.EditConnection(31406),
            AddinLayout.EditConnection(31409), AddinLayout.EditConnection(31412), AddinLayout.EditConnection(31415), AddinLayout.EditConnection(31438),
            AddinLayout.EditConnection(31457), AddinLayout.EditConnection(31482), AddinLayout.EditConnection(31505), AddinLayout.EditConnection(32229),
            AddinLayout.EditConnection(31545), AddinLayout.EditConnection(31548), AddinLayout.EditConnection(31551), AddinLayout.EditConnection(31554),
            AddinLayout.EditConnection(31557), AddinLayout.EditConnection(31560), AddinLayout.EditConnection(31563), AddinLayout.EditConnection(31566),
            AddinLayout.EditConnection(31569), AddinLayout.EditConnection(31572), AddinLayout.EditConnection(31575), AddinLayout.EditConnection(31578),
            AddinLayout.EditConnection(31581), AddinLayout.EditConnection(31584), AddinLayout.EditConnection(31587), AddinLayout.EditConnection(31590),
            AddinLayout.EditConnection(31593), AddinLayout.EditConnection(31596), AddinLayout.EditConnection(31599), AddinLayout.EditConnection(31602),
            AddinLayout.EditConnection(31605), AddinLayout.EditConnection(31608), AddinLayout.EditConnection(31611), AddinLayout.EditConnection(31614),
            AddinLayout.EditConnection(31617), AddinLayout.EditConnection(31620), AddinLayout.EditConnection(31623), AddinLayout.EditConnection(31642),
            AddinLayout.EditConnection(31649), AddinLayout.EditConnection(31670), AddinLayout.EditConnection(32972), AddinLayout.EditConnection(33004),
            AddinLayout.EditConnection(33028), AddinLayout.EditConnection(33045), AddinLayout.EditConnection(33181), AddinLayout.EditConnection(33230),
            AddinLayout.EditConnection(33324), AddinLayout.EditConnection(33401), AddinLayout.EditConnection(33456), AddinLayout.EditConnection(33414),
            AddinLayout.EditConnection(33437), AddinLayout.EditConnection(33480), AddinLayout.EditConnection(33469), AddinLayout.EditConnection(33493),
            AddinLayout.EditConnection(33510), AddinLayout.EditConnection(33565), AddinLayout.EditConnection(33523), AddinLayout.EditConnection(33546),
            AddinLayout.EditConnection(33578), AddinLayout.EditConnection(33633), AddinLayout.EditConnection(33591), AddinLayout.EditConnection(33614),
            AddinLayout.EditConnection(33646), AddinLayout.EditConnection(33659), AddinLayout.EditConnection(33714), AddinLayout.EditConnection(33672),
            AddinLayout.EditConnection(33695), AddinLayout.EditConnection(33727), AddinLayout.EditConnection(33753), AddinLayout.EditConnection(33808),
            AddinLayout.EditConnection(33766), AddinLayout.EditConnection(33789), AddinLayout.EditConnection(31961), AddinLayout.EditConnection(32760),
            AddinLayout.EditConnection(31712), AddinLayout.EditConnection(31721), AddinLayout.EditConnection(31775), AddinLayout.EditConnection(32041),
            AddinLayout.EditConnection(32022), AddinLayout.EditConnection(32566), AddinLayout.EditConnection(32834), AddinLayout.EditConnection(32917),
            AddinLayout.EditConnection(32636), AddinLayout.EditConnection(32240), AddinLayout.EditConnection(32326), AddinLayout.EditConnection(37582),
            AddinLayout.EditConnection(32429), AddinLayout.EditConnection(32470), AddinLayout.EditConnection(37599), AddinLayout.EditConnection(32677),
            AddinLayout.EditConnection(37616), AddinLayout.EditConnection(37635), AddinLayout.EditConnection(31755), AddinLayout.EditConnection(32631),
            AddinLayout.EditConnection(37660), AddinLayout.EditConnection(37683), AddinLayout.EditConnection(37702), AddinLayout.EditConnection(37717),
            AddinLayout.EditConnection(37722), AddinLayout.EditConnection(32434), AddinLayout.EditConnection(32488), AddinLayout.EditConnection(37739),
            AddinLayout.EditConnection(32513), AddinLayout.EditConnection(32548), AddinLayout.EditConnection(32204), AddinLayout.EditConnection(31691),
            AddinLayout.EditConnection(32610), AddinLayout.EditConnection(37750), AddinLayout.EditConnection(31762), AddinLayout.EditConnection(37765),
            AddinLayout.EditConnection(37788), AddinLayout.EditConnection(31855), AddinLayout.EditConnection(32135), AddinLayout.EditConnection(32164),
            AddinLayout.EditConnection(37799), AddinLayout.EditConnection(32991), AddinLayout.EditConnection(33015), AddinLayout.EditConnection(33262),
            AddinLayout.EditConnection(32483), AddinLayout.EditConnection(32561), AddinLayout.EditConnection(31948), AddinLayout.EditConnection(32416),
            AddinLayout.EditConnection(31830), AddinLayout.EditConnection(32108), AddinLayout.EditConnection(31526), AddinLayout.EditConnection(31031),
            AddinLayout.EditConnection(32728), AddinLayout.EditConnection(37832), AddinLayout.EditConnection(33834), AddinLayout.EditConnection(33369),
            AddinLayout.EditConnection(31738), AddinLayout.EditConnection(31790), AddinLayout.EditConnection(31882), AddinLayout.EditConnection(31909),
            AddinLayout.EditConnection(31938), AddinLayout.EditConnection(31943), AddinLayout.EditConnection(31974), AddinLayout.EditConnection(31993),
            AddinLayout.EditConnection(32054), AddinLayout.EditConnection(32083), AddinLayout.EditConnection(32181), AddinLayout.EditConnection(32949),
            AddinLayout.EditConnection(33058), AddinLayout.EditConnection(32936), AddinLayout.EditConnection(33081), AddinLayout.EditConnection(33100),
            AddinLayout.EditConnection(33113), AddinLayout.EditConnection(33126), AddinLayout.EditConnection(33149), AddinLayout.EditConnection(33168),
            AddinLayout.EditConnection(33194), AddinLayout.EditConnection(33207), AddinLayout.EditConnection(37847), AddinLayout.EditConnection(33249),
            AddinLayout.EditConnection(33288), AddinLayout.EditConnection(33301), AddinLayout.EditConnection(33343), AddinLayout.EditConnection(32518),
            AddinLayout.EditConnection(32251), AddinLayout.EditConnection(32272), AddinLayout.EditConnection(32283), AddinLayout.EditConnection(32296),
            AddinLayout.EditConnection(32307), AddinLayout.EditConnection(32343), AddinLayout.EditConnection(32352), AddinLayout.EditConnection(32367),
            AddinLayout.EditConnection(32392), AddinLayout.EditConnection(32405), AddinLayout.EditConnection(32457), AddinLayout.EditConnection(32535),
            AddinLayout.EditConnection(33275), AddinLayout.EditConnection(33740), AddinLayout.EditConnection(33388), AddinLayout.EditConnection(33853),
            AddinLayout.EditConnection(32741), AddinLayout.EditConnection(32655), AddinLayout.EditConnection(32866), AddinLayout.EditConnection(33356),
            AddinLayout.EditConnection(33821), AddinLayout.EditConnection(32696), AddinLayout.EditConnection(32773), AddinLayout.EditConnection(32855),
            AddinLayout.EditConnection(32873), AddinLayout.EditConnection(32587), AddinLayout.EditConnection(32811), AddinLayout.EditConnection(32890),
            AddinLayout.EditConnection(32662), AddinLayout.EditConnection(32707), AddinLayout.EditConnection(32784), AddinLayout.EditConnection(37858),
            AddinLayout.EditConnection(37869), AddinLayout.EditConnection(37882), AddinLayout.EditConnection(37895), AddinLayout.EditConnection(37916),
            AddinLayout.EditConnection(37933), AddinLayout.EditConnection(37950), AddinLayout.EditConnection(37963), AddinLayout.EditConnection(37976),
            AddinLayout.EditConnection(37989), AddinLayout.EditConnection(38002)
        };

        /// <summary>
        /// Table returned for the key EditConnection(37439). Slots 0 to 31 and slot 127 are null.
        /// The upper half is mostly filled but has gaps, such as 173, 176 and 184 to 186. Its 32 to
        /// 126 stretch follows previousOutput except at 39 and 96. Its upper half reuses many
        /// arguments that previousOutput also uses, but at other indices: EditConnection(31691)
        /// sits at 161 in previousOutput and at 193 here. So one index does not give the same
        /// string across these tables, and anyone editing one table must not assume that a
        /// neighbouring table shares its layout.
        /// </summary>
        internal static string[] lastNames = new string[]
        {
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(30933), AddinLayout.EditConnection(30946), AddinLayout.EditConnection(30963),
            AddinLayout.EditConnection(30984), AddinLayout.EditConnection(30997), AddinLayout.EditConnection(31012), AddinLayout.EditConnection(31807),
            AddinLayout.EditConnection(31052), AddinLayout.EditConnection(31071), AddinLayout.EditConnection(31092), AddinLayout.EditConnection(31109),
            AddinLayout.EditConnection(31118), AddinLayout.EditConnection(31129), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31155),
            AddinLayout.EditConnection(31166), AddinLayout.EditConnection(31175), AddinLayout.EditConnection(31182), AddinLayout.EditConnection(31189),
            AddinLayout.EditConnection(31200), AddinLayout.EditConnection(31209), AddinLayout.EditConnection(31218), AddinLayout.EditConnection(31225),
            AddinLayout.EditConnection(31236), AddinLayout.EditConnection(31247), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267),
            AddinLayout.EditConnection(31286), AddinLayout.EditConnection(31295), AddinLayout.EditConnection(31306), AddinLayout.EditConnection(31321),
            AddinLayout.EditConnection(31338), AddinLayout.EditConnection(31343), AddinLayout.EditConnection(31346), AddinLayout.EditConnection(31349),
            AddinLayout.EditConnection(31352), AddinLayout.EditConnection(31355), AddinLayout.EditConnection(31358), AddinLayout.EditConnection(31361),
            AddinLayout.EditConnection(166), AddinLayout.EditConnection(31364), AddinLayout.EditConnection(31367), AddinLayout.EditConnection(31370),
            AddinLayout.EditConnection(31373), AddinLayout.EditConnection(31376), AddinLayout.EditConnection(31379), AddinLayout.EditConnection(31382),
            AddinLayout.EditConnection(31385), AddinLayout.EditConnection(31388), AddinLayout.EditConnection(31391), AddinLayout.EditConnection(31394),
            AddinLayout.EditConnection(31397), AddinLayout.EditConnection(31400), AddinLayout.EditConnection(163), AddinLayout.EditConnection(31403),
            AddinLayout.EditConnection(31406), AddinLayout.EditConnection(31409), AddinLayout.EditConnection(31412), AddinLayout.EditConnection(31415),
            AddinLayout.EditConnection(31438), AddinLayout.EditConnection(31457), AddinLayout.EditConnection(31482), AddinLayout.EditConnection(31505),
            AddinLayout.EditConnection(32229), AddinLayout.EditConnection(31545), AddinLayout.EditConnection(31548), AddinLayout.EditConnection(31551),
            AddinLayout.EditConnection(31554), AddinLayout.EditConnection(31557), AddinLayout.EditConnection(31560), AddinLayout.EditConnection(31563),
            AddinLayout.EditConnection(31566), AddinLayout.EditConnection(31569), AddinLayout.EditConnection(31572), AddinLayout.EditConnection(31575),
            AddinLayout.EditConnection(31578), AddinLayout.EditConnection(31581), AddinLayout.EditConnection(31584), AddinLayout.EditConnection(31587),
            AddinLayout.EditConnection(31590), AddinLayout.EditConnection(31593), AddinLayout.EditConnection(31596), AddinLayout.EditConnection(31599),
            AddinLayout.EditConnection(31602), AddinLayout.EditConnection(31605), AddinLayout.EditConnection(31608), AddinLayout.EditConnection(31611),
            AddinLayout.EditConnection(31614), AddinLayout.EditConnection(31617), AddinLayout.EditConnection(31620), AddinLayout.EditConnection(31623),
            AddinLayout.EditConnection(31642), AddinLayout.EditConnection(31649), AddinLayout.EditConnection(31670), null,
            AddinLayout.EditConnection(32972), AddinLayout.EditConnection(33004), AddinLayout.EditConnection(33028), AddinLayout.EditConnection(33045),
            AddinLayout.EditConnection(33181), AddinLayout.EditConnection(33230), AddinLayout.EditConnection(33324), AddinLayout.EditConnection(33401),
            AddinLayout.EditConnection(33456), AddinLayout.EditConnection(33414), AddinLayout.EditConnection(33437), AddinLayout.EditConnection(33480),
            AddinLayout.EditConnection(33469), AddinLayout.EditConnection(33493), AddinLayout.EditConnection(33510), AddinLayout.EditConnection(33565),
            AddinLayout.EditConnection(33523), AddinLayout.EditConnection(33546), AddinLayout.EditConnection(33578), AddinLayout.EditConnection(33633),
            AddinLayout.EditConnection(33591), AddinLayout.EditConnection(33614), AddinLayout.EditConnection(33646), AddinLayout.EditConnection(33659),
            AddinLayout.EditConnection(33714), AddinLayout.EditConnection(33672), AddinLayout.EditConnection(33695), AddinLayout.EditConnection(33727),
            AddinLayout.EditConnection(33753), AddinLayout.EditConnection(33808), AddinLayout.EditConnection(33766), AddinLayout.EditConnection(33789),
            AddinLayout.EditConnection(31961), AddinLayout.EditConnection(32760), AddinLayout.EditConnection(31712), AddinLayout.EditConnection(31721),
            AddinLayout.EditConnection(31775), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(32022), AddinLayout.EditConnection(32566),
            AddinLayout.EditConnection(32834), AddinLayout.EditConnection(32917), AddinLayout.EditConnection(32636), AddinLayout.EditConnection(32240),
            AddinLayout.EditConnection(32326), null, AddinLayout.EditConnection(32429), AddinLayout.EditConnection(32470),
            null, AddinLayout.EditConnection(32677), null, null,
            AddinLayout.EditConnection(31755), AddinLayout.EditConnection(32631), null, null,
            null, null, null, AddinLayout.EditConnection(32434),
            AddinLayout.EditConnection(32488), null, AddinLayout.EditConnection(32513), AddinLayout.EditConnection(32548),
            AddinLayout.EditConnection(32204), AddinLayout.EditConnection(31691), AddinLayout.EditConnection(32610), null,
            AddinLayout.EditConnection(31762), null, null, AddinLayout.EditConnection(31855),
            AddinLayout.EditConnection(32135), AddinLayout.EditConnection(32164), AddinLayout.EditConnection(30922), AddinLayout.EditConnection(32991),
            AddinLayout.EditConnection(33015), AddinLayout.EditConnection(33262), AddinLayout.EditConnection(32483), AddinLayout.EditConnection(32561),
            AddinLayout.EditConnection(31948), AddinLayout.EditConnection(32416), AddinLayout.EditConnection(31830), AddinLayout.EditConnection(32108),
            AddinLayout.EditConnection(31526), AddinLayout.EditConnection(31031), AddinLayout.EditConnection(32728), null,
            AddinLayout.EditConnection(33834), AddinLayout.EditConnection(33369), AddinLayout.EditConnection(31738), AddinLayout.EditConnection(31790),
            AddinLayout.EditConnection(31882), AddinLayout.EditConnection(31909), AddinLayout.EditConnection(31938), AddinLayout.EditConnection(31943),
            AddinLayout.EditConnection(31974), AddinLayout.EditConnection(31993), AddinLayout.EditConnection(32054), AddinLayout.EditConnection(32083),
            AddinLayout.EditConnection(32181), AddinLayout.EditConnection(32949), AddinLayout.EditConnection(33058), AddinLayout.EditConnection(32936),
            AddinLayout.EditConnection(33081), AddinLayout.EditConnection(33100), AddinLayout.EditConnection(33113), AddinLayout.EditConnection(33126),
            AddinLayout.EditConnection(33149), AddinLayout.EditConnection(33168), AddinLayout.EditConnection(33194), AddinLayout.EditConnection(33207),
            null, AddinLayout.EditConnection(33249), AddinLayout.EditConnection(33288), AddinLayout.EditConnection(33301),
            AddinLayout.EditConnection(33343), AddinLayout.EditConnection(32518), AddinLayout.EditConnection(32251), AddinLayout.EditConnection(32272),
            AddinLayout.EditConnection(32283), AddinLayout.EditConnection(32296), AddinLayout.EditConnection(32307), AddinLayout.EditConnection(32343),
            AddinLayout.EditConnection(32352), AddinLayout.EditConnection(32367), AddinLayout.EditConnection(32392), AddinLayout.EditConnection(32405)
        };

        /// <summary>
        /// Table returned for the key EditConnection(37474). It starts like the others, with nulls
        /// at 0 to 31 and EditConnection(30922) at 32, but it departs at slot 33, where it holds
        /// EditConnection(33866) instead of the 30933 found in previousOutput. It also has nulls
        /// inside the 32 to 127 range, which the other tables do not: slots 60, 62, 64 to 67, 80 to
        /// 85, 127 and 128. Slots 252 to 255 are null as well. The entry count, including the short
        /// rows of six and two, adds up to exactly the 256 slots RebuildAddin reads.
        /// </summary>
        internal static string[] firstColor = new string[]
        {
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(33866), AddinLayout.EditConnection(33889), AddinLayout.EditConnection(35408),
            AddinLayout.EditConnection(33924), AddinLayout.EditConnection(33953), AddinLayout.EditConnection(33982), AddinLayout.EditConnection(34011),
            AddinLayout.EditConnection(34032), AddinLayout.EditConnection(34067), AddinLayout.EditConnection(34104), AddinLayout.EditConnection(34133),
            AddinLayout.EditConnection(31118), AddinLayout.EditConnection(31129), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31738),
            AddinLayout.EditConnection(34162), AddinLayout.EditConnection(34187), AddinLayout.EditConnection(34210), AddinLayout.EditConnection(34233),
            AddinLayout.EditConnection(34260), AddinLayout.EditConnection(34285), AddinLayout.EditConnection(34310), AddinLayout.EditConnection(34333),
            AddinLayout.EditConnection(34360), AddinLayout.EditConnection(34387), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267),
            null, AddinLayout.EditConnection(34439), null, AddinLayout.EditConnection(34507),
            null, null, null, null,
            AddinLayout.EditConnection(36850), null, null, AddinLayout.EditConnection(32707),
            AddinLayout.EditConnection(32662), AddinLayout.EditConnection(32784), AddinLayout.EditConnection(35775), AddinLayout.EditConnection(35794),
            AddinLayout.EditConnection(35819), AddinLayout.EditConnection(35842), AddinLayout.EditConnection(35867), AddinLayout.EditConnection(35884),
            null, null, null, null, null, null,
            AddinLayout.EditConnection(34787), AddinLayout.EditConnection(31938), AddinLayout.EditConnection(31943), AddinLayout.EditConnection(34792),
            AddinLayout.EditConnection(34799), AddinLayout.EditConnection(34806), null, AddinLayout.EditConnection(34841),
            AddinLayout.EditConnection(34878), AddinLayout.EditConnection(35644), AddinLayout.EditConnection(34938), AddinLayout.EditConnection(34959),
            AddinLayout.EditConnection(34972), AddinLayout.EditConnection(34985), AddinLayout.EditConnection(34998), AddinLayout.EditConnection(35011),
            AddinLayout.EditConnection(35024), AddinLayout.EditConnection(35037), AddinLayout.EditConnection(35050), AddinLayout.EditConnection(35063),
            AddinLayout.EditConnection(35076), AddinLayout.EditConnection(35089), AddinLayout.EditConnection(35102), AddinLayout.EditConnection(35115),
            AddinLayout.EditConnection(35128), AddinLayout.EditConnection(35141), AddinLayout.EditConnection(35154), AddinLayout.EditConnection(35167),
            AddinLayout.EditConnection(35180), AddinLayout.EditConnection(35193), AddinLayout.EditConnection(35206), AddinLayout.EditConnection(35219),
            AddinLayout.EditConnection(35232), AddinLayout.EditConnection(35245), AddinLayout.EditConnection(35258), AddinLayout.EditConnection(35271),
            AddinLayout.EditConnection(35284), AddinLayout.EditConnection(35297), AddinLayout.EditConnection(35324), AddinLayout.EditConnection(35343),
            AddinLayout.EditConnection(35356), null, null, AddinLayout.EditConnection(34534),
            AddinLayout.EditConnection(34572), null, null, null,
            null, AddinLayout.EditConnection(36463), AddinLayout.EditConnection(36440), AddinLayout.EditConnection(36486),
            AddinLayout.EditConnection(36542), AddinLayout.EditConnection(36519), AddinLayout.EditConnection(36571), AddinLayout.EditConnection(36607),
            AddinLayout.EditConnection(36657), AddinLayout.EditConnection(36634), AddinLayout.EditConnection(36680), AddinLayout.EditConnection(36713),
            AddinLayout.EditConnection(36765), AddinLayout.EditConnection(36742), AddinLayout.EditConnection(36788), AddinLayout.EditConnection(36821),
            AddinLayout.EditConnection(36867), AddinLayout.EditConnection(36913), AddinLayout.EditConnection(36890), AddinLayout.EditConnection(36936),
            AddinLayout.EditConnection(36992), AddinLayout.EditConnection(36969), AddinLayout.EditConnection(37082), AddinLayout.EditConnection(37059),
            AddinLayout.EditConnection(37105), AddinLayout.EditConnection(37138), null, AddinLayout.EditConnection(36028),
            AddinLayout.EditConnection(36178), AddinLayout.EditConnection(36151), AddinLayout.EditConnection(36228), AddinLayout.EditConnection(36278),
            AddinLayout.EditConnection(36251), AddinLayout.EditConnection(35456), null, AddinLayout.EditConnection(36330),
            AddinLayout.EditConnection(36128), null, AddinLayout.EditConnection(35502), null,
            AddinLayout.EditConnection(35550), AddinLayout.EditConnection(34711), AddinLayout.EditConnection(36203), null,
            AddinLayout.EditConnection(36413), AddinLayout.EditConnection(36384), AddinLayout.EditConnection(37167), null,
            AddinLayout.EditConnection(36355), null, null, AddinLayout.EditConnection(37190),
            null, AddinLayout.EditConnection(36305), AddinLayout.EditConnection(36080), AddinLayout.EditConnection(35479),
            AddinLayout.EditConnection(36592), AddinLayout.EditConnection(37036), AddinLayout.EditConnection(35740), AddinLayout.EditConnection(36105),
            AddinLayout.EditConnection(35433), null, null, null,
            null, null, null, AddinLayout.EditConnection(35715),
            null, null, null, null,
            null, AddinLayout.EditConnection(37021), AddinLayout.EditConnection(35623), AddinLayout.EditConnection(34909),
            null, null, null, null,
            AddinLayout.EditConnection(35377), null, AddinLayout.EditConnection(37211), null,
            AddinLayout.EditConnection(32587), AddinLayout.EditConnection(32811), AddinLayout.EditConnection(32890), AddinLayout.EditConnection(35928),
            AddinLayout.EditConnection(35953), AddinLayout.EditConnection(35978), AddinLayout.EditConnection(36001), AddinLayout.EditConnection(36055),
            AddinLayout.EditConnection(35903), null, AddinLayout.EditConnection(34616), AddinLayout.EditConnection(34730),
            AddinLayout.EditConnection(34768), null, null, AddinLayout.EditConnection(34635),
            AddinLayout.EditConnection(34749), AddinLayout.EditConnection(34597), null, null,
            null, null, null, AddinLayout.EditConnection(34654),
            AddinLayout.EditConnection(35673), AddinLayout.EditConnection(35529), AddinLayout.EditConnection(35600), AddinLayout.EditConnection(34553),
            AddinLayout.EditConnection(34692), AddinLayout.EditConnection(34673), AddinLayout.EditConnection(34412), AddinLayout.EditConnection(34478),
            AddinLayout.EditConnection(35571), AddinLayout.EditConnection(35696), null, null,
            null, null
        };

        /// <summary>
        /// Table returned for the key EditConnection(3238). It is the only selectable table with
        /// anything below slot 32: slots 0 and 9 both hold EditConnection(30922), the same value as
        /// slot 32, and the rest of 0 to 31 is null. From 32 to 255 no slot is null. Several
        /// arguments repeat on purpose or by layout. EditConnection(32041) appears at 127, 129,
        /// 141, 143, 144, 149 and 157, and EditConnection(30922) appears again at 160. So a reverse
        /// search by string from value to index cannot rely on a match being unique in this table.
        /// </summary>
        internal static string[] rootSession = new string[]
        {
            AddinLayout.EditConnection(30922), null, null, null, null, null, null, null,
            null, AddinLayout.EditConnection(30922), null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null,
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(30933), AddinLayout.EditConnection(30946), AddinLayout.EditConnection(30963),
            AddinLayout.EditConnection(30984), AddinLayout.EditConnection(30997), AddinLayout.EditConnection(31012), AddinLayout.EditConnection(31807),
            AddinLayout.EditConnection(31052), AddinLayout.EditConnection(31071), AddinLayout.EditConnection(31092), AddinLayout.EditConnection(31109),
            AddinLayout.EditConnection(31118), AddinLayout.EditConnection(31129), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31155),
            AddinLayout.EditConnection(31166), AddinLayout.EditConnection(31175), AddinLayout.EditConnection(31182), AddinLayout.EditConnection(31189),
            AddinLayout.EditConnection(31200), AddinLayout.EditConnection(31209), AddinLayout.EditConnection(31218), AddinLayout.EditConnection(31225),
            AddinLayout.EditConnection(31236), AddinLayout.EditConnection(31247), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267),
            AddinLayout.EditConnection(31286), AddinLayout.EditConnection(31295), AddinLayout.EditConnection(31306), AddinLayout.EditConnection(31321),
            AddinLayout.EditConnection(31338), AddinLayout.EditConnection(31343), AddinLayout.EditConnection(31346), AddinLayout.EditConnection(31349),
            AddinLayout.EditConnection(31352), AddinLayout.EditConnection(31355), AddinLayout.EditConnection(31358), AddinLayout.EditConnection(31361),
            AddinLayout.EditConnection(166), AddinLayout.EditConnection(31364), AddinLayout.EditConnection(31367), AddinLayout.EditConnection(31370),
            AddinLayout.EditConnection(31373), AddinLayout.EditConnection(31376), AddinLayout.EditConnection(31379), AddinLayout.EditConnection(31382),
            AddinLayout.EditConnection(31385), AddinLayout.EditConnection(31388), AddinLayout.EditConnection(31391), AddinLayout.EditConnection(31394),
            AddinLayout.EditConnection(31397), AddinLayout.EditConnection(31400), AddinLayout.EditConnection(163), AddinLayout.EditConnection(31403),
            AddinLayout.EditConnection(31406), AddinLayout.EditConnection(31409), AddinLayout.EditConnection(31412), AddinLayout.EditConnection(31415),
            AddinLayout.EditConnection(31438), AddinLayout.EditConnection(31457), AddinLayout.EditConnection(31482), AddinLayout.EditConnection(31505),
            AddinLayout.EditConnection(32229), AddinLayout.EditConnection(31545), AddinLayout.EditConnection(31548), AddinLayout.EditConnection(31551),
            AddinLayout.EditConnection(31554), AddinLayout.EditConnection(31557), AddinLayout.EditConnection(31560), AddinLayout.EditConnection(31563),
            AddinLayout.EditConnection(31566), AddinLayout.EditConnection(31569), AddinLayout.EditConnection(31572), AddinLayout.EditConnection(31575),
            AddinLayout.EditConnection(31578), AddinLayout.EditConnection(31581), AddinLayout.EditConnection(31584), AddinLayout.EditConnection(31587),
            AddinLayout.EditConnection(31590), AddinLayout.EditConnection(31593), AddinLayout.EditConnection(31596), AddinLayout.EditConnection(31599),
            AddinLayout.EditConnection(31602), AddinLayout.EditConnection(31605), AddinLayout.EditConnection(31608), AddinLayout.EditConnection(31611),
            AddinLayout.EditConnection(31614), AddinLayout.EditConnection(31617), AddinLayout.EditConnection(31620), AddinLayout.EditConnection(31623),
            AddinLayout.EditConnection(31642), AddinLayout.EditConnection(31649), AddinLayout.EditConnection(31670), AddinLayout.EditConnection(32041),
            AddinLayout.EditConnection(38015), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(32054), AddinLayout.EditConnection(31762),
            AddinLayout.EditConnection(32083), AddinLayout.EditConnection(32164), AddinLayout.EditConnection(31961), AddinLayout.EditConnection(31974),
            AddinLayout.EditConnection(32251), AddinLayout.EditConnection(32181), AddinLayout.EditConnection(33275), AddinLayout.EditConnection(31882),
            AddinLayout.EditConnection(32483), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(33388), AddinLayout.EditConnection(32041),
            AddinLayout.EditConnection(32041), AddinLayout.EditConnection(31526), AddinLayout.EditConnection(31031), AddinLayout.EditConnection(31830),
            AddinLayout.EditConnection(32108), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(31948), AddinLayout.EditConnection(32416),
            AddinLayout.EditConnection(32272), AddinLayout.EditConnection(32636), AddinLayout.EditConnection(33740), AddinLayout.EditConnection(31909),
            AddinLayout.EditConnection(32561), AddinLayout.EditConnection(32041), AddinLayout.EditConnection(33853), AddinLayout.EditConnection(33369),
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(31691), AddinLayout.EditConnection(31712), AddinLayout.EditConnection(31721),
            AddinLayout.EditConnection(31790), AddinLayout.EditConnection(31755), AddinLayout.EditConnection(32741), AddinLayout.EditConnection(31775),
            AddinLayout.EditConnection(32326), AddinLayout.EditConnection(32917), AddinLayout.EditConnection(32434), AddinLayout.EditConnection(31855),
            AddinLayout.EditConnection(32610), AddinLayout.EditConnection(31129), AddinLayout.EditConnection(32834), AddinLayout.EditConnection(32283),
            AddinLayout.EditConnection(32760), AddinLayout.EditConnection(32677), AddinLayout.EditConnection(32811), AddinLayout.EditConnection(32890),
            AddinLayout.EditConnection(32240), AddinLayout.EditConnection(32631), AddinLayout.EditConnection(32022), AddinLayout.EditConnection(31993),
            AddinLayout.EditConnection(32352), AddinLayout.EditConnection(32587), AddinLayout.EditConnection(32488), AddinLayout.EditConnection(32135),
            AddinLayout.EditConnection(32707), AddinLayout.EditConnection(32662), AddinLayout.EditConnection(32784), AddinLayout.EditConnection(32204),
            AddinLayout.EditConnection(32991), AddinLayout.EditConnection(32936), AddinLayout.EditConnection(32949), AddinLayout.EditConnection(33015),
            AddinLayout.EditConnection(32972), AddinLayout.EditConnection(33004), AddinLayout.EditConnection(32429), AddinLayout.EditConnection(33028),
            AddinLayout.EditConnection(33100), AddinLayout.EditConnection(33045), AddinLayout.EditConnection(33058), AddinLayout.EditConnection(33081),
            AddinLayout.EditConnection(33168), AddinLayout.EditConnection(33113), AddinLayout.EditConnection(33126), AddinLayout.EditConnection(33149),
            AddinLayout.EditConnection(32655), AddinLayout.EditConnection(33181), AddinLayout.EditConnection(33249), AddinLayout.EditConnection(33194),
            AddinLayout.EditConnection(33207), AddinLayout.EditConnection(33262), AddinLayout.EditConnection(33230), AddinLayout.EditConnection(32873),
            AddinLayout.EditConnection(32470), AddinLayout.EditConnection(33343), AddinLayout.EditConnection(33288), AddinLayout.EditConnection(33301),
            AddinLayout.EditConnection(33324), AddinLayout.EditConnection(33356), AddinLayout.EditConnection(32696), AddinLayout.EditConnection(32566),
            AddinLayout.EditConnection(33456), AddinLayout.EditConnection(33401), AddinLayout.EditConnection(33414), AddinLayout.EditConnection(33480),
            AddinLayout.EditConnection(33437), AddinLayout.EditConnection(33469), AddinLayout.EditConnection(32513), AddinLayout.EditConnection(33493),
            AddinLayout.EditConnection(33565), AddinLayout.EditConnection(33510), AddinLayout.EditConnection(33523), AddinLayout.EditConnection(33546),
            AddinLayout.EditConnection(33633), AddinLayout.EditConnection(33578), AddinLayout.EditConnection(33591), AddinLayout.EditConnection(33614),
            AddinLayout.EditConnection(32866), AddinLayout.EditConnection(33646), AddinLayout.EditConnection(33714), AddinLayout.EditConnection(33659),
            AddinLayout.EditConnection(33672), AddinLayout.EditConnection(33727), AddinLayout.EditConnection(33695), AddinLayout.EditConnection(32728),
            AddinLayout.EditConnection(32548), AddinLayout.EditConnection(33808), AddinLayout.EditConnection(33753), AddinLayout.EditConnection(33766),
            AddinLayout.EditConnection(33789), AddinLayout.EditConnection(33821), AddinLayout.EditConnection(32773), AddinLayout.EditConnection(33834)
        };

        /// <summary>
        /// Table returned for the key EditConnection(3271), with no null slot at all.
        /// EditConnection(30907) fills slots 0 to 31, slot 127, slots 128 to 159, and slots 240 and
        /// 255. That is the same filler that starts activeLock and pads lastPath. Slot 32 holds
        /// EditConnection(30922) as in the other tables, but slot 34 already differs:
        /// EditConnection(38024) here against 30946 in previousOutput. A caller of RebuildAddin
        /// therefore gets a non-null string for every index from this table, with the filler
        /// wherever the others would have null.
        /// </summary>
        internal static string[] nextCategory = new string[]
        {
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(30933), AddinLayout.EditConnection(38024), AddinLayout.EditConnection(30963),
            AddinLayout.EditConnection(38043), AddinLayout.EditConnection(30997), AddinLayout.EditConnection(31012), AddinLayout.EditConnection(38066),
            AddinLayout.EditConnection(31052), AddinLayout.EditConnection(31071), AddinLayout.EditConnection(38083), AddinLayout.EditConnection(31109),
            AddinLayout.EditConnection(31118), AddinLayout.EditConnection(32855), AddinLayout.EditConnection(31142), AddinLayout.EditConnection(31155),
            AddinLayout.EditConnection(31166), AddinLayout.EditConnection(31175), AddinLayout.EditConnection(31182), AddinLayout.EditConnection(31189),
            AddinLayout.EditConnection(31200), AddinLayout.EditConnection(31209), AddinLayout.EditConnection(31218), AddinLayout.EditConnection(31225),
            AddinLayout.EditConnection(31236), AddinLayout.EditConnection(31247), AddinLayout.EditConnection(31256), AddinLayout.EditConnection(31267),
            AddinLayout.EditConnection(31286), AddinLayout.EditConnection(31295), AddinLayout.EditConnection(31306), AddinLayout.EditConnection(31321),
            AddinLayout.EditConnection(38108), AddinLayout.EditConnection(38127), AddinLayout.EditConnection(38138), AddinLayout.EditConnection(38147),
            AddinLayout.EditConnection(37788), AddinLayout.EditConnection(38154), AddinLayout.EditConnection(38169), AddinLayout.EditConnection(38176),
            AddinLayout.EditConnection(38187), AddinLayout.EditConnection(38194), AddinLayout.EditConnection(38203), AddinLayout.EditConnection(38216),
            AddinLayout.EditConnection(38227), AddinLayout.EditConnection(38240), AddinLayout.EditConnection(38245), AddinLayout.EditConnection(38250),
            AddinLayout.EditConnection(38265), AddinLayout.EditConnection(38270), AddinLayout.EditConnection(38281), AddinLayout.EditConnection(38288),
            AddinLayout.EditConnection(38299), AddinLayout.EditConnection(38306), AddinLayout.EditConnection(38321), AddinLayout.EditConnection(37739),
            AddinLayout.EditConnection(38334), AddinLayout.EditConnection(38339), AddinLayout.EditConnection(38346), AddinLayout.EditConnection(31415),
            AddinLayout.EditConnection(38355), AddinLayout.EditConnection(31457), AddinLayout.EditConnection(38374), AddinLayout.EditConnection(31505),
            AddinLayout.EditConnection(38401), AddinLayout.EditConnection(38420), AddinLayout.EditConnection(38431), AddinLayout.EditConnection(38440),
            AddinLayout.EditConnection(38447), AddinLayout.EditConnection(38458), AddinLayout.EditConnection(38473), AddinLayout.EditConnection(38480),
            AddinLayout.EditConnection(38491), AddinLayout.EditConnection(38498), AddinLayout.EditConnection(38507), AddinLayout.EditConnection(38516),
            AddinLayout.EditConnection(38527), AddinLayout.EditConnection(32631), AddinLayout.EditConnection(38540), AddinLayout.EditConnection(38545),
            AddinLayout.EditConnection(37717), AddinLayout.EditConnection(38560), AddinLayout.EditConnection(38571), AddinLayout.EditConnection(38578),
            AddinLayout.EditConnection(38589), AddinLayout.EditConnection(38596), AddinLayout.EditConnection(38611), AddinLayout.EditConnection(38624),
            AddinLayout.EditConnection(38635), AddinLayout.EditConnection(38640), AddinLayout.EditConnection(38647), AddinLayout.EditConnection(31623),
            AddinLayout.EditConnection(31642), AddinLayout.EditConnection(31649), AddinLayout.EditConnection(38656), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(38015), AddinLayout.EditConnection(38671), AddinLayout.EditConnection(38688), AddinLayout.EditConnection(37616),
            AddinLayout.EditConnection(31738), AddinLayout.EditConnection(37599), AddinLayout.EditConnection(31762), AddinLayout.EditConnection(38701),
            AddinLayout.EditConnection(38710), AddinLayout.EditConnection(38725), AddinLayout.EditConnection(38736), AddinLayout.EditConnection(38747),
            AddinLayout.EditConnection(38766), AddinLayout.EditConnection(38785), AddinLayout.EditConnection(38800), AddinLayout.EditConnection(38821),
            AddinLayout.EditConnection(32760), AddinLayout.EditConnection(32677), AddinLayout.EditConnection(38840), AddinLayout.EditConnection(37635),
            AddinLayout.EditConnection(32873), AddinLayout.EditConnection(38853), AddinLayout.EditConnection(37660), AddinLayout.EditConnection(32041),
            AddinLayout.EditConnection(32728), AddinLayout.EditConnection(37582), AddinLayout.EditConnection(38878), AddinLayout.EditConnection(37765),
            AddinLayout.EditConnection(32164), AddinLayout.EditConnection(38901), AddinLayout.EditConnection(38924), AddinLayout.EditConnection(38949),
            AddinLayout.EditConnection(38978), AddinLayout.EditConnection(38989), AddinLayout.EditConnection(39006), AddinLayout.EditConnection(39023),
            AddinLayout.EditConnection(39046), AddinLayout.EditConnection(39075), AddinLayout.EditConnection(39096), AddinLayout.EditConnection(39113),
            AddinLayout.EditConnection(39138), AddinLayout.EditConnection(39149), AddinLayout.EditConnection(39178), AddinLayout.EditConnection(39207),
            AddinLayout.EditConnection(39226), AddinLayout.EditConnection(39251), AddinLayout.EditConnection(39276), AddinLayout.EditConnection(39291),
            AddinLayout.EditConnection(39312), AddinLayout.EditConnection(39323), AddinLayout.EditConnection(39340), AddinLayout.EditConnection(39367),
            AddinLayout.EditConnection(39396), AddinLayout.EditConnection(37702), AddinLayout.EditConnection(37750), AddinLayout.EditConnection(39425),
            AddinLayout.EditConnection(32610), AddinLayout.EditConnection(39440), AddinLayout.EditConnection(39461), AddinLayout.EditConnection(39480),
            AddinLayout.EditConnection(39505), AddinLayout.EditConnection(39530), AddinLayout.EditConnection(39551), AddinLayout.EditConnection(39578),
            AddinLayout.EditConnection(37832), AddinLayout.EditConnection(39603), AddinLayout.EditConnection(39622), AddinLayout.EditConnection(39647),
            AddinLayout.EditConnection(39674), AddinLayout.EditConnection(37683), AddinLayout.EditConnection(39701), AddinLayout.EditConnection(39724),
            AddinLayout.EditConnection(39747), AddinLayout.EditConnection(39770), AddinLayout.EditConnection(39797), AddinLayout.EditConnection(39824),
            AddinLayout.EditConnection(39851), AddinLayout.EditConnection(39874), AddinLayout.EditConnection(39899), AddinLayout.EditConnection(39922),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(39937), AddinLayout.EditConnection(37722), AddinLayout.EditConnection(39958),
            AddinLayout.EditConnection(39979), AddinLayout.EditConnection(40000), AddinLayout.EditConnection(40021), AddinLayout.EditConnection(40046),
            AddinLayout.EditConnection(40071), AddinLayout.EditConnection(40096), AddinLayout.EditConnection(40125), AddinLayout.EditConnection(40154),
            AddinLayout.EditConnection(40183), AddinLayout.EditConnection(40208), AddinLayout.EditConnection(40235), AddinLayout.EditConnection(30907)
        };

        /// <summary>
        /// Table returned for the key EditConnection(37511). Like nextCategory, it has no nulls.
        /// EditConnection(30907) fills slots 0 to 31, 127, 142 to 160, 240 and 255. Slot 32 is
        /// EditConnection(30922) again, and from 33 the arguments mostly climb in steps of about
        /// seven to nine (40260, 40265, 40270 and so on). One row carries five entries rather than
        /// four. That keeps the later rows shifted by one, so 41018 lands at slot 161, and the
        /// array still ends at exactly 256 entries. Adding or removing a single entry here would
        /// move every later slot.
        /// </summary>
        internal static string[] lastPath = new string[]
        {
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30922), AddinLayout.EditConnection(40260), AddinLayout.EditConnection(40265), AddinLayout.EditConnection(40270),
            AddinLayout.EditConnection(40279), AddinLayout.EditConnection(40284), AddinLayout.EditConnection(40289), AddinLayout.EditConnection(40294),
            AddinLayout.EditConnection(40303), AddinLayout.EditConnection(40312), AddinLayout.EditConnection(40321), AddinLayout.EditConnection(40328),
            AddinLayout.EditConnection(40335), AddinLayout.EditConnection(40342), AddinLayout.EditConnection(40349), AddinLayout.EditConnection(40356),
            AddinLayout.EditConnection(40363), AddinLayout.EditConnection(40372), AddinLayout.EditConnection(40379), AddinLayout.EditConnection(40386),
            AddinLayout.EditConnection(40393), AddinLayout.EditConnection(40400), AddinLayout.EditConnection(40407), AddinLayout.EditConnection(40414),
            AddinLayout.EditConnection(40421), AddinLayout.EditConnection(40428), AddinLayout.EditConnection(40435), AddinLayout.EditConnection(40442),
            AddinLayout.EditConnection(40449), AddinLayout.EditConnection(40456), AddinLayout.EditConnection(40461), AddinLayout.EditConnection(40466),
            AddinLayout.EditConnection(40471), AddinLayout.EditConnection(40476), AddinLayout.EditConnection(40483), AddinLayout.EditConnection(40490),
            AddinLayout.EditConnection(40497), AddinLayout.EditConnection(40504), AddinLayout.EditConnection(40511), AddinLayout.EditConnection(40518),
            AddinLayout.EditConnection(40525), AddinLayout.EditConnection(40532), AddinLayout.EditConnection(40539), AddinLayout.EditConnection(40546),
            AddinLayout.EditConnection(40553), AddinLayout.EditConnection(40560), AddinLayout.EditConnection(40567), AddinLayout.EditConnection(40574),
            AddinLayout.EditConnection(40581), AddinLayout.EditConnection(40588), AddinLayout.EditConnection(40595), AddinLayout.EditConnection(40602),
            AddinLayout.EditConnection(40609), AddinLayout.EditConnection(40616), AddinLayout.EditConnection(40623), AddinLayout.EditConnection(40630),
            AddinLayout.EditConnection(40637), AddinLayout.EditConnection(40644), AddinLayout.EditConnection(40651), AddinLayout.EditConnection(40658),
            AddinLayout.EditConnection(40665), AddinLayout.EditConnection(40672), AddinLayout.EditConnection(40679), AddinLayout.EditConnection(40686),
            AddinLayout.EditConnection(40693), AddinLayout.EditConnection(40700), AddinLayout.EditConnection(40707), AddinLayout.EditConnection(40714),
            AddinLayout.EditConnection(40721), AddinLayout.EditConnection(40728), AddinLayout.EditConnection(40735), AddinLayout.EditConnection(40742),
            AddinLayout.EditConnection(40749), AddinLayout.EditConnection(40756), AddinLayout.EditConnection(40763), AddinLayout.EditConnection(40770),
            AddinLayout.EditConnection(40777), AddinLayout.EditConnection(40784), AddinLayout.EditConnection(40791), AddinLayout.EditConnection(40798),
            AddinLayout.EditConnection(40805), AddinLayout.EditConnection(40814), AddinLayout.EditConnection(40821), AddinLayout.EditConnection(40830),
            AddinLayout.EditConnection(40837), AddinLayout.EditConnection(40844), AddinLayout.EditConnection(40851), AddinLayout.EditConnection(40858),
            AddinLayout.EditConnection(40865), AddinLayout.EditConnection(40872), AddinLayout.EditConnection(40879), AddinLayout.EditConnection(40886),
            AddinLayout.EditConnection(40893), AddinLayout.EditConnection(40900), AddinLayout.EditConnection(40907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(40916), AddinLayout.EditConnection(40923), AddinLayout.EditConnection(40930), AddinLayout.EditConnection(40937),
            AddinLayout.EditConnection(40944), AddinLayout.EditConnection(40951), AddinLayout.EditConnection(40958), AddinLayout.EditConnection(40967),
            AddinLayout.EditConnection(40974), AddinLayout.EditConnection(40983), AddinLayout.EditConnection(40990), AddinLayout.EditConnection(40997),
            AddinLayout.EditConnection(41004), AddinLayout.EditConnection(41011), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(41018), AddinLayout.EditConnection(41027), AddinLayout.EditConnection(41036), AddinLayout.EditConnection(41045),
            AddinLayout.EditConnection(41054), AddinLayout.EditConnection(41063), AddinLayout.EditConnection(41072), AddinLayout.EditConnection(41081),
            AddinLayout.EditConnection(41090), AddinLayout.EditConnection(41099), AddinLayout.EditConnection(41108), AddinLayout.EditConnection(41117),
            AddinLayout.EditConnection(41126), AddinLayout.EditConnection(41135), AddinLayout.EditConnection(41144), AddinLayout.EditConnection(41153),
            AddinLayout.EditConnection(41162), AddinLayout.EditConnection(41171), AddinLayout.EditConnection(41180), AddinLayout.EditConnection(41189),
            AddinLayout.EditConnection(41198), AddinLayout.EditConnection(41207), AddinLayout.EditConnection(41216), AddinLayout.EditConnection(41225),
            AddinLayout.EditConnection(41234), AddinLayout.EditConnection(41243), AddinLayout.EditConnection(41252), AddinLayout.EditConnection(41261),
            AddinLayout.EditConnection(41270), AddinLayout.EditConnection(41279), AddinLayout.EditConnection(41288), AddinLayout.EditConnection(41297),
            AddinLayout.EditConnection(41306), AddinLayout.EditConnection(41315), AddinLayout.EditConnection(41324), AddinLayout.EditConnection(41333),
            AddinLayout.EditConnection(41342), AddinLayout.EditConnection(41351), AddinLayout.EditConnection(41360), AddinLayout.EditConnection(41369),
            AddinLayout.EditConnection(41378), AddinLayout.EditConnection(41387), AddinLayout.EditConnection(41396), AddinLayout.EditConnection(41405),
            AddinLayout.EditConnection(41414), AddinLayout.EditConnection(41423), AddinLayout.EditConnection(41432), AddinLayout.EditConnection(41441),
            AddinLayout.EditConnection(41450), AddinLayout.EditConnection(41459), AddinLayout.EditConnection(41468), AddinLayout.EditConnection(41477),
            AddinLayout.EditConnection(41486), AddinLayout.EditConnection(41495), AddinLayout.EditConnection(41504), AddinLayout.EditConnection(41513),
            AddinLayout.EditConnection(41522), AddinLayout.EditConnection(41531), AddinLayout.EditConnection(41540), AddinLayout.EditConnection(41549),
            AddinLayout.EditConnection(41558), AddinLayout.EditConnection(41567), AddinLayout.EditConnection(41576), AddinLayout.EditConnection(41585),
            AddinLayout.EditConnection(41594), AddinLayout.EditConnection(41603), AddinLayout.EditConnection(41612), AddinLayout.EditConnection(41621),
            AddinLayout.EditConnection(41630), AddinLayout.EditConnection(41639), AddinLayout.EditConnection(41648), AddinLayout.EditConnection(41657),
            AddinLayout.EditConnection(41666), AddinLayout.EditConnection(41675), AddinLayout.EditConnection(41684), AddinLayout.EditConnection(41693),
            AddinLayout.EditConnection(41702), AddinLayout.EditConnection(41711), AddinLayout.EditConnection(41720), AddinLayout.EditConnection(30907),
            AddinLayout.EditConnection(41729), AddinLayout.EditConnection(41738), AddinLayout.EditConnection(41747), AddinLayout.EditConnection(41756),
            AddinLayout.EditConnection(41765), AddinLayout.EditConnection(41774), AddinLayout.EditConnection(41783), AddinLayout.EditConnection(41792),
            AddinLayout.EditConnection(41801), AddinLayout.EditConnection(41810), AddinLayout.EditConnection(41819), AddinLayout.EditConnection(41828),
            AddinLayout.EditConnection(41837), AddinLayout.EditConnection(41846), AddinLayout.EditConnection(30907)
        };

        /// <summary>
        /// Returns a new 256-slot array filled from the table whose key equals tableName, or all
        /// nulls when none matches. The keys are not stored. Each call runs EditConnection again
        /// while it walks the if/else chain, testing in a fixed order and stopping at the first key
        /// that is equal. If two keys ever produced the same string, the earlier table would win.
        /// The string == operator compares by value, ordinal and case-sensitive, so a name that
        /// differs only in letter case or by an extra space selects nothing and yields 256 nulls.
        /// </summary>
        internal static string[] RebuildAddin(string tableName)
        {
            // Created before any test, so every path returns a full-length array. Its slots start
            // as null, which is what an unmatched name leaves in it. Because a new array is made
            // on each call, a caller that writes into the result never changes the static tables.
            // Two calls with the same name return two distinct arrays that hold references to the
            // same strings.
            string[] result = new string[256];
            // Null means that no table has matched yet. It stays null only when all six
            // comparisons fail, and the guard before the copy loop depends on that. Each branch
            // below only points it at an existing static array, without copying, so until the loop
            // runs source and the chosen field refer to one and the same object.
            string[] source = null;
            // First key, tied to previousOutput. For example, when tableName equals
            // EditConnection(37404), this branch runs, the other five comparisons are skipped, and
            // the returned array has EditConnection(30922) at slot 32, nulls at 0 to 31 and 127 to
            // 160, and EditConnection(31691) at 161.
            if (tableName == AddinLayout.EditConnection(37404))
            {
                // Reaches the static field through the class name, which is the same field the
                // other branches name bare, so the two spellings behave identically. Only the
                // reference is taken here; the slot-by-slot copy happens in the loop below.
                source = MenuItemConverter.previousOutput;
            }
            else if (tableName == AddinLayout.EditConnection(37439))
            {
                // Picks lastNames. Compared with the previousOutput branch, the returned array
                // differs already at slot 39 (EditConnection(31807) instead of 31031) and at slot
                // 96 (EditConnection(32229) instead of 31526). In the upper half, strings appear
                // at other indices, with null gaps at 173, 176 and 184 to 186.
                source = lastNames;
            }
            else if (tableName == AddinLayout.EditConnection(37474))
            {
                // Picks firstColor. Its result differs from every other table's result from slot
                // 33 on, where it holds EditConnection(33866). Unlike the others, it also has
                // nulls inside 32 to 127, for example at 60 and 64 to 67, so callers that treat
                // low indices as always filled must check for null here.
                source = firstColor;
            }
            else if (tableName == AddinLayout.EditConnection(3238))
            {
                // Picks rootSession, the only choice whose result has non-null entries below slot
                // 32. result[0] and result[9] both receive EditConnection(30922), matching
                // result[32], and no slot from 32 to 255 is null.
                source = rootSession;
            }
            else if (tableName == AddinLayout.EditConnection(3271))
            {
                // Picks nextCategory, whose result contains no null anywhere. Slots that other
                // tables leave empty, such as 0 to 31 and 128 to 159, receive
                // EditConnection(30907) instead, so a caller gets a string for every index.
                source = nextCategory;
            }
            else if (tableName == AddinLayout.EditConnection(37511))
            {
                // Last key in the chain. If it also fails, source stays null and the method
                // returns the untouched all-null result. The selected lastPath, like nextCategory,
                // has no null slot and uses EditConnection(30907) as filler at 0 to 31, 127, 142
                // to 160, 240 and 255.
                source = lastPath;
            }

            // Skips the copy when no key matched, leaving the 256 default nulls in place. Without
            // this test, the loop would dereference a null source and throw a
            // NullReferenceException for an unknown name.
            if (source != null)
            {
                // The bound of 256 matches the length of result and the length of each of the six
                // selectable tables, so every slot is filled in one pass. Any table added to the
                // chain must hold at least 256 entries, or source[i] throws an
                // IndexOutOfRangeException partway through. Entries past index 255 would simply be
                // ignored.
                for (int i = 0; i < 256; i++)
                {
                    // Copies references rather than text, so result and the table point at the
                    // same string objects. .NET strings cannot be changed in place, so the only
                    // way the two can diverge later is by assigning a different string to a slot.
                    // Such an assignment on result leaves the static table as it was.
                    result[i] = source[i];
                }
            }
            // Never returns null. The caller always gets a 256-slot array, either a copy of the
            // selected table or all nulls when tableName matched none of the six keys.
            return result;
        }
    }
}
