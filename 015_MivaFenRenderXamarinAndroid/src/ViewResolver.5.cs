/*
 * Builds a static lookup table from strings to small integer positions. CheckServer asks
 * PaneStream.ListDevice for one string per numeric argument and stores that string as a key whose
 * value is its place in the assignment sequence, 0 through 222. The table is a single static field
 * shared by every ViewResolver, so any code that reads it sees the entries from the most recent
 * CheckServer call. The field is filled only inside CheckServer, so that call has to run before
 * any lookup in the table can succeed.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ViewResolver : PaneEditor
    {
               /// <summary>
               /// Maps each string returned by PaneStream.ListDevice to the integer index given in
               /// CheckServer. The declaration has no initializer, so it holds a dictionary only
               /// after an assignment such as the one in CheckServer. Being static, it is one table
               /// for all instances and threads, and nothing here locks around the writes or the
               /// reads.
               /// </summary>
               private static Dictionary<string, int> parentAddress;
        /// <summary>
        /// Rebuilds the whole table with 223 indexer assignments in a fixed order. The indexer is
        /// used instead of Add, so a key that comes back a second time does not throw. It takes the
        /// later index instead, which means the order of these lines decides the index a repeated
        /// key keeps.
        /// </summary>
        private static void CheckServer()
        {
            // A new dictionary replaces any earlier one, so a second call to CheckServer drops the
            // first call's entries instead of merging with them. Code that kept a reference to the
            // old dictionary still sees that old object, not this one.
            parentAddress = new Dictionary<string, int>();
			// Each line passes a numeric argument to PaneStream.ListDevice and uses the returned
			// string as the key. If the call returned null, the Dictionary indexer would throw
			// ArgumentNullException and stop the build partway, leaving the field with only the
			// entries assigned up to that line.
			parentAddress [PaneStream.ListDevice (30922)] = 0;
parentAddress [PaneStream.ListDevice (30933)] = 1;
parentAddress [PaneStream.ListDevice (30946)] = 2;
parentAddress [PaneStream.ListDevice (30963)] = 3;
parentAddress [PaneStream.ListDevice (30984)] = 4;
parentAddress [PaneStream.ListDevice (30997)] = 5;
parentAddress [PaneStream.ListDevice (31012)] = 6;
parentAddress [PaneStream.ListDevice (31807)] = 7;
parentAddress [PaneStream.ListDevice (31052)] = 8;
parentAddress [PaneStream.ListDevice (31071)] = 9;
parentAddress [PaneStream.ListDevice (31092)] = 10;
parentAddress [PaneStream.ListDevice (31109)] = 11;
parentAddress [PaneStream.ListDevice (31118)] = 12;
// The argument 31129 used here for index 13 is passed again for index 140. If both calls return
// equal strings, the key ends up holding 140, and no key is left that maps to 13.
parentAddress [PaneStream.ListDevice (31129)] = 13;
parentAddress [PaneStream.ListDevice (31142)] = 14;
parentAddress [PaneStream.ListDevice (31155)] = 15;
parentAddress [PaneStream.ListDevice (31166)] = 16;
parentAddress [PaneStream.ListDevice (31175)] = 17;
parentAddress [PaneStream.ListDevice (31182)] = 18;
parentAddress [PaneStream.ListDevice (31189)] = 19;
parentAddress [PaneStream.ListDevice (31200)] = 20;
parentAddress [PaneStream.ListDevice (31209)] = 21;
parentAddress [PaneStream.ListDevice (31218)] = 22;
parentAddress [PaneStream.ListDevice (31225)] = 23;
parentAddress [PaneStream.ListDevice (31236)] = 24;
parentAddress [PaneStream.ListDevice (31247)] = 25;
parentAddress [PaneStream.ListDevice (31256)] = 26;
parentAddress [PaneStream.ListDevice (31267)] = 27;
parentAddress [PaneStream.ListDevice (31286)] = 28;
parentAddress [PaneStream.ListDevice (31295)] = 29;
parentAddress [PaneStream.ListDevice (31306)] = 30;
parentAddress [PaneStream.ListDevice (31321)] = 31;
parentAddress [PaneStream.ListDevice (31338)] = 32;
parentAddress [PaneStream.ListDevice (31343)] = 33;
parentAddress [PaneStream.ListDevice (31346)] = 34;
parentAddress [PaneStream.ListDevice (31349)] = 35;
parentAddress [PaneStream.ListDevice (31352)] = 36;
parentAddress [PaneStream.ListDevice (31355)] = 37;
parentAddress [PaneStream.ListDevice (31358)] = 38;
parentAddress [PaneStream.ListDevice (31361)] = 39;
// The arguments do not rise with the index. For example, 166 here and 163 at index 54 sit far
// below their neighbours. A key's index therefore comes only from its position in this list and
// not from the size of its argument.
parentAddress [PaneStream.ListDevice (166)] = 40;
parentAddress [PaneStream.ListDevice (31364)] = 41;
parentAddress [PaneStream.ListDevice (31367)] = 42;
parentAddress [PaneStream.ListDevice (31370)] = 43;
parentAddress [PaneStream.ListDevice (31373)] = 44;
parentAddress [PaneStream.ListDevice (31376)] = 45;
parentAddress [PaneStream.ListDevice (31379)] = 46;
parentAddress [PaneStream.ListDevice (31382)] = 47;
parentAddress [PaneStream.ListDevice (31385)] = 48;
parentAddress [PaneStream.ListDevice (31388)] = 49;
parentAddress [PaneStream.ListDevice (31391)] = 50;
parentAddress [PaneStream.ListDevice (31394)] = 51;
parentAddress [PaneStream.ListDevice (31397)] = 52;
parentAddress [PaneStream.ListDevice (31400)] = 53;
// As with index 40, this small argument gets an index that follows directly on from the line
// before (53, then 54), regardless of how far its argument is from the others.
parentAddress [PaneStream.ListDevice (163)] = 54;
parentAddress [PaneStream.ListDevice (31403)] = 55;
parentAddress [PaneStream.ListDevice (31406)] = 56;
parentAddress [PaneStream.ListDevice (31409)] = 57;
parentAddress [PaneStream.ListDevice (31412)] = 58;
parentAddress [PaneStream.ListDevice (31415)] = 59;
parentAddress [PaneStream.ListDevice (31438)] = 60;
parentAddress [PaneStream.ListDevice (31457)] = 61;
parentAddress [PaneStream.ListDevice (31482)] = 62;
parentAddress [PaneStream.ListDevice (31505)] = 63;
parentAddress [PaneStream.ListDevice (32229)] = 64;
parentAddress [PaneStream.ListDevice (31545)] = 65;
parentAddress [PaneStream.ListDevice (31548)] = 66;
parentAddress [PaneStream.ListDevice (31551)] = 67;
parentAddress [PaneStream.ListDevice (31554)] = 68;
parentAddress [PaneStream.ListDevice (31557)] = 69;
parentAddress [PaneStream.ListDevice (31560)] = 70;
parentAddress [PaneStream.ListDevice (31563)] = 71;
parentAddress [PaneStream.ListDevice (31566)] = 72;
parentAddress [PaneStream.ListDevice (31569)] = 73;
parentAddress [PaneStream.ListDevice (31572)] = 74;
parentAddress [PaneStream.ListDevice (31575)] = 75;
parentAddress [PaneStream.ListDevice (31578)] = 76;
parentAddress [PaneStream.ListDevice (31581)] = 77;
parentAddress [PaneStream.ListDevice (31584)] = 78;
parentAddress [PaneStream.ListDevice (31587)] = 79;
parentAddress [PaneStream.ListDevice (31590)] = 80;
parentAddress [PaneStream.ListDevice (31593)] = 81;
parentAddress [PaneStream.ListDevice (31596)] = 82;
parentAddress [PaneStream.ListDevice (31599)] = 83;
parentAddress [PaneStream.ListDevice (31602)] = 84;
parentAddress [PaneStream.ListDevice (31605)] = 85;
parentAddress [PaneStream.ListDevice (31608)] = 86;
parentAddress [PaneStream.ListDevice (31611)] = 87;
parentAddress [PaneStream.ListDevice (31614)] = 88;
parentAddress [PaneStream.ListDevice (31617)] = 89;
parentAddress [PaneStream.ListDevice (31620)] = 90;
parentAddress [PaneStream.ListDevice (31623)] = 91;
parentAddress [PaneStream.ListDevice (31642)] = 92;
parentAddress [PaneStream.ListDevice (31649)] = 93;
parentAddress [PaneStream.ListDevice (31670)] = 94;
// The argument 32041 is passed seven times, for indices 95, 97, 109, 111, 112, 117 and 125. If
// every one of those calls returns the same string, each assignment overwrites the one before it,
// and the key finally maps to 125, the last in the list.
parentAddress [PaneStream.ListDevice (32041)] = 95;
parentAddress [PaneStream.ListDevice (38015)] = 96;
parentAddress [PaneStream.ListDevice (32041)] = 97;
parentAddress [PaneStream.ListDevice (32054)] = 98;
parentAddress [PaneStream.ListDevice (31762)] = 99;
parentAddress [PaneStream.ListDevice (32083)] = 100;
parentAddress [PaneStream.ListDevice (32164)] = 101;
parentAddress [PaneStream.ListDevice (31961)] = 102;
parentAddress [PaneStream.ListDevice (31974)] = 103;
parentAddress [PaneStream.ListDevice (32251)] = 104;
parentAddress [PaneStream.ListDevice (32181)] = 105;
parentAddress [PaneStream.ListDevice (33275)] = 106;
parentAddress [PaneStream.ListDevice (31882)] = 107;
parentAddress [PaneStream.ListDevice (32483)] = 108;
// Continuing the trace, the same key moves from 97 to 109 here.
parentAddress [PaneStream.ListDevice (32041)] = 109;
parentAddress [PaneStream.ListDevice (33388)] = 110;
parentAddress [PaneStream.ListDevice (32041)] = 111;
// After the line above, the key holds 111. This line changes it to 112, and the lines for 117 and
// 125 further down change it again.
parentAddress [PaneStream.ListDevice (32041)] = 112;
parentAddress [PaneStream.ListDevice (31526)] = 113;
parentAddress [PaneStream.ListDevice (31031)] = 114;
parentAddress [PaneStream.ListDevice (31830)] = 115;
parentAddress [PaneStream.ListDevice (32108)] = 116;
parentAddress [PaneStream.ListDevice (32041)] = 117;
parentAddress [PaneStream.ListDevice (31948)] = 118;
parentAddress [PaneStream.ListDevice (32416)] = 119;
parentAddress [PaneStream.ListDevice (32272)] = 120;
parentAddress [PaneStream.ListDevice (32636)] = 121;
parentAddress [PaneStream.ListDevice (33740)] = 122;
parentAddress [PaneStream.ListDevice (31909)] = 123;
parentAddress [PaneStream.ListDevice (32561)] = 124;
// This is the last use of 32041, so 125 is the value a lookup of that string returns once
// CheckServer finishes, assuming equal arguments give equal strings.
parentAddress [PaneStream.ListDevice (32041)] = 125;
parentAddress [PaneStream.ListDevice (33853)] = 126;
parentAddress [PaneStream.ListDevice (33369)] = 127;
parentAddress [PaneStream.ListDevice (31691)] = 128;
parentAddress [PaneStream.ListDevice (31712)] = 129;
parentAddress [PaneStream.ListDevice (31721)] = 130;
parentAddress [PaneStream.ListDevice (31790)] = 131;
parentAddress [PaneStream.ListDevice (31755)] = 132;
parentAddress [PaneStream.ListDevice (32741)] = 133;
parentAddress [PaneStream.ListDevice (31775)] = 134;
parentAddress [PaneStream.ListDevice (32326)] = 135;
parentAddress [PaneStream.ListDevice (32917)] = 136;
parentAddress [PaneStream.ListDevice (32434)] = 137;
parentAddress [PaneStream.ListDevice (31855)] = 138;
parentAddress [PaneStream.ListDevice (32610)] = 139;
// Here 31129 repeats from index 13. When the two strings match, this line replaces 13 with 140, so
// lookups of that string return 140.
parentAddress [PaneStream.ListDevice (31129)] = 140;
parentAddress [PaneStream.ListDevice (32834)] = 141;
parentAddress [PaneStream.ListDevice (32283)] = 142;
parentAddress [PaneStream.ListDevice (32760)] = 143;
parentAddress [PaneStream.ListDevice (32677)] = 144;
parentAddress [PaneStream.ListDevice (32811)] = 145;
parentAddress [PaneStream.ListDevice (32890)] = 146;
parentAddress [PaneStream.ListDevice (32240)] = 147;
parentAddress [PaneStream.ListDevice (32631)] = 148;
parentAddress [PaneStream.ListDevice (32022)] = 149;
parentAddress [PaneStream.ListDevice (31993)] = 150;
parentAddress [PaneStream.ListDevice (32352)] = 151;
parentAddress [PaneStream.ListDevice (32587)] = 152;
parentAddress [PaneStream.ListDevice (32488)] = 153;
parentAddress [PaneStream.ListDevice (32135)] = 154;
parentAddress [PaneStream.ListDevice (32707)] = 155;
parentAddress [PaneStream.ListDevice (32662)] = 156;
parentAddress [PaneStream.ListDevice (32784)] = 157;
parentAddress [PaneStream.ListDevice (32204)] = 158;
parentAddress [PaneStream.ListDevice (32991)] = 159;
parentAddress [PaneStream.ListDevice (32936)] = 160;
parentAddress [PaneStream.ListDevice (32949)] = 161;
parentAddress [PaneStream.ListDevice (33015)] = 162;
parentAddress [PaneStream.ListDevice (32972)] = 163;
parentAddress [PaneStream.ListDevice (33004)] = 164;
parentAddress [PaneStream.ListDevice (32429)] = 165;
parentAddress [PaneStream.ListDevice (33028)] = 166;
parentAddress [PaneStream.ListDevice (33100)] = 167;
parentAddress [PaneStream.ListDevice (33045)] = 168;
parentAddress [PaneStream.ListDevice (33058)] = 169;
parentAddress [PaneStream.ListDevice (33081)] = 170;
parentAddress [PaneStream.ListDevice (33168)] = 171;
parentAddress [PaneStream.ListDevice (33113)] = 172;
parentAddress [PaneStream.ListDevice (33126)] = 173;
parentAddress [PaneStream.ListDevice (33149)] = 174;
parentAddress [PaneStream.ListDevice (32655)] = 175;
parentAddress [PaneStream.ListDevice (33181)] = 176;
parentAddress [PaneStream.ListDevice (33249)] = 177;
parentAddress [PaneStream.ListDevice (33194)] = 178;
parentAddress [PaneStream.ListDevice (33207)] = 179;
parentAddress [PaneStream.ListDevice (33262)] = 180;
parentAddress [PaneStream.ListDevice (33230)] = 181;
parentAddress [PaneStream.ListDevice (32873)] = 182;
parentAddress [PaneStream.ListDevice (32470)] = 183;
parentAddress [PaneStream.ListDevice (33343)] = 184;
parentAddress [PaneStream.ListDevice (33288)] = 185;
parentAddress [PaneStream.ListDevice (33301)] = 186;
parentAddress [PaneStream.ListDevice (33324)] = 187;
parentAddress [PaneStream.ListDevice (33356)] = 188;
parentAddress [PaneStream.ListDevice (32696)] = 189;
parentAddress [PaneStream.ListDevice (32566)] = 190;
parentAddress [PaneStream.ListDevice (33456)] = 191;
parentAddress [PaneStream.ListDevice (33401)] = 192;
parentAddress [PaneStream.ListDevice (33414)] = 193;
parentAddress [PaneStream.ListDevice (33480)] = 194;
parentAddress [PaneStream.ListDevice (33437)] = 195;
parentAddress [PaneStream.ListDevice (33469)] = 196;
parentAddress [PaneStream.ListDevice (32513)] = 197;
parentAddress [PaneStream.ListDevice (33493)] = 198;
parentAddress [PaneStream.ListDevice (33565)] = 199;
parentAddress [PaneStream.ListDevice (33510)] = 200;
parentAddress [PaneStream.ListDevice (33523)] = 201;
parentAddress [PaneStream.ListDevice (33546)] = 202;
parentAddress [PaneStream.ListDevice (33633)] = 203;
parentAddress [PaneStream.ListDevice (33578)] = 204;
parentAddress [PaneStream.ListDevice (33591)] = 205;
parentAddress [PaneStream.ListDevice (33614)] = 206;
parentAddress [PaneStream.ListDevice (32866)] = 207;
parentAddress [PaneStream.ListDevice (33646)] = 208;
parentAddress [PaneStream.ListDevice (33714)] = 209;
parentAddress [PaneStream.ListDevice (33659)] = 210;
parentAddress [PaneStream.ListDevice (33672)] = 211;
parentAddress [PaneStream.ListDevice (33727)] = 212;
parentAddress [PaneStream.ListDevice (33695)] = 213;
parentAddress [PaneStream.ListDevice (32728)] = 214;
parentAddress [PaneStream.ListDevice (32548)] = 215;
parentAddress [PaneStream.ListDevice (33808)] = 216;
parentAddress [PaneStream.ListDevice (33753)] = 217;
parentAddress [PaneStream.ListDevice (33766)] = 218;
parentAddress [PaneStream.ListDevice (33789)] = 219;
parentAddress [PaneStream.ListDevice (33821)] = 220;
parentAddress [PaneStream.ListDevice (32773)] = 221;
// The final assignment, index 222. With 223 calls, six extra uses of 32041 and one extra use of
// 31129, the table ends with at most 216 entries when equal arguments yield equal strings. Count
// can be lower still if different arguments happen to return equal strings.
parentAddress [PaneStream.ListDevice (33834)] = 222;
        }
    }
}
