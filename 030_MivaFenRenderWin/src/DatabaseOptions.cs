/*
 * Holds seven static string tables whose entries all come from ActivityQueue.FindBitmap with fixed
 * numbers, and returns a fresh 256-slot copy of one of six of them, picked by a name string. The
 * FindBitmap calls run in the static field initializers, so each table is filled once, before its
 * first read, and later lookups reuse those strings. Join compares its argument with six strings,
 * also taken from FindBitmap, picks the table paired with the first match and copies positions 0
 * to 255 into a new array. An argument that matches none gives back a 256-slot array of nulls
 * rather than a null reference. captionLength, childCancel and childCategory hold nearly the same
 * strings at positions 32 to 126 and differ mostly outside that range.
 */
namespace MivaFen.Render.Win
{
  /// <summary>
  /// Text encoding calculation helper class.
  /// </summary>
  internal class DatabaseOptions
  {
    #region 'Fields' members.

    /// <summary>
    /// Table Join picks when its argument equals FindBitmap(36551). Positions 0–31 and 127–160 are
    /// null, 32–126 all hold strings, and above 160 strings and nulls alternate irregularly, with a
    /// run of sixteen nulls from 209 to 224. Position 39 holds FindBitmap(30178), where childCancel
    /// and childCategory hold FindBitmap(30954), so the chosen table changes that slot of Join's
    /// result. Join's parameter has the same name as this field, which is why Join has to write
    /// DatabaseOptions.captionLength to reach the array.
    /// </summary>
    internal static string[] captionLength = new string[]
    { 
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30080), ActivityQueue.FindBitmap(30093), ActivityQueue.FindBitmap(30110), ActivityQueue.FindBitmap(30131), ActivityQueue.FindBitmap(30144), ActivityQueue.FindBitmap(30159), ActivityQueue.FindBitmap(30178),
      ActivityQueue.FindBitmap(30199), ActivityQueue.FindBitmap(30218), ActivityQueue.FindBitmap(30239), ActivityQueue.FindBitmap(30256), ActivityQueue.FindBitmap(30265), ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30302),
      ActivityQueue.FindBitmap(30313), ActivityQueue.FindBitmap(30322), ActivityQueue.FindBitmap(30329), ActivityQueue.FindBitmap(30336), ActivityQueue.FindBitmap(30347), ActivityQueue.FindBitmap(30356), ActivityQueue.FindBitmap(30365), ActivityQueue.FindBitmap(30372),
      ActivityQueue.FindBitmap(30383), ActivityQueue.FindBitmap(30394), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), ActivityQueue.FindBitmap(30433), ActivityQueue.FindBitmap(30442), ActivityQueue.FindBitmap(30453), ActivityQueue.FindBitmap(30468),
      ActivityQueue.FindBitmap(30485), ActivityQueue.FindBitmap(30490), ActivityQueue.FindBitmap(30493), ActivityQueue.FindBitmap(30496), ActivityQueue.FindBitmap(30499), ActivityQueue.FindBitmap(30502), ActivityQueue.FindBitmap(30505), ActivityQueue.FindBitmap(30508),
      ActivityQueue.FindBitmap(30511), ActivityQueue.FindBitmap(30514), ActivityQueue.FindBitmap(30517), ActivityQueue.FindBitmap(30520), ActivityQueue.FindBitmap(30523), ActivityQueue.FindBitmap(30526), ActivityQueue.FindBitmap(30529), ActivityQueue.FindBitmap(30532),
      ActivityQueue.FindBitmap(30535), ActivityQueue.FindBitmap(30538), ActivityQueue.FindBitmap(30541), ActivityQueue.FindBitmap(30544), ActivityQueue.FindBitmap(30547), ActivityQueue.FindBitmap(30550), ActivityQueue.FindBitmap(30553), ActivityQueue.FindBitmap(30556),
      ActivityQueue.FindBitmap(30559), ActivityQueue.FindBitmap(30562), ActivityQueue.FindBitmap(30565), ActivityQueue.FindBitmap(30568), ActivityQueue.FindBitmap(30591), ActivityQueue.FindBitmap(30610), ActivityQueue.FindBitmap(30635), ActivityQueue.FindBitmap(30658),
      ActivityQueue.FindBitmap(30679), ActivityQueue.FindBitmap(30698), ActivityQueue.FindBitmap(30701), ActivityQueue.FindBitmap(30704), ActivityQueue.FindBitmap(28812), ActivityQueue.FindBitmap(30707), ActivityQueue.FindBitmap(30710), ActivityQueue.FindBitmap(29210),
      ActivityQueue.FindBitmap(30713), ActivityQueue.FindBitmap(30716), ActivityQueue.FindBitmap(30719), ActivityQueue.FindBitmap(30722), ActivityQueue.FindBitmap(30725), ActivityQueue.FindBitmap(30728), ActivityQueue.FindBitmap(30731), ActivityQueue.FindBitmap(30734),
      ActivityQueue.FindBitmap(30737), ActivityQueue.FindBitmap(30740), ActivityQueue.FindBitmap(30743), ActivityQueue.FindBitmap(30746), ActivityQueue.FindBitmap(30749), ActivityQueue.FindBitmap(30752), ActivityQueue.FindBitmap(30755), ActivityQueue.FindBitmap(30758),
      ActivityQueue.FindBitmap(30761), ActivityQueue.FindBitmap(30764), ActivityQueue.FindBitmap(30767), ActivityQueue.FindBitmap(30770), ActivityQueue.FindBitmap(30789), ActivityQueue.FindBitmap(30796), ActivityQueue.FindBitmap(30817), null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, ActivityQueue.FindBitmap(30838), ActivityQueue.FindBitmap(30859), ActivityQueue.FindBitmap(30868), ActivityQueue.FindBitmap(30885), ActivityQueue.FindBitmap(30902), ActivityQueue.FindBitmap(30909), ActivityQueue.FindBitmap(30922),
      ActivityQueue.FindBitmap(30937), ActivityQueue.FindBitmap(30954), ActivityQueue.FindBitmap(30977), ActivityQueue.FindBitmap(31002), ActivityQueue.FindBitmap(31029), ActivityQueue.FindBitmap(31056), ActivityQueue.FindBitmap(31085), ActivityQueue.FindBitmap(31090),
      null, ActivityQueue.FindBitmap(31095), ActivityQueue.FindBitmap(31108), ActivityQueue.FindBitmap(31121), ActivityQueue.FindBitmap(31140), null, ActivityQueue.FindBitmap(31169), ActivityQueue.FindBitmap(31188),
      ActivityQueue.FindBitmap(31201), ActivityQueue.FindBitmap(31230), ActivityQueue.FindBitmap(31255), ActivityQueue.FindBitmap(31282), ActivityQueue.FindBitmap(31311), ActivityQueue.FindBitmap(31328), null, ActivityQueue.FindBitmap(31351),
      null, ActivityQueue.FindBitmap(31376), ActivityQueue.FindBitmap(31387), ActivityQueue.FindBitmap(31398), ActivityQueue.FindBitmap(31419), ActivityQueue.FindBitmap(31430), ActivityQueue.FindBitmap(31443), ActivityQueue.FindBitmap(31454),
      ActivityQueue.FindBitmap(31473), null, ActivityQueue.FindBitmap(31490), ActivityQueue.FindBitmap(31499), null, ActivityQueue.FindBitmap(31514), ActivityQueue.FindBitmap(31539), ActivityQueue.FindBitmap(31552),
      ActivityQueue.FindBitmap(31563), null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, ActivityQueue.FindBitmap(31576), null, ActivityQueue.FindBitmap(31581), null, null, null, null,
      ActivityQueue.FindBitmap(31604), ActivityQueue.FindBitmap(31617), ActivityQueue.FindBitmap(31630), ActivityQueue.FindBitmap(31635), null, null, null, null,
      null, ActivityQueue.FindBitmap(31660), null, null, null, ActivityQueue.FindBitmap(31665), null, null,
      ActivityQueue.FindBitmap(31682), ActivityQueue.FindBitmap(31695), ActivityQueue.FindBitmap(31708), ActivityQueue.FindBitmap(31713), null, null, null, null
    }
    /// <summary>
    /// The initializer ends after 32 rows of 8, which is exactly the 256 entries Join's copy loop
    /// reads. Inserting or deleting one entry shifts every later position by one, and with fewer
    /// than 256 entries the loop would throw IndexOutOfRangeException. The last row leaves 248–251
    /// as strings and 252–255 as null.
    /// </summary>
    ;

    /// <summary>
    /// This table has no null entry and holds 258 strings, two more than the other six. It opens
    /// with FindBitmap(30054), FindBitmap(36685) and FindBitmap(36696), so FindBitmap(30069), which
    /// the other tables place at 32, sits here at 3. Many later entries reuse strings that the
    /// other tables hold at other positions, e.g. FindBitmap(30954) at 10.
    /// </summary>
    internal static string[] previousUrl = new string[] 
    { 
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(36685), ActivityQueue.FindBitmap(36696), ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30080), ActivityQueue.FindBitmap(30093), ActivityQueue.FindBitmap(30110), ActivityQueue.FindBitmap(30131),
      ActivityQueue.FindBitmap(30144), ActivityQueue.FindBitmap(30159), ActivityQueue.FindBitmap(30954), ActivityQueue.FindBitmap(30199), ActivityQueue.FindBitmap(30218), ActivityQueue.FindBitmap(30239), ActivityQueue.FindBitmap(30256), ActivityQueue.FindBitmap(30265),
      ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30302), ActivityQueue.FindBitmap(30313), ActivityQueue.FindBitmap(30322), ActivityQueue.FindBitmap(30329), ActivityQueue.FindBitmap(30336), ActivityQueue.FindBitmap(30347),
      ActivityQueue.FindBitmap(30356), ActivityQueue.FindBitmap(30365), ActivityQueue.FindBitmap(30372), ActivityQueue.FindBitmap(30383), ActivityQueue.FindBitmap(30394), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), ActivityQueue.FindBitmap(30433),
      ActivityQueue.FindBitmap(30442), ActivityQueue.FindBitmap(30453), ActivityQueue.FindBitmap(30468), ActivityQueue.FindBitmap(30485), ActivityQueue.FindBitmap(30490), ActivityQueue.FindBitmap(30493), ActivityQueue.FindBitmap(30496), ActivityQueue.FindBitmap(30499),
      ActivityQueue.FindBitmap(30502), ActivityQueue.FindBitmap(30505), ActivityQueue.FindBitmap(30508), ActivityQueue.FindBitmap(30511), ActivityQueue.FindBitmap(30514), ActivityQueue.FindBitmap(30517), ActivityQueue.FindBitmap(30520), ActivityQueue.FindBitmap(30523),
      ActivityQueue.FindBitmap(30526), ActivityQueue.FindBitmap(30529), ActivityQueue.FindBitmap(30532), ActivityQueue.FindBitmap(30535), ActivityQueue.FindBitmap(30538), ActivityQueue.FindBitmap(30541), ActivityQueue.FindBitmap(30544), ActivityQueue.FindBitmap(30547),
      ActivityQueue.FindBitmap(30550), ActivityQueue.FindBitmap(30553), ActivityQueue.FindBitmap(30556), ActivityQueue.FindBitmap(30559), ActivityQueue.FindBitmap(30562), ActivityQueue.FindBitmap(30565), ActivityQueue.FindBitmap(30568), ActivityQueue.FindBitmap(30591),
      ActivityQueue.FindBitmap(30610), ActivityQueue.FindBitmap(30635), ActivityQueue.FindBitmap(30658), ActivityQueue.FindBitmap(31376), ActivityQueue.FindBitmap(30698), ActivityQueue.FindBitmap(30701), ActivityQueue.FindBitmap(30704), ActivityQueue.FindBitmap(28812),
      ActivityQueue.FindBitmap(30707), ActivityQueue.FindBitmap(30710), ActivityQueue.FindBitmap(29210), ActivityQueue.FindBitmap(30713), ActivityQueue.FindBitmap(30716), ActivityQueue.FindBitmap(30719), ActivityQueue.FindBitmap(30722), ActivityQueue.FindBitmap(30725),
      ActivityQueue.FindBitmap(30728), ActivityQueue.FindBitmap(30731), ActivityQueue.FindBitmap(30734), ActivityQueue.FindBitmap(30737), ActivityQueue.FindBitmap(30740), ActivityQueue.FindBitmap(30743), ActivityQueue.FindBitmap(30746), ActivityQueue.FindBitmap(30749),
      ActivityQueue.FindBitmap(30752), ActivityQueue.FindBitmap(30755), ActivityQueue.FindBitmap(30758), ActivityQueue.FindBitmap(30761), ActivityQueue.FindBitmap(30764), ActivityQueue.FindBitmap(30767), ActivityQueue.FindBitmap(30770), ActivityQueue.FindBitmap(30789),
      ActivityQueue.FindBitmap(30796), ActivityQueue.FindBitmap(30817), ActivityQueue.FindBitmap(32119), ActivityQueue.FindBitmap(32151), ActivityQueue.FindBitmap(32175), ActivityQueue.FindBitmap(32192), ActivityQueue.FindBitmap(32328), ActivityQueue.FindBitmap(32377),
      ActivityQueue.FindBitmap(32471), ActivityQueue.FindBitmap(32548), ActivityQueue.FindBitmap(32603), ActivityQueue.FindBitmap(32561), ActivityQueue.FindBitmap(32584), ActivityQueue.FindBitmap(32627), ActivityQueue.FindBitmap(32616), ActivityQueue.FindBitmap(32640),
      ActivityQueue.FindBitmap(32657), ActivityQueue.FindBitmap(32712), ActivityQueue.FindBitmap(32670), ActivityQueue.FindBitmap(32693), ActivityQueue.FindBitmap(32725), ActivityQueue.FindBitmap(32780), ActivityQueue.FindBitmap(32738), ActivityQueue.FindBitmap(32761),
      ActivityQueue.FindBitmap(32793), ActivityQueue.FindBitmap(32806), ActivityQueue.FindBitmap(32861), ActivityQueue.FindBitmap(32819), ActivityQueue.FindBitmap(32842), ActivityQueue.FindBitmap(32874), ActivityQueue.FindBitmap(32900), ActivityQueue.FindBitmap(32955),
      ActivityQueue.FindBitmap(32913), ActivityQueue.FindBitmap(32936), ActivityQueue.FindBitmap(31108), ActivityQueue.FindBitmap(31907), ActivityQueue.FindBitmap(30859), ActivityQueue.FindBitmap(30868), ActivityQueue.FindBitmap(30922), ActivityQueue.FindBitmap(31188),
      ActivityQueue.FindBitmap(31169), ActivityQueue.FindBitmap(31713), ActivityQueue.FindBitmap(31981), ActivityQueue.FindBitmap(32064), ActivityQueue.FindBitmap(31783), ActivityQueue.FindBitmap(31387), ActivityQueue.FindBitmap(31473), ActivityQueue.FindBitmap(36729),
      ActivityQueue.FindBitmap(31576), ActivityQueue.FindBitmap(31617), ActivityQueue.FindBitmap(36746), ActivityQueue.FindBitmap(31824), ActivityQueue.FindBitmap(36763), ActivityQueue.FindBitmap(36782), ActivityQueue.FindBitmap(30902), ActivityQueue.FindBitmap(31778),
      ActivityQueue.FindBitmap(36807), ActivityQueue.FindBitmap(36830), ActivityQueue.FindBitmap(36849), ActivityQueue.FindBitmap(36864), ActivityQueue.FindBitmap(36869), ActivityQueue.FindBitmap(31581), ActivityQueue.FindBitmap(31635), ActivityQueue.FindBitmap(36886),
      ActivityQueue.FindBitmap(31660), ActivityQueue.FindBitmap(31695), ActivityQueue.FindBitmap(31351), ActivityQueue.FindBitmap(30838), ActivityQueue.FindBitmap(31757), ActivityQueue.FindBitmap(36897), ActivityQueue.FindBitmap(30909), ActivityQueue.FindBitmap(36912),
      ActivityQueue.FindBitmap(36935), ActivityQueue.FindBitmap(31002), ActivityQueue.FindBitmap(31282), ActivityQueue.FindBitmap(31311), ActivityQueue.FindBitmap(36946), ActivityQueue.FindBitmap(32138), ActivityQueue.FindBitmap(32162), ActivityQueue.FindBitmap(32409),
      ActivityQueue.FindBitmap(31630), ActivityQueue.FindBitmap(31708), ActivityQueue.FindBitmap(31095), ActivityQueue.FindBitmap(31563), ActivityQueue.FindBitmap(30977), ActivityQueue.FindBitmap(31255), ActivityQueue.FindBitmap(30679), ActivityQueue.FindBitmap(30178),
      ActivityQueue.FindBitmap(31875), ActivityQueue.FindBitmap(36979), ActivityQueue.FindBitmap(32981), ActivityQueue.FindBitmap(32516), ActivityQueue.FindBitmap(30885), ActivityQueue.FindBitmap(30937), ActivityQueue.FindBitmap(31029), ActivityQueue.FindBitmap(31056),
      ActivityQueue.FindBitmap(31085), ActivityQueue.FindBitmap(31090), ActivityQueue.FindBitmap(31121), ActivityQueue.FindBitmap(31140), ActivityQueue.FindBitmap(31201), ActivityQueue.FindBitmap(31230), ActivityQueue.FindBitmap(31328), ActivityQueue.FindBitmap(32096),
      ActivityQueue.FindBitmap(32205), ActivityQueue.FindBitmap(32083), ActivityQueue.FindBitmap(32228), ActivityQueue.FindBitmap(32247), ActivityQueue.FindBitmap(32260), ActivityQueue.FindBitmap(32273), ActivityQueue.FindBitmap(32296), ActivityQueue.FindBitmap(32315),
      ActivityQueue.FindBitmap(32341), ActivityQueue.FindBitmap(32354), ActivityQueue.FindBitmap(36994), ActivityQueue.FindBitmap(32396), ActivityQueue.FindBitmap(32435), ActivityQueue.FindBitmap(32448), ActivityQueue.FindBitmap(32490), ActivityQueue.FindBitmap(31665),
      ActivityQueue.FindBitmap(31398), ActivityQueue.FindBitmap(31419), ActivityQueue.FindBitmap(31430), ActivityQueue.FindBitmap(31443), ActivityQueue.FindBitmap(31454), ActivityQueue.FindBitmap(31490), ActivityQueue.FindBitmap(31499), ActivityQueue.FindBitmap(31514),
      ActivityQueue.FindBitmap(31539), ActivityQueue.FindBitmap(31552), ActivityQueue.FindBitmap(31604), ActivityQueue.FindBitmap(31682), ActivityQueue.FindBitmap(32422), ActivityQueue.FindBitmap(32887), ActivityQueue.FindBitmap(32535), ActivityQueue.FindBitmap(33000),
      ActivityQueue.FindBitmap(31888), ActivityQueue.FindBitmap(31802), ActivityQueue.FindBitmap(32013), ActivityQueue.FindBitmap(32503), ActivityQueue.FindBitmap(32968), ActivityQueue.FindBitmap(31843), ActivityQueue.FindBitmap(31920), ActivityQueue.FindBitmap(32002),
      ActivityQueue.FindBitmap(32020), ActivityQueue.FindBitmap(31734), ActivityQueue.FindBitmap(31958), ActivityQueue.FindBitmap(32037), ActivityQueue.FindBitmap(31809), ActivityQueue.FindBitmap(31854), ActivityQueue.FindBitmap(31931), ActivityQueue.FindBitmap(37005),
      ActivityQueue.FindBitmap(37016), ActivityQueue.FindBitmap(37029), ActivityQueue.FindBitmap(37042), ActivityQueue.FindBitmap(37063), ActivityQueue.FindBitmap(37080), ActivityQueue.FindBitmap(37097), ActivityQueue.FindBitmap(37110), ActivityQueue.FindBitmap(37123),
      ActivityQueue.FindBitmap(37136), ActivityQueue.FindBitmap(37149)
    }
    /// <summary>
    /// Positions 256 and 257 hold FindBitmap(37136) and FindBitmap(37149). A loop over 0 to 255,
    /// like the one in Join, stops before reaching them.
    /// </summary>
    ;

    /// <summary>
    /// Table Join picks for FindBitmap(36586). Positions 0–31 and 127 are null. Positions 32–126
    /// match captionLength except at 39, which holds FindBitmap(30954) instead of
    /// FindBitmap(30178), and 96, which holds FindBitmap(31376) instead of FindBitmap(30679).
    /// Unlike captionLength, positions 128–172 all hold strings. From 173 on, nulls appear at 173,
    /// 176, 178, 179, 182–186, 189, 195, 197, 198, 215 and 240.
    /// </summary>
    internal static string[] childCancel = new string[] 
    { 
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30080), ActivityQueue.FindBitmap(30093), ActivityQueue.FindBitmap(30110), ActivityQueue.FindBitmap(30131), ActivityQueue.FindBitmap(30144), ActivityQueue.FindBitmap(30159), ActivityQueue.FindBitmap(30954),
      ActivityQueue.FindBitmap(30199), ActivityQueue.FindBitmap(30218), ActivityQueue.FindBitmap(30239), ActivityQueue.FindBitmap(30256), ActivityQueue.FindBitmap(30265), ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30302),
      ActivityQueue.FindBitmap(30313), ActivityQueue.FindBitmap(30322), ActivityQueue.FindBitmap(30329), ActivityQueue.FindBitmap(30336), ActivityQueue.FindBitmap(30347), ActivityQueue.FindBitmap(30356), ActivityQueue.FindBitmap(30365), ActivityQueue.FindBitmap(30372),
      ActivityQueue.FindBitmap(30383), ActivityQueue.FindBitmap(30394), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), ActivityQueue.FindBitmap(30433), ActivityQueue.FindBitmap(30442), ActivityQueue.FindBitmap(30453), ActivityQueue.FindBitmap(30468),
      ActivityQueue.FindBitmap(30485), ActivityQueue.FindBitmap(30490), ActivityQueue.FindBitmap(30493), ActivityQueue.FindBitmap(30496), ActivityQueue.FindBitmap(30499), ActivityQueue.FindBitmap(30502), ActivityQueue.FindBitmap(30505), ActivityQueue.FindBitmap(30508),
      ActivityQueue.FindBitmap(30511), ActivityQueue.FindBitmap(30514), ActivityQueue.FindBitmap(30517), ActivityQueue.FindBitmap(30520), ActivityQueue.FindBitmap(30523), ActivityQueue.FindBitmap(30526), ActivityQueue.FindBitmap(30529), ActivityQueue.FindBitmap(30532),
      ActivityQueue.FindBitmap(30535), ActivityQueue.FindBitmap(30538), ActivityQueue.FindBitmap(30541), ActivityQueue.FindBitmap(30544), ActivityQueue.FindBitmap(30547), ActivityQueue.FindBitmap(30550), ActivityQueue.FindBitmap(30553), ActivityQueue.FindBitmap(30556),
      ActivityQueue.FindBitmap(30559), ActivityQueue.FindBitmap(30562), ActivityQueue.FindBitmap(30565), ActivityQueue.FindBitmap(30568), ActivityQueue.FindBitmap(30591), ActivityQueue.FindBitmap(30610), ActivityQueue.FindBitmap(30635), ActivityQueue.FindBitmap(30658),
      ActivityQueue.FindBitmap(31376), ActivityQueue.FindBitmap(30698), ActivityQueue.FindBitmap(30701), ActivityQueue.FindBitmap(30704), ActivityQueue.FindBitmap(28812), ActivityQueue.FindBitmap(30707), ActivityQueue.FindBitmap(30710), ActivityQueue.FindBitmap(29210),
      ActivityQueue.FindBitmap(30713), ActivityQueue.FindBitmap(30716), ActivityQueue.FindBitmap(30719), ActivityQueue.FindBitmap(30722), ActivityQueue.FindBitmap(30725), ActivityQueue.FindBitmap(30728), ActivityQueue.FindBitmap(30731), ActivityQueue.FindBitmap(30734),
      ActivityQueue.FindBitmap(30737), ActivityQueue.FindBitmap(30740), ActivityQueue.FindBitmap(30743), ActivityQueue.FindBitmap(30746), ActivityQueue.FindBitmap(30749), ActivityQueue.FindBitmap(30752), ActivityQueue.FindBitmap(30755), ActivityQueue.FindBitmap(30758),
      ActivityQueue.FindBitmap(30761), ActivityQueue.FindBitmap(30764), ActivityQueue.FindBitmap(30767), ActivityQueue.FindBitmap(30770), ActivityQueue.FindBitmap(30789), ActivityQueue.FindBitmap(30796), ActivityQueue.FindBitmap(30817), null,
      ActivityQueue.FindBitmap(32119), ActivityQueue.FindBitmap(32151), ActivityQueue.FindBitmap(32175), ActivityQueue.FindBitmap(32192), ActivityQueue.FindBitmap(32328), ActivityQueue.FindBitmap(32377), ActivityQueue.FindBitmap(32471), ActivityQueue.FindBitmap(32548),
      ActivityQueue.FindBitmap(32603), ActivityQueue.FindBitmap(32561), ActivityQueue.FindBitmap(32584), ActivityQueue.FindBitmap(32627), ActivityQueue.FindBitmap(32616), ActivityQueue.FindBitmap(32640), ActivityQueue.FindBitmap(32657), ActivityQueue.FindBitmap(32712),
      ActivityQueue.FindBitmap(32670), ActivityQueue.FindBitmap(32693), ActivityQueue.FindBitmap(32725), ActivityQueue.FindBitmap(32780), ActivityQueue.FindBitmap(32738), ActivityQueue.FindBitmap(32761), ActivityQueue.FindBitmap(32793), ActivityQueue.FindBitmap(32806),
      ActivityQueue.FindBitmap(32861), ActivityQueue.FindBitmap(32819), ActivityQueue.FindBitmap(32842), ActivityQueue.FindBitmap(32874), ActivityQueue.FindBitmap(32900), ActivityQueue.FindBitmap(32955), ActivityQueue.FindBitmap(32913), ActivityQueue.FindBitmap(32936),
      ActivityQueue.FindBitmap(31108), ActivityQueue.FindBitmap(31907), ActivityQueue.FindBitmap(30859), ActivityQueue.FindBitmap(30868), ActivityQueue.FindBitmap(30922), ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(31169), ActivityQueue.FindBitmap(31713),
      ActivityQueue.FindBitmap(31981), ActivityQueue.FindBitmap(32064), ActivityQueue.FindBitmap(31783), ActivityQueue.FindBitmap(31387), ActivityQueue.FindBitmap(31473), null, ActivityQueue.FindBitmap(31576), ActivityQueue.FindBitmap(31617),
      null, ActivityQueue.FindBitmap(31824), null, null, ActivityQueue.FindBitmap(30902), ActivityQueue.FindBitmap(31778), null, null,
      null, null, null, ActivityQueue.FindBitmap(31581), ActivityQueue.FindBitmap(31635), null, ActivityQueue.FindBitmap(31660), ActivityQueue.FindBitmap(31695),
      ActivityQueue.FindBitmap(31351), ActivityQueue.FindBitmap(30838), ActivityQueue.FindBitmap(31757), null, ActivityQueue.FindBitmap(30909), null, null, ActivityQueue.FindBitmap(31002),
      ActivityQueue.FindBitmap(31282), ActivityQueue.FindBitmap(31311), ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(32138), ActivityQueue.FindBitmap(32162), ActivityQueue.FindBitmap(32409), ActivityQueue.FindBitmap(31630), ActivityQueue.FindBitmap(31708),
      ActivityQueue.FindBitmap(31095), ActivityQueue.FindBitmap(31563), ActivityQueue.FindBitmap(30977), ActivityQueue.FindBitmap(31255), ActivityQueue.FindBitmap(30679), ActivityQueue.FindBitmap(30178), ActivityQueue.FindBitmap(31875), null,
      ActivityQueue.FindBitmap(32981), ActivityQueue.FindBitmap(32516), ActivityQueue.FindBitmap(30885), ActivityQueue.FindBitmap(30937), ActivityQueue.FindBitmap(31029), ActivityQueue.FindBitmap(31056), ActivityQueue.FindBitmap(31085), ActivityQueue.FindBitmap(31090),
      ActivityQueue.FindBitmap(31121), ActivityQueue.FindBitmap(31140), ActivityQueue.FindBitmap(31201), ActivityQueue.FindBitmap(31230), ActivityQueue.FindBitmap(31328), ActivityQueue.FindBitmap(32096), ActivityQueue.FindBitmap(32205), ActivityQueue.FindBitmap(32083),
      ActivityQueue.FindBitmap(32228), ActivityQueue.FindBitmap(32247), ActivityQueue.FindBitmap(32260), ActivityQueue.FindBitmap(32273), ActivityQueue.FindBitmap(32296), ActivityQueue.FindBitmap(32315), ActivityQueue.FindBitmap(32341), ActivityQueue.FindBitmap(32354),
      null, ActivityQueue.FindBitmap(32396), ActivityQueue.FindBitmap(32435), ActivityQueue.FindBitmap(32448), ActivityQueue.FindBitmap(32490), ActivityQueue.FindBitmap(31665), ActivityQueue.FindBitmap(31398), ActivityQueue.FindBitmap(31419),
      ActivityQueue.FindBitmap(31430), ActivityQueue.FindBitmap(31443), ActivityQueue.FindBitmap(31454), ActivityQueue.FindBitmap(31490), ActivityQueue.FindBitmap(31499), ActivityQueue.FindBitmap(31514), ActivityQueue.FindBitmap(31539), ActivityQueue.FindBitmap(31552)
    }
    /// <summary>
    /// The two strings captionLength keeps at 96 and 39, FindBitmap(30679) and FindBitmap(30178),
    /// appear here at 212 and 213. FindBitmap(30069), found at 32, appears again at 202. So one
    /// string can fill more than one slot of the array Join returns, and a caller that searches
    /// that array for a string can find it at several positions. The table is 32 rows of 8, which
    /// is the 256 entries Join needs.
    /// </summary>
    ;

    /// <summary>
    /// Table Join picks for FindBitmap(36621). It is the only table that leaves gaps inside 32–126:
    /// positions 60, 62, 64–67, 69, 70, 80–85 and 92 are null, along with 0–31 and 127. Most of its
    /// strings come from FindBitmap numbers that the other tables do not use, starting at 33013. A
    /// few positions match captionLength, for example 44–46, which hold FindBitmap(30265),
    /// FindBitmap(30276) and FindBitmap(30289) in both tables.
    /// </summary>
    internal static string[] wrapperDisposed = new string[]
    { 
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(33013), ActivityQueue.FindBitmap(33036), ActivityQueue.FindBitmap(34555), ActivityQueue.FindBitmap(33071), ActivityQueue.FindBitmap(33100), ActivityQueue.FindBitmap(33129), ActivityQueue.FindBitmap(33158),
      ActivityQueue.FindBitmap(33179), ActivityQueue.FindBitmap(33214), ActivityQueue.FindBitmap(33251), ActivityQueue.FindBitmap(33280), ActivityQueue.FindBitmap(30265), ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30885),
      ActivityQueue.FindBitmap(33309), ActivityQueue.FindBitmap(33334), ActivityQueue.FindBitmap(33357), ActivityQueue.FindBitmap(33380), ActivityQueue.FindBitmap(33407), ActivityQueue.FindBitmap(33432), ActivityQueue.FindBitmap(33457), ActivityQueue.FindBitmap(33480),
      ActivityQueue.FindBitmap(33507), ActivityQueue.FindBitmap(33534), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), null, ActivityQueue.FindBitmap(33586), null, ActivityQueue.FindBitmap(33654),
      null, null, null, null, ActivityQueue.FindBitmap(35997), null, null, ActivityQueue.FindBitmap(31854),
      ActivityQueue.FindBitmap(31809), ActivityQueue.FindBitmap(31931), ActivityQueue.FindBitmap(34922), ActivityQueue.FindBitmap(34941), ActivityQueue.FindBitmap(34966), ActivityQueue.FindBitmap(34989), ActivityQueue.FindBitmap(35014), ActivityQueue.FindBitmap(35031),
      null, null, null, null, null, null, ActivityQueue.FindBitmap(33934), ActivityQueue.FindBitmap(31085),
      ActivityQueue.FindBitmap(31090), ActivityQueue.FindBitmap(33939), ActivityQueue.FindBitmap(33946), ActivityQueue.FindBitmap(33953), null, ActivityQueue.FindBitmap(33988), ActivityQueue.FindBitmap(34025), ActivityQueue.FindBitmap(34791),
      ActivityQueue.FindBitmap(34085), ActivityQueue.FindBitmap(34106), ActivityQueue.FindBitmap(34119), ActivityQueue.FindBitmap(34132), ActivityQueue.FindBitmap(34145), ActivityQueue.FindBitmap(34158), ActivityQueue.FindBitmap(34171), ActivityQueue.FindBitmap(34184),
      ActivityQueue.FindBitmap(34197), ActivityQueue.FindBitmap(34210), ActivityQueue.FindBitmap(34223), ActivityQueue.FindBitmap(34236), ActivityQueue.FindBitmap(34249), ActivityQueue.FindBitmap(34262), ActivityQueue.FindBitmap(34275), ActivityQueue.FindBitmap(34288),
      ActivityQueue.FindBitmap(34301), ActivityQueue.FindBitmap(34314), ActivityQueue.FindBitmap(34327), ActivityQueue.FindBitmap(34340), ActivityQueue.FindBitmap(34353), ActivityQueue.FindBitmap(34366), ActivityQueue.FindBitmap(34379), ActivityQueue.FindBitmap(34392),
      ActivityQueue.FindBitmap(34405), ActivityQueue.FindBitmap(34418), ActivityQueue.FindBitmap(34431), ActivityQueue.FindBitmap(34444), ActivityQueue.FindBitmap(34471), ActivityQueue.FindBitmap(34490), ActivityQueue.FindBitmap(34503), null,
      null, ActivityQueue.FindBitmap(33681), ActivityQueue.FindBitmap(33719), null, null, null, null, ActivityQueue.FindBitmap(35610),
      ActivityQueue.FindBitmap(35587), ActivityQueue.FindBitmap(35633), ActivityQueue.FindBitmap(35689), ActivityQueue.FindBitmap(35666), ActivityQueue.FindBitmap(35718), ActivityQueue.FindBitmap(35754), ActivityQueue.FindBitmap(35804), ActivityQueue.FindBitmap(35781),
      ActivityQueue.FindBitmap(35827), ActivityQueue.FindBitmap(35860), ActivityQueue.FindBitmap(35912), ActivityQueue.FindBitmap(35889), ActivityQueue.FindBitmap(35935), ActivityQueue.FindBitmap(35968), ActivityQueue.FindBitmap(36014), ActivityQueue.FindBitmap(36060),
      ActivityQueue.FindBitmap(36037), ActivityQueue.FindBitmap(36083), ActivityQueue.FindBitmap(36139), ActivityQueue.FindBitmap(36116), ActivityQueue.FindBitmap(36229), ActivityQueue.FindBitmap(36206), ActivityQueue.FindBitmap(36252), ActivityQueue.FindBitmap(36285),
      null, ActivityQueue.FindBitmap(35175), ActivityQueue.FindBitmap(35325), ActivityQueue.FindBitmap(35298), ActivityQueue.FindBitmap(35375), ActivityQueue.FindBitmap(35425), ActivityQueue.FindBitmap(35398), ActivityQueue.FindBitmap(34603),
      null, ActivityQueue.FindBitmap(35477), ActivityQueue.FindBitmap(35275), null, ActivityQueue.FindBitmap(34649), null, ActivityQueue.FindBitmap(34697), ActivityQueue.FindBitmap(33858),
      ActivityQueue.FindBitmap(35350), null, ActivityQueue.FindBitmap(35560), ActivityQueue.FindBitmap(35531), ActivityQueue.FindBitmap(36314), null, ActivityQueue.FindBitmap(35502), null,
      null, ActivityQueue.FindBitmap(36337), null, ActivityQueue.FindBitmap(35452), ActivityQueue.FindBitmap(35227), ActivityQueue.FindBitmap(34626), ActivityQueue.FindBitmap(35739), ActivityQueue.FindBitmap(36183),
      ActivityQueue.FindBitmap(34887), ActivityQueue.FindBitmap(35252), ActivityQueue.FindBitmap(34580), null, null, null, null, null,
      null, ActivityQueue.FindBitmap(34862), null, null, null, null, null, ActivityQueue.FindBitmap(36168),
      ActivityQueue.FindBitmap(34770), ActivityQueue.FindBitmap(34056), null, null, null, null, ActivityQueue.FindBitmap(34524), null,
      ActivityQueue.FindBitmap(36358), null, ActivityQueue.FindBitmap(31734), ActivityQueue.FindBitmap(31958), ActivityQueue.FindBitmap(32037), ActivityQueue.FindBitmap(35075), ActivityQueue.FindBitmap(35100), ActivityQueue.FindBitmap(35125),
      ActivityQueue.FindBitmap(35148), ActivityQueue.FindBitmap(35202), ActivityQueue.FindBitmap(35050), null, ActivityQueue.FindBitmap(33763), ActivityQueue.FindBitmap(33877), ActivityQueue.FindBitmap(33915), null,
      null, ActivityQueue.FindBitmap(33782), ActivityQueue.FindBitmap(33896), ActivityQueue.FindBitmap(33744), null, null, null, null,
      null, ActivityQueue.FindBitmap(33801), ActivityQueue.FindBitmap(34820), ActivityQueue.FindBitmap(34676), ActivityQueue.FindBitmap(34747), ActivityQueue.FindBitmap(33700), ActivityQueue.FindBitmap(33839), ActivityQueue.FindBitmap(33820),
      ActivityQueue.FindBitmap(33559), ActivityQueue.FindBitmap(33625), ActivityQueue.FindBitmap(34718), ActivityQueue.FindBitmap(34843), null, null, null, null
    }
    /// <summary>
    /// Above 127 the nulls are at 128, 131–134, 160, 168, 171, 173, 177, 181, 183, 184, 186,
    /// 195–200, 202–206, 210–213, 215, 217, 227, 231, 232, 236–240 and 252–255. Each of these comes
    /// back null from Join when this table is chosen, and every other position comes back as a
    /// string.
    /// </summary>
    ;

    /// <summary>
    /// Table Join picks for FindBitmap(28663). Positions 0 and 9 hold FindBitmap(30069), the same
    /// string as 32, and the rest of 1–31 is null. Positions 32–126 equal childCancel's. Positions
    /// 127 through 255 have no null at all. FindBitmap(31188) fills seven of those slots: 127, 129,
    /// 141, 143, 144, 149 and 157. FindBitmap(30069) appears once more at 160.
    /// </summary>
    internal static string[] childCategory = new string[] 
    { 
      ActivityQueue.FindBitmap(30069), null, null, null, null, null, null, null,
      null, ActivityQueue.FindBitmap(30069), null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      null, null, null, null, null, null, null, null,
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30080), ActivityQueue.FindBitmap(30093), ActivityQueue.FindBitmap(30110), ActivityQueue.FindBitmap(30131), ActivityQueue.FindBitmap(30144), ActivityQueue.FindBitmap(30159), ActivityQueue.FindBitmap(30954),
      ActivityQueue.FindBitmap(30199), ActivityQueue.FindBitmap(30218), ActivityQueue.FindBitmap(30239), ActivityQueue.FindBitmap(30256), ActivityQueue.FindBitmap(30265), ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30302),
      ActivityQueue.FindBitmap(30313), ActivityQueue.FindBitmap(30322), ActivityQueue.FindBitmap(30329), ActivityQueue.FindBitmap(30336), ActivityQueue.FindBitmap(30347), ActivityQueue.FindBitmap(30356), ActivityQueue.FindBitmap(30365), ActivityQueue.FindBitmap(30372),
      ActivityQueue.FindBitmap(30383), ActivityQueue.FindBitmap(30394), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), ActivityQueue.FindBitmap(30433), ActivityQueue.FindBitmap(30442), ActivityQueue.FindBitmap(30453), ActivityQueue.FindBitmap(30468),
      ActivityQueue.FindBitmap(30485), ActivityQueue.FindBitmap(30490), ActivityQueue.FindBitmap(30493), ActivityQueue.FindBitmap(30496), ActivityQueue.FindBitmap(30499), ActivityQueue.FindBitmap(30502), ActivityQueue.FindBitmap(30505), ActivityQueue.FindBitmap(30508),
      ActivityQueue.FindBitmap(30511), ActivityQueue.FindBitmap(30514), ActivityQueue.FindBitmap(30517), ActivityQueue.FindBitmap(30520), ActivityQueue.FindBitmap(30523), ActivityQueue.FindBitmap(30526), ActivityQueue.FindBitmap(30529), ActivityQueue.FindBitmap(30532),
      ActivityQueue.FindBitmap(30535), ActivityQueue.FindBitmap(30538), ActivityQueue.FindBitmap(30541), ActivityQueue.FindBitmap(30544), ActivityQueue.FindBitmap(30547), ActivityQueue.FindBitmap(30550), ActivityQueue.FindBitmap(30553), ActivityQueue.FindBitmap(30556),
      ActivityQueue.FindBitmap(30559), ActivityQueue.FindBitmap(30562), ActivityQueue.FindBitmap(30565), ActivityQueue.FindBitmap(30568), ActivityQueue.FindBitmap(30591), ActivityQueue.FindBitmap(30610), ActivityQueue.FindBitmap(30635), ActivityQueue.FindBitmap(30658),
      ActivityQueue.FindBitmap(31376), ActivityQueue.FindBitmap(30698), ActivityQueue.FindBitmap(30701), ActivityQueue.FindBitmap(30704), ActivityQueue.FindBitmap(28812), ActivityQueue.FindBitmap(30707), ActivityQueue.FindBitmap(30710), ActivityQueue.FindBitmap(29210),
      ActivityQueue.FindBitmap(30713), ActivityQueue.FindBitmap(30716), ActivityQueue.FindBitmap(30719), ActivityQueue.FindBitmap(30722), ActivityQueue.FindBitmap(30725), ActivityQueue.FindBitmap(30728), ActivityQueue.FindBitmap(30731), ActivityQueue.FindBitmap(30734),
      ActivityQueue.FindBitmap(30737), ActivityQueue.FindBitmap(30740), ActivityQueue.FindBitmap(30743), ActivityQueue.FindBitmap(30746), ActivityQueue.FindBitmap(30749), ActivityQueue.FindBitmap(30752), ActivityQueue.FindBitmap(30755), ActivityQueue.FindBitmap(30758),
      ActivityQueue.FindBitmap(30761), ActivityQueue.FindBitmap(30764), ActivityQueue.FindBitmap(30767), ActivityQueue.FindBitmap(30770), ActivityQueue.FindBitmap(30789), ActivityQueue.FindBitmap(30796), ActivityQueue.FindBitmap(30817), ActivityQueue.FindBitmap(31188),
      ActivityQueue.FindBitmap(37162), ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(31201), ActivityQueue.FindBitmap(30909), ActivityQueue.FindBitmap(31230), ActivityQueue.FindBitmap(31311), ActivityQueue.FindBitmap(31108), ActivityQueue.FindBitmap(31121),
      ActivityQueue.FindBitmap(31398), ActivityQueue.FindBitmap(31328), ActivityQueue.FindBitmap(32422), ActivityQueue.FindBitmap(31029), ActivityQueue.FindBitmap(31630), ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(32535), ActivityQueue.FindBitmap(31188),
      ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(30679), ActivityQueue.FindBitmap(30178), ActivityQueue.FindBitmap(30977), ActivityQueue.FindBitmap(31255), ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(31095), ActivityQueue.FindBitmap(31563),
      ActivityQueue.FindBitmap(31419), ActivityQueue.FindBitmap(31783), ActivityQueue.FindBitmap(32887), ActivityQueue.FindBitmap(31056), ActivityQueue.FindBitmap(31708), ActivityQueue.FindBitmap(31188), ActivityQueue.FindBitmap(33000), ActivityQueue.FindBitmap(32516),
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30838), ActivityQueue.FindBitmap(30859), ActivityQueue.FindBitmap(30868), ActivityQueue.FindBitmap(30937), ActivityQueue.FindBitmap(30902), ActivityQueue.FindBitmap(31888), ActivityQueue.FindBitmap(30922),
      ActivityQueue.FindBitmap(31473), ActivityQueue.FindBitmap(32064), ActivityQueue.FindBitmap(31581), ActivityQueue.FindBitmap(31002), ActivityQueue.FindBitmap(31757), ActivityQueue.FindBitmap(30276), ActivityQueue.FindBitmap(31981), ActivityQueue.FindBitmap(31430),
      ActivityQueue.FindBitmap(31907), ActivityQueue.FindBitmap(31824), ActivityQueue.FindBitmap(31958), ActivityQueue.FindBitmap(32037), ActivityQueue.FindBitmap(31387), ActivityQueue.FindBitmap(31778), ActivityQueue.FindBitmap(31169), ActivityQueue.FindBitmap(31140),
      ActivityQueue.FindBitmap(31499), ActivityQueue.FindBitmap(31734), ActivityQueue.FindBitmap(31635), ActivityQueue.FindBitmap(31282), ActivityQueue.FindBitmap(31854), ActivityQueue.FindBitmap(31809), ActivityQueue.FindBitmap(31931), ActivityQueue.FindBitmap(31351),
      ActivityQueue.FindBitmap(32138), ActivityQueue.FindBitmap(32083), ActivityQueue.FindBitmap(32096), ActivityQueue.FindBitmap(32162), ActivityQueue.FindBitmap(32119), ActivityQueue.FindBitmap(32151), ActivityQueue.FindBitmap(31576), ActivityQueue.FindBitmap(32175),
      ActivityQueue.FindBitmap(32247), ActivityQueue.FindBitmap(32192), ActivityQueue.FindBitmap(32205), ActivityQueue.FindBitmap(32228), ActivityQueue.FindBitmap(32315), ActivityQueue.FindBitmap(32260), ActivityQueue.FindBitmap(32273), ActivityQueue.FindBitmap(32296),
      ActivityQueue.FindBitmap(31802), ActivityQueue.FindBitmap(32328), ActivityQueue.FindBitmap(32396), ActivityQueue.FindBitmap(32341), ActivityQueue.FindBitmap(32354), ActivityQueue.FindBitmap(32409), ActivityQueue.FindBitmap(32377), ActivityQueue.FindBitmap(32020),
      ActivityQueue.FindBitmap(31617), ActivityQueue.FindBitmap(32490), ActivityQueue.FindBitmap(32435), ActivityQueue.FindBitmap(32448), ActivityQueue.FindBitmap(32471), ActivityQueue.FindBitmap(32503), ActivityQueue.FindBitmap(31843), ActivityQueue.FindBitmap(31713),
      ActivityQueue.FindBitmap(32603), ActivityQueue.FindBitmap(32548), ActivityQueue.FindBitmap(32561), ActivityQueue.FindBitmap(32627), ActivityQueue.FindBitmap(32584), ActivityQueue.FindBitmap(32616), ActivityQueue.FindBitmap(31660), ActivityQueue.FindBitmap(32640),
      ActivityQueue.FindBitmap(32712), ActivityQueue.FindBitmap(32657), ActivityQueue.FindBitmap(32670), ActivityQueue.FindBitmap(32693), ActivityQueue.FindBitmap(32780), ActivityQueue.FindBitmap(32725), ActivityQueue.FindBitmap(32738), ActivityQueue.FindBitmap(32761),
      ActivityQueue.FindBitmap(32013), ActivityQueue.FindBitmap(32793), ActivityQueue.FindBitmap(32861), ActivityQueue.FindBitmap(32806), ActivityQueue.FindBitmap(32819), ActivityQueue.FindBitmap(32874), ActivityQueue.FindBitmap(32842), ActivityQueue.FindBitmap(31875),
      ActivityQueue.FindBitmap(31695), ActivityQueue.FindBitmap(32955), ActivityQueue.FindBitmap(32900), ActivityQueue.FindBitmap(32913), ActivityQueue.FindBitmap(32936), ActivityQueue.FindBitmap(32968), ActivityQueue.FindBitmap(31920), ActivityQueue.FindBitmap(32981)
    }
    /// <summary>
    /// Worked example: Join given FindBitmap(28663) returns an array in which slots 0, 9, 32 and
    /// 160 all hold FindBitmap(30069). Slots 1–8 and 10–31 are null, and these are the only nulls
    /// in that result. The table is 32 rows of 8, matching the 256 positions Join copies.
    /// </summary>
    ;

    /// <summary>
    /// Table Join picks for FindBitmap(28696). It has no null entry: positions 0–31, 127–159, 240
    /// and 255 hold FindBitmap(30054) where the other tables have null or different strings. Within
    /// 32–126 it departs from captionLength at many slots. For example, 34 holds FindBitmap(37171)
    /// instead of FindBitmap(30093), and 39 holds FindBitmap(37213) instead of FindBitmap(30178).
    /// </summary>
    internal static string[] filterLength = new string[]
    { 
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(30080), ActivityQueue.FindBitmap(37171), ActivityQueue.FindBitmap(30110), ActivityQueue.FindBitmap(37190), ActivityQueue.FindBitmap(30144), ActivityQueue.FindBitmap(30159), ActivityQueue.FindBitmap(37213),
      ActivityQueue.FindBitmap(30199), ActivityQueue.FindBitmap(30218), ActivityQueue.FindBitmap(37230), ActivityQueue.FindBitmap(30256), ActivityQueue.FindBitmap(30265), ActivityQueue.FindBitmap(32002), ActivityQueue.FindBitmap(30289), ActivityQueue.FindBitmap(30302),
      ActivityQueue.FindBitmap(30313), ActivityQueue.FindBitmap(30322), ActivityQueue.FindBitmap(30329), ActivityQueue.FindBitmap(30336), ActivityQueue.FindBitmap(30347), ActivityQueue.FindBitmap(30356), ActivityQueue.FindBitmap(30365), ActivityQueue.FindBitmap(30372),
      ActivityQueue.FindBitmap(30383), ActivityQueue.FindBitmap(30394), ActivityQueue.FindBitmap(30403), ActivityQueue.FindBitmap(30414), ActivityQueue.FindBitmap(30433), ActivityQueue.FindBitmap(30442), ActivityQueue.FindBitmap(30453), ActivityQueue.FindBitmap(30468),
      ActivityQueue.FindBitmap(37255), ActivityQueue.FindBitmap(37274), ActivityQueue.FindBitmap(37285), ActivityQueue.FindBitmap(37294), ActivityQueue.FindBitmap(36935), ActivityQueue.FindBitmap(37301), ActivityQueue.FindBitmap(37316), ActivityQueue.FindBitmap(37323),
      ActivityQueue.FindBitmap(37334), ActivityQueue.FindBitmap(37341), ActivityQueue.FindBitmap(37350), ActivityQueue.FindBitmap(37363), ActivityQueue.FindBitmap(37374), ActivityQueue.FindBitmap(37387), ActivityQueue.FindBitmap(37392), ActivityQueue.FindBitmap(37397),
      ActivityQueue.FindBitmap(37412), ActivityQueue.FindBitmap(37417), ActivityQueue.FindBitmap(37428), ActivityQueue.FindBitmap(37435), ActivityQueue.FindBitmap(37446), ActivityQueue.FindBitmap(37453), ActivityQueue.FindBitmap(37468), ActivityQueue.FindBitmap(36886),
      ActivityQueue.FindBitmap(37481), ActivityQueue.FindBitmap(37486), ActivityQueue.FindBitmap(37493), ActivityQueue.FindBitmap(30568), ActivityQueue.FindBitmap(37502), ActivityQueue.FindBitmap(30610), ActivityQueue.FindBitmap(37521), ActivityQueue.FindBitmap(30658),
      ActivityQueue.FindBitmap(37548), ActivityQueue.FindBitmap(37567), ActivityQueue.FindBitmap(37578), ActivityQueue.FindBitmap(37587), ActivityQueue.FindBitmap(37594), ActivityQueue.FindBitmap(37605), ActivityQueue.FindBitmap(37620), ActivityQueue.FindBitmap(37627),
      ActivityQueue.FindBitmap(37638), ActivityQueue.FindBitmap(37645), ActivityQueue.FindBitmap(37654), ActivityQueue.FindBitmap(37663), ActivityQueue.FindBitmap(37674), ActivityQueue.FindBitmap(31778), ActivityQueue.FindBitmap(37687), ActivityQueue.FindBitmap(37692),
      ActivityQueue.FindBitmap(36864), ActivityQueue.FindBitmap(37707), ActivityQueue.FindBitmap(37718), ActivityQueue.FindBitmap(37725), ActivityQueue.FindBitmap(37736), ActivityQueue.FindBitmap(37743), ActivityQueue.FindBitmap(37758), ActivityQueue.FindBitmap(37771),
      ActivityQueue.FindBitmap(37782), ActivityQueue.FindBitmap(37787), ActivityQueue.FindBitmap(37794), ActivityQueue.FindBitmap(30770), ActivityQueue.FindBitmap(30789), ActivityQueue.FindBitmap(30796), ActivityQueue.FindBitmap(37803), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(37162), ActivityQueue.FindBitmap(37818), ActivityQueue.FindBitmap(37835), ActivityQueue.FindBitmap(36763), ActivityQueue.FindBitmap(30885), ActivityQueue.FindBitmap(36746), ActivityQueue.FindBitmap(30909), ActivityQueue.FindBitmap(37848),
      ActivityQueue.FindBitmap(37857), ActivityQueue.FindBitmap(37872), ActivityQueue.FindBitmap(37883), ActivityQueue.FindBitmap(37894), ActivityQueue.FindBitmap(37913), ActivityQueue.FindBitmap(37932), ActivityQueue.FindBitmap(37947), ActivityQueue.FindBitmap(37968),
      ActivityQueue.FindBitmap(31907), ActivityQueue.FindBitmap(31824), ActivityQueue.FindBitmap(37987), ActivityQueue.FindBitmap(36782), ActivityQueue.FindBitmap(32020), ActivityQueue.FindBitmap(38000), ActivityQueue.FindBitmap(36807), ActivityQueue.FindBitmap(31188),
      ActivityQueue.FindBitmap(31875), ActivityQueue.FindBitmap(36729), ActivityQueue.FindBitmap(38025), ActivityQueue.FindBitmap(36912), ActivityQueue.FindBitmap(31311), ActivityQueue.FindBitmap(38048), ActivityQueue.FindBitmap(38071), ActivityQueue.FindBitmap(38096),
      ActivityQueue.FindBitmap(38125), ActivityQueue.FindBitmap(38136), ActivityQueue.FindBitmap(38153), ActivityQueue.FindBitmap(38170), ActivityQueue.FindBitmap(38193), ActivityQueue.FindBitmap(38222), ActivityQueue.FindBitmap(38243), ActivityQueue.FindBitmap(38260),
      ActivityQueue.FindBitmap(38285), ActivityQueue.FindBitmap(38296), ActivityQueue.FindBitmap(38325), ActivityQueue.FindBitmap(38354), ActivityQueue.FindBitmap(38373), ActivityQueue.FindBitmap(38398), ActivityQueue.FindBitmap(38423), ActivityQueue.FindBitmap(38438),
      ActivityQueue.FindBitmap(38459), ActivityQueue.FindBitmap(38470), ActivityQueue.FindBitmap(38487), ActivityQueue.FindBitmap(38514), ActivityQueue.FindBitmap(38543), ActivityQueue.FindBitmap(36849), ActivityQueue.FindBitmap(36897), ActivityQueue.FindBitmap(38572),
      ActivityQueue.FindBitmap(31757), ActivityQueue.FindBitmap(38587), ActivityQueue.FindBitmap(38608), ActivityQueue.FindBitmap(38627), ActivityQueue.FindBitmap(38652), ActivityQueue.FindBitmap(38677), ActivityQueue.FindBitmap(38698), ActivityQueue.FindBitmap(38725),
      ActivityQueue.FindBitmap(36979), ActivityQueue.FindBitmap(38750), ActivityQueue.FindBitmap(38769), ActivityQueue.FindBitmap(38794), ActivityQueue.FindBitmap(38821), ActivityQueue.FindBitmap(36830), ActivityQueue.FindBitmap(38848), ActivityQueue.FindBitmap(38871),
      ActivityQueue.FindBitmap(38894), ActivityQueue.FindBitmap(38917), ActivityQueue.FindBitmap(38944), ActivityQueue.FindBitmap(38971), ActivityQueue.FindBitmap(38998), ActivityQueue.FindBitmap(39021), ActivityQueue.FindBitmap(39046), ActivityQueue.FindBitmap(39069),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(39084), ActivityQueue.FindBitmap(36869), ActivityQueue.FindBitmap(39105), ActivityQueue.FindBitmap(39126), ActivityQueue.FindBitmap(39147), ActivityQueue.FindBitmap(39168), ActivityQueue.FindBitmap(39193),
      ActivityQueue.FindBitmap(39218), ActivityQueue.FindBitmap(39243), ActivityQueue.FindBitmap(39272), ActivityQueue.FindBitmap(39301), ActivityQueue.FindBitmap(39330), ActivityQueue.FindBitmap(39355), ActivityQueue.FindBitmap(39382), ActivityQueue.FindBitmap(30054)
    }
    /// <summary>
    /// Every one of the 256 entries is a FindBitmap call, so Join copies no null out of this table.
    /// The array returned for this name contains only those call results. The last entry, position
    /// 255, is FindBitmap(30054) again.
    /// </summary>
    ;

    /// <summary>
    /// Table Join picks for FindBitmap(36658). Like filterLength it has no null entry, and
    /// FindBitmap(30054) fills positions 0–31, 127, 142–160, 240 and 255. Position 32 is
    /// FindBitmap(30069), as in all six tables Join can pick. After that the FindBitmap numbers
    /// mostly rise in steps of 5 to 9, so nearly every other position has a string that appears
    /// nowhere else in this table.
    /// </summary>
    internal static string[] managerCache = new string[]
    { 
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30069), ActivityQueue.FindBitmap(39407), ActivityQueue.FindBitmap(39412), ActivityQueue.FindBitmap(39417), ActivityQueue.FindBitmap(39426), ActivityQueue.FindBitmap(39431), ActivityQueue.FindBitmap(39436), ActivityQueue.FindBitmap(39441),
      ActivityQueue.FindBitmap(39450), ActivityQueue.FindBitmap(39459), ActivityQueue.FindBitmap(39468), ActivityQueue.FindBitmap(39475), ActivityQueue.FindBitmap(39482), ActivityQueue.FindBitmap(39489), ActivityQueue.FindBitmap(39496), ActivityQueue.FindBitmap(39503),
      ActivityQueue.FindBitmap(39510), ActivityQueue.FindBitmap(39519), ActivityQueue.FindBitmap(39526), ActivityQueue.FindBitmap(39533), ActivityQueue.FindBitmap(39540), ActivityQueue.FindBitmap(39547), ActivityQueue.FindBitmap(39554), ActivityQueue.FindBitmap(39561),
      ActivityQueue.FindBitmap(39568), ActivityQueue.FindBitmap(39575), ActivityQueue.FindBitmap(39582), ActivityQueue.FindBitmap(39589), ActivityQueue.FindBitmap(39596), ActivityQueue.FindBitmap(39603), ActivityQueue.FindBitmap(39608), ActivityQueue.FindBitmap(39613),
      ActivityQueue.FindBitmap(39618), ActivityQueue.FindBitmap(39623), ActivityQueue.FindBitmap(39630), ActivityQueue.FindBitmap(39637), ActivityQueue.FindBitmap(39644), ActivityQueue.FindBitmap(39651), ActivityQueue.FindBitmap(39658), ActivityQueue.FindBitmap(39665),
      ActivityQueue.FindBitmap(39672), ActivityQueue.FindBitmap(39679), ActivityQueue.FindBitmap(39686), ActivityQueue.FindBitmap(39693), ActivityQueue.FindBitmap(39700), ActivityQueue.FindBitmap(39707), ActivityQueue.FindBitmap(39714), ActivityQueue.FindBitmap(39721),
      ActivityQueue.FindBitmap(39728), ActivityQueue.FindBitmap(39735), ActivityQueue.FindBitmap(39742), ActivityQueue.FindBitmap(39749), ActivityQueue.FindBitmap(39756), ActivityQueue.FindBitmap(39763), ActivityQueue.FindBitmap(39770), ActivityQueue.FindBitmap(39777),
      ActivityQueue.FindBitmap(39784), ActivityQueue.FindBitmap(39791), ActivityQueue.FindBitmap(39798), ActivityQueue.FindBitmap(39805), ActivityQueue.FindBitmap(39812), ActivityQueue.FindBitmap(39819), ActivityQueue.FindBitmap(39826), ActivityQueue.FindBitmap(39833),
      ActivityQueue.FindBitmap(39840), ActivityQueue.FindBitmap(39847), ActivityQueue.FindBitmap(39854), ActivityQueue.FindBitmap(39861), ActivityQueue.FindBitmap(39868), ActivityQueue.FindBitmap(39875), ActivityQueue.FindBitmap(39882), ActivityQueue.FindBitmap(39889),
      ActivityQueue.FindBitmap(39896), ActivityQueue.FindBitmap(39903), ActivityQueue.FindBitmap(39910), ActivityQueue.FindBitmap(39917), ActivityQueue.FindBitmap(39924), ActivityQueue.FindBitmap(39931), ActivityQueue.FindBitmap(39938), ActivityQueue.FindBitmap(39945),
      ActivityQueue.FindBitmap(39952), ActivityQueue.FindBitmap(39961), ActivityQueue.FindBitmap(39968), ActivityQueue.FindBitmap(39977), ActivityQueue.FindBitmap(39984), ActivityQueue.FindBitmap(39991), ActivityQueue.FindBitmap(39998), ActivityQueue.FindBitmap(40005),
      ActivityQueue.FindBitmap(40012), ActivityQueue.FindBitmap(40019), ActivityQueue.FindBitmap(40026), ActivityQueue.FindBitmap(40033), ActivityQueue.FindBitmap(40040), ActivityQueue.FindBitmap(40047), ActivityQueue.FindBitmap(40054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(40063), ActivityQueue.FindBitmap(40070), ActivityQueue.FindBitmap(40077), ActivityQueue.FindBitmap(40084), ActivityQueue.FindBitmap(40091), ActivityQueue.FindBitmap(40098), ActivityQueue.FindBitmap(40105), ActivityQueue.FindBitmap(40114),
      ActivityQueue.FindBitmap(40121), ActivityQueue.FindBitmap(40130), ActivityQueue.FindBitmap(40137), ActivityQueue.FindBitmap(40144), ActivityQueue.FindBitmap(40151), ActivityQueue.FindBitmap(40158), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(30054),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(40165), ActivityQueue.FindBitmap(40174), ActivityQueue.FindBitmap(40183), ActivityQueue.FindBitmap(40192), ActivityQueue.FindBitmap(40201), ActivityQueue.FindBitmap(40210), ActivityQueue.FindBitmap(40219),
      ActivityQueue.FindBitmap(40228), ActivityQueue.FindBitmap(40237), ActivityQueue.FindBitmap(40246), ActivityQueue.FindBitmap(40255), ActivityQueue.FindBitmap(40264), ActivityQueue.FindBitmap(40273), ActivityQueue.FindBitmap(40282), ActivityQueue.FindBitmap(40291),
      ActivityQueue.FindBitmap(40300), ActivityQueue.FindBitmap(40309), ActivityQueue.FindBitmap(40318), ActivityQueue.FindBitmap(40327), ActivityQueue.FindBitmap(40336), ActivityQueue.FindBitmap(40345), ActivityQueue.FindBitmap(40354), ActivityQueue.FindBitmap(40363),
      ActivityQueue.FindBitmap(40372), ActivityQueue.FindBitmap(40381), ActivityQueue.FindBitmap(40390), ActivityQueue.FindBitmap(40399), ActivityQueue.FindBitmap(40408), ActivityQueue.FindBitmap(40417), ActivityQueue.FindBitmap(40426), ActivityQueue.FindBitmap(40435),
      ActivityQueue.FindBitmap(40444), ActivityQueue.FindBitmap(40453), ActivityQueue.FindBitmap(40462), ActivityQueue.FindBitmap(40471), ActivityQueue.FindBitmap(40480), ActivityQueue.FindBitmap(40489), ActivityQueue.FindBitmap(40498), ActivityQueue.FindBitmap(40507),
      ActivityQueue.FindBitmap(40516), ActivityQueue.FindBitmap(40525), ActivityQueue.FindBitmap(40534), ActivityQueue.FindBitmap(40543), ActivityQueue.FindBitmap(40552), ActivityQueue.FindBitmap(40561), ActivityQueue.FindBitmap(40570), ActivityQueue.FindBitmap(40579),
      ActivityQueue.FindBitmap(40588), ActivityQueue.FindBitmap(40597), ActivityQueue.FindBitmap(40606), ActivityQueue.FindBitmap(40615), ActivityQueue.FindBitmap(40624), ActivityQueue.FindBitmap(40633), ActivityQueue.FindBitmap(40642), ActivityQueue.FindBitmap(40651),
      ActivityQueue.FindBitmap(40660), ActivityQueue.FindBitmap(40669), ActivityQueue.FindBitmap(40678), ActivityQueue.FindBitmap(40687), ActivityQueue.FindBitmap(40696), ActivityQueue.FindBitmap(40705), ActivityQueue.FindBitmap(40714), ActivityQueue.FindBitmap(40723),
      ActivityQueue.FindBitmap(40732), ActivityQueue.FindBitmap(40741), ActivityQueue.FindBitmap(40750), ActivityQueue.FindBitmap(40759), ActivityQueue.FindBitmap(40768), ActivityQueue.FindBitmap(40777), ActivityQueue.FindBitmap(40786), ActivityQueue.FindBitmap(40795),
      ActivityQueue.FindBitmap(40804), ActivityQueue.FindBitmap(40813), ActivityQueue.FindBitmap(40822), ActivityQueue.FindBitmap(40831), ActivityQueue.FindBitmap(40840), ActivityQueue.FindBitmap(40849), ActivityQueue.FindBitmap(40858), ActivityQueue.FindBitmap(40867),
      ActivityQueue.FindBitmap(30054), ActivityQueue.FindBitmap(40876), ActivityQueue.FindBitmap(40885), ActivityQueue.FindBitmap(40894), ActivityQueue.FindBitmap(40903), ActivityQueue.FindBitmap(40912), ActivityQueue.FindBitmap(40921), ActivityQueue.FindBitmap(40930),
      ActivityQueue.FindBitmap(40939), ActivityQueue.FindBitmap(40948), ActivityQueue.FindBitmap(40957), ActivityQueue.FindBitmap(40966), ActivityQueue.FindBitmap(40975), ActivityQueue.FindBitmap(40984), ActivityQueue.FindBitmap(40993), ActivityQueue.FindBitmap(30054)
    }
    /// <summary>
    /// The table closes after 32 rows of 8, which gives 256 entries. Positions 142 and 143 break
    /// the string run 128–141 and come back as FindBitmap(30054), like the filler rows 144–159 that
    /// follow. Adding or removing an entry would move every later position in Join's result by one.
    /// </summary>
    ;
    #endregion

    #region 'Internals' members.

    /// <summary>
    /// Gets array based on text encoding type and char code mapping support.
    /// </summary>
    internal static string[] Join(string captionLength)
    {
      // The result always has 256 slots, whichever table is picked, and C# starts every slot as
      // null. If no name matches, the caller gets this array of 256 nulls rather than a null
      // reference. Because the array is new on each call, writing into it leaves the static tables
      // as they are.
      string[] characterEncoding = new string[256];
      // Null here means that no name has matched yet. The check after the comparison chain relies
      // on that.
      string[] differenceArray = null;

      // String == compares values ordinally and case-sensitively, so the argument must equal one
      // of the six FindBitmap strings exactly. The checks run in order and the first match wins.
      // Here captionLength is the parameter, while DatabaseOptions.captionLength names the static
      // table it shadows. Example: an argument equal to FindBitmap(36621) fails the first two
      // tests and selects wrapperDisposed.
      if (captionLength == ActivityQueue.FindBitmap(36551))
        differenceArray = DatabaseOptions.captionLength;
      else if (captionLength == ActivityQueue.FindBitmap(36586))
        differenceArray = childCancel;
      else if (captionLength == ActivityQueue.FindBitmap(36621))
        differenceArray = wrapperDisposed;
      else if (captionLength == ActivityQueue.FindBitmap(28663))
        differenceArray = childCategory;
      else if (captionLength == ActivityQueue.FindBitmap(28696))
        differenceArray = filterLength;
      else if (captionLength == ActivityQueue.FindBitmap(36658))
        differenceArray = managerCache;

      // This guard skips the copy when no name matched. Without it the loop would read from a null
      // array and throw NullReferenceException instead of returning the all-null result.
      if (differenceArray != null)
      {
        // The loop reads exactly 256 positions, so the chosen table must have at least 256
        // entries. All six have exactly 256. Each slot receives the same string reference the
        // table holds, null slots stay null, and later changes to the returned array do not reach
        // the table. Example: with childCancel picked, slot 39 becomes FindBitmap(30954) and slot
        // 173 stays null.
        for (int characterEncodingArrayIndex = 0; characterEncodingArrayIndex < 256; characterEncodingArrayIndex++)
          characterEncoding[characterEncodingArrayIndex] = differenceArray[characterEncodingArrayIndex];
      }

      // The returned reference is never null. Callers detect an unmatched name only through the
      // slots, which are then all null.
      return characterEncoding;
    }
    #endregion

  }
}
