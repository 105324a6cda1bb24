/*
 * Sets two fixed numbers on each new ActionEditor and provides two static builders that each fill
 * a string-to-int lookup table. Both builders call TextFile.OrderCondition with the same sequence
 * of 223 integer arguments. They use each returned string as a key, paired with its zero-based
 * position in the call order, from 0 to 222. One table goes into dataID and the other into
 * captionSet, so they start with identical contents but are separate objects. Each builder
 * replaces its field with a brand-new dictionary, so a reader of that field sees whatever the most
 * recent call built.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class ActionEditor:EditorToken
    {
        #region Constructors
        /// <summary>
        /// Each new instance starts with lineCollection at 2048 and PrintDialog at 256, and nothing
        /// else happens here. In particular, constructing an ActionEditor does not build dataID or
        /// captionSet; those tables exist only after AttachPartition or CleanRegistry has run.
        /// </summary>
        internal ActionEditor()
        {
            // The two assignments are independent and neither reads the other, so swapping their
            // order changes nothing.
            lineCollection = 2048;
            PrintDialog = 256;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Rebuilds the static dataID table in two stages. First it creates a new Dictionary and
        /// stores it in the field. Then it makes 223 indexer writes, each adding a new entry or
        /// overwriting an existing one. Because the method is static and writes only to static
        /// state, every ActionEditor instance shares the one table it produces.
        /// </summary>
        private static void AttachPartition()
        {
            // Creating a new dictionary here drops whatever dataID held before, and any reference
            // to the old dictionary still sees the old entries. The default string comparer is
            // used, so keys match exactly and case-sensitively; a lookup that differs only in
            // letter case finds no entry.
            dataID = new Dictionary<string, int>();
            // Each write pairs the string returned for one integer argument with the write's
            // zero-based position. Here the result for 30031 gets 0, and the last write, for
            // 32922, gets 222. The indexer is used rather than Add, so a key that is already
            // present is overwritten instead of raising an ArgumentException. A null key would
            // still throw ArgumentNullException from the dictionary.
            dataID[TextFile.OrderCondition(30031)]=0;
            dataID[TextFile.OrderCondition(30042)]=1;
            dataID[TextFile.OrderCondition(30055)]=2;
            dataID[TextFile.OrderCondition(30072)]=3;
            dataID[TextFile.OrderCondition(30093)]=4;
            dataID[TextFile.OrderCondition(30106)]=5;
            dataID[TextFile.OrderCondition(30121)]=6;
            dataID[TextFile.OrderCondition(30895)]=7;
            dataID[TextFile.OrderCondition(30161)]=8;
            dataID[TextFile.OrderCondition(30180)]=9;
            dataID[TextFile.OrderCondition(30201)]=10;
            dataID[TextFile.OrderCondition(30218)]=11;
            dataID[TextFile.OrderCondition(30227)]=12;
            dataID[TextFile.OrderCondition(30238)]=13;
            dataID[TextFile.OrderCondition(30251)]=14;
            dataID[TextFile.OrderCondition(30264)]=15;
            dataID[TextFile.OrderCondition(30275)]=16;
            dataID[TextFile.OrderCondition(30284)]=17;
            dataID[TextFile.OrderCondition(30291)]=18;
            dataID[TextFile.OrderCondition(30298)]=19;
            dataID[TextFile.OrderCondition(30309)]=20;
            dataID[TextFile.OrderCondition(30318)]=21;
            dataID[TextFile.OrderCondition(30327)]=22;
            dataID[TextFile.OrderCondition(30334)]=23;
            dataID[TextFile.OrderCondition(30345)]=24;
            dataID[TextFile.OrderCondition(30356)]=25;
            dataID[TextFile.OrderCondition(30365)]=26;
            dataID[TextFile.OrderCondition(30376)]=27;
            dataID[TextFile.OrderCondition(30395)]=28;
            dataID[TextFile.OrderCondition(30404)]=29;
            dataID[TextFile.OrderCondition(30415)]=30;
            dataID[TextFile.OrderCondition(30430)]=31;
            dataID[TextFile.OrderCondition(30447)]=32;
            // From here through the write for value 55, the arguments rise in steps of three
            // (30452, 30455, up to 30518). They map to the consecutive values 33 through 55.
            dataID[TextFile.OrderCondition(30452)]=33;
            dataID[TextFile.OrderCondition(30455)]=34;
            dataID[TextFile.OrderCondition(30458)]=35;
            dataID[TextFile.OrderCondition(30461)]=36;
            dataID[TextFile.OrderCondition(30464)]=37;
            dataID[TextFile.OrderCondition(30467)]=38;
            dataID[TextFile.OrderCondition(30470)]=39;
            dataID[TextFile.OrderCondition(30473)]=40;
            dataID[TextFile.OrderCondition(30476)]=41;
            dataID[TextFile.OrderCondition(30479)]=42;
            dataID[TextFile.OrderCondition(30482)]=43;
            dataID[TextFile.OrderCondition(30485)]=44;
            dataID[TextFile.OrderCondition(30488)]=45;
            dataID[TextFile.OrderCondition(30491)]=46;
            dataID[TextFile.OrderCondition(30494)]=47;
            dataID[TextFile.OrderCondition(30497)]=48;
            dataID[TextFile.OrderCondition(30500)]=49;
            dataID[TextFile.OrderCondition(30503)]=50;
            dataID[TextFile.OrderCondition(30506)]=51;
            dataID[TextFile.OrderCondition(30509)]=52;
            dataID[TextFile.OrderCondition(30512)]=53;
            dataID[TextFile.OrderCondition(30515)]=54;
            dataID[TextFile.OrderCondition(30518)]=55;
            // The arguments are not kept in ascending order: 29961 sits between 30518 and 30521
            // and receives 56. A key's value therefore comes only from its position in this list,
            // not from the size of its argument.
            dataID[TextFile.OrderCondition(29961)]=56;
            dataID[TextFile.OrderCondition(30521)]=57;
            dataID[TextFile.OrderCondition(30524)]=58;
            dataID[TextFile.OrderCondition(30527)]=59;
            dataID[TextFile.OrderCondition(30550)]=60;
            dataID[TextFile.OrderCondition(30569)]=61;
            dataID[TextFile.OrderCondition(30594)]=62;
            dataID[TextFile.OrderCondition(30617)]=63;
            dataID[TextFile.OrderCondition(31317)]=64;
            dataID[TextFile.OrderCondition(30657)]=65;
            dataID[TextFile.OrderCondition(30660)]=66;
            dataID[TextFile.OrderCondition(29970)]=67;
            // 28759 is the smallest argument in the list, yet it maps to 68. This again shows that
            // value order follows line order.
            dataID[TextFile.OrderCondition(28759)]=68;
            dataID[TextFile.OrderCondition(30663)]=69;
            dataID[TextFile.OrderCondition(30666)]=70;
            dataID[TextFile.OrderCondition(29157)]=71;
            dataID[TextFile.OrderCondition(29979)]=72;
            dataID[TextFile.OrderCondition(30669)]=73;
            dataID[TextFile.OrderCondition(30672)]=74;
            dataID[TextFile.OrderCondition(30675)]=75;
            dataID[TextFile.OrderCondition(29967)]=76;
            // 29964 follows 29967 and gets the next value, 77. Reordering these lines would swap
            // their values, so any stored or compared values would shift.
            dataID[TextFile.OrderCondition(29964)]=77;
            dataID[TextFile.OrderCondition(30678)]=78;
            dataID[TextFile.OrderCondition(30681)]=79;
            dataID[TextFile.OrderCondition(30684)]=80;
            dataID[TextFile.OrderCondition(30687)]=81;
            dataID[TextFile.OrderCondition(30690)]=82;
            dataID[TextFile.OrderCondition(30693)]=83;
            dataID[TextFile.OrderCondition(30696)]=84;
            dataID[TextFile.OrderCondition(30699)]=85;
            dataID[TextFile.OrderCondition(29973)]=86;
            dataID[TextFile.OrderCondition(30702)]=87;
            dataID[TextFile.OrderCondition(30705)]=88;
            dataID[TextFile.OrderCondition(29976)]=89;
            dataID[TextFile.OrderCondition(30708)]=90;
            dataID[TextFile.OrderCondition(30711)]=91;
            dataID[TextFile.OrderCondition(30730)]=92;
            dataID[TextFile.OrderCondition(30737)]=93;
            dataID[TextFile.OrderCondition(30758)]=94;
            // The argument 31129 appears seven times, with the values 95, 97, 109, 111, 112, 117
            // and 125. If OrderCondition returns the same string each time it gets 31129, each
            // later write overwrites the earlier one, and the key ends up holding 125. In that
            // case no key is left holding 95, 97, 109, 111, 112 or 117.
            dataID[TextFile.OrderCondition(31129)]=95;
            // 37103 is the largest argument in the list and maps to 96, right between two writes
            // that use 31129.
            dataID[TextFile.OrderCondition(37103)]=96;
            dataID[TextFile.OrderCondition(31129)]=97;
            dataID[TextFile.OrderCondition(31142)]=98;
            dataID[TextFile.OrderCondition(30850)]=99;
            dataID[TextFile.OrderCondition(31171)]=100;
            dataID[TextFile.OrderCondition(31252)]=101;
            dataID[TextFile.OrderCondition(31049)]=102;
            dataID[TextFile.OrderCondition(31062)]=103;
            dataID[TextFile.OrderCondition(31339)]=104;
            dataID[TextFile.OrderCondition(31269)]=105;
            dataID[TextFile.OrderCondition(32363)]=106;
            dataID[TextFile.OrderCondition(30970)]=107;
            dataID[TextFile.OrderCondition(31571)]=108;
            // Another write with 31129. Under the same condition as before, this value, 109, is
            // later replaced by 111, 112, 117 and finally 125.
            dataID[TextFile.OrderCondition(31129)]=109;
            dataID[TextFile.OrderCondition(32476)]=110;
            dataID[TextFile.OrderCondition(31129)]=111;
            dataID[TextFile.OrderCondition(31129)]=112;
            dataID[TextFile.OrderCondition(30638)]=113;
            dataID[TextFile.OrderCondition(30140)]=114;
            dataID[TextFile.OrderCondition(30918)]=115;
            dataID[TextFile.OrderCondition(31196)]=116;
            dataID[TextFile.OrderCondition(31129)]=117;
            dataID[TextFile.OrderCondition(31036)]=118;
            dataID[TextFile.OrderCondition(31504)]=119;
            dataID[TextFile.OrderCondition(31360)]=120;
            dataID[TextFile.OrderCondition(31724)]=121;
            dataID[TextFile.OrderCondition(32828)]=122;
            dataID[TextFile.OrderCondition(30997)]=123;
            dataID[TextFile.OrderCondition(31649)]=124;
            // This is the last write that uses 31129. If the returned string repeats, 125 is the
            // value that key finally keeps, whatever was written for it above.
            dataID[TextFile.OrderCondition(31129)]=125;
            dataID[TextFile.OrderCondition(32941)]=126;
            dataID[TextFile.OrderCondition(32457)]=127;
            dataID[TextFile.OrderCondition(30779)]=128;
            dataID[TextFile.OrderCondition(30800)]=129;
            dataID[TextFile.OrderCondition(30809)]=130;
            dataID[TextFile.OrderCondition(30878)]=131;
            dataID[TextFile.OrderCondition(30843)]=132;
            dataID[TextFile.OrderCondition(31829)]=133;
            dataID[TextFile.OrderCondition(30863)]=134;
            dataID[TextFile.OrderCondition(31414)]=135;
            dataID[TextFile.OrderCondition(32005)]=136;
            dataID[TextFile.OrderCondition(31522)]=137;
            dataID[TextFile.OrderCondition(30943)]=138;
            dataID[TextFile.OrderCondition(31698)]=139;
            // 30238 was already written with value 13. If the same string comes back, this write
            // moves that key to 140, and no key is left holding 13.
            dataID[TextFile.OrderCondition(30238)]=140;
            dataID[TextFile.OrderCondition(31922)]=141;
            dataID[TextFile.OrderCondition(31371)]=142;
            dataID[TextFile.OrderCondition(31848)]=143;
            dataID[TextFile.OrderCondition(31765)]=144;
            dataID[TextFile.OrderCondition(31899)]=145;
            dataID[TextFile.OrderCondition(31978)]=146;
            dataID[TextFile.OrderCondition(31328)]=147;
            dataID[TextFile.OrderCondition(31719)]=148;
            dataID[TextFile.OrderCondition(31110)]=149;
            dataID[TextFile.OrderCondition(31081)]=150;
            dataID[TextFile.OrderCondition(31440)]=151;
            dataID[TextFile.OrderCondition(31675)]=152;
            dataID[TextFile.OrderCondition(31576)]=153;
            dataID[TextFile.OrderCondition(31223)]=154;
            dataID[TextFile.OrderCondition(31795)]=155;
            dataID[TextFile.OrderCondition(31750)]=156;
            dataID[TextFile.OrderCondition(31872)]=157;
            dataID[TextFile.OrderCondition(31292)]=158;
            dataID[TextFile.OrderCondition(32079)]=159;
            dataID[TextFile.OrderCondition(32024)]=160;
            dataID[TextFile.OrderCondition(32037)]=161;
            dataID[TextFile.OrderCondition(32103)]=162;
            dataID[TextFile.OrderCondition(32060)]=163;
            dataID[TextFile.OrderCondition(32092)]=164;
            dataID[TextFile.OrderCondition(31517)]=165;
            dataID[TextFile.OrderCondition(32116)]=166;
            dataID[TextFile.OrderCondition(32188)]=167;
            dataID[TextFile.OrderCondition(32133)]=168;
            dataID[TextFile.OrderCondition(32146)]=169;
            dataID[TextFile.OrderCondition(32169)]=170;
            dataID[TextFile.OrderCondition(32256)]=171;
            dataID[TextFile.OrderCondition(32201)]=172;
            dataID[TextFile.OrderCondition(32214)]=173;
            dataID[TextFile.OrderCondition(32237)]=174;
            dataID[TextFile.OrderCondition(31743)]=175;
            dataID[TextFile.OrderCondition(32269)]=176;
            dataID[TextFile.OrderCondition(32337)]=177;
            dataID[TextFile.OrderCondition(32282)]=178;
            dataID[TextFile.OrderCondition(32295)]=179;
            dataID[TextFile.OrderCondition(32350)]=180;
            dataID[TextFile.OrderCondition(32318)]=181;
            // In the block running to the end, each value still equals the write's position, so
            // inserting a line anywhere shifts every later value up by one. Removing a line shifts
            // every later value down by one.
            dataID[TextFile.OrderCondition(31961)]=182;
            dataID[TextFile.OrderCondition(31558)]=183;
            dataID[TextFile.OrderCondition(32431)]=184;
            dataID[TextFile.OrderCondition(32376)]=185;
            dataID[TextFile.OrderCondition(32389)]=186;
            dataID[TextFile.OrderCondition(32412)]=187;
            dataID[TextFile.OrderCondition(32444)]=188;
            dataID[TextFile.OrderCondition(31784)]=189;
            dataID[TextFile.OrderCondition(31654)]=190;
            dataID[TextFile.OrderCondition(32544)]=191;
            dataID[TextFile.OrderCondition(32489)]=192;
            dataID[TextFile.OrderCondition(32502)]=193;
            dataID[TextFile.OrderCondition(32568)]=194;
            dataID[TextFile.OrderCondition(32525)]=195;
            dataID[TextFile.OrderCondition(32557)]=196;
            dataID[TextFile.OrderCondition(31601)]=197;
            dataID[TextFile.OrderCondition(32581)]=198;
            dataID[TextFile.OrderCondition(32653)]=199;
            dataID[TextFile.OrderCondition(32598)]=200;
            dataID[TextFile.OrderCondition(32611)]=201;
            dataID[TextFile.OrderCondition(32634)]=202;
            dataID[TextFile.OrderCondition(32721)]=203;
            dataID[TextFile.OrderCondition(32666)]=204;
            dataID[TextFile.OrderCondition(32679)]=205;
            dataID[TextFile.OrderCondition(32702)]=206;
            dataID[TextFile.OrderCondition(31954)]=207;
            dataID[TextFile.OrderCondition(32734)]=208;
            dataID[TextFile.OrderCondition(32802)]=209;
            dataID[TextFile.OrderCondition(32747)]=210;
            dataID[TextFile.OrderCondition(32760)]=211;
            dataID[TextFile.OrderCondition(32815)]=212;
            dataID[TextFile.OrderCondition(32783)]=213;
            dataID[TextFile.OrderCondition(31816)]=214;
            dataID[TextFile.OrderCondition(31636)]=215;
            dataID[TextFile.OrderCondition(32896)]=216;
            dataID[TextFile.OrderCondition(32841)]=217;
            dataID[TextFile.OrderCondition(32854)]=218;
            dataID[TextFile.OrderCondition(32877)]=219;
            dataID[TextFile.OrderCondition(32909)]=220;
            dataID[TextFile.OrderCondition(31861)]=221;
            // The final write gives 222, so the values span 0 to 222. An array indexed by these
            // values needs at least 223 slots. When returned keys repeat, the dictionary's Count
            // is below 223, so Count cannot stand in for the highest value plus one.
            dataID[TextFile.OrderCondition(32922)]=222;
        }
        /// <summary>
        /// Rebuilds the static captionSet table using exactly the same arguments and values, write
        /// for write, as AttachPartition. It writes into a separate Dictionary instance. Changing
        /// one list without the other makes the two tables return different values for the same
        /// key.
        /// </summary>
        private static void CleanRegistry()
        {
            // Storing a new dictionary here drops everything captionSet held before, including
            // entries added by other code since the last rebuild. Code that kept a reference to
            // the old dictionary keeps seeing the old contents.
            captionSet = new Dictionary<string, int>();
            // The nth write here uses the same argument and value as the nth write in
            // AttachPartition. It starts with 30031 mapped to 0, and the string comparison is the
            // default case-sensitive exact match.
            captionSet[TextFile.OrderCondition(30031)]=0;
            captionSet[TextFile.OrderCondition(30042)]=1;
            captionSet[TextFile.OrderCondition(30055)]=2;
            captionSet[TextFile.OrderCondition(30072)]=3;
            captionSet[TextFile.OrderCondition(30093)]=4;
            captionSet[TextFile.OrderCondition(30106)]=5;
            captionSet[TextFile.OrderCondition(30121)]=6;
            captionSet[TextFile.OrderCondition(30895)]=7;
            captionSet[TextFile.OrderCondition(30161)]=8;
            captionSet[TextFile.OrderCondition(30180)]=9;
            captionSet[TextFile.OrderCondition(30201)]=10;
            captionSet[TextFile.OrderCondition(30218)]=11;
            captionSet[TextFile.OrderCondition(30227)]=12;
            captionSet[TextFile.OrderCondition(30238)]=13;
            captionSet[TextFile.OrderCondition(30251)]=14;
            captionSet[TextFile.OrderCondition(30264)]=15;
            captionSet[TextFile.OrderCondition(30275)]=16;
            captionSet[TextFile.OrderCondition(30284)]=17;
            captionSet[TextFile.OrderCondition(30291)]=18;
            captionSet[TextFile.OrderCondition(30298)]=19;
            captionSet[TextFile.OrderCondition(30309)]=20;
            captionSet[TextFile.OrderCondition(30318)]=21;
            captionSet[TextFile.OrderCondition(30327)]=22;
            captionSet[TextFile.OrderCondition(30334)]=23;
            captionSet[TextFile.OrderCondition(30345)]=24;
            captionSet[TextFile.OrderCondition(30356)]=25;
            captionSet[TextFile.OrderCondition(30365)]=26;
            captionSet[TextFile.OrderCondition(30376)]=27;
            captionSet[TextFile.OrderCondition(30395)]=28;
            captionSet[TextFile.OrderCondition(30404)]=29;
            captionSet[TextFile.OrderCondition(30415)]=30;
            captionSet[TextFile.OrderCondition(30430)]=31;
            captionSet[TextFile.OrderCondition(30447)]=32;
            captionSet[TextFile.OrderCondition(30452)]=33;
            captionSet[TextFile.OrderCondition(30455)]=34;
            captionSet[TextFile.OrderCondition(30458)]=35;
            captionSet[TextFile.OrderCondition(30461)]=36;
            captionSet[TextFile.OrderCondition(30464)]=37;
            captionSet[TextFile.OrderCondition(30467)]=38;
            captionSet[TextFile.OrderCondition(30470)]=39;
            captionSet[TextFile.OrderCondition(30473)]=40;
            captionSet[TextFile.OrderCondition(30476)]=41;
            captionSet[TextFile.OrderCondition(30479)]=42;
            captionSet[TextFile.OrderCondition(30482)]=43;
            captionSet[TextFile.OrderCondition(30485)]=44;
            captionSet[TextFile.OrderCondition(30488)]=45;
            captionSet[TextFile.OrderCondition(30491)]=46;
            captionSet[TextFile.OrderCondition(30494)]=47;
            captionSet[TextFile.OrderCondition(30497)]=48;
            captionSet[TextFile.OrderCondition(30500)]=49;
            captionSet[TextFile.OrderCondition(30503)]=50;
            captionSet[TextFile.OrderCondition(30506)]=51;
            captionSet[TextFile.OrderCondition(30509)]=52;
            captionSet[TextFile.OrderCondition(30512)]=53;
            captionSet[TextFile.OrderCondition(30515)]=54;
            captionSet[TextFile.OrderCondition(30518)]=55;
            // As in dataID, 29961 breaks the ascending run and receives 56. The value comes from
            // line position alone.
            captionSet[TextFile.OrderCondition(29961)]=56;
            captionSet[TextFile.OrderCondition(30521)]=57;
            captionSet[TextFile.OrderCondition(30524)]=58;
            captionSet[TextFile.OrderCondition(30527)]=59;
            captionSet[TextFile.OrderCondition(30550)]=60;
            captionSet[TextFile.OrderCondition(30569)]=61;
            captionSet[TextFile.OrderCondition(30594)]=62;
            captionSet[TextFile.OrderCondition(30617)]=63;
            captionSet[TextFile.OrderCondition(31317)]=64;
            captionSet[TextFile.OrderCondition(30657)]=65;
            captionSet[TextFile.OrderCondition(30660)]=66;
            captionSet[TextFile.OrderCondition(29970)]=67;
            captionSet[TextFile.OrderCondition(28759)]=68;
            captionSet[TextFile.OrderCondition(30663)]=69;
            captionSet[TextFile.OrderCondition(30666)]=70;
            captionSet[TextFile.OrderCondition(29157)]=71;
            captionSet[TextFile.OrderCondition(29979)]=72;
            captionSet[TextFile.OrderCondition(30669)]=73;
            captionSet[TextFile.OrderCondition(30672)]=74;
            captionSet[TextFile.OrderCondition(30675)]=75;
            captionSet[TextFile.OrderCondition(29967)]=76;
            captionSet[TextFile.OrderCondition(29964)]=77;
            captionSet[TextFile.OrderCondition(30678)]=78;
            captionSet[TextFile.OrderCondition(30681)]=79;
            captionSet[TextFile.OrderCondition(30684)]=80;
            captionSet[TextFile.OrderCondition(30687)]=81;
            captionSet[TextFile.OrderCondition(30690)]=82;
            captionSet[TextFile.OrderCondition(30693)]=83;
            captionSet[TextFile.OrderCondition(30696)]=84;
            captionSet[TextFile.OrderCondition(30699)]=85;
            captionSet[TextFile.OrderCondition(29973)]=86;
            captionSet[TextFile.OrderCondition(30702)]=87;
            captionSet[TextFile.OrderCondition(30705)]=88;
            captionSet[TextFile.OrderCondition(29976)]=89;
            captionSet[TextFile.OrderCondition(30708)]=90;
            captionSet[TextFile.OrderCondition(30711)]=91;
            captionSet[TextFile.OrderCondition(30730)]=92;
            captionSet[TextFile.OrderCondition(30737)]=93;
            captionSet[TextFile.OrderCondition(30758)]=94;
            // 31129 repeats here at the same seven positions as in dataID: 95, 97, 109, 111, 112,
            // 117 and 125. If the returned string repeats, this key also settles on 125 because of
            // the overwriting indexer.
            captionSet[TextFile.OrderCondition(31129)]=95;
            captionSet[TextFile.OrderCondition(37103)]=96;
            captionSet[TextFile.OrderCondition(31129)]=97;
            captionSet[TextFile.OrderCondition(31142)]=98;
            captionSet[TextFile.OrderCondition(30850)]=99;
            captionSet[TextFile.OrderCondition(31171)]=100;
            captionSet[TextFile.OrderCondition(31252)]=101;
            captionSet[TextFile.OrderCondition(31049)]=102;
            captionSet[TextFile.OrderCondition(31062)]=103;
            captionSet[TextFile.OrderCondition(31339)]=104;
            captionSet[TextFile.OrderCondition(31269)]=105;
            captionSet[TextFile.OrderCondition(32363)]=106;
            captionSet[TextFile.OrderCondition(30970)]=107;
            captionSet[TextFile.OrderCondition(31571)]=108;
            captionSet[TextFile.OrderCondition(31129)]=109;
            captionSet[TextFile.OrderCondition(32476)]=110;
            captionSet[TextFile.OrderCondition(31129)]=111;
            captionSet[TextFile.OrderCondition(31129)]=112;
            captionSet[TextFile.OrderCondition(30638)]=113;
            captionSet[TextFile.OrderCondition(30140)]=114;
            captionSet[TextFile.OrderCondition(30918)]=115;
            captionSet[TextFile.OrderCondition(31196)]=116;
            captionSet[TextFile.OrderCondition(31129)]=117;
            captionSet[TextFile.OrderCondition(31036)]=118;
            captionSet[TextFile.OrderCondition(31504)]=119;
            captionSet[TextFile.OrderCondition(31360)]=120;
            captionSet[TextFile.OrderCondition(31724)]=121;
            captionSet[TextFile.OrderCondition(32828)]=122;
            captionSet[TextFile.OrderCondition(30997)]=123;
            captionSet[TextFile.OrderCondition(31649)]=124;
            captionSet[TextFile.OrderCondition(31129)]=125;
            captionSet[TextFile.OrderCondition(32941)]=126;
            captionSet[TextFile.OrderCondition(32457)]=127;
            captionSet[TextFile.OrderCondition(30779)]=128;
            captionSet[TextFile.OrderCondition(30800)]=129;
            captionSet[TextFile.OrderCondition(30809)]=130;
            captionSet[TextFile.OrderCondition(30878)]=131;
            captionSet[TextFile.OrderCondition(30843)]=132;
            captionSet[TextFile.OrderCondition(31829)]=133;
            captionSet[TextFile.OrderCondition(30863)]=134;
            captionSet[TextFile.OrderCondition(31414)]=135;
            captionSet[TextFile.OrderCondition(32005)]=136;
            captionSet[TextFile.OrderCondition(31522)]=137;
            captionSet[TextFile.OrderCondition(30943)]=138;
            captionSet[TextFile.OrderCondition(31698)]=139;
            // This second write of 30238 mirrors dataID. If the same string is returned, the key
            // moves from 13 to 140.
            captionSet[TextFile.OrderCondition(30238)]=140;
            captionSet[TextFile.OrderCondition(31922)]=141;
            captionSet[TextFile.OrderCondition(31371)]=142;
            captionSet[TextFile.OrderCondition(31848)]=143;
            captionSet[TextFile.OrderCondition(31765)]=144;
            captionSet[TextFile.OrderCondition(31899)]=145;
            captionSet[TextFile.OrderCondition(31978)]=146;
            captionSet[TextFile.OrderCondition(31328)]=147;
            captionSet[TextFile.OrderCondition(31719)]=148;
            captionSet[TextFile.OrderCondition(31110)]=149;
            captionSet[TextFile.OrderCondition(31081)]=150;
            captionSet[TextFile.OrderCondition(31440)]=151;
            captionSet[TextFile.OrderCondition(31675)]=152;
            captionSet[TextFile.OrderCondition(31576)]=153;
            captionSet[TextFile.OrderCondition(31223)]=154;
            captionSet[TextFile.OrderCondition(31795)]=155;
            captionSet[TextFile.OrderCondition(31750)]=156;
            captionSet[TextFile.OrderCondition(31872)]=157;
            captionSet[TextFile.OrderCondition(31292)]=158;
            captionSet[TextFile.OrderCondition(32079)]=159;
            captionSet[TextFile.OrderCondition(32024)]=160;
            captionSet[TextFile.OrderCondition(32037)]=161;
            captionSet[TextFile.OrderCondition(32103)]=162;
            captionSet[TextFile.OrderCondition(32060)]=163;
            captionSet[TextFile.OrderCondition(32092)]=164;
            captionSet[TextFile.OrderCondition(31517)]=165;
            captionSet[TextFile.OrderCondition(32116)]=166;
            captionSet[TextFile.OrderCondition(32188)]=167;
            captionSet[TextFile.OrderCondition(32133)]=168;
            captionSet[TextFile.OrderCondition(32146)]=169;
            captionSet[TextFile.OrderCondition(32169)]=170;
            captionSet[TextFile.OrderCondition(32256)]=171;
            captionSet[TextFile.OrderCondition(32201)]=172;
            captionSet[TextFile.OrderCondition(32214)]=173;
            captionSet[TextFile.OrderCondition(32237)]=174;
            captionSet[TextFile.OrderCondition(31743)]=175;
            captionSet[TextFile.OrderCondition(32269)]=176;
            captionSet[TextFile.OrderCondition(32337)]=177;
            captionSet[TextFile.OrderCondition(32282)]=178;
            captionSet[TextFile.OrderCondition(32295)]=179;
            captionSet[TextFile.OrderCondition(32350)]=180;
            captionSet[TextFile.OrderCondition(32318)]=181;
            captionSet[TextFile.OrderCondition(31961)]=182;
            captionSet[TextFile.OrderCondition(31558)]=183;
            captionSet[TextFile.OrderCondition(32431)]=184;
            captionSet[TextFile.OrderCondition(32376)]=185;
            captionSet[TextFile.OrderCondition(32389)]=186;
            captionSet[TextFile.OrderCondition(32412)]=187;
            captionSet[TextFile.OrderCondition(32444)]=188;
            captionSet[TextFile.OrderCondition(31784)]=189;
            captionSet[TextFile.OrderCondition(31654)]=190;
            captionSet[TextFile.OrderCondition(32544)]=191;
            captionSet[TextFile.OrderCondition(32489)]=192;
            captionSet[TextFile.OrderCondition(32502)]=193;
            captionSet[TextFile.OrderCondition(32568)]=194;
            captionSet[TextFile.OrderCondition(32525)]=195;
            captionSet[TextFile.OrderCondition(32557)]=196;
            captionSet[TextFile.OrderCondition(31601)]=197;
            captionSet[TextFile.OrderCondition(32581)]=198;
            captionSet[TextFile.OrderCondition(32653)]=199;
            captionSet[TextFile.OrderCondition(32598)]=200;
            captionSet[TextFile.OrderCondition(32611)]=201;
            captionSet[TextFile.OrderCondition(32634)]=202;
            captionSet[TextFile.OrderCondition(32721)]=203;
            captionSet[TextFile.OrderCondition(32666)]=204;
            captionSet[TextFile.OrderCondition(32679)]=205;
            captionSet[TextFile.OrderCondition(32702)]=206;
            captionSet[TextFile.OrderCondition(31954)]=207;
            captionSet[TextFile.OrderCondition(32734)]=208;
            captionSet[TextFile.OrderCondition(32802)]=209;
            captionSet[TextFile.OrderCondition(32747)]=210;
            captionSet[TextFile.OrderCondition(32760)]=211;
            captionSet[TextFile.OrderCondition(32815)]=212;
            captionSet[TextFile.OrderCondition(32783)]=213;
            captionSet[TextFile.OrderCondition(31816)]=214;
            captionSet[TextFile.OrderCondition(31636)]=215;
            captionSet[TextFile.OrderCondition(32896)]=216;
            captionSet[TextFile.OrderCondition(32841)]=217;
            captionSet[TextFile.OrderCondition(32854)]=218;
            captionSet[TextFile.OrderCondition(32877)]=219;
            captionSet[TextFile.OrderCondition(32909)]=220;
            captionSet[TextFile.OrderCondition(31861)]=221;
            // The final value, 222, matches the last write of AttachPartition, so both tables
            // cover the same value range from 0 to 222.
            captionSet[TextFile.OrderCondition(32922)]=222;
        }
        #endregion
    }
}
