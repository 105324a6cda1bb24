/*
 * Builds six 256-slot string tables and one 258-entry string list, filling every entry with a call
 * to AssemblyResolver.DeleteControl when the type is first initialised, and hands out copies of
 * the tables on request. Allocate compares its string argument with six keys, which also come from
 * DeleteControl, and picks the table of the first key that matches. It then copies that table's
 * 256 entries into a new array whose index i mirrors the table's index i. An argument that matches
 * no key returns 256 nulls. Each returned array belongs to the caller, and nothing in this class
 * writes to the shared tables after initialisation.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds only the static tables and the static Allocate method, so an instance has no state of
    /// its own. The table fields are internal and not readonly, so any code in the assembly can
    /// replace an array or overwrite a slot. Such a change would show up in every Allocate result
    /// produced afterwards. It would not reach arrays already returned, because those are separate
    /// copies made at call time.
    /// </summary>
    internal class OutlineCollection
    {
        /// <summary>
        /// Has nothing to set, because the class declares no instance fields. The static field
        /// initialisers fill the tables in textual order, no later than the first access to a
        /// static field, and they run independently of this constructor. If any DeleteControl call
        /// inside them throws, the type fails to initialise, and later uses of it raise
        /// TypeInitializationException.
        /// </summary>
        public OutlineCollection()
        {
        }

        /// <summary>
        /// Byte-indexed table of 256 entries. Slots 0 to 31 and 127 to 160 are null, and each of
        /// slots 32 to 126 holds its own DeleteControl call, in order. Slots 161 to 255 are filled
        /// except for nulls at 176, 181, 190, 192, 201, 204, 209 to 224, 226, 228 to 231, 236 to
        /// 240, 242 to 244, 246, 247 and 252 to 255. Allocate reaches this field through the
        /// qualified name OutlineCollection.namesList, because its parameter has the same name.
        /// </summary>
        internal static string[] namesList = new string[] { 
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30080), AssemblyResolver.DeleteControl(30093), AssemblyResolver.DeleteControl(30110), AssemblyResolver.DeleteControl(30131), AssemblyResolver.DeleteControl(30144), AssemblyResolver.DeleteControl(30159), AssemblyResolver.DeleteControl(30178),
            AssemblyResolver.DeleteControl(30199), AssemblyResolver.DeleteControl(30218), AssemblyResolver.DeleteControl(30239), AssemblyResolver.DeleteControl(30256), AssemblyResolver.DeleteControl(30265), AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30302),
            AssemblyResolver.DeleteControl(30313), AssemblyResolver.DeleteControl(30322), AssemblyResolver.DeleteControl(30329), AssemblyResolver.DeleteControl(30336), AssemblyResolver.DeleteControl(30347), AssemblyResolver.DeleteControl(30356), AssemblyResolver.DeleteControl(30365), AssemblyResolver.DeleteControl(30372),
            AssemblyResolver.DeleteControl(30383), AssemblyResolver.DeleteControl(30394), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), AssemblyResolver.DeleteControl(30433), AssemblyResolver.DeleteControl(30442), AssemblyResolver.DeleteControl(30453), AssemblyResolver.DeleteControl(30468),
            AssemblyResolver.DeleteControl(30485), AssemblyResolver.DeleteControl(30490), AssemblyResolver.DeleteControl(30493), AssemblyResolver.DeleteControl(30496), AssemblyResolver.DeleteControl(30499), AssemblyResolver.DeleteControl(30502), AssemblyResolver.DeleteControl(30505), AssemblyResolver.DeleteControl(30508),
            AssemblyResolver.DeleteControl(30511), AssemblyResolver.DeleteControl(30514), AssemblyResolver.DeleteControl(30517), AssemblyResolver.DeleteControl(30520), AssemblyResolver.DeleteControl(30523), AssemblyResolver.DeleteControl(30526), AssemblyResolver.DeleteControl(30529), AssemblyResolver.DeleteControl(30532),
            AssemblyResolver.DeleteControl(30535), AssemblyResolver.DeleteControl(30538), AssemblyResolver.DeleteControl(30541), AssemblyResolver.DeleteControl(30544), AssemblyResolver.DeleteControl(30547), AssemblyResolver.DeleteControl(30550), AssemblyResolver.DeleteControl(30553), AssemblyResolver.DeleteControl(30556),
            AssemblyResolver.DeleteControl(30559), AssemblyResolver.DeleteControl(30562), AssemblyResolver.DeleteControl(30565), AssemblyResolver.DeleteControl(30568), AssemblyResolver.DeleteControl(30591), AssemblyResolver.DeleteControl(30610), AssemblyResolver.DeleteControl(30635), AssemblyResolver.DeleteControl(30658),
            AssemblyResolver.DeleteControl(30679), AssemblyResolver.DeleteControl(30698), AssemblyResolver.DeleteControl(30701), AssemblyResolver.DeleteControl(30704), AssemblyResolver.DeleteControl(28812), AssemblyResolver.DeleteControl(30707), AssemblyResolver.DeleteControl(30710), AssemblyResolver.DeleteControl(29210),
            AssemblyResolver.DeleteControl(30713), AssemblyResolver.DeleteControl(30716), AssemblyResolver.DeleteControl(30719), AssemblyResolver.DeleteControl(30722), AssemblyResolver.DeleteControl(30725), AssemblyResolver.DeleteControl(30728), AssemblyResolver.DeleteControl(30731), AssemblyResolver.DeleteControl(30734),
            AssemblyResolver.DeleteControl(30737), AssemblyResolver.DeleteControl(30740), AssemblyResolver.DeleteControl(30743), AssemblyResolver.DeleteControl(30746), AssemblyResolver.DeleteControl(30749), AssemblyResolver.DeleteControl(30752), AssemblyResolver.DeleteControl(30755), AssemblyResolver.DeleteControl(30758),
            AssemblyResolver.DeleteControl(30761), AssemblyResolver.DeleteControl(30764), AssemblyResolver.DeleteControl(30767), AssemblyResolver.DeleteControl(30770), AssemblyResolver.DeleteControl(30789), AssemblyResolver.DeleteControl(30796), AssemblyResolver.DeleteControl(30817),
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(30838), AssemblyResolver.DeleteControl(30859), AssemblyResolver.DeleteControl(30868), AssemblyResolver.DeleteControl(30885), AssemblyResolver.DeleteControl(30902), AssemblyResolver.DeleteControl(30909), AssemblyResolver.DeleteControl(30922), AssemblyResolver.DeleteControl(30937),
            AssemblyResolver.DeleteControl(30954), AssemblyResolver.DeleteControl(30977), AssemblyResolver.DeleteControl(31002), AssemblyResolver.DeleteControl(31029), AssemblyResolver.DeleteControl(31056), AssemblyResolver.DeleteControl(31085), AssemblyResolver.DeleteControl(31090), null,
            AssemblyResolver.DeleteControl(31095), AssemblyResolver.DeleteControl(31108), AssemblyResolver.DeleteControl(31121), AssemblyResolver.DeleteControl(31140), null, AssemblyResolver.DeleteControl(31169), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(31201),
            AssemblyResolver.DeleteControl(31230), AssemblyResolver.DeleteControl(31255), AssemblyResolver.DeleteControl(31282), AssemblyResolver.DeleteControl(31311), AssemblyResolver.DeleteControl(31328), null, AssemblyResolver.DeleteControl(31351), null,
            AssemblyResolver.DeleteControl(31376), AssemblyResolver.DeleteControl(31387), AssemblyResolver.DeleteControl(31398), AssemblyResolver.DeleteControl(31419), AssemblyResolver.DeleteControl(31430), AssemblyResolver.DeleteControl(31443), AssemblyResolver.DeleteControl(31454), AssemblyResolver.DeleteControl(31473),
            null, AssemblyResolver.DeleteControl(31490), AssemblyResolver.DeleteControl(31499), null, AssemblyResolver.DeleteControl(31514), AssemblyResolver.DeleteControl(31539), AssemblyResolver.DeleteControl(31552), AssemblyResolver.DeleteControl(31563),
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(31576), null, AssemblyResolver.DeleteControl(31581), null, null, null, null, AssemblyResolver.DeleteControl(31604),
            AssemblyResolver.DeleteControl(31617), AssemblyResolver.DeleteControl(31630), AssemblyResolver.DeleteControl(31635), null, null, null, null, null,
            AssemblyResolver.DeleteControl(31660), null, null, null, AssemblyResolver.DeleteControl(31665), null, null, AssemblyResolver.DeleteControl(31682),
            AssemblyResolver.DeleteControl(31695), AssemblyResolver.DeleteControl(31708), AssemblyResolver.DeleteControl(31713), null, null, null, null
        };

        /// <summary>
        /// Unlike the six tables beside it, this list has 258 entries and no null slot, so its
        /// positions do not follow their shared 0 to 255 layout. It opens with
        /// DeleteControl(30054), the value that containerSet and activeVariable put in their
        /// otherwise empty slots. It then runs, in a shifted order, through many of the arguments
        /// the other tables use from code 32 upward. For example, DeleteControl(30069), which every
        /// other table places at index 32, appears here at index 3, and index 10 holds 30954, the
        /// argument nameInstance places at 39.
        /// </summary>
        internal static string[] nextUri = new string[] {
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(36685), AssemblyResolver.DeleteControl(36696), AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30080), AssemblyResolver.DeleteControl(30093), AssemblyResolver.DeleteControl(30110), AssemblyResolver.DeleteControl(30131),
            AssemblyResolver.DeleteControl(30144), AssemblyResolver.DeleteControl(30159), AssemblyResolver.DeleteControl(30954), AssemblyResolver.DeleteControl(30199), AssemblyResolver.DeleteControl(30218), AssemblyResolver.DeleteControl(30239), AssemblyResolver.DeleteControl(30256), AssemblyResolver.DeleteControl(30265),
            AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30302), AssemblyResolver.DeleteControl(30313), AssemblyResolver.DeleteControl(30322), AssemblyResolver.DeleteControl(30329), AssemblyResolver.DeleteControl(30336), AssemblyResolver.DeleteControl(30347),
            AssemblyResolver.DeleteControl(30356), AssemblyResolver.DeleteControl(30365), AssemblyResolver.DeleteControl(30372), AssemblyResolver.DeleteControl(30383), AssemblyResolver.DeleteControl(30394), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), AssemblyResolver.DeleteControl(30433),
            AssemblyResolver.DeleteControl(30442), AssemblyResolver.DeleteControl(30453), AssemblyResolver.DeleteControl(30468), AssemblyResolver.DeleteControl(30485), AssemblyResolver.DeleteControl(30490), AssemblyResolver.DeleteControl(30493), AssemblyResolver.DeleteControl(30496), AssemblyResolver.DeleteControl(30499),
            AssemblyResolver.DeleteControl(30502), AssemblyResolver.DeleteControl(30505), AssemblyResolver.DeleteControl(30508), AssemblyResolver.DeleteControl(30511), AssemblyResolver.DeleteControl(30514), AssemblyResolver.DeleteControl(30517), AssemblyResolver.DeleteControl(30520), AssemblyResolver.DeleteControl(30523),
            AssemblyResolver.DeleteControl(30526), AssemblyResolver.DeleteControl(30529), AssemblyResolver.DeleteControl(30532), AssemblyResolver.DeleteControl(30535), AssemblyResolver.DeleteControl(30538), AssemblyResolver.DeleteControl(30541), AssemblyResolver.DeleteControl(30544), AssemblyResolver.DeleteControl(30547),
            AssemblyResolver.DeleteControl(30550), AssemblyResolver.DeleteControl(30553), AssemblyResolver.DeleteControl(30556), AssemblyResolver.DeleteControl(30559), AssemblyResolver.DeleteControl(30562), AssemblyResolver.DeleteControl(30565), AssemblyResolver.DeleteControl(30568), AssemblyResolver.DeleteControl(30591),
            AssemblyResolver.DeleteControl(30610), AssemblyResolver.DeleteControl(30635), AssemblyResolver.DeleteControl(30658), AssemblyResolver.DeleteControl(31376), AssemblyResolver.DeleteControl(30698), AssemblyResolver.DeleteControl(30701), AssemblyResolver.DeleteControl(30704), AssemblyResolver.DeleteControl(28812),
            AssemblyResolver.DeleteControl(30707), AssemblyResolver.DeleteControl(30710), AssemblyResolver.DeleteControl(29210), AssemblyResolver.DeleteControl(30713), AssemblyResolver.DeleteControl(30716), AssemblyResolver.DeleteControl(30719), AssemblyResolver.DeleteControl(30722), AssemblyResolver.DeleteControl(30725),
            AssemblyResolver.DeleteControl(30728), AssemblyResolver.DeleteControl(30731), AssemblyResolver.DeleteControl(30734), AssemblyResolver.DeleteControl(30737), AssemblyResolver.DeleteControl(30740), AssemblyResolver.DeleteControl(30743), AssemblyResolver.DeleteControl(30746), AssemblyResolver.DeleteControl(30749),
            AssemblyResolver.DeleteControl(30752), AssemblyResolver.DeleteControl(30755), AssemblyResolver.DeleteControl(30758), AssemblyResolver.DeleteControl(30761), AssemblyResolver.DeleteControl(30764), AssemblyResolver.DeleteControl(30767), AssemblyResolver.DeleteControl(30770), AssemblyResolver.DeleteControl(30789),
            AssemblyResolver.DeleteControl(30796), AssemblyResolver.DeleteControl(30817), AssemblyResolver.DeleteControl(32119), AssemblyResolver.DeleteControl(32151), AssemblyResolver.DeleteControl(32175), AssemblyResolver.DeleteControl(32192), AssemblyResolver.DeleteControl(32328), AssemblyResolver.DeleteControl(32377),
            AssemblyResolver.DeleteControl(32471), AssemblyResolver.DeleteControl(32548), AssemblyResolver.DeleteControl(32603), AssemblyResolver.DeleteControl(32561), AssemblyResolver.DeleteControl(32584), AssemblyResolver.DeleteControl(32627), AssemblyResolver.DeleteControl(32616), AssemblyResolver.DeleteControl(32640),
            AssemblyResolver.DeleteControl(32657), AssemblyResolver.DeleteControl(32712), AssemblyResolver.DeleteControl(32670), AssemblyResolver.DeleteControl(32693), AssemblyResolver.DeleteControl(32725), AssemblyResolver.DeleteControl(32780), AssemblyResolver.DeleteControl(32738), AssemblyResolver.DeleteControl(32761),
            AssemblyResolver.DeleteControl(32793), AssemblyResolver.DeleteControl(32806), AssemblyResolver.DeleteControl(32861), AssemblyResolver.DeleteControl(32819), AssemblyResolver.DeleteControl(32842), AssemblyResolver.DeleteControl(32874), AssemblyResolver.DeleteControl(32900), AssemblyResolver.DeleteControl(32955),
            AssemblyResolver.DeleteControl(32913), AssemblyResolver.DeleteControl(32936), AssemblyResolver.DeleteControl(31108), AssemblyResolver.DeleteControl(31907), AssemblyResolver.DeleteControl(30859), AssemblyResolver.DeleteControl(30868), AssemblyResolver.DeleteControl(30922), AssemblyResolver.DeleteControl(31188),
            AssemblyResolver.DeleteControl(31169), AssemblyResolver.DeleteControl(31713), AssemblyResolver.DeleteControl(31981), AssemblyResolver.DeleteControl(32064), AssemblyResolver.DeleteControl(31783), AssemblyResolver.DeleteControl(31387), AssemblyResolver.DeleteControl(31473), AssemblyResolver.DeleteControl(36729),
            AssemblyResolver.DeleteControl(31576), AssemblyResolver.DeleteControl(31617), AssemblyResolver.DeleteControl(36746), AssemblyResolver.DeleteControl(31824), AssemblyResolver.DeleteControl(36763), AssemblyResolver.DeleteControl(36782), AssemblyResolver.DeleteControl(30902), AssemblyResolver.DeleteControl(31778),
            AssemblyResolver.DeleteControl(36807), AssemblyResolver.DeleteControl(36830), AssemblyResolver.DeleteControl(36849), AssemblyResolver.DeleteControl(36864), AssemblyResolver.DeleteControl(36869), AssemblyResolver.DeleteControl(31581), AssemblyResolver.DeleteControl(31635), AssemblyResolver.DeleteControl(36886),
            AssemblyResolver.DeleteControl(31660), AssemblyResolver.DeleteControl(31695), AssemblyResolver.DeleteControl(31351), AssemblyResolver.DeleteControl(30838), AssemblyResolver.DeleteControl(31757), AssemblyResolver.DeleteControl(36897), AssemblyResolver.DeleteControl(30909), AssemblyResolver.DeleteControl(36912),
            AssemblyResolver.DeleteControl(36935), AssemblyResolver.DeleteControl(31002), AssemblyResolver.DeleteControl(31282), AssemblyResolver.DeleteControl(31311), AssemblyResolver.DeleteControl(36946), AssemblyResolver.DeleteControl(32138), AssemblyResolver.DeleteControl(32162), AssemblyResolver.DeleteControl(32409),
            AssemblyResolver.DeleteControl(31630), AssemblyResolver.DeleteControl(31708), AssemblyResolver.DeleteControl(31095), AssemblyResolver.DeleteControl(31563), AssemblyResolver.DeleteControl(30977), AssemblyResolver.DeleteControl(31255), AssemblyResolver.DeleteControl(30679), AssemblyResolver.DeleteControl(30178),
            AssemblyResolver.DeleteControl(31875), AssemblyResolver.DeleteControl(36979), AssemblyResolver.DeleteControl(32981), AssemblyResolver.DeleteControl(32516), AssemblyResolver.DeleteControl(30885), AssemblyResolver.DeleteControl(30937), AssemblyResolver.DeleteControl(31029), AssemblyResolver.DeleteControl(31056),
            AssemblyResolver.DeleteControl(31085), AssemblyResolver.DeleteControl(31090), AssemblyResolver.DeleteControl(31121), AssemblyResolver.DeleteControl(31140), AssemblyResolver.DeleteControl(31201), AssemblyResolver.DeleteControl(31230), AssemblyResolver.DeleteControl(31328), AssemblyResolver.DeleteControl(32096),
            AssemblyResolver.DeleteControl(32205), AssemblyResolver.DeleteControl(32083), AssemblyResolver.DeleteControl(32228), AssemblyResolver.DeleteControl(32247), AssemblyResolver.DeleteControl(32260), AssemblyResolver.DeleteControl(32273), AssemblyResolver.DeleteControl(32296), AssemblyResolver.DeleteControl(32315),
            AssemblyResolver.DeleteControl(32341), AssemblyResolver.DeleteControl(32354), AssemblyResolver.DeleteControl(36994), AssemblyResolver.DeleteControl(32396), AssemblyResolver.DeleteControl(32435), AssemblyResolver.DeleteControl(32448), AssemblyResolver.DeleteControl(32490), AssemblyResolver.DeleteControl(31665),
            AssemblyResolver.DeleteControl(31398), AssemblyResolver.DeleteControl(31419), AssemblyResolver.DeleteControl(31430), AssemblyResolver.DeleteControl(31443), AssemblyResolver.DeleteControl(31454), AssemblyResolver.DeleteControl(31490), AssemblyResolver.DeleteControl(31499), AssemblyResolver.DeleteControl(31514),
            AssemblyResolver.DeleteControl(31539), AssemblyResolver.DeleteControl(31552), AssemblyResolver.DeleteControl(31604), AssemblyResolver.DeleteControl(31682), AssemblyResolver.DeleteControl(32422), AssemblyResolver.DeleteControl(32887), AssemblyResolver.DeleteControl(32535), AssemblyResolver.DeleteControl(33000),
            AssemblyResolver.DeleteControl(31888), AssemblyResolver.DeleteControl(31802), AssemblyResolver.DeleteControl(32013), AssemblyResolver.DeleteControl(32503), AssemblyResolver.DeleteControl(32968), AssemblyResolver.DeleteControl(31843), AssemblyResolver.DeleteControl(31920), AssemblyResolver.DeleteControl(32002),
            AssemblyResolver.DeleteControl(32020), AssemblyResolver.DeleteControl(31734), AssemblyResolver.DeleteControl(31958), AssemblyResolver.DeleteControl(32037), AssemblyResolver.DeleteControl(31809), AssemblyResolver.DeleteControl(31854), AssemblyResolver.DeleteControl(31931), AssemblyResolver.DeleteControl(37005),
            AssemblyResolver.DeleteControl(37016), AssemblyResolver.DeleteControl(37029), AssemblyResolver.DeleteControl(37042), AssemblyResolver.DeleteControl(37063), AssemblyResolver.DeleteControl(37080), AssemblyResolver.DeleteControl(37097), AssemblyResolver.DeleteControl(37110), AssemblyResolver.DeleteControl(37123),
            AssemblyResolver.DeleteControl(37136), AssemblyResolver.DeleteControl(37149)
        };

        /// <summary>
        /// Follows the same 256-slot layout as namesList in its lower half: null at 0 to 31 and at
        /// 127, and slots 32 to 126 identical to namesList except at 39 and 96. Those two slots
        /// take the arguments that namesList holds at 169 (30954) and 193 (31376), while
        /// namesList's own values for 39 and 96 reappear here at 213 and 212. From 128 to 167 every
        /// slot is filled. The remaining nulls are at 173, 176, 178, 179, 182 to 186, 189, 195,
        /// 197, 198, 215 and 240.
        /// </summary>
        internal static string[] nameInstance = new string[] {
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30080), AssemblyResolver.DeleteControl(30093), AssemblyResolver.DeleteControl(30110), AssemblyResolver.DeleteControl(30131), AssemblyResolver.DeleteControl(30144), AssemblyResolver.DeleteControl(30159), AssemblyResolver.DeleteControl(30954),
            AssemblyResolver.DeleteControl(30199), AssemblyResolver.DeleteControl(30218), AssemblyResolver.DeleteControl(30239), AssemblyResolver.DeleteControl(30256), AssemblyResolver.DeleteControl(30265), AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30302),
            AssemblyResolver.DeleteControl(30313), AssemblyResolver.DeleteControl(30322), AssemblyResolver.DeleteControl(30329), AssemblyResolver.DeleteControl(30336), AssemblyResolver.DeleteControl(30347), AssemblyResolver.DeleteControl(30356), AssemblyResolver.DeleteControl(30365), AssemblyResolver.DeleteControl(30372),
            AssemblyResolver.DeleteControl(30383), AssemblyResolver.DeleteControl(30394), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), AssemblyResolver.DeleteControl(30433), AssemblyResolver.DeleteControl(30442), AssemblyResolver.DeleteControl(30453), AssemblyResolver.DeleteControl(30468),
            AssemblyResolver.DeleteControl(30485), AssemblyResolver.DeleteControl(30490), AssemblyResolver.DeleteControl(30493), AssemblyResolver.DeleteControl(30496), AssemblyResolver.DeleteControl(30499), AssemblyResolver.DeleteControl(30502), AssemblyResolver.DeleteControl(30505), AssemblyResolver.DeleteControl(30508),
            AssemblyResolver.DeleteControl(30511), AssemblyResolver.DeleteControl(30514), AssemblyResolver.DeleteControl(30517), AssemblyResolver.DeleteControl(30520), AssemblyResolver.DeleteControl(30523), AssemblyResolver.DeleteControl(30526), AssemblyResolver.DeleteControl(30529), AssemblyResolver.DeleteControl(30532),
            AssemblyResolver.DeleteControl(30535), AssemblyResolver.DeleteControl(30538), AssemblyResolver.DeleteControl(30541), AssemblyResolver.DeleteControl(30544), AssemblyResolver.DeleteControl(30547), AssemblyResolver.DeleteControl(30550), AssemblyResolver.DeleteControl(30553), AssemblyResolver.DeleteControl(30556),
            AssemblyResolver.DeleteControl(30559), AssemblyResolver.DeleteControl(30562), AssemblyResolver.DeleteControl(30565), AssemblyResolver.DeleteControl(30568), AssemblyResolver.DeleteControl(30591), AssemblyResolver.DeleteControl(30610), AssemblyResolver.DeleteControl(30635), AssemblyResolver.DeleteControl(30658),
            AssemblyResolver.DeleteControl(31376), AssemblyResolver.DeleteControl(30698), AssemblyResolver.DeleteControl(30701), AssemblyResolver.DeleteControl(30704), AssemblyResolver.DeleteControl(28812), AssemblyResolver.DeleteControl(30707), AssemblyResolver.DeleteControl(30710), AssemblyResolver.DeleteControl(29210),
            AssemblyResolver.DeleteControl(30713), AssemblyResolver.DeleteControl(30716), AssemblyResolver.DeleteControl(30719), AssemblyResolver.DeleteControl(30722), AssemblyResolver.DeleteControl(30725), AssemblyResolver.DeleteControl(30728), AssemblyResolver.DeleteControl(30731), AssemblyResolver.DeleteControl(30734),
            AssemblyResolver.DeleteControl(30737), AssemblyResolver.DeleteControl(30740), AssemblyResolver.DeleteControl(30743), AssemblyResolver.DeleteControl(30746), AssemblyResolver.DeleteControl(30749), AssemblyResolver.DeleteControl(30752), AssemblyResolver.DeleteControl(30755), AssemblyResolver.DeleteControl(30758),
            AssemblyResolver.DeleteControl(30761), AssemblyResolver.DeleteControl(30764), AssemblyResolver.DeleteControl(30767), AssemblyResolver.DeleteControl(30770), AssemblyResolver.DeleteControl(30789), AssemblyResolver.DeleteControl(30796), AssemblyResolver.DeleteControl(30817), null,
            AssemblyResolver.DeleteControl(32119), AssemblyResolver.DeleteControl(32151), AssemblyResolver.DeleteControl(32175), AssemblyResolver.DeleteControl(32192), AssemblyResolver.DeleteControl(32328), AssemblyResolver.DeleteControl(32377), AssemblyResolver.DeleteControl(32471), AssemblyResolver.DeleteControl(32548),
            AssemblyResolver.DeleteControl(32603), AssemblyResolver.DeleteControl(32561), AssemblyResolver.DeleteControl(32584), AssemblyResolver.DeleteControl(32627), AssemblyResolver.DeleteControl(32616), AssemblyResolver.DeleteControl(32640), AssemblyResolver.DeleteControl(32657), AssemblyResolver.DeleteControl(32712),
            AssemblyResolver.DeleteControl(32670), AssemblyResolver.DeleteControl(32693), AssemblyResolver.DeleteControl(32725), AssemblyResolver.DeleteControl(32780), AssemblyResolver.DeleteControl(32738), AssemblyResolver.DeleteControl(32761), AssemblyResolver.DeleteControl(32793), AssemblyResolver.DeleteControl(32806),
            AssemblyResolver.DeleteControl(32861), AssemblyResolver.DeleteControl(32819), AssemblyResolver.DeleteControl(32842), AssemblyResolver.DeleteControl(32874), AssemblyResolver.DeleteControl(32900), AssemblyResolver.DeleteControl(32955), AssemblyResolver.DeleteControl(32913), AssemblyResolver.DeleteControl(32936),
            AssemblyResolver.DeleteControl(31108), AssemblyResolver.DeleteControl(31907), AssemblyResolver.DeleteControl(30859), AssemblyResolver.DeleteControl(30868), AssemblyResolver.DeleteControl(30922), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(31169), AssemblyResolver.DeleteControl(31713),
            AssemblyResolver.DeleteControl(31981), AssemblyResolver.DeleteControl(32064), AssemblyResolver.DeleteControl(31783), AssemblyResolver.DeleteControl(31387), AssemblyResolver.DeleteControl(31473), null, AssemblyResolver.DeleteControl(31576), AssemblyResolver.DeleteControl(31617),
            null, AssemblyResolver.DeleteControl(31824), null, null, AssemblyResolver.DeleteControl(30902), AssemblyResolver.DeleteControl(31778), null, null,
            null, null, null, AssemblyResolver.DeleteControl(31581), AssemblyResolver.DeleteControl(31635), null, AssemblyResolver.DeleteControl(31660), AssemblyResolver.DeleteControl(31695),
            AssemblyResolver.DeleteControl(31351), AssemblyResolver.DeleteControl(30838), AssemblyResolver.DeleteControl(31757), null, AssemblyResolver.DeleteControl(30909), null, null, AssemblyResolver.DeleteControl(31002),
            AssemblyResolver.DeleteControl(31282), AssemblyResolver.DeleteControl(31311), AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(32138), AssemblyResolver.DeleteControl(32162), AssemblyResolver.DeleteControl(32409), AssemblyResolver.DeleteControl(31630), AssemblyResolver.DeleteControl(31708),
            AssemblyResolver.DeleteControl(31095), AssemblyResolver.DeleteControl(31563), AssemblyResolver.DeleteControl(30977), AssemblyResolver.DeleteControl(31255), AssemblyResolver.DeleteControl(30679), AssemblyResolver.DeleteControl(30178), AssemblyResolver.DeleteControl(31875), null,
            AssemblyResolver.DeleteControl(32981), AssemblyResolver.DeleteControl(32516), AssemblyResolver.DeleteControl(30885), AssemblyResolver.DeleteControl(30937), AssemblyResolver.DeleteControl(31029), AssemblyResolver.DeleteControl(31056), AssemblyResolver.DeleteControl(31085), AssemblyResolver.DeleteControl(31090),
            AssemblyResolver.DeleteControl(31121), AssemblyResolver.DeleteControl(31140), AssemblyResolver.DeleteControl(31201), AssemblyResolver.DeleteControl(31230), AssemblyResolver.DeleteControl(31328), AssemblyResolver.DeleteControl(32096), AssemblyResolver.DeleteControl(32205), AssemblyResolver.DeleteControl(32083),
            AssemblyResolver.DeleteControl(32228), AssemblyResolver.DeleteControl(32247), AssemblyResolver.DeleteControl(32260), AssemblyResolver.DeleteControl(32273), AssemblyResolver.DeleteControl(32296), AssemblyResolver.DeleteControl(32315), AssemblyResolver.DeleteControl(32341), AssemblyResolver.DeleteControl(32354),
            null, AssemblyResolver.DeleteControl(32396), AssemblyResolver.DeleteControl(32435), AssemblyResolver.DeleteControl(32448), AssemblyResolver.DeleteControl(32490), AssemblyResolver.DeleteControl(31665), AssemblyResolver.DeleteControl(31398), AssemblyResolver.DeleteControl(31419),
            AssemblyResolver.DeleteControl(31430), AssemblyResolver.DeleteControl(31443), AssemblyResolver.DeleteControl(31454), AssemblyResolver.DeleteControl(31490), AssemblyResolver.DeleteControl(31499), AssemblyResolver.DeleteControl(31514), AssemblyResolver.DeleteControl(31539), AssemblyResolver.DeleteControl(31552)
        };

        /// <summary>
        /// Uses the same indexing but leaves more gaps. Besides the nulls at 0 to 31, it is null
        /// inside the 32 to 126 range at 60, 62, 64 to 67, 69, 70, 80 to 85 and 92, and also at 127
        /// and 128. A result built from this table therefore cannot be assumed complete between 32
        /// and 126. Some slots reuse arguments that other tables keep elsewhere. For example, index
        /// 47 holds 30885, which namesList places at 164, and indexes 87 and 88 hold 31085 and
        /// 31090, namesList's entries at 174 and 175.
        /// </summary>
        internal static string[] lineHeader = new string[] {
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(33013), AssemblyResolver.DeleteControl(33036), AssemblyResolver.DeleteControl(34555), AssemblyResolver.DeleteControl(33071), AssemblyResolver.DeleteControl(33100), AssemblyResolver.DeleteControl(33129), AssemblyResolver.DeleteControl(33158),
            AssemblyResolver.DeleteControl(33179), AssemblyResolver.DeleteControl(33214), AssemblyResolver.DeleteControl(33251), AssemblyResolver.DeleteControl(33280), AssemblyResolver.DeleteControl(30265), AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30885),
            AssemblyResolver.DeleteControl(33309), AssemblyResolver.DeleteControl(33334), AssemblyResolver.DeleteControl(33357), AssemblyResolver.DeleteControl(33380), AssemblyResolver.DeleteControl(33407), AssemblyResolver.DeleteControl(33432), AssemblyResolver.DeleteControl(33457), AssemblyResolver.DeleteControl(33480),
            AssemblyResolver.DeleteControl(33507), AssemblyResolver.DeleteControl(33534), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), null, AssemblyResolver.DeleteControl(33586), null, AssemblyResolver.DeleteControl(33654),
            null, null, null, null, AssemblyResolver.DeleteControl(35997), null, null, AssemblyResolver.DeleteControl(31854),
            AssemblyResolver.DeleteControl(31809), AssemblyResolver.DeleteControl(31931), AssemblyResolver.DeleteControl(34922), AssemblyResolver.DeleteControl(34941), AssemblyResolver.DeleteControl(34966), AssemblyResolver.DeleteControl(34989), AssemblyResolver.DeleteControl(35014), AssemblyResolver.DeleteControl(35031),
            null, null, null, null, null, null, AssemblyResolver.DeleteControl(33934), AssemblyResolver.DeleteControl(31085),
            AssemblyResolver.DeleteControl(31090), AssemblyResolver.DeleteControl(33939), AssemblyResolver.DeleteControl(33946), AssemblyResolver.DeleteControl(33953), null, AssemblyResolver.DeleteControl(33988), AssemblyResolver.DeleteControl(34025), AssemblyResolver.DeleteControl(34791),
            AssemblyResolver.DeleteControl(34085), AssemblyResolver.DeleteControl(34106), AssemblyResolver.DeleteControl(34119), AssemblyResolver.DeleteControl(34132), AssemblyResolver.DeleteControl(34145), AssemblyResolver.DeleteControl(34158), AssemblyResolver.DeleteControl(34171), AssemblyResolver.DeleteControl(34184),
            AssemblyResolver.DeleteControl(34197), AssemblyResolver.DeleteControl(34210), AssemblyResolver.DeleteControl(34223), AssemblyResolver.DeleteControl(34236), AssemblyResolver.DeleteControl(34249), AssemblyResolver.DeleteControl(34262), AssemblyResolver.DeleteControl(34275), AssemblyResolver.DeleteControl(34288),
            AssemblyResolver.DeleteControl(34301), AssemblyResolver.DeleteControl(34314), AssemblyResolver.DeleteControl(34327), AssemblyResolver.DeleteControl(34340), AssemblyResolver.DeleteControl(34353), AssemblyResolver.DeleteControl(34366), AssemblyResolver.DeleteControl(34379), AssemblyResolver.DeleteControl(34392),
            AssemblyResolver.DeleteControl(34405), AssemblyResolver.DeleteControl(34418), AssemblyResolver.DeleteControl(34431), AssemblyResolver.DeleteControl(34444), AssemblyResolver.DeleteControl(34471), AssemblyResolver.DeleteControl(34490), AssemblyResolver.DeleteControl(34503), null,
            null, AssemblyResolver.DeleteControl(33681), AssemblyResolver.DeleteControl(33719), null, null, null, null, AssemblyResolver.DeleteControl(35610),
            AssemblyResolver.DeleteControl(35587), AssemblyResolver.DeleteControl(35633), AssemblyResolver.DeleteControl(35689), AssemblyResolver.DeleteControl(35666), AssemblyResolver.DeleteControl(35718), AssemblyResolver.DeleteControl(35754), AssemblyResolver.DeleteControl(35804), AssemblyResolver.DeleteControl(35781),
            AssemblyResolver.DeleteControl(35827), AssemblyResolver.DeleteControl(35860), AssemblyResolver.DeleteControl(35912), AssemblyResolver.DeleteControl(35889), AssemblyResolver.DeleteControl(35935), AssemblyResolver.DeleteControl(35968), AssemblyResolver.DeleteControl(36014), AssemblyResolver.DeleteControl(36060),
            AssemblyResolver.DeleteControl(36037), AssemblyResolver.DeleteControl(36083), AssemblyResolver.DeleteControl(36139), AssemblyResolver.DeleteControl(36116), AssemblyResolver.DeleteControl(36229), AssemblyResolver.DeleteControl(36206), AssemblyResolver.DeleteControl(36252), AssemblyResolver.DeleteControl(36285),
            null, AssemblyResolver.DeleteControl(35175), AssemblyResolver.DeleteControl(35325), AssemblyResolver.DeleteControl(35298), AssemblyResolver.DeleteControl(35375), AssemblyResolver.DeleteControl(35425), AssemblyResolver.DeleteControl(35398), AssemblyResolver.DeleteControl(34603),
            null, AssemblyResolver.DeleteControl(35477), AssemblyResolver.DeleteControl(35275), null, AssemblyResolver.DeleteControl(34649), null, AssemblyResolver.DeleteControl(34697), AssemblyResolver.DeleteControl(33858),
            AssemblyResolver.DeleteControl(35350), null, AssemblyResolver.DeleteControl(35560), AssemblyResolver.DeleteControl(35531), AssemblyResolver.DeleteControl(36314), null, AssemblyResolver.DeleteControl(35502), null,
            null, AssemblyResolver.DeleteControl(36337), null, AssemblyResolver.DeleteControl(35452), AssemblyResolver.DeleteControl(35227), AssemblyResolver.DeleteControl(34626), AssemblyResolver.DeleteControl(35739), AssemblyResolver.DeleteControl(36183),
            AssemblyResolver.DeleteControl(34887), AssemblyResolver.DeleteControl(35252), AssemblyResolver.DeleteControl(34580), null, null, null, null, null,
            null, AssemblyResolver.DeleteControl(34862), null, null, null, null, null, AssemblyResolver.DeleteControl(36168),
            AssemblyResolver.DeleteControl(34770), AssemblyResolver.DeleteControl(34056), null, null, null, null, AssemblyResolver.DeleteControl(34524), null,
            AssemblyResolver.DeleteControl(36358), null, AssemblyResolver.DeleteControl(31734), AssemblyResolver.DeleteControl(31958), AssemblyResolver.DeleteControl(32037), AssemblyResolver.DeleteControl(35075), AssemblyResolver.DeleteControl(35100), AssemblyResolver.DeleteControl(35125),
            AssemblyResolver.DeleteControl(35148), AssemblyResolver.DeleteControl(35202), AssemblyResolver.DeleteControl(35050), null, AssemblyResolver.DeleteControl(33763), AssemblyResolver.DeleteControl(33877), AssemblyResolver.DeleteControl(33915), null,
            null, AssemblyResolver.DeleteControl(33782), AssemblyResolver.DeleteControl(33896), AssemblyResolver.DeleteControl(33744), null, null, null, null,
            null, AssemblyResolver.DeleteControl(33801), AssemblyResolver.DeleteControl(34820), AssemblyResolver.DeleteControl(34676), AssemblyResolver.DeleteControl(34747), AssemblyResolver.DeleteControl(33700), AssemblyResolver.DeleteControl(33839), AssemblyResolver.DeleteControl(33820),
            AssemblyResolver.DeleteControl(33559), AssemblyResolver.DeleteControl(33625), AssemblyResolver.DeleteControl(34718), AssemblyResolver.DeleteControl(34843), null, null, null, null
        };

        /// <summary>
        /// Among the tables that leave empty slots null, this is the only one with entries below
        /// 32. Slots 0 and 9 hold DeleteControl(30069), the same call found at 32 and at 160, and
        /// every other slot under 32 is null. From 32 to 255 every slot is filled. Slots 32 to 126
        /// match nameInstance, including its values at 39 and 96. The upper half repeats some
        /// arguments: DeleteControl(31188) alone fills 127, 129, 141, 143, 144, 149 and 157, so a
        /// lookup from string back to code over this table can find several codes for one string.
        /// </summary>
        internal static string[] outputID = new string[] {
            AssemblyResolver.DeleteControl(30069), null, null, null, null, null, null, null, null, AssemblyResolver.DeleteControl(30069), null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30080), AssemblyResolver.DeleteControl(30093), AssemblyResolver.DeleteControl(30110), AssemblyResolver.DeleteControl(30131), AssemblyResolver.DeleteControl(30144), AssemblyResolver.DeleteControl(30159), AssemblyResolver.DeleteControl(30954),
            AssemblyResolver.DeleteControl(30199), AssemblyResolver.DeleteControl(30218), AssemblyResolver.DeleteControl(30239), AssemblyResolver.DeleteControl(30256), AssemblyResolver.DeleteControl(30265), AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30302),
            AssemblyResolver.DeleteControl(30313), AssemblyResolver.DeleteControl(30322), AssemblyResolver.DeleteControl(30329), AssemblyResolver.DeleteControl(30336), AssemblyResolver.DeleteControl(30347), AssemblyResolver.DeleteControl(30356), AssemblyResolver.DeleteControl(30365), AssemblyResolver.DeleteControl(30372),
            AssemblyResolver.DeleteControl(30383), AssemblyResolver.DeleteControl(30394), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), AssemblyResolver.DeleteControl(30433), AssemblyResolver.DeleteControl(30442), AssemblyResolver.DeleteControl(30453), AssemblyResolver.DeleteControl(30468),
            AssemblyResolver.DeleteControl(30485), AssemblyResolver.DeleteControl(30490), AssemblyResolver.DeleteControl(30493), AssemblyResolver.DeleteControl(30496), AssemblyResolver.DeleteControl(30499), AssemblyResolver.DeleteControl(30502), AssemblyResolver.DeleteControl(30505), AssemblyResolver.DeleteControl(30508),
            AssemblyResolver.DeleteControl(30511), AssemblyResolver.DeleteControl(30514), AssemblyResolver.DeleteControl(30517), AssemblyResolver.DeleteControl(30520), AssemblyResolver.DeleteControl(30523), AssemblyResolver.DeleteControl(30526), AssemblyResolver.DeleteControl(30529), AssemblyResolver.DeleteControl(30532),
            AssemblyResolver.DeleteControl(30535), AssemblyResolver.DeleteControl(30538), AssemblyResolver.DeleteControl(30541), AssemblyResolver.DeleteControl(30544), AssemblyResolver.DeleteControl(30547), AssemblyResolver.DeleteControl(30550), AssemblyResolver.DeleteControl(30553), AssemblyResolver.DeleteControl(30556),
            AssemblyResolver.DeleteControl(30559), AssemblyResolver.DeleteControl(30562), AssemblyResolver.DeleteControl(30565), AssemblyResolver.DeleteControl(30568), AssemblyResolver.DeleteControl(30591), AssemblyResolver.DeleteControl(30610), AssemblyResolver.DeleteControl(30635), AssemblyResolver.DeleteControl(30658),
            AssemblyResolver.DeleteControl(31376), AssemblyResolver.DeleteControl(30698), AssemblyResolver.DeleteControl(30701), AssemblyResolver.DeleteControl(30704), AssemblyResolver.DeleteControl(28812), AssemblyResolver.DeleteControl(30707), AssemblyResolver.DeleteControl(30710), AssemblyResolver.DeleteControl(29210),
            AssemblyResolver.DeleteControl(30713), AssemblyResolver.DeleteControl(30716), AssemblyResolver.DeleteControl(30719), AssemblyResolver.DeleteControl(30722), AssemblyResolver.DeleteControl(30725), AssemblyResolver.DeleteControl(30728), AssemblyResolver.DeleteControl(30731), AssemblyResolver.DeleteControl(30734),
            AssemblyResolver.DeleteControl(30737), AssemblyResolver.DeleteControl(30740), AssemblyResolver.DeleteControl(30743), AssemblyResolver.DeleteControl(30746), AssemblyResolver.DeleteControl(30749), AssemblyResolver.DeleteControl(30752), AssemblyResolver.DeleteControl(30755), AssemblyResolver.DeleteControl(30758),
            AssemblyResolver.DeleteControl(30761), AssemblyResolver.DeleteControl(30764), AssemblyResolver.DeleteControl(30767), AssemblyResolver.DeleteControl(30770), AssemblyResolver.DeleteControl(30789), AssemblyResolver.DeleteControl(30796), AssemblyResolver.DeleteControl(30817), AssemblyResolver.DeleteControl(31188),
            AssemblyResolver.DeleteControl(37162), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(31201), AssemblyResolver.DeleteControl(30909), AssemblyResolver.DeleteControl(31230), AssemblyResolver.DeleteControl(31311), AssemblyResolver.DeleteControl(31108), AssemblyResolver.DeleteControl(31121),
            AssemblyResolver.DeleteControl(31398), AssemblyResolver.DeleteControl(31328), AssemblyResolver.DeleteControl(32422), AssemblyResolver.DeleteControl(31029), AssemblyResolver.DeleteControl(31630), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(32535), AssemblyResolver.DeleteControl(31188),
            AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(30679), AssemblyResolver.DeleteControl(30178), AssemblyResolver.DeleteControl(30977), AssemblyResolver.DeleteControl(31255), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(31095), AssemblyResolver.DeleteControl(31563),
            AssemblyResolver.DeleteControl(31419), AssemblyResolver.DeleteControl(31783), AssemblyResolver.DeleteControl(32887), AssemblyResolver.DeleteControl(31056), AssemblyResolver.DeleteControl(31708), AssemblyResolver.DeleteControl(31188), AssemblyResolver.DeleteControl(33000), AssemblyResolver.DeleteControl(32516),
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30838), AssemblyResolver.DeleteControl(30859), AssemblyResolver.DeleteControl(30868), AssemblyResolver.DeleteControl(30937), AssemblyResolver.DeleteControl(30902), AssemblyResolver.DeleteControl(31888), AssemblyResolver.DeleteControl(30922),
            AssemblyResolver.DeleteControl(31473), AssemblyResolver.DeleteControl(32064), AssemblyResolver.DeleteControl(31581), AssemblyResolver.DeleteControl(31002), AssemblyResolver.DeleteControl(31757), AssemblyResolver.DeleteControl(30276), AssemblyResolver.DeleteControl(31981), AssemblyResolver.DeleteControl(31430),
            AssemblyResolver.DeleteControl(31907), AssemblyResolver.DeleteControl(31824), AssemblyResolver.DeleteControl(31958), AssemblyResolver.DeleteControl(32037), AssemblyResolver.DeleteControl(31387), AssemblyResolver.DeleteControl(31778), AssemblyResolver.DeleteControl(31169), AssemblyResolver.DeleteControl(31140),
            AssemblyResolver.DeleteControl(31499), AssemblyResolver.DeleteControl(31734), AssemblyResolver.DeleteControl(31635), AssemblyResolver.DeleteControl(31282), AssemblyResolver.DeleteControl(31854), AssemblyResolver.DeleteControl(31809), AssemblyResolver.DeleteControl(31931), AssemblyResolver.DeleteControl(31351),
            AssemblyResolver.DeleteControl(32138), AssemblyResolver.DeleteControl(32083), AssemblyResolver.DeleteControl(32096), AssemblyResolver.DeleteControl(32162), AssemblyResolver.DeleteControl(32119), AssemblyResolver.DeleteControl(32151), AssemblyResolver.DeleteControl(31576), AssemblyResolver.DeleteControl(32175),
            AssemblyResolver.DeleteControl(32247), AssemblyResolver.DeleteControl(32192), AssemblyResolver.DeleteControl(32205), AssemblyResolver.DeleteControl(32228), AssemblyResolver.DeleteControl(32315), AssemblyResolver.DeleteControl(32260), AssemblyResolver.DeleteControl(32273), AssemblyResolver.DeleteControl(32296),
            AssemblyResolver.DeleteControl(31802), AssemblyResolver.DeleteControl(32328), AssemblyResolver.DeleteControl(32396), AssemblyResolver.DeleteControl(32341), AssemblyResolver.DeleteControl(32354), AssemblyResolver.DeleteControl(32409), AssemblyResolver.DeleteControl(32377), AssemblyResolver.DeleteControl(32020),
            AssemblyResolver.DeleteControl(31617), AssemblyResolver.DeleteControl(32490), AssemblyResolver.DeleteControl(32435), AssemblyResolver.DeleteControl(32448), AssemblyResolver.DeleteControl(32471), AssemblyResolver.DeleteControl(32503), AssemblyResolver.DeleteControl(31843), AssemblyResolver.DeleteControl(31713),
            AssemblyResolver.DeleteControl(32603), AssemblyResolver.DeleteControl(32548), AssemblyResolver.DeleteControl(32561), AssemblyResolver.DeleteControl(32627), AssemblyResolver.DeleteControl(32584), AssemblyResolver.DeleteControl(32616), AssemblyResolver.DeleteControl(31660), AssemblyResolver.DeleteControl(32640),
            AssemblyResolver.DeleteControl(32712), AssemblyResolver.DeleteControl(32657), AssemblyResolver.DeleteControl(32670), AssemblyResolver.DeleteControl(32693), AssemblyResolver.DeleteControl(32780), AssemblyResolver.DeleteControl(32725), AssemblyResolver.DeleteControl(32738), AssemblyResolver.DeleteControl(32761),
            AssemblyResolver.DeleteControl(32013), AssemblyResolver.DeleteControl(32793), AssemblyResolver.DeleteControl(32861), AssemblyResolver.DeleteControl(32806), AssemblyResolver.DeleteControl(32819), AssemblyResolver.DeleteControl(32874), AssemblyResolver.DeleteControl(32842), AssemblyResolver.DeleteControl(31875),
            AssemblyResolver.DeleteControl(31695), AssemblyResolver.DeleteControl(32955), AssemblyResolver.DeleteControl(32900), AssemblyResolver.DeleteControl(32913), AssemblyResolver.DeleteControl(32936), AssemblyResolver.DeleteControl(32968), AssemblyResolver.DeleteControl(31920), AssemblyResolver.DeleteControl(32981)
        };

        /// <summary>
        /// Fills every slot, unlike the tables above. The positions that would otherwise be empty
        /// hold DeleteControl(30054) instead of null: 0 to 31, 127 to 159, 240 and 255, which is 67
        /// slots in all. A null test on a result built from this table does not pick out those
        /// positions; they can only be found by comparing against that filler value. Index 32 holds
        /// 30069, as it does in every table, but several nearby slots differ from namesList, for
        /// example 34, 36, 39, 42 and 45.
        /// </summary>
        internal static string[] containerSet = new string[] {
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(30080), AssemblyResolver.DeleteControl(37171), AssemblyResolver.DeleteControl(30110), AssemblyResolver.DeleteControl(37190), AssemblyResolver.DeleteControl(30144), AssemblyResolver.DeleteControl(30159), AssemblyResolver.DeleteControl(37213),
            AssemblyResolver.DeleteControl(30199), AssemblyResolver.DeleteControl(30218), AssemblyResolver.DeleteControl(37230), AssemblyResolver.DeleteControl(30256), AssemblyResolver.DeleteControl(30265), AssemblyResolver.DeleteControl(32002), AssemblyResolver.DeleteControl(30289), AssemblyResolver.DeleteControl(30302),
            AssemblyResolver.DeleteControl(30313), AssemblyResolver.DeleteControl(30322), AssemblyResolver.DeleteControl(30329), AssemblyResolver.DeleteControl(30336), AssemblyResolver.DeleteControl(30347), AssemblyResolver.DeleteControl(30356), AssemblyResolver.DeleteControl(30365), AssemblyResolver.DeleteControl(30372),
            AssemblyResolver.DeleteControl(30383), AssemblyResolver.DeleteControl(30394), AssemblyResolver.DeleteControl(30403), AssemblyResolver.DeleteControl(30414), AssemblyResolver.DeleteControl(30433), AssemblyResolver.DeleteControl(30442), AssemblyResolver.DeleteControl(30453), AssemblyResolver.DeleteControl(30468),
            AssemblyResolver.DeleteControl(37255), AssemblyResolver.DeleteControl(37274), AssemblyResolver.DeleteControl(37285), AssemblyResolver.DeleteControl(37294), AssemblyResolver.DeleteControl(36935), AssemblyResolver.DeleteControl(37301), AssemblyResolver.DeleteControl(37316), AssemblyResolver.DeleteControl(37323),
            AssemblyResolver.DeleteControl(37334), AssemblyResolver.DeleteControl(37341), AssemblyResolver.DeleteControl(37350), AssemblyResolver.DeleteControl(37363), AssemblyResolver.DeleteControl(37374), AssemblyResolver.DeleteControl(37387), AssemblyResolver.DeleteControl(37392), AssemblyResolver.DeleteControl(37397),
            AssemblyResolver.DeleteControl(37412), AssemblyResolver.DeleteControl(37417), AssemblyResolver.DeleteControl(37428), AssemblyResolver.DeleteControl(37435), AssemblyResolver.DeleteControl(37446), AssemblyResolver.DeleteControl(37453), AssemblyResolver.DeleteControl(37468), AssemblyResolver.DeleteControl(36886),
            AssemblyResolver.DeleteControl(37481), AssemblyResolver.DeleteControl(37486), AssemblyResolver.DeleteControl(37493), AssemblyResolver.DeleteControl(30568), AssemblyResolver.DeleteControl(37502), AssemblyResolver.DeleteControl(30610), AssemblyResolver.DeleteControl(37521), AssemblyResolver.DeleteControl(30658),
            AssemblyResolver.DeleteControl(37548), AssemblyResolver.DeleteControl(37567), AssemblyResolver.DeleteControl(37578), AssemblyResolver.DeleteControl(37587), AssemblyResolver.DeleteControl(37594), AssemblyResolver.DeleteControl(37605), AssemblyResolver.DeleteControl(37620), AssemblyResolver.DeleteControl(37627),
            AssemblyResolver.DeleteControl(37638), AssemblyResolver.DeleteControl(37645), AssemblyResolver.DeleteControl(37654), AssemblyResolver.DeleteControl(37663), AssemblyResolver.DeleteControl(37674), AssemblyResolver.DeleteControl(31778), AssemblyResolver.DeleteControl(37687), AssemblyResolver.DeleteControl(37692),
            AssemblyResolver.DeleteControl(36864), AssemblyResolver.DeleteControl(37707), AssemblyResolver.DeleteControl(37718), AssemblyResolver.DeleteControl(37725), AssemblyResolver.DeleteControl(37736), AssemblyResolver.DeleteControl(37743), AssemblyResolver.DeleteControl(37758), AssemblyResolver.DeleteControl(37771),
            AssemblyResolver.DeleteControl(37782), AssemblyResolver.DeleteControl(37787), AssemblyResolver.DeleteControl(37794), AssemblyResolver.DeleteControl(30770), AssemblyResolver.DeleteControl(30789), AssemblyResolver.DeleteControl(30796), AssemblyResolver.DeleteControl(37803),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(37162), AssemblyResolver.DeleteControl(37818), AssemblyResolver.DeleteControl(37835), AssemblyResolver.DeleteControl(36763), AssemblyResolver.DeleteControl(30885), AssemblyResolver.DeleteControl(36746), AssemblyResolver.DeleteControl(30909), AssemblyResolver.DeleteControl(37848),
            AssemblyResolver.DeleteControl(37857), AssemblyResolver.DeleteControl(37872), AssemblyResolver.DeleteControl(37883), AssemblyResolver.DeleteControl(37894), AssemblyResolver.DeleteControl(37913), AssemblyResolver.DeleteControl(37932), AssemblyResolver.DeleteControl(37947), AssemblyResolver.DeleteControl(37968),
            AssemblyResolver.DeleteControl(31907), AssemblyResolver.DeleteControl(31824), AssemblyResolver.DeleteControl(37987), AssemblyResolver.DeleteControl(36782), AssemblyResolver.DeleteControl(32020), AssemblyResolver.DeleteControl(38000), AssemblyResolver.DeleteControl(36807), AssemblyResolver.DeleteControl(31188),
            AssemblyResolver.DeleteControl(31875), AssemblyResolver.DeleteControl(36729), AssemblyResolver.DeleteControl(38025), AssemblyResolver.DeleteControl(36912), AssemblyResolver.DeleteControl(31311), AssemblyResolver.DeleteControl(38048), AssemblyResolver.DeleteControl(38071), AssemblyResolver.DeleteControl(38096),
            AssemblyResolver.DeleteControl(38125), AssemblyResolver.DeleteControl(38136), AssemblyResolver.DeleteControl(38153), AssemblyResolver.DeleteControl(38170), AssemblyResolver.DeleteControl(38193), AssemblyResolver.DeleteControl(38222), AssemblyResolver.DeleteControl(38243), AssemblyResolver.DeleteControl(38260),
            AssemblyResolver.DeleteControl(38285), AssemblyResolver.DeleteControl(38296), AssemblyResolver.DeleteControl(38325), AssemblyResolver.DeleteControl(38354), AssemblyResolver.DeleteControl(38373), AssemblyResolver.DeleteControl(38398), AssemblyResolver.DeleteControl(38423), AssemblyResolver.DeleteControl(38438),
            AssemblyResolver.DeleteControl(38459), AssemblyResolver.DeleteControl(38470), AssemblyResolver.DeleteControl(38487), AssemblyResolver.DeleteControl(38514), AssemblyResolver.DeleteControl(38543), AssemblyResolver.DeleteControl(36849), AssemblyResolver.DeleteControl(36897), AssemblyResolver.DeleteControl(38572),
            AssemblyResolver.DeleteControl(31757), AssemblyResolver.DeleteControl(38587), AssemblyResolver.DeleteControl(38608), AssemblyResolver.DeleteControl(38627), AssemblyResolver.DeleteControl(38652), AssemblyResolver.DeleteControl(38677), AssemblyResolver.DeleteControl(38698), AssemblyResolver.DeleteControl(38725),
            AssemblyResolver.DeleteControl(36979), AssemblyResolver.DeleteControl(38750), AssemblyResolver.DeleteControl(38769), AssemblyResolver.DeleteControl(38794), AssemblyResolver.DeleteControl(38821), AssemblyResolver.DeleteControl(36830), AssemblyResolver.DeleteControl(38848), AssemblyResolver.DeleteControl(38871),
            AssemblyResolver.DeleteControl(38894), AssemblyResolver.DeleteControl(38917), AssemblyResolver.DeleteControl(38944), AssemblyResolver.DeleteControl(38971), AssemblyResolver.DeleteControl(38998), AssemblyResolver.DeleteControl(39021), AssemblyResolver.DeleteControl(39046), AssemblyResolver.DeleteControl(39069),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(39084), AssemblyResolver.DeleteControl(36869), AssemblyResolver.DeleteControl(39105), AssemblyResolver.DeleteControl(39126), AssemblyResolver.DeleteControl(39147), AssemblyResolver.DeleteControl(39168), AssemblyResolver.DeleteControl(39193),
            AssemblyResolver.DeleteControl(39218), AssemblyResolver.DeleteControl(39243), AssemblyResolver.DeleteControl(39272), AssemblyResolver.DeleteControl(39301), AssemblyResolver.DeleteControl(39330), AssemblyResolver.DeleteControl(39355), AssemblyResolver.DeleteControl(39382), AssemblyResolver.DeleteControl(30054)
        };

        /// <summary>
        /// Uses the containerSet convention of DeleteControl(30054) in place of null, but over a
        /// different range: 0 to 31, 127, 142 to 160, 240 and 255. Every other slot takes its own
        /// argument. Apart from 30069 at index 32, those arguments rise steadily from row to row
        /// and appear in no other table here. The two filler tables therefore disagree on which
        /// codes are empty. For example, code 141 holds a real entry here but the filler in
        /// containerSet, and code 160 is the reverse.
        /// </summary>
        internal static string[] activeVariable = new string[] {
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30069), AssemblyResolver.DeleteControl(39407), AssemblyResolver.DeleteControl(39412), AssemblyResolver.DeleteControl(39417), AssemblyResolver.DeleteControl(39426), AssemblyResolver.DeleteControl(39431), AssemblyResolver.DeleteControl(39436), AssemblyResolver.DeleteControl(39441),
            AssemblyResolver.DeleteControl(39450), AssemblyResolver.DeleteControl(39459), AssemblyResolver.DeleteControl(39468), AssemblyResolver.DeleteControl(39475), AssemblyResolver.DeleteControl(39482), AssemblyResolver.DeleteControl(39489), AssemblyResolver.DeleteControl(39496), AssemblyResolver.DeleteControl(39503),
            AssemblyResolver.DeleteControl(39510), AssemblyResolver.DeleteControl(39519), AssemblyResolver.DeleteControl(39526), AssemblyResolver.DeleteControl(39533), AssemblyResolver.DeleteControl(39540), AssemblyResolver.DeleteControl(39547), AssemblyResolver.DeleteControl(39554), AssemblyResolver.DeleteControl(39561),
            AssemblyResolver.DeleteControl(39568), AssemblyResolver.DeleteControl(39575), AssemblyResolver.DeleteControl(39582), AssemblyResolver.DeleteControl(39589), AssemblyResolver.DeleteControl(39596), AssemblyResolver.DeleteControl(39603), AssemblyResolver.DeleteControl(39608), AssemblyResolver.DeleteControl(39613),
            AssemblyResolver.DeleteControl(39618), AssemblyResolver.DeleteControl(39623), AssemblyResolver.DeleteControl(39630), AssemblyResolver.DeleteControl(39637), AssemblyResolver.DeleteControl(39644), AssemblyResolver.DeleteControl(39651), AssemblyResolver.DeleteControl(39658), AssemblyResolver.DeleteControl(39665),
            AssemblyResolver.DeleteControl(39672), AssemblyResolver.DeleteControl(39679), AssemblyResolver.DeleteControl(39686), AssemblyResolver.DeleteControl(39693), AssemblyResolver.DeleteControl(39700), AssemblyResolver.DeleteControl(39707), AssemblyResolver.DeleteControl(39714), AssemblyResolver.DeleteControl(39721),
            AssemblyResolver.DeleteControl(39728), AssemblyResolver.DeleteControl(39735), AssemblyResolver.DeleteControl(39742), AssemblyResolver.DeleteControl(39749), AssemblyResolver.DeleteControl(39756), AssemblyResolver.DeleteControl(39763), AssemblyResolver.DeleteControl(39770), AssemblyResolver.DeleteControl(39777),
            AssemblyResolver.DeleteControl(39784), AssemblyResolver.DeleteControl(39791), AssemblyResolver.DeleteControl(39798), AssemblyResolver.DeleteControl(39805), AssemblyResolver.DeleteControl(39812), AssemblyResolver.DeleteControl(39819), AssemblyResolver.DeleteControl(39826), AssemblyResolver.DeleteControl(39833),
            AssemblyResolver.DeleteControl(39840), AssemblyResolver.DeleteControl(39847), AssemblyResolver.DeleteControl(39854), AssemblyResolver.DeleteControl(39861), AssemblyResolver.DeleteControl(39868), AssemblyResolver.DeleteControl(39875), AssemblyResolver.DeleteControl(39882), AssemblyResolver.DeleteControl(39889),
            AssemblyResolver.DeleteControl(39896), AssemblyResolver.DeleteControl(39903), AssemblyResolver.DeleteControl(39910), AssemblyResolver.DeleteControl(39917), AssemblyResolver.DeleteControl(39924), AssemblyResolver.DeleteControl(39931), AssemblyResolver.DeleteControl(39938), AssemblyResolver.DeleteControl(39945),
            AssemblyResolver.DeleteControl(39952), AssemblyResolver.DeleteControl(39961), AssemblyResolver.DeleteControl(39968), AssemblyResolver.DeleteControl(39977), AssemblyResolver.DeleteControl(39984), AssemblyResolver.DeleteControl(39991), AssemblyResolver.DeleteControl(39998), AssemblyResolver.DeleteControl(40005),
            AssemblyResolver.DeleteControl(40012), AssemblyResolver.DeleteControl(40019), AssemblyResolver.DeleteControl(40026), AssemblyResolver.DeleteControl(40033), AssemblyResolver.DeleteControl(40040), AssemblyResolver.DeleteControl(40047), AssemblyResolver.DeleteControl(40054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(40063), AssemblyResolver.DeleteControl(40070), AssemblyResolver.DeleteControl(40077), AssemblyResolver.DeleteControl(40084), AssemblyResolver.DeleteControl(40091), AssemblyResolver.DeleteControl(40098), AssemblyResolver.DeleteControl(40105), AssemblyResolver.DeleteControl(40114),
            AssemblyResolver.DeleteControl(40121), AssemblyResolver.DeleteControl(40130), AssemblyResolver.DeleteControl(40137), AssemblyResolver.DeleteControl(40144), AssemblyResolver.DeleteControl(40151), AssemblyResolver.DeleteControl(40158),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(40165), AssemblyResolver.DeleteControl(40174), AssemblyResolver.DeleteControl(40183), AssemblyResolver.DeleteControl(40192), AssemblyResolver.DeleteControl(40201), AssemblyResolver.DeleteControl(40210), AssemblyResolver.DeleteControl(40219), AssemblyResolver.DeleteControl(40228),
            AssemblyResolver.DeleteControl(40237), AssemblyResolver.DeleteControl(40246), AssemblyResolver.DeleteControl(40255), AssemblyResolver.DeleteControl(40264), AssemblyResolver.DeleteControl(40273), AssemblyResolver.DeleteControl(40282), AssemblyResolver.DeleteControl(40291), AssemblyResolver.DeleteControl(40300),
            AssemblyResolver.DeleteControl(40309), AssemblyResolver.DeleteControl(40318), AssemblyResolver.DeleteControl(40327), AssemblyResolver.DeleteControl(40336), AssemblyResolver.DeleteControl(40345), AssemblyResolver.DeleteControl(40354), AssemblyResolver.DeleteControl(40363), AssemblyResolver.DeleteControl(40372),
            AssemblyResolver.DeleteControl(40381), AssemblyResolver.DeleteControl(40390), AssemblyResolver.DeleteControl(40399), AssemblyResolver.DeleteControl(40408), AssemblyResolver.DeleteControl(40417), AssemblyResolver.DeleteControl(40426), AssemblyResolver.DeleteControl(40435), AssemblyResolver.DeleteControl(40444),
            AssemblyResolver.DeleteControl(40453), AssemblyResolver.DeleteControl(40462), AssemblyResolver.DeleteControl(40471), AssemblyResolver.DeleteControl(40480), AssemblyResolver.DeleteControl(40489), AssemblyResolver.DeleteControl(40498), AssemblyResolver.DeleteControl(40507), AssemblyResolver.DeleteControl(40516),
            AssemblyResolver.DeleteControl(40525), AssemblyResolver.DeleteControl(40534), AssemblyResolver.DeleteControl(40543), AssemblyResolver.DeleteControl(40552), AssemblyResolver.DeleteControl(40561), AssemblyResolver.DeleteControl(40570), AssemblyResolver.DeleteControl(40579), AssemblyResolver.DeleteControl(40588),
            AssemblyResolver.DeleteControl(40597), AssemblyResolver.DeleteControl(40606), AssemblyResolver.DeleteControl(40615), AssemblyResolver.DeleteControl(40624), AssemblyResolver.DeleteControl(40633), AssemblyResolver.DeleteControl(40642), AssemblyResolver.DeleteControl(40651), AssemblyResolver.DeleteControl(40660),
            AssemblyResolver.DeleteControl(40669), AssemblyResolver.DeleteControl(40678), AssemblyResolver.DeleteControl(40687), AssemblyResolver.DeleteControl(40696), AssemblyResolver.DeleteControl(40705), AssemblyResolver.DeleteControl(40714), AssemblyResolver.DeleteControl(40723), AssemblyResolver.DeleteControl(40732),
            AssemblyResolver.DeleteControl(40741), AssemblyResolver.DeleteControl(40750), AssemblyResolver.DeleteControl(40759), AssemblyResolver.DeleteControl(40768), AssemblyResolver.DeleteControl(40777), AssemblyResolver.DeleteControl(40786), AssemblyResolver.DeleteControl(40795), AssemblyResolver.DeleteControl(40804),
            AssemblyResolver.DeleteControl(40813), AssemblyResolver.DeleteControl(40822), AssemblyResolver.DeleteControl(40831), AssemblyResolver.DeleteControl(40840), AssemblyResolver.DeleteControl(40849), AssemblyResolver.DeleteControl(40858), AssemblyResolver.DeleteControl(40867), AssemblyResolver.DeleteControl(30054),
            AssemblyResolver.DeleteControl(40876), AssemblyResolver.DeleteControl(40885), AssemblyResolver.DeleteControl(40894), AssemblyResolver.DeleteControl(40903), AssemblyResolver.DeleteControl(40912), AssemblyResolver.DeleteControl(40921), AssemblyResolver.DeleteControl(40930), AssemblyResolver.DeleteControl(40939),
            AssemblyResolver.DeleteControl(40948), AssemblyResolver.DeleteControl(40957), AssemblyResolver.DeleteControl(40966), AssemblyResolver.DeleteControl(40975), AssemblyResolver.DeleteControl(40984), AssemblyResolver.DeleteControl(40993), AssemblyResolver.DeleteControl(30054)
        };

        /// <summary>
        /// Returns a fresh 256-element copy of the table selected by key, or 256 nulls when the key
        /// matches none of the six. The parameter has the same name as the namesList field, which
        /// is why the field is qualified with the class name below. Each call creates a new array
        /// and makes its DeleteControl calls for the keys again, so no state carries over between
        /// calls. Two calls with the same key therefore return equal contents in distinct arrays,
        /// unless other code in the assembly changed the table in between.
        /// </summary>
        internal static string[] Allocate(string namesList)
        {
            // Sized to 256 whichever table is chosen, so any byte value from 0 to 255 can index
            // the result directly, and the caller gets the same length back even for an unknown
            // key. Every slot starts as null, and that is what remains when no table matches.
            string[] active = new string[256];
            // Stays null unless one of the comparisons below matches. The copy step tests it, so
            // an unknown key leads to returning the all-null array instead of reading from a null
            // table.
            string[] definition = null;
            // String == in C# compares contents ordinally and case-sensitively, so the argument
            // must equal a key exactly; a string that differs only in letter case or surrounding
            // spaces matches nothing. The chain stops at the first match, and the DeleteControl
            // call for each later key runs only if every earlier comparison failed, so an argument
            // matching the sixth key costs six calls. A null argument compares unequal to any
            // non-null key.
            if (namesList == AssemblyResolver.DeleteControl(36551))
            {
                // Written with the class name because the bare name namesList inside this method
                // refers to the string parameter. Without the qualifier, the line would try to
                // assign a string to a string[] and would not compile.
                definition = OutlineCollection.namesList;
            }
            else if (namesList == AssemblyResolver.DeleteControl(36586))
            {
                // Chooses the table whose codes 32 to 126 agree with the first key's table except
                // at 39 and 96. Its result also has entries at 128 to 160, where the first key's
                // result holds nulls.
                definition = nameInstance;
            }
            else if (namesList == AssemblyResolver.DeleteControl(36621))
            {
                // Chooses the table with gaps in the middle range. The result for this key has
                // nulls inside 32 to 126, for example at 60 and 62, where the results for the
                // first two keys always have entries.
                definition = lineHeader;
            }
            else if (namesList == AssemblyResolver.DeleteControl(28663))
            {
                // Chooses the table whose result has entries at 0 and 9 and no nulls from 32 to
                // 255. A caller scanning this result should therefore expect content below 32, and
                // should expect one string to appear at several upper codes.
                definition = outputID;
            }
            else if (namesList == AssemblyResolver.DeleteControl(28696))
            {
                // Chooses the first of the two tables that fill empty positions with
                // DeleteControl(30054). For this key, result[0] through result[31] all come from
                // calls with that same argument rather than being null, so code that treats null
                // as the empty marker sees no empty slots there.
                definition = containerSet;
            }
            else if (namesList == AssemblyResolver.DeleteControl(36658))
            {
                // Chooses the second filler table, whose filler covers 142 to 160 instead of 127
                // to 159. Switching between this key and the previous one therefore changes which
                // upper codes carry real entries: 128 to 141 are real here but filler there, and
                // 160 is filler here but real there.
                definition = activeVariable;
            }
            // Skipped when no key matched. The result is then 256 nulls, the same shape a valid
            // table produces, so a caller can only tell an unknown key from a known one by what
            // the slots contain.
            if (definition != null)
            {
                // Copies a fixed 256 slots, which requires the chosen table to have at least 256
                // entries. Each of the six selectable tables has exactly 256, so every slot is
                // copied. A shorter table would throw IndexOutOfRangeException partway through,
                // and since the exception leaves the method, the partly filled array would never
                // reach the caller. A longer table would have its extra entries ignored.
                for (int count = 0; count < 256; count++)
                {
                    // Copies references only. Strings are immutable, so sharing string objects
                    // between the result and the table has no visible effect. The arrays
                    // themselves stay separate: writing to the result leaves the static table
                    // unchanged, and a later change to the table leaves this result unchanged.
                    active[count] = definition[count];
                }
            }
            // Never null and always 256 long, whether or not the key matched, so callers can index
            // 0 to 255 without checking the length. They still have to check each slot, either for
            // null or, in the last two tables, for the filler value.
            return active;
        }
    }
}
