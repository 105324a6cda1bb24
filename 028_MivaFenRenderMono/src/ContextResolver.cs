/*
 * Builds fixed string tables and hands out copies of them by name. Each slot holds either null or
 * the string that EmulatorInvoker.ListAssembly returns for a numeric argument. The seven static
 * arrays are filled once, in declaration order, the first time ContextResolver is used. Six of
 * them have exactly 256 slots and one has 258. HideCommand compares its string argument against
 * six strings produced by ListAssembly, picks the matching 256-slot table, and copies it element
 * by element into a new array. A name that matches none of the six strings gets back 256 nulls
 * rather than an exception.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Every member is static, so the class serves only as a container for the tables and their
	/// selector. The field initializers run in textual order before the first member access. Each
	/// non-null slot costs one ListAssembly call at that moment, which comes to more than a
	/// thousand calls across the seven arrays. If any of those calls throws, the runtime wraps the
	/// failure in a TypeInitializationException. Every later access to ContextResolver in the same
	/// application domain then throws again instead of retrying, so an initializer argument that
	/// makes ListAssembly fail breaks all users of this class at once.
	/// </summary>
	internal class ContextResolver
	{
		/// <summary>
		/// This table has 256 slots. Slots 0–31 are null and slots 32–126 are filled by 95
		/// consecutive calls. Slots 127–160 are null again. Slots 161–208 are mostly filled but
		/// have nulls at 176, 181, 190, 192, 201 and 204, and the tail from 209 to 255 is sparse.
		/// Slots 32–126 use the same arguments as reasonDisposed except at two positions: slot 39
		/// is ListAssembly(29171) here where the other table has 29932, and slot 96 is 29669 where
		/// the other has 30354. Callers indexing the copy from HideCommand must expect null, for
		/// example at result[127].
		/// </summary>
		internal static string[] nameDisposed = new string[]
			{
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29073), EmulatorInvoker.ListAssembly(29086), EmulatorInvoker.ListAssembly(29103), EmulatorInvoker.ListAssembly(29124),
				EmulatorInvoker.ListAssembly(29137), EmulatorInvoker.ListAssembly(29152), EmulatorInvoker.ListAssembly(29171), EmulatorInvoker.ListAssembly(29192), EmulatorInvoker.ListAssembly(29211),
				EmulatorInvoker.ListAssembly(29232), EmulatorInvoker.ListAssembly(29249), EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(29282),
				EmulatorInvoker.ListAssembly(29295), EmulatorInvoker.ListAssembly(29306), EmulatorInvoker.ListAssembly(29315), EmulatorInvoker.ListAssembly(29322), EmulatorInvoker.ListAssembly(29329),
				EmulatorInvoker.ListAssembly(29340), EmulatorInvoker.ListAssembly(29349), EmulatorInvoker.ListAssembly(29358), EmulatorInvoker.ListAssembly(29365), EmulatorInvoker.ListAssembly(29376),
				EmulatorInvoker.ListAssembly(29387), EmulatorInvoker.ListAssembly(29396), EmulatorInvoker.ListAssembly(29407), EmulatorInvoker.ListAssembly(29426), EmulatorInvoker.ListAssembly(29435),
				EmulatorInvoker.ListAssembly(29446), EmulatorInvoker.ListAssembly(29461), EmulatorInvoker.ListAssembly(29478), EmulatorInvoker.ListAssembly(29483), EmulatorInvoker.ListAssembly(29486),
				EmulatorInvoker.ListAssembly(29489), EmulatorInvoker.ListAssembly(29492), EmulatorInvoker.ListAssembly(29495), EmulatorInvoker.ListAssembly(29498), EmulatorInvoker.ListAssembly(29501),
				EmulatorInvoker.ListAssembly(29504), EmulatorInvoker.ListAssembly(29507), EmulatorInvoker.ListAssembly(29510), EmulatorInvoker.ListAssembly(29513), EmulatorInvoker.ListAssembly(29516),
				EmulatorInvoker.ListAssembly(29519), EmulatorInvoker.ListAssembly(29522), EmulatorInvoker.ListAssembly(29525), EmulatorInvoker.ListAssembly(29528), EmulatorInvoker.ListAssembly(29531),
				EmulatorInvoker.ListAssembly(29534), EmulatorInvoker.ListAssembly(29537), EmulatorInvoker.ListAssembly(29540), EmulatorInvoker.ListAssembly(29543), EmulatorInvoker.ListAssembly(29546),
				EmulatorInvoker.ListAssembly(29549), EmulatorInvoker.ListAssembly(28992), EmulatorInvoker.ListAssembly(29552), EmulatorInvoker.ListAssembly(29555), EmulatorInvoker.ListAssembly(29558),
				EmulatorInvoker.ListAssembly(29581), EmulatorInvoker.ListAssembly(29600), EmulatorInvoker.ListAssembly(29625), EmulatorInvoker.ListAssembly(29648), EmulatorInvoker.ListAssembly(29669),
				EmulatorInvoker.ListAssembly(29688), EmulatorInvoker.ListAssembly(29691), EmulatorInvoker.ListAssembly(29001), EmulatorInvoker.ListAssembly(29694), EmulatorInvoker.ListAssembly(29697),
				EmulatorInvoker.ListAssembly(29700), EmulatorInvoker.ListAssembly(29703), EmulatorInvoker.ListAssembly(29010), EmulatorInvoker.ListAssembly(29706), EmulatorInvoker.ListAssembly(29709),
				EmulatorInvoker.ListAssembly(29712), EmulatorInvoker.ListAssembly(28998), EmulatorInvoker.ListAssembly(28995), EmulatorInvoker.ListAssembly(29715), EmulatorInvoker.ListAssembly(29718),
				EmulatorInvoker.ListAssembly(29721), EmulatorInvoker.ListAssembly(29724), EmulatorInvoker.ListAssembly(29727), EmulatorInvoker.ListAssembly(29730), EmulatorInvoker.ListAssembly(29733),
				EmulatorInvoker.ListAssembly(29736), EmulatorInvoker.ListAssembly(29004), EmulatorInvoker.ListAssembly(29739), EmulatorInvoker.ListAssembly(29742), EmulatorInvoker.ListAssembly(29007),
				EmulatorInvoker.ListAssembly(29745), EmulatorInvoker.ListAssembly(29748), EmulatorInvoker.ListAssembly(29767), EmulatorInvoker.ListAssembly(29774), EmulatorInvoker.ListAssembly(29795),
				null, null, null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null, null, null,
				null, null, null, null,
				EmulatorInvoker.ListAssembly(29816), EmulatorInvoker.ListAssembly(29837), EmulatorInvoker.ListAssembly(29846), EmulatorInvoker.ListAssembly(29863), EmulatorInvoker.ListAssembly(29880),
				EmulatorInvoker.ListAssembly(29887), EmulatorInvoker.ListAssembly(29900), EmulatorInvoker.ListAssembly(29915), EmulatorInvoker.ListAssembly(29932), EmulatorInvoker.ListAssembly(29955),
				EmulatorInvoker.ListAssembly(29980), EmulatorInvoker.ListAssembly(30007), EmulatorInvoker.ListAssembly(30034), EmulatorInvoker.ListAssembly(30063), EmulatorInvoker.ListAssembly(30068),
				null, EmulatorInvoker.ListAssembly(30073), EmulatorInvoker.ListAssembly(30086), EmulatorInvoker.ListAssembly(30099), EmulatorInvoker.ListAssembly(30118),
				null, EmulatorInvoker.ListAssembly(30147), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30179), EmulatorInvoker.ListAssembly(30208),
				EmulatorInvoker.ListAssembly(30233), EmulatorInvoker.ListAssembly(30260), EmulatorInvoker.ListAssembly(30289), EmulatorInvoker.ListAssembly(30306), null,
				EmulatorInvoker.ListAssembly(30329), null, EmulatorInvoker.ListAssembly(30354), EmulatorInvoker.ListAssembly(30365), EmulatorInvoker.ListAssembly(30376),
				EmulatorInvoker.ListAssembly(30397), EmulatorInvoker.ListAssembly(30408), EmulatorInvoker.ListAssembly(30421), EmulatorInvoker.ListAssembly(30432), EmulatorInvoker.ListAssembly(30451),
				null, EmulatorInvoker.ListAssembly(30468), EmulatorInvoker.ListAssembly(30477), null, EmulatorInvoker.ListAssembly(30492),
				EmulatorInvoker.ListAssembly(30517), EmulatorInvoker.ListAssembly(30530), EmulatorInvoker.ListAssembly(30541),
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				EmulatorInvoker.ListAssembly(30554), null, EmulatorInvoker.ListAssembly(30559), null, null, null, null,
				EmulatorInvoker.ListAssembly(30582), EmulatorInvoker.ListAssembly(30595), EmulatorInvoker.ListAssembly(30608), EmulatorInvoker.ListAssembly(30613),
				null, null, null, null, null,
				EmulatorInvoker.ListAssembly(30638), null, null, null, EmulatorInvoker.ListAssembly(30643), null, null,
				EmulatorInvoker.ListAssembly(30660), EmulatorInvoker.ListAssembly(30673), EmulatorInvoker.ListAssembly(30686), EmulatorInvoker.ListAssembly(30691),
				null, null, null, null
			};

		/// <summary>
		/// Unlike the other six tables, this array has 258 entries, none of them null, and no block
		/// of empty slots at the start. It opens with ListAssembly(29047), the argument that pads
		/// parentOutput and sessionHandle, followed by 35663 and 35674. From index 3 it runs
		/// through the non-null entries of reasonDisposed from slot 32 onward, in the same order
		/// and skipping that table's null at 127. So filterAvailable[10] and reasonDisposed[39] are
		/// both ListAssembly(29932), and filterAvailable[98] and reasonDisposed[128] are both
		/// 31097. Where reasonDisposed has a null, such as slot 173, this list carries a 35xxx
		/// argument instead: index 143 is 35707.
		/// </summary>
		internal static string[] filterAvailable = new string[]
			{
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(35663), EmulatorInvoker.ListAssembly(35674), EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29073),
				EmulatorInvoker.ListAssembly(29086), EmulatorInvoker.ListAssembly(29103), EmulatorInvoker.ListAssembly(29124), EmulatorInvoker.ListAssembly(29137), EmulatorInvoker.ListAssembly(29152),
				EmulatorInvoker.ListAssembly(29932), EmulatorInvoker.ListAssembly(29192), EmulatorInvoker.ListAssembly(29211), EmulatorInvoker.ListAssembly(29232), EmulatorInvoker.ListAssembly(29249),
				EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(29282), EmulatorInvoker.ListAssembly(29295), EmulatorInvoker.ListAssembly(29306),
				EmulatorInvoker.ListAssembly(29315), EmulatorInvoker.ListAssembly(29322), EmulatorInvoker.ListAssembly(29329), EmulatorInvoker.ListAssembly(29340), EmulatorInvoker.ListAssembly(29349),
				EmulatorInvoker.ListAssembly(29358), EmulatorInvoker.ListAssembly(29365), EmulatorInvoker.ListAssembly(29376), EmulatorInvoker.ListAssembly(29387), EmulatorInvoker.ListAssembly(29396),
				EmulatorInvoker.ListAssembly(29407), EmulatorInvoker.ListAssembly(29426), EmulatorInvoker.ListAssembly(29435), EmulatorInvoker.ListAssembly(29446), EmulatorInvoker.ListAssembly(29461),
				EmulatorInvoker.ListAssembly(29478), EmulatorInvoker.ListAssembly(29483), EmulatorInvoker.ListAssembly(29486), EmulatorInvoker.ListAssembly(29489), EmulatorInvoker.ListAssembly(29492),
				EmulatorInvoker.ListAssembly(29495), EmulatorInvoker.ListAssembly(29498), EmulatorInvoker.ListAssembly(29501), EmulatorInvoker.ListAssembly(29504), EmulatorInvoker.ListAssembly(29507),
				EmulatorInvoker.ListAssembly(29510), EmulatorInvoker.ListAssembly(29513), EmulatorInvoker.ListAssembly(29516), EmulatorInvoker.ListAssembly(29519), EmulatorInvoker.ListAssembly(29522),
				EmulatorInvoker.ListAssembly(29525), EmulatorInvoker.ListAssembly(29528), EmulatorInvoker.ListAssembly(29531), EmulatorInvoker.ListAssembly(29534), EmulatorInvoker.ListAssembly(29537),
				EmulatorInvoker.ListAssembly(29540), EmulatorInvoker.ListAssembly(29543), EmulatorInvoker.ListAssembly(29546), EmulatorInvoker.ListAssembly(29549), EmulatorInvoker.ListAssembly(28992),
				EmulatorInvoker.ListAssembly(29552), EmulatorInvoker.ListAssembly(29555), EmulatorInvoker.ListAssembly(29558), EmulatorInvoker.ListAssembly(29581), EmulatorInvoker.ListAssembly(29600),
				EmulatorInvoker.ListAssembly(29625), EmulatorInvoker.ListAssembly(29648), EmulatorInvoker.ListAssembly(30354), EmulatorInvoker.ListAssembly(29688), EmulatorInvoker.ListAssembly(29691),
				EmulatorInvoker.ListAssembly(29001), EmulatorInvoker.ListAssembly(29694), EmulatorInvoker.ListAssembly(29697), EmulatorInvoker.ListAssembly(29700), EmulatorInvoker.ListAssembly(29703),
				EmulatorInvoker.ListAssembly(29010), EmulatorInvoker.ListAssembly(29706), EmulatorInvoker.ListAssembly(29709), EmulatorInvoker.ListAssembly(29712), EmulatorInvoker.ListAssembly(28998),
				EmulatorInvoker.ListAssembly(28995), EmulatorInvoker.ListAssembly(29715), EmulatorInvoker.ListAssembly(29718), EmulatorInvoker.ListAssembly(29721), EmulatorInvoker.ListAssembly(29724),
				EmulatorInvoker.ListAssembly(29727), EmulatorInvoker.ListAssembly(29730), EmulatorInvoker.ListAssembly(29733), EmulatorInvoker.ListAssembly(29736), EmulatorInvoker.ListAssembly(29004),
				EmulatorInvoker.ListAssembly(29739), EmulatorInvoker.ListAssembly(29742), EmulatorInvoker.ListAssembly(29007), EmulatorInvoker.ListAssembly(29745), EmulatorInvoker.ListAssembly(29748),
				EmulatorInvoker.ListAssembly(29767), EmulatorInvoker.ListAssembly(29774), EmulatorInvoker.ListAssembly(29795), EmulatorInvoker.ListAssembly(31097), EmulatorInvoker.ListAssembly(31129),
				EmulatorInvoker.ListAssembly(31153), EmulatorInvoker.ListAssembly(31170), EmulatorInvoker.ListAssembly(31306), EmulatorInvoker.ListAssembly(31355), EmulatorInvoker.ListAssembly(31449),
				EmulatorInvoker.ListAssembly(31526), EmulatorInvoker.ListAssembly(31581), EmulatorInvoker.ListAssembly(31539), EmulatorInvoker.ListAssembly(31562), EmulatorInvoker.ListAssembly(31605),
				EmulatorInvoker.ListAssembly(31594), EmulatorInvoker.ListAssembly(31618), EmulatorInvoker.ListAssembly(31635), EmulatorInvoker.ListAssembly(31690), EmulatorInvoker.ListAssembly(31648),
				EmulatorInvoker.ListAssembly(31671), EmulatorInvoker.ListAssembly(31703), EmulatorInvoker.ListAssembly(31758), EmulatorInvoker.ListAssembly(31716), EmulatorInvoker.ListAssembly(31739),
				EmulatorInvoker.ListAssembly(31771), EmulatorInvoker.ListAssembly(31784), EmulatorInvoker.ListAssembly(31839), EmulatorInvoker.ListAssembly(31797), EmulatorInvoker.ListAssembly(31820),
				EmulatorInvoker.ListAssembly(31852), EmulatorInvoker.ListAssembly(31878), EmulatorInvoker.ListAssembly(31933), EmulatorInvoker.ListAssembly(31891), EmulatorInvoker.ListAssembly(31914),
				EmulatorInvoker.ListAssembly(30086), EmulatorInvoker.ListAssembly(30885), EmulatorInvoker.ListAssembly(29837), EmulatorInvoker.ListAssembly(29846), EmulatorInvoker.ListAssembly(29900),
				EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30147), EmulatorInvoker.ListAssembly(30691), EmulatorInvoker.ListAssembly(30959), EmulatorInvoker.ListAssembly(31042),
				EmulatorInvoker.ListAssembly(30761), EmulatorInvoker.ListAssembly(30365), EmulatorInvoker.ListAssembly(30451), EmulatorInvoker.ListAssembly(35707), EmulatorInvoker.ListAssembly(30554),
				EmulatorInvoker.ListAssembly(30595), EmulatorInvoker.ListAssembly(35724), EmulatorInvoker.ListAssembly(30802), EmulatorInvoker.ListAssembly(35741), EmulatorInvoker.ListAssembly(35760),
				EmulatorInvoker.ListAssembly(29880), EmulatorInvoker.ListAssembly(30756), EmulatorInvoker.ListAssembly(35785), EmulatorInvoker.ListAssembly(35808), EmulatorInvoker.ListAssembly(35827),
				EmulatorInvoker.ListAssembly(35842), EmulatorInvoker.ListAssembly(35847), EmulatorInvoker.ListAssembly(30559), EmulatorInvoker.ListAssembly(30613), EmulatorInvoker.ListAssembly(35864),
				EmulatorInvoker.ListAssembly(30638), EmulatorInvoker.ListAssembly(30673), EmulatorInvoker.ListAssembly(30329), EmulatorInvoker.ListAssembly(29816), EmulatorInvoker.ListAssembly(30735),
				EmulatorInvoker.ListAssembly(35875), EmulatorInvoker.ListAssembly(29887), EmulatorInvoker.ListAssembly(35890), EmulatorInvoker.ListAssembly(35913), EmulatorInvoker.ListAssembly(29980),
				EmulatorInvoker.ListAssembly(30260), EmulatorInvoker.ListAssembly(30289), EmulatorInvoker.ListAssembly(35924), EmulatorInvoker.ListAssembly(31116), EmulatorInvoker.ListAssembly(31140),
				EmulatorInvoker.ListAssembly(31387), EmulatorInvoker.ListAssembly(30608), EmulatorInvoker.ListAssembly(30686), EmulatorInvoker.ListAssembly(30073), EmulatorInvoker.ListAssembly(30541),
				EmulatorInvoker.ListAssembly(29955), EmulatorInvoker.ListAssembly(30233), EmulatorInvoker.ListAssembly(29669), EmulatorInvoker.ListAssembly(29171), EmulatorInvoker.ListAssembly(30853),
				EmulatorInvoker.ListAssembly(35957), EmulatorInvoker.ListAssembly(31959), EmulatorInvoker.ListAssembly(31494), EmulatorInvoker.ListAssembly(29863), EmulatorInvoker.ListAssembly(29915),
				EmulatorInvoker.ListAssembly(30007), EmulatorInvoker.ListAssembly(30034), EmulatorInvoker.ListAssembly(30063), EmulatorInvoker.ListAssembly(30068), EmulatorInvoker.ListAssembly(30099),
				EmulatorInvoker.ListAssembly(30118), EmulatorInvoker.ListAssembly(30179), EmulatorInvoker.ListAssembly(30208), EmulatorInvoker.ListAssembly(30306), EmulatorInvoker.ListAssembly(31074),
				EmulatorInvoker.ListAssembly(31183), EmulatorInvoker.ListAssembly(31061), EmulatorInvoker.ListAssembly(31206), EmulatorInvoker.ListAssembly(31225), EmulatorInvoker.ListAssembly(31238),
				EmulatorInvoker.ListAssembly(31251), EmulatorInvoker.ListAssembly(31274), EmulatorInvoker.ListAssembly(31293), EmulatorInvoker.ListAssembly(31319), EmulatorInvoker.ListAssembly(31332),
				EmulatorInvoker.ListAssembly(35972), EmulatorInvoker.ListAssembly(31374), EmulatorInvoker.ListAssembly(31413), EmulatorInvoker.ListAssembly(31426), EmulatorInvoker.ListAssembly(31468),
				EmulatorInvoker.ListAssembly(30643), EmulatorInvoker.ListAssembly(30376), EmulatorInvoker.ListAssembly(30397), EmulatorInvoker.ListAssembly(30408), EmulatorInvoker.ListAssembly(30421),
				EmulatorInvoker.ListAssembly(30432), EmulatorInvoker.ListAssembly(30468), EmulatorInvoker.ListAssembly(30477), EmulatorInvoker.ListAssembly(30492), EmulatorInvoker.ListAssembly(30517),
				EmulatorInvoker.ListAssembly(30530), EmulatorInvoker.ListAssembly(30582), EmulatorInvoker.ListAssembly(30660), EmulatorInvoker.ListAssembly(31400), EmulatorInvoker.ListAssembly(31865),
				EmulatorInvoker.ListAssembly(31513), EmulatorInvoker.ListAssembly(31978), EmulatorInvoker.ListAssembly(30866), EmulatorInvoker.ListAssembly(30780), EmulatorInvoker.ListAssembly(30991),
				EmulatorInvoker.ListAssembly(31481), EmulatorInvoker.ListAssembly(31946), EmulatorInvoker.ListAssembly(30821), EmulatorInvoker.ListAssembly(30898), EmulatorInvoker.ListAssembly(30980),
				EmulatorInvoker.ListAssembly(30998), EmulatorInvoker.ListAssembly(30712), EmulatorInvoker.ListAssembly(30936), EmulatorInvoker.ListAssembly(31015), EmulatorInvoker.ListAssembly(30787),
				EmulatorInvoker.ListAssembly(30832), EmulatorInvoker.ListAssembly(30909), EmulatorInvoker.ListAssembly(35983), EmulatorInvoker.ListAssembly(35994), EmulatorInvoker.ListAssembly(36007),
				EmulatorInvoker.ListAssembly(36020), EmulatorInvoker.ListAssembly(36041), EmulatorInvoker.ListAssembly(36058), EmulatorInvoker.ListAssembly(36075), EmulatorInvoker.ListAssembly(36088),
				EmulatorInvoker.ListAssembly(36101), EmulatorInvoker.ListAssembly(36114), EmulatorInvoker.ListAssembly(36127)
			};

		/// <summary>
		/// This 256-slot table has slots 0–31 null. Slots 32–126 match nameDisposed apart from
		/// slots 39 and 96. Slot 127 is null, and slots 128–159 hold 32 consecutive calls starting
		/// at 31097. Slots 160–255 are mostly filled, with nulls at 173, 176, 178, 179, 182–186,
		/// 189, 195, 197, 198, 215 and 240. Slot 202 repeats ListAssembly(29062), the same call
		/// that fills slot 32, so two indices produce equal strings. Any reverse lookup from a
		/// string back to an index scanning upward would therefore land on 32, never on 202.
		/// </summary>
		internal static string[] reasonDisposed = new string[]
			{
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29073), EmulatorInvoker.ListAssembly(29086), EmulatorInvoker.ListAssembly(29103), EmulatorInvoker.ListAssembly(29124),
				EmulatorInvoker.ListAssembly(29137), EmulatorInvoker.ListAssembly(29152), EmulatorInvoker.ListAssembly(29932), EmulatorInvoker.ListAssembly(29192), EmulatorInvoker.ListAssembly(29211),
				EmulatorInvoker.ListAssembly(29232), EmulatorInvoker.ListAssembly(29249), EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(29282),
				EmulatorInvoker.ListAssembly(29295), EmulatorInvoker.ListAssembly(29306), EmulatorInvoker.ListAssembly(29315), EmulatorInvoker.ListAssembly(29322), EmulatorInvoker.ListAssembly(29329),
				EmulatorInvoker.ListAssembly(29340), EmulatorInvoker.ListAssembly(29349), EmulatorInvoker.ListAssembly(29358), EmulatorInvoker.ListAssembly(29365), EmulatorInvoker.ListAssembly(29376),
				EmulatorInvoker.ListAssembly(29387), EmulatorInvoker.ListAssembly(29396), EmulatorInvoker.ListAssembly(29407), EmulatorInvoker.ListAssembly(29426), EmulatorInvoker.ListAssembly(29435),
				EmulatorInvoker.ListAssembly(29446), EmulatorInvoker.ListAssembly(29461), EmulatorInvoker.ListAssembly(29478), EmulatorInvoker.ListAssembly(29483), EmulatorInvoker.ListAssembly(29486),
				EmulatorInvoker.ListAssembly(29489), EmulatorInvoker.ListAssembly(29492), EmulatorInvoker.ListAssembly(29495), EmulatorInvoker.ListAssembly(29498), EmulatorInvoker.ListAssembly(29501),
				EmulatorInvoker.ListAssembly(29504), EmulatorInvoker.ListAssembly(29507), EmulatorInvoker.ListAssembly(29510), EmulatorInvoker.ListAssembly(29513), EmulatorInvoker.ListAssembly(29516),
				EmulatorInvoker.ListAssembly(29519), EmulatorInvoker.ListAssembly(29522), EmulatorInvoker.ListAssembly(29525), EmulatorInvoker.ListAssembly(29528), EmulatorInvoker.ListAssembly(29531),
				EmulatorInvoker.ListAssembly(29534), EmulatorInvoker.ListAssembly(29537), EmulatorInvoker.ListAssembly(29540), EmulatorInvoker.ListAssembly(29543), EmulatorInvoker.ListAssembly(29546),
				EmulatorInvoker.ListAssembly(29549), EmulatorInvoker.ListAssembly(28992), EmulatorInvoker.ListAssembly(29552), EmulatorInvoker.ListAssembly(29555), EmulatorInvoker.ListAssembly(29558),
				EmulatorInvoker.ListAssembly(29581), EmulatorInvoker.ListAssembly(29600), EmulatorInvoker.ListAssembly(29625), EmulatorInvoker.ListAssembly(29648), EmulatorInvoker.ListAssembly(30354),
				EmulatorInvoker.ListAssembly(29688), EmulatorInvoker.ListAssembly(29691), EmulatorInvoker.ListAssembly(29001), EmulatorInvoker.ListAssembly(29694), EmulatorInvoker.ListAssembly(29697),
				EmulatorInvoker.ListAssembly(29700), EmulatorInvoker.ListAssembly(29703), EmulatorInvoker.ListAssembly(29010), EmulatorInvoker.ListAssembly(29706), EmulatorInvoker.ListAssembly(29709),
				EmulatorInvoker.ListAssembly(29712), EmulatorInvoker.ListAssembly(28998), EmulatorInvoker.ListAssembly(28995), EmulatorInvoker.ListAssembly(29715), EmulatorInvoker.ListAssembly(29718),
				EmulatorInvoker.ListAssembly(29721), EmulatorInvoker.ListAssembly(29724), EmulatorInvoker.ListAssembly(29727), EmulatorInvoker.ListAssembly(29730), EmulatorInvoker.ListAssembly(29733),
				EmulatorInvoker.ListAssembly(29736), EmulatorInvoker.ListAssembly(29004), EmulatorInvoker.ListAssembly(29739), EmulatorInvoker.ListAssembly(29742), EmulatorInvoker.ListAssembly(29007),
				EmulatorInvoker.ListAssembly(29745), EmulatorInvoker.ListAssembly(29748), EmulatorInvoker.ListAssembly(29767), EmulatorInvoker.ListAssembly(29774), EmulatorInvoker.ListAssembly(29795),
				null,
				EmulatorInvoker.ListAssembly(31097), EmulatorInvoker.ListAssembly(31129), EmulatorInvoker.ListAssembly(31153), EmulatorInvoker.ListAssembly(31170), EmulatorInvoker.ListAssembly(31306),
				EmulatorInvoker.ListAssembly(31355), EmulatorInvoker.ListAssembly(31449), EmulatorInvoker.ListAssembly(31526), EmulatorInvoker.ListAssembly(31581), EmulatorInvoker.ListAssembly(31539),
				EmulatorInvoker.ListAssembly(31562), EmulatorInvoker.ListAssembly(31605), EmulatorInvoker.ListAssembly(31594), EmulatorInvoker.ListAssembly(31618), EmulatorInvoker.ListAssembly(31635),
				EmulatorInvoker.ListAssembly(31690), EmulatorInvoker.ListAssembly(31648), EmulatorInvoker.ListAssembly(31671), EmulatorInvoker.ListAssembly(31703), EmulatorInvoker.ListAssembly(31758),
				EmulatorInvoker.ListAssembly(31716), EmulatorInvoker.ListAssembly(31739), EmulatorInvoker.ListAssembly(31771), EmulatorInvoker.ListAssembly(31784), EmulatorInvoker.ListAssembly(31839),
				EmulatorInvoker.ListAssembly(31797), EmulatorInvoker.ListAssembly(31820), EmulatorInvoker.ListAssembly(31852), EmulatorInvoker.ListAssembly(31878), EmulatorInvoker.ListAssembly(31933),
				EmulatorInvoker.ListAssembly(31891), EmulatorInvoker.ListAssembly(31914),
				EmulatorInvoker.ListAssembly(30086), EmulatorInvoker.ListAssembly(30885), EmulatorInvoker.ListAssembly(29837), EmulatorInvoker.ListAssembly(29846), EmulatorInvoker.ListAssembly(29900),
				EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30147), EmulatorInvoker.ListAssembly(30691), EmulatorInvoker.ListAssembly(30959), EmulatorInvoker.ListAssembly(31042),
				EmulatorInvoker.ListAssembly(30761), EmulatorInvoker.ListAssembly(30365), EmulatorInvoker.ListAssembly(30451), null, EmulatorInvoker.ListAssembly(30554),
				EmulatorInvoker.ListAssembly(30595), null, EmulatorInvoker.ListAssembly(30802), null, null,
				EmulatorInvoker.ListAssembly(29880), EmulatorInvoker.ListAssembly(30756), null, null, null,
				null, null, EmulatorInvoker.ListAssembly(30559), EmulatorInvoker.ListAssembly(30613), null,
				EmulatorInvoker.ListAssembly(30638), EmulatorInvoker.ListAssembly(30673), EmulatorInvoker.ListAssembly(30329), EmulatorInvoker.ListAssembly(29816), EmulatorInvoker.ListAssembly(30735),
				null, EmulatorInvoker.ListAssembly(29887), null, null, EmulatorInvoker.ListAssembly(29980),
				EmulatorInvoker.ListAssembly(30260), EmulatorInvoker.ListAssembly(30289), EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(31116), EmulatorInvoker.ListAssembly(31140),
				EmulatorInvoker.ListAssembly(31387), EmulatorInvoker.ListAssembly(30608), EmulatorInvoker.ListAssembly(30686), EmulatorInvoker.ListAssembly(30073), EmulatorInvoker.ListAssembly(30541),
				EmulatorInvoker.ListAssembly(29955), EmulatorInvoker.ListAssembly(30233), EmulatorInvoker.ListAssembly(29669), EmulatorInvoker.ListAssembly(29171), EmulatorInvoker.ListAssembly(30853),
				null, EmulatorInvoker.ListAssembly(31959), EmulatorInvoker.ListAssembly(31494), EmulatorInvoker.ListAssembly(29863), EmulatorInvoker.ListAssembly(29915),
				EmulatorInvoker.ListAssembly(30007), EmulatorInvoker.ListAssembly(30034), EmulatorInvoker.ListAssembly(30063), EmulatorInvoker.ListAssembly(30068), EmulatorInvoker.ListAssembly(30099),
				EmulatorInvoker.ListAssembly(30118), EmulatorInvoker.ListAssembly(30179), EmulatorInvoker.ListAssembly(30208), EmulatorInvoker.ListAssembly(30306), EmulatorInvoker.ListAssembly(31074),
				EmulatorInvoker.ListAssembly(31183), EmulatorInvoker.ListAssembly(31061), EmulatorInvoker.ListAssembly(31206), EmulatorInvoker.ListAssembly(31225), EmulatorInvoker.ListAssembly(31238),
				EmulatorInvoker.ListAssembly(31251), EmulatorInvoker.ListAssembly(31274), EmulatorInvoker.ListAssembly(31293), EmulatorInvoker.ListAssembly(31319), EmulatorInvoker.ListAssembly(31332),
				null, EmulatorInvoker.ListAssembly(31374), EmulatorInvoker.ListAssembly(31413), EmulatorInvoker.ListAssembly(31426), EmulatorInvoker.ListAssembly(31468),
				EmulatorInvoker.ListAssembly(30643), EmulatorInvoker.ListAssembly(30376), EmulatorInvoker.ListAssembly(30397), EmulatorInvoker.ListAssembly(30408), EmulatorInvoker.ListAssembly(30421),
				EmulatorInvoker.ListAssembly(30432), EmulatorInvoker.ListAssembly(30468), EmulatorInvoker.ListAssembly(30477), EmulatorInvoker.ListAssembly(30492), EmulatorInvoker.ListAssembly(30517),
				EmulatorInvoker.ListAssembly(30530)
			};

		/// <summary>
		/// This 256-slot table also starts with 32 nulls, and slot 32 is ListAssembly(29062) as in
		/// the other tables. After that it differs most from the rest. Nulls appear inside 32–126
		/// too, at 60, 62, 64–67, 69, 70, 80–85 and 92, so code that treats slots 32–126 as always
		/// filled would fail on a copy of this table. Most arguments come from the 31991–35336
		/// range. A few are shared with the other tables, such as 29258, 29269 and 29282 at slots
		/// 44–46, and 30712, 30936 and 31015 at slots 218–220. Slots 252–255 are null.
		/// </summary>
		internal static string[] rootFont = new string[]
			{
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(31991), EmulatorInvoker.ListAssembly(32014), EmulatorInvoker.ListAssembly(33533), EmulatorInvoker.ListAssembly(32049),
				EmulatorInvoker.ListAssembly(32078), EmulatorInvoker.ListAssembly(32107), EmulatorInvoker.ListAssembly(32136), EmulatorInvoker.ListAssembly(32157), EmulatorInvoker.ListAssembly(32192),
				EmulatorInvoker.ListAssembly(32229), EmulatorInvoker.ListAssembly(32258), EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(29282),
				EmulatorInvoker.ListAssembly(29863), EmulatorInvoker.ListAssembly(32287), EmulatorInvoker.ListAssembly(32312), EmulatorInvoker.ListAssembly(32335), EmulatorInvoker.ListAssembly(32358),
				EmulatorInvoker.ListAssembly(32385), EmulatorInvoker.ListAssembly(32410), EmulatorInvoker.ListAssembly(32435), EmulatorInvoker.ListAssembly(32458), EmulatorInvoker.ListAssembly(32485),
				EmulatorInvoker.ListAssembly(32512), EmulatorInvoker.ListAssembly(29396), EmulatorInvoker.ListAssembly(29407), null, EmulatorInvoker.ListAssembly(32564),
				null, EmulatorInvoker.ListAssembly(32632), null, null, null,
				null, EmulatorInvoker.ListAssembly(34975), null, null, EmulatorInvoker.ListAssembly(30832),
				EmulatorInvoker.ListAssembly(30787), EmulatorInvoker.ListAssembly(30909), EmulatorInvoker.ListAssembly(33900), EmulatorInvoker.ListAssembly(33919), EmulatorInvoker.ListAssembly(33944),
				EmulatorInvoker.ListAssembly(33967), EmulatorInvoker.ListAssembly(33992), EmulatorInvoker.ListAssembly(34009), null, null,
				null, null, null, null, EmulatorInvoker.ListAssembly(32912),
				EmulatorInvoker.ListAssembly(30063), EmulatorInvoker.ListAssembly(30068), EmulatorInvoker.ListAssembly(32917), EmulatorInvoker.ListAssembly(32924), EmulatorInvoker.ListAssembly(32931),
				null, EmulatorInvoker.ListAssembly(32966), EmulatorInvoker.ListAssembly(33003), EmulatorInvoker.ListAssembly(33769), EmulatorInvoker.ListAssembly(33063),
				EmulatorInvoker.ListAssembly(33084), EmulatorInvoker.ListAssembly(33097), EmulatorInvoker.ListAssembly(33110), EmulatorInvoker.ListAssembly(33123), EmulatorInvoker.ListAssembly(33136),
				EmulatorInvoker.ListAssembly(33149), EmulatorInvoker.ListAssembly(33162), EmulatorInvoker.ListAssembly(33175), EmulatorInvoker.ListAssembly(33188), EmulatorInvoker.ListAssembly(33201),
				EmulatorInvoker.ListAssembly(33214), EmulatorInvoker.ListAssembly(33227), EmulatorInvoker.ListAssembly(33240), EmulatorInvoker.ListAssembly(33253), EmulatorInvoker.ListAssembly(33266),
				EmulatorInvoker.ListAssembly(33279), EmulatorInvoker.ListAssembly(33292), EmulatorInvoker.ListAssembly(33305), EmulatorInvoker.ListAssembly(33318), EmulatorInvoker.ListAssembly(33331),
				EmulatorInvoker.ListAssembly(33344), EmulatorInvoker.ListAssembly(33357), EmulatorInvoker.ListAssembly(33370), EmulatorInvoker.ListAssembly(33383), EmulatorInvoker.ListAssembly(33396),
				EmulatorInvoker.ListAssembly(33409), EmulatorInvoker.ListAssembly(33422), EmulatorInvoker.ListAssembly(33449), EmulatorInvoker.ListAssembly(33468), EmulatorInvoker.ListAssembly(33481),
				null, null, EmulatorInvoker.ListAssembly(32659), EmulatorInvoker.ListAssembly(32697), null,
				null, null, null, EmulatorInvoker.ListAssembly(34588), EmulatorInvoker.ListAssembly(34565),
				EmulatorInvoker.ListAssembly(34611), EmulatorInvoker.ListAssembly(34667), EmulatorInvoker.ListAssembly(34644), EmulatorInvoker.ListAssembly(34696), EmulatorInvoker.ListAssembly(34732),
				EmulatorInvoker.ListAssembly(34782), EmulatorInvoker.ListAssembly(34759), EmulatorInvoker.ListAssembly(34805), EmulatorInvoker.ListAssembly(34838), EmulatorInvoker.ListAssembly(34890),
				EmulatorInvoker.ListAssembly(34867), EmulatorInvoker.ListAssembly(34913), EmulatorInvoker.ListAssembly(34946), EmulatorInvoker.ListAssembly(34992), EmulatorInvoker.ListAssembly(35038),
				EmulatorInvoker.ListAssembly(35015), EmulatorInvoker.ListAssembly(35061), EmulatorInvoker.ListAssembly(35117), EmulatorInvoker.ListAssembly(35094), EmulatorInvoker.ListAssembly(35207),
				EmulatorInvoker.ListAssembly(35184), EmulatorInvoker.ListAssembly(35230), EmulatorInvoker.ListAssembly(35263), null, EmulatorInvoker.ListAssembly(34153),
				EmulatorInvoker.ListAssembly(34303), EmulatorInvoker.ListAssembly(34276), EmulatorInvoker.ListAssembly(34353), EmulatorInvoker.ListAssembly(34403), EmulatorInvoker.ListAssembly(34376),
				EmulatorInvoker.ListAssembly(33581), null, EmulatorInvoker.ListAssembly(34455), EmulatorInvoker.ListAssembly(34253), null,
				EmulatorInvoker.ListAssembly(33627), null, EmulatorInvoker.ListAssembly(33675), EmulatorInvoker.ListAssembly(32836), EmulatorInvoker.ListAssembly(34328),
				null, EmulatorInvoker.ListAssembly(34538), EmulatorInvoker.ListAssembly(34509), EmulatorInvoker.ListAssembly(35292), null,
				EmulatorInvoker.ListAssembly(34480), null, null, EmulatorInvoker.ListAssembly(35315), null,
				EmulatorInvoker.ListAssembly(34430), EmulatorInvoker.ListAssembly(34205), EmulatorInvoker.ListAssembly(33604), EmulatorInvoker.ListAssembly(34717), EmulatorInvoker.ListAssembly(35161),
				EmulatorInvoker.ListAssembly(33865), EmulatorInvoker.ListAssembly(34230), EmulatorInvoker.ListAssembly(33558), null, null,
				null, null, null, null, EmulatorInvoker.ListAssembly(33840),
				null, null, null, null, null,
				EmulatorInvoker.ListAssembly(35146), EmulatorInvoker.ListAssembly(33748), EmulatorInvoker.ListAssembly(33034), null, null,
				null, null, EmulatorInvoker.ListAssembly(33502), null, EmulatorInvoker.ListAssembly(35336),
				null, EmulatorInvoker.ListAssembly(30712), EmulatorInvoker.ListAssembly(30936), EmulatorInvoker.ListAssembly(31015), EmulatorInvoker.ListAssembly(34053),
				EmulatorInvoker.ListAssembly(34078), EmulatorInvoker.ListAssembly(34103), EmulatorInvoker.ListAssembly(34126), EmulatorInvoker.ListAssembly(34180), EmulatorInvoker.ListAssembly(34028),
				null, EmulatorInvoker.ListAssembly(32741), EmulatorInvoker.ListAssembly(32855), EmulatorInvoker.ListAssembly(32893), null,
				null, EmulatorInvoker.ListAssembly(32760), EmulatorInvoker.ListAssembly(32874), EmulatorInvoker.ListAssembly(32722), null,
				null, null, null, null, EmulatorInvoker.ListAssembly(32779),
				EmulatorInvoker.ListAssembly(33798), EmulatorInvoker.ListAssembly(33654), EmulatorInvoker.ListAssembly(33725), EmulatorInvoker.ListAssembly(32678), EmulatorInvoker.ListAssembly(32817),
				EmulatorInvoker.ListAssembly(32798), EmulatorInvoker.ListAssembly(32537), EmulatorInvoker.ListAssembly(32603), EmulatorInvoker.ListAssembly(33696), EmulatorInvoker.ListAssembly(33821),
				null, null, null, null
			};

		/// <summary>
		/// This is the only 256-slot table with a value below slot 32. Slot 9 holds
		/// ListAssembly(29062), while every other slot from 0 to 31 is null. Slots 32–126 are the
		/// same as in reasonDisposed. Slots 127–255 are all non-null, so every index from 32 upward
		/// gives a string. ListAssembly(30166) fills slots 127, 129, 141, 143, 144, 149 and 157.
		/// ListAssembly(29062) appears at slots 9, 32 and 160. Several indices therefore resolve to
		/// one string, and mapping a string back to a single index is not possible without choosing
		/// among them.
		/// </summary>
		internal static string[] lockDisposed = new string[]
			{
				null, null, null, null, null, null, null, null,
				null, EmulatorInvoker.ListAssembly(29062), null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				null, null, null, null, null, null, null, null,
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29073), EmulatorInvoker.ListAssembly(29086), EmulatorInvoker.ListAssembly(29103), EmulatorInvoker.ListAssembly(29124),
				EmulatorInvoker.ListAssembly(29137), EmulatorInvoker.ListAssembly(29152), EmulatorInvoker.ListAssembly(29932), EmulatorInvoker.ListAssembly(29192), EmulatorInvoker.ListAssembly(29211),
				EmulatorInvoker.ListAssembly(29232), EmulatorInvoker.ListAssembly(29249), EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(29282),
				EmulatorInvoker.ListAssembly(29295), EmulatorInvoker.ListAssembly(29306), EmulatorInvoker.ListAssembly(29315), EmulatorInvoker.ListAssembly(29322), EmulatorInvoker.ListAssembly(29329),
				EmulatorInvoker.ListAssembly(29340), EmulatorInvoker.ListAssembly(29349), EmulatorInvoker.ListAssembly(29358), EmulatorInvoker.ListAssembly(29365), EmulatorInvoker.ListAssembly(29376),
				EmulatorInvoker.ListAssembly(29387), EmulatorInvoker.ListAssembly(29396), EmulatorInvoker.ListAssembly(29407), EmulatorInvoker.ListAssembly(29426), EmulatorInvoker.ListAssembly(29435),
				EmulatorInvoker.ListAssembly(29446), EmulatorInvoker.ListAssembly(29461), EmulatorInvoker.ListAssembly(29478), EmulatorInvoker.ListAssembly(29483), EmulatorInvoker.ListAssembly(29486),
				EmulatorInvoker.ListAssembly(29489), EmulatorInvoker.ListAssembly(29492), EmulatorInvoker.ListAssembly(29495), EmulatorInvoker.ListAssembly(29498), EmulatorInvoker.ListAssembly(29501),
				EmulatorInvoker.ListAssembly(29504), EmulatorInvoker.ListAssembly(29507), EmulatorInvoker.ListAssembly(29510), EmulatorInvoker.ListAssembly(29513), EmulatorInvoker.ListAssembly(29516),
				EmulatorInvoker.ListAssembly(29519), EmulatorInvoker.ListAssembly(29522), EmulatorInvoker.ListAssembly(29525), EmulatorInvoker.ListAssembly(29528), EmulatorInvoker.ListAssembly(29531),
				EmulatorInvoker.ListAssembly(29534), EmulatorInvoker.ListAssembly(29537), EmulatorInvoker.ListAssembly(29540), EmulatorInvoker.ListAssembly(29543), EmulatorInvoker.ListAssembly(29546),
				EmulatorInvoker.ListAssembly(29549), EmulatorInvoker.ListAssembly(28992), EmulatorInvoker.ListAssembly(29552), EmulatorInvoker.ListAssembly(29555), EmulatorInvoker.ListAssembly(29558),
				EmulatorInvoker.ListAssembly(29581), EmulatorInvoker.ListAssembly(29600), EmulatorInvoker.ListAssembly(29625), EmulatorInvoker.ListAssembly(29648), EmulatorInvoker.ListAssembly(30354),
				EmulatorInvoker.ListAssembly(29688), EmulatorInvoker.ListAssembly(29691), EmulatorInvoker.ListAssembly(29001), EmulatorInvoker.ListAssembly(29694), EmulatorInvoker.ListAssembly(29697),
				EmulatorInvoker.ListAssembly(29700), EmulatorInvoker.ListAssembly(29703), EmulatorInvoker.ListAssembly(29010), EmulatorInvoker.ListAssembly(29706), EmulatorInvoker.ListAssembly(29709),
				EmulatorInvoker.ListAssembly(29712), EmulatorInvoker.ListAssembly(28998), EmulatorInvoker.ListAssembly(28995), EmulatorInvoker.ListAssembly(29715), EmulatorInvoker.ListAssembly(29718),
				EmulatorInvoker.ListAssembly(29721), EmulatorInvoker.ListAssembly(29724), EmulatorInvoker.ListAssembly(29727), EmulatorInvoker.ListAssembly(29730), EmulatorInvoker.ListAssembly(29733),
				EmulatorInvoker.ListAssembly(29736), EmulatorInvoker.ListAssembly(29004), EmulatorInvoker.ListAssembly(29739), EmulatorInvoker.ListAssembly(29742), EmulatorInvoker.ListAssembly(29007),
				EmulatorInvoker.ListAssembly(29745), EmulatorInvoker.ListAssembly(29748), EmulatorInvoker.ListAssembly(29767), EmulatorInvoker.ListAssembly(29774), EmulatorInvoker.ListAssembly(29795),
				EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(36140), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30179), EmulatorInvoker.ListAssembly(29887),
				EmulatorInvoker.ListAssembly(30208), EmulatorInvoker.ListAssembly(30289), EmulatorInvoker.ListAssembly(30086), EmulatorInvoker.ListAssembly(30099), EmulatorInvoker.ListAssembly(30376),
				EmulatorInvoker.ListAssembly(30306), EmulatorInvoker.ListAssembly(31400), EmulatorInvoker.ListAssembly(30007), EmulatorInvoker.ListAssembly(30608), EmulatorInvoker.ListAssembly(30166),
				EmulatorInvoker.ListAssembly(31513), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(29669), EmulatorInvoker.ListAssembly(29171),
				EmulatorInvoker.ListAssembly(29955), EmulatorInvoker.ListAssembly(30233), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30073), EmulatorInvoker.ListAssembly(30541),
				EmulatorInvoker.ListAssembly(30397), EmulatorInvoker.ListAssembly(30761), EmulatorInvoker.ListAssembly(31865), EmulatorInvoker.ListAssembly(30034), EmulatorInvoker.ListAssembly(30686),
				EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(31978), EmulatorInvoker.ListAssembly(31494), EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29816),
				EmulatorInvoker.ListAssembly(29837), EmulatorInvoker.ListAssembly(29846), EmulatorInvoker.ListAssembly(29915), EmulatorInvoker.ListAssembly(29880), EmulatorInvoker.ListAssembly(30866),
				EmulatorInvoker.ListAssembly(29900), EmulatorInvoker.ListAssembly(30451), EmulatorInvoker.ListAssembly(31042), EmulatorInvoker.ListAssembly(30559), EmulatorInvoker.ListAssembly(29980),
				EmulatorInvoker.ListAssembly(30735), EmulatorInvoker.ListAssembly(29269), EmulatorInvoker.ListAssembly(30959), EmulatorInvoker.ListAssembly(30408), EmulatorInvoker.ListAssembly(30885),
				EmulatorInvoker.ListAssembly(30802), EmulatorInvoker.ListAssembly(30936), EmulatorInvoker.ListAssembly(31015), EmulatorInvoker.ListAssembly(30365), EmulatorInvoker.ListAssembly(30756),
				EmulatorInvoker.ListAssembly(30147), EmulatorInvoker.ListAssembly(30118), EmulatorInvoker.ListAssembly(30477), EmulatorInvoker.ListAssembly(30712), EmulatorInvoker.ListAssembly(30613),
				EmulatorInvoker.ListAssembly(30260), EmulatorInvoker.ListAssembly(30832), EmulatorInvoker.ListAssembly(30787), EmulatorInvoker.ListAssembly(30909), EmulatorInvoker.ListAssembly(30329),
				EmulatorInvoker.ListAssembly(31116), EmulatorInvoker.ListAssembly(31061), EmulatorInvoker.ListAssembly(31074), EmulatorInvoker.ListAssembly(31140), EmulatorInvoker.ListAssembly(31097),
				EmulatorInvoker.ListAssembly(31129), EmulatorInvoker.ListAssembly(30554), EmulatorInvoker.ListAssembly(31153), EmulatorInvoker.ListAssembly(31225), EmulatorInvoker.ListAssembly(31170),
				EmulatorInvoker.ListAssembly(31183), EmulatorInvoker.ListAssembly(31206), EmulatorInvoker.ListAssembly(31293), EmulatorInvoker.ListAssembly(31238), EmulatorInvoker.ListAssembly(31251),
				EmulatorInvoker.ListAssembly(31274), EmulatorInvoker.ListAssembly(30780), EmulatorInvoker.ListAssembly(31306), EmulatorInvoker.ListAssembly(31374), EmulatorInvoker.ListAssembly(31319),
				EmulatorInvoker.ListAssembly(31332), EmulatorInvoker.ListAssembly(31387), EmulatorInvoker.ListAssembly(31355), EmulatorInvoker.ListAssembly(30998), EmulatorInvoker.ListAssembly(30595),
				EmulatorInvoker.ListAssembly(31468), EmulatorInvoker.ListAssembly(31413), EmulatorInvoker.ListAssembly(31426), EmulatorInvoker.ListAssembly(31449), EmulatorInvoker.ListAssembly(31481),
				EmulatorInvoker.ListAssembly(30821), EmulatorInvoker.ListAssembly(30691), EmulatorInvoker.ListAssembly(31581), EmulatorInvoker.ListAssembly(31526), EmulatorInvoker.ListAssembly(31539),
				EmulatorInvoker.ListAssembly(31605), EmulatorInvoker.ListAssembly(31562), EmulatorInvoker.ListAssembly(31594), EmulatorInvoker.ListAssembly(30638), EmulatorInvoker.ListAssembly(31618),
				EmulatorInvoker.ListAssembly(31690), EmulatorInvoker.ListAssembly(31635), EmulatorInvoker.ListAssembly(31648), EmulatorInvoker.ListAssembly(31671), EmulatorInvoker.ListAssembly(31758),
				EmulatorInvoker.ListAssembly(31703), EmulatorInvoker.ListAssembly(31716), EmulatorInvoker.ListAssembly(31739), EmulatorInvoker.ListAssembly(30991), EmulatorInvoker.ListAssembly(31771),
				EmulatorInvoker.ListAssembly(31839), EmulatorInvoker.ListAssembly(31784), EmulatorInvoker.ListAssembly(31797), EmulatorInvoker.ListAssembly(31852), EmulatorInvoker.ListAssembly(31820),
				EmulatorInvoker.ListAssembly(30853), EmulatorInvoker.ListAssembly(30673), EmulatorInvoker.ListAssembly(31933), EmulatorInvoker.ListAssembly(31878), EmulatorInvoker.ListAssembly(31891),
				EmulatorInvoker.ListAssembly(31914), EmulatorInvoker.ListAssembly(31946), EmulatorInvoker.ListAssembly(30898), EmulatorInvoker.ListAssembly(31959)
			};

		/// <summary>
		/// No slot in this table is null. ListAssembly(29047) pads slots 0–31, 127–159, 240 and
		/// 255, so a copy returns a non-null string for every index from 0 to 255. A caller that
		/// needs to tell padded slots from real ones has to compare against that padding string
		/// rather than test for null. Slots 32–126 share many arguments with the other tables but
		/// diverge at many positions. For example, slot 34 is ListAssembly(36149) where
		/// nameDisposed has 29086, and slot 45 is 30980 where most others have 29269.
		/// </summary>
		internal static string[] parentOutput = new string[]
			{
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(29073), EmulatorInvoker.ListAssembly(36149), EmulatorInvoker.ListAssembly(29103), EmulatorInvoker.ListAssembly(36168),
				EmulatorInvoker.ListAssembly(29137), EmulatorInvoker.ListAssembly(29152), EmulatorInvoker.ListAssembly(36191), EmulatorInvoker.ListAssembly(29192), EmulatorInvoker.ListAssembly(29211),
				EmulatorInvoker.ListAssembly(36208), EmulatorInvoker.ListAssembly(29249), EmulatorInvoker.ListAssembly(29258), EmulatorInvoker.ListAssembly(30980), EmulatorInvoker.ListAssembly(29282),
				EmulatorInvoker.ListAssembly(29295), EmulatorInvoker.ListAssembly(29306), EmulatorInvoker.ListAssembly(29315), EmulatorInvoker.ListAssembly(29322), EmulatorInvoker.ListAssembly(29329),
				EmulatorInvoker.ListAssembly(29340), EmulatorInvoker.ListAssembly(29349), EmulatorInvoker.ListAssembly(29358), EmulatorInvoker.ListAssembly(29365), EmulatorInvoker.ListAssembly(29376),
				EmulatorInvoker.ListAssembly(29387), EmulatorInvoker.ListAssembly(29396), EmulatorInvoker.ListAssembly(29407), EmulatorInvoker.ListAssembly(29426), EmulatorInvoker.ListAssembly(29435),
				EmulatorInvoker.ListAssembly(29446), EmulatorInvoker.ListAssembly(29461), EmulatorInvoker.ListAssembly(36233), EmulatorInvoker.ListAssembly(36252), EmulatorInvoker.ListAssembly(36263),
				EmulatorInvoker.ListAssembly(36272), EmulatorInvoker.ListAssembly(35913), EmulatorInvoker.ListAssembly(36279), EmulatorInvoker.ListAssembly(36294), EmulatorInvoker.ListAssembly(36301),
				EmulatorInvoker.ListAssembly(36312), EmulatorInvoker.ListAssembly(36319), EmulatorInvoker.ListAssembly(36328), EmulatorInvoker.ListAssembly(36341), EmulatorInvoker.ListAssembly(36352),
				EmulatorInvoker.ListAssembly(36365), EmulatorInvoker.ListAssembly(36370), EmulatorInvoker.ListAssembly(36375), EmulatorInvoker.ListAssembly(36390), EmulatorInvoker.ListAssembly(36395),
				EmulatorInvoker.ListAssembly(36406), EmulatorInvoker.ListAssembly(36413), EmulatorInvoker.ListAssembly(36424), EmulatorInvoker.ListAssembly(36431), EmulatorInvoker.ListAssembly(36446),
				EmulatorInvoker.ListAssembly(35864), EmulatorInvoker.ListAssembly(36459), EmulatorInvoker.ListAssembly(36464), EmulatorInvoker.ListAssembly(36471), EmulatorInvoker.ListAssembly(29558),
				EmulatorInvoker.ListAssembly(36480), EmulatorInvoker.ListAssembly(29600), EmulatorInvoker.ListAssembly(36499), EmulatorInvoker.ListAssembly(29648), EmulatorInvoker.ListAssembly(36526),
				EmulatorInvoker.ListAssembly(36545), EmulatorInvoker.ListAssembly(36556), EmulatorInvoker.ListAssembly(36565), EmulatorInvoker.ListAssembly(36572), EmulatorInvoker.ListAssembly(36583),
				EmulatorInvoker.ListAssembly(36598), EmulatorInvoker.ListAssembly(36605), EmulatorInvoker.ListAssembly(36616), EmulatorInvoker.ListAssembly(36623), EmulatorInvoker.ListAssembly(36632),
				EmulatorInvoker.ListAssembly(36641), EmulatorInvoker.ListAssembly(36652), EmulatorInvoker.ListAssembly(30756), EmulatorInvoker.ListAssembly(36665), EmulatorInvoker.ListAssembly(36670),
				EmulatorInvoker.ListAssembly(35842), EmulatorInvoker.ListAssembly(36685), EmulatorInvoker.ListAssembly(36696), EmulatorInvoker.ListAssembly(36703), EmulatorInvoker.ListAssembly(36714),
				EmulatorInvoker.ListAssembly(36721), EmulatorInvoker.ListAssembly(36736), EmulatorInvoker.ListAssembly(36749), EmulatorInvoker.ListAssembly(36760), EmulatorInvoker.ListAssembly(36765),
				EmulatorInvoker.ListAssembly(36772), EmulatorInvoker.ListAssembly(29748), EmulatorInvoker.ListAssembly(29767), EmulatorInvoker.ListAssembly(29774), EmulatorInvoker.ListAssembly(36781),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(36140), EmulatorInvoker.ListAssembly(36796), EmulatorInvoker.ListAssembly(36813), EmulatorInvoker.ListAssembly(35741), EmulatorInvoker.ListAssembly(29863),
				EmulatorInvoker.ListAssembly(35724), EmulatorInvoker.ListAssembly(29887), EmulatorInvoker.ListAssembly(36826), EmulatorInvoker.ListAssembly(36835), EmulatorInvoker.ListAssembly(36850),
				EmulatorInvoker.ListAssembly(36861), EmulatorInvoker.ListAssembly(36872), EmulatorInvoker.ListAssembly(36891), EmulatorInvoker.ListAssembly(36910), EmulatorInvoker.ListAssembly(36925),
				EmulatorInvoker.ListAssembly(36946), EmulatorInvoker.ListAssembly(30885), EmulatorInvoker.ListAssembly(30802), EmulatorInvoker.ListAssembly(36965), EmulatorInvoker.ListAssembly(35760),
				EmulatorInvoker.ListAssembly(30998), EmulatorInvoker.ListAssembly(36978), EmulatorInvoker.ListAssembly(35785), EmulatorInvoker.ListAssembly(30166), EmulatorInvoker.ListAssembly(30853),
				EmulatorInvoker.ListAssembly(35707), EmulatorInvoker.ListAssembly(37003), EmulatorInvoker.ListAssembly(35890), EmulatorInvoker.ListAssembly(30289), EmulatorInvoker.ListAssembly(37026),
				EmulatorInvoker.ListAssembly(37049), EmulatorInvoker.ListAssembly(37074), EmulatorInvoker.ListAssembly(37103), EmulatorInvoker.ListAssembly(37114), EmulatorInvoker.ListAssembly(37131),
				EmulatorInvoker.ListAssembly(37148), EmulatorInvoker.ListAssembly(37171), EmulatorInvoker.ListAssembly(37200), EmulatorInvoker.ListAssembly(37221), EmulatorInvoker.ListAssembly(37238),
				EmulatorInvoker.ListAssembly(37263), EmulatorInvoker.ListAssembly(37274), EmulatorInvoker.ListAssembly(37303), EmulatorInvoker.ListAssembly(37332), EmulatorInvoker.ListAssembly(37351),
				EmulatorInvoker.ListAssembly(37376), EmulatorInvoker.ListAssembly(37401), EmulatorInvoker.ListAssembly(37416), EmulatorInvoker.ListAssembly(37437), EmulatorInvoker.ListAssembly(37448),
				EmulatorInvoker.ListAssembly(37465), EmulatorInvoker.ListAssembly(37492), EmulatorInvoker.ListAssembly(37521), EmulatorInvoker.ListAssembly(35827), EmulatorInvoker.ListAssembly(35875),
				EmulatorInvoker.ListAssembly(37550), EmulatorInvoker.ListAssembly(30735), EmulatorInvoker.ListAssembly(37565), EmulatorInvoker.ListAssembly(37586), EmulatorInvoker.ListAssembly(37605),
				EmulatorInvoker.ListAssembly(37630), EmulatorInvoker.ListAssembly(37655), EmulatorInvoker.ListAssembly(37676), EmulatorInvoker.ListAssembly(37703), EmulatorInvoker.ListAssembly(35957),
				EmulatorInvoker.ListAssembly(37728), EmulatorInvoker.ListAssembly(37747), EmulatorInvoker.ListAssembly(37772), EmulatorInvoker.ListAssembly(37799), EmulatorInvoker.ListAssembly(35808),
				EmulatorInvoker.ListAssembly(37826), EmulatorInvoker.ListAssembly(37849), EmulatorInvoker.ListAssembly(37872), EmulatorInvoker.ListAssembly(37895), EmulatorInvoker.ListAssembly(37922),
				EmulatorInvoker.ListAssembly(37949), EmulatorInvoker.ListAssembly(37976), EmulatorInvoker.ListAssembly(37999), EmulatorInvoker.ListAssembly(38024), EmulatorInvoker.ListAssembly(38047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(38062), EmulatorInvoker.ListAssembly(35847), EmulatorInvoker.ListAssembly(38083), EmulatorInvoker.ListAssembly(38104),
				EmulatorInvoker.ListAssembly(38125), EmulatorInvoker.ListAssembly(38146), EmulatorInvoker.ListAssembly(38171), EmulatorInvoker.ListAssembly(38196), EmulatorInvoker.ListAssembly(38221),
				EmulatorInvoker.ListAssembly(38250), EmulatorInvoker.ListAssembly(38279), EmulatorInvoker.ListAssembly(38308), EmulatorInvoker.ListAssembly(38333), EmulatorInvoker.ListAssembly(38360),
				EmulatorInvoker.ListAssembly(29047)
			};

		/// <summary>
		/// Like parentOutput, this table has no null slots and uses ListAssembly(29047) as padding,
		/// but at partly different positions: 0–31, 127, 142–160, 240 and 255. Slot 32 is
		/// ListAssembly(29062) as in every other 256-slot table. The remaining filled slots are
		/// 33–126, 128–141, 161–239 and 241–254. Across them the arguments run from 38385 to 39971,
		/// each used once and in rising order with index. So index 128 is padding in parentOutput
		/// but a real entry here, while index 160 is the reverse.
		/// </summary>
		internal static string[] sessionHandle = new string[]
			{
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29062), EmulatorInvoker.ListAssembly(38385), EmulatorInvoker.ListAssembly(38390), EmulatorInvoker.ListAssembly(38395), EmulatorInvoker.ListAssembly(38404),
				EmulatorInvoker.ListAssembly(38409), EmulatorInvoker.ListAssembly(38414), EmulatorInvoker.ListAssembly(38419), EmulatorInvoker.ListAssembly(38428), EmulatorInvoker.ListAssembly(38437),
				EmulatorInvoker.ListAssembly(38446), EmulatorInvoker.ListAssembly(38453), EmulatorInvoker.ListAssembly(38460), EmulatorInvoker.ListAssembly(38467), EmulatorInvoker.ListAssembly(38474),
				EmulatorInvoker.ListAssembly(38481), EmulatorInvoker.ListAssembly(38488), EmulatorInvoker.ListAssembly(38497), EmulatorInvoker.ListAssembly(38504), EmulatorInvoker.ListAssembly(38511),
				EmulatorInvoker.ListAssembly(38518), EmulatorInvoker.ListAssembly(38525), EmulatorInvoker.ListAssembly(38532), EmulatorInvoker.ListAssembly(38539), EmulatorInvoker.ListAssembly(38546),
				EmulatorInvoker.ListAssembly(38553), EmulatorInvoker.ListAssembly(38560), EmulatorInvoker.ListAssembly(38567), EmulatorInvoker.ListAssembly(38574), EmulatorInvoker.ListAssembly(38581),
				EmulatorInvoker.ListAssembly(38586), EmulatorInvoker.ListAssembly(38591), EmulatorInvoker.ListAssembly(38596), EmulatorInvoker.ListAssembly(38601), EmulatorInvoker.ListAssembly(38608),
				EmulatorInvoker.ListAssembly(38615), EmulatorInvoker.ListAssembly(38622), EmulatorInvoker.ListAssembly(38629), EmulatorInvoker.ListAssembly(38636), EmulatorInvoker.ListAssembly(38643),
				EmulatorInvoker.ListAssembly(38650), EmulatorInvoker.ListAssembly(38657), EmulatorInvoker.ListAssembly(38664), EmulatorInvoker.ListAssembly(38671), EmulatorInvoker.ListAssembly(38678),
				EmulatorInvoker.ListAssembly(38685), EmulatorInvoker.ListAssembly(38692), EmulatorInvoker.ListAssembly(38699), EmulatorInvoker.ListAssembly(38706), EmulatorInvoker.ListAssembly(38713),
				EmulatorInvoker.ListAssembly(38720), EmulatorInvoker.ListAssembly(38727), EmulatorInvoker.ListAssembly(38734), EmulatorInvoker.ListAssembly(38741), EmulatorInvoker.ListAssembly(38748),
				EmulatorInvoker.ListAssembly(38755), EmulatorInvoker.ListAssembly(38762), EmulatorInvoker.ListAssembly(38769), EmulatorInvoker.ListAssembly(38776), EmulatorInvoker.ListAssembly(38783),
				EmulatorInvoker.ListAssembly(38790), EmulatorInvoker.ListAssembly(38797), EmulatorInvoker.ListAssembly(38804), EmulatorInvoker.ListAssembly(38811), EmulatorInvoker.ListAssembly(38818),
				EmulatorInvoker.ListAssembly(38825), EmulatorInvoker.ListAssembly(38832), EmulatorInvoker.ListAssembly(38839), EmulatorInvoker.ListAssembly(38846), EmulatorInvoker.ListAssembly(38853),
				EmulatorInvoker.ListAssembly(38860), EmulatorInvoker.ListAssembly(38867), EmulatorInvoker.ListAssembly(38874), EmulatorInvoker.ListAssembly(38881), EmulatorInvoker.ListAssembly(38888),
				EmulatorInvoker.ListAssembly(38895), EmulatorInvoker.ListAssembly(38902), EmulatorInvoker.ListAssembly(38909), EmulatorInvoker.ListAssembly(38916), EmulatorInvoker.ListAssembly(38923),
				EmulatorInvoker.ListAssembly(38930), EmulatorInvoker.ListAssembly(38939), EmulatorInvoker.ListAssembly(38946), EmulatorInvoker.ListAssembly(38955), EmulatorInvoker.ListAssembly(38962),
				EmulatorInvoker.ListAssembly(38969), EmulatorInvoker.ListAssembly(38976), EmulatorInvoker.ListAssembly(38983), EmulatorInvoker.ListAssembly(38990), EmulatorInvoker.ListAssembly(38997),
				EmulatorInvoker.ListAssembly(39004), EmulatorInvoker.ListAssembly(39011), EmulatorInvoker.ListAssembly(39018), EmulatorInvoker.ListAssembly(39025), EmulatorInvoker.ListAssembly(39032),
				EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(39041), EmulatorInvoker.ListAssembly(39048), EmulatorInvoker.ListAssembly(39055), EmulatorInvoker.ListAssembly(39062), EmulatorInvoker.ListAssembly(39069),
				EmulatorInvoker.ListAssembly(39076), EmulatorInvoker.ListAssembly(39083), EmulatorInvoker.ListAssembly(39092), EmulatorInvoker.ListAssembly(39099), EmulatorInvoker.ListAssembly(39108),
				EmulatorInvoker.ListAssembly(39115), EmulatorInvoker.ListAssembly(39122), EmulatorInvoker.ListAssembly(39129), EmulatorInvoker.ListAssembly(39136),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047), EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(39143), EmulatorInvoker.ListAssembly(39152), EmulatorInvoker.ListAssembly(39161), EmulatorInvoker.ListAssembly(39170), EmulatorInvoker.ListAssembly(39179),
				EmulatorInvoker.ListAssembly(39188), EmulatorInvoker.ListAssembly(39197), EmulatorInvoker.ListAssembly(39206), EmulatorInvoker.ListAssembly(39215), EmulatorInvoker.ListAssembly(39224),
				EmulatorInvoker.ListAssembly(39233), EmulatorInvoker.ListAssembly(39242), EmulatorInvoker.ListAssembly(39251), EmulatorInvoker.ListAssembly(39260), EmulatorInvoker.ListAssembly(39269),
				EmulatorInvoker.ListAssembly(39278), EmulatorInvoker.ListAssembly(39287), EmulatorInvoker.ListAssembly(39296), EmulatorInvoker.ListAssembly(39305), EmulatorInvoker.ListAssembly(39314),
				EmulatorInvoker.ListAssembly(39323), EmulatorInvoker.ListAssembly(39332), EmulatorInvoker.ListAssembly(39341), EmulatorInvoker.ListAssembly(39350), EmulatorInvoker.ListAssembly(39359),
				EmulatorInvoker.ListAssembly(39368), EmulatorInvoker.ListAssembly(39377), EmulatorInvoker.ListAssembly(39386), EmulatorInvoker.ListAssembly(39395), EmulatorInvoker.ListAssembly(39404),
				EmulatorInvoker.ListAssembly(39413), EmulatorInvoker.ListAssembly(39422), EmulatorInvoker.ListAssembly(39431), EmulatorInvoker.ListAssembly(39440), EmulatorInvoker.ListAssembly(39449),
				EmulatorInvoker.ListAssembly(39458), EmulatorInvoker.ListAssembly(39467), EmulatorInvoker.ListAssembly(39476), EmulatorInvoker.ListAssembly(39485), EmulatorInvoker.ListAssembly(39494),
				EmulatorInvoker.ListAssembly(39503), EmulatorInvoker.ListAssembly(39512), EmulatorInvoker.ListAssembly(39521), EmulatorInvoker.ListAssembly(39530), EmulatorInvoker.ListAssembly(39539),
				EmulatorInvoker.ListAssembly(39548), EmulatorInvoker.ListAssembly(39557), EmulatorInvoker.ListAssembly(39566), EmulatorInvoker.ListAssembly(39575), EmulatorInvoker.ListAssembly(39584),
				EmulatorInvoker.ListAssembly(39593), EmulatorInvoker.ListAssembly(39602), EmulatorInvoker.ListAssembly(39611), EmulatorInvoker.ListAssembly(39620), EmulatorInvoker.ListAssembly(39629),
				EmulatorInvoker.ListAssembly(39638), EmulatorInvoker.ListAssembly(39647), EmulatorInvoker.ListAssembly(39656), EmulatorInvoker.ListAssembly(39665), EmulatorInvoker.ListAssembly(39674),
				EmulatorInvoker.ListAssembly(39683), EmulatorInvoker.ListAssembly(39692), EmulatorInvoker.ListAssembly(39701), EmulatorInvoker.ListAssembly(39710), EmulatorInvoker.ListAssembly(39719),
				EmulatorInvoker.ListAssembly(39728), EmulatorInvoker.ListAssembly(39737), EmulatorInvoker.ListAssembly(39746), EmulatorInvoker.ListAssembly(39755), EmulatorInvoker.ListAssembly(39764),
				EmulatorInvoker.ListAssembly(39773), EmulatorInvoker.ListAssembly(39782), EmulatorInvoker.ListAssembly(39791), EmulatorInvoker.ListAssembly(39800), EmulatorInvoker.ListAssembly(39809),
				EmulatorInvoker.ListAssembly(39818), EmulatorInvoker.ListAssembly(39827), EmulatorInvoker.ListAssembly(39836), EmulatorInvoker.ListAssembly(39845),
				EmulatorInvoker.ListAssembly(29047),
				EmulatorInvoker.ListAssembly(39854), EmulatorInvoker.ListAssembly(39863), EmulatorInvoker.ListAssembly(39872), EmulatorInvoker.ListAssembly(39881), EmulatorInvoker.ListAssembly(39890),
				EmulatorInvoker.ListAssembly(39899), EmulatorInvoker.ListAssembly(39908), EmulatorInvoker.ListAssembly(39917), EmulatorInvoker.ListAssembly(39926), EmulatorInvoker.ListAssembly(39935),
				EmulatorInvoker.ListAssembly(39944), EmulatorInvoker.ListAssembly(39953), EmulatorInvoker.ListAssembly(39962), EmulatorInvoker.ListAssembly(39971),
				EmulatorInvoker.ListAssembly(29047)
			};

		/// <summary>
		/// Returns a new 256-element copy of the table whose selector string equals the argument,
		/// or 256 nulls when nothing matches. The parameter has the same name as the static
		/// nameDisposed field. Inside this method the bare name means the string argument, which is
		/// why the field is reached as ContextResolver.nameDisposed. A selector test calls
		/// ListAssembly afresh and compares by string value, with the tests run in order until one
		/// matches. Each call allocates a new array, so repeated calls with the same name give
		/// equal but separate arrays.
		/// </summary>
		internal static string[] HideCommand(string nameDisposed)
		{
			// The result array is allocated before any selection, and the runtime sets every
			// element to null. If no selector matches, this array is returned untouched, so the
			// result is never null and always has length 256. Because it is new on every call, a
			// caller may write into it without altering the static tables or the arrays returned
			// to other callers.
			string[] idle = new string[256];
			// Null here means that no table has been chosen yet. It stays null only when none of
			// the six comparisons succeeds. The check before the copy loop relies on this, so the
			// loop never dereferences a missing table.
			string[] disposed = null;
			// The first test selects nameDisposed when the argument equals ListAssembly(35529).
			// The string == operator compares contents ordinally and case-sensitively, not by
			// reference, so an argument built at run time still matches. The field needs the
			// ContextResolver qualifier because the unqualified name refers to the string
			// parameter, and assigning a string to a string[] would not compile. The argument is
			// compared before any other selector, so if two selector calls ever returned equal
			// strings, this earlier branch would win.
			if ((nameDisposed == EmulatorInvoker.ListAssembly(35529))) {
				disposed = ContextResolver.nameDisposed;
			} else {
				// The second test picks reasonDisposed when the argument equals
				// ListAssembly(35564). It is reached only after the first comparison fails. Each
				// ListAssembly call here happens on every HideCommand call rather than once. A
				// name that matches the last selector therefore costs six ListAssembly calls
				// before the copy starts.
				if ((nameDisposed == EmulatorInvoker.ListAssembly(35564))) {
					disposed = ContextResolver.reasonDisposed;
				} else {
					// The third test selects rootFont for ListAssembly(35599). This is the table
					// whose nulls also fall inside slots 32–126. A caller asking for it must
					// therefore be ready for null anywhere, not only in the low and high ranges.
					if ((nameDisposed == EmulatorInvoker.ListAssembly(35599))) {
						disposed = ContextResolver.rootFont;
					} else {
						// The fourth test selects lockDisposed for ListAssembly(1040). Its copy is
						// the only one with a non-null entry below index 32, at slot 9. It is also
						// the copy in which the most indices share a single string, through the
						// repeated ListAssembly(30166) and ListAssembly(29062) entries.
						if ((nameDisposed == EmulatorInvoker.ListAssembly(1040))) {
							disposed = ContextResolver.lockDisposed;
						} else {
							// The fifth test selects parentOutput for ListAssembly(1073). Its copy
							// never contains null. Instead, the slots that are null in the first
							// four tables hold the ListAssembly(29047) string, so callers of this
							// branch cannot use a null check to detect an empty slot.
							if ((nameDisposed == EmulatorInvoker.ListAssembly(1073))) {
								disposed = ContextResolver.parentOutput;
							} else {
								// The last test selects sessionHandle for ListAssembly(35636).
								// This table is null-free and padded with ListAssembly(29047),
								// like parentOutput, but in different ranges. There is no final
								// else: a name that matches none of the six selectors leaves
								// disposed null, and that includes a null argument unless a
								// ListAssembly result is itself null.
								if ((nameDisposed == EmulatorInvoker.ListAssembly(35636))) {
									disposed = ContextResolver.sessionHandle;
								}
							}
						}
					}
				}
			}
			
			// When no table was chosen, the copy is skipped and the caller receives the all-null
			// array from the start of the method. Removing this check would turn an unknown name
			// into a NullReferenceException on the first disposed[i] read.
			if ((disposed != null)) {
				// The counter is declared before the loop and the for header has no initializer of
				// its own. This behaves the same as declaring i inside the header, since nothing
				// after the loop reads i.
				int i = 0;
				// The bound is the constant 256, not disposed.Length. Each of the six tables this
				// method can select has exactly 256 slots, so every copy is complete. A selected
				// table shorter than 256 would throw IndexOutOfRangeException partway through, and
				// a longer one, such as the 258-entry filterAvailable, would lose its entries past
				// index 255.
				for (; (i < 256); i++) {
					// Each step copies a string reference, not characters. Strings are immutable,
					// so sharing them leaves the static tables unaffected. Assigning a different
					// value to result[i] later changes only the caller's array, and null slots in
					// the source stay null in the copy.
					idle[i] = disposed[i];
				}
			}
			
			// The returned array always has length 256, whether it holds a table copy or only
			// nulls. Callers therefore cannot tell an unknown name from a known table by length.
			// They can only tell from the contents: an unknown name yields all nulls, while every
			// selectable table has at least slot 32 filled.
			return idle;
		}
	}
}
