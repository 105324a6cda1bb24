/*
 * Builds seven static string tables from the strings that AspectResolver.CloseCondition returns
 * for fixed integer arguments, and hands callers a fresh copy of one table chosen by a selector
 * string. The tables are filled by static field initializers, so every CloseCondition call in them
 * runs once, when the runtime initializes the type and before any static field is first read.
 * FreeTextFile is the one entry point: it compares its argument with six more CloseCondition
 * results, picks the matching table, and copies slots 0 to 255 into a new 256-element array. No
 * instance state exists, and nothing in this class writes to the tables after they are built.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Not marked static, but every field and method here is static, so callers use
	/// TeltanexDictionary.FreeTextFile directly and never need an instance. With no access modifier
	/// on the class, it is visible only inside its own assembly, and the internal fields are
	/// readable and writable there too.
	/// </summary>
	class TeltanexDictionary
	{
		/// <summary>
		/// Does nothing. The tables are filled by their static field initializers, so building an
		/// instance neither fills nor changes them, and no instance ever has data of its own.
		/// </summary>
		public TeltanexDictionary()
		{
		}
		/// <summary>
		/// Table returned when the selector equals CloseCondition(36551). It holds exactly 256
		/// entries, matching the copy loop in FreeTextFile. Slots 0 to 31 and 127 to 160 are null.
		/// Slots 32 to 126 hold a run that also appears in windowHandle and filterAvailable,
		/// differing from them only at slot 39 (argument 30178 here, 30954 there) and slot 96
		/// (30679 here, 31376 there). From 161 on, results and nulls mix: slots 176, 181, 190, 192,
		/// 201 and 204 are null, as are 209 to 224 and 252 to 255. Inside FreeTextFile this field
		/// is hidden by a parameter of the same name.
		/// </summary>
		internal static string[] queryEnabled = new string[] {
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30080), AspectResolver.CloseCondition(30093), AspectResolver.CloseCondition(30110), AspectResolver.CloseCondition(30131),
			AspectResolver.CloseCondition(30144), AspectResolver.CloseCondition(30159), AspectResolver.CloseCondition(30178), AspectResolver.CloseCondition(30199), AspectResolver.CloseCondition(30218),
			AspectResolver.CloseCondition(30239), AspectResolver.CloseCondition(30256), AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(30289),
			AspectResolver.CloseCondition(30302), AspectResolver.CloseCondition(30313), AspectResolver.CloseCondition(30322), AspectResolver.CloseCondition(30329), AspectResolver.CloseCondition(30336),
			AspectResolver.CloseCondition(30347), AspectResolver.CloseCondition(30356), AspectResolver.CloseCondition(30365), AspectResolver.CloseCondition(30372), AspectResolver.CloseCondition(30383),
			AspectResolver.CloseCondition(30394), AspectResolver.CloseCondition(30403), AspectResolver.CloseCondition(30414), AspectResolver.CloseCondition(30433), AspectResolver.CloseCondition(30442),
			AspectResolver.CloseCondition(30453), AspectResolver.CloseCondition(30468), AspectResolver.CloseCondition(30485), AspectResolver.CloseCondition(30490), AspectResolver.CloseCondition(30493),
			AspectResolver.CloseCondition(30496), AspectResolver.CloseCondition(30499), AspectResolver.CloseCondition(30502), AspectResolver.CloseCondition(30505), AspectResolver.CloseCondition(30508),
			AspectResolver.CloseCondition(30511), AspectResolver.CloseCondition(30514), AspectResolver.CloseCondition(30517), AspectResolver.CloseCondition(30520), AspectResolver.CloseCondition(30523),
			AspectResolver.CloseCondition(30526), AspectResolver.CloseCondition(30529), AspectResolver.CloseCondition(30532), AspectResolver.CloseCondition(30535), AspectResolver.CloseCondition(30538),
			AspectResolver.CloseCondition(30541), AspectResolver.CloseCondition(30544), AspectResolver.CloseCondition(30547), AspectResolver.CloseCondition(30550), AspectResolver.CloseCondition(30553),
			AspectResolver.CloseCondition(30556), AspectResolver.CloseCondition(30559), AspectResolver.CloseCondition(30562), AspectResolver.CloseCondition(30565), AspectResolver.CloseCondition(30568),
			AspectResolver.CloseCondition(30591), AspectResolver.CloseCondition(30610), AspectResolver.CloseCondition(30635), AspectResolver.CloseCondition(30658), AspectResolver.CloseCondition(30679),
			AspectResolver.CloseCondition(30698), AspectResolver.CloseCondition(30701), AspectResolver.CloseCondition(30704), AspectResolver.CloseCondition(28812), AspectResolver.CloseCondition(30707),
			AspectResolver.CloseCondition(30710), AspectResolver.CloseCondition(29210), AspectResolver.CloseCondition(30713), AspectResolver.CloseCondition(30716), AspectResolver.CloseCondition(30719),
			AspectResolver.CloseCondition(30722), AspectResolver.CloseCondition(30725), AspectResolver.CloseCondition(30728), AspectResolver.CloseCondition(30731), AspectResolver.CloseCondition(30734),
			AspectResolver.CloseCondition(30737), AspectResolver.CloseCondition(30740), AspectResolver.CloseCondition(30743), AspectResolver.CloseCondition(30746), AspectResolver.CloseCondition(30749),
			AspectResolver.CloseCondition(30752), AspectResolver.CloseCondition(30755), AspectResolver.CloseCondition(30758), AspectResolver.CloseCondition(30761), AspectResolver.CloseCondition(30764),
			AspectResolver.CloseCondition(30767), AspectResolver.CloseCondition(30770), AspectResolver.CloseCondition(30789), AspectResolver.CloseCondition(30796), AspectResolver.CloseCondition(30817),
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null,
			AspectResolver.CloseCondition(30838), AspectResolver.CloseCondition(30859), AspectResolver.CloseCondition(30868), AspectResolver.CloseCondition(30885), AspectResolver.CloseCondition(30902),
			AspectResolver.CloseCondition(30909), AspectResolver.CloseCondition(30922), AspectResolver.CloseCondition(30937), AspectResolver.CloseCondition(30954), AspectResolver.CloseCondition(30977),
			AspectResolver.CloseCondition(31002), AspectResolver.CloseCondition(31029), AspectResolver.CloseCondition(31056), AspectResolver.CloseCondition(31085), AspectResolver.CloseCondition(31090),
			null, AspectResolver.CloseCondition(31095), AspectResolver.CloseCondition(31108), AspectResolver.CloseCondition(31121), AspectResolver.CloseCondition(31140),
			null, AspectResolver.CloseCondition(31169), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31201), AspectResolver.CloseCondition(31230),
			AspectResolver.CloseCondition(31255), AspectResolver.CloseCondition(31282), AspectResolver.CloseCondition(31311), AspectResolver.CloseCondition(31328),
			null, AspectResolver.CloseCondition(31351), null, AspectResolver.CloseCondition(31376), AspectResolver.CloseCondition(31387),
			AspectResolver.CloseCondition(31398), AspectResolver.CloseCondition(31419), AspectResolver.CloseCondition(31430), AspectResolver.CloseCondition(31443), AspectResolver.CloseCondition(31454),
			AspectResolver.CloseCondition(31473), null, AspectResolver.CloseCondition(31490), AspectResolver.CloseCondition(31499), null,
			AspectResolver.CloseCondition(31514), AspectResolver.CloseCondition(31539), AspectResolver.CloseCondition(31552), AspectResolver.CloseCondition(31563),
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			AspectResolver.CloseCondition(31576), null, AspectResolver.CloseCondition(31581), null, null, null, null,
			AspectResolver.CloseCondition(31604), AspectResolver.CloseCondition(31617), AspectResolver.CloseCondition(31630), AspectResolver.CloseCondition(31635),
			null, null, null, null, null, AspectResolver.CloseCondition(31660), null, null, null, AspectResolver.CloseCondition(31665), null, null,
			AspectResolver.CloseCondition(31682), AspectResolver.CloseCondition(31695), AspectResolver.CloseCondition(31708), AspectResolver.CloseCondition(31713),
			null, null, null, null
		};
		/// <summary>
		/// Unlike the neighbouring tables, this one starts with no null run. Slot 0 uses argument
		/// 30054, the same argument that generatorToken and nodePosition place in their low slots.
		/// Slots 1 and 2 use 36685 and 36696. The 30069, 30080, 30093 run that the other tables
		/// start at slot 32 begins here at slot 3, so each shared entry sits 29 slots lower than in
		/// those tables. Every listed element is a CloseCondition result, and many later arguments
		/// appear in windowHandle in the same order.
		/// </summary>
		internal static string[] optionsInitialized = new string[] {
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(36685), AspectResolver.CloseCondition(36696), AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30080),
			AspectResolver.CloseCondition(30093), AspectResolver.CloseCondition(30110), AspectResolver.CloseCondition(30131), AspectResolver.CloseCondition(30144), AspectResolver.CloseCondition(30159),
			AspectResolver.CloseCondition(30954), AspectResolver.CloseCondition(30199), AspectResolver.CloseCondition(30218), AspectResolver.CloseCondition(30239), AspectResolver.CloseCondition(30256),
			AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(30289), AspectResolver.CloseCondition(30302), AspectResolver.CloseCondition(30313),
			AspectResolver.CloseCondition(30322), AspectResolver.CloseCondition(30329), AspectResolver.CloseCondition(30336), AspectResolver.CloseCondition(30347), AspectResolver.CloseCondition(30356),
			AspectResolver.CloseCondition(30365), AspectResolver.CloseCondition(30372), AspectResolver.CloseCondition(30383), AspectResolver.CloseCondition(30394), AspectResolver.CloseCondition(30403),
			AspectResolver.CloseCondition(30414), AspectResolver.CloseCondition(30433), AspectResolver.CloseCondition(30442), AspectResolver.CloseCondition(30453), AspectResolver.CloseCondition(30468),
			AspectResolver.CloseCondition(30485), AspectResolver.CloseCondition(30490), AspectResolver.CloseCondition(30493), AspectResolver.CloseCondition(30496), AspectResolver.CloseCondition(30499),
			AspectResolver.CloseCondition(30502), AspectResolver.CloseCondition(30505), AspectResolver.CloseCondition(30508), AspectResolver.CloseCondition(30511), AspectResolver.CloseCondition(30514),
			AspectResolver.CloseCondition(30517), AspectResolver.CloseCondition(30520), AspectResolver.CloseCondition(30523), AspectResolver.CloseCondition(30526), AspectResolver.CloseCondition(30529),
			AspectResolver.CloseCondition(30532), AspectResolver.CloseCondition(30535), AspectResolver.CloseCondition(30538), AspectResolver.CloseCondition(30541), AspectResolver.CloseCondition(30544),
			AspectResolver.CloseCondition(30547), AspectResolver.CloseCondition(30550), AspectResolver.CloseCondition(30553), AspectResolver.CloseCondition(30556), AspectResolver.CloseCondition(30559),
			AspectResolver.CloseCondition(30562), AspectResolver.CloseCondition(30565), AspectResolver.CloseCondition(30568), AspectResolver.CloseCondition(30591), AspectResolver.CloseCondition(30610),
			AspectResolver.CloseCondition(30635), AspectResolver.CloseCondition(30658), AspectResolver.CloseCondition(31376), AspectResolver.CloseCondition(30698), AspectResolver.CloseCondition(30701),
			AspectResolver.CloseCondition(30704), AspectResolver.CloseCondition(28812), AspectResolver.CloseCondition(30707), AspectResolver.CloseCondition(30710), AspectResolver.CloseCondition(29210),
			AspectResolver.CloseCondition(30713), AspectResolver.CloseCondition(30716), AspectResolver.CloseCondition(30719), AspectResolver.CloseCondition(30722), AspectResolver.CloseCondition(30725),
			AspectResolver.CloseCondition(30728), AspectResolver.CloseCondition(30731), AspectResolver.CloseCondition(30734), AspectResolver.CloseCondition(30737), AspectResolver.CloseCondition(30740),
			AspectResolver.CloseCondition(30743), AspectResolver.CloseCondition(30746), AspectResolver.CloseCondition(30749), AspectResolver.CloseCondition(30752), AspectResolver.CloseCondition(30755),
			AspectResolver.CloseCondition(30758), AspectResolver.CloseCondition(30761), AspectResolver.CloseCondition(30764), AspectResolver.CloseCondition(30767), AspectResolver.CloseCondition(30770),
			AspectResolver.CloseCondition(30789), AspectResolver.CloseCondition(30796), AspectResolver.CloseCondition(30817), AspectResolver.CloseCondition(32119), AspectResolver.CloseCondition(32151),
			AspectResolver.CloseCondition(32175), AspectResolver.CloseCondition(32192), AspectResolver.CloseCondition(32328), AspectResolver.CloseCondition(32377), AspectResolver.CloseCondition(32471),
			AspectResolver.CloseCondition(32548), AspectResolver.CloseCondition(32603), AspectResolver.CloseCondition(32561), AspectResolver.CloseCondition(32584), AspectResolver.CloseCondition(32627),
			AspectResolver.CloseCondition(32616), AspectResolver.CloseCondition(32640), AspectResolver.CloseCondition(32657), AspectResolver.CloseCondition(32712), AspectResolver.CloseCondition(32670),
			AspectResolver.CloseCondition(32693), AspectResolver.CloseCondition(32725), AspectResolver.CloseCondition(32780), AspectResolver.CloseCondition(32738), AspectResolver.CloseCondition(32761),
			AspectResolver.CloseCondition(32793), AspectResolver.CloseCondition(32806), AspectResolver.CloseCondition(32861), AspectResolver.CloseCondition(32819), AspectResolver.CloseCondition(32842),
			AspectResolver.CloseCondition(32874), AspectResolver.CloseCondition(32900), AspectResolver.CloseCondition(32955), AspectResolver.CloseCondition(32913), AspectResolver.CloseCondition(32936),
			AspectResolver.CloseCondition(31108), AspectResolver.CloseCondition(31907), AspectResolver.CloseCondition(30859), AspectResolver.CloseCondition(30868), AspectResolver.CloseCondition(30922),
			AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31169), AspectResolver.CloseCondition(31713), AspectResolver.CloseCondition(31981), AspectResolver.CloseCondition(32064),
			AspectResolver.CloseCondition(31783), AspectResolver.CloseCondition(31387), AspectResolver.CloseCondition(31473), AspectResolver.CloseCondition(36729), AspectResolver.CloseCondition(31576),
			AspectResolver.CloseCondition(31617), AspectResolver.CloseCondition(36746), AspectResolver.CloseCondition(31824), AspectResolver.CloseCondition(36763), AspectResolver.CloseCondition(36782),
			AspectResolver.CloseCondition(30902), AspectResolver.CloseCondition(31778), AspectResolver.CloseCondition(36807), AspectResolver.CloseCondition(36830), AspectResolver.CloseCondition(36849),
			AspectResolver.CloseCondition(36864), AspectResolver.CloseCondition(36869), AspectResolver.CloseCondition(31581), AspectResolver.CloseCondition(31635), AspectResolver.CloseCondition(36886),
			AspectResolver.CloseCondition(31660), AspectResolver.CloseCondition(31695), AspectResolver.CloseCondition(31351), AspectResolver.CloseCondition(30838), AspectResolver.CloseCondition(31757),
			AspectResolver.CloseCondition(36897), AspectResolver.CloseCondition(30909), AspectResolver.CloseCondition(36912), AspectResolver.CloseCondition(36935), AspectResolver.CloseCondition(31002),
			AspectResolver.CloseCondition(31282), AspectResolver.CloseCondition(31311), AspectResolver.CloseCondition(36946), AspectResolver.CloseCondition(32138), AspectResolver.CloseCondition(32162),
			AspectResolver.CloseCondition(32409), AspectResolver.CloseCondition(31630), AspectResolver.CloseCondition(31708), AspectResolver.CloseCondition(31095), AspectResolver.CloseCondition(31563),
			AspectResolver.CloseCondition(30977), AspectResolver.CloseCondition(31255), AspectResolver.CloseCondition(30679), AspectResolver.CloseCondition(30178), AspectResolver.CloseCondition(31875),
			AspectResolver.CloseCondition(36979), AspectResolver.CloseCondition(32981), AspectResolver.CloseCondition(32516), AspectResolver.CloseCondition(30885), AspectResolver.CloseCondition(30937),
			AspectResolver.CloseCondition(31029), AspectResolver.CloseCondition(31056), AspectResolver.CloseCondition(31085), AspectResolver.CloseCondition(31090), AspectResolver.CloseCondition(31121),
			AspectResolver.CloseCondition(31140), AspectResolver.CloseCondition(31201), AspectResolver.CloseCondition(31230), AspectResolver.CloseCondition(31328), AspectResolver.CloseCondition(32096),
			AspectResolver.CloseCondition(32205), AspectResolver.CloseCondition(32083), AspectResolver.CloseCondition(32228), AspectResolver.CloseCondition(32247), AspectResolver.CloseCondition(32260),
			AspectResolver.CloseCondition(32273), AspectResolver.CloseCondition(32296), AspectResolver.CloseCondition(32315), AspectResolver.CloseCondition(32341), AspectResolver.CloseCondition(32354),
			AspectResolver.CloseCondition(36994), AspectResolver.CloseCondition(32396), AspectResolver.CloseCondition(32435), AspectResolver.CloseCondition(32448), AspectResolver.CloseCondition(32490),
			AspectResolver.CloseCondition(31665), AspectResolver.CloseCondition(31398), AspectResolver.CloseCondition(31419), AspectResolver.CloseCondition(31430), AspectResolver.CloseCondition(31443),
			AspectResolver.CloseCondition(31454), AspectResolver.CloseCondition(31490), AspectResolver.CloseCondition(31499), AspectResolver.CloseCondition(31514), AspectResolver.CloseCondition(31539),
			AspectResolver.CloseCondition(31552), AspectResolver.CloseCondition(31604), AspectResolver.CloseCondition(31682), AspectResolver.CloseCondition(32422), AspectResolver.CloseCondition(32887),
			AspectResolver.CloseCondition(32535), AspectResolver.CloseCondition(33000), AspectResolver.CloseCondition(31888), AspectResolver.CloseCondition(31802), AspectResolver.CloseCondition(32013),
			AspectResolver.CloseCondition(32503), AspectResolver.CloseCondition(32968), AspectResolver.CloseCondition(31843), AspectResolver.CloseCondition(31920), AspectResolver.CloseCondition(32002),
			AspectResolver.CloseCondition(32020), AspectResolver.CloseCondition(31734), AspectResolver.CloseCondition(31958), AspectResolver.CloseCondition(32037), AspectResolver.CloseCondition(31809),
			AspectResolver.CloseCondition(31854), AspectResolver.CloseCondition(31931), AspectResolver.CloseCondition(37005), AspectResolver.CloseCondition(37016), AspectResolver.CloseCondition(37029),
			AspectResolver.CloseCondition(37042), AspectResolver.CloseCondition(37063), AspectResolver.CloseCondition(37080), AspectResolver.CloseCondition(37097), AspectResolver.CloseCondition(37110),
			AspectResolver.CloseCondition(37123), AspectResolver.CloseCondition(37136), AspectResolver.CloseCondition(37149)
		};
		/// <summary>
		/// Table returned when the selector equals CloseCondition(36586). It has exactly 256
		/// entries, so each slot that FreeTextFile copies comes from this array in order. Inserting
		/// or removing one element would move every later slot, and removing one would make the
		/// copy loop read past the end. Slots 0 to 31 are null. Slots 32 to 126 use the same
		/// arguments as filterAvailable. Slot 127 is null, and slots 128 onward use a different
		/// ordering with scattered nulls, for example at 173, 176, 178, 179, 182 to 186, 189, 195,
		/// 197, 198, 210 and 235. The argument 30069 appears at both slot 32 and slot 202.
		/// </summary>
		internal static string[] windowHandle = new string[] {
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30080), AspectResolver.CloseCondition(30093), AspectResolver.CloseCondition(30110), AspectResolver.CloseCondition(30131),
			AspectResolver.CloseCondition(30144), AspectResolver.CloseCondition(30159), AspectResolver.CloseCondition(30954), AspectResolver.CloseCondition(30199), AspectResolver.CloseCondition(30218),
			AspectResolver.CloseCondition(30239), AspectResolver.CloseCondition(30256), AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(30289),
			AspectResolver.CloseCondition(30302), AspectResolver.CloseCondition(30313), AspectResolver.CloseCondition(30322), AspectResolver.CloseCondition(30329), AspectResolver.CloseCondition(30336),
			AspectResolver.CloseCondition(30347), AspectResolver.CloseCondition(30356), AspectResolver.CloseCondition(30365), AspectResolver.CloseCondition(30372), AspectResolver.CloseCondition(30383),
			AspectResolver.CloseCondition(30394), AspectResolver.CloseCondition(30403), AspectResolver.CloseCondition(30414), AspectResolver.CloseCondition(30433), AspectResolver.CloseCondition(30442),
			AspectResolver.CloseCondition(30453), AspectResolver.CloseCondition(30468), AspectResolver.CloseCondition(30485), AspectResolver.CloseCondition(30490), AspectResolver.CloseCondition(30493),
			AspectResolver.CloseCondition(30496), AspectResolver.CloseCondition(30499), AspectResolver.CloseCondition(30502), AspectResolver.CloseCondition(30505), AspectResolver.CloseCondition(30508),
			AspectResolver.CloseCondition(30511), AspectResolver.CloseCondition(30514), AspectResolver.CloseCondition(30517), AspectResolver.CloseCondition(30520), AspectResolver.CloseCondition(30523),
			AspectResolver.CloseCondition(30526), AspectResolver.CloseCondition(30529), AspectResolver.CloseCondition(30532), AspectResolver.CloseCondition(30535), AspectResolver.CloseCondition(30538),
			AspectResolver.CloseCondition(30541), AspectResolver.CloseCondition(30544), AspectResolver.CloseCondition(30547), AspectResolver.CloseCondition(30550), AspectResolver.CloseCondition(30553),
			AspectResolver.CloseCondition(30556), AspectResolver.CloseCondition(30559), AspectResolver.CloseCondition(30562), AspectResolver.CloseCondition(30565), AspectResolver.CloseCondition(30568),
			AspectResolver.CloseCondition(30591), AspectResolver.CloseCondition(30610), AspectResolver.CloseCondition(30635), AspectResolver.CloseCondition(30658), AspectResolver.CloseCondition(31376),
			AspectResolver.CloseCondition(30698), AspectResolver.CloseCondition(30701), AspectResolver.CloseCondition(30704), AspectResolver.CloseCondition(28812), AspectResolver.CloseCondition(30707),
			AspectResolver.CloseCondition(30710), AspectResolver.CloseCondition(29210), AspectResolver.CloseCondition(30713), AspectResolver.CloseCondition(30716), AspectResolver.CloseCondition(30719),
			AspectResolver.CloseCondition(30722), AspectResolver.CloseCondition(30725), AspectResolver.CloseCondition(30728), AspectResolver.CloseCondition(30731), AspectResolver.CloseCondition(30734),
			AspectResolver.CloseCondition(30737), AspectResolver.CloseCondition(30740), AspectResolver.CloseCondition(30743), AspectResolver.CloseCondition(30746), AspectResolver.CloseCondition(30749),
			AspectResolver.CloseCondition(30752), AspectResolver.CloseCondition(30755), AspectResolver.CloseCondition(30758), AspectResolver.CloseCondition(30761), AspectResolver.CloseCondition(30764),
			AspectResolver.CloseCondition(30767), AspectResolver.CloseCondition(30770), AspectResolver.CloseCondition(30789), AspectResolver.CloseCondition(30796), AspectResolver.CloseCondition(30817),
			null, AspectResolver.CloseCondition(32119), AspectResolver.CloseCondition(32151), AspectResolver.CloseCondition(32175), AspectResolver.CloseCondition(32192),
			AspectResolver.CloseCondition(32328), AspectResolver.CloseCondition(32377), AspectResolver.CloseCondition(32471), AspectResolver.CloseCondition(32548), AspectResolver.CloseCondition(32603),
			AspectResolver.CloseCondition(32561), AspectResolver.CloseCondition(32584), AspectResolver.CloseCondition(32627), AspectResolver.CloseCondition(32616), AspectResolver.CloseCondition(32640),
			AspectResolver.CloseCondition(32657), AspectResolver.CloseCondition(32712), AspectResolver.CloseCondition(32670), AspectResolver.CloseCondition(32693), AspectResolver.CloseCondition(32725),
			AspectResolver.CloseCondition(32780), AspectResolver.CloseCondition(32738), AspectResolver.CloseCondition(32761), AspectResolver.CloseCondition(32793), AspectResolver.CloseCondition(32806),
			AspectResolver.CloseCondition(32861), AspectResolver.CloseCondition(32819), AspectResolver.CloseCondition(32842), AspectResolver.CloseCondition(32874), AspectResolver.CloseCondition(32900),
			AspectResolver.CloseCondition(32955), AspectResolver.CloseCondition(32913), AspectResolver.CloseCondition(32936), AspectResolver.CloseCondition(31108), AspectResolver.CloseCondition(31907),
			AspectResolver.CloseCondition(30859), AspectResolver.CloseCondition(30868), AspectResolver.CloseCondition(30922), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31169),
			AspectResolver.CloseCondition(31713), AspectResolver.CloseCondition(31981), AspectResolver.CloseCondition(32064), AspectResolver.CloseCondition(31783), AspectResolver.CloseCondition(31387),
			AspectResolver.CloseCondition(31473), null, AspectResolver.CloseCondition(31576), AspectResolver.CloseCondition(31617), null,
			AspectResolver.CloseCondition(31824), null, null, AspectResolver.CloseCondition(30902), AspectResolver.CloseCondition(31778),
			null, null, null, null, null, AspectResolver.CloseCondition(31581), AspectResolver.CloseCondition(31635), null,
			AspectResolver.CloseCondition(31660), AspectResolver.CloseCondition(31695), AspectResolver.CloseCondition(31351), AspectResolver.CloseCondition(30838), AspectResolver.CloseCondition(31757),
			null, AspectResolver.CloseCondition(30909), null, null, AspectResolver.CloseCondition(31002),
			AspectResolver.CloseCondition(31282), AspectResolver.CloseCondition(31311), AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(32138), AspectResolver.CloseCondition(32162),
			AspectResolver.CloseCondition(32409), AspectResolver.CloseCondition(31630), AspectResolver.CloseCondition(31708), AspectResolver.CloseCondition(31095), AspectResolver.CloseCondition(31563),
			AspectResolver.CloseCondition(30977), AspectResolver.CloseCondition(31255), AspectResolver.CloseCondition(30679), AspectResolver.CloseCondition(30178), AspectResolver.CloseCondition(31875),
			null, AspectResolver.CloseCondition(32981), AspectResolver.CloseCondition(32516), AspectResolver.CloseCondition(30885), AspectResolver.CloseCondition(30937),
			AspectResolver.CloseCondition(31029), AspectResolver.CloseCondition(31056), AspectResolver.CloseCondition(31085), AspectResolver.CloseCondition(31090), AspectResolver.CloseCondition(31121),
			AspectResolver.CloseCondition(31140), AspectResolver.CloseCondition(31201), AspectResolver.CloseCondition(31230), AspectResolver.CloseCondition(31328), AspectResolver.CloseCondition(32096),
			AspectResolver.CloseCondition(32205), AspectResolver.CloseCondition(32083), AspectResolver.CloseCondition(32228), AspectResolver.CloseCondition(32247), AspectResolver.CloseCondition(32260),
			AspectResolver.CloseCondition(32273), AspectResolver.CloseCondition(32296), AspectResolver.CloseCondition(32315), AspectResolver.CloseCondition(32341), AspectResolver.CloseCondition(32354),
			null, AspectResolver.CloseCondition(32396), AspectResolver.CloseCondition(32435), AspectResolver.CloseCondition(32448), AspectResolver.CloseCondition(32490),
			AspectResolver.CloseCondition(31665), AspectResolver.CloseCondition(31398), AspectResolver.CloseCondition(31419), AspectResolver.CloseCondition(31430), AspectResolver.CloseCondition(31443),
			AspectResolver.CloseCondition(31454), AspectResolver.CloseCondition(31490), AspectResolver.CloseCondition(31499), AspectResolver.CloseCondition(31514), AspectResolver.CloseCondition(31539),
			AspectResolver.CloseCondition(31552)
		};
		/// <summary>
		/// Table returned when the selector equals CloseCondition(36621). Slots 0 to 31 are null,
		/// and slot 32 uses 30069 like the other tables. After that it mostly uses its own
		/// arguments, such as 33013 at 33 and 33036 at 34. It still matches queryEnabled at slots
		/// 44, 45 and 46 (30265, 30276, 30289) and at slots 58 and 59 (30403, 30414). The source
		/// rows here are not all five entries wide; the row that begins at slot 62 holds nine. To
		/// locate a slot, count elements one by one rather than multiplying rows by five.
		/// </summary>
		internal static string[] lockLength = new string[] {
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(33013), AspectResolver.CloseCondition(33036), AspectResolver.CloseCondition(34555), AspectResolver.CloseCondition(33071),
			AspectResolver.CloseCondition(33100), AspectResolver.CloseCondition(33129), AspectResolver.CloseCondition(33158), AspectResolver.CloseCondition(33179), AspectResolver.CloseCondition(33214),
			AspectResolver.CloseCondition(33251), AspectResolver.CloseCondition(33280), AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(30289),
			AspectResolver.CloseCondition(30885), AspectResolver.CloseCondition(33309), AspectResolver.CloseCondition(33334), AspectResolver.CloseCondition(33357), AspectResolver.CloseCondition(33380),
			AspectResolver.CloseCondition(33407), AspectResolver.CloseCondition(33432), AspectResolver.CloseCondition(33457), AspectResolver.CloseCondition(33480), AspectResolver.CloseCondition(33507),
			AspectResolver.CloseCondition(33534), AspectResolver.CloseCondition(30403), AspectResolver.CloseCondition(30414), null, AspectResolver.CloseCondition(33586),
			null, AspectResolver.CloseCondition(33654), null, null, null, null, AspectResolver.CloseCondition(35997), null, null,
			AspectResolver.CloseCondition(31854), AspectResolver.CloseCondition(31809), AspectResolver.CloseCondition(31931), AspectResolver.CloseCondition(34922), AspectResolver.CloseCondition(34941),
			AspectResolver.CloseCondition(34966), AspectResolver.CloseCondition(34989), AspectResolver.CloseCondition(35014), AspectResolver.CloseCondition(35031),
			null, null, null, null, null, null,
			AspectResolver.CloseCondition(33934), AspectResolver.CloseCondition(31085), AspectResolver.CloseCondition(31090), AspectResolver.CloseCondition(33939), AspectResolver.CloseCondition(33946),
			AspectResolver.CloseCondition(33953), null, AspectResolver.CloseCondition(33988), AspectResolver.CloseCondition(34025), AspectResolver.CloseCondition(34791),
			AspectResolver.CloseCondition(34085), AspectResolver.CloseCondition(34106), AspectResolver.CloseCondition(34119), AspectResolver.CloseCondition(34132), AspectResolver.CloseCondition(34145),
			AspectResolver.CloseCondition(34158), AspectResolver.CloseCondition(34171), AspectResolver.CloseCondition(34184), AspectResolver.CloseCondition(34197), AspectResolver.CloseCondition(34210),
			AspectResolver.CloseCondition(34223), AspectResolver.CloseCondition(34236), AspectResolver.CloseCondition(34249), AspectResolver.CloseCondition(34262), AspectResolver.CloseCondition(34275),
			AspectResolver.CloseCondition(34288), AspectResolver.CloseCondition(34301), AspectResolver.CloseCondition(34314), AspectResolver.CloseCondition(34327), AspectResolver.CloseCondition(34340),
			AspectResolver.CloseCondition(34353), AspectResolver.CloseCondition(34366), AspectResolver.CloseCondition(34379), AspectResolver.CloseCondition(34392), AspectResolver.CloseCondition(34405),
			AspectResolver.CloseCondition(34418), AspectResolver.CloseCondition(34431), AspectResolver.CloseCondition(34444), AspectResolver.CloseCondition(34471), AspectResolver.CloseCondition(34490),
			AspectResolver.CloseCondition(34503), null, null, AspectResolver.CloseCondition(33681), AspectResolver.CloseCondition(33719),
			null, null, null, null,
			AspectResolver.CloseCondition(35610), AspectResolver.CloseCondition(35587), AspectResolver.CloseCondition(35633), AspectResolver.CloseCondition(35689), AspectResolver.CloseCondition(35666),
			AspectResolver.CloseCondition(35718), AspectResolver.CloseCondition(35754), AspectResolver.CloseCondition(35804), AspectResolver.CloseCondition(35781), AspectResolver.CloseCondition(35827),
			AspectResolver.CloseCondition(35860), AspectResolver.CloseCondition(35912), AspectResolver.CloseCondition(35889), AspectResolver.CloseCondition(35935), AspectResolver.CloseCondition(35968),
			AspectResolver.CloseCondition(36014), AspectResolver.CloseCondition(36060), AspectResolver.CloseCondition(36037), AspectResolver.CloseCondition(36083), AspectResolver.CloseCondition(36139),
			AspectResolver.CloseCondition(36116), AspectResolver.CloseCondition(36229), AspectResolver.CloseCondition(36206), AspectResolver.CloseCondition(36252), AspectResolver.CloseCondition(36285),
			null, AspectResolver.CloseCondition(35175), AspectResolver.CloseCondition(35325), AspectResolver.CloseCondition(35298), AspectResolver.CloseCondition(35375),
			AspectResolver.CloseCondition(35425), AspectResolver.CloseCondition(35398), AspectResolver.CloseCondition(34603), null, AspectResolver.CloseCondition(35477),
			AspectResolver.CloseCondition(35275), null, AspectResolver.CloseCondition(34649), null, AspectResolver.CloseCondition(34697),
			AspectResolver.CloseCondition(33858), AspectResolver.CloseCondition(35350), null, AspectResolver.CloseCondition(35560), AspectResolver.CloseCondition(35531),
			AspectResolver.CloseCondition(36314), null, AspectResolver.CloseCondition(35502), null, null,
			AspectResolver.CloseCondition(36337), null, AspectResolver.CloseCondition(35452), AspectResolver.CloseCondition(35227), AspectResolver.CloseCondition(34626),
			AspectResolver.CloseCondition(35739), AspectResolver.CloseCondition(36183), AspectResolver.CloseCondition(34887), AspectResolver.CloseCondition(35252), AspectResolver.CloseCondition(34580),
			null, null, null, null, null, null, AspectResolver.CloseCondition(34862), null, null, null, null, null,
			AspectResolver.CloseCondition(36168), AspectResolver.CloseCondition(34770), AspectResolver.CloseCondition(34056), null, null, null, null,
			AspectResolver.CloseCondition(34524), null, AspectResolver.CloseCondition(36358), null, AspectResolver.CloseCondition(31734),
			AspectResolver.CloseCondition(31958), AspectResolver.CloseCondition(32037), AspectResolver.CloseCondition(35075), AspectResolver.CloseCondition(35100), AspectResolver.CloseCondition(35125),
			AspectResolver.CloseCondition(35148), AspectResolver.CloseCondition(35202), AspectResolver.CloseCondition(35050), null, AspectResolver.CloseCondition(33763),
			AspectResolver.CloseCondition(33877), AspectResolver.CloseCondition(33915), null, null, AspectResolver.CloseCondition(33782),
			AspectResolver.CloseCondition(33896), AspectResolver.CloseCondition(33744), null, null, null, null, null,
			AspectResolver.CloseCondition(33801), AspectResolver.CloseCondition(34820), AspectResolver.CloseCondition(34676), AspectResolver.CloseCondition(34747), AspectResolver.CloseCondition(33700),
			AspectResolver.CloseCondition(33839), AspectResolver.CloseCondition(33820), AspectResolver.CloseCondition(33559), AspectResolver.CloseCondition(33625), AspectResolver.CloseCondition(34718),
			AspectResolver.CloseCondition(34843), null, null, null, null
		};
		/// <summary>
		/// Table returned when the selector equals CloseCondition(28663). It has exactly 256
		/// entries. Among slots 0 to 31, only slot 9 is set, and it uses 30069, the same argument
		/// as slot 32 and slot 160. Slots 32 to 126 repeat the arguments of windowHandle. From 127
		/// on, one argument, 31188, fills slots 127, 129, 141, 143, 144, 149 and 157. Any of those
		/// seven indices therefore yields the result of the same CloseCondition call. Slots 252 to
		/// 255 come from the short final source row.
		/// </summary>
		internal static string[] filterAvailable = new string[] {
			null, null, null, null, null, null, null, null, null, AspectResolver.CloseCondition(30069), null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30080), AspectResolver.CloseCondition(30093), AspectResolver.CloseCondition(30110), AspectResolver.CloseCondition(30131),
			AspectResolver.CloseCondition(30144), AspectResolver.CloseCondition(30159), AspectResolver.CloseCondition(30954), AspectResolver.CloseCondition(30199), AspectResolver.CloseCondition(30218),
			AspectResolver.CloseCondition(30239), AspectResolver.CloseCondition(30256), AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(30289),
			AspectResolver.CloseCondition(30302), AspectResolver.CloseCondition(30313), AspectResolver.CloseCondition(30322), AspectResolver.CloseCondition(30329), AspectResolver.CloseCondition(30336),
			AspectResolver.CloseCondition(30347), AspectResolver.CloseCondition(30356), AspectResolver.CloseCondition(30365), AspectResolver.CloseCondition(30372), AspectResolver.CloseCondition(30383),
			AspectResolver.CloseCondition(30394), AspectResolver.CloseCondition(30403), AspectResolver.CloseCondition(30414), AspectResolver.CloseCondition(30433), AspectResolver.CloseCondition(30442),
			AspectResolver.CloseCondition(30453), AspectResolver.CloseCondition(30468), AspectResolver.CloseCondition(30485), AspectResolver.CloseCondition(30490), AspectResolver.CloseCondition(30493),
			AspectResolver.CloseCondition(30496), AspectResolver.CloseCondition(30499), AspectResolver.CloseCondition(30502), AspectResolver.CloseCondition(30505), AspectResolver.CloseCondition(30508),
			AspectResolver.CloseCondition(30511), AspectResolver.CloseCondition(30514), AspectResolver.CloseCondition(30517), AspectResolver.CloseCondition(30520), AspectResolver.CloseCondition(30523),
			AspectResolver.CloseCondition(30526), AspectResolver.CloseCondition(30529), AspectResolver.CloseCondition(30532), AspectResolver.CloseCondition(30535), AspectResolver.CloseCondition(30538),
			AspectResolver.CloseCondition(30541), AspectResolver.CloseCondition(30544), AspectResolver.CloseCondition(30547), AspectResolver.CloseCondition(30550), AspectResolver.CloseCondition(30553),
			AspectResolver.CloseCondition(30556), AspectResolver.CloseCondition(30559), AspectResolver.CloseCondition(30562), AspectResolver.CloseCondition(30565), AspectResolver.CloseCondition(30568),
			AspectResolver.CloseCondition(30591), AspectResolver.CloseCondition(30610), AspectResolver.CloseCondition(30635), AspectResolver.CloseCondition(30658), AspectResolver.CloseCondition(31376),
			AspectResolver.CloseCondition(30698), AspectResolver.CloseCondition(30701), AspectResolver.CloseCondition(30704), AspectResolver.CloseCondition(28812), AspectResolver.CloseCondition(30707),
			AspectResolver.CloseCondition(30710), AspectResolver.CloseCondition(29210), AspectResolver.CloseCondition(30713), AspectResolver.CloseCondition(30716), AspectResolver.CloseCondition(30719),
			AspectResolver.CloseCondition(30722), AspectResolver.CloseCondition(30725), AspectResolver.CloseCondition(30728), AspectResolver.CloseCondition(30731), AspectResolver.CloseCondition(30734),
			AspectResolver.CloseCondition(30737), AspectResolver.CloseCondition(30740), AspectResolver.CloseCondition(30743), AspectResolver.CloseCondition(30746), AspectResolver.CloseCondition(30749),
			AspectResolver.CloseCondition(30752), AspectResolver.CloseCondition(30755), AspectResolver.CloseCondition(30758), AspectResolver.CloseCondition(30761), AspectResolver.CloseCondition(30764),
			AspectResolver.CloseCondition(30767), AspectResolver.CloseCondition(30770), AspectResolver.CloseCondition(30789), AspectResolver.CloseCondition(30796), AspectResolver.CloseCondition(30817),
			AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(37162), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31201), AspectResolver.CloseCondition(30909),
			AspectResolver.CloseCondition(31230), AspectResolver.CloseCondition(31311), AspectResolver.CloseCondition(31108), AspectResolver.CloseCondition(31121), AspectResolver.CloseCondition(31398),
			AspectResolver.CloseCondition(31328), AspectResolver.CloseCondition(32422), AspectResolver.CloseCondition(31029), AspectResolver.CloseCondition(31630), AspectResolver.CloseCondition(31188),
			AspectResolver.CloseCondition(32535), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(30679), AspectResolver.CloseCondition(30178),
			AspectResolver.CloseCondition(30977), AspectResolver.CloseCondition(31255), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31095), AspectResolver.CloseCondition(31563),
			AspectResolver.CloseCondition(31419), AspectResolver.CloseCondition(31783), AspectResolver.CloseCondition(32887), AspectResolver.CloseCondition(31056), AspectResolver.CloseCondition(31708),
			AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(33000), AspectResolver.CloseCondition(32516), AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30838),
			AspectResolver.CloseCondition(30859), AspectResolver.CloseCondition(30868), AspectResolver.CloseCondition(30937), AspectResolver.CloseCondition(30902), AspectResolver.CloseCondition(31888),
			AspectResolver.CloseCondition(30922), AspectResolver.CloseCondition(31473), AspectResolver.CloseCondition(32064), AspectResolver.CloseCondition(31581), AspectResolver.CloseCondition(31002),
			AspectResolver.CloseCondition(31757), AspectResolver.CloseCondition(30276), AspectResolver.CloseCondition(31981), AspectResolver.CloseCondition(31430), AspectResolver.CloseCondition(31907),
			AspectResolver.CloseCondition(31824), AspectResolver.CloseCondition(31958), AspectResolver.CloseCondition(32037), AspectResolver.CloseCondition(31387), AspectResolver.CloseCondition(31778),
			AspectResolver.CloseCondition(31169), AspectResolver.CloseCondition(31140), AspectResolver.CloseCondition(31499), AspectResolver.CloseCondition(31734), AspectResolver.CloseCondition(31635),
			AspectResolver.CloseCondition(31282), AspectResolver.CloseCondition(31854), AspectResolver.CloseCondition(31809), AspectResolver.CloseCondition(31931), AspectResolver.CloseCondition(31351),
			AspectResolver.CloseCondition(32138), AspectResolver.CloseCondition(32083), AspectResolver.CloseCondition(32096), AspectResolver.CloseCondition(32162), AspectResolver.CloseCondition(32119),
			AspectResolver.CloseCondition(32151), AspectResolver.CloseCondition(31576), AspectResolver.CloseCondition(32175), AspectResolver.CloseCondition(32247), AspectResolver.CloseCondition(32192),
			AspectResolver.CloseCondition(32205), AspectResolver.CloseCondition(32228), AspectResolver.CloseCondition(32315), AspectResolver.CloseCondition(32260), AspectResolver.CloseCondition(32273),
			AspectResolver.CloseCondition(32296), AspectResolver.CloseCondition(31802), AspectResolver.CloseCondition(32328), AspectResolver.CloseCondition(32396), AspectResolver.CloseCondition(32341),
			AspectResolver.CloseCondition(32354), AspectResolver.CloseCondition(32409), AspectResolver.CloseCondition(32377), AspectResolver.CloseCondition(32020), AspectResolver.CloseCondition(31617),
			AspectResolver.CloseCondition(32490), AspectResolver.CloseCondition(32435), AspectResolver.CloseCondition(32448), AspectResolver.CloseCondition(32471), AspectResolver.CloseCondition(32503),
			AspectResolver.CloseCondition(31843), AspectResolver.CloseCondition(31713), AspectResolver.CloseCondition(32603), AspectResolver.CloseCondition(32548), AspectResolver.CloseCondition(32561),
			AspectResolver.CloseCondition(32627), AspectResolver.CloseCondition(32584), AspectResolver.CloseCondition(32616), AspectResolver.CloseCondition(31660), AspectResolver.CloseCondition(32640),
			AspectResolver.CloseCondition(32712), AspectResolver.CloseCondition(32657), AspectResolver.CloseCondition(32670), AspectResolver.CloseCondition(32693), AspectResolver.CloseCondition(32780),
			AspectResolver.CloseCondition(32725), AspectResolver.CloseCondition(32738), AspectResolver.CloseCondition(32761), AspectResolver.CloseCondition(32013), AspectResolver.CloseCondition(32793),
			AspectResolver.CloseCondition(32861), AspectResolver.CloseCondition(32806), AspectResolver.CloseCondition(32819), AspectResolver.CloseCondition(32874), AspectResolver.CloseCondition(32842),
			AspectResolver.CloseCondition(31875), AspectResolver.CloseCondition(31695), AspectResolver.CloseCondition(32955), AspectResolver.CloseCondition(32900), AspectResolver.CloseCondition(32913),
			AspectResolver.CloseCondition(32936), AspectResolver.CloseCondition(32968), AspectResolver.CloseCondition(31920), AspectResolver.CloseCondition(32981)
		};
		/// <summary>
		/// Table returned when the selector equals CloseCondition(28696). Slots 0 to 31 and 127 to
		/// 151 do not hold null as in the other tables. They hold the result for argument 30054, so
		/// a copy of this table has that string there. Slots 32 and 33 use 30069 and 30080, as
		/// queryEnabled does, but slot 34 already differs (37171 against 30093). Argument 30054
		/// also shows up again inside the later run, mixed with other arguments. FreeTextFile reads
		/// slots 0 to 255 of this array without checking its length first.
		/// </summary>
		internal static string[] generatorToken = new string[] {
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(30080), AspectResolver.CloseCondition(37171), AspectResolver.CloseCondition(30110), AspectResolver.CloseCondition(37190),
			AspectResolver.CloseCondition(30144), AspectResolver.CloseCondition(30159), AspectResolver.CloseCondition(37213), AspectResolver.CloseCondition(30199), AspectResolver.CloseCondition(30218),
			AspectResolver.CloseCondition(37230), AspectResolver.CloseCondition(30256), AspectResolver.CloseCondition(30265), AspectResolver.CloseCondition(32002), AspectResolver.CloseCondition(30289),
			AspectResolver.CloseCondition(30302), AspectResolver.CloseCondition(30313), AspectResolver.CloseCondition(30322), AspectResolver.CloseCondition(30329), AspectResolver.CloseCondition(30336),
			AspectResolver.CloseCondition(30347), AspectResolver.CloseCondition(30356), AspectResolver.CloseCondition(30365), AspectResolver.CloseCondition(30372), AspectResolver.CloseCondition(30383),
			AspectResolver.CloseCondition(30394), AspectResolver.CloseCondition(30403), AspectResolver.CloseCondition(30414), AspectResolver.CloseCondition(30433), AspectResolver.CloseCondition(30442),
			AspectResolver.CloseCondition(30453), AspectResolver.CloseCondition(30468), AspectResolver.CloseCondition(37255), AspectResolver.CloseCondition(37274), AspectResolver.CloseCondition(37285),
			AspectResolver.CloseCondition(37294), AspectResolver.CloseCondition(36935), AspectResolver.CloseCondition(37301), AspectResolver.CloseCondition(37316), AspectResolver.CloseCondition(37323),
			AspectResolver.CloseCondition(37334), AspectResolver.CloseCondition(37341), AspectResolver.CloseCondition(37350), AspectResolver.CloseCondition(37363), AspectResolver.CloseCondition(37374),
			AspectResolver.CloseCondition(37387), AspectResolver.CloseCondition(37392), AspectResolver.CloseCondition(37397), AspectResolver.CloseCondition(37412), AspectResolver.CloseCondition(37417),
			AspectResolver.CloseCondition(37428), AspectResolver.CloseCondition(37435), AspectResolver.CloseCondition(37446), AspectResolver.CloseCondition(37453), AspectResolver.CloseCondition(37468),
			AspectResolver.CloseCondition(36886), AspectResolver.CloseCondition(37481), AspectResolver.CloseCondition(37486), AspectResolver.CloseCondition(37493), AspectResolver.CloseCondition(30568),
			AspectResolver.CloseCondition(37502), AspectResolver.CloseCondition(30610), AspectResolver.CloseCondition(37521), AspectResolver.CloseCondition(30658), AspectResolver.CloseCondition(37548),
			AspectResolver.CloseCondition(37567), AspectResolver.CloseCondition(37578), AspectResolver.CloseCondition(37587), AspectResolver.CloseCondition(37594), AspectResolver.CloseCondition(37605),
			AspectResolver.CloseCondition(37620), AspectResolver.CloseCondition(37627), AspectResolver.CloseCondition(37638), AspectResolver.CloseCondition(37645), AspectResolver.CloseCondition(37654),
			AspectResolver.CloseCondition(37663), AspectResolver.CloseCondition(37674), AspectResolver.CloseCondition(31778), AspectResolver.CloseCondition(37687), AspectResolver.CloseCondition(37692),
			AspectResolver.CloseCondition(36864), AspectResolver.CloseCondition(37707), AspectResolver.CloseCondition(37718), AspectResolver.CloseCondition(37725), AspectResolver.CloseCondition(37736),
			AspectResolver.CloseCondition(37743), AspectResolver.CloseCondition(37758), AspectResolver.CloseCondition(37771), AspectResolver.CloseCondition(37782), AspectResolver.CloseCondition(37787),
			AspectResolver.CloseCondition(37794), AspectResolver.CloseCondition(30770), AspectResolver.CloseCondition(30789), AspectResolver.CloseCondition(30796), AspectResolver.CloseCondition(37803),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(37162), AspectResolver.CloseCondition(37818), AspectResolver.CloseCondition(37835), AspectResolver.CloseCondition(36763), AspectResolver.CloseCondition(30885),
			AspectResolver.CloseCondition(36746), AspectResolver.CloseCondition(30909), AspectResolver.CloseCondition(37848), AspectResolver.CloseCondition(37857), AspectResolver.CloseCondition(37872),
			AspectResolver.CloseCondition(37883), AspectResolver.CloseCondition(37894), AspectResolver.CloseCondition(37913), AspectResolver.CloseCondition(37932), AspectResolver.CloseCondition(37947),
			AspectResolver.CloseCondition(37968), AspectResolver.CloseCondition(31907), AspectResolver.CloseCondition(31824), AspectResolver.CloseCondition(37987), AspectResolver.CloseCondition(36782),
			AspectResolver.CloseCondition(32020), AspectResolver.CloseCondition(38000), AspectResolver.CloseCondition(36807), AspectResolver.CloseCondition(31188), AspectResolver.CloseCondition(31875),
			AspectResolver.CloseCondition(36729), AspectResolver.CloseCondition(38025), AspectResolver.CloseCondition(36912), AspectResolver.CloseCondition(31311), AspectResolver.CloseCondition(38048),
			AspectResolver.CloseCondition(38071), AspectResolver.CloseCondition(38096), AspectResolver.CloseCondition(38125), AspectResolver.CloseCondition(38136), AspectResolver.CloseCondition(38153),
			AspectResolver.CloseCondition(38170), AspectResolver.CloseCondition(38193), AspectResolver.CloseCondition(38222), AspectResolver.CloseCondition(38243), AspectResolver.CloseCondition(38260),
			AspectResolver.CloseCondition(38285), AspectResolver.CloseCondition(38296), AspectResolver.CloseCondition(38325), AspectResolver.CloseCondition(38354), AspectResolver.CloseCondition(38373),
			AspectResolver.CloseCondition(38398), AspectResolver.CloseCondition(38423), AspectResolver.CloseCondition(38438), AspectResolver.CloseCondition(38459), AspectResolver.CloseCondition(38470),
			AspectResolver.CloseCondition(38487), AspectResolver.CloseCondition(38514), AspectResolver.CloseCondition(38543), AspectResolver.CloseCondition(36849), AspectResolver.CloseCondition(36897),
			AspectResolver.CloseCondition(38572), AspectResolver.CloseCondition(31757), AspectResolver.CloseCondition(38587), AspectResolver.CloseCondition(38608), AspectResolver.CloseCondition(38627),
			AspectResolver.CloseCondition(38652), AspectResolver.CloseCondition(38677), AspectResolver.CloseCondition(38698), AspectResolver.CloseCondition(38725), AspectResolver.CloseCondition(36979),
			AspectResolver.CloseCondition(38750), AspectResolver.CloseCondition(38769), AspectResolver.CloseCondition(38794), AspectResolver.CloseCondition(38821), AspectResolver.CloseCondition(36830),
			AspectResolver.CloseCondition(38848), AspectResolver.CloseCondition(38871), AspectResolver.CloseCondition(38894), AspectResolver.CloseCondition(38917), AspectResolver.CloseCondition(38944),
			AspectResolver.CloseCondition(38971), AspectResolver.CloseCondition(38998), AspectResolver.CloseCondition(39021), AspectResolver.CloseCondition(39046), AspectResolver.CloseCondition(39069),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(39084), AspectResolver.CloseCondition(36869), AspectResolver.CloseCondition(39105), AspectResolver.CloseCondition(39126),
			AspectResolver.CloseCondition(39147), AspectResolver.CloseCondition(39168), AspectResolver.CloseCondition(39193), AspectResolver.CloseCondition(39218), AspectResolver.CloseCondition(39243),
			AspectResolver.CloseCondition(39272), AspectResolver.CloseCondition(39301), AspectResolver.CloseCondition(39330), AspectResolver.CloseCondition(39355), AspectResolver.CloseCondition(39382),
			AspectResolver.CloseCondition(30054)
		};
		/// <summary>
		/// Table returned when the selector equals CloseCondition(36658). Like generatorToken, it
		/// fills the slots that the first tables leave null with the result for argument 30054.
		/// That applies to slots 0 to 31 and 142 to 160, as well as single slots such as 127. Slot
		/// 32 uses 30069, as in every other table. After that the arguments come from a range seen
		/// in no other table here: they start at 39407 and mostly rise in small steps. FreeTextFile
		/// copies slots 0 to 255 from this array.
		/// </summary>
		internal static string[] nodePosition = new string[] {
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30069), AspectResolver.CloseCondition(39407), AspectResolver.CloseCondition(39412), AspectResolver.CloseCondition(39417), AspectResolver.CloseCondition(39426),
			AspectResolver.CloseCondition(39431), AspectResolver.CloseCondition(39436), AspectResolver.CloseCondition(39441), AspectResolver.CloseCondition(39450), AspectResolver.CloseCondition(39459),
			AspectResolver.CloseCondition(39468), AspectResolver.CloseCondition(39475), AspectResolver.CloseCondition(39482), AspectResolver.CloseCondition(39489), AspectResolver.CloseCondition(39496),
			AspectResolver.CloseCondition(39503), AspectResolver.CloseCondition(39510), AspectResolver.CloseCondition(39519), AspectResolver.CloseCondition(39526), AspectResolver.CloseCondition(39533),
			AspectResolver.CloseCondition(39540), AspectResolver.CloseCondition(39547), AspectResolver.CloseCondition(39554), AspectResolver.CloseCondition(39561), AspectResolver.CloseCondition(39568),
			AspectResolver.CloseCondition(39575), AspectResolver.CloseCondition(39582), AspectResolver.CloseCondition(39589), AspectResolver.CloseCondition(39596), AspectResolver.CloseCondition(39603),
			AspectResolver.CloseCondition(39608), AspectResolver.CloseCondition(39613), AspectResolver.CloseCondition(39618), AspectResolver.CloseCondition(39623), AspectResolver.CloseCondition(39630),
			AspectResolver.CloseCondition(39637), AspectResolver.CloseCondition(39644), AspectResolver.CloseCondition(39651), AspectResolver.CloseCondition(39658), AspectResolver.CloseCondition(39665),
			AspectResolver.CloseCondition(39672), AspectResolver.CloseCondition(39679), AspectResolver.CloseCondition(39686), AspectResolver.CloseCondition(39693), AspectResolver.CloseCondition(39700),
			AspectResolver.CloseCondition(39707), AspectResolver.CloseCondition(39714), AspectResolver.CloseCondition(39721), AspectResolver.CloseCondition(39728), AspectResolver.CloseCondition(39735),
			AspectResolver.CloseCondition(39742), AspectResolver.CloseCondition(39749), AspectResolver.CloseCondition(39756), AspectResolver.CloseCondition(39763), AspectResolver.CloseCondition(39770),
			AspectResolver.CloseCondition(39777), AspectResolver.CloseCondition(39784), AspectResolver.CloseCondition(39791), AspectResolver.CloseCondition(39798), AspectResolver.CloseCondition(39805),
			AspectResolver.CloseCondition(39812), AspectResolver.CloseCondition(39819), AspectResolver.CloseCondition(39826), AspectResolver.CloseCondition(39833), AspectResolver.CloseCondition(39840),
			AspectResolver.CloseCondition(39847), AspectResolver.CloseCondition(39854), AspectResolver.CloseCondition(39861), AspectResolver.CloseCondition(39868), AspectResolver.CloseCondition(39875),
			AspectResolver.CloseCondition(39882), AspectResolver.CloseCondition(39889), AspectResolver.CloseCondition(39896), AspectResolver.CloseCondition(39903), AspectResolver.CloseCondition(39910),
			AspectResolver.CloseCondition(39917), AspectResolver.CloseCondition(39924), AspectResolver.CloseCondition(39931), AspectResolver.CloseCondition(39938), AspectResolver.CloseCondition(39945),
			AspectResolver.CloseCondition(39952), AspectResolver.CloseCondition(39961), AspectResolver.CloseCondition(39968), AspectResolver.CloseCondition(39977), AspectResolver.CloseCondition(39984),
			AspectResolver.CloseCondition(39991), AspectResolver.CloseCondition(39998), AspectResolver.CloseCondition(40005), AspectResolver.CloseCondition(40012), AspectResolver.CloseCondition(40019),
			AspectResolver.CloseCondition(40026), AspectResolver.CloseCondition(40033), AspectResolver.CloseCondition(40040), AspectResolver.CloseCondition(40047), AspectResolver.CloseCondition(40054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(40063), AspectResolver.CloseCondition(40070), AspectResolver.CloseCondition(40077), AspectResolver.CloseCondition(40084),
			AspectResolver.CloseCondition(40091), AspectResolver.CloseCondition(40098), AspectResolver.CloseCondition(40105), AspectResolver.CloseCondition(40114), AspectResolver.CloseCondition(40121),
			AspectResolver.CloseCondition(40130), AspectResolver.CloseCondition(40137), AspectResolver.CloseCondition(40144), AspectResolver.CloseCondition(40151), AspectResolver.CloseCondition(40158),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(40165), AspectResolver.CloseCondition(40174), AspectResolver.CloseCondition(40183), AspectResolver.CloseCondition(40192), AspectResolver.CloseCondition(40201),
			AspectResolver.CloseCondition(40210), AspectResolver.CloseCondition(40219), AspectResolver.CloseCondition(40228), AspectResolver.CloseCondition(40237), AspectResolver.CloseCondition(40246),
			AspectResolver.CloseCondition(40255), AspectResolver.CloseCondition(40264), AspectResolver.CloseCondition(40273), AspectResolver.CloseCondition(40282), AspectResolver.CloseCondition(40291),
			AspectResolver.CloseCondition(40300), AspectResolver.CloseCondition(40309), AspectResolver.CloseCondition(40318), AspectResolver.CloseCondition(40327), AspectResolver.CloseCondition(40336),
			AspectResolver.CloseCondition(40345), AspectResolver.CloseCondition(40354), AspectResolver.CloseCondition(40363), AspectResolver.CloseCondition(40372), AspectResolver.CloseCondition(40381),
			AspectResolver.CloseCondition(40390), AspectResolver.CloseCondition(40399), AspectResolver.CloseCondition(40408), AspectResolver.CloseCondition(40417), AspectResolver.CloseCondition(40426),
			AspectResolver.CloseCondition(40435), AspectResolver.CloseCondition(40444), AspectResolver.CloseCondition(40453), AspectResolver.CloseCondition(40462), AspectResolver.CloseCondition(40471),
			AspectResolver.CloseCondition(40480), AspectResolver.CloseCondition(40489), AspectResolver.CloseCondition(40498), AspectResolver.CloseCondition(40507), AspectResolver.CloseCondition(40516),
			AspectResolver.CloseCondition(40525), AspectResolver.CloseCondition(40534), AspectResolver.CloseCondition(40543), AspectResolver.CloseCondition(40552), AspectResolver.CloseCondition(40561),
			AspectResolver.CloseCondition(40570), AspectResolver.CloseCondition(40579), AspectResolver.CloseCondition(40588), AspectResolver.CloseCondition(40597), AspectResolver.CloseCondition(40606),
			AspectResolver.CloseCondition(40615), AspectResolver.CloseCondition(40624), AspectResolver.CloseCondition(40633), AspectResolver.CloseCondition(40642), AspectResolver.CloseCondition(40651),
			AspectResolver.CloseCondition(40660), AspectResolver.CloseCondition(40669), AspectResolver.CloseCondition(40678), AspectResolver.CloseCondition(40687), AspectResolver.CloseCondition(40696),
			AspectResolver.CloseCondition(40705), AspectResolver.CloseCondition(40714), AspectResolver.CloseCondition(40723), AspectResolver.CloseCondition(40732), AspectResolver.CloseCondition(40741),
			AspectResolver.CloseCondition(40750), AspectResolver.CloseCondition(40759), AspectResolver.CloseCondition(40768), AspectResolver.CloseCondition(40777), AspectResolver.CloseCondition(40786),
			AspectResolver.CloseCondition(40795), AspectResolver.CloseCondition(40804), AspectResolver.CloseCondition(40813), AspectResolver.CloseCondition(40822), AspectResolver.CloseCondition(40831),
			AspectResolver.CloseCondition(40840), AspectResolver.CloseCondition(40849), AspectResolver.CloseCondition(40858), AspectResolver.CloseCondition(40867), AspectResolver.CloseCondition(30054),
			AspectResolver.CloseCondition(40876), AspectResolver.CloseCondition(40885), AspectResolver.CloseCondition(40894), AspectResolver.CloseCondition(40903), AspectResolver.CloseCondition(40912),
			AspectResolver.CloseCondition(40921), AspectResolver.CloseCondition(40930), AspectResolver.CloseCondition(40939), AspectResolver.CloseCondition(40948), AspectResolver.CloseCondition(40957),
			AspectResolver.CloseCondition(40966), AspectResolver.CloseCondition(40975), AspectResolver.CloseCondition(40984), AspectResolver.CloseCondition(40993), AspectResolver.CloseCondition(30054)
		};
		/// <summary>
		/// Returns a new 256-element array copied from the table whose selector string equals the
		/// argument, or an all-null array when nothing matches. The parameter has the same name as
		/// the static field queryEnabled and hides it here. That is why the branches below reach
		/// every table through the class name. An unqualified queryEnabled inside this method means
		/// the incoming string. Each call allocates a new array, so two calls with the same
		/// selector return distinct arrays that share the same string references.
		/// </summary>
		internal static string[] FreeTextFile(string queryEnabled)
		{
			// A new string[] starts with every slot null. When no selector matches, this array is
			// returned untouched, so the caller sees 256 nulls and gets no exception or other
			// signal.
			string[] result = new string[256];
			// Stays null unless a branch assigns one of the shared tables. It only ever refers to
			// a table and never owns a copy, and the loop below reads from it without writing.
			string[] text = null;
			// The == operator on strings compares contents ordinally, so a selector that differs
			// only in case or spacing matches nothing. Each test calls CloseCondition again
			// instead of caching the result, so a call whose argument matches the last branch
			// makes six such calls. The checks run in a fixed order, and the first equal selector
			// wins. If two of the six CloseCondition calls ever produced equal strings, the later
			// table could never be chosen.
			if (queryEnabled == AspectResolver.CloseCondition(36551))
			{
				// Qualified with the class name because the bare name here is the string
				// parameter. Writing text = queryEnabled would not compile, since it assigns a
				// string to a string[].
				text = TeltanexDictionary.queryEnabled;
			}
			else
			{
				// Reached only after the first selector failed. A string equal to
				// CloseCondition(36586) leads to windowHandle, whose slot 39 differs from the
				// queryEnabled table chosen above.
				if (queryEnabled == AspectResolver.CloseCondition(36586))
				{
					// Shares the reference rather than copying. The copy happens in the loop
					// below, after the selector chain has finished.
					text = TeltanexDictionary.windowHandle;
				}
				else
				{
					// Third selector test, again an ordinal content comparison against a freshly
					// computed CloseCondition result.
					if (queryEnabled == AspectResolver.CloseCondition(36621))
					{
						// Chooses lockLength, whose slots from 33 on mostly differ from the tables
						// chosen earlier in this chain.
						text = TeltanexDictionary.lockLength;
					}
					else
					{
						// Fourth test. A match picks filterAvailable, the only table with a
						// non-null entry below slot 32, at slot 9.
						if (queryEnabled == AspectResolver.CloseCondition(28663))
						{
							// After this assignment, slot 9 of the returned copy is the
							// CloseCondition(30069) result rather than null.
							text = TeltanexDictionary.filterAvailable;
						}
						else
						{
							// Fifth test. A match picks generatorToken, where slots that are null
							// in the earlier tables hold the 30054 result instead.
							if (queryEnabled == AspectResolver.CloseCondition(28696))
							{
								// Callers that check for null to skip unused slots will see the
								// 30054 result in slots 0 to 31 when this table is chosen.
								text = TeltanexDictionary.generatorToken;
							}
							else
							{
								// Last test. If this one fails too, text stays null and the method
								// returns the all-null array built at the start.
								if (queryEnabled == AspectResolver.CloseCondition(36658))
								{
									// Chooses nodePosition, whose body uses arguments from 39407
									// upward and no other table's run after slot 32.
									text = TeltanexDictionary.nodePosition;
								}
							}
						}
					}
				}
			}
			// Guards the unmatched case. Without it, the loop would throw a NullReferenceException
			// at i = 0 whenever the selector matched no branch.
			if (text != null)
			{
				// The bound is the fixed 256 of the result array, not text.Length. The chosen
				// table must therefore hold at least 256 elements, or the read at text[i] throws
				// IndexOutOfRangeException. Elements past index 255 are never read. For
				// windowHandle, for example, i = 32 copies its first CloseCondition result, i =
				// 127 copies null, and i = 202 copies the same string reference as i = 32.
				for (int i = 0; i < 256; i++)
				{
					// Copies references one element at a time into the new array. Later writes
					// into result do not change the shared static table, and no other caller sees
					// them. The string objects themselves are shared, which is harmless because
					// .NET strings cannot be modified.
					result[i] = text[i];
				}
			}
			// Always a 256-element array and never null, whether a table matched or not. Callers
			// can index 0 to 255 without a length check, but any slot may be null.
			return result;
		}
	}
}
