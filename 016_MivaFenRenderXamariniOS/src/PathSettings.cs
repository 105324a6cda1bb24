/*
 * Builds six string tables of exactly 256 slots each, plus one further dense string list, all
 * filled once from ActivitySettings.TestLine calls when the class is initialized. ReplaceToolbar
 * compares a selector string against six TestLine results in a fixed order and picks the matching
 * table. It then copies slots 0 through 255 into a freshly allocated array, so callers never hold
 * the static array itself and their writes never reach it. A selector that matches nothing yields
 * 256 nulls rather than an exception. Null slots in the chosen table stay null in the copy, so
 * callers must handle null entries.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Settings class.
    /// </summary>
    internal class PathSettings
    {
        /// <summary>
        /// The table ReplaceToolbar returns for the selector TestLine(37404). Its index is the slot
        /// position and it has exactly 256 entries, which the copy loop depends on. Slots 0–31 are
        /// null, 32–126 form an unbroken run of TestLine values, and 127–160 are null again. From
        /// 161 on, TestLine values and nulls alternate irregularly up to 255. Two entries take
        /// small arguments out of step with their neighbours: TestLine(166) at index 72 and
        /// TestLine(163) at index 86. Every value comes from a TestLine call made once, when the
        /// type is initialized, so an exception in TestLine surfaces as a
        /// TypeInitializationException on first use.
        /// </summary>
        internal static string[] activeValues = new string[]
        {
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, ActivitySettings.TestLine(30922), ActivitySettings.TestLine(30933), ActivitySettings.TestLine(30946), ActivitySettings.TestLine(30963), ActivitySettings.TestLine(30984), ActivitySettings.TestLine(30997), ActivitySettings.TestLine(31012), ActivitySettings.TestLine(31031), ActivitySettings.TestLine(31052), ActivitySettings.TestLine(31071),
            ActivitySettings.TestLine(31092), ActivitySettings.TestLine(31109), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31155), ActivitySettings.TestLine(31166), ActivitySettings.TestLine(31175), ActivitySettings.TestLine(31182), ActivitySettings.TestLine(31189),
            ActivitySettings.TestLine(31200), ActivitySettings.TestLine(31209), ActivitySettings.TestLine(31218), ActivitySettings.TestLine(31225), ActivitySettings.TestLine(31236), ActivitySettings.TestLine(31247), ActivitySettings.TestLine(31256), ActivitySettings.TestLine(31267), ActivitySettings.TestLine(31286), ActivitySettings.TestLine(31295),
            ActivitySettings.TestLine(31306), ActivitySettings.TestLine(31321), ActivitySettings.TestLine(31338), ActivitySettings.TestLine(31343), ActivitySettings.TestLine(31346), ActivitySettings.TestLine(31349), ActivitySettings.TestLine(31352), ActivitySettings.TestLine(31355), ActivitySettings.TestLine(31358), ActivitySettings.TestLine(31361),
            ActivitySettings.TestLine(166), ActivitySettings.TestLine(31364), ActivitySettings.TestLine(31367), ActivitySettings.TestLine(31370), ActivitySettings.TestLine(31373), ActivitySettings.TestLine(31376), ActivitySettings.TestLine(31379), ActivitySettings.TestLine(31382), ActivitySettings.TestLine(31385), ActivitySettings.TestLine(31388),
            ActivitySettings.TestLine(31391), ActivitySettings.TestLine(31394), ActivitySettings.TestLine(31397), ActivitySettings.TestLine(31400), ActivitySettings.TestLine(163), ActivitySettings.TestLine(31403), ActivitySettings.TestLine(31406), ActivitySettings.TestLine(31409), ActivitySettings.TestLine(31412), ActivitySettings.TestLine(31415),
            ActivitySettings.TestLine(31438), ActivitySettings.TestLine(31457), ActivitySettings.TestLine(31482), ActivitySettings.TestLine(31505), ActivitySettings.TestLine(31526), ActivitySettings.TestLine(31545), ActivitySettings.TestLine(31548), ActivitySettings.TestLine(31551), ActivitySettings.TestLine(31554), ActivitySettings.TestLine(31557),
            ActivitySettings.TestLine(31560), ActivitySettings.TestLine(31563), ActivitySettings.TestLine(31566), ActivitySettings.TestLine(31569), ActivitySettings.TestLine(31572), ActivitySettings.TestLine(31575), ActivitySettings.TestLine(31578), ActivitySettings.TestLine(31581), ActivitySettings.TestLine(31584), ActivitySettings.TestLine(31587),
            ActivitySettings.TestLine(31590), ActivitySettings.TestLine(31593), ActivitySettings.TestLine(31596), ActivitySettings.TestLine(31599), ActivitySettings.TestLine(31602), ActivitySettings.TestLine(31605), ActivitySettings.TestLine(31608), ActivitySettings.TestLine(31611), ActivitySettings.TestLine(31614), ActivitySettings.TestLine(31617),
            ActivitySettings.TestLine(31620), ActivitySettings.TestLine(31623), ActivitySettings.TestLine(31642), ActivitySettings.TestLine(31649), ActivitySettings.TestLine(31670), null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, ActivitySettings.TestLine(31691), ActivitySettings.TestLine(31712), ActivitySettings.TestLine(31721), ActivitySettings.TestLine(31738), ActivitySettings.TestLine(31755), ActivitySettings.TestLine(31762), ActivitySettings.TestLine(31775), ActivitySettings.TestLine(31790), ActivitySettings.TestLine(31807), ActivitySettings.TestLine(31830),
            ActivitySettings.TestLine(31855), ActivitySettings.TestLine(31882), ActivitySettings.TestLine(31909), ActivitySettings.TestLine(31938), ActivitySettings.TestLine(31943), null, ActivitySettings.TestLine(31948), ActivitySettings.TestLine(31961), ActivitySettings.TestLine(31974), ActivitySettings.TestLine(31993),
            null, ActivitySettings.TestLine(32022), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(32054), ActivitySettings.TestLine(32083), ActivitySettings.TestLine(32108), ActivitySettings.TestLine(32135), ActivitySettings.TestLine(32164), ActivitySettings.TestLine(32181), null,
            ActivitySettings.TestLine(32204), null, ActivitySettings.TestLine(32229), ActivitySettings.TestLine(32240), ActivitySettings.TestLine(32251), ActivitySettings.TestLine(32272), ActivitySettings.TestLine(32283), ActivitySettings.TestLine(32296), ActivitySettings.TestLine(32307), ActivitySettings.TestLine(32326),
            null, ActivitySettings.TestLine(32343), ActivitySettings.TestLine(32352), null, ActivitySettings.TestLine(32367), ActivitySettings.TestLine(32392), ActivitySettings.TestLine(32405), ActivitySettings.TestLine(32416), null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, ActivitySettings.TestLine(32429), null, ActivitySettings.TestLine(32434), null,
            null, null, null, ActivitySettings.TestLine(32457), ActivitySettings.TestLine(32470), ActivitySettings.TestLine(32483), ActivitySettings.TestLine(32488), null, null, null,
            null, null, ActivitySettings.TestLine(32513), null, null, null, ActivitySettings.TestLine(32518), null, null,
            ActivitySettings.TestLine(32535), ActivitySettings.TestLine(32548), ActivitySettings.TestLine(32561), ActivitySettings.TestLine(32566), null, null, null, null,
        };
        /// <summary>
        /// Unlike the six 256-slot tables, this list has no null entries and no blank prefix. It
        /// starts with TestLine(30907), TestLine(37538) and TestLine(37549). From its own index 3
        /// it follows keywordsMap's sequence from index 32 onward, so the offset is 29:
        /// keywordsMap[96] = TestLine(32229) appears here at index 67. Where keywordsMap's upper
        /// range has a null slot, this list carries an extra TestLine value between the same
        /// neighbours instead. For example, keywordsMap index 173 is null between TestLine(32326)
        /// and TestLine(32429), and here TestLine(37582) sits between those two.
        /// </summary>
        internal static string[] urlDisposed = new string[]
        {
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(37538), ActivitySettings.TestLine(37549), ActivitySettings.TestLine(30922), ActivitySettings.TestLine(30933), ActivitySettings.TestLine(30946), ActivitySettings.TestLine(30963), ActivitySettings.TestLine(30984), ActivitySettings.TestLine(30997), ActivitySettings.TestLine(31012),
            ActivitySettings.TestLine(31807), ActivitySettings.TestLine(31052), ActivitySettings.TestLine(31071), ActivitySettings.TestLine(31092), ActivitySettings.TestLine(31109), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31155), ActivitySettings.TestLine(31166),
            ActivitySettings.TestLine(31175), ActivitySettings.TestLine(31182), ActivitySettings.TestLine(31189), ActivitySettings.TestLine(31200), ActivitySettings.TestLine(31209), ActivitySettings.TestLine(31218), ActivitySettings.TestLine(31225), ActivitySettings.TestLine(31236), ActivitySettings.TestLine(31247), ActivitySettings.TestLine(31256),
            ActivitySettings.TestLine(31267), ActivitySettings.TestLine(31286), ActivitySettings.TestLine(31295), ActivitySettings.TestLine(31306), ActivitySettings.TestLine(31321), ActivitySettings.TestLine(31338), ActivitySettings.TestLine(31343), ActivitySettings.TestLine(31346), ActivitySettings.TestLine(31349), ActivitySettings.TestLine(31352),
            ActivitySettings.TestLine(31355), ActivitySettings.TestLine(31358), ActivitySettings.TestLine(31361), ActivitySettings.TestLine(166), ActivitySettings.TestLine(31364), ActivitySettings.TestLine(31367), ActivitySettings.TestLine(31370), ActivitySettings.TestLine(31373), ActivitySettings.TestLine(31376), ActivitySettings.TestLine(31379),
            ActivitySettings.TestLine(31382), ActivitySettings.TestLine(31385), ActivitySettings.TestLine(31388), ActivitySettings.TestLine(31391), ActivitySettings.TestLine(31394), ActivitySettings.TestLine(31397), ActivitySettings.TestLine(31400), ActivitySettings.TestLine(163), ActivitySettings.TestLine(31403), ActivitySettings.TestLine(31406),
            ActivitySettings.TestLine(31409), ActivitySettings.TestLine(31412), ActivitySettings.TestLine(31415), ActivitySettings.TestLine(31438), ActivitySettings.TestLine(31457), ActivitySettings.TestLine(31482), ActivitySettings.TestLine(31505), ActivitySettings.TestLine(32229), ActivitySettings.TestLine(31545), ActivitySettings.TestLine(31548),
            ActivitySettings.TestLine(31551), ActivitySettings.TestLine(31554), ActivitySettings.TestLine(31557), ActivitySettings.TestLine(31560), ActivitySettings.TestLine(31563), ActivitySettings.TestLine(31566), ActivitySettings.TestLine(31569), ActivitySettings.TestLine(31572), ActivitySettings.TestLine(31575), ActivitySettings.TestLine(31578),
            ActivitySettings.TestLine(31581), ActivitySettings.TestLine(31584), ActivitySettings.TestLine(31587), ActivitySettings.TestLine(31590), ActivitySettings.TestLine(31593), ActivitySettings.TestLine(31596), ActivitySettings.TestLine(31599), ActivitySettings.TestLine(31602), ActivitySettings.TestLine(31605), ActivitySettings.TestLine(31608),
            ActivitySettings.TestLine(31611), ActivitySettings.TestLine(31614), ActivitySettings.TestLine(31617), ActivitySettings.TestLine(31620), ActivitySettings.TestLine(31623), ActivitySettings.TestLine(31642), ActivitySettings.TestLine(31649), ActivitySettings.TestLine(31670), ActivitySettings.TestLine(32972), ActivitySettings.TestLine(33004),
            ActivitySettings.TestLine(33028), ActivitySettings.TestLine(33045), ActivitySettings.TestLine(33181), ActivitySettings.TestLine(33230), ActivitySettings.TestLine(33324), ActivitySettings.TestLine(33401), ActivitySettings.TestLine(33456), ActivitySettings.TestLine(33414), ActivitySettings.TestLine(33437), ActivitySettings.TestLine(33480), ActivitySettings.TestLine(33469), ActivitySettings.TestLine(33493), ActivitySettings.TestLine(33510), ActivitySettings.TestLine(33565),
            ActivitySettings.TestLine(33523), ActivitySettings.TestLine(33546), ActivitySettings.TestLine(33578), ActivitySettings.TestLine(33633), ActivitySettings.TestLine(33591), ActivitySettings.TestLine(33614), ActivitySettings.TestLine(33646), ActivitySettings.TestLine(33659), ActivitySettings.TestLine(33714), ActivitySettings.TestLine(33672),
            ActivitySettings.TestLine(33695), ActivitySettings.TestLine(33727), ActivitySettings.TestLine(33753), ActivitySettings.TestLine(33808), ActivitySettings.TestLine(33766), ActivitySettings.TestLine(33789), ActivitySettings.TestLine(31961), ActivitySettings.TestLine(32760), ActivitySettings.TestLine(31712), ActivitySettings.TestLine(31721),
            ActivitySettings.TestLine(31775), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(32022), ActivitySettings.TestLine(32566), ActivitySettings.TestLine(32834), ActivitySettings.TestLine(32917), ActivitySettings.TestLine(32636), ActivitySettings.TestLine(32240), ActivitySettings.TestLine(32326), ActivitySettings.TestLine(37582),
            ActivitySettings.TestLine(32429), ActivitySettings.TestLine(32470), ActivitySettings.TestLine(37599), ActivitySettings.TestLine(32677), ActivitySettings.TestLine(37616), ActivitySettings.TestLine(37635), ActivitySettings.TestLine(31755), ActivitySettings.TestLine(32631), ActivitySettings.TestLine(37660), ActivitySettings.TestLine(37683),
            ActivitySettings.TestLine(37702), ActivitySettings.TestLine(37717), ActivitySettings.TestLine(37722), ActivitySettings.TestLine(32434), ActivitySettings.TestLine(32488), ActivitySettings.TestLine(37739), ActivitySettings.TestLine(32513), ActivitySettings.TestLine(32548), ActivitySettings.TestLine(32204), ActivitySettings.TestLine(31691),
            ActivitySettings.TestLine(32610), ActivitySettings.TestLine(37750), ActivitySettings.TestLine(31762), ActivitySettings.TestLine(37765), ActivitySettings.TestLine(37788), ActivitySettings.TestLine(31855), ActivitySettings.TestLine(32135), ActivitySettings.TestLine(32164), ActivitySettings.TestLine(37799), ActivitySettings.TestLine(32991),
            ActivitySettings.TestLine(33015), ActivitySettings.TestLine(33262), ActivitySettings.TestLine(32483), ActivitySettings.TestLine(32561), ActivitySettings.TestLine(31948), ActivitySettings.TestLine(32416), ActivitySettings.TestLine(31830), ActivitySettings.TestLine(32108), ActivitySettings.TestLine(31526), ActivitySettings.TestLine(31031),
            ActivitySettings.TestLine(32728), ActivitySettings.TestLine(37832), ActivitySettings.TestLine(33834), ActivitySettings.TestLine(33369), ActivitySettings.TestLine(31738), ActivitySettings.TestLine(31790), ActivitySettings.TestLine(31882), ActivitySettings.TestLine(31909), ActivitySettings.TestLine(31938), ActivitySettings.TestLine(31943),
            ActivitySettings.TestLine(31974), ActivitySettings.TestLine(31993), ActivitySettings.TestLine(32054), ActivitySettings.TestLine(32083), ActivitySettings.TestLine(32181), ActivitySettings.TestLine(32949), ActivitySettings.TestLine(33058), ActivitySettings.TestLine(32936), ActivitySettings.TestLine(33081), ActivitySettings.TestLine(33100),
            ActivitySettings.TestLine(33113), ActivitySettings.TestLine(33126), ActivitySettings.TestLine(33149), ActivitySettings.TestLine(33168), ActivitySettings.TestLine(33194), ActivitySettings.TestLine(33207), ActivitySettings.TestLine(37847), ActivitySettings.TestLine(33249), ActivitySettings.TestLine(33288), ActivitySettings.TestLine(33301),
            ActivitySettings.TestLine(33343), ActivitySettings.TestLine(32518), ActivitySettings.TestLine(32251), ActivitySettings.TestLine(32272), ActivitySettings.TestLine(32283), ActivitySettings.TestLine(32296), ActivitySettings.TestLine(32307), ActivitySettings.TestLine(32343), ActivitySettings.TestLine(32352), ActivitySettings.TestLine(32367),
            ActivitySettings.TestLine(32392), ActivitySettings.TestLine(32405), ActivitySettings.TestLine(32457), ActivitySettings.TestLine(32535), ActivitySettings.TestLine(33275), ActivitySettings.TestLine(33740), ActivitySettings.TestLine(33388), ActivitySettings.TestLine(33853), ActivitySettings.TestLine(32741), ActivitySettings.TestLine(32655),
            ActivitySettings.TestLine(32866), ActivitySettings.TestLine(33356), ActivitySettings.TestLine(33821), ActivitySettings.TestLine(32696), ActivitySettings.TestLine(32773), ActivitySettings.TestLine(32855), ActivitySettings.TestLine(32873), ActivitySettings.TestLine(32587), ActivitySettings.TestLine(32811), ActivitySettings.TestLine(32890),
            ActivitySettings.TestLine(32662), ActivitySettings.TestLine(32707), ActivitySettings.TestLine(32784), ActivitySettings.TestLine(37858), ActivitySettings.TestLine(37869), ActivitySettings.TestLine(37882), ActivitySettings.TestLine(37895), ActivitySettings.TestLine(37916), ActivitySettings.TestLine(37933), ActivitySettings.TestLine(37950),
            ActivitySettings.TestLine(37963), ActivitySettings.TestLine(37976), ActivitySettings.TestLine(37989), ActivitySettings.TestLine(38002)
        };
        /// <summary>
        /// The table returned for the selector TestLine(37439). It leaves slots 0–31 null and has
        /// the same run as activeValues from 32 to 126, with two exceptions: index 39 holds
        /// TestLine(31807) instead of TestLine(31031), and index 96 holds TestLine(32229) instead
        /// of TestLine(31526). Those two displaced activeValues entries reappear here at indices
        /// 213 and 212. Index 127 is null. The upper range is mostly filled, with nulls only at
        /// 173, 176, 178–179, 182–186, 189, 195, 197–198, 215 and 240. Index 202 repeats
        /// TestLine(30922), the value at index 32.
        /// </summary>
        internal static string[] keywordsMap = new string[]
        {
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, ActivitySettings.TestLine(30922), ActivitySettings.TestLine(30933), ActivitySettings.TestLine(30946), ActivitySettings.TestLine(30963), ActivitySettings.TestLine(30984), ActivitySettings.TestLine(30997), ActivitySettings.TestLine(31012), ActivitySettings.TestLine(31807), ActivitySettings.TestLine(31052), ActivitySettings.TestLine(31071),
            ActivitySettings.TestLine(31092), ActivitySettings.TestLine(31109), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31155), ActivitySettings.TestLine(31166), ActivitySettings.TestLine(31175), ActivitySettings.TestLine(31182), ActivitySettings.TestLine(31189),
            ActivitySettings.TestLine(31200), ActivitySettings.TestLine(31209), ActivitySettings.TestLine(31218), ActivitySettings.TestLine(31225), ActivitySettings.TestLine(31236), ActivitySettings.TestLine(31247), ActivitySettings.TestLine(31256), ActivitySettings.TestLine(31267), ActivitySettings.TestLine(31286), ActivitySettings.TestLine(31295),
            ActivitySettings.TestLine(31306), ActivitySettings.TestLine(31321), ActivitySettings.TestLine(31338), ActivitySettings.TestLine(31343), ActivitySettings.TestLine(31346), ActivitySettings.TestLine(31349), ActivitySettings.TestLine(31352), ActivitySettings.TestLine(31355), ActivitySettings.TestLine(31358), ActivitySettings.TestLine(31361),
            ActivitySettings.TestLine(166), ActivitySettings.TestLine(31364), ActivitySettings.TestLine(31367), ActivitySettings.TestLine(31370), ActivitySettings.TestLine(31373), ActivitySettings.TestLine(31376), ActivitySettings.TestLine(31379), ActivitySettings.TestLine(31382), ActivitySettings.TestLine(31385), ActivitySettings.TestLine(31388),
            ActivitySettings.TestLine(31391), ActivitySettings.TestLine(31394), ActivitySettings.TestLine(31397), ActivitySettings.TestLine(31400), ActivitySettings.TestLine(163), ActivitySettings.TestLine(31403), ActivitySettings.TestLine(31406), ActivitySettings.TestLine(31409), ActivitySettings.TestLine(31412), ActivitySettings.TestLine(31415),
            ActivitySettings.TestLine(31438), ActivitySettings.TestLine(31457), ActivitySettings.TestLine(31482), ActivitySettings.TestLine(31505), ActivitySettings.TestLine(32229), ActivitySettings.TestLine(31545), ActivitySettings.TestLine(31548), ActivitySettings.TestLine(31551), ActivitySettings.TestLine(31554), ActivitySettings.TestLine(31557),
            ActivitySettings.TestLine(31560), ActivitySettings.TestLine(31563), ActivitySettings.TestLine(31566), ActivitySettings.TestLine(31569), ActivitySettings.TestLine(31572), ActivitySettings.TestLine(31575), ActivitySettings.TestLine(31578), ActivitySettings.TestLine(31581), ActivitySettings.TestLine(31584), ActivitySettings.TestLine(31587),
            ActivitySettings.TestLine(31590), ActivitySettings.TestLine(31593), ActivitySettings.TestLine(31596), ActivitySettings.TestLine(31599), ActivitySettings.TestLine(31602), ActivitySettings.TestLine(31605), ActivitySettings.TestLine(31608), ActivitySettings.TestLine(31611), ActivitySettings.TestLine(31614), ActivitySettings.TestLine(31617),
            ActivitySettings.TestLine(31620), ActivitySettings.TestLine(31623), ActivitySettings.TestLine(31642), ActivitySettings.TestLine(31649), ActivitySettings.TestLine(31670), null, ActivitySettings.TestLine(32972), ActivitySettings.TestLine(33004), ActivitySettings.TestLine(33028), ActivitySettings.TestLine(33045),
            ActivitySettings.TestLine(33181), ActivitySettings.TestLine(33230), ActivitySettings.TestLine(33324), ActivitySettings.TestLine(33401), ActivitySettings.TestLine(33456), ActivitySettings.TestLine(33414), ActivitySettings.TestLine(33437), ActivitySettings.TestLine(33480), ActivitySettings.TestLine(33469), ActivitySettings.TestLine(33493), ActivitySettings.TestLine(33510), ActivitySettings.TestLine(33565), ActivitySettings.TestLine(33523), ActivitySettings.TestLine(33546),
            ActivitySettings.TestLine(33578), ActivitySettings.TestLine(33633), ActivitySettings.TestLine(33591), ActivitySettings.TestLine(33614), ActivitySettings.TestLine(33646), ActivitySettings.TestLine(33659), ActivitySettings.TestLine(33714), ActivitySettings.TestLine(33672), ActivitySettings.TestLine(33695), ActivitySettings.TestLine(33727),
            ActivitySettings.TestLine(33753), ActivitySettings.TestLine(33808), ActivitySettings.TestLine(33766), ActivitySettings.TestLine(33789), ActivitySettings.TestLine(31961), ActivitySettings.TestLine(32760), ActivitySettings.TestLine(31712), ActivitySettings.TestLine(31721), ActivitySettings.TestLine(31775), ActivitySettings.TestLine(32041),
            ActivitySettings.TestLine(32022), ActivitySettings.TestLine(32566), ActivitySettings.TestLine(32834), ActivitySettings.TestLine(32917), ActivitySettings.TestLine(32636), ActivitySettings.TestLine(32240), ActivitySettings.TestLine(32326), null, ActivitySettings.TestLine(32429), ActivitySettings.TestLine(32470),
            null, ActivitySettings.TestLine(32677), null, null, ActivitySettings.TestLine(31755), ActivitySettings.TestLine(32631), null, null, null, null,
            null, ActivitySettings.TestLine(32434), ActivitySettings.TestLine(32488), null, ActivitySettings.TestLine(32513), ActivitySettings.TestLine(32548), ActivitySettings.TestLine(32204), ActivitySettings.TestLine(31691), ActivitySettings.TestLine(32610), null,
            ActivitySettings.TestLine(31762), null, null, ActivitySettings.TestLine(31855), ActivitySettings.TestLine(32135), ActivitySettings.TestLine(32164), ActivitySettings.TestLine(30922), ActivitySettings.TestLine(32991), ActivitySettings.TestLine(33015), ActivitySettings.TestLine(33262),
            ActivitySettings.TestLine(32483), ActivitySettings.TestLine(32561), ActivitySettings.TestLine(31948), ActivitySettings.TestLine(32416), ActivitySettings.TestLine(31830), ActivitySettings.TestLine(32108), ActivitySettings.TestLine(31526), ActivitySettings.TestLine(31031), ActivitySettings.TestLine(32728), null,
            ActivitySettings.TestLine(33834), ActivitySettings.TestLine(33369), ActivitySettings.TestLine(31738), ActivitySettings.TestLine(31790), ActivitySettings.TestLine(31882), ActivitySettings.TestLine(31909), ActivitySettings.TestLine(31938), ActivitySettings.TestLine(31943), ActivitySettings.TestLine(31974), ActivitySettings.TestLine(31993),
            ActivitySettings.TestLine(32054), ActivitySettings.TestLine(32083), ActivitySettings.TestLine(32181), ActivitySettings.TestLine(32949), ActivitySettings.TestLine(33058), ActivitySettings.TestLine(32936), ActivitySettings.TestLine(33081), ActivitySettings.TestLine(33100), ActivitySettings.TestLine(33113), ActivitySettings.TestLine(33126),
            ActivitySettings.TestLine(33149), ActivitySettings.TestLine(33168), ActivitySettings.TestLine(33194), ActivitySettings.TestLine(33207), null, ActivitySettings.TestLine(33249), ActivitySettings.TestLine(33288), ActivitySettings.TestLine(33301), ActivitySettings.TestLine(33343), ActivitySettings.TestLine(32518),
            ActivitySettings.TestLine(32251), ActivitySettings.TestLine(32272), ActivitySettings.TestLine(32283), ActivitySettings.TestLine(32296), ActivitySettings.TestLine(32307), ActivitySettings.TestLine(32343), ActivitySettings.TestLine(32352), ActivitySettings.TestLine(32367), ActivitySettings.TestLine(32392), ActivitySettings.TestLine(32405),
        };
        /// <summary>
        /// The table returned for the selector TestLine(37474). Like activeValues and keywordsMap,
        /// it has null in slots 0–31 and TestLine(30922) at index 32. Beyond that it mostly uses
        /// TestLine arguments that those two tables do not contain, so a lookup by the same index
        /// gives a different string. A few positions agree, for example indices 44–46, which hold
        /// TestLine(31118), TestLine(31129) and TestLine(31142) as activeValues does. Nulls are
        /// scattered through the middle and upper ranges rather than grouped into one block, and
        /// the final four slots, 252–255, are null.
        /// </summary>
        internal static string[] versionSet = new string[]
        {
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, ActivitySettings.TestLine(30922), ActivitySettings.TestLine(33866), ActivitySettings.TestLine(33889), ActivitySettings.TestLine(35408), ActivitySettings.TestLine(33924), ActivitySettings.TestLine(33953), ActivitySettings.TestLine(33982), ActivitySettings.TestLine(34011), ActivitySettings.TestLine(34032), ActivitySettings.TestLine(34067),
            ActivitySettings.TestLine(34104), ActivitySettings.TestLine(34133), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31738), ActivitySettings.TestLine(34162), ActivitySettings.TestLine(34187), ActivitySettings.TestLine(34210), ActivitySettings.TestLine(34233),
            ActivitySettings.TestLine(34260), ActivitySettings.TestLine(34285), ActivitySettings.TestLine(34310), ActivitySettings.TestLine(34333), ActivitySettings.TestLine(34360), ActivitySettings.TestLine(34387), ActivitySettings.TestLine(31256), ActivitySettings.TestLine(31267), null, ActivitySettings.TestLine(34439),
            null, ActivitySettings.TestLine(34507), null, null, null, null, ActivitySettings.TestLine(36850), null, null, ActivitySettings.TestLine(32707),
            ActivitySettings.TestLine(32662), ActivitySettings.TestLine(32784), ActivitySettings.TestLine(35775), ActivitySettings.TestLine(35794), ActivitySettings.TestLine(35819), ActivitySettings.TestLine(35842), ActivitySettings.TestLine(35867), ActivitySettings.TestLine(35884), null, null,
            null, null, null, null, ActivitySettings.TestLine(34787), ActivitySettings.TestLine(31938), ActivitySettings.TestLine(31943), ActivitySettings.TestLine(34792), ActivitySettings.TestLine(34799), ActivitySettings.TestLine(34806),
            null, ActivitySettings.TestLine(34841), ActivitySettings.TestLine(34878), ActivitySettings.TestLine(35644), ActivitySettings.TestLine(34938), ActivitySettings.TestLine(34959), ActivitySettings.TestLine(34972), ActivitySettings.TestLine(34985), ActivitySettings.TestLine(34998), ActivitySettings.TestLine(35011),
            ActivitySettings.TestLine(35024), ActivitySettings.TestLine(35037), ActivitySettings.TestLine(35050), ActivitySettings.TestLine(35063), ActivitySettings.TestLine(35076), ActivitySettings.TestLine(35089), ActivitySettings.TestLine(35102), ActivitySettings.TestLine(35115), ActivitySettings.TestLine(35128), ActivitySettings.TestLine(35141),
            ActivitySettings.TestLine(35154), ActivitySettings.TestLine(35167), ActivitySettings.TestLine(35180), ActivitySettings.TestLine(35193), ActivitySettings.TestLine(35206), ActivitySettings.TestLine(35219), ActivitySettings.TestLine(35232), ActivitySettings.TestLine(35245), ActivitySettings.TestLine(35258), ActivitySettings.TestLine(35271),
            ActivitySettings.TestLine(35284), ActivitySettings.TestLine(35297), ActivitySettings.TestLine(35324), ActivitySettings.TestLine(35343), ActivitySettings.TestLine(35356), null, null, ActivitySettings.TestLine(34534), ActivitySettings.TestLine(34572), null,
            null, null, null, ActivitySettings.TestLine(36463), ActivitySettings.TestLine(36440), ActivitySettings.TestLine(36486), ActivitySettings.TestLine(36542), ActivitySettings.TestLine(36519), ActivitySettings.TestLine(36571), ActivitySettings.TestLine(36607),
            ActivitySettings.TestLine(36657), ActivitySettings.TestLine(36634), ActivitySettings.TestLine(36680), ActivitySettings.TestLine(36713), ActivitySettings.TestLine(36765), ActivitySettings.TestLine(36742), ActivitySettings.TestLine(36788), ActivitySettings.TestLine(36821), ActivitySettings.TestLine(36867), ActivitySettings.TestLine(36913),
            ActivitySettings.TestLine(36890), ActivitySettings.TestLine(36936), ActivitySettings.TestLine(36992), ActivitySettings.TestLine(36969), ActivitySettings.TestLine(37082), ActivitySettings.TestLine(37059), ActivitySettings.TestLine(37105), ActivitySettings.TestLine(37138), null, ActivitySettings.TestLine(36028),
            ActivitySettings.TestLine(36178), ActivitySettings.TestLine(36151), ActivitySettings.TestLine(36228), ActivitySettings.TestLine(36278), ActivitySettings.TestLine(36251), ActivitySettings.TestLine(35456), null, ActivitySettings.TestLine(36330), ActivitySettings.TestLine(36128), null,
            ActivitySettings.TestLine(35502), null, ActivitySettings.TestLine(35550), ActivitySettings.TestLine(34711), ActivitySettings.TestLine(36203), null, ActivitySettings.TestLine(36413), ActivitySettings.TestLine(36384), ActivitySettings.TestLine(37167), null,
            ActivitySettings.TestLine(36355), null, null, ActivitySettings.TestLine(37190), null, ActivitySettings.TestLine(36305), ActivitySettings.TestLine(36080), ActivitySettings.TestLine(35479), ActivitySettings.TestLine(36592), ActivitySettings.TestLine(37036),
            ActivitySettings.TestLine(35740), ActivitySettings.TestLine(36105), ActivitySettings.TestLine(35433), null, null, null, null, null, null, ActivitySettings.TestLine(35715),
            null, null, null, null, null, ActivitySettings.TestLine(37021), ActivitySettings.TestLine(35623), ActivitySettings.TestLine(34909), null, null,
            null, null, ActivitySettings.TestLine(35377), null, ActivitySettings.TestLine(37211), null, ActivitySettings.TestLine(32587), ActivitySettings.TestLine(32811), ActivitySettings.TestLine(32890), ActivitySettings.TestLine(35928),
            ActivitySettings.TestLine(35953), ActivitySettings.TestLine(35978), ActivitySettings.TestLine(36001), ActivitySettings.TestLine(36055), ActivitySettings.TestLine(35903), null, ActivitySettings.TestLine(34616), ActivitySettings.TestLine(34730), ActivitySettings.TestLine(34768), null,
            null, ActivitySettings.TestLine(34635), ActivitySettings.TestLine(34749), ActivitySettings.TestLine(34597), null, null, null, null, null, ActivitySettings.TestLine(34654),
            ActivitySettings.TestLine(35673), ActivitySettings.TestLine(35529), ActivitySettings.TestLine(35600), ActivitySettings.TestLine(34553), ActivitySettings.TestLine(34692), ActivitySettings.TestLine(34673), ActivitySettings.TestLine(34412), ActivitySettings.TestLine(34478), ActivitySettings.TestLine(35571), ActivitySettings.TestLine(35696),
            null, null, null, null
        };
        /// <summary>
        /// The table returned for the selector TestLine(3238). Of the tables that leave their low
        /// slots null, this is the only one with entries below index 32: TestLine(30922) appears at
        /// index 0 and again at index 9, while 1–8 and 10–31 are null. From 32 through 126 it
        /// carries keywordsMap's sequence, including TestLine(31807) at 39 and TestLine(32229) at
        /// 96. From 127 through 255 every slot is filled. TestLine(32041) recurs there at indices
        /// 127, 129, 141, 143, 144, 149 and 157, and TestLine(30922) appears again at 160.
        /// </summary>
        internal static string[] valuesLength = new string[]
        {
            ActivitySettings.TestLine(30922), null, null, null, null, null, null, null, null, ActivitySettings.TestLine(30922),
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null,
            null, null, ActivitySettings.TestLine(30922), ActivitySettings.TestLine(30933), ActivitySettings.TestLine(30946), ActivitySettings.TestLine(30963), ActivitySettings.TestLine(30984), ActivitySettings.TestLine(30997), ActivitySettings.TestLine(31012),
            ActivitySettings.TestLine(31807), ActivitySettings.TestLine(31052), ActivitySettings.TestLine(31071), ActivitySettings.TestLine(31092), ActivitySettings.TestLine(31109), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31155), ActivitySettings.TestLine(31166),
            ActivitySettings.TestLine(31175), ActivitySettings.TestLine(31182), ActivitySettings.TestLine(31189), ActivitySettings.TestLine(31200), ActivitySettings.TestLine(31209), ActivitySettings.TestLine(31218), ActivitySettings.TestLine(31225), ActivitySettings.TestLine(31236), ActivitySettings.TestLine(31247), ActivitySettings.TestLine(31256),
            ActivitySettings.TestLine(31267), ActivitySettings.TestLine(31286), ActivitySettings.TestLine(31295), ActivitySettings.TestLine(31306), ActivitySettings.TestLine(31321), ActivitySettings.TestLine(31338), ActivitySettings.TestLine(31343), ActivitySettings.TestLine(31346), ActivitySettings.TestLine(31349), ActivitySettings.TestLine(31352),
            ActivitySettings.TestLine(31355), ActivitySettings.TestLine(31358), ActivitySettings.TestLine(31361), ActivitySettings.TestLine(166), ActivitySettings.TestLine(31364), ActivitySettings.TestLine(31367), ActivitySettings.TestLine(31370), ActivitySettings.TestLine(31373), ActivitySettings.TestLine(31376), ActivitySettings.TestLine(31379),
            ActivitySettings.TestLine(31382), ActivitySettings.TestLine(31385), ActivitySettings.TestLine(31388), ActivitySettings.TestLine(31391), ActivitySettings.TestLine(31394), ActivitySettings.TestLine(31397), ActivitySettings.TestLine(31400), ActivitySettings.TestLine(163), ActivitySettings.TestLine(31403), ActivitySettings.TestLine(31406),
            ActivitySettings.TestLine(31409), ActivitySettings.TestLine(31412), ActivitySettings.TestLine(31415), ActivitySettings.TestLine(31438), ActivitySettings.TestLine(31457), ActivitySettings.TestLine(31482), ActivitySettings.TestLine(31505), ActivitySettings.TestLine(32229), ActivitySettings.TestLine(31545), ActivitySettings.TestLine(31548),
            ActivitySettings.TestLine(31551), ActivitySettings.TestLine(31554), ActivitySettings.TestLine(31557), ActivitySettings.TestLine(31560), ActivitySettings.TestLine(31563), ActivitySettings.TestLine(31566), ActivitySettings.TestLine(31569), ActivitySettings.TestLine(31572), ActivitySettings.TestLine(31575), ActivitySettings.TestLine(31578),
            ActivitySettings.TestLine(31581), ActivitySettings.TestLine(31584), ActivitySettings.TestLine(31587), ActivitySettings.TestLine(31590), ActivitySettings.TestLine(31593), ActivitySettings.TestLine(31596), ActivitySettings.TestLine(31599), ActivitySettings.TestLine(31602), ActivitySettings.TestLine(31605), ActivitySettings.TestLine(31608),
            ActivitySettings.TestLine(31611), ActivitySettings.TestLine(31614), ActivitySettings.TestLine(31617), ActivitySettings.TestLine(31620), ActivitySettings.TestLine(31623), ActivitySettings.TestLine(31642), ActivitySettings.TestLine(31649), ActivitySettings.TestLine(31670), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(38015),
            ActivitySettings.TestLine(32041), ActivitySettings.TestLine(32054), ActivitySettings.TestLine(31762), ActivitySettings.TestLine(32083), ActivitySettings.TestLine(32164), ActivitySettings.TestLine(31961), ActivitySettings.TestLine(31974), ActivitySettings.TestLine(32251), ActivitySettings.TestLine(32181), ActivitySettings.TestLine(33275),
            ActivitySettings.TestLine(31882), ActivitySettings.TestLine(32483), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(33388), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(31526), ActivitySettings.TestLine(31031), ActivitySettings.TestLine(31830), ActivitySettings.TestLine(32108),
            ActivitySettings.TestLine(32041), ActivitySettings.TestLine(31948), ActivitySettings.TestLine(32416), ActivitySettings.TestLine(32272), ActivitySettings.TestLine(32636), ActivitySettings.TestLine(33740), ActivitySettings.TestLine(31909), ActivitySettings.TestLine(32561), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(33853),
            ActivitySettings.TestLine(33369), ActivitySettings.TestLine(30922), ActivitySettings.TestLine(31691), ActivitySettings.TestLine(31712), ActivitySettings.TestLine(31721), ActivitySettings.TestLine(31790), ActivitySettings.TestLine(31755), ActivitySettings.TestLine(32741), ActivitySettings.TestLine(31775), ActivitySettings.TestLine(32326),
            ActivitySettings.TestLine(32917), ActivitySettings.TestLine(32434), ActivitySettings.TestLine(31855), ActivitySettings.TestLine(32610), ActivitySettings.TestLine(31129), ActivitySettings.TestLine(32834), ActivitySettings.TestLine(32283), ActivitySettings.TestLine(32760), ActivitySettings.TestLine(32677), ActivitySettings.TestLine(32811),
            ActivitySettings.TestLine(32890), ActivitySettings.TestLine(32240), ActivitySettings.TestLine(32631), ActivitySettings.TestLine(32022), ActivitySettings.TestLine(31993), ActivitySettings.TestLine(32352), ActivitySettings.TestLine(32587), ActivitySettings.TestLine(32488), ActivitySettings.TestLine(32135), ActivitySettings.TestLine(32707),
            ActivitySettings.TestLine(32662), ActivitySettings.TestLine(32784), ActivitySettings.TestLine(32204), ActivitySettings.TestLine(32991), ActivitySettings.TestLine(32936), ActivitySettings.TestLine(32949), ActivitySettings.TestLine(33015), ActivitySettings.TestLine(32972), ActivitySettings.TestLine(33004), ActivitySettings.TestLine(32429),
            ActivitySettings.TestLine(33028), ActivitySettings.TestLine(33100), ActivitySettings.TestLine(33045), ActivitySettings.TestLine(33058), ActivitySettings.TestLine(33081), ActivitySettings.TestLine(33168), ActivitySettings.TestLine(33113), ActivitySettings.TestLine(33126), ActivitySettings.TestLine(33149), ActivitySettings.TestLine(32655),
            ActivitySettings.TestLine(33181), ActivitySettings.TestLine(33249), ActivitySettings.TestLine(33194), ActivitySettings.TestLine(33207), ActivitySettings.TestLine(33262), ActivitySettings.TestLine(33230), ActivitySettings.TestLine(32873), ActivitySettings.TestLine(32470), ActivitySettings.TestLine(33343), ActivitySettings.TestLine(33288),
            ActivitySettings.TestLine(33301), ActivitySettings.TestLine(33324), ActivitySettings.TestLine(33356), ActivitySettings.TestLine(32696), ActivitySettings.TestLine(32566), ActivitySettings.TestLine(33456), ActivitySettings.TestLine(33401), ActivitySettings.TestLine(33414), ActivitySettings.TestLine(33480), ActivitySettings.TestLine(33437),
            ActivitySettings.TestLine(33469), ActivitySettings.TestLine(32513), ActivitySettings.TestLine(33493), ActivitySettings.TestLine(33565), ActivitySettings.TestLine(33510), ActivitySettings.TestLine(33523), ActivitySettings.TestLine(33546), ActivitySettings.TestLine(33633), ActivitySettings.TestLine(33578), ActivitySettings.TestLine(33591),
            ActivitySettings.TestLine(33614), ActivitySettings.TestLine(32866), ActivitySettings.TestLine(33646), ActivitySettings.TestLine(33714), ActivitySettings.TestLine(33659), ActivitySettings.TestLine(33672), ActivitySettings.TestLine(33727), ActivitySettings.TestLine(33695), ActivitySettings.TestLine(32728), ActivitySettings.TestLine(32548),
            ActivitySettings.TestLine(33808), ActivitySettings.TestLine(33753), ActivitySettings.TestLine(33766), ActivitySettings.TestLine(33789), ActivitySettings.TestLine(33821), ActivitySettings.TestLine(32773), ActivitySettings.TestLine(33834)
        };
        /// <summary>
        /// The table returned for the selector TestLine(3271). Every one of its 256 slots is
        /// non-null, so a copy of it never contains null. Slots 0–31, 127–159, 240 and 255 all hold
        /// TestLine(30907), which fills the positions that several other tables leave null. Index
        /// 32 holds TestLine(30922), like every table picked by ReplaceToolbar. The remaining slots
        /// mix arguments shared with keywordsMap, such as TestLine(31623), TestLine(31642) and
        /// TestLine(31649) at 123–125, with arguments in the 38000–40000 range that appear in no
        /// other table here.
        /// </summary>
        internal static string[] nextData = new string[]
        {
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30922), ActivitySettings.TestLine(30933), ActivitySettings.TestLine(38024), ActivitySettings.TestLine(30963), ActivitySettings.TestLine(38043), ActivitySettings.TestLine(30997), ActivitySettings.TestLine(31012),
            ActivitySettings.TestLine(38066), ActivitySettings.TestLine(31052), ActivitySettings.TestLine(31071), ActivitySettings.TestLine(38083), ActivitySettings.TestLine(31109), ActivitySettings.TestLine(31118), ActivitySettings.TestLine(32855), ActivitySettings.TestLine(31142), ActivitySettings.TestLine(31155), ActivitySettings.TestLine(31166),
            ActivitySettings.TestLine(31175), ActivitySettings.TestLine(31182), ActivitySettings.TestLine(31189), ActivitySettings.TestLine(31200), ActivitySettings.TestLine(31209), ActivitySettings.TestLine(31218), ActivitySettings.TestLine(31225), ActivitySettings.TestLine(31236), ActivitySettings.TestLine(31247), ActivitySettings.TestLine(31256),
            ActivitySettings.TestLine(31267), ActivitySettings.TestLine(31286), ActivitySettings.TestLine(31295), ActivitySettings.TestLine(31306), ActivitySettings.TestLine(31321), ActivitySettings.TestLine(38108), ActivitySettings.TestLine(38127), ActivitySettings.TestLine(38138), ActivitySettings.TestLine(38147), ActivitySettings.TestLine(37788),
            ActivitySettings.TestLine(38154), ActivitySettings.TestLine(38169), ActivitySettings.TestLine(38176), ActivitySettings.TestLine(38187), ActivitySettings.TestLine(38194), ActivitySettings.TestLine(38203), ActivitySettings.TestLine(38216), ActivitySettings.TestLine(38227), ActivitySettings.TestLine(38240), ActivitySettings.TestLine(38245),
            ActivitySettings.TestLine(38250), ActivitySettings.TestLine(38265), ActivitySettings.TestLine(38270), ActivitySettings.TestLine(38281), ActivitySettings.TestLine(38288), ActivitySettings.TestLine(38299), ActivitySettings.TestLine(38306), ActivitySettings.TestLine(38321), ActivitySettings.TestLine(37739), ActivitySettings.TestLine(38334),
            ActivitySettings.TestLine(38339), ActivitySettings.TestLine(38346), ActivitySettings.TestLine(31415), ActivitySettings.TestLine(38355), ActivitySettings.TestLine(31457), ActivitySettings.TestLine(38374), ActivitySettings.TestLine(31505), ActivitySettings.TestLine(38401), ActivitySettings.TestLine(38420), ActivitySettings.TestLine(38431),
            ActivitySettings.TestLine(38440), ActivitySettings.TestLine(38447), ActivitySettings.TestLine(38458), ActivitySettings.TestLine(38473), ActivitySettings.TestLine(38480), ActivitySettings.TestLine(38491), ActivitySettings.TestLine(38498), ActivitySettings.TestLine(38507), ActivitySettings.TestLine(38516), ActivitySettings.TestLine(38527),
            ActivitySettings.TestLine(32631), ActivitySettings.TestLine(38540), ActivitySettings.TestLine(38545), ActivitySettings.TestLine(37717), ActivitySettings.TestLine(38560), ActivitySettings.TestLine(38571), ActivitySettings.TestLine(38578), ActivitySettings.TestLine(38589), ActivitySettings.TestLine(38596), ActivitySettings.TestLine(38611),
            ActivitySettings.TestLine(38624), ActivitySettings.TestLine(38635), ActivitySettings.TestLine(38640), ActivitySettings.TestLine(38647), ActivitySettings.TestLine(31623), ActivitySettings.TestLine(31642), ActivitySettings.TestLine(31649), ActivitySettings.TestLine(38656), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(38015), ActivitySettings.TestLine(38671), ActivitySettings.TestLine(38688), ActivitySettings.TestLine(37616), ActivitySettings.TestLine(31738), ActivitySettings.TestLine(37599),
            ActivitySettings.TestLine(31762), ActivitySettings.TestLine(38701), ActivitySettings.TestLine(38710), ActivitySettings.TestLine(38725), ActivitySettings.TestLine(38736), ActivitySettings.TestLine(38747), ActivitySettings.TestLine(38766), ActivitySettings.TestLine(38785), ActivitySettings.TestLine(38800), ActivitySettings.TestLine(38821),
            ActivitySettings.TestLine(32760), ActivitySettings.TestLine(32677), ActivitySettings.TestLine(38840), ActivitySettings.TestLine(37635), ActivitySettings.TestLine(32873), ActivitySettings.TestLine(38853), ActivitySettings.TestLine(37660), ActivitySettings.TestLine(32041), ActivitySettings.TestLine(32728), ActivitySettings.TestLine(37582),
            ActivitySettings.TestLine(38878), ActivitySettings.TestLine(37765), ActivitySettings.TestLine(32164), ActivitySettings.TestLine(38901), ActivitySettings.TestLine(38924), ActivitySettings.TestLine(38949), ActivitySettings.TestLine(38978), ActivitySettings.TestLine(38989), ActivitySettings.TestLine(39006), ActivitySettings.TestLine(39023),
            ActivitySettings.TestLine(39046), ActivitySettings.TestLine(39075), ActivitySettings.TestLine(39096), ActivitySettings.TestLine(39113), ActivitySettings.TestLine(39138), ActivitySettings.TestLine(39149), ActivitySettings.TestLine(39178), ActivitySettings.TestLine(39207), ActivitySettings.TestLine(39226), ActivitySettings.TestLine(39251),
            ActivitySettings.TestLine(39276), ActivitySettings.TestLine(39291), ActivitySettings.TestLine(39312), ActivitySettings.TestLine(39323), ActivitySettings.TestLine(39340), ActivitySettings.TestLine(39367), ActivitySettings.TestLine(39396), ActivitySettings.TestLine(37702), ActivitySettings.TestLine(37750), ActivitySettings.TestLine(39425),
            ActivitySettings.TestLine(32610), ActivitySettings.TestLine(39440), ActivitySettings.TestLine(39461), ActivitySettings.TestLine(39480), ActivitySettings.TestLine(39505), ActivitySettings.TestLine(39530), ActivitySettings.TestLine(39551), ActivitySettings.TestLine(39578), ActivitySettings.TestLine(37832), ActivitySettings.TestLine(39603),
            ActivitySettings.TestLine(39622), ActivitySettings.TestLine(39647), ActivitySettings.TestLine(39674), ActivitySettings.TestLine(37683), ActivitySettings.TestLine(39701), ActivitySettings.TestLine(39724), ActivitySettings.TestLine(39747), ActivitySettings.TestLine(39770), ActivitySettings.TestLine(39797), ActivitySettings.TestLine(39824),
            ActivitySettings.TestLine(39851), ActivitySettings.TestLine(39874), ActivitySettings.TestLine(39899), ActivitySettings.TestLine(39922), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(39937), ActivitySettings.TestLine(37722), ActivitySettings.TestLine(39958), ActivitySettings.TestLine(39979), ActivitySettings.TestLine(40000),
            ActivitySettings.TestLine(40021), ActivitySettings.TestLine(40046), ActivitySettings.TestLine(40071), ActivitySettings.TestLine(40096), ActivitySettings.TestLine(40125), ActivitySettings.TestLine(40154), ActivitySettings.TestLine(40183), ActivitySettings.TestLine(40208), ActivitySettings.TestLine(40235), ActivitySettings.TestLine(30907)
        };
        /// <summary>
        /// The table returned for the selector TestLine(37511). Like nextData, it has no nulls and
        /// uses TestLine(30907) as its filler, here at slots 0–31, 127, 142–160, 240 and 255; note
        /// that its filler blocks differ from nextData's. Index 32 holds TestLine(30922). Every
        /// other slot takes its own argument, and those arguments rise steadily in slot order, from
        /// TestLine(40260) at index 33 to TestLine(41846) at index 254. Because of this ordering, a
        /// missing or extra entry would shift every later slot by one.
        /// </summary>
        internal static string[] variable = new string[]
        {
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30922), ActivitySettings.TestLine(40260), ActivitySettings.TestLine(40265), ActivitySettings.TestLine(40270), ActivitySettings.TestLine(40279), ActivitySettings.TestLine(40284), ActivitySettings.TestLine(40289),
            ActivitySettings.TestLine(40294), ActivitySettings.TestLine(40303), ActivitySettings.TestLine(40312), ActivitySettings.TestLine(40321), ActivitySettings.TestLine(40328), ActivitySettings.TestLine(40335), ActivitySettings.TestLine(40342), ActivitySettings.TestLine(40349), ActivitySettings.TestLine(40356), ActivitySettings.TestLine(40363),
            ActivitySettings.TestLine(40372), ActivitySettings.TestLine(40379), ActivitySettings.TestLine(40386), ActivitySettings.TestLine(40393), ActivitySettings.TestLine(40400), ActivitySettings.TestLine(40407), ActivitySettings.TestLine(40414), ActivitySettings.TestLine(40421), ActivitySettings.TestLine(40428), ActivitySettings.TestLine(40435),
            ActivitySettings.TestLine(40442), ActivitySettings.TestLine(40449), ActivitySettings.TestLine(40456), ActivitySettings.TestLine(40461), ActivitySettings.TestLine(40466), ActivitySettings.TestLine(40471), ActivitySettings.TestLine(40476), ActivitySettings.TestLine(40483), ActivitySettings.TestLine(40490), ActivitySettings.TestLine(40497),
            ActivitySettings.TestLine(40504), ActivitySettings.TestLine(40511), ActivitySettings.TestLine(40518), ActivitySettings.TestLine(40525), ActivitySettings.TestLine(40532), ActivitySettings.TestLine(40539), ActivitySettings.TestLine(40546), ActivitySettings.TestLine(40553), ActivitySettings.TestLine(40560), ActivitySettings.TestLine(40567),
            ActivitySettings.TestLine(40574), ActivitySettings.TestLine(40581), ActivitySettings.TestLine(40588), ActivitySettings.TestLine(40595), ActivitySettings.TestLine(40602), ActivitySettings.TestLine(40609), ActivitySettings.TestLine(40616), ActivitySettings.TestLine(40623), ActivitySettings.TestLine(40630), ActivitySettings.TestLine(40637),
            ActivitySettings.TestLine(40644), ActivitySettings.TestLine(40651), ActivitySettings.TestLine(40658), ActivitySettings.TestLine(40665), ActivitySettings.TestLine(40672), ActivitySettings.TestLine(40679), ActivitySettings.TestLine(40686), ActivitySettings.TestLine(40693), ActivitySettings.TestLine(40700), ActivitySettings.TestLine(40707),
            ActivitySettings.TestLine(40714), ActivitySettings.TestLine(40721), ActivitySettings.TestLine(40728), ActivitySettings.TestLine(40735), ActivitySettings.TestLine(40742), ActivitySettings.TestLine(40749), ActivitySettings.TestLine(40756), ActivitySettings.TestLine(40763), ActivitySettings.TestLine(40770), ActivitySettings.TestLine(40777),
            ActivitySettings.TestLine(40784), ActivitySettings.TestLine(40791), ActivitySettings.TestLine(40798), ActivitySettings.TestLine(40805), ActivitySettings.TestLine(40814), ActivitySettings.TestLine(40821), ActivitySettings.TestLine(40830), ActivitySettings.TestLine(40837), ActivitySettings.TestLine(40844), ActivitySettings.TestLine(40851),
            ActivitySettings.TestLine(40858), ActivitySettings.TestLine(40865), ActivitySettings.TestLine(40872), ActivitySettings.TestLine(40879), ActivitySettings.TestLine(40886), ActivitySettings.TestLine(40893), ActivitySettings.TestLine(40900), ActivitySettings.TestLine(40907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(40916),
            ActivitySettings.TestLine(40923), ActivitySettings.TestLine(40930), ActivitySettings.TestLine(40937), ActivitySettings.TestLine(40944), ActivitySettings.TestLine(40951), ActivitySettings.TestLine(40958), ActivitySettings.TestLine(40967), ActivitySettings.TestLine(40974), ActivitySettings.TestLine(40983), ActivitySettings.TestLine(40990),
            ActivitySettings.TestLine(40997), ActivitySettings.TestLine(41004), ActivitySettings.TestLine(41011), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907),
            ActivitySettings.TestLine(30907), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(41018), ActivitySettings.TestLine(41027), ActivitySettings.TestLine(41036), ActivitySettings.TestLine(41045), ActivitySettings.TestLine(41054), ActivitySettings.TestLine(41063), ActivitySettings.TestLine(41072),
            ActivitySettings.TestLine(41081), ActivitySettings.TestLine(41090), ActivitySettings.TestLine(41099), ActivitySettings.TestLine(41108), ActivitySettings.TestLine(41117), ActivitySettings.TestLine(41126), ActivitySettings.TestLine(41135), ActivitySettings.TestLine(41144), ActivitySettings.TestLine(41153), ActivitySettings.TestLine(41162),
            ActivitySettings.TestLine(41171), ActivitySettings.TestLine(41180), ActivitySettings.TestLine(41189), ActivitySettings.TestLine(41198), ActivitySettings.TestLine(41207), ActivitySettings.TestLine(41216), ActivitySettings.TestLine(41225), ActivitySettings.TestLine(41234), ActivitySettings.TestLine(41243), ActivitySettings.TestLine(41252),
            ActivitySettings.TestLine(41261), ActivitySettings.TestLine(41270), ActivitySettings.TestLine(41279), ActivitySettings.TestLine(41288), ActivitySettings.TestLine(41297), ActivitySettings.TestLine(41306), ActivitySettings.TestLine(41315), ActivitySettings.TestLine(41324), ActivitySettings.TestLine(41333), ActivitySettings.TestLine(41342),
            ActivitySettings.TestLine(41351), ActivitySettings.TestLine(41360), ActivitySettings.TestLine(41369), ActivitySettings.TestLine(41378), ActivitySettings.TestLine(41387), ActivitySettings.TestLine(41396), ActivitySettings.TestLine(41405), ActivitySettings.TestLine(41414), ActivitySettings.TestLine(41423), ActivitySettings.TestLine(41432),
            ActivitySettings.TestLine(41441), ActivitySettings.TestLine(41450), ActivitySettings.TestLine(41459), ActivitySettings.TestLine(41468), ActivitySettings.TestLine(41477), ActivitySettings.TestLine(41486), ActivitySettings.TestLine(41495), ActivitySettings.TestLine(41504), ActivitySettings.TestLine(41513), ActivitySettings.TestLine(41522),
            ActivitySettings.TestLine(41531), ActivitySettings.TestLine(41540), ActivitySettings.TestLine(41549), ActivitySettings.TestLine(41558), ActivitySettings.TestLine(41567), ActivitySettings.TestLine(41576), ActivitySettings.TestLine(41585), ActivitySettings.TestLine(41594), ActivitySettings.TestLine(41603), ActivitySettings.TestLine(41612),
            ActivitySettings.TestLine(41621), ActivitySettings.TestLine(41630), ActivitySettings.TestLine(41639), ActivitySettings.TestLine(41648), ActivitySettings.TestLine(41657), ActivitySettings.TestLine(41666), ActivitySettings.TestLine(41675), ActivitySettings.TestLine(41684), ActivitySettings.TestLine(41693), ActivitySettings.TestLine(41702),
            ActivitySettings.TestLine(41711), ActivitySettings.TestLine(41720), ActivitySettings.TestLine(30907), ActivitySettings.TestLine(41729), ActivitySettings.TestLine(41738), ActivitySettings.TestLine(41747), ActivitySettings.TestLine(41756), ActivitySettings.TestLine(41765), ActivitySettings.TestLine(41774), ActivitySettings.TestLine(41783),
            ActivitySettings.TestLine(41792), ActivitySettings.TestLine(41801), ActivitySettings.TestLine(41810), ActivitySettings.TestLine(41819), ActivitySettings.TestLine(41828), ActivitySettings.TestLine(41837), ActivitySettings.TestLine(41846), ActivitySettings.TestLine(30907)
        };
        /// <summary>
        /// Turns a selector string into a private copy of one of the six 256-slot tables. The
        /// selectors map as follows: TestLine(37404) to activeValues, TestLine(37439) to
        /// keywordsMap, TestLine(37474) to versionSet, TestLine(3238) to valuesLength,
        /// TestLine(3271) to nextData and TestLine(37511) to variable. The result is always a new
        /// array of length 256, never null and never one of the static arrays. For example, passing
        /// the TestLine(37474) string makes the result's index 32 hold the TestLine(30922) string
        /// and index 252 hold null, exactly as in versionSet.
        /// </summary>
        internal static string[] ReplaceToolbar(string activeValues)
        {
            // Allocated before any selector check so that every path returns a fresh array of
            // exactly 256 slots. When no selector matches, nothing is written into it and the
            // caller gets 256 nulls.
            string[] newo = new string[256];
            // Remains null unless one of the comparisons below succeeds. The null test after the
            // chain relies on this to tell a known selector from an unknown one.
            string[] isPrivate = null;
            // String == compares contents ordinally and case-sensitively, so the caller's string
            // only needs equal characters, not the same instance that TestLine produced. The
            // checks run top to bottom and the first match wins. Each condition calls TestLine
            // again, so an unmatched selector costs all six calls on every invocation.
            if (activeValues == ActivitySettings.TestLine(37404))
            {
                // The qualifier is required because the parameter is also named activeValues and
                // hides this field. Without it, the assignment would try to store the string
                // argument into a string[] variable and would not compile.
                isPrivate = PathSettings.activeValues;
            }
            else if (activeValues == ActivitySettings.TestLine(37439))
            {
                // The keywordsMap copy has null in slots 0–31 and at index 127, but in its upper
                // range only a few scattered slots are null.
                isPrivate = keywordsMap;
            }
            else if (activeValues == ActivitySettings.TestLine(37474))
            {
                // A versionSet copy is the hardest to index blindly: besides 0–31 and 252–255,
                // nulls fall throughout the middle and upper ranges.
                isPrivate = versionSet;
            }
            else if (activeValues == ActivitySettings.TestLine(3238))
            {
                // Callers taking this branch must not assume slots 0–31 are all null, since
                // indices 0 and 9 carry TestLine(30922).
                isPrivate = valuesLength;
            }
            else if (activeValues == ActivitySettings.TestLine(3271))
            {
                // This branch and the next are the only ones whose copies contain no null slots,
                // so callers need no null checks on them.
                isPrivate = nextData;
            }
            else if (activeValues == ActivitySettings.TestLine(37511))
            {
                // The variable table shares nextData's TestLine(30907) filler but places it at
                // different indices, so results from this branch and the previous one do not line
                // up slot for slot.
                isPrivate = variable;
            }
            // False only for an unrecognized selector. The copy is then skipped and the all-null
            // newo is returned instead of an exception being thrown.
            if (isPrivate != null)
            {
                // The bound is the fixed 256, not isPrivate.Length. Each of the six tables has
                // exactly 256 entries, so the copy covers every slot. If a table were edited to
                // hold fewer entries, this loop would throw IndexOutOfRangeException, and any
                // entries past index 255 would never be copied.
                for (int i = 0; (i < 256); i = (i + 1))
                {
                    // Copies string references one slot at a time. Because strings are immutable
                    // and newo is a separate array, a caller that overwrites or clears slots in
                    // the result leaves the static table unchanged for later calls.
                    newo[i] = isPrivate[i];
                }
            }
            // Example: calling it with the TestLine(3271) string copies nextData, so result[0]
            // through result[31] and result[127] through result[159] hold the TestLine(30907)
            // string and result[32] holds the TestLine(30922) string. An unrecognized argument
            // returns the untouched all-null array.
            return newo;
        }
    }
}
