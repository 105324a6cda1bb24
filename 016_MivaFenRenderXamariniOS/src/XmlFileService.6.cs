/*
 * Builds two static lookup tables, rootColor and logCollection, that map strings to small
 * integers. ViewStub fills rootColor and QuoteConfig fills logCollection. Each method assigns a
 * new Dictionary<string, int> to its field and then makes 223 assignments, giving the strings
 * returned by PackageProvider.CheckConnection for fixed int arguments the values 0 through 222 in
 * line order. Both methods pass the same arguments with the same values, so the two tables end up
 * alike whenever CheckConnection returns equal strings for equal arguments. Neither method touches
 * the other's field, so they can be called in either order, but each must finish before its own
 * table is read.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class XmlFileService : MenuScope
    {
        /// <summary>
        /// ViewStub takes no input and returns nothing. Its only effect is to point rootColor at a
        /// newly built dictionary. Calling it again does not clear the old table but replaces it
        /// with a fresh one holding the same entries. Code that kept a reference to the earlier
        /// instance goes on reading that instance, not the new one.
        /// </summary>
        private static void ViewStub()
        {
            
            // No comparer is passed, so keys use the default string equality, which is ordinal and
            // case-sensitive: two strings that differ only in letter case become separate entries.
            // The field holds the empty dictionary from this point on. Until the method returns,
            // the table contains only the entries stored so far.
            rootColor = new Dictionary<string, int>();
            // Every line uses the indexer setter, not Add. A key that is already present has its
            // value overwritten, with no ArgumentException. The values rise by one per line
            // starting at 0 and are written as literal numbers. Inserting or removing a line
            // therefore does not renumber the lines after it; those values have to be edited by
            // hand to keep the sequence.
            rootColor[PackageProvider.CheckConnection(30922)] = 0;
            rootColor[PackageProvider.CheckConnection(30933)] = 1;
            rootColor[PackageProvider.CheckConnection(30946)] = 2;
            rootColor[PackageProvider.CheckConnection(30963)] = 3;
            rootColor[PackageProvider.CheckConnection(30984)] = 4;
            rootColor[PackageProvider.CheckConnection(30997)] = 5;
            rootColor[PackageProvider.CheckConnection(31012)] = 6;
            // The arguments do not rise with the values. Here 31807 sits between 31012 and 31052.
            // The value stored for a key comes only from the number written on its line, never
            // from the size of the argument passed to CheckConnection.
            rootColor[PackageProvider.CheckConnection(31807)] = 7;
            rootColor[PackageProvider.CheckConnection(31052)] = 8;
            rootColor[PackageProvider.CheckConnection(31071)] = 9;
            rootColor[PackageProvider.CheckConnection(31092)] = 10;
            rootColor[PackageProvider.CheckConnection(31109)] = 11;
            rootColor[PackageProvider.CheckConnection(31118)] = 12;
            // The argument 31129, stored here with value 13, is passed again later with value 140.
            // If CheckConnection returns the same string both times, the later write replaces this
            // one. In the finished rootColor no key maps to 13.
            rootColor[PackageProvider.CheckConnection(31129)] = 13;
            rootColor[PackageProvider.CheckConnection(31142)] = 14;
            rootColor[PackageProvider.CheckConnection(31155)] = 15;
            rootColor[PackageProvider.CheckConnection(31166)] = 16;
            rootColor[PackageProvider.CheckConnection(31175)] = 17;
            rootColor[PackageProvider.CheckConnection(31182)] = 18;
            rootColor[PackageProvider.CheckConnection(31189)] = 19;
            rootColor[PackageProvider.CheckConnection(31200)] = 20;
            rootColor[PackageProvider.CheckConnection(31209)] = 21;
            rootColor[PackageProvider.CheckConnection(31218)] = 22;
            rootColor[PackageProvider.CheckConnection(31225)] = 23;
            rootColor[PackageProvider.CheckConnection(31236)] = 24;
            rootColor[PackageProvider.CheckConnection(31247)] = 25;
            rootColor[PackageProvider.CheckConnection(31256)] = 26;
            rootColor[PackageProvider.CheckConnection(31267)] = 27;
            rootColor[PackageProvider.CheckConnection(31286)] = 28;
            rootColor[PackageProvider.CheckConnection(31295)] = 29;
            rootColor[PackageProvider.CheckConnection(31306)] = 30;
            rootColor[PackageProvider.CheckConnection(31321)] = 31;
            rootColor[PackageProvider.CheckConnection(31338)] = 32;
            rootColor[PackageProvider.CheckConnection(31343)] = 33;
            rootColor[PackageProvider.CheckConnection(31346)] = 34;
            rootColor[PackageProvider.CheckConnection(31349)] = 35;
            rootColor[PackageProvider.CheckConnection(31352)] = 36;
            rootColor[PackageProvider.CheckConnection(31355)] = 37;
            rootColor[PackageProvider.CheckConnection(31358)] = 38;
            rootColor[PackageProvider.CheckConnection(31361)] = 39;
            rootColor[PackageProvider.CheckConnection(166)] = 40;
            rootColor[PackageProvider.CheckConnection(31364)] = 41;
            rootColor[PackageProvider.CheckConnection(31367)] = 42;
            rootColor[PackageProvider.CheckConnection(31370)] = 43;
            rootColor[PackageProvider.CheckConnection(31373)] = 44;
            rootColor[PackageProvider.CheckConnection(31376)] = 45;
            rootColor[PackageProvider.CheckConnection(31379)] = 46;
            rootColor[PackageProvider.CheckConnection(31382)] = 47;
            rootColor[PackageProvider.CheckConnection(31385)] = 48;
            rootColor[PackageProvider.CheckConnection(31388)] = 49;
            rootColor[PackageProvider.CheckConnection(31391)] = 50;
            rootColor[PackageProvider.CheckConnection(31394)] = 51;
            rootColor[PackageProvider.CheckConnection(31397)] = 52;
            rootColor[PackageProvider.CheckConnection(31400)] = 53;
            rootColor[PackageProvider.CheckConnection(163)] = 54;
            rootColor[PackageProvider.CheckConnection(31403)] = 55;
            rootColor[PackageProvider.CheckConnection(31406)] = 56;
            rootColor[PackageProvider.CheckConnection(31409)] = 57;
            rootColor[PackageProvider.CheckConnection(31412)] = 58;
            rootColor[PackageProvider.CheckConnection(31415)] = 59;
            rootColor[PackageProvider.CheckConnection(31438)] = 60;
            rootColor[PackageProvider.CheckConnection(31457)] = 61;
            rootColor[PackageProvider.CheckConnection(31482)] = 62;
            rootColor[PackageProvider.CheckConnection(31505)] = 63;
            rootColor[PackageProvider.CheckConnection(32229)] = 64;
            rootColor[PackageProvider.CheckConnection(31545)] = 65;
            rootColor[PackageProvider.CheckConnection(31548)] = 66;
            rootColor[PackageProvider.CheckConnection(31551)] = 67;
            rootColor[PackageProvider.CheckConnection(31554)] = 68;
            rootColor[PackageProvider.CheckConnection(31557)] = 69;
            rootColor[PackageProvider.CheckConnection(31560)] = 70;
            rootColor[PackageProvider.CheckConnection(31563)] = 71;
            rootColor[PackageProvider.CheckConnection(31566)] = 72;
            rootColor[PackageProvider.CheckConnection(31569)] = 73;
            rootColor[PackageProvider.CheckConnection(31572)] = 74;
            rootColor[PackageProvider.CheckConnection(31575)] = 75;
            rootColor[PackageProvider.CheckConnection(31578)] = 76;
            rootColor[PackageProvider.CheckConnection(31581)] = 77;
            rootColor[PackageProvider.CheckConnection(31584)] = 78;
            rootColor[PackageProvider.CheckConnection(31587)] = 79;
            rootColor[PackageProvider.CheckConnection(31590)] = 80;
            rootColor[PackageProvider.CheckConnection(31593)] = 81;
            rootColor[PackageProvider.CheckConnection(31596)] = 82;
            rootColor[PackageProvider.CheckConnection(31599)] = 83;
            rootColor[PackageProvider.CheckConnection(31602)] = 84;
            rootColor[PackageProvider.CheckConnection(31605)] = 85;
            rootColor[PackageProvider.CheckConnection(31608)] = 86;
            rootColor[PackageProvider.CheckConnection(31611)] = 87;
            rootColor[PackageProvider.CheckConnection(31614)] = 88;
            rootColor[PackageProvider.CheckConnection(31617)] = 89;
            rootColor[PackageProvider.CheckConnection(31620)] = 90;
            rootColor[PackageProvider.CheckConnection(31623)] = 91;
            rootColor[PackageProvider.CheckConnection(31642)] = 92;
            rootColor[PackageProvider.CheckConnection(31649)] = 93;
            rootColor[PackageProvider.CheckConnection(31670)] = 94;
            // First of seven calls with 32041, here paired with 95. The same argument comes back
            // for 97, 109, 111, 112, 117 and 125. Traced through the indexer setter, the key's
            // value moves 95, 97, 109, 111, 112, 117 and ends at 125. This assumes equal arguments
            // give equal strings.
            rootColor[PackageProvider.CheckConnection(32041)] = 95;
            rootColor[PackageProvider.CheckConnection(38015)] = 96;
            // Second call with 32041. It overwrites the 95 stored two lines up with 97, so 95 is
            // left without a key.
            rootColor[PackageProvider.CheckConnection(32041)] = 97;
            rootColor[PackageProvider.CheckConnection(32054)] = 98;
            rootColor[PackageProvider.CheckConnection(31762)] = 99;
            rootColor[PackageProvider.CheckConnection(32083)] = 100;
            rootColor[PackageProvider.CheckConnection(32164)] = 101;
            rootColor[PackageProvider.CheckConnection(31961)] = 102;
            rootColor[PackageProvider.CheckConnection(31974)] = 103;
            rootColor[PackageProvider.CheckConnection(32251)] = 104;
            rootColor[PackageProvider.CheckConnection(32181)] = 105;
            rootColor[PackageProvider.CheckConnection(33275)] = 106;
            rootColor[PackageProvider.CheckConnection(31882)] = 107;
            rootColor[PackageProvider.CheckConnection(32483)] = 108;
            // Third use of 32041, now setting 109. The value 97 stored for it earlier is lost.
            rootColor[PackageProvider.CheckConnection(32041)] = 109;
            rootColor[PackageProvider.CheckConnection(33388)] = 110;
            // This and the next line both pass 32041. The key holds 111 for one statement only
            // before 112 replaces it, so neither value survives past the following line.
            rootColor[PackageProvider.CheckConnection(32041)] = 111;
            rootColor[PackageProvider.CheckConnection(32041)] = 112;
            rootColor[PackageProvider.CheckConnection(31526)] = 113;
            rootColor[PackageProvider.CheckConnection(31031)] = 114;
            rootColor[PackageProvider.CheckConnection(31830)] = 115;
            rootColor[PackageProvider.CheckConnection(32108)] = 116;
            // Sixth write for 32041, value 117. It still does not stick, because one more
            // assignment for the same argument follows at value 125.
            rootColor[PackageProvider.CheckConnection(32041)] = 117;
            rootColor[PackageProvider.CheckConnection(31948)] = 118;
            rootColor[PackageProvider.CheckConnection(32416)] = 119;
            rootColor[PackageProvider.CheckConnection(32272)] = 120;
            rootColor[PackageProvider.CheckConnection(32636)] = 121;
            rootColor[PackageProvider.CheckConnection(33740)] = 122;
            rootColor[PackageProvider.CheckConnection(31909)] = 123;
            rootColor[PackageProvider.CheckConnection(32561)] = 124;
            // Last assignment for 32041, so its key ends at 125. Values 95, 97, 109, 111, 112 and
            // 117 are left with no key, which leaves gaps in the 0 to 222 range that a reader of
            // rootColor must not expect to find.
            rootColor[PackageProvider.CheckConnection(32041)] = 125;
            rootColor[PackageProvider.CheckConnection(33853)] = 126;
            rootColor[PackageProvider.CheckConnection(33369)] = 127;
            rootColor[PackageProvider.CheckConnection(31691)] = 128;
            rootColor[PackageProvider.CheckConnection(31712)] = 129;
            rootColor[PackageProvider.CheckConnection(31721)] = 130;
            rootColor[PackageProvider.CheckConnection(31790)] = 131;
            rootColor[PackageProvider.CheckConnection(31755)] = 132;
            rootColor[PackageProvider.CheckConnection(32741)] = 133;
            rootColor[PackageProvider.CheckConnection(31775)] = 134;
            rootColor[PackageProvider.CheckConnection(32326)] = 135;
            rootColor[PackageProvider.CheckConnection(32917)] = 136;
            rootColor[PackageProvider.CheckConnection(32434)] = 137;
            rootColor[PackageProvider.CheckConnection(31855)] = 138;
            rootColor[PackageProvider.CheckConnection(32610)] = 139;
            // Second call with 31129. It replaces the 13 set near the top with 140, and 140 is
            // what this key holds when ViewStub returns.
            rootColor[PackageProvider.CheckConnection(31129)] = 140;
            rootColor[PackageProvider.CheckConnection(32834)] = 141;
            rootColor[PackageProvider.CheckConnection(32283)] = 142;
            rootColor[PackageProvider.CheckConnection(32760)] = 143;
            rootColor[PackageProvider.CheckConnection(32677)] = 144;
            rootColor[PackageProvider.CheckConnection(32811)] = 145;
            rootColor[PackageProvider.CheckConnection(32890)] = 146;
            rootColor[PackageProvider.CheckConnection(32240)] = 147;
            rootColor[PackageProvider.CheckConnection(32631)] = 148;
            rootColor[PackageProvider.CheckConnection(32022)] = 149;
            rootColor[PackageProvider.CheckConnection(31993)] = 150;
            rootColor[PackageProvider.CheckConnection(32352)] = 151;
            rootColor[PackageProvider.CheckConnection(32587)] = 152;
            rootColor[PackageProvider.CheckConnection(32488)] = 153;
            rootColor[PackageProvider.CheckConnection(32135)] = 154;
            rootColor[PackageProvider.CheckConnection(32707)] = 155;
            rootColor[PackageProvider.CheckConnection(32662)] = 156;
            rootColor[PackageProvider.CheckConnection(32784)] = 157;
            rootColor[PackageProvider.CheckConnection(32204)] = 158;
            rootColor[PackageProvider.CheckConnection(32991)] = 159;
            rootColor[PackageProvider.CheckConnection(32936)] = 160;
            rootColor[PackageProvider.CheckConnection(32949)] = 161;
            rootColor[PackageProvider.CheckConnection(33015)] = 162;
            rootColor[PackageProvider.CheckConnection(32972)] = 163;
            rootColor[PackageProvider.CheckConnection(33004)] = 164;
            rootColor[PackageProvider.CheckConnection(32429)] = 165;
            rootColor[PackageProvider.CheckConnection(33028)] = 166;
            rootColor[PackageProvider.CheckConnection(33100)] = 167;
            rootColor[PackageProvider.CheckConnection(33045)] = 168;
            rootColor[PackageProvider.CheckConnection(33058)] = 169;
            rootColor[PackageProvider.CheckConnection(33081)] = 170;
            rootColor[PackageProvider.CheckConnection(33168)] = 171;
            rootColor[PackageProvider.CheckConnection(33113)] = 172;
            rootColor[PackageProvider.CheckConnection(33126)] = 173;
            rootColor[PackageProvider.CheckConnection(33149)] = 174;
            rootColor[PackageProvider.CheckConnection(32655)] = 175;
            rootColor[PackageProvider.CheckConnection(33181)] = 176;
            rootColor[PackageProvider.CheckConnection(33249)] = 177;
            rootColor[PackageProvider.CheckConnection(33194)] = 178;
            rootColor[PackageProvider.CheckConnection(33207)] = 179;
            rootColor[PackageProvider.CheckConnection(33262)] = 180;
            rootColor[PackageProvider.CheckConnection(33230)] = 181;
            rootColor[PackageProvider.CheckConnection(32873)] = 182;
            rootColor[PackageProvider.CheckConnection(32470)] = 183;
            rootColor[PackageProvider.CheckConnection(33343)] = 184;
            rootColor[PackageProvider.CheckConnection(33288)] = 185;
            rootColor[PackageProvider.CheckConnection(33301)] = 186;
            rootColor[PackageProvider.CheckConnection(33324)] = 187;
            rootColor[PackageProvider.CheckConnection(33356)] = 188;
            rootColor[PackageProvider.CheckConnection(32696)] = 189;
            rootColor[PackageProvider.CheckConnection(32566)] = 190;
            rootColor[PackageProvider.CheckConnection(33456)] = 191;
            rootColor[PackageProvider.CheckConnection(33401)] = 192;
            rootColor[PackageProvider.CheckConnection(33414)] = 193;
            rootColor[PackageProvider.CheckConnection(33480)] = 194;
            rootColor[PackageProvider.CheckConnection(33437)] = 195;
            rootColor[PackageProvider.CheckConnection(33469)] = 196;
            rootColor[PackageProvider.CheckConnection(32513)] = 197;
            rootColor[PackageProvider.CheckConnection(33493)] = 198;
            rootColor[PackageProvider.CheckConnection(33565)] = 199;
            rootColor[PackageProvider.CheckConnection(33510)] = 200;
            rootColor[PackageProvider.CheckConnection(33523)] = 201;
            rootColor[PackageProvider.CheckConnection(33546)] = 202;
            rootColor[PackageProvider.CheckConnection(33633)] = 203;
            rootColor[PackageProvider.CheckConnection(33578)] = 204;
            rootColor[PackageProvider.CheckConnection(33591)] = 205;
            rootColor[PackageProvider.CheckConnection(33614)] = 206;
            rootColor[PackageProvider.CheckConnection(32866)] = 207;
            rootColor[PackageProvider.CheckConnection(33646)] = 208;
            rootColor[PackageProvider.CheckConnection(33714)] = 209;
            rootColor[PackageProvider.CheckConnection(33659)] = 210;
            rootColor[PackageProvider.CheckConnection(33672)] = 211;
            rootColor[PackageProvider.CheckConnection(33727)] = 212;
            rootColor[PackageProvider.CheckConnection(33695)] = 213;
            rootColor[PackageProvider.CheckConnection(32728)] = 214;
            rootColor[PackageProvider.CheckConnection(32548)] = 215;
            rootColor[PackageProvider.CheckConnection(33808)] = 216;
            rootColor[PackageProvider.CheckConnection(33753)] = 217;
            rootColor[PackageProvider.CheckConnection(33766)] = 218;
            rootColor[PackageProvider.CheckConnection(33789)] = 219;
            rootColor[PackageProvider.CheckConnection(33821)] = 220;
            rootColor[PackageProvider.CheckConnection(32773)] = 221;
            // Final entry at 222, the 223rd assignment. If equal arguments give equal strings, the
            // six repeats of 32041 and the one repeat of 31129 leave rootColor with at most 216
            // keys, even though its values reach 222. Reading a string that is not a key with the
            // indexer throws KeyNotFoundException, and TryGetValue returns false for it.
            rootColor[PackageProvider.CheckConnection(33834)] = 222;
        }

        /// <summary>
        /// QuoteConfig does for logCollection what ViewStub does for rootColor, with the same
        /// argument and value on each line. Editing one list without the other makes the two tables
        /// disagree about the value of a given string. Each call replaces logCollection with a new
        /// instance rather than clearing the old one.
        /// </summary>
        private static void QuoteConfig()
        {
            // Created with the default ordinal, case-sensitive string comparer. Dictionary makes
            // no promise about enumeration order, so code that needs the 0 to 222 positions must
            // take them from the stored values, not from the order in which it enumerates the
            // entries.
            logCollection = new Dictionary<string, int>();
            // Value 0 is stored first, but nothing in this method gives 0 any special meaning. A
            // missing key is not reported as 0 by the indexer, which throws instead; only
            // TryGetValue hands back default(int), which is 0, alongside a false result.
            logCollection[PackageProvider.CheckConnection(30922)] = 0;
            logCollection[PackageProvider.CheckConnection(30933)] = 1;
            logCollection[PackageProvider.CheckConnection(30946)] = 2;
            logCollection[PackageProvider.CheckConnection(30963)] = 3;
            logCollection[PackageProvider.CheckConnection(30984)] = 4;
            logCollection[PackageProvider.CheckConnection(30997)] = 5;
            logCollection[PackageProvider.CheckConnection(31012)] = 6;
            logCollection[PackageProvider.CheckConnection(31807)] = 7;
            logCollection[PackageProvider.CheckConnection(31052)] = 8;
            logCollection[PackageProvider.CheckConnection(31071)] = 9;
            logCollection[PackageProvider.CheckConnection(31092)] = 10;
            logCollection[PackageProvider.CheckConnection(31109)] = 11;
            logCollection[PackageProvider.CheckConnection(31118)] = 12;
            // 31129 appears here with 13 and again with 140 further down. The later write wins, so
            // in logCollection, as in rootColor, 13 ends up unused.
            logCollection[PackageProvider.CheckConnection(31129)] = 13;
            logCollection[PackageProvider.CheckConnection(31142)] = 14;
            logCollection[PackageProvider.CheckConnection(31155)] = 15;
            logCollection[PackageProvider.CheckConnection(31166)] = 16;
            logCollection[PackageProvider.CheckConnection(31175)] = 17;
            logCollection[PackageProvider.CheckConnection(31182)] = 18;
            logCollection[PackageProvider.CheckConnection(31189)] = 19;
            logCollection[PackageProvider.CheckConnection(31200)] = 20;
            logCollection[PackageProvider.CheckConnection(31209)] = 21;
            logCollection[PackageProvider.CheckConnection(31218)] = 22;
            logCollection[PackageProvider.CheckConnection(31225)] = 23;
            logCollection[PackageProvider.CheckConnection(31236)] = 24;
            logCollection[PackageProvider.CheckConnection(31247)] = 25;
            logCollection[PackageProvider.CheckConnection(31256)] = 26;
            logCollection[PackageProvider.CheckConnection(31267)] = 27;
            logCollection[PackageProvider.CheckConnection(31286)] = 28;
            logCollection[PackageProvider.CheckConnection(31295)] = 29;
            logCollection[PackageProvider.CheckConnection(31306)] = 30;
            logCollection[PackageProvider.CheckConnection(31321)] = 31;
            logCollection[PackageProvider.CheckConnection(31338)] = 32;
            logCollection[PackageProvider.CheckConnection(31343)] = 33;
            logCollection[PackageProvider.CheckConnection(31346)] = 34;
            logCollection[PackageProvider.CheckConnection(31349)] = 35;
            logCollection[PackageProvider.CheckConnection(31352)] = 36;
            logCollection[PackageProvider.CheckConnection(31355)] = 37;
            logCollection[PackageProvider.CheckConnection(31358)] = 38;
            logCollection[PackageProvider.CheckConnection(31361)] = 39;
            logCollection[PackageProvider.CheckConnection(166)] = 40;
            logCollection[PackageProvider.CheckConnection(31364)] = 41;
            logCollection[PackageProvider.CheckConnection(31367)] = 42;
            logCollection[PackageProvider.CheckConnection(31370)] = 43;
            logCollection[PackageProvider.CheckConnection(31373)] = 44;
            logCollection[PackageProvider.CheckConnection(31376)] = 45;
            logCollection[PackageProvider.CheckConnection(31379)] = 46;
            logCollection[PackageProvider.CheckConnection(31382)] = 47;
            logCollection[PackageProvider.CheckConnection(31385)] = 48;
            logCollection[PackageProvider.CheckConnection(31388)] = 49;
            logCollection[PackageProvider.CheckConnection(31391)] = 50;
            logCollection[PackageProvider.CheckConnection(31394)] = 51;
            logCollection[PackageProvider.CheckConnection(31397)] = 52;
            logCollection[PackageProvider.CheckConnection(31400)] = 53;
            logCollection[PackageProvider.CheckConnection(163)] = 54;
            logCollection[PackageProvider.CheckConnection(31403)] = 55;
            logCollection[PackageProvider.CheckConnection(31406)] = 56;
            logCollection[PackageProvider.CheckConnection(31409)] = 57;
            logCollection[PackageProvider.CheckConnection(31412)] = 58;
            logCollection[PackageProvider.CheckConnection(31415)] = 59;
            logCollection[PackageProvider.CheckConnection(31438)] = 60;
            logCollection[PackageProvider.CheckConnection(31457)] = 61;
            logCollection[PackageProvider.CheckConnection(31482)] = 62;
            logCollection[PackageProvider.CheckConnection(31505)] = 63;
            logCollection[PackageProvider.CheckConnection(32229)] = 64;
            logCollection[PackageProvider.CheckConnection(31545)] = 65;
            logCollection[PackageProvider.CheckConnection(31548)] = 66;
            logCollection[PackageProvider.CheckConnection(31551)] = 67;
            logCollection[PackageProvider.CheckConnection(31554)] = 68;
            logCollection[PackageProvider.CheckConnection(31557)] = 69;
            logCollection[PackageProvider.CheckConnection(31560)] = 70;
            logCollection[PackageProvider.CheckConnection(31563)] = 71;
            logCollection[PackageProvider.CheckConnection(31566)] = 72;
            logCollection[PackageProvider.CheckConnection(31569)] = 73;
            logCollection[PackageProvider.CheckConnection(31572)] = 74;
            logCollection[PackageProvider.CheckConnection(31575)] = 75;
            logCollection[PackageProvider.CheckConnection(31578)] = 76;
            logCollection[PackageProvider.CheckConnection(31581)] = 77;
            logCollection[PackageProvider.CheckConnection(31584)] = 78;
            logCollection[PackageProvider.CheckConnection(31587)] = 79;
            logCollection[PackageProvider.CheckConnection(31590)] = 80;
            logCollection[PackageProvider.CheckConnection(31593)] = 81;
            logCollection[PackageProvider.CheckConnection(31596)] = 82;
            logCollection[PackageProvider.CheckConnection(31599)] = 83;
            logCollection[PackageProvider.CheckConnection(31602)] = 84;
            logCollection[PackageProvider.CheckConnection(31605)] = 85;
            logCollection[PackageProvider.CheckConnection(31608)] = 86;
            logCollection[PackageProvider.CheckConnection(31611)] = 87;
            logCollection[PackageProvider.CheckConnection(31614)] = 88;
            logCollection[PackageProvider.CheckConnection(31617)] = 89;
            logCollection[PackageProvider.CheckConnection(31620)] = 90;
            logCollection[PackageProvider.CheckConnection(31623)] = 91;
            logCollection[PackageProvider.CheckConnection(31642)] = 92;
            logCollection[PackageProvider.CheckConnection(31649)] = 93;
            logCollection[PackageProvider.CheckConnection(31670)] = 94;
            // Start of the run of 32041 calls in logCollection: 95 here, then 97, 109, 111, 112
            // and 117, each overwritten by the next, ending at 125.
            logCollection[PackageProvider.CheckConnection(32041)] = 95;
            logCollection[PackageProvider.CheckConnection(38015)] = 96;
            logCollection[PackageProvider.CheckConnection(32041)] = 97;
            logCollection[PackageProvider.CheckConnection(32054)] = 98;
            logCollection[PackageProvider.CheckConnection(31762)] = 99;
            logCollection[PackageProvider.CheckConnection(32083)] = 100;
            logCollection[PackageProvider.CheckConnection(32164)] = 101;
            logCollection[PackageProvider.CheckConnection(31961)] = 102;
            logCollection[PackageProvider.CheckConnection(31974)] = 103;
            logCollection[PackageProvider.CheckConnection(32251)] = 104;
            logCollection[PackageProvider.CheckConnection(32181)] = 105;
            logCollection[PackageProvider.CheckConnection(33275)] = 106;
            logCollection[PackageProvider.CheckConnection(31882)] = 107;
            logCollection[PackageProvider.CheckConnection(32483)] = 108;
            logCollection[PackageProvider.CheckConnection(32041)] = 109;
            logCollection[PackageProvider.CheckConnection(33388)] = 110;
            logCollection[PackageProvider.CheckConnection(32041)] = 111;
            logCollection[PackageProvider.CheckConnection(32041)] = 112;
            logCollection[PackageProvider.CheckConnection(31526)] = 113;
            logCollection[PackageProvider.CheckConnection(31031)] = 114;
            logCollection[PackageProvider.CheckConnection(31830)] = 115;
            logCollection[PackageProvider.CheckConnection(32108)] = 116;
            logCollection[PackageProvider.CheckConnection(32041)] = 117;
            logCollection[PackageProvider.CheckConnection(31948)] = 118;
            logCollection[PackageProvider.CheckConnection(32416)] = 119;
            logCollection[PackageProvider.CheckConnection(32272)] = 120;
            logCollection[PackageProvider.CheckConnection(32636)] = 121;
            logCollection[PackageProvider.CheckConnection(33740)] = 122;
            logCollection[PackageProvider.CheckConnection(31909)] = 123;
            logCollection[PackageProvider.CheckConnection(32561)] = 124;
            // Closing write for 32041. After this line its key in logCollection maps to 125 and
            // keeps that value to the end of the method.
            logCollection[PackageProvider.CheckConnection(32041)] = 125;
            logCollection[PackageProvider.CheckConnection(33853)] = 126;
            logCollection[PackageProvider.CheckConnection(33369)] = 127;
            logCollection[PackageProvider.CheckConnection(31691)] = 128;
            logCollection[PackageProvider.CheckConnection(31712)] = 129;
            logCollection[PackageProvider.CheckConnection(31721)] = 130;
            logCollection[PackageProvider.CheckConnection(31790)] = 131;
            logCollection[PackageProvider.CheckConnection(31755)] = 132;
            logCollection[PackageProvider.CheckConnection(32741)] = 133;
            logCollection[PackageProvider.CheckConnection(31775)] = 134;
            logCollection[PackageProvider.CheckConnection(32326)] = 135;
            logCollection[PackageProvider.CheckConnection(32917)] = 136;
            logCollection[PackageProvider.CheckConnection(32434)] = 137;
            logCollection[PackageProvider.CheckConnection(31855)] = 138;
            logCollection[PackageProvider.CheckConnection(32610)] = 139;
            // Repeat of 31129. Its key's value changes from 13 to 140, matching the final state of
            // the same key in rootColor.
            logCollection[PackageProvider.CheckConnection(31129)] = 140;
            logCollection[PackageProvider.CheckConnection(32834)] = 141;
            logCollection[PackageProvider.CheckConnection(32283)] = 142;
            logCollection[PackageProvider.CheckConnection(32760)] = 143;
            logCollection[PackageProvider.CheckConnection(32677)] = 144;
            logCollection[PackageProvider.CheckConnection(32811)] = 145;
            logCollection[PackageProvider.CheckConnection(32890)] = 146;
            logCollection[PackageProvider.CheckConnection(32240)] = 147;
            logCollection[PackageProvider.CheckConnection(32631)] = 148;
            logCollection[PackageProvider.CheckConnection(32022)] = 149;
            logCollection[PackageProvider.CheckConnection(31993)] = 150;
            logCollection[PackageProvider.CheckConnection(32352)] = 151;
            logCollection[PackageProvider.CheckConnection(32587)] = 152;
            logCollection[PackageProvider.CheckConnection(32488)] = 153;
            logCollection[PackageProvider.CheckConnection(32135)] = 154;
            logCollection[PackageProvider.CheckConnection(32707)] = 155;
            logCollection[PackageProvider.CheckConnection(32662)] = 156;
            logCollection[PackageProvider.CheckConnection(32784)] = 157;
            logCollection[PackageProvider.CheckConnection(32204)] = 158;
            logCollection[PackageProvider.CheckConnection(32991)] = 159;
            logCollection[PackageProvider.CheckConnection(32936)] = 160;
            logCollection[PackageProvider.CheckConnection(32949)] = 161;
            logCollection[PackageProvider.CheckConnection(33015)] = 162;
            logCollection[PackageProvider.CheckConnection(32972)] = 163;
            logCollection[PackageProvider.CheckConnection(33004)] = 164;
            logCollection[PackageProvider.CheckConnection(32429)] = 165;
            logCollection[PackageProvider.CheckConnection(33028)] = 166;
            logCollection[PackageProvider.CheckConnection(33100)] = 167;
            logCollection[PackageProvider.CheckConnection(33045)] = 168;
            logCollection[PackageProvider.CheckConnection(33058)] = 169;
            logCollection[PackageProvider.CheckConnection(33081)] = 170;
            logCollection[PackageProvider.CheckConnection(33168)] = 171;
            logCollection[PackageProvider.CheckConnection(33113)] = 172;
            logCollection[PackageProvider.CheckConnection(33126)] = 173;
            logCollection[PackageProvider.CheckConnection(33149)] = 174;
            logCollection[PackageProvider.CheckConnection(32655)] = 175;
            logCollection[PackageProvider.CheckConnection(33181)] = 176;
            logCollection[PackageProvider.CheckConnection(33249)] = 177;
            logCollection[PackageProvider.CheckConnection(33194)] = 178;
            logCollection[PackageProvider.CheckConnection(33207)] = 179;
            logCollection[PackageProvider.CheckConnection(33262)] = 180;
            logCollection[PackageProvider.CheckConnection(33230)] = 181;
            logCollection[PackageProvider.CheckConnection(32873)] = 182;
            logCollection[PackageProvider.CheckConnection(32470)] = 183;
            logCollection[PackageProvider.CheckConnection(33343)] = 184;
            logCollection[PackageProvider.CheckConnection(33288)] = 185;
            logCollection[PackageProvider.CheckConnection(33301)] = 186;
            logCollection[PackageProvider.CheckConnection(33324)] = 187;
            logCollection[PackageProvider.CheckConnection(33356)] = 188;
            logCollection[PackageProvider.CheckConnection(32696)] = 189;
            logCollection[PackageProvider.CheckConnection(32566)] = 190;
            logCollection[PackageProvider.CheckConnection(33456)] = 191;
            logCollection[PackageProvider.CheckConnection(33401)] = 192;
            logCollection[PackageProvider.CheckConnection(33414)] = 193;
            logCollection[PackageProvider.CheckConnection(33480)] = 194;
            logCollection[PackageProvider.CheckConnection(33437)] = 195;
            logCollection[PackageProvider.CheckConnection(33469)] = 196;
            logCollection[PackageProvider.CheckConnection(32513)] = 197;
            logCollection[PackageProvider.CheckConnection(33493)] = 198;
            logCollection[PackageProvider.CheckConnection(33565)] = 199;
            logCollection[PackageProvider.CheckConnection(33510)] = 200;
            logCollection[PackageProvider.CheckConnection(33523)] = 201;
            logCollection[PackageProvider.CheckConnection(33546)] = 202;
            logCollection[PackageProvider.CheckConnection(33633)] = 203;
            logCollection[PackageProvider.CheckConnection(33578)] = 204;
            logCollection[PackageProvider.CheckConnection(33591)] = 205;
            logCollection[PackageProvider.CheckConnection(33614)] = 206;
            logCollection[PackageProvider.CheckConnection(32866)] = 207;
            logCollection[PackageProvider.CheckConnection(33646)] = 208;
            logCollection[PackageProvider.CheckConnection(33714)] = 209;
            logCollection[PackageProvider.CheckConnection(33659)] = 210;
            logCollection[PackageProvider.CheckConnection(33672)] = 211;
            logCollection[PackageProvider.CheckConnection(33727)] = 212;
            logCollection[PackageProvider.CheckConnection(33695)] = 213;
            logCollection[PackageProvider.CheckConnection(32728)] = 214;
            logCollection[PackageProvider.CheckConnection(32548)] = 215;
            logCollection[PackageProvider.CheckConnection(33808)] = 216;
            logCollection[PackageProvider.CheckConnection(33753)] = 217;
            logCollection[PackageProvider.CheckConnection(33766)] = 218;
            logCollection[PackageProvider.CheckConnection(33789)] = 219;
            logCollection[PackageProvider.CheckConnection(33821)] = 220;
            logCollection[PackageProvider.CheckConnection(32773)] = 221;
            // Last of 223 assignments, value 222. With the seven overwritten lines,
            // logCollection's Count ends at no more than 216 if CheckConnection returns equal
            // strings for equal arguments, the same bound as rootColor.
            logCollection[PackageProvider.CheckConnection(33834)] = 222;
            
        }
    }
}
