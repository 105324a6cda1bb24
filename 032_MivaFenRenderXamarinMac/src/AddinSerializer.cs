/*
 * Keeps seven static string tables and hands out copies of them through DeleteView. Each entry is
 * either null or the string that SolutionLayout.ReplaceView returns for a fixed numeric argument.
 * All tables are filled once, when the type is first used, because static field initializers run
 * in the type initializer in the order the fields appear. DeleteView compares a key string against
 * six strings that ReplaceView also produces, then copies the first 256 entries of the matching
 * table into a fresh array. No instance state exists, so every path goes through the static
 * members and their shared tables.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// All working members are static: the tables live in static fields and DeleteView is static,
	/// so callers use the type name and never need an instance. The first use of any static member
	/// runs the type initializer, which calls SolutionLayout.ReplaceView once for every non-null
	/// entry in every table, not only for the table a caller wants. If any of those calls throws,
	/// the runtime wraps the failure in a TypeInitializationException, and later accesses to the
	/// type keep throwing. Keep that cost and that failure mode in mind when adding entries or
	/// tables.
	/// </summary>
	internal class AddinSerializer
	{
		/// <summary>
		/// Sets nothing, because the class keeps no per-instance state. An instance gives access to
		/// nothing beyond what the static members already provide. Creating one still runs the type
		/// initializer before this body executes, so every table is built by the time the
		/// constructor returns. The public modifier does not widen access beyond the assembly,
		/// because the class itself is internal.
		/// </summary>
		public AddinSerializer ()
		{
		}

		/// <summary>
		/// DeleteView returns this table when the key equals ReplaceView(37404). Slots are
		/// positional: an index in this array is the same index a caller reads from DeleteView's
		/// result, so inserting or removing an entry shifts every later slot. Entries 0 through 31
		/// are null (three rows of ten, then two more), so the first string is at index 32 and
		/// comes from ReplaceView(30922). Null entries further on mark slots with no string and are
		/// copied as null. The field is internal, static and not readonly, so other code in the
		/// assembly can reassign or edit it, which changes what DeleteView returns afterward.
		/// </summary>
		internal static string[] fontHeader = new string[] {
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, SolutionLayout.ReplaceView (30922),
			SolutionLayout.ReplaceView (30933), SolutionLayout.ReplaceView (30946), SolutionLayout.ReplaceView (30963), SolutionLayout.ReplaceView (30984), SolutionLayout.ReplaceView (30997), SolutionLayout.ReplaceView (31012),
			SolutionLayout.ReplaceView (31031), SolutionLayout.ReplaceView (31052), SolutionLayout.ReplaceView (31071), SolutionLayout.ReplaceView (31092), SolutionLayout.ReplaceView (31109), SolutionLayout.ReplaceView (31118),
			SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (31142), SolutionLayout.ReplaceView (31155), SolutionLayout.ReplaceView (31166), SolutionLayout.ReplaceView (31175), SolutionLayout.ReplaceView (31182),
			SolutionLayout.ReplaceView (31189), SolutionLayout.ReplaceView (31200), SolutionLayout.ReplaceView (31209), SolutionLayout.ReplaceView (31218), SolutionLayout.ReplaceView (31225), SolutionLayout.ReplaceView (31236),
			SolutionLayout.ReplaceView (31247), SolutionLayout.ReplaceView (31256), SolutionLayout.ReplaceView (31267), SolutionLayout.ReplaceView (31286), SolutionLayout.ReplaceView (31295), SolutionLayout.ReplaceView (31306),
			SolutionLayout.ReplaceView (31321), SolutionLayout.ReplaceView (31338), SolutionLayout.ReplaceView (31343), SolutionLayout.ReplaceView (31346), SolutionLayout.ReplaceView (31349), SolutionLayout.ReplaceView (31352),
			SolutionLayout.ReplaceView (31355), SolutionLayout.ReplaceView (31358), SolutionLayout.ReplaceView (31361), SolutionLayout.ReplaceView (166), SolutionLayout.ReplaceView (31364), SolutionLayout.ReplaceView (31367),
			SolutionLayout.ReplaceView (31370), SolutionLayout.ReplaceView (31373), SolutionLayout.ReplaceView (31376), SolutionLayout.ReplaceView (31379), SolutionLayout.ReplaceView (31382), SolutionLayout.ReplaceView (31385),
			SolutionLayout.ReplaceView (31388), SolutionLayout.ReplaceView (31391), SolutionLayout.ReplaceView (31394), SolutionLayout.ReplaceView (31397), SolutionLayout.ReplaceView (31400), SolutionLayout.ReplaceView (163),
			SolutionLayout.ReplaceView (31403), SolutionLayout.ReplaceView (31406), SolutionLayout.ReplaceView (31409), SolutionLayout.ReplaceView (31412), SolutionLayout.ReplaceView (31415), SolutionLayout.ReplaceView (31438),
			SolutionLayout.ReplaceView (31457), SolutionLayout.ReplaceView (31482), SolutionLayout.ReplaceView (31505), SolutionLayout.ReplaceView (31526), SolutionLayout.ReplaceView (31545), SolutionLayout.ReplaceView (31548),
			SolutionLayout.ReplaceView (31551), SolutionLayout.ReplaceView (31554), SolutionLayout.ReplaceView (31557), SolutionLayout.ReplaceView (31560), SolutionLayout.ReplaceView (31563), SolutionLayout.ReplaceView (31566),
			SolutionLayout.ReplaceView (31569), SolutionLayout.ReplaceView (31572), SolutionLayout.ReplaceView (31575), SolutionLayout.ReplaceView (31578), SolutionLayout.ReplaceView (31581), SolutionLayout.ReplaceView (31584),
			SolutionLayout.ReplaceView (31587), SolutionLayout.ReplaceView (31590), SolutionLayout.ReplaceView (31593), SolutionLayout.ReplaceView (31596), SolutionLayout.ReplaceView (31599), SolutionLayout.ReplaceView (31602),
			SolutionLayout.ReplaceView (31605), SolutionLayout.ReplaceView (31608), SolutionLayout.ReplaceView (31611), SolutionLayout.ReplaceView (31614), SolutionLayout.ReplaceView (31617), SolutionLayout.ReplaceView (31620),
			SolutionLayout.ReplaceView (31623), SolutionLayout.ReplaceView (31642), SolutionLayout.ReplaceView (31649), SolutionLayout.ReplaceView (31670), null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, SolutionLayout.ReplaceView (31691), SolutionLayout.ReplaceView (31712),
			SolutionLayout.ReplaceView (31721), SolutionLayout.ReplaceView (31738), SolutionLayout.ReplaceView (31755), SolutionLayout.ReplaceView (31762), SolutionLayout.ReplaceView (31775), SolutionLayout.ReplaceView (31790),
			SolutionLayout.ReplaceView (31807), SolutionLayout.ReplaceView (31830), SolutionLayout.ReplaceView (31855), SolutionLayout.ReplaceView (31882), SolutionLayout.ReplaceView (31909), SolutionLayout.ReplaceView (31938),
			SolutionLayout.ReplaceView (31943), null, SolutionLayout.ReplaceView (31948), SolutionLayout.ReplaceView (31961), SolutionLayout.ReplaceView (31974),
			SolutionLayout.ReplaceView (31993), null, SolutionLayout.ReplaceView (32022), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32054),
			SolutionLayout.ReplaceView (32083), SolutionLayout.ReplaceView (32108), SolutionLayout.ReplaceView (32135), SolutionLayout.ReplaceView (32164), SolutionLayout.ReplaceView (32181),
			null, SolutionLayout.ReplaceView (32204), null, SolutionLayout.ReplaceView (32229), SolutionLayout.ReplaceView (32240),
			SolutionLayout.ReplaceView (32251), SolutionLayout.ReplaceView (32272), SolutionLayout.ReplaceView (32283), SolutionLayout.ReplaceView (32296), SolutionLayout.ReplaceView (32307), SolutionLayout.ReplaceView (32326),
			null, SolutionLayout.ReplaceView (32343), SolutionLayout.ReplaceView (32352), null, SolutionLayout.ReplaceView (32367), SolutionLayout.ReplaceView (32392),
			SolutionLayout.ReplaceView (32405), SolutionLayout.ReplaceView (32416), null, null, null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			SolutionLayout.ReplaceView (32429), null, SolutionLayout.ReplaceView (32434), null, null,
			null, null, SolutionLayout.ReplaceView (32457), SolutionLayout.ReplaceView (32470), SolutionLayout.ReplaceView (32483), SolutionLayout.ReplaceView (32488),
			null, null, null, null, null, SolutionLayout.ReplaceView (32513),
			null, null, null, SolutionLayout.ReplaceView (32518), null, null,
			SolutionLayout.ReplaceView (32535), SolutionLayout.ReplaceView (32548), SolutionLayout.ReplaceView (32561), SolutionLayout.ReplaceView (32566), null, null,
			null, null
		};
		/// <summary>
		/// This table has no null literal anywhere: a ReplaceView call fills every slot. Index 0
		/// holds ReplaceView(30907), index 1 holds ReplaceView(37538), index 2 holds
		/// ReplaceView(37549) and index 3 holds ReplaceView(30922). It reuses many of the numeric
		/// arguments found in the other tables but places them differently. For example, the
		/// argument 30922 sits at index 3 here and at index 32 in fontHeader. Because the contents
		/// come entirely from ReplaceView, changing what that method returns for any of these
		/// numbers changes this table and every other table that passes the same number.
		/// </summary>
		internal static string[] reasonPosition = new string[] {
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (37538), SolutionLayout.ReplaceView (37549), SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (30933), SolutionLayout.ReplaceView (30946),
			SolutionLayout.ReplaceView (30963), SolutionLayout.ReplaceView (30984), SolutionLayout.ReplaceView (30997), SolutionLayout.ReplaceView (31012), SolutionLayout.ReplaceView (31807), SolutionLayout.ReplaceView (31052),
			SolutionLayout.ReplaceView (31071), SolutionLayout.ReplaceView (31092), SolutionLayout.ReplaceView (31109), SolutionLayout.ReplaceView (31118), SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (31142),
			SolutionLayout.ReplaceView (31155), SolutionLayout.ReplaceView (31166), SolutionLayout.ReplaceView (31175), SolutionLayout.ReplaceView (31182), SolutionLayout.ReplaceView (31189), SolutionLayout.ReplaceView (31200),
			SolutionLayout.ReplaceView (31209), SolutionLayout.ReplaceView (31218), SolutionLayout.ReplaceView (31225), SolutionLayout.ReplaceView (31236), SolutionLayout.ReplaceView (31247), SolutionLayout.ReplaceView (31256),
			SolutionLayout.ReplaceView (31267), SolutionLayout.ReplaceView (31286), SolutionLayout.ReplaceView (31295), SolutionLayout.ReplaceView (31306), SolutionLayout.ReplaceView (31321), SolutionLayout.ReplaceView (31338),
			SolutionLayout.ReplaceView (31343), SolutionLayout.ReplaceView (31346), SolutionLayout.ReplaceView (31349), SolutionLayout.ReplaceView (31352), SolutionLayout.ReplaceView (31355), SolutionLayout.ReplaceView (31358),
			SolutionLayout.ReplaceView (31361), SolutionLayout.ReplaceView (166), SolutionLayout.ReplaceView (31364), SolutionLayout.ReplaceView (31367), SolutionLayout.ReplaceView (31370), SolutionLayout.ReplaceView (31373),
			SolutionLayout.ReplaceView (31376), SolutionLayout.ReplaceView (31379), SolutionLayout.ReplaceView (31382), SolutionLayout.ReplaceView (31385), SolutionLayout.ReplaceView (31388), SolutionLayout.ReplaceView (31391),
			SolutionLayout.ReplaceView (31394), SolutionLayout.ReplaceView (31397), SolutionLayout.ReplaceView (31400), SolutionLayout.ReplaceView (163), SolutionLayout.ReplaceView (31403), SolutionLayout.ReplaceView (31406),
			SolutionLayout.ReplaceView (31409), SolutionLayout.ReplaceView (31412), SolutionLayout.ReplaceView (31415), SolutionLayout.ReplaceView (31438), SolutionLayout.ReplaceView (31457), SolutionLayout.ReplaceView (31482),
			SolutionLayout.ReplaceView (31505), SolutionLayout.ReplaceView (32229), SolutionLayout.ReplaceView (31545), SolutionLayout.ReplaceView (31548), SolutionLayout.ReplaceView (31551), SolutionLayout.ReplaceView (31554),
			SolutionLayout.ReplaceView (31557), SolutionLayout.ReplaceView (31560), SolutionLayout.ReplaceView (31563), SolutionLayout.ReplaceView (31566), SolutionLayout.ReplaceView (31569), SolutionLayout.ReplaceView (31572),
			SolutionLayout.ReplaceView (31575), SolutionLayout.ReplaceView (31578), SolutionLayout.ReplaceView (31581), SolutionLayout.ReplaceView (31584), SolutionLayout.ReplaceView (31587), SolutionLayout.ReplaceView (31590),
			SolutionLayout.ReplaceView (31593), SolutionLayout.ReplaceView (31596), SolutionLayout.ReplaceView (31599), SolutionLayout.ReplaceView (31602), SolutionLayout.ReplaceView (31605), SolutionLayout.ReplaceView (31608),
			SolutionLayout.ReplaceView (31611), SolutionLayout.ReplaceView (31614), SolutionLayout.ReplaceView (31617), SolutionLayout.ReplaceView (31620), SolutionLayout.ReplaceView (31623), SolutionLayout.ReplaceView (31642),
			SolutionLayout.ReplaceView (31649), SolutionLayout.ReplaceView (31670), SolutionLayout.ReplaceView (32972), SolutionLayout.ReplaceView (33004), SolutionLayout.ReplaceView (33028), SolutionLayout.ReplaceView (33045),
			SolutionLayout.ReplaceView (33181), SolutionLayout.ReplaceView (33230), SolutionLayout.ReplaceView (33324), SolutionLayout.ReplaceView (33401), SolutionLayout.ReplaceView (33456), SolutionLayout.ReplaceView (33414),
			SolutionLayout.ReplaceView (33437), SolutionLayout.ReplaceView (33480), SolutionLayout.ReplaceView (33469), SolutionLayout.ReplaceView (33493), SolutionLayout.ReplaceView (33510), SolutionLayout.ReplaceView (33565),
			SolutionLayout.ReplaceView (33523), SolutionLayout.ReplaceView (33546), SolutionLayout.ReplaceView (33578), SolutionLayout.ReplaceView (33633), SolutionLayout.ReplaceView (33591), SolutionLayout.ReplaceView (33614),
			SolutionLayout.ReplaceView (33646), SolutionLayout.ReplaceView (33659), SolutionLayout.ReplaceView (33714), SolutionLayout.ReplaceView (33672), SolutionLayout.ReplaceView (33695), SolutionLayout.ReplaceView (33727),
			SolutionLayout.ReplaceView (33753), SolutionLayout.ReplaceView (33808), SolutionLayout.ReplaceView (33766), SolutionLayout.ReplaceView (33789), SolutionLayout.ReplaceView (31961), SolutionLayout.ReplaceView (32760),
			SolutionLayout.ReplaceView (31712), SolutionLayout.ReplaceView (31721), SolutionLayout.ReplaceView (31775), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32022), SolutionLayout.ReplaceView (32566),
			SolutionLayout.ReplaceView (32834), SolutionLayout.ReplaceView (32917), SolutionLayout.ReplaceView (32636), SolutionLayout.ReplaceView (32240), SolutionLayout.ReplaceView (32326), SolutionLayout.ReplaceView (37582),
			SolutionLayout.ReplaceView (32429), SolutionLayout.ReplaceView (32470), SolutionLayout.ReplaceView (37599), SolutionLayout.ReplaceView (32677), SolutionLayout.ReplaceView (37616), SolutionLayout.ReplaceView (37635),
			SolutionLayout.ReplaceView (31755), SolutionLayout.ReplaceView (32631), SolutionLayout.ReplaceView (37660), SolutionLayout.ReplaceView (37683), SolutionLayout.ReplaceView (37702), SolutionLayout.ReplaceView (37717),
			SolutionLayout.ReplaceView (37722), SolutionLayout.ReplaceView (32434), SolutionLayout.ReplaceView (32488), SolutionLayout.ReplaceView (37739), SolutionLayout.ReplaceView (32513), SolutionLayout.ReplaceView (32548),
			SolutionLayout.ReplaceView (32204), SolutionLayout.ReplaceView (31691), SolutionLayout.ReplaceView (32610), SolutionLayout.ReplaceView (37750), SolutionLayout.ReplaceView (31762), SolutionLayout.ReplaceView (37765),
			SolutionLayout.ReplaceView (37788), SolutionLayout.ReplaceView (31855), SolutionLayout.ReplaceView (32135), SolutionLayout.ReplaceView (32164), SolutionLayout.ReplaceView (37799), SolutionLayout.ReplaceView (32991),
			SolutionLayout.ReplaceView (33015), SolutionLayout.ReplaceView (33262), SolutionLayout.ReplaceView (32483), SolutionLayout.ReplaceView (32561), SolutionLayout.ReplaceView (31948), SolutionLayout.ReplaceView (32416),
			SolutionLayout.ReplaceView (31830), SolutionLayout.ReplaceView (32108), SolutionLayout.ReplaceView (31526), SolutionLayout.ReplaceView (31031), SolutionLayout.ReplaceView (32728), SolutionLayout.ReplaceView (37832),
			SolutionLayout.ReplaceView (33834), SolutionLayout.ReplaceView (33369), SolutionLayout.ReplaceView (31738), SolutionLayout.ReplaceView (31790), SolutionLayout.ReplaceView (31882), SolutionLayout.ReplaceView (31909),
			SolutionLayout.ReplaceView (31938), SolutionLayout.ReplaceView (31943), SolutionLayout.ReplaceView (31974), SolutionLayout.ReplaceView (31993), SolutionLayout.ReplaceView (32054), SolutionLayout.ReplaceView (32083),
			SolutionLayout.ReplaceView (32181), SolutionLayout.ReplaceView (32949), SolutionLayout.ReplaceView (33058), SolutionLayout.ReplaceView (32936), SolutionLayout.ReplaceView (33081), SolutionLayout.ReplaceView (33100),
			SolutionLayout.ReplaceView (33113), SolutionLayout.ReplaceView (33126), SolutionLayout.ReplaceView (33149), SolutionLayout.ReplaceView (33168), SolutionLayout.ReplaceView (33194), SolutionLayout.ReplaceView (33207),
			SolutionLayout.ReplaceView (37847), SolutionLayout.ReplaceView (33249), SolutionLayout.ReplaceView (33288), SolutionLayout.ReplaceView (33301), SolutionLayout.ReplaceView (33343), SolutionLayout.ReplaceView (32518),
			SolutionLayout.ReplaceView (32251), SolutionLayout.ReplaceView (32272), SolutionLayout.ReplaceView (32283), SolutionLayout.ReplaceView (32296), SolutionLayout.ReplaceView (32307), SolutionLayout.ReplaceView (32343),
			SolutionLayout.ReplaceView (32352), SolutionLayout.ReplaceView (32367), SolutionLayout.ReplaceView (32392), SolutionLayout.ReplaceView (32405), SolutionLayout.ReplaceView (32457), SolutionLayout.ReplaceView (32535),
			SolutionLayout.ReplaceView (33275), SolutionLayout.ReplaceView (33740), SolutionLayout.ReplaceView (33388), SolutionLayout.ReplaceView (33853), SolutionLayout.ReplaceView (32741), SolutionLayout.ReplaceView (32655),
			SolutionLayout.ReplaceView (32866), SolutionLayout.ReplaceView (33356), SolutionLayout.ReplaceView (33821), SolutionLayout.ReplaceView (32696), SolutionLayout.ReplaceView (32773), SolutionLayout.ReplaceView (32855),
			SolutionLayout.ReplaceView (32873), SolutionLayout.ReplaceView (32587), SolutionLayout.ReplaceView (32811), SolutionLayout.ReplaceView (32890), SolutionLayout.ReplaceView (32662), SolutionLayout.ReplaceView (32707),
			SolutionLayout.ReplaceView (32784), SolutionLayout.ReplaceView (37858), SolutionLayout.ReplaceView (37869), SolutionLayout.ReplaceView (37882), SolutionLayout.ReplaceView (37895), SolutionLayout.ReplaceView (37916),
			SolutionLayout.ReplaceView (37933), SolutionLayout.ReplaceView (37950), SolutionLayout.ReplaceView (37963), SolutionLayout.ReplaceView (37976), SolutionLayout.ReplaceView (37989), SolutionLayout.ReplaceView (38002)
		};
		/// <summary>
		/// DeleteView selects this table when the key equals ReplaceView(37439). Like fontHeader,
		/// indices 0 through 31 are null and index 32 holds ReplaceView(30922). The two tables are
		/// not identical, though. At index 39 this table has ReplaceView(31807), while fontHeader
		/// has ReplaceView(31031) in the same slot, so a caller reading slot 39 gets different
		/// strings depending on the key. Later rows mix scattered nulls in among the calls. Each
		/// position must stay where it is, because callers address entries only by index.
		/// </summary>
		internal static string[] messageToken = new string[] {
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (30933), SolutionLayout.ReplaceView (30946), SolutionLayout.ReplaceView (30963), SolutionLayout.ReplaceView (30984), SolutionLayout.ReplaceView (30997),
			SolutionLayout.ReplaceView (31012), SolutionLayout.ReplaceView (31807), SolutionLayout.ReplaceView (31052), SolutionLayout.ReplaceView (31071), SolutionLayout.ReplaceView (31092), SolutionLayout.ReplaceView (31109), SolutionLayout.ReplaceView (31118),
			SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (31142), SolutionLayout.ReplaceView (31155), SolutionLayout.ReplaceView (31166), SolutionLayout.ReplaceView (31175), SolutionLayout.ReplaceView (31182),
			SolutionLayout.ReplaceView (31189), SolutionLayout.ReplaceView (31200), SolutionLayout.ReplaceView (31209), SolutionLayout.ReplaceView (31218), SolutionLayout.ReplaceView (31225), SolutionLayout.ReplaceView (31236),
			SolutionLayout.ReplaceView (31247), SolutionLayout.ReplaceView (31256), SolutionLayout.ReplaceView (31267), SolutionLayout.ReplaceView (31286), SolutionLayout.ReplaceView (31295), SolutionLayout.ReplaceView (31306),
			SolutionLayout.ReplaceView (31321), SolutionLayout.ReplaceView (31338), SolutionLayout.ReplaceView (31343), SolutionLayout.ReplaceView (31346), SolutionLayout.ReplaceView (31349), SolutionLayout.ReplaceView (31352),
			SolutionLayout.ReplaceView (31355), SolutionLayout.ReplaceView (31358), SolutionLayout.ReplaceView (31361), SolutionLayout.ReplaceView (166), SolutionLayout.ReplaceView (31364), SolutionLayout.ReplaceView (31367),
			SolutionLayout.ReplaceView (31370), SolutionLayout.ReplaceView (31373), SolutionLayout.ReplaceView (31376), SolutionLayout.ReplaceView (31379), SolutionLayout.ReplaceView (31382), SolutionLayout.ReplaceView (31385),
			SolutionLayout.ReplaceView (31388), SolutionLayout.ReplaceView (31391), SolutionLayout.ReplaceView (31394), SolutionLayout.ReplaceView (31397), SolutionLayout.ReplaceView (31400), SolutionLayout.ReplaceView (163),
			SolutionLayout.ReplaceView (31403), SolutionLayout.ReplaceView (31406), SolutionLayout.ReplaceView (31409), SolutionLayout.ReplaceView (31412), SolutionLayout.ReplaceView (31415), SolutionLayout.ReplaceView (31438),
			SolutionLayout.ReplaceView (31457), SolutionLayout.ReplaceView (31482), SolutionLayout.ReplaceView (31505), SolutionLayout.ReplaceView (32229), SolutionLayout.ReplaceView (31545), SolutionLayout.ReplaceView (31548),
			SolutionLayout.ReplaceView (31551), SolutionLayout.ReplaceView (31554), SolutionLayout.ReplaceView (31557), SolutionLayout.ReplaceView (31560), SolutionLayout.ReplaceView (31563), SolutionLayout.ReplaceView (31566),
			SolutionLayout.ReplaceView (31569), SolutionLayout.ReplaceView (31572), SolutionLayout.ReplaceView (31575), SolutionLayout.ReplaceView (31578), SolutionLayout.ReplaceView (31581), SolutionLayout.ReplaceView (31584),
			SolutionLayout.ReplaceView (31587), SolutionLayout.ReplaceView (31590), SolutionLayout.ReplaceView (31593), SolutionLayout.ReplaceView (31596), SolutionLayout.ReplaceView (31599), SolutionLayout.ReplaceView (31602),
			SolutionLayout.ReplaceView (31605), SolutionLayout.ReplaceView (31608), SolutionLayout.ReplaceView (31611), SolutionLayout.ReplaceView (31614), SolutionLayout.ReplaceView (31617), SolutionLayout.ReplaceView (31620),
			SolutionLayout.ReplaceView (31623), SolutionLayout.ReplaceView (31642), SolutionLayout.ReplaceView (31649), SolutionLayout.ReplaceView (31670), null, SolutionLayout.ReplaceView (32972),
			SolutionLayout.ReplaceView (33004), SolutionLayout.ReplaceView (33028), SolutionLayout.ReplaceView (33045), SolutionLayout.ReplaceView (33181), SolutionLayout.ReplaceView (33230), SolutionLayout.ReplaceView (33324),
			SolutionLayout.ReplaceView (33401), SolutionLayout.ReplaceView (33456), SolutionLayout.ReplaceView (33414), SolutionLayout.ReplaceView (33437), SolutionLayout.ReplaceView (33480), SolutionLayout.ReplaceView (33469),
			SolutionLayout.ReplaceView (33493), SolutionLayout.ReplaceView (33510), SolutionLayout.ReplaceView (33565), SolutionLayout.ReplaceView (33523), SolutionLayout.ReplaceView (33546), SolutionLayout.ReplaceView (33578),
			SolutionLayout.ReplaceView (33633), SolutionLayout.ReplaceView (33591), SolutionLayout.ReplaceView (33614), SolutionLayout.ReplaceView (33646), SolutionLayout.ReplaceView (33659), SolutionLayout.ReplaceView (33714),
			SolutionLayout.ReplaceView (33672), SolutionLayout.ReplaceView (33695), SolutionLayout.ReplaceView (33727), SolutionLayout.ReplaceView (33753), SolutionLayout.ReplaceView (33808), SolutionLayout.ReplaceView (33766),
			SolutionLayout.ReplaceView (33789), SolutionLayout.ReplaceView (31961), SolutionLayout.ReplaceView (32760), SolutionLayout.ReplaceView (31712), SolutionLayout.ReplaceView (31721), SolutionLayout.ReplaceView (31775),
			SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32022), SolutionLayout.ReplaceView (32566), SolutionLayout.ReplaceView (32834), SolutionLayout.ReplaceView (32917), SolutionLayout.ReplaceView (32636),
			SolutionLayout.ReplaceView (32240), SolutionLayout.ReplaceView (32326), null, SolutionLayout.ReplaceView (32429), SolutionLayout.ReplaceView (32470), null,
			SolutionLayout.ReplaceView (32677), null, null, SolutionLayout.ReplaceView (31755), SolutionLayout.ReplaceView (32631), null,
			null, null, null, null, SolutionLayout.ReplaceView (32434), SolutionLayout.ReplaceView (32488),
			null, SolutionLayout.ReplaceView (32513), SolutionLayout.ReplaceView (32548), SolutionLayout.ReplaceView (32204), SolutionLayout.ReplaceView (31691), SolutionLayout.ReplaceView (32610),
			null, SolutionLayout.ReplaceView (31762), null, null, SolutionLayout.ReplaceView (31855), SolutionLayout.ReplaceView (32135),
			SolutionLayout.ReplaceView (32164), SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (32991), SolutionLayout.ReplaceView (33015), SolutionLayout.ReplaceView (33262), SolutionLayout.ReplaceView (32483),
			SolutionLayout.ReplaceView (32561), SolutionLayout.ReplaceView (31948), SolutionLayout.ReplaceView (32416), SolutionLayout.ReplaceView (31830), SolutionLayout.ReplaceView (32108), SolutionLayout.ReplaceView (31526),
			SolutionLayout.ReplaceView (31031), SolutionLayout.ReplaceView (32728), null, SolutionLayout.ReplaceView (33834), SolutionLayout.ReplaceView (33369), SolutionLayout.ReplaceView (31738),
			SolutionLayout.ReplaceView (31790), SolutionLayout.ReplaceView (31882), SolutionLayout.ReplaceView (31909), SolutionLayout.ReplaceView (31938), SolutionLayout.ReplaceView (31943), SolutionLayout.ReplaceView (31974),
			SolutionLayout.ReplaceView (31993), SolutionLayout.ReplaceView (32054), SolutionLayout.ReplaceView (32083), SolutionLayout.ReplaceView (32181), SolutionLayout.ReplaceView (32949), SolutionLayout.ReplaceView (33058),
			SolutionLayout.ReplaceView (32936), SolutionLayout.ReplaceView (33081), SolutionLayout.ReplaceView (33100), SolutionLayout.ReplaceView (33113), SolutionLayout.ReplaceView (33126), SolutionLayout.ReplaceView (33149),
			SolutionLayout.ReplaceView (33168), SolutionLayout.ReplaceView (33194), SolutionLayout.ReplaceView (33207), null, SolutionLayout.ReplaceView (33249), SolutionLayout.ReplaceView (33288),
			SolutionLayout.ReplaceView (33301), SolutionLayout.ReplaceView (33343), SolutionLayout.ReplaceView (32518), SolutionLayout.ReplaceView (32251), SolutionLayout.ReplaceView (32272), SolutionLayout.ReplaceView (32283),
			SolutionLayout.ReplaceView (32296), SolutionLayout.ReplaceView (32307), SolutionLayout.ReplaceView (32343), SolutionLayout.ReplaceView (32352), SolutionLayout.ReplaceView (32367), SolutionLayout.ReplaceView (32392),
			SolutionLayout.ReplaceView (32405)
		};
		/// <summary>
		/// DeleteView selects this table when the key equals ReplaceView(37474). Indices 0 through
		/// 31 are null and index 32 holds ReplaceView(30922), matching fontHeader and messageToken
		/// up to that point. From index 33 it diverges, with ReplaceView(33866) where fontHeader
		/// has ReplaceView(30933), and most of its later arguments are ones no other table uses in
		/// the same slot. Short runs of nulls are spread through the later rows, and each one
		/// becomes a null slot in DeleteView's result. Edits must keep every position intact,
		/// because slot numbers carry the meaning.
		/// </summary>
		internal static string[] outputHeader = new string[] {
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (33866), SolutionLayout.ReplaceView (33889), SolutionLayout.ReplaceView (35408), SolutionLayout.ReplaceView (33924), SolutionLayout.ReplaceView (33953),
			SolutionLayout.ReplaceView (33982), SolutionLayout.ReplaceView (34011), SolutionLayout.ReplaceView (34032), SolutionLayout.ReplaceView (34067), SolutionLayout.ReplaceView (34104), SolutionLayout.ReplaceView (34133),
			SolutionLayout.ReplaceView (31118), SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (31142), SolutionLayout.ReplaceView (31738), SolutionLayout.ReplaceView (34162), SolutionLayout.ReplaceView (34187),
			SolutionLayout.ReplaceView (34210), SolutionLayout.ReplaceView (34233), SolutionLayout.ReplaceView (34260), SolutionLayout.ReplaceView (34285), SolutionLayout.ReplaceView (34310), SolutionLayout.ReplaceView (34333),
			SolutionLayout.ReplaceView (34360), SolutionLayout.ReplaceView (34387), SolutionLayout.ReplaceView (31256), SolutionLayout.ReplaceView (31267), null, SolutionLayout.ReplaceView (34439),
			null, SolutionLayout.ReplaceView (34507), null, null, null, null,
			SolutionLayout.ReplaceView (36850), null, null, SolutionLayout.ReplaceView (32707), SolutionLayout.ReplaceView (32662), SolutionLayout.ReplaceView (32784),
			SolutionLayout.ReplaceView (35775), SolutionLayout.ReplaceView (35794), SolutionLayout.ReplaceView (35819), SolutionLayout.ReplaceView (35842), SolutionLayout.ReplaceView (35867), SolutionLayout.ReplaceView (35884),
			null, null, null, null, null, null,
			SolutionLayout.ReplaceView (34787), SolutionLayout.ReplaceView (31938), SolutionLayout.ReplaceView (31943), SolutionLayout.ReplaceView (34792), SolutionLayout.ReplaceView (34799), SolutionLayout.ReplaceView (34806),
			null, SolutionLayout.ReplaceView (34841), SolutionLayout.ReplaceView (34878), SolutionLayout.ReplaceView (35644), SolutionLayout.ReplaceView (34938), SolutionLayout.ReplaceView (34959),
			SolutionLayout.ReplaceView (34972), SolutionLayout.ReplaceView (34985), SolutionLayout.ReplaceView (34998), SolutionLayout.ReplaceView (35011), SolutionLayout.ReplaceView (35024), SolutionLayout.ReplaceView (35037),
			SolutionLayout.ReplaceView (35050), SolutionLayout.ReplaceView (35063), SolutionLayout.ReplaceView (35076), SolutionLayout.ReplaceView (35089), SolutionLayout.ReplaceView (35102), SolutionLayout.ReplaceView (35115),
			SolutionLayout.ReplaceView (35128), SolutionLayout.ReplaceView (35141), SolutionLayout.ReplaceView (35154), SolutionLayout.ReplaceView (35167), SolutionLayout.ReplaceView (35180), SolutionLayout.ReplaceView (35193),
			SolutionLayout.ReplaceView (35206), SolutionLayout.ReplaceView (35219), SolutionLayout.ReplaceView (35232), SolutionLayout.ReplaceView (35245), SolutionLayout.ReplaceView (35258), SolutionLayout.ReplaceView (35271),
			SolutionLayout.ReplaceView (35284), SolutionLayout.ReplaceView (35297), SolutionLayout.ReplaceView (35324), SolutionLayout.ReplaceView (35343), SolutionLayout.ReplaceView (35356), null,
			null, SolutionLayout.ReplaceView (34534), SolutionLayout.ReplaceView (34572), null, null, null,
			null, SolutionLayout.ReplaceView (36463), SolutionLayout.ReplaceView (36440), SolutionLayout.ReplaceView (36486), SolutionLayout.ReplaceView (36542), SolutionLayout.ReplaceView (36519),
			SolutionLayout.ReplaceView (36571), SolutionLayout.ReplaceView (36607), SolutionLayout.ReplaceView (36657), SolutionLayout.ReplaceView (36634), SolutionLayout.ReplaceView (36680), SolutionLayout.ReplaceView (36713),
			SolutionLayout.ReplaceView (36765), SolutionLayout.ReplaceView (36742), SolutionLayout.ReplaceView (36788), SolutionLayout.ReplaceView (36821), SolutionLayout.ReplaceView (36867), SolutionLayout.ReplaceView (36913),
			SolutionLayout.ReplaceView (36890), SolutionLayout.ReplaceView (36936), SolutionLayout.ReplaceView (36992), SolutionLayout.ReplaceView (36969), SolutionLayout.ReplaceView (37082), SolutionLayout.ReplaceView (37059),
			SolutionLayout.ReplaceView (37105), SolutionLayout.ReplaceView (37138), null, SolutionLayout.ReplaceView (36028), SolutionLayout.ReplaceView (36178), SolutionLayout.ReplaceView (36151),
			SolutionLayout.ReplaceView (36228), SolutionLayout.ReplaceView (36278), SolutionLayout.ReplaceView (36251), SolutionLayout.ReplaceView (35456), null, SolutionLayout.ReplaceView (36330),
			SolutionLayout.ReplaceView (36128), null, SolutionLayout.ReplaceView (35502), null, SolutionLayout.ReplaceView (35550), SolutionLayout.ReplaceView (34711),
			SolutionLayout.ReplaceView (36203), null, SolutionLayout.ReplaceView (36413), SolutionLayout.ReplaceView (36384), SolutionLayout.ReplaceView (37167), null,
			SolutionLayout.ReplaceView (36355), null, null, SolutionLayout.ReplaceView (37190), null, SolutionLayout.ReplaceView (36305),
			SolutionLayout.ReplaceView (36080), SolutionLayout.ReplaceView (35479), SolutionLayout.ReplaceView (36592), SolutionLayout.ReplaceView (37036), SolutionLayout.ReplaceView (35740), SolutionLayout.ReplaceView (36105),
			SolutionLayout.ReplaceView (35433), null, null, null, null, null,
			null, SolutionLayout.ReplaceView (35715), null, null, null, null,
			null, SolutionLayout.ReplaceView (37021), SolutionLayout.ReplaceView (35623), SolutionLayout.ReplaceView (34909), null, null,
			null, null, SolutionLayout.ReplaceView (35377), null, SolutionLayout.ReplaceView (37211), null,
			SolutionLayout.ReplaceView (32587), SolutionLayout.ReplaceView (32811), SolutionLayout.ReplaceView (32890), SolutionLayout.ReplaceView (35928), SolutionLayout.ReplaceView (35953), SolutionLayout.ReplaceView (35978),
			SolutionLayout.ReplaceView (36001), SolutionLayout.ReplaceView (36055), SolutionLayout.ReplaceView (35903), null, SolutionLayout.ReplaceView (34616), SolutionLayout.ReplaceView (34730),
			SolutionLayout.ReplaceView (34768), null, null, SolutionLayout.ReplaceView (34635), SolutionLayout.ReplaceView (34749), SolutionLayout.ReplaceView (34597),
			null, null, null, null, null, SolutionLayout.ReplaceView (34654),
			SolutionLayout.ReplaceView (35673), SolutionLayout.ReplaceView (35529), SolutionLayout.ReplaceView (35600), SolutionLayout.ReplaceView (34553), SolutionLayout.ReplaceView (34692), SolutionLayout.ReplaceView (34673),
			SolutionLayout.ReplaceView (34412), SolutionLayout.ReplaceView (34478), SolutionLayout.ReplaceView (35571), SolutionLayout.ReplaceView (35696), null, null,
			null, null
		};
		/// <summary>
		/// DeleteView selects this table when the key equals ReplaceView(3238). Unlike the tables
		/// above, it has strings before index 32. Index 0 and index 9 both hold ReplaceView(30922),
		/// indices 1 to 8 and 10 to 31 are null, and index 32 holds ReplaceView(30922) again. The
		/// same argument therefore fills three slots, and ReplaceView(32041) also recurs several
		/// times further down. Because of these repeats, searching the result for a string finds
		/// its first slot only, and distinct slots can hold equal values.
		/// </summary>
		internal static string[] dataList = new string[] {
			SolutionLayout.ReplaceView (30922), null, null, null, null, null,
			null, null, null, SolutionLayout.ReplaceView (30922), null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (30933), SolutionLayout.ReplaceView (30946), SolutionLayout.ReplaceView (30963), SolutionLayout.ReplaceView (30984), SolutionLayout.ReplaceView (30997),
			SolutionLayout.ReplaceView (31012), SolutionLayout.ReplaceView (31807), SolutionLayout.ReplaceView (31052), SolutionLayout.ReplaceView (31071), SolutionLayout.ReplaceView (31092), SolutionLayout.ReplaceView (31109), SolutionLayout.ReplaceView (31118),
			SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (31142), SolutionLayout.ReplaceView (31155), SolutionLayout.ReplaceView (31166), SolutionLayout.ReplaceView (31175), SolutionLayout.ReplaceView (31182),
			SolutionLayout.ReplaceView (31189), SolutionLayout.ReplaceView (31200), SolutionLayout.ReplaceView (31209), SolutionLayout.ReplaceView (31218), SolutionLayout.ReplaceView (31225), SolutionLayout.ReplaceView (31236),
			SolutionLayout.ReplaceView (31247), SolutionLayout.ReplaceView (31256), SolutionLayout.ReplaceView (31267), SolutionLayout.ReplaceView (31286), SolutionLayout.ReplaceView (31295), SolutionLayout.ReplaceView (31306),
			SolutionLayout.ReplaceView (31321), SolutionLayout.ReplaceView (31338), SolutionLayout.ReplaceView (31343), SolutionLayout.ReplaceView (31346), SolutionLayout.ReplaceView (31349), SolutionLayout.ReplaceView (31352),
			SolutionLayout.ReplaceView (31355), SolutionLayout.ReplaceView (31358), SolutionLayout.ReplaceView (31361), SolutionLayout.ReplaceView (166), SolutionLayout.ReplaceView (31364), SolutionLayout.ReplaceView (31367),
			SolutionLayout.ReplaceView (31370), SolutionLayout.ReplaceView (31373), SolutionLayout.ReplaceView (31376), SolutionLayout.ReplaceView (31379), SolutionLayout.ReplaceView (31382), SolutionLayout.ReplaceView (31385),
			SolutionLayout.ReplaceView (31388), SolutionLayout.ReplaceView (31391), SolutionLayout.ReplaceView (31394), SolutionLayout.ReplaceView (31397), SolutionLayout.ReplaceView (31400), SolutionLayout.ReplaceView (163),
			SolutionLayout.ReplaceView (31403), SolutionLayout.ReplaceView (31406), SolutionLayout.ReplaceView (31409), SolutionLayout.ReplaceView (31412), SolutionLayout.ReplaceView (31415), SolutionLayout.ReplaceView (31438),
			SolutionLayout.ReplaceView (31457), SolutionLayout.ReplaceView (31482), SolutionLayout.ReplaceView (31505), SolutionLayout.ReplaceView (32229), SolutionLayout.ReplaceView (31545), SolutionLayout.ReplaceView (31548),
			SolutionLayout.ReplaceView (31551), SolutionLayout.ReplaceView (31554), SolutionLayout.ReplaceView (31557), SolutionLayout.ReplaceView (31560), SolutionLayout.ReplaceView (31563), SolutionLayout.ReplaceView (31566),
			SolutionLayout.ReplaceView (31569), SolutionLayout.ReplaceView (31572), SolutionLayout.ReplaceView (31575), SolutionLayout.ReplaceView (31578), SolutionLayout.ReplaceView (31581), SolutionLayout.ReplaceView (31584),
			SolutionLayout.ReplaceView (31587), SolutionLayout.ReplaceView (31590), SolutionLayout.ReplaceView (31593), SolutionLayout.ReplaceView (31596), SolutionLayout.ReplaceView (31599), SolutionLayout.ReplaceView (31602),
			SolutionLayout.ReplaceView (31605), SolutionLayout.ReplaceView (31608), SolutionLayout.ReplaceView (31611), SolutionLayout.ReplaceView (31614), SolutionLayout.ReplaceView (31617), SolutionLayout.ReplaceView (31620),
			SolutionLayout.ReplaceView (31623), SolutionLayout.ReplaceView (31642), SolutionLayout.ReplaceView (31649), SolutionLayout.ReplaceView (31670), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (38015),
			SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32054), SolutionLayout.ReplaceView (31762), SolutionLayout.ReplaceView (32083), SolutionLayout.ReplaceView (32164), SolutionLayout.ReplaceView (31961),
			SolutionLayout.ReplaceView (31974), SolutionLayout.ReplaceView (32251), SolutionLayout.ReplaceView (32181), SolutionLayout.ReplaceView (33275), SolutionLayout.ReplaceView (31882), SolutionLayout.ReplaceView (32483),
			SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (33388), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (31526), SolutionLayout.ReplaceView (31031),
			SolutionLayout.ReplaceView (31830), SolutionLayout.ReplaceView (32108), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (31948), SolutionLayout.ReplaceView (32416), SolutionLayout.ReplaceView (32272),
			SolutionLayout.ReplaceView (32636), SolutionLayout.ReplaceView (33740), SolutionLayout.ReplaceView (31909), SolutionLayout.ReplaceView (32561), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (33853),
			SolutionLayout.ReplaceView (33369), SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (31691), SolutionLayout.ReplaceView (31712), SolutionLayout.ReplaceView (31721), SolutionLayout.ReplaceView (31790),
			SolutionLayout.ReplaceView (31755), SolutionLayout.ReplaceView (32741), SolutionLayout.ReplaceView (31775), SolutionLayout.ReplaceView (32326), SolutionLayout.ReplaceView (32917), SolutionLayout.ReplaceView (32434),
			SolutionLayout.ReplaceView (31855), SolutionLayout.ReplaceView (32610), SolutionLayout.ReplaceView (31129), SolutionLayout.ReplaceView (32834), SolutionLayout.ReplaceView (32283), SolutionLayout.ReplaceView (32760),
			SolutionLayout.ReplaceView (32677), SolutionLayout.ReplaceView (32811), SolutionLayout.ReplaceView (32890), SolutionLayout.ReplaceView (32240), SolutionLayout.ReplaceView (32631), SolutionLayout.ReplaceView (32022),
			SolutionLayout.ReplaceView (31993), SolutionLayout.ReplaceView (32352), SolutionLayout.ReplaceView (32587), SolutionLayout.ReplaceView (32488), SolutionLayout.ReplaceView (32135), SolutionLayout.ReplaceView (32707),
			SolutionLayout.ReplaceView (32662), SolutionLayout.ReplaceView (32784), SolutionLayout.ReplaceView (32204), SolutionLayout.ReplaceView (32991), SolutionLayout.ReplaceView (32936), SolutionLayout.ReplaceView (32949),
			SolutionLayout.ReplaceView (33015), SolutionLayout.ReplaceView (32972), SolutionLayout.ReplaceView (33004), SolutionLayout.ReplaceView (32429), SolutionLayout.ReplaceView (33028), SolutionLayout.ReplaceView (33100),
			SolutionLayout.ReplaceView (33045), SolutionLayout.ReplaceView (33058), SolutionLayout.ReplaceView (33081), SolutionLayout.ReplaceView (33168), SolutionLayout.ReplaceView (33113), SolutionLayout.ReplaceView (33126),
			SolutionLayout.ReplaceView (33149), SolutionLayout.ReplaceView (32655), SolutionLayout.ReplaceView (33181), SolutionLayout.ReplaceView (33249), SolutionLayout.ReplaceView (33194), SolutionLayout.ReplaceView (33207),
			SolutionLayout.ReplaceView (33262), SolutionLayout.ReplaceView (33230), SolutionLayout.ReplaceView (32873), SolutionLayout.ReplaceView (32470), SolutionLayout.ReplaceView (33343), SolutionLayout.ReplaceView (33288),
			SolutionLayout.ReplaceView (33301), SolutionLayout.ReplaceView (33324), SolutionLayout.ReplaceView (33356), SolutionLayout.ReplaceView (32696), SolutionLayout.ReplaceView (32566), SolutionLayout.ReplaceView (33456),
			SolutionLayout.ReplaceView (33401), SolutionLayout.ReplaceView (33414), SolutionLayout.ReplaceView (33480), SolutionLayout.ReplaceView (33437), SolutionLayout.ReplaceView (33469), SolutionLayout.ReplaceView (32513),
			SolutionLayout.ReplaceView (33493), SolutionLayout.ReplaceView (33565), SolutionLayout.ReplaceView (33510), SolutionLayout.ReplaceView (33523), SolutionLayout.ReplaceView (33546), SolutionLayout.ReplaceView (33633),
			SolutionLayout.ReplaceView (33578), SolutionLayout.ReplaceView (33591), SolutionLayout.ReplaceView (33614), SolutionLayout.ReplaceView (32866), SolutionLayout.ReplaceView (33646), SolutionLayout.ReplaceView (33714),
			SolutionLayout.ReplaceView (33659), SolutionLayout.ReplaceView (33672), SolutionLayout.ReplaceView (33727), SolutionLayout.ReplaceView (33695), SolutionLayout.ReplaceView (32728), SolutionLayout.ReplaceView (32548),
			SolutionLayout.ReplaceView (33808), SolutionLayout.ReplaceView (33753), SolutionLayout.ReplaceView (33766), SolutionLayout.ReplaceView (33789), SolutionLayout.ReplaceView (33821), SolutionLayout.ReplaceView (32773),
			SolutionLayout.ReplaceView (33834)
		};
		/// <summary>
		/// DeleteView selects this table when the key equals ReplaceView(3271). Instead of null,
		/// indices 0 through 31 (five rows of six, then two more) each hold ReplaceView(30907), and
		/// so does a long run later in the table and its final entry. Whatever string that call
		/// returns is what the caller sees in those slots. Index 32 holds ReplaceView(30922), as in
		/// the other selectable tables. Index 34 holds ReplaceView(38024) and index 36 holds
		/// ReplaceView(38043), where fontHeader has ReplaceView(30946) and ReplaceView(30984)
		/// respectively.
		/// </summary>
		internal static string[] nodeCollection = new string[] {
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (30933), SolutionLayout.ReplaceView (38024), SolutionLayout.ReplaceView (30963), SolutionLayout.ReplaceView (38043),
			SolutionLayout.ReplaceView (30997), SolutionLayout.ReplaceView (31012), SolutionLayout.ReplaceView (38066), SolutionLayout.ReplaceView (31052), SolutionLayout.ReplaceView (31071), SolutionLayout.ReplaceView (38083),
			SolutionLayout.ReplaceView (31109), SolutionLayout.ReplaceView (31118), SolutionLayout.ReplaceView (32855), SolutionLayout.ReplaceView (31142), SolutionLayout.ReplaceView (31155), SolutionLayout.ReplaceView (31166),
			SolutionLayout.ReplaceView (31175), SolutionLayout.ReplaceView (31182), SolutionLayout.ReplaceView (31189), SolutionLayout.ReplaceView (31200), SolutionLayout.ReplaceView (31209), SolutionLayout.ReplaceView (31218),
			SolutionLayout.ReplaceView (31225), SolutionLayout.ReplaceView (31236), SolutionLayout.ReplaceView (31247), SolutionLayout.ReplaceView (31256), SolutionLayout.ReplaceView (31267), SolutionLayout.ReplaceView (31286),
			SolutionLayout.ReplaceView (31295), SolutionLayout.ReplaceView (31306), SolutionLayout.ReplaceView (31321), SolutionLayout.ReplaceView (38108), SolutionLayout.ReplaceView (38127), SolutionLayout.ReplaceView (38138),
			SolutionLayout.ReplaceView (38147), SolutionLayout.ReplaceView (37788), SolutionLayout.ReplaceView (38154), SolutionLayout.ReplaceView (38169), SolutionLayout.ReplaceView (38176), SolutionLayout.ReplaceView (38187),
			SolutionLayout.ReplaceView (38194), SolutionLayout.ReplaceView (38203), SolutionLayout.ReplaceView (38216), SolutionLayout.ReplaceView (38227), SolutionLayout.ReplaceView (38240), SolutionLayout.ReplaceView (38245),
			SolutionLayout.ReplaceView (38250), SolutionLayout.ReplaceView (38265), SolutionLayout.ReplaceView (38270), SolutionLayout.ReplaceView (38281), SolutionLayout.ReplaceView (38288), SolutionLayout.ReplaceView (38299),
			SolutionLayout.ReplaceView (38306), SolutionLayout.ReplaceView (38321), SolutionLayout.ReplaceView (37739), SolutionLayout.ReplaceView (38334), SolutionLayout.ReplaceView (38339), SolutionLayout.ReplaceView (38346),
			SolutionLayout.ReplaceView (31415), SolutionLayout.ReplaceView (38355), SolutionLayout.ReplaceView (31457), SolutionLayout.ReplaceView (38374), SolutionLayout.ReplaceView (31505), SolutionLayout.ReplaceView (38401),
			SolutionLayout.ReplaceView (38420), SolutionLayout.ReplaceView (38431), SolutionLayout.ReplaceView (38440), SolutionLayout.ReplaceView (38447), SolutionLayout.ReplaceView (38458), SolutionLayout.ReplaceView (38473),
			SolutionLayout.ReplaceView (38480), SolutionLayout.ReplaceView (38491), SolutionLayout.ReplaceView (38498), SolutionLayout.ReplaceView (38507), SolutionLayout.ReplaceView (38516), SolutionLayout.ReplaceView (38527),
			SolutionLayout.ReplaceView (32631), SolutionLayout.ReplaceView (38540), SolutionLayout.ReplaceView (38545), SolutionLayout.ReplaceView (37717), SolutionLayout.ReplaceView (38560), SolutionLayout.ReplaceView (38571),
			SolutionLayout.ReplaceView (38578), SolutionLayout.ReplaceView (38589), SolutionLayout.ReplaceView (38596), SolutionLayout.ReplaceView (38611), SolutionLayout.ReplaceView (38624), SolutionLayout.ReplaceView (38635),
			SolutionLayout.ReplaceView (38640), SolutionLayout.ReplaceView (38647), SolutionLayout.ReplaceView (31623), SolutionLayout.ReplaceView (31642), SolutionLayout.ReplaceView (31649), SolutionLayout.ReplaceView (38656),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (38015), SolutionLayout.ReplaceView (38671),
			SolutionLayout.ReplaceView (38688), SolutionLayout.ReplaceView (37616), SolutionLayout.ReplaceView (31738), SolutionLayout.ReplaceView (37599), SolutionLayout.ReplaceView (31762), SolutionLayout.ReplaceView (38701),
			SolutionLayout.ReplaceView (38710), SolutionLayout.ReplaceView (38725), SolutionLayout.ReplaceView (38736), SolutionLayout.ReplaceView (38747), SolutionLayout.ReplaceView (38766), SolutionLayout.ReplaceView (38785),
			SolutionLayout.ReplaceView (38800), SolutionLayout.ReplaceView (38821), SolutionLayout.ReplaceView (32760), SolutionLayout.ReplaceView (32677), SolutionLayout.ReplaceView (38840), SolutionLayout.ReplaceView (37635),
			SolutionLayout.ReplaceView (32873), SolutionLayout.ReplaceView (38853), SolutionLayout.ReplaceView (37660), SolutionLayout.ReplaceView (32041), SolutionLayout.ReplaceView (32728), SolutionLayout.ReplaceView (37582),
			SolutionLayout.ReplaceView (38878), SolutionLayout.ReplaceView (37765), SolutionLayout.ReplaceView (32164), SolutionLayout.ReplaceView (38901), SolutionLayout.ReplaceView (38924), SolutionLayout.ReplaceView (38949),
			SolutionLayout.ReplaceView (38978), SolutionLayout.ReplaceView (38989), SolutionLayout.ReplaceView (39006), SolutionLayout.ReplaceView (39023), SolutionLayout.ReplaceView (39046), SolutionLayout.ReplaceView (39075),
			SolutionLayout.ReplaceView (39096), SolutionLayout.ReplaceView (39113), SolutionLayout.ReplaceView (39138), SolutionLayout.ReplaceView (39149), SolutionLayout.ReplaceView (39178), SolutionLayout.ReplaceView (39207),
			SolutionLayout.ReplaceView (39226), SolutionLayout.ReplaceView (39251), SolutionLayout.ReplaceView (39276), SolutionLayout.ReplaceView (39291), SolutionLayout.ReplaceView (39312), SolutionLayout.ReplaceView (39323),
			SolutionLayout.ReplaceView (39340), SolutionLayout.ReplaceView (39367), SolutionLayout.ReplaceView (39396), SolutionLayout.ReplaceView (37702), SolutionLayout.ReplaceView (37750), SolutionLayout.ReplaceView (39425),
			SolutionLayout.ReplaceView (32610), SolutionLayout.ReplaceView (39440), SolutionLayout.ReplaceView (39461), SolutionLayout.ReplaceView (39480), SolutionLayout.ReplaceView (39505), SolutionLayout.ReplaceView (39530),
			SolutionLayout.ReplaceView (39551), SolutionLayout.ReplaceView (39578), SolutionLayout.ReplaceView (37832), SolutionLayout.ReplaceView (39603), SolutionLayout.ReplaceView (39622), SolutionLayout.ReplaceView (39647),
			SolutionLayout.ReplaceView (39674), SolutionLayout.ReplaceView (37683), SolutionLayout.ReplaceView (39701), SolutionLayout.ReplaceView (39724), SolutionLayout.ReplaceView (39747), SolutionLayout.ReplaceView (39770),
			SolutionLayout.ReplaceView (39797), SolutionLayout.ReplaceView (39824), SolutionLayout.ReplaceView (39851), SolutionLayout.ReplaceView (39874), SolutionLayout.ReplaceView (39899), SolutionLayout.ReplaceView (39922),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (39937), SolutionLayout.ReplaceView (37722), SolutionLayout.ReplaceView (39958), SolutionLayout.ReplaceView (39979), SolutionLayout.ReplaceView (40000),
			SolutionLayout.ReplaceView (40021), SolutionLayout.ReplaceView (40046), SolutionLayout.ReplaceView (40071), SolutionLayout.ReplaceView (40096), SolutionLayout.ReplaceView (40125), SolutionLayout.ReplaceView (40154),
			SolutionLayout.ReplaceView (40183), SolutionLayout.ReplaceView (40208), SolutionLayout.ReplaceView (40235), SolutionLayout.ReplaceView (30907)
		};
		/// <summary>
		/// DeleteView selects this table when the key equals ReplaceView(37511). Indices 0 through
		/// 31 use ReplaceView(30907) as filler, as in nodeCollection, and index 32 holds
		/// ReplaceView(30922). From index 33 on, the arguments mostly rise in small steps (40260,
		/// 40265, 40270 and onward) and differ from those in every other table. The filler argument
		/// 30907 reappears at single slots, in a run in the middle and at the last entry. Those
		/// slots get that call's string in DeleteView's result, not null.
		/// </summary>
		internal static string[] variableList = new string[] {
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30922), SolutionLayout.ReplaceView (40260), SolutionLayout.ReplaceView (40265), SolutionLayout.ReplaceView (40270), SolutionLayout.ReplaceView (40279),
			SolutionLayout.ReplaceView (40284), SolutionLayout.ReplaceView (40289), SolutionLayout.ReplaceView (40294), SolutionLayout.ReplaceView (40303), SolutionLayout.ReplaceView (40312), SolutionLayout.ReplaceView (40321),
			SolutionLayout.ReplaceView (40328), SolutionLayout.ReplaceView (40335), SolutionLayout.ReplaceView (40342), SolutionLayout.ReplaceView (40349), SolutionLayout.ReplaceView (40356), SolutionLayout.ReplaceView (40363),
			SolutionLayout.ReplaceView (40372), SolutionLayout.ReplaceView (40379), SolutionLayout.ReplaceView (40386), SolutionLayout.ReplaceView (40393), SolutionLayout.ReplaceView (40400), SolutionLayout.ReplaceView (40407),
			SolutionLayout.ReplaceView (40414), SolutionLayout.ReplaceView (40421), SolutionLayout.ReplaceView (40428), SolutionLayout.ReplaceView (40435), SolutionLayout.ReplaceView (40442), SolutionLayout.ReplaceView (40449),
			SolutionLayout.ReplaceView (40456), SolutionLayout.ReplaceView (40461), SolutionLayout.ReplaceView (40466), SolutionLayout.ReplaceView (40471), SolutionLayout.ReplaceView (40476), SolutionLayout.ReplaceView (40483),
			SolutionLayout.ReplaceView (40490), SolutionLayout.ReplaceView (40497), SolutionLayout.ReplaceView (40504), SolutionLayout.ReplaceView (40511), SolutionLayout.ReplaceView (40518), SolutionLayout.ReplaceView (40525),
			SolutionLayout.ReplaceView (40532), SolutionLayout.ReplaceView (40539), SolutionLayout.ReplaceView (40546), SolutionLayout.ReplaceView (40553), SolutionLayout.ReplaceView (40560), SolutionLayout.ReplaceView (40567),
			SolutionLayout.ReplaceView (40574), SolutionLayout.ReplaceView (40581), SolutionLayout.ReplaceView (40588), SolutionLayout.ReplaceView (40595), SolutionLayout.ReplaceView (40602), SolutionLayout.ReplaceView (40609),
			SolutionLayout.ReplaceView (40616), SolutionLayout.ReplaceView (40623), SolutionLayout.ReplaceView (40630), SolutionLayout.ReplaceView (40637), SolutionLayout.ReplaceView (40644), SolutionLayout.ReplaceView (40651),
			SolutionLayout.ReplaceView (40658), SolutionLayout.ReplaceView (40665), SolutionLayout.ReplaceView (40672), SolutionLayout.ReplaceView (40679), SolutionLayout.ReplaceView (40686), SolutionLayout.ReplaceView (40693),
			SolutionLayout.ReplaceView (40700), SolutionLayout.ReplaceView (40707), SolutionLayout.ReplaceView (40714), SolutionLayout.ReplaceView (40721), SolutionLayout.ReplaceView (40728), SolutionLayout.ReplaceView (40735),
			SolutionLayout.ReplaceView (40742), SolutionLayout.ReplaceView (40749), SolutionLayout.ReplaceView (40756), SolutionLayout.ReplaceView (40763), SolutionLayout.ReplaceView (40770), SolutionLayout.ReplaceView (40777),
			SolutionLayout.ReplaceView (40784), SolutionLayout.ReplaceView (40791), SolutionLayout.ReplaceView (40798), SolutionLayout.ReplaceView (40805), SolutionLayout.ReplaceView (40814), SolutionLayout.ReplaceView (40821),
			SolutionLayout.ReplaceView (40830), SolutionLayout.ReplaceView (40837), SolutionLayout.ReplaceView (40844), SolutionLayout.ReplaceView (40851), SolutionLayout.ReplaceView (40858), SolutionLayout.ReplaceView (40865),
			SolutionLayout.ReplaceView (40872), SolutionLayout.ReplaceView (40879), SolutionLayout.ReplaceView (40886), SolutionLayout.ReplaceView (40893), SolutionLayout.ReplaceView (40900), SolutionLayout.ReplaceView (40907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (40916), SolutionLayout.ReplaceView (40923), SolutionLayout.ReplaceView (40930), SolutionLayout.ReplaceView (40937), SolutionLayout.ReplaceView (40944),
			SolutionLayout.ReplaceView (40951), SolutionLayout.ReplaceView (40958), SolutionLayout.ReplaceView (40967), SolutionLayout.ReplaceView (40974), SolutionLayout.ReplaceView (40983), SolutionLayout.ReplaceView (40990),
			SolutionLayout.ReplaceView (40997), SolutionLayout.ReplaceView (41004), SolutionLayout.ReplaceView (41011), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (30907),
			SolutionLayout.ReplaceView (41018), SolutionLayout.ReplaceView (41027), SolutionLayout.ReplaceView (41036), SolutionLayout.ReplaceView (41045), SolutionLayout.ReplaceView (41054), SolutionLayout.ReplaceView (41063),
			SolutionLayout.ReplaceView (41072), SolutionLayout.ReplaceView (41081), SolutionLayout.ReplaceView (41090), SolutionLayout.ReplaceView (41099), SolutionLayout.ReplaceView (41108), SolutionLayout.ReplaceView (41117),
			SolutionLayout.ReplaceView (41126), SolutionLayout.ReplaceView (41135), SolutionLayout.ReplaceView (41144), SolutionLayout.ReplaceView (41153), SolutionLayout.ReplaceView (41162), SolutionLayout.ReplaceView (41171),
			SolutionLayout.ReplaceView (41180), SolutionLayout.ReplaceView (41189), SolutionLayout.ReplaceView (41198), SolutionLayout.ReplaceView (41207), SolutionLayout.ReplaceView (41216), SolutionLayout.ReplaceView (41225),
			SolutionLayout.ReplaceView (41234), SolutionLayout.ReplaceView (41243), SolutionLayout.ReplaceView (41252), SolutionLayout.ReplaceView (41261), SolutionLayout.ReplaceView (41270), SolutionLayout.ReplaceView (41279),
			SolutionLayout.ReplaceView (41288), SolutionLayout.ReplaceView (41297), SolutionLayout.ReplaceView (41306), SolutionLayout.ReplaceView (41315), SolutionLayout.ReplaceView (41324), SolutionLayout.ReplaceView (41333),
			SolutionLayout.ReplaceView (41342), SolutionLayout.ReplaceView (41351), SolutionLayout.ReplaceView (41360), SolutionLayout.ReplaceView (41369), SolutionLayout.ReplaceView (41378), SolutionLayout.ReplaceView (41387),
			SolutionLayout.ReplaceView (41396), SolutionLayout.ReplaceView (41405), SolutionLayout.ReplaceView (41414), SolutionLayout.ReplaceView (41423), SolutionLayout.ReplaceView (41432), SolutionLayout.ReplaceView (41441),
			SolutionLayout.ReplaceView (41450), SolutionLayout.ReplaceView (41459), SolutionLayout.ReplaceView (41468), SolutionLayout.ReplaceView (41477), SolutionLayout.ReplaceView (41486), SolutionLayout.ReplaceView (41495),
			SolutionLayout.ReplaceView (41504), SolutionLayout.ReplaceView (41513), SolutionLayout.ReplaceView (41522), SolutionLayout.ReplaceView (41531), SolutionLayout.ReplaceView (41540), SolutionLayout.ReplaceView (41549),
			SolutionLayout.ReplaceView (41558), SolutionLayout.ReplaceView (41567), SolutionLayout.ReplaceView (41576), SolutionLayout.ReplaceView (41585), SolutionLayout.ReplaceView (41594), SolutionLayout.ReplaceView (41603),
			SolutionLayout.ReplaceView (41612), SolutionLayout.ReplaceView (41621), SolutionLayout.ReplaceView (41630), SolutionLayout.ReplaceView (41639), SolutionLayout.ReplaceView (41648), SolutionLayout.ReplaceView (41657),
			SolutionLayout.ReplaceView (41666), SolutionLayout.ReplaceView (41675), SolutionLayout.ReplaceView (41684), SolutionLayout.ReplaceView (41693), SolutionLayout.ReplaceView (41702), SolutionLayout.ReplaceView (41711),
			SolutionLayout.ReplaceView (41720), SolutionLayout.ReplaceView (30907), SolutionLayout.ReplaceView (41729), SolutionLayout.ReplaceView (41738), SolutionLayout.ReplaceView (41747), SolutionLayout.ReplaceView (41756),
			SolutionLayout.ReplaceView (41765), SolutionLayout.ReplaceView (41774), SolutionLayout.ReplaceView (41783), SolutionLayout.ReplaceView (41792), SolutionLayout.ReplaceView (41801), SolutionLayout.ReplaceView (41810),
			SolutionLayout.ReplaceView (41819), SolutionLayout.ReplaceView (41828), SolutionLayout.ReplaceView (41837), SolutionLayout.ReplaceView (41846), SolutionLayout.ReplaceView (30907)
		};
		/// <summary>
		/// Returns a new 256-slot array copied from the table whose key matches the argument, or
		/// 256 nulls when nothing matches. The parameter named fontHeader is the key and hides the
		/// static field of the same name, which is why that field is qualified with the class name
		/// inside. Comparisons use C#'s string ==, an ordinal, case-sensitive value comparison, so
		/// a key must match exactly. A null argument matches none of the keys unless ReplaceView
		/// itself returns null. Worked example: with a key equal to ReplaceView(3238), slots 0 and
		/// 9 of the result hold ReplaceView(30922) and slots 1 through 8 are null.
		/// </summary>
		internal static string[] DeleteView (string fontHeader)
		{
			// This array is allocated before any key check so that the method never returns null.
			// Every slot starts as null and stays that way when no table matches. The fixed length
			// of 256 means a caller can index the result with any byte value without a bounds
			// failure, whatever the length of the table behind it.
			string[] result = new string[256];
			// Null here means no table has been chosen yet. The branch chain below assigns it at
			// most once, and the guard after the chain depends on it staying null for an unknown
			// key. It refers to the shared static table itself, not a copy, so anything written
			// through it would change that table for every later caller.
			string[] source = null;
			// The branches are tested in order and the first equal key wins, so if two ReplaceView
			// calls ever yield the same string, the earlier table hides the later one. The keys
			// are not cached, so ReplaceView runs again on every test: a key that matches nothing
			// costs six calls. The first branch names AddinSerializer.fontHeader explicitly
			// because the bare name refers to the string parameter. Without the qualifier the
			// assignment would not compile, since source is an array.
			if (fontHeader == SolutionLayout.ReplaceView (37404))
				source = AddinSerializer.fontHeader;
			else if (fontHeader == SolutionLayout.ReplaceView (37439))
				source = messageToken;
			else if (fontHeader == SolutionLayout.ReplaceView (37474))
				source = outputHeader;
			else if (fontHeader == SolutionLayout.ReplaceView (3238))
				source = dataList;
			else if (fontHeader == SolutionLayout.ReplaceView (3271))
				source = nodeCollection;
			else if (fontHeader == SolutionLayout.ReplaceView (37511))
				source = variableList;
			// Skips the copy for an unknown key, leaving the all-null result in place. Without
			// this guard the loop would index into a null source and throw NullReferenceException.
			if (source != null) {
				// The loop always reads exactly 256 entries from the chosen table. Entries past
				// index 255 never reach the caller. A table with fewer than 256 entries would make
				// the loop throw IndexOutOfRangeException partway through, after some slots were
				// already filled, and the partly filled array would be lost. Any table added to
				// the chain must therefore hold at least 256 entries, and edits must keep each
				// entry at its index.
				for (int i = 0; i < 256; i++) {
					// Copies the element reference, so null slots stay null and each string is
					// shared with the table. Strings cannot be modified in place, so that sharing
					// cannot change the table's contents. The result array itself is separate, so
					// a caller that overwrites a slot in the result leaves the static table
					// unchanged.
					result [i] = source [i];
				}
			}
			// Each call returns a new array, so two calls with the same key give equal contents in
			// distinct arrays. A caller that needs the same table repeatedly can keep the result
			// and avoid repeating the key comparisons and the 256-entry copy.
			return result;
		}
	}
}
