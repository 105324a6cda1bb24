/*
 * Holds seven static string tables that are filled once, when CommandTable is initialized, by
 * calling ProjectOptions.HideConnection with fixed numbers. ExtractOutline picks one of six of
 * these tables by comparing its string argument with six more HideConnection results. It then
 * returns a new 256-entry array copied from the start of the chosen table. Callers get a
 * position-for-position copy, null slots included, and never a reference to the static array.
 * Because the copy is cut at 256, each selectable table has to hold at least that many entries. An
 * unknown key gives back 256 nulls rather than an error.
 */
using MivaFen.Render;
using MivaFen.Data;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Every member is static. The tables are shared by all code in the assembly. Their contents
	/// are fixed by the field initializers below, which C# runs once, in textual order, no later
	/// than the first access to a static member. If any HideConnection call in those initializers
	/// throws, the first use of CommandTable fails with a TypeInitializationException, and later
	/// uses fail the same way.
	/// </summary>
	internal class CommandTable
	{
		/// <summary>
		/// The constructor is empty and the class has no instance fields, so an instance carries no
		/// state. All lookups go through the static tables and the static ExtractOutline, whether
		/// or not an object was created.
		/// </summary>
		public CommandTable()
		{
		}
		/// <summary>
		/// ExtractOutline selects this table when its key equals HideConnection(36551). A slot's
		/// position is its lookup index, and a null slot is handed to the caller as null. Indices 0
		/// to 31 are null and the first filled slot is index 32, which holds HideConnection(30069);
		/// index 33 holds HideConnection(30080). Further null runs and single null slots sit
		/// between filled ranges. Removing or inserting one entry shifts every later index and
		/// changes what callers find at those positions.
		/// </summary>
		internal static string[] activeMessage =
			new string[] {
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null,  null,  ProjectOptions.HideConnection(30069),  ProjectOptions.HideConnection(30080),
		ProjectOptions.HideConnection(30093),  ProjectOptions.HideConnection(30110),  ProjectOptions.HideConnection(30131),  ProjectOptions.HideConnection(30144),
		ProjectOptions.HideConnection(30159),  ProjectOptions.HideConnection(30178),  ProjectOptions.HideConnection(30199),  ProjectOptions.HideConnection(30218),
		ProjectOptions.HideConnection(30239),  ProjectOptions.HideConnection(30256),  ProjectOptions.HideConnection(30265),  ProjectOptions.HideConnection(30276),
		ProjectOptions.HideConnection(30289),  ProjectOptions.HideConnection(30302),  ProjectOptions.HideConnection(30313),  ProjectOptions.HideConnection(30322),
		ProjectOptions.HideConnection(30329),  ProjectOptions.HideConnection(30336),  ProjectOptions.HideConnection(30347),  ProjectOptions.HideConnection(30356),
		ProjectOptions.HideConnection(30365),  ProjectOptions.HideConnection(30372),  ProjectOptions.HideConnection(30383),  ProjectOptions.HideConnection(30394),
		ProjectOptions.HideConnection(30403),  ProjectOptions.HideConnection(30414),  ProjectOptions.HideConnection(30433),  ProjectOptions.HideConnection(30442),
		ProjectOptions.HideConnection(30453),  ProjectOptions.HideConnection(30468),  ProjectOptions.HideConnection(30485),  ProjectOptions.HideConnection(30490),
		ProjectOptions.HideConnection(30493),  ProjectOptions.HideConnection(30496),  ProjectOptions.HideConnection(30499),  ProjectOptions.HideConnection(30502),
		ProjectOptions.HideConnection(30505),  ProjectOptions.HideConnection(30508),  ProjectOptions.HideConnection(30511),  ProjectOptions.HideConnection(30514),
		ProjectOptions.HideConnection(30517),  ProjectOptions.HideConnection(30520),  ProjectOptions.HideConnection(30523),  ProjectOptions.HideConnection(30526),
		ProjectOptions.HideConnection(30529),  ProjectOptions.HideConnection(30532),  ProjectOptions.HideConnection(30535),  ProjectOptions.HideConnection(30538),
		ProjectOptions.HideConnection(30541),  ProjectOptions.HideConnection(30544),  ProjectOptions.HideConnection(30547),  ProjectOptions.HideConnection(30550),
		ProjectOptions.HideConnection(30553),  ProjectOptions.HideConnection(30556),  ProjectOptions.HideConnection(30559),  ProjectOptions.HideConnection(30562),
		ProjectOptions.HideConnection(30565),  ProjectOptions.HideConnection(30568),  ProjectOptions.HideConnection(30591),  ProjectOptions.HideConnection(30610),
		ProjectOptions.HideConnection(30635),  ProjectOptions.HideConnection(30658),  ProjectOptions.HideConnection(30679),  ProjectOptions.HideConnection(30698),
		ProjectOptions.HideConnection(30701),  ProjectOptions.HideConnection(30704),  ProjectOptions.HideConnection(28812),  ProjectOptions.HideConnection(30707),
		ProjectOptions.HideConnection(30710),  ProjectOptions.HideConnection(29210),  ProjectOptions.HideConnection(30713),  ProjectOptions.HideConnection(30716),
		ProjectOptions.HideConnection(30719),  ProjectOptions.HideConnection(30722),  ProjectOptions.HideConnection(30725),  ProjectOptions.HideConnection(30728),
		ProjectOptions.HideConnection(30731),  ProjectOptions.HideConnection(30734),  ProjectOptions.HideConnection(30737),  ProjectOptions.HideConnection(30740),
		ProjectOptions.HideConnection(30743),  ProjectOptions.HideConnection(30746),  ProjectOptions.HideConnection(30749),  ProjectOptions.HideConnection(30752),
		ProjectOptions.HideConnection(30755),  ProjectOptions.HideConnection(30758),  ProjectOptions.HideConnection(30761),  ProjectOptions.HideConnection(30764),
		ProjectOptions.HideConnection(30767),  ProjectOptions.HideConnection(30770),  ProjectOptions.HideConnection(30789),  ProjectOptions.HideConnection(30796),
		ProjectOptions.HideConnection(30817),  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  ProjectOptions.HideConnection(30838),  
		ProjectOptions.HideConnection(30859),  ProjectOptions.HideConnection(30868),  ProjectOptions.HideConnection(30885),  ProjectOptions.HideConnection(30902),  
		ProjectOptions.HideConnection(30909),  ProjectOptions.HideConnection(30922),  ProjectOptions.HideConnection(30937),  ProjectOptions.HideConnection(30954),  
		ProjectOptions.HideConnection(30977),  ProjectOptions.HideConnection(31002),  ProjectOptions.HideConnection(31029),  ProjectOptions.HideConnection(31056),  
		ProjectOptions.HideConnection(31085),  ProjectOptions.HideConnection(31090),  null,  ProjectOptions.HideConnection(31095),  
		ProjectOptions.HideConnection(31108),  ProjectOptions.HideConnection(31121),  ProjectOptions.HideConnection(31140),  null,  
		ProjectOptions.HideConnection(31169),  ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(31201),  ProjectOptions.HideConnection(31230),  
		ProjectOptions.HideConnection(31255),  ProjectOptions.HideConnection(31282),  ProjectOptions.HideConnection(31311),  ProjectOptions.HideConnection(31328),
		 null,  ProjectOptions.HideConnection(31351),  null,  ProjectOptions.HideConnection(31376),  
		ProjectOptions.HideConnection(31387),  ProjectOptions.HideConnection(31398),  ProjectOptions.HideConnection(31419),  ProjectOptions.HideConnection(31430),  
		ProjectOptions.HideConnection(31443),  ProjectOptions.HideConnection(31454),  ProjectOptions.HideConnection(31473),  null,  
		ProjectOptions.HideConnection(31490),  ProjectOptions.HideConnection(31499),  null,  ProjectOptions.HideConnection(31514),  
		ProjectOptions.HideConnection(31539),  ProjectOptions.HideConnection(31552),  ProjectOptions.HideConnection(31563),  null,
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  null,  
		 null,  null,  null,  ProjectOptions.HideConnection(31576),  
		 null,  ProjectOptions.HideConnection(31581),  null,  null,  null,  
		 null,  ProjectOptions.HideConnection(31604),  ProjectOptions.HideConnection(31617),  ProjectOptions.HideConnection(31630),  
		ProjectOptions.HideConnection(31635),  null,  null,  null,  null,  null,  
		 ProjectOptions.HideConnection(31660),  null,  null,  null,  
		 ProjectOptions.HideConnection(31665),  null,  null,  ProjectOptions.HideConnection(31682),  
		ProjectOptions.HideConnection(31695),  ProjectOptions.HideConnection(31708),  ProjectOptions.HideConnection(31713),  null,
		 null,  null,  null };
		/// <summary>
		/// Unlike the other tables, this one starts with filled entries at index 0, with no leading
		/// run of nulls, and every slot holds a HideConnection result. Index 0 holds
		/// HideConnection(30054), and index 3 holds HideConnection(30069), the same call found at
		/// index 32 of activeMessage and activeLock. Index 10 holds HideConnection(30954), which
		/// activeLock has at index 39. None of the six keys tested in ExtractOutline selects this
		/// array.
		/// </summary>
		internal static string[] nextReason =
			new string[] {
		 ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(36685), ProjectOptions.HideConnection(36696), ProjectOptions.HideConnection(30069), ProjectOptions.HideConnection(30080), ProjectOptions.HideConnection(30093),
		ProjectOptions.HideConnection(30110), ProjectOptions.HideConnection(30131), ProjectOptions.HideConnection(30144), ProjectOptions.HideConnection(30159), ProjectOptions.HideConnection(30954), ProjectOptions.HideConnection(30199),
		ProjectOptions.HideConnection(30218), ProjectOptions.HideConnection(30239), ProjectOptions.HideConnection(30256), ProjectOptions.HideConnection(30265), ProjectOptions.HideConnection(30276), ProjectOptions.HideConnection(30289),
		ProjectOptions.HideConnection(30302), ProjectOptions.HideConnection(30313), ProjectOptions.HideConnection(30322), ProjectOptions.HideConnection(30329), ProjectOptions.HideConnection(30336), ProjectOptions.HideConnection(30347),
		ProjectOptions.HideConnection(30356), ProjectOptions.HideConnection(30365), ProjectOptions.HideConnection(30372), ProjectOptions.HideConnection(30383), ProjectOptions.HideConnection(30394), ProjectOptions.HideConnection(30403),
		ProjectOptions.HideConnection(30414), ProjectOptions.HideConnection(30433), ProjectOptions.HideConnection(30442), ProjectOptions.HideConnection(30453), ProjectOptions.HideConnection(30468), ProjectOptions.HideConnection(30485),
		ProjectOptions.HideConnection(30490), ProjectOptions.HideConnection(30493), ProjectOptions.HideConnection(30496), ProjectOptions.HideConnection(30499), ProjectOptions.HideConnection(30502), ProjectOptions.HideConnection(30505),
		ProjectOptions.HideConnection(30508), ProjectOptions.HideConnection(30511), ProjectOptions.HideConnection(30514), ProjectOptions.HideConnection(30517), ProjectOptions.HideConnection(30520), ProjectOptions.HideConnection(30523),
		ProjectOptions.HideConnection(30526), ProjectOptions.HideConnection(30529), ProjectOptions.HideConnection(30532), ProjectOptions.HideConnection(30535), ProjectOptions.HideConnection(30538), ProjectOptions.HideConnection(30541),
		ProjectOptions.HideConnection(30544), ProjectOptions.HideConnection(30547), ProjectOptions.HideConnection(30550), ProjectOptions.HideConnection(30553), ProjectOptions.HideConnection(30556), ProjectOptions.HideConnection(30559),
		ProjectOptions.HideConnection(30562), ProjectOptions.HideConnection(30565), ProjectOptions.HideConnection(30568), ProjectOptions.HideConnection(30591), ProjectOptions.HideConnection(30610), ProjectOptions.HideConnection(30635),
		ProjectOptions.HideConnection(30658), ProjectOptions.HideConnection(31376), ProjectOptions.HideConnection(30698), ProjectOptions.HideConnection(30701), ProjectOptions.HideConnection(30704), ProjectOptions.HideConnection(28812),
		ProjectOptions.HideConnection(30707), ProjectOptions.HideConnection(30710), ProjectOptions.HideConnection(29210), ProjectOptions.HideConnection(30713), ProjectOptions.HideConnection(30716), ProjectOptions.HideConnection(30719),
		ProjectOptions.HideConnection(30722), ProjectOptions.HideConnection(30725), ProjectOptions.HideConnection(30728), ProjectOptions.HideConnection(30731), ProjectOptions.HideConnection(30734), ProjectOptions.HideConnection(30737),
		ProjectOptions.HideConnection(30740), ProjectOptions.HideConnection(30743), ProjectOptions.HideConnection(30746), ProjectOptions.HideConnection(30749), ProjectOptions.HideConnection(30752), ProjectOptions.HideConnection(30755),
		ProjectOptions.HideConnection(30758), ProjectOptions.HideConnection(30761), ProjectOptions.HideConnection(30764), ProjectOptions.HideConnection(30767), ProjectOptions.HideConnection(30770), ProjectOptions.HideConnection(30789),
		ProjectOptions.HideConnection(30796), ProjectOptions.HideConnection(30817), ProjectOptions.HideConnection(32119), ProjectOptions.HideConnection(32151), ProjectOptions.HideConnection(32175), ProjectOptions.HideConnection(32192),
		ProjectOptions.HideConnection(32328), ProjectOptions.HideConnection(32377), ProjectOptions.HideConnection(32471), ProjectOptions.HideConnection(32548), ProjectOptions.HideConnection(32603), ProjectOptions.HideConnection(32561),
		ProjectOptions.HideConnection(32584), ProjectOptions.HideConnection(32627), ProjectOptions.HideConnection(32616), ProjectOptions.HideConnection(32640), ProjectOptions.HideConnection(32657), ProjectOptions.HideConnection(32712),
		ProjectOptions.HideConnection(32670), ProjectOptions.HideConnection(32693), ProjectOptions.HideConnection(32725), ProjectOptions.HideConnection(32780), ProjectOptions.HideConnection(32738), ProjectOptions.HideConnection(32761),
		ProjectOptions.HideConnection(32793), ProjectOptions.HideConnection(32806), ProjectOptions.HideConnection(32861), ProjectOptions.HideConnection(32819), ProjectOptions.HideConnection(32842), ProjectOptions.HideConnection(32874),
		ProjectOptions.HideConnection(32900), ProjectOptions.HideConnection(32955), ProjectOptions.HideConnection(32913), ProjectOptions.HideConnection(32936), ProjectOptions.HideConnection(31108), ProjectOptions.HideConnection(31907),
		ProjectOptions.HideConnection(30859), ProjectOptions.HideConnection(30868), ProjectOptions.HideConnection(30922), ProjectOptions.HideConnection(31188), ProjectOptions.HideConnection(31169), ProjectOptions.HideConnection(31713),
		ProjectOptions.HideConnection(31981), ProjectOptions.HideConnection(32064), ProjectOptions.HideConnection(31783), ProjectOptions.HideConnection(31387), ProjectOptions.HideConnection(31473), ProjectOptions.HideConnection(36729),
		ProjectOptions.HideConnection(31576), ProjectOptions.HideConnection(31617), ProjectOptions.HideConnection(36746), ProjectOptions.HideConnection(31824), ProjectOptions.HideConnection(36763), ProjectOptions.HideConnection(36782),
		ProjectOptions.HideConnection(30902), ProjectOptions.HideConnection(31778), ProjectOptions.HideConnection(36807), ProjectOptions.HideConnection(36830), ProjectOptions.HideConnection(36849), ProjectOptions.HideConnection(36864),
		ProjectOptions.HideConnection(36869), ProjectOptions.HideConnection(31581), ProjectOptions.HideConnection(31635), ProjectOptions.HideConnection(36886), ProjectOptions.HideConnection(31660), ProjectOptions.HideConnection(31695),
		ProjectOptions.HideConnection(31351), ProjectOptions.HideConnection(30838), ProjectOptions.HideConnection(31757), ProjectOptions.HideConnection(36897), ProjectOptions.HideConnection(30909), ProjectOptions.HideConnection(36912),
		ProjectOptions.HideConnection(36935), ProjectOptions.HideConnection(31002), ProjectOptions.HideConnection(31282), ProjectOptions.HideConnection(31311), ProjectOptions.HideConnection(36946), ProjectOptions.HideConnection(32138),
		ProjectOptions.HideConnection(32162), ProjectOptions.HideConnection(32409), ProjectOptions.HideConnection(31630), ProjectOptions.HideConnection(31708), ProjectOptions.HideConnection(31095), ProjectOptions.HideConnection(31563),
		ProjectOptions.HideConnection(30977), ProjectOptions.HideConnection(31255), ProjectOptions.HideConnection(30679), ProjectOptions.HideConnection(30178), ProjectOptions.HideConnection(31875), ProjectOptions.HideConnection(36979),
		ProjectOptions.HideConnection(32981), ProjectOptions.HideConnection(32516), ProjectOptions.HideConnection(30885), ProjectOptions.HideConnection(30937), ProjectOptions.HideConnection(31029), ProjectOptions.HideConnection(31056),
		ProjectOptions.HideConnection(31085), ProjectOptions.HideConnection(31090), ProjectOptions.HideConnection(31121), ProjectOptions.HideConnection(31140), ProjectOptions.HideConnection(31201), ProjectOptions.HideConnection(31230),
		ProjectOptions.HideConnection(31328), ProjectOptions.HideConnection(32096), ProjectOptions.HideConnection(32205), ProjectOptions.HideConnection(32083), ProjectOptions.HideConnection(32228), ProjectOptions.HideConnection(32247),
		ProjectOptions.HideConnection(32260), ProjectOptions.HideConnection(32273), ProjectOptions.HideConnection(32296), ProjectOptions.HideConnection(32315), ProjectOptions.HideConnection(32341), ProjectOptions.HideConnection(32354),
		ProjectOptions.HideConnection(36994), ProjectOptions.HideConnection(32396), ProjectOptions.HideConnection(32435), ProjectOptions.HideConnection(32448), ProjectOptions.HideConnection(32490), ProjectOptions.HideConnection(31665),
		ProjectOptions.HideConnection(31398), ProjectOptions.HideConnection(31419), ProjectOptions.HideConnection(31430), ProjectOptions.HideConnection(31443), ProjectOptions.HideConnection(31454), ProjectOptions.HideConnection(31490),
		ProjectOptions.HideConnection(31499), ProjectOptions.HideConnection(31514), ProjectOptions.HideConnection(31539), ProjectOptions.HideConnection(31552), ProjectOptions.HideConnection(31604), ProjectOptions.HideConnection(31682),
		ProjectOptions.HideConnection(32422), ProjectOptions.HideConnection(32887), ProjectOptions.HideConnection(32535), ProjectOptions.HideConnection(33000), ProjectOptions.HideConnection(31888), ProjectOptions.HideConnection(31802),
		ProjectOptions.HideConnection(32013), ProjectOptions.HideConnection(32503), ProjectOptions.HideConnection(32968), ProjectOptions.HideConnection(31843), ProjectOptions.HideConnection(31920), ProjectOptions.HideConnection(32002),
		ProjectOptions.HideConnection(32020), ProjectOptions.HideConnection(31734), ProjectOptions.HideConnection(31958), ProjectOptions.HideConnection(32037), ProjectOptions.HideConnection(31809), ProjectOptions.HideConnection(31854),
		ProjectOptions.HideConnection(31931), ProjectOptions.HideConnection(37005), ProjectOptions.HideConnection(37016), ProjectOptions.HideConnection(37029), ProjectOptions.HideConnection(37042), ProjectOptions.HideConnection(37063),
		ProjectOptions.HideConnection(37080), ProjectOptions.HideConnection(37097), ProjectOptions.HideConnection(37110), ProjectOptions.HideConnection(37123), ProjectOptions.HideConnection(37136), ProjectOptions.HideConnection(37149) };
		/// <summary>
		/// ExtractOutline selects this table for the key HideConnection(36586). The first part
		/// follows activeMessage slot for slot, with nulls at 0 to 31 and HideConnection(30069) at
		/// 32, but some slots use different numbers. For example, index 39 holds
		/// HideConnection(30954) here and HideConnection(30178) in activeMessage. After the slot
		/// holding HideConnection(30817) this table goes on with filled entries where activeMessage
		/// has a long run of nulls, so equal indices past that point generally give different
		/// strings. The two tables must not be treated as interchangeable.
		/// </summary>
		internal static string[] activeLock =
			new string[] {
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null,  null,  ProjectOptions.HideConnection(30069),  ProjectOptions.HideConnection(30080),
		ProjectOptions.HideConnection(30093),  ProjectOptions.HideConnection(30110),  ProjectOptions.HideConnection(30131),  ProjectOptions.HideConnection(30144),
		ProjectOptions.HideConnection(30159),  ProjectOptions.HideConnection(30954),  ProjectOptions.HideConnection(30199),  ProjectOptions.HideConnection(30218),
		ProjectOptions.HideConnection(30239),  ProjectOptions.HideConnection(30256),  ProjectOptions.HideConnection(30265),  ProjectOptions.HideConnection(30276),
		ProjectOptions.HideConnection(30289),  ProjectOptions.HideConnection(30302),  ProjectOptions.HideConnection(30313),  ProjectOptions.HideConnection(30322),
		ProjectOptions.HideConnection(30329),  ProjectOptions.HideConnection(30336),  ProjectOptions.HideConnection(30347),  ProjectOptions.HideConnection(30356),
		ProjectOptions.HideConnection(30365),  ProjectOptions.HideConnection(30372),  ProjectOptions.HideConnection(30383),  ProjectOptions.HideConnection(30394),
		ProjectOptions.HideConnection(30403),  ProjectOptions.HideConnection(30414),  ProjectOptions.HideConnection(30433),  ProjectOptions.HideConnection(30442),
		ProjectOptions.HideConnection(30453),  ProjectOptions.HideConnection(30468),  ProjectOptions.HideConnection(30485),  ProjectOptions.HideConnection(30490),
		ProjectOptions.HideConnection(30493),  ProjectOptions.HideConnection(30496),  ProjectOptions.HideConnection(30499),  ProjectOptions.HideConnection(30502),
		ProjectOptions.HideConnection(30505),  ProjectOptions.HideConnection(30508),  ProjectOptions.HideConnection(30511),  ProjectOptions.HideConnection(30514),
		ProjectOptions.HideConnection(30517),  ProjectOptions.HideConnection(30520),  ProjectOptions.HideConnection(30523),  ProjectOptions.HideConnection(30526),
		ProjectOptions.HideConnection(30529),  ProjectOptions.HideConnection(30532),  ProjectOptions.HideConnection(30535),  ProjectOptions.HideConnection(30538),
		ProjectOptions.HideConnection(30541),  ProjectOptions.HideConnection(30544),  ProjectOptions.HideConnection(30547),  ProjectOptions.HideConnection(30550),
		ProjectOptions.HideConnection(30553),  ProjectOptions.HideConnection(30556),  ProjectOptions.HideConnection(30559),  ProjectOptions.HideConnection(30562),
		ProjectOptions.HideConnection(30565),  ProjectOptions.HideConnection(30568),  ProjectOptions.HideConnection(30591),  ProjectOptions.HideConnection(30610),
		ProjectOptions.HideConnection(30635),  ProjectOptions.HideConnection(30658),  ProjectOptions.HideConnection(31376),  ProjectOptions.HideConnection(30698),
		ProjectOptions.HideConnection(30701),  ProjectOptions.HideConnection(30704),  ProjectOptions.HideConnection(28812),  ProjectOptions.HideConnection(30707),
		ProjectOptions.HideConnection(30710),  ProjectOptions.HideConnection(29210),  ProjectOptions.HideConnection(30713),  ProjectOptions.HideConnection(30716),
		ProjectOptions.HideConnection(30719),  ProjectOptions.HideConnection(30722),  ProjectOptions.HideConnection(30725),  ProjectOptions.HideConnection(30728),
		ProjectOptions.HideConnection(30731),  ProjectOptions.HideConnection(30734),  ProjectOptions.HideConnection(30737),  ProjectOptions.HideConnection(30740),
		ProjectOptions.HideConnection(30743),  ProjectOptions.HideConnection(30746),  ProjectOptions.HideConnection(30749),  ProjectOptions.HideConnection(30752),
		ProjectOptions.HideConnection(30755),  ProjectOptions.HideConnection(30758),  ProjectOptions.HideConnection(30761),  ProjectOptions.HideConnection(30764),
		ProjectOptions.HideConnection(30767),  ProjectOptions.HideConnection(30770),  ProjectOptions.HideConnection(30789),  ProjectOptions.HideConnection(30796),
		ProjectOptions.HideConnection(30817),  null,  ProjectOptions.HideConnection(32119),  ProjectOptions.HideConnection(32151),  ProjectOptions.HideConnection(32175),  ProjectOptions.HideConnection(32192),
		ProjectOptions.HideConnection(32328),  ProjectOptions.HideConnection(32377),  ProjectOptions.HideConnection(32471),  ProjectOptions.HideConnection(32548),  ProjectOptions.HideConnection(32603),  ProjectOptions.HideConnection(32561),  ProjectOptions.HideConnection(32584),  ProjectOptions.HideConnection(32627),
		ProjectOptions.HideConnection(32616),  ProjectOptions.HideConnection(32640),  ProjectOptions.HideConnection(32657),  ProjectOptions.HideConnection(32712),  ProjectOptions.HideConnection(32670),  ProjectOptions.HideConnection(32693),  ProjectOptions.HideConnection(32725),  ProjectOptions.HideConnection(32780),
		ProjectOptions.HideConnection(32738),  ProjectOptions.HideConnection(32761),  ProjectOptions.HideConnection(32793),  ProjectOptions.HideConnection(32806),  ProjectOptions.HideConnection(32861),  ProjectOptions.HideConnection(32819),  ProjectOptions.HideConnection(32842),  ProjectOptions.HideConnection(32874),
		ProjectOptions.HideConnection(32900),  ProjectOptions.HideConnection(32955),  ProjectOptions.HideConnection(32913),  ProjectOptions.HideConnection(32936),  ProjectOptions.HideConnection(31108),  ProjectOptions.HideConnection(31907),  ProjectOptions.HideConnection(30859),  ProjectOptions.HideConnection(30868),
		ProjectOptions.HideConnection(30922),  ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(31169),  ProjectOptions.HideConnection(31713),  ProjectOptions.HideConnection(31981),  ProjectOptions.HideConnection(32064),  ProjectOptions.HideConnection(31783),  ProjectOptions.HideConnection(31387),
		ProjectOptions.HideConnection(31473),  null,  ProjectOptions.HideConnection(31576),  ProjectOptions.HideConnection(31617),  null,  ProjectOptions.HideConnection(31824),  null,  null,
		ProjectOptions.HideConnection(30902),  ProjectOptions.HideConnection(31778),  null,  null,  null,  null,  null,  ProjectOptions.HideConnection(31581),
		ProjectOptions.HideConnection(31635),  null,  ProjectOptions.HideConnection(31660),  ProjectOptions.HideConnection(31695),  ProjectOptions.HideConnection(31351),  ProjectOptions.HideConnection(30838),  ProjectOptions.HideConnection(31757),  null,
		ProjectOptions.HideConnection(30909),  null,  null,  ProjectOptions.HideConnection(31002),  ProjectOptions.HideConnection(31282),  ProjectOptions.HideConnection(31311),  ProjectOptions.HideConnection(30069),  ProjectOptions.HideConnection(32138),
		ProjectOptions.HideConnection(32162),  ProjectOptions.HideConnection(32409),  ProjectOptions.HideConnection(31630),  ProjectOptions.HideConnection(31708),  ProjectOptions.HideConnection(31095),  ProjectOptions.HideConnection(31563),  ProjectOptions.HideConnection(30977),  ProjectOptions.HideConnection(31255),
		ProjectOptions.HideConnection(30679),  ProjectOptions.HideConnection(30178),  ProjectOptions.HideConnection(31875),  null,  ProjectOptions.HideConnection(32981),  ProjectOptions.HideConnection(32516),  ProjectOptions.HideConnection(30885),  ProjectOptions.HideConnection(30937),
		ProjectOptions.HideConnection(31029),  ProjectOptions.HideConnection(31056),  ProjectOptions.HideConnection(31085),  ProjectOptions.HideConnection(31090),  ProjectOptions.HideConnection(31121),  ProjectOptions.HideConnection(31140),  ProjectOptions.HideConnection(31201),  ProjectOptions.HideConnection(31230),
		ProjectOptions.HideConnection(31328),  ProjectOptions.HideConnection(32096),  ProjectOptions.HideConnection(32205),  ProjectOptions.HideConnection(32083),  ProjectOptions.HideConnection(32228),  ProjectOptions.HideConnection(32247),  ProjectOptions.HideConnection(32260),  ProjectOptions.HideConnection(32273),
		ProjectOptions.HideConnection(32296),  ProjectOptions.HideConnection(32315),  ProjectOptions.HideConnection(32341),  ProjectOptions.HideConnection(32354),  null,  ProjectOptions.HideConnection(32396),  ProjectOptions.HideConnection(32435),  ProjectOptions.HideConnection(32448),
		ProjectOptions.HideConnection(32490),  ProjectOptions.HideConnection(31665),  ProjectOptions.HideConnection(31398),  ProjectOptions.HideConnection(31419),  ProjectOptions.HideConnection(31430),  ProjectOptions.HideConnection(31443),  ProjectOptions.HideConnection(31454),  ProjectOptions.HideConnection(31490),
		ProjectOptions.HideConnection(31499),  ProjectOptions.HideConnection(31514),  ProjectOptions.HideConnection(31539),  ProjectOptions.HideConnection(31552) };
		/// <summary>
		/// ExtractOutline selects this table for the key HideConnection(36621). It keeps the same
		/// leading null run as activeMessage, so index 32 again holds HideConnection(30069), while
		/// index 33 holds HideConnection(33013) instead of HideConnection(30080). Many numbers here
		/// appear in no other table, and some slots reuse calls from the other arrays, such as
		/// HideConnection(30265) and HideConnection(30276). Null slots are scattered throughout,
		/// including near the end, so a caller must check each copied entry for null before using
		/// it.
		/// </summary>
		internal static string[] caption =
			new string[] {
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null,  null,  ProjectOptions.HideConnection(30069),  ProjectOptions.HideConnection(33013),
		ProjectOptions.HideConnection(33036),  ProjectOptions.HideConnection(34555),  ProjectOptions.HideConnection(33071),  ProjectOptions.HideConnection(33100),
		ProjectOptions.HideConnection(33129),  ProjectOptions.HideConnection(33158),  ProjectOptions.HideConnection(33179),  ProjectOptions.HideConnection(33214),
		ProjectOptions.HideConnection(33251),  ProjectOptions.HideConnection(33280),  ProjectOptions.HideConnection(30265),  ProjectOptions.HideConnection(30276),
		ProjectOptions.HideConnection(30289),  ProjectOptions.HideConnection(30885),  ProjectOptions.HideConnection(33309),  ProjectOptions.HideConnection(33334),
		ProjectOptions.HideConnection(33357),  ProjectOptions.HideConnection(33380),  ProjectOptions.HideConnection(33407),  ProjectOptions.HideConnection(33432),
		ProjectOptions.HideConnection(33457),  ProjectOptions.HideConnection(33480),  ProjectOptions.HideConnection(33507),  ProjectOptions.HideConnection(33534),
		ProjectOptions.HideConnection(30403),  ProjectOptions.HideConnection(30414),  null,  ProjectOptions.HideConnection(33586),  
		null,  ProjectOptions.HideConnection(33654),  null,  null,  
		 null,  null,  ProjectOptions.HideConnection(35997),  null,  
		 null,  ProjectOptions.HideConnection(31854),  ProjectOptions.HideConnection(31809),  ProjectOptions.HideConnection(31931),  
		ProjectOptions.HideConnection(34922),  ProjectOptions.HideConnection(34941),  ProjectOptions.HideConnection(34966),  ProjectOptions.HideConnection(34989),  
		ProjectOptions.HideConnection(35014),  ProjectOptions.HideConnection(35031),  null,  null,  
		 null,  null,  null,  null,  
		 ProjectOptions.HideConnection(33934),  ProjectOptions.HideConnection(31085),  
		ProjectOptions.HideConnection(31090),  ProjectOptions.HideConnection(33939),  ProjectOptions.HideConnection(33946),  ProjectOptions.HideConnection(33953),  
		null,  ProjectOptions.HideConnection(33988),  ProjectOptions.HideConnection(34025),  ProjectOptions.HideConnection(34791),  
		ProjectOptions.HideConnection(34085),  ProjectOptions.HideConnection(34106),  ProjectOptions.HideConnection(34119),  ProjectOptions.HideConnection(34132),  
		ProjectOptions.HideConnection(34145),  ProjectOptions.HideConnection(34158),  ProjectOptions.HideConnection(34171),  ProjectOptions.HideConnection(34184),  
		ProjectOptions.HideConnection(34197),  ProjectOptions.HideConnection(34210),  ProjectOptions.HideConnection(34223),  ProjectOptions.HideConnection(34236),  
		ProjectOptions.HideConnection(34249),  ProjectOptions.HideConnection(34262),  ProjectOptions.HideConnection(34275),  ProjectOptions.HideConnection(34288),  
		ProjectOptions.HideConnection(34301),  ProjectOptions.HideConnection(34314),  ProjectOptions.HideConnection(34327),  ProjectOptions.HideConnection(34340),  
		ProjectOptions.HideConnection(34353),  ProjectOptions.HideConnection(34366),  ProjectOptions.HideConnection(34379),  ProjectOptions.HideConnection(34392),  
		ProjectOptions.HideConnection(34405),  ProjectOptions.HideConnection(34418),  ProjectOptions.HideConnection(34431),  ProjectOptions.HideConnection(34444),  
		ProjectOptions.HideConnection(34471),  ProjectOptions.HideConnection(34490),  ProjectOptions.HideConnection(34503),  null,
		null,  ProjectOptions.HideConnection(33681),  ProjectOptions.HideConnection(33719),  null,  
		 null,  null,  
		 null,  ProjectOptions.HideConnection(35610),  ProjectOptions.HideConnection(35587),  ProjectOptions.HideConnection(35633),  
		ProjectOptions.HideConnection(35689),  ProjectOptions.HideConnection(35666),  ProjectOptions.HideConnection(35718),  ProjectOptions.HideConnection(35754),  
		ProjectOptions.HideConnection(35804),  ProjectOptions.HideConnection(35781),  ProjectOptions.HideConnection(35827),  ProjectOptions.HideConnection(35860),  
		ProjectOptions.HideConnection(35912),  ProjectOptions.HideConnection(35889),  ProjectOptions.HideConnection(35935),  ProjectOptions.HideConnection(35968),  
		ProjectOptions.HideConnection(36014),  ProjectOptions.HideConnection(36060),  ProjectOptions.HideConnection(36037),  ProjectOptions.HideConnection(36083),  
		ProjectOptions.HideConnection(36139),  ProjectOptions.HideConnection(36116),  ProjectOptions.HideConnection(36229),  ProjectOptions.HideConnection(36206),  
		ProjectOptions.HideConnection(36252),  ProjectOptions.HideConnection(36285),  null,  ProjectOptions.HideConnection(35175),  
		ProjectOptions.HideConnection(35325),  ProjectOptions.HideConnection(35298),  ProjectOptions.HideConnection(35375),  ProjectOptions.HideConnection(35425),  
		ProjectOptions.HideConnection(35398),  ProjectOptions.HideConnection(34603),  null,  ProjectOptions.HideConnection(35477),  
		ProjectOptions.HideConnection(35275),  null,  ProjectOptions.HideConnection(34649),  null,  
		ProjectOptions.HideConnection(34697),  ProjectOptions.HideConnection(33858),  ProjectOptions.HideConnection(35350),  null,  
		ProjectOptions.HideConnection(35560),  ProjectOptions.HideConnection(35531),  ProjectOptions.HideConnection(36314),  null,  
		ProjectOptions.HideConnection(35502),  null,  null,  ProjectOptions.HideConnection(36337),  
		 null,  ProjectOptions.HideConnection(35452),  ProjectOptions.HideConnection(35227),  ProjectOptions.HideConnection(34626),  
		ProjectOptions.HideConnection(35739),  ProjectOptions.HideConnection(36183),  ProjectOptions.HideConnection(34887),  ProjectOptions.HideConnection(35252),  
		ProjectOptions.HideConnection(34580),  null,  null,  null,  
		 null,  null,  null,  ProjectOptions.HideConnection(34862),  
		 null,  null,  null,  null,  
		 null,  ProjectOptions.HideConnection(36168),  ProjectOptions.HideConnection(34770),  ProjectOptions.HideConnection(34056),  
		null,  null,  null,  null,  
		 ProjectOptions.HideConnection(34524),  null,  ProjectOptions.HideConnection(36358),  null,  
		 ProjectOptions.HideConnection(31734),  ProjectOptions.HideConnection(31958),  ProjectOptions.HideConnection(32037),  ProjectOptions.HideConnection(35075),  
		ProjectOptions.HideConnection(35100),  ProjectOptions.HideConnection(35125),  ProjectOptions.HideConnection(35148),  ProjectOptions.HideConnection(35202),  
		ProjectOptions.HideConnection(35050),  null,  ProjectOptions.HideConnection(33763),  ProjectOptions.HideConnection(33877),  
		ProjectOptions.HideConnection(33915),  null,  null,  ProjectOptions.HideConnection(33782),  
		ProjectOptions.HideConnection(33896),  ProjectOptions.HideConnection(33744),  null,  null,  
		 null,  null,  null,  ProjectOptions.HideConnection(33801),  
		ProjectOptions.HideConnection(34820),  ProjectOptions.HideConnection(34676),  ProjectOptions.HideConnection(34747),  ProjectOptions.HideConnection(33700),  
		ProjectOptions.HideConnection(33839),  ProjectOptions.HideConnection(33820),  ProjectOptions.HideConnection(33559),  ProjectOptions.HideConnection(33625),  
		ProjectOptions.HideConnection(34718),  ProjectOptions.HideConnection(34843),  null,  null,  
		 null,  null };
		/// <summary>
		/// ExtractOutline selects this table for the key HideConnection(28663). It is the only
		/// table with filled slots inside the first 32 positions: index 0 and index 9 both hold
		/// HideConnection(30069), and indices 1 to 8 and 10 to 31 are null. From index 32, which
		/// again holds HideConnection(30069), the entries are all filled. Some calls repeat within
		/// the table; HideConnection(31188), for one, appears at several indices, so a lookup by
		/// value would find more than one slot.
		/// </summary>
		internal static string[] colorAvailable =
			new string[] {
		 ProjectOptions.HideConnection(30069), null,  null, null,
		 null,  null,  null, null,
		 null,  ProjectOptions.HideConnection(30069),  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 null,  null,  null, null,
		 ProjectOptions.HideConnection(30069),
		ProjectOptions.HideConnection(30080),  ProjectOptions.HideConnection(30093),  ProjectOptions.HideConnection(30110),  ProjectOptions.HideConnection(30131),
		ProjectOptions.HideConnection(30144),  ProjectOptions.HideConnection(30159),  ProjectOptions.HideConnection(30954),  ProjectOptions.HideConnection(30199),
		ProjectOptions.HideConnection(30218),  ProjectOptions.HideConnection(30239),  ProjectOptions.HideConnection(30256),  ProjectOptions.HideConnection(30265),
		ProjectOptions.HideConnection(30276),  ProjectOptions.HideConnection(30289),  ProjectOptions.HideConnection(30302),  ProjectOptions.HideConnection(30313),
		ProjectOptions.HideConnection(30322),  ProjectOptions.HideConnection(30329),  ProjectOptions.HideConnection(30336),  ProjectOptions.HideConnection(30347),
		ProjectOptions.HideConnection(30356),  ProjectOptions.HideConnection(30365),  ProjectOptions.HideConnection(30372),  ProjectOptions.HideConnection(30383),
		ProjectOptions.HideConnection(30394),  ProjectOptions.HideConnection(30403),  ProjectOptions.HideConnection(30414),  ProjectOptions.HideConnection(30433),
		ProjectOptions.HideConnection(30442),  ProjectOptions.HideConnection(30453),  ProjectOptions.HideConnection(30468),  ProjectOptions.HideConnection(30485),
		ProjectOptions.HideConnection(30490),  ProjectOptions.HideConnection(30493),  ProjectOptions.HideConnection(30496),  ProjectOptions.HideConnection(30499),
		ProjectOptions.HideConnection(30502),  ProjectOptions.HideConnection(30505),  ProjectOptions.HideConnection(30508),  ProjectOptions.HideConnection(30511),
		ProjectOptions.HideConnection(30514),  ProjectOptions.HideConnection(30517),  ProjectOptions.HideConnection(30520),  ProjectOptions.HideConnection(30523),
		ProjectOptions.HideConnection(30526),  ProjectOptions.HideConnection(30529),  ProjectOptions.HideConnection(30532),  ProjectOptions.HideConnection(30535),
		ProjectOptions.HideConnection(30538),  ProjectOptions.HideConnection(30541),  ProjectOptions.HideConnection(30544),  ProjectOptions.HideConnection(30547),
		ProjectOptions.HideConnection(30550),  ProjectOptions.HideConnection(30553),  ProjectOptions.HideConnection(30556),  ProjectOptions.HideConnection(30559),
		ProjectOptions.HideConnection(30562),  ProjectOptions.HideConnection(30565),  ProjectOptions.HideConnection(30568),  ProjectOptions.HideConnection(30591),
		ProjectOptions.HideConnection(30610),  ProjectOptions.HideConnection(30635),  ProjectOptions.HideConnection(30658),  ProjectOptions.HideConnection(31376),
		ProjectOptions.HideConnection(30698),  ProjectOptions.HideConnection(30701),  ProjectOptions.HideConnection(30704),  ProjectOptions.HideConnection(28812),
		ProjectOptions.HideConnection(30707),  ProjectOptions.HideConnection(30710),  ProjectOptions.HideConnection(29210),  ProjectOptions.HideConnection(30713),
		ProjectOptions.HideConnection(30716),  ProjectOptions.HideConnection(30719),  ProjectOptions.HideConnection(30722),  ProjectOptions.HideConnection(30725),
		ProjectOptions.HideConnection(30728),  ProjectOptions.HideConnection(30731),  ProjectOptions.HideConnection(30734),  ProjectOptions.HideConnection(30737),
		ProjectOptions.HideConnection(30740),  ProjectOptions.HideConnection(30743),  ProjectOptions.HideConnection(30746),  ProjectOptions.HideConnection(30749),
		ProjectOptions.HideConnection(30752),  ProjectOptions.HideConnection(30755),  ProjectOptions.HideConnection(30758),  ProjectOptions.HideConnection(30761),
		ProjectOptions.HideConnection(30764),  ProjectOptions.HideConnection(30767),  ProjectOptions.HideConnection(30770),  ProjectOptions.HideConnection(30789),
		ProjectOptions.HideConnection(30796),  ProjectOptions.HideConnection(30817),  ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(37162),
		ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(31201),  ProjectOptions.HideConnection(30909),  ProjectOptions.HideConnection(31230),
		ProjectOptions.HideConnection(31311),  ProjectOptions.HideConnection(31108),  ProjectOptions.HideConnection(31121),  ProjectOptions.HideConnection(31398),
		ProjectOptions.HideConnection(31328),  ProjectOptions.HideConnection(32422),  ProjectOptions.HideConnection(31029),  ProjectOptions.HideConnection(31630),
		ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(32535),  ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(31188),
		ProjectOptions.HideConnection(30679),  ProjectOptions.HideConnection(30178),  ProjectOptions.HideConnection(30977),  ProjectOptions.HideConnection(31255),
		ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(31095),  ProjectOptions.HideConnection(31563),  ProjectOptions.HideConnection(31419),
		ProjectOptions.HideConnection(31783),  ProjectOptions.HideConnection(32887),  ProjectOptions.HideConnection(31056),  ProjectOptions.HideConnection(31708),
		ProjectOptions.HideConnection(31188),  ProjectOptions.HideConnection(33000),  ProjectOptions.HideConnection(32516),  ProjectOptions.HideConnection(30069),
		ProjectOptions.HideConnection(30838),  ProjectOptions.HideConnection(30859),  ProjectOptions.HideConnection(30868),  ProjectOptions.HideConnection(30937),
		ProjectOptions.HideConnection(30902),  ProjectOptions.HideConnection(31888),  ProjectOptions.HideConnection(30922),  ProjectOptions.HideConnection(31473),
		ProjectOptions.HideConnection(32064),  ProjectOptions.HideConnection(31581),  ProjectOptions.HideConnection(31002),  ProjectOptions.HideConnection(31757),
		ProjectOptions.HideConnection(30276),  ProjectOptions.HideConnection(31981),  ProjectOptions.HideConnection(31430),  ProjectOptions.HideConnection(31907),
		ProjectOptions.HideConnection(31824),  ProjectOptions.HideConnection(31958),  ProjectOptions.HideConnection(32037),  ProjectOptions.HideConnection(31387),
		ProjectOptions.HideConnection(31778),  ProjectOptions.HideConnection(31169),  ProjectOptions.HideConnection(31140),  ProjectOptions.HideConnection(31499),
		ProjectOptions.HideConnection(31734),  ProjectOptions.HideConnection(31635),  ProjectOptions.HideConnection(31282),  ProjectOptions.HideConnection(31854),
		ProjectOptions.HideConnection(31809),  ProjectOptions.HideConnection(31931),  ProjectOptions.HideConnection(31351),  ProjectOptions.HideConnection(32138),
		ProjectOptions.HideConnection(32083),  ProjectOptions.HideConnection(32096),  ProjectOptions.HideConnection(32162),  ProjectOptions.HideConnection(32119),
		ProjectOptions.HideConnection(32151),  ProjectOptions.HideConnection(31576),  ProjectOptions.HideConnection(32175),  ProjectOptions.HideConnection(32247),
		ProjectOptions.HideConnection(32192),  ProjectOptions.HideConnection(32205),  ProjectOptions.HideConnection(32228),  ProjectOptions.HideConnection(32315),
		ProjectOptions.HideConnection(32260),  ProjectOptions.HideConnection(32273),  ProjectOptions.HideConnection(32296),  ProjectOptions.HideConnection(31802),
		ProjectOptions.HideConnection(32328),  ProjectOptions.HideConnection(32396),  ProjectOptions.HideConnection(32341),  ProjectOptions.HideConnection(32354),
		ProjectOptions.HideConnection(32409),  ProjectOptions.HideConnection(32377),  ProjectOptions.HideConnection(32020),  ProjectOptions.HideConnection(31617),
		ProjectOptions.HideConnection(32490),  ProjectOptions.HideConnection(32435),  ProjectOptions.HideConnection(32448),  ProjectOptions.HideConnection(32471),
		ProjectOptions.HideConnection(32503),  ProjectOptions.HideConnection(31843),  ProjectOptions.HideConnection(31713),  ProjectOptions.HideConnection(32603),
		ProjectOptions.HideConnection(32548),  ProjectOptions.HideConnection(32561),  ProjectOptions.HideConnection(32627),  ProjectOptions.HideConnection(32584),
		ProjectOptions.HideConnection(32616),  ProjectOptions.HideConnection(31660),  ProjectOptions.HideConnection(32640),  ProjectOptions.HideConnection(32712),
		ProjectOptions.HideConnection(32657),  ProjectOptions.HideConnection(32670),  ProjectOptions.HideConnection(32693),  ProjectOptions.HideConnection(32780),
		ProjectOptions.HideConnection(32725),  ProjectOptions.HideConnection(32738),  ProjectOptions.HideConnection(32761),  ProjectOptions.HideConnection(32013),
		ProjectOptions.HideConnection(32793),  ProjectOptions.HideConnection(32861),  ProjectOptions.HideConnection(32806),  ProjectOptions.HideConnection(32819),
		ProjectOptions.HideConnection(32874),  ProjectOptions.HideConnection(32842),  ProjectOptions.HideConnection(31875),  ProjectOptions.HideConnection(31695),
		ProjectOptions.HideConnection(32955),  ProjectOptions.HideConnection(32900),  ProjectOptions.HideConnection(32913),  ProjectOptions.HideConnection(32936),
		ProjectOptions.HideConnection(32968),  ProjectOptions.HideConnection(31920),  ProjectOptions.HideConnection(32981)};
		/// <summary>
		/// The verbatim prefix @ is needed because lock is a C# keyword. ExtractOutline selects
		/// this table for the key HideConnection(28696). Every slot is filled, so a copy of it
		/// contains no nulls. The value that the other tables leave as null is here
		/// HideConnection(30054), which fills indices 0 to 31, a second long run in the middle, and
		/// the final slot. Index 32 holds HideConnection(30069), index 33 HideConnection(30080),
		/// and index 34 HideConnection(37171).
		/// </summary>
		internal static string[] @lock =
			new string[] {
		 ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30069), ProjectOptions.HideConnection(30080), ProjectOptions.HideConnection(37171), ProjectOptions.HideConnection(30110), 
		ProjectOptions.HideConnection(37190), ProjectOptions.HideConnection(30144), ProjectOptions.HideConnection(30159), ProjectOptions.HideConnection(37213), 
		ProjectOptions.HideConnection(30199), ProjectOptions.HideConnection(30218), ProjectOptions.HideConnection(37230), ProjectOptions.HideConnection(30256), 
		ProjectOptions.HideConnection(30265), ProjectOptions.HideConnection(32002), ProjectOptions.HideConnection(30289), ProjectOptions.HideConnection(30302), 
		ProjectOptions.HideConnection(30313), ProjectOptions.HideConnection(30322), ProjectOptions.HideConnection(30329), ProjectOptions.HideConnection(30336), 
		ProjectOptions.HideConnection(30347), ProjectOptions.HideConnection(30356), ProjectOptions.HideConnection(30365), ProjectOptions.HideConnection(30372), 
		ProjectOptions.HideConnection(30383), ProjectOptions.HideConnection(30394), ProjectOptions.HideConnection(30403), ProjectOptions.HideConnection(30414), 
		ProjectOptions.HideConnection(30433), ProjectOptions.HideConnection(30442), ProjectOptions.HideConnection(30453), ProjectOptions.HideConnection(30468), 
		ProjectOptions.HideConnection(37255), ProjectOptions.HideConnection(37274), ProjectOptions.HideConnection(37285), ProjectOptions.HideConnection(37294), 
		ProjectOptions.HideConnection(36935), ProjectOptions.HideConnection(37301), ProjectOptions.HideConnection(37316), ProjectOptions.HideConnection(37323), 
		ProjectOptions.HideConnection(37334), ProjectOptions.HideConnection(37341), ProjectOptions.HideConnection(37350), ProjectOptions.HideConnection(37363), 
		ProjectOptions.HideConnection(37374), ProjectOptions.HideConnection(37387), ProjectOptions.HideConnection(37392), ProjectOptions.HideConnection(37397), 
		ProjectOptions.HideConnection(37412), ProjectOptions.HideConnection(37417), ProjectOptions.HideConnection(37428), ProjectOptions.HideConnection(37435), 
		ProjectOptions.HideConnection(37446), ProjectOptions.HideConnection(37453), ProjectOptions.HideConnection(37468), ProjectOptions.HideConnection(36886), 
		ProjectOptions.HideConnection(37481), ProjectOptions.HideConnection(37486), ProjectOptions.HideConnection(37493), ProjectOptions.HideConnection(30568), 
		ProjectOptions.HideConnection(37502), ProjectOptions.HideConnection(30610), ProjectOptions.HideConnection(37521), ProjectOptions.HideConnection(30658), 
		ProjectOptions.HideConnection(37548), ProjectOptions.HideConnection(37567), ProjectOptions.HideConnection(37578), ProjectOptions.HideConnection(37587), 
		ProjectOptions.HideConnection(37594), ProjectOptions.HideConnection(37605), ProjectOptions.HideConnection(37620), ProjectOptions.HideConnection(37627), 
		ProjectOptions.HideConnection(37638), ProjectOptions.HideConnection(37645), ProjectOptions.HideConnection(37654), ProjectOptions.HideConnection(37663), 
		ProjectOptions.HideConnection(37674), ProjectOptions.HideConnection(31778), ProjectOptions.HideConnection(37687), ProjectOptions.HideConnection(37692), 
		ProjectOptions.HideConnection(36864), ProjectOptions.HideConnection(37707), ProjectOptions.HideConnection(37718), ProjectOptions.HideConnection(37725), 
		ProjectOptions.HideConnection(37736), ProjectOptions.HideConnection(37743), ProjectOptions.HideConnection(37758), ProjectOptions.HideConnection(37771), 
		ProjectOptions.HideConnection(37782), ProjectOptions.HideConnection(37787), ProjectOptions.HideConnection(37794), ProjectOptions.HideConnection(30770), 
		ProjectOptions.HideConnection(30789), ProjectOptions.HideConnection(30796), ProjectOptions.HideConnection(37803), ProjectOptions.HideConnection(30054), 
		 ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(37162), ProjectOptions.HideConnection(37818), ProjectOptions.HideConnection(37835), ProjectOptions.HideConnection(36763), 
		ProjectOptions.HideConnection(30885), ProjectOptions.HideConnection(36746), ProjectOptions.HideConnection(30909), ProjectOptions.HideConnection(37848), 
		ProjectOptions.HideConnection(37857), ProjectOptions.HideConnection(37872), ProjectOptions.HideConnection(37883), ProjectOptions.HideConnection(37894), 
		ProjectOptions.HideConnection(37913), ProjectOptions.HideConnection(37932), ProjectOptions.HideConnection(37947), ProjectOptions.HideConnection(37968), 
		ProjectOptions.HideConnection(31907), ProjectOptions.HideConnection(31824), ProjectOptions.HideConnection(37987), ProjectOptions.HideConnection(36782), 
		ProjectOptions.HideConnection(32020), ProjectOptions.HideConnection(38000), ProjectOptions.HideConnection(36807), ProjectOptions.HideConnection(31188), 
		ProjectOptions.HideConnection(31875), ProjectOptions.HideConnection(36729), ProjectOptions.HideConnection(38025), ProjectOptions.HideConnection(36912), 
		ProjectOptions.HideConnection(31311), ProjectOptions.HideConnection(38048), ProjectOptions.HideConnection(38071), ProjectOptions.HideConnection(38096), 
		ProjectOptions.HideConnection(38125), ProjectOptions.HideConnection(38136), ProjectOptions.HideConnection(38153), ProjectOptions.HideConnection(38170), 
		ProjectOptions.HideConnection(38193), ProjectOptions.HideConnection(38222), ProjectOptions.HideConnection(38243), ProjectOptions.HideConnection(38260), 
		ProjectOptions.HideConnection(38285), ProjectOptions.HideConnection(38296), ProjectOptions.HideConnection(38325), ProjectOptions.HideConnection(38354), 
		ProjectOptions.HideConnection(38373), ProjectOptions.HideConnection(38398), ProjectOptions.HideConnection(38423), ProjectOptions.HideConnection(38438), 
		ProjectOptions.HideConnection(38459), ProjectOptions.HideConnection(38470), ProjectOptions.HideConnection(38487), ProjectOptions.HideConnection(38514), 
		ProjectOptions.HideConnection(38543), ProjectOptions.HideConnection(36849), ProjectOptions.HideConnection(36897), ProjectOptions.HideConnection(38572), 
		ProjectOptions.HideConnection(31757), ProjectOptions.HideConnection(38587), ProjectOptions.HideConnection(38608), ProjectOptions.HideConnection(38627), 
		ProjectOptions.HideConnection(38652), ProjectOptions.HideConnection(38677), ProjectOptions.HideConnection(38698), ProjectOptions.HideConnection(38725), 
		ProjectOptions.HideConnection(36979), ProjectOptions.HideConnection(38750), ProjectOptions.HideConnection(38769), ProjectOptions.HideConnection(38794), 
		ProjectOptions.HideConnection(38821), ProjectOptions.HideConnection(36830), ProjectOptions.HideConnection(38848), ProjectOptions.HideConnection(38871), 
		ProjectOptions.HideConnection(38894), ProjectOptions.HideConnection(38917), ProjectOptions.HideConnection(38944), ProjectOptions.HideConnection(38971), 
		ProjectOptions.HideConnection(38998), ProjectOptions.HideConnection(39021), ProjectOptions.HideConnection(39046), ProjectOptions.HideConnection(39069), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(39084), ProjectOptions.HideConnection(36869), ProjectOptions.HideConnection(39105), 
		ProjectOptions.HideConnection(39126), ProjectOptions.HideConnection(39147), ProjectOptions.HideConnection(39168), ProjectOptions.HideConnection(39193), 
		ProjectOptions.HideConnection(39218), ProjectOptions.HideConnection(39243), ProjectOptions.HideConnection(39272), ProjectOptions.HideConnection(39301), 
		ProjectOptions.HideConnection(39330), ProjectOptions.HideConnection(39355), ProjectOptions.HideConnection(39382), ProjectOptions.HideConnection(30054)};
		internal static string[] parentReason =
			new string[] {
		 ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30069), 
		ProjectOptions.HideConnection(39407), ProjectOptions.HideConnection(39412), ProjectOptions.HideConnection(39417), ProjectOptions.HideConnection(39426), 
		ProjectOptions.HideConnection(39431), ProjectOptions.HideConnection(39436), ProjectOptions.HideConnection(39441), ProjectOptions.HideConnection(39450), 
		ProjectOptions.HideConnection(39459), ProjectOptions.HideConnection(39468), ProjectOptions.HideConnection(39475), ProjectOptions.HideConnection(39482), 
		ProjectOptions.HideConnection(39489), ProjectOptions.HideConnection(39496), ProjectOptions.HideConnection(39503), ProjectOptions.HideConnection(39510), 
		ProjectOptions.HideConnection(39519), ProjectOptions.HideConnection(39526), ProjectOptions.HideConnection(39533), ProjectOptions.HideConnection(39540), 
		ProjectOptions.HideConnection(39547), ProjectOptions.HideConnection(39554), ProjectOptions.HideConnection(39561), ProjectOptions.HideConnection(39568), 
		ProjectOptions.HideConnection(39575), ProjectOptions.HideConnection(39582), ProjectOptions.HideConnection(39589), ProjectOptions.HideConnection(39596), 
		ProjectOptions.HideConnection(39603), ProjectOptions.HideConnection(39608), ProjectOptions.HideConnection(39613), ProjectOptions.HideConnection(39618), 
		ProjectOptions.HideConnection(39623), ProjectOptions.HideConnection(39630), ProjectOptions.HideConnection(39637), ProjectOptions.HideConnection(39644), 
		ProjectOptions.HideConnection(39651), ProjectOptions.HideConnection(39658), ProjectOptions.HideConnection(39665), ProjectOptions.HideConnection(39672), 
		ProjectOptions.HideConnection(39679), ProjectOptions.HideConnection(39686), ProjectOptions.HideConnection(39693), ProjectOptions.HideConnection(39700), 
		ProjectOptions.HideConnection(39707), ProjectOptions.HideConnection(39714), ProjectOptions.HideConnection(39721), ProjectOptions.HideConnection(39728), 
		ProjectOptions.HideConnection(39735), ProjectOptions.HideConnection(39742), ProjectOptions.HideConnection(39749), ProjectOptions.HideConnection(39756), 
		ProjectOptions.HideConnection(39763), ProjectOptions.HideConnection(39770), ProjectOptions.HideConnection(39777), ProjectOptions.HideConnection(39784), 
		ProjectOptions.HideConnection(39791), ProjectOptions.HideConnection(39798), ProjectOptions.HideConnection(39805), ProjectOptions.HideConnection(39812), 
		ProjectOptions.HideConnection(39819), ProjectOptions.HideConnection(39826), ProjectOptions.HideConnection(39833), ProjectOptions.HideConnection(39840), 
		ProjectOptions.HideConnection(39847), ProjectOptions.HideConnection(39854), ProjectOptions.HideConnection(39861), ProjectOptions.HideConnection(39868), 
		ProjectOptions.HideConnection(39875), ProjectOptions.HideConnection(39882), ProjectOptions.HideConnection(39889), ProjectOptions.HideConnection(39896), 
		ProjectOptions.HideConnection(39903), ProjectOptions.HideConnection(39910), ProjectOptions.HideConnection(39917), ProjectOptions.HideConnection(39924), 
		ProjectOptions.HideConnection(39931), ProjectOptions.HideConnection(39938), ProjectOptions.HideConnection(39945), ProjectOptions.HideConnection(39952), 
		ProjectOptions.HideConnection(39961), ProjectOptions.HideConnection(39968), ProjectOptions.HideConnection(39977), ProjectOptions.HideConnection(39984), 
		ProjectOptions.HideConnection(39991), ProjectOptions.HideConnection(39998), ProjectOptions.HideConnection(40005), ProjectOptions.HideConnection(40012), 
		ProjectOptions.HideConnection(40019), ProjectOptions.HideConnection(40026), ProjectOptions.HideConnection(40033), ProjectOptions.HideConnection(40040), 
		ProjectOptions.HideConnection(40047), ProjectOptions.HideConnection(40054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(40063), 
		ProjectOptions.HideConnection(40070), ProjectOptions.HideConnection(40077), ProjectOptions.HideConnection(40084), ProjectOptions.HideConnection(40091), 
		ProjectOptions.HideConnection(40098), ProjectOptions.HideConnection(40105), ProjectOptions.HideConnection(40114), ProjectOptions.HideConnection(40121), 
		ProjectOptions.HideConnection(40130), ProjectOptions.HideConnection(40137), ProjectOptions.HideConnection(40144), ProjectOptions.HideConnection(40151), 
		ProjectOptions.HideConnection(40158), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		 ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(40165), ProjectOptions.HideConnection(40174), ProjectOptions.HideConnection(40183), ProjectOptions.HideConnection(40192), 
		ProjectOptions.HideConnection(40201), ProjectOptions.HideConnection(40210), ProjectOptions.HideConnection(40219), ProjectOptions.HideConnection(40228), 
		ProjectOptions.HideConnection(40237), ProjectOptions.HideConnection(40246), ProjectOptions.HideConnection(40255), ProjectOptions.HideConnection(40264), 
		ProjectOptions.HideConnection(40273), ProjectOptions.HideConnection(40282), ProjectOptions.HideConnection(40291), ProjectOptions.HideConnection(40300), 
		ProjectOptions.HideConnection(40309), ProjectOptions.HideConnection(40318), ProjectOptions.HideConnection(40327), ProjectOptions.HideConnection(40336), 
		ProjectOptions.HideConnection(40345), ProjectOptions.HideConnection(40354), ProjectOptions.HideConnection(40363), ProjectOptions.HideConnection(40372), 
		ProjectOptions.HideConnection(40381), ProjectOptions.HideConnection(40390), ProjectOptions.HideConnection(40399), ProjectOptions.HideConnection(40408), 
		ProjectOptions.HideConnection(40417), ProjectOptions.HideConnection(40426), ProjectOptions.HideConnection(40435), ProjectOptions.HideConnection(40444), 
		ProjectOptions.HideConnection(40453), ProjectOptions.HideConnection(40462), ProjectOptions.HideConnection(40471), ProjectOptions.HideConnection(40480), 
		ProjectOptions.HideConnection(40489), ProjectOptions.HideConnection(40498), ProjectOptions.HideConnection(40507), ProjectOptions.HideConnection(40516), 
		ProjectOptions.HideConnection(40525), ProjectOptions.HideConnection(40534), ProjectOptions.HideConnection(40543), ProjectOptions.HideConnection(40552), 
		ProjectOptions.HideConnection(40561), ProjectOptions.HideConnection(40570), ProjectOptions.HideConnection(40579), ProjectOptions.HideConnection(40588), 
		ProjectOptions.HideConnection(40597), ProjectOptions.HideConnection(40606), ProjectOptions.HideConnection(40615), ProjectOptions.HideConnection(40624), 
		ProjectOptions.HideConnection(40633), ProjectOptions.HideConnection(40642), ProjectOptions.HideConnection(40651), ProjectOptions.HideConnection(40660), 
		ProjectOptions.HideConnection(40669), ProjectOptions.HideConnection(40678), ProjectOptions.HideConnection(40687), ProjectOptions.HideConnection(40696), 
		ProjectOptions.HideConnection(40705), ProjectOptions.HideConnection(40714), ProjectOptions.HideConnection(40723), ProjectOptions.HideConnection(40732), 
		ProjectOptions.HideConnection(40741), ProjectOptions.HideConnection(40750), ProjectOptions.HideConnection(40759), ProjectOptions.HideConnection(40768), 
		ProjectOptions.HideConnection(40777), ProjectOptions.HideConnection(40786), ProjectOptions.HideConnection(40795), ProjectOptions.HideConnection(40804), 
		ProjectOptions.HideConnection(40813), ProjectOptions.HideConnection(40822), ProjectOptions.HideConnection(40831), ProjectOptions.HideConnection(40840), 
		ProjectOptions.HideConnection(40849), ProjectOptions.HideConnection(40858), ProjectOptions.HideConnection(40867), ProjectOptions.HideConnection(30054), 
		ProjectOptions.HideConnection(40876), ProjectOptions.HideConnection(40885), ProjectOptions.HideConnection(40894), ProjectOptions.HideConnection(40903), 
		ProjectOptions.HideConnection(40912), ProjectOptions.HideConnection(40921), ProjectOptions.HideConnection(40930), ProjectOptions.HideConnection(40939), 
		ProjectOptions.HideConnection(40948), ProjectOptions.HideConnection(40957), ProjectOptions.HideConnection(40966), ProjectOptions.HideConnection(40975), 
		ProjectOptions.HideConnection(40984), ProjectOptions.HideConnection(40993), ProjectOptions.HideConnection(30054)};
		/// <summary>
		/// The parameter has the same name as the activeMessage field and hides it inside this
		/// method, which is why the field is reached as CommandTable.activeMessage below. The key
		/// is compared by string value in a fixed order, and the first match fixes the source
		/// table. The method always returns a new 256-element array and never null. Example: a key
		/// equal to HideConnection(36621) picks caption, so result[0] to result[31] are null,
		/// result[32] is caption[32], which is HideConnection(30069), and result[33] is
		/// HideConnection(33013).
		/// </summary>
		internal static string[] ExtractOutline(string activeMessage)
		{
			// The result is created at the fixed size of 256 whatever the chosen table holds, so
			// callers can index 0 to 255 without checking the length. A new array on each call
			// means a caller can change its copy without touching the shared static tables, and
			// two calls never share storage.
			string[] result = new string[256];
			// This stays null until one of the comparisons matches. It is the only signal the copy
			// step below uses to tell a known key from an unknown one.
			string[] array = null;
			// String equality with == compares contents ordinally and case-sensitively, not
			// references. A key that differs from the HideConnection result only in letter case or
			// trailing spaces therefore selects nothing. Each comparison reached calls
			// HideConnection again, so a key matched only by the sixth test costs six calls per
			// lookup.
			if (activeMessage == ProjectOptions.HideConnection(36551))
			{
				// The qualification is required: a bare activeMessage here would name the string
				// parameter, which cannot be assigned to this string[] variable.
				array = CommandTable.activeMessage;
			}
			else
			{
				// This test is reached only when the first key failed. If two of the
				// HideConnection keys ever produced equal strings, the earlier branch would always
				// win and the later table could not be reached for that key.
				if (activeMessage == ProjectOptions.HideConnection(36586))
				{
					// Only the array reference is stored here. The entries are not read until the
					// copy loop, so this branch costs nothing beyond the comparison.
					array = activeLock;
				}
				else
				{
					// Third key in the chain. The ordering of these tests only affects how many
					// comparisons run, because a key equal to one string is not equal to a
					// different one.
					if (activeMessage == ProjectOptions.HideConnection(36621))
					{
						// This selects the caption table, whose filled slots differ from those of
						// activeMessage and activeLock at many indices even though the three share
						// their leading null run.
						array = caption;
					}
					else
					{
						// Fourth key, HideConnection(28663). A null key fails this test and every
						// other one, unless HideConnection itself returned null for one of these
						// numbers, so a null argument normally yields 256 nulls.
						if (activeMessage == ProjectOptions.HideConnection(28663))
						{
							// This selects colorAvailable, the only table whose copy can contain
							// filled entries at indices 0 and 9.
							array = colorAvailable;
						}
						else
						{
							// Fifth key, HideConnection(28696). It selects the table declared as
							// @lock.
							if (activeMessage == ProjectOptions.HideConnection(28696))
							{
								// The @ prefix is needed in the expression as well as in the
								// declaration, because a bare lock would begin a lock statement.
								array = @lock;
							}
							else
							{
								// Last key, HideConnection(36658). A key that fails here leaves
								// array null and falls through to the return with an all-null
								// result, not an exception.
								if (activeMessage == ProjectOptions.HideConnection(36658))
								{
									// parentReason, like @lock, has no null slots, so the copy
									// made for this key is completely filled.
									array = parentReason;
								}
							}
						}
					}
				}
			}
			// Without this guard the loop would dereference a null array for an unknown key and
			// throw NullReferenceException. With it, result keeps the nulls that new string[256]
			// starts with, so an unknown key and a key whose table holds null at some index look
			// the same to the caller at that index.
			if (array != null)
			{
				// The bound is the literal 256, not array.Length. Entries past index 255 in a
				// longer table are never copied. A table with fewer than 256 entries would throw
				// IndexOutOfRangeException part way through the loop, and no partly filled result
				// would be returned.
				for (int i = 0; i < 256; i++)
				{
					// Each string reference is copied, not the text. Strings cannot be changed, so
					// sharing them with the table is harmless. Because the fields are static and
					// not readonly, code elsewhere in the assembly can replace a table element.
					// Such a change shows up only in copies made after it, never in arrays already
					// returned.
					result[i] = array[i];
				}
			}
			// The returned array belongs to the caller. Later calls, even with the same key, build
			// a new array, so callers that need to compare results must compare contents rather
			// than array references.
			return result;
		}
	}
}
