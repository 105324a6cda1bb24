/*
 * Gives ReferenceSettings, a partial subclass of ResourceStack, its construction defaults and a
 * static table that maps strings to positions. The internal constructor only writes fixed starting
 * values into managerEnabled and FreeNode, and it does not touch wrapperCount. OrderEmulator is a
 * private static method that replaces wrapperCount with a new Dictionary<string, int>. Its keys
 * come from ToolbarService.NavigateProcess, called with a run of integer arguments, and its values
 * count up from 0 to 222 in the order written. Code that reads wrapperCount depends on
 * OrderEmulator having run first, and because the method is private, that call has to come from
 * inside ReferenceSettings.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class ReferenceSettings : ResourceStack
	{
		/// <summary>
		/// The parameterless ResourceStack constructor runs before this body, so anything the base
		/// sets up is already in place when these two assignments happen. Creating an instance does
		/// not build the lookup table; the two are independent.
		/// </summary>
		internal ReferenceSettings() {
			
			// The constructor takes no arguments, so every instance starts from this same pair of
			// values unless other code changes them afterward.
			managerEnabled = 2048;
			// Neither assignment reads the other field, so swapping the order of these two lines
			// would not change the result.
			FreeNode = 256;
		}

        /// <summary>
        /// wrapperCount is written from a static method with no instance at hand, so there is one
        /// table shared by all ReferenceSettings objects. Each call throws away the previous map
        /// and builds a new one. Any reference taken to the old dictionary keeps pointing at the
        /// old contents.
        /// </summary>
        private static void OrderEmulator()
        {
            // The new dictionary is stored in the field before any entry is added. While the
            // assignments below run, the field points at a partly filled map. If a NavigateProcess
            // call throws, the map stays holding only the entries written before the failing call.
            // No comparer is passed, so string keys match by ordinal, case-sensitive equality.
            wrapperCount = new Dictionary<string, int>();
        	// Each line maps the string that NavigateProcess yields for its argument to a fixed
        	// integer; here the key from argument 30922 gets 0. Reading a key that was never added
        	// through the indexer throws KeyNotFoundException, so callers that may hold other
        	// strings should use TryGetValue or ContainsKey.
        	wrapperCount[ToolbarService.NavigateProcess(30922)] = 0;
        	wrapperCount[ToolbarService.NavigateProcess(30933)] = 1;
        	wrapperCount[ToolbarService.NavigateProcess(30946)] = 2;
        	wrapperCount[ToolbarService.NavigateProcess(30963)] = 3;
        	wrapperCount[ToolbarService.NavigateProcess(30984)] = 4;
        	wrapperCount[ToolbarService.NavigateProcess(30997)] = 5;
        	wrapperCount[ToolbarService.NavigateProcess(31012)] = 6;
        	wrapperCount[ToolbarService.NavigateProcess(31807)] = 7;
        	wrapperCount[ToolbarService.NavigateProcess(31052)] = 8;
        	wrapperCount[ToolbarService.NavigateProcess(31071)] = 9;
        	wrapperCount[ToolbarService.NavigateProcess(31092)] = 10;
        	wrapperCount[ToolbarService.NavigateProcess(31109)] = 11;
        	wrapperCount[ToolbarService.NavigateProcess(31118)] = 12;
        	wrapperCount[ToolbarService.NavigateProcess(31129)] = 13;
        	wrapperCount[ToolbarService.NavigateProcess(31142)] = 14;
        	wrapperCount[ToolbarService.NavigateProcess(31155)] = 15;
        	wrapperCount[ToolbarService.NavigateProcess(31166)] = 16;
        	wrapperCount[ToolbarService.NavigateProcess(31175)] = 17;
        	wrapperCount[ToolbarService.NavigateProcess(31182)] = 18;
        	wrapperCount[ToolbarService.NavigateProcess(31189)] = 19;
        	wrapperCount[ToolbarService.NavigateProcess(31200)] = 20;
        	wrapperCount[ToolbarService.NavigateProcess(31209)] = 21;
        	wrapperCount[ToolbarService.NavigateProcess(31218)] = 22;
        	wrapperCount[ToolbarService.NavigateProcess(31225)] = 23;
        	wrapperCount[ToolbarService.NavigateProcess(31236)] = 24;
        	wrapperCount[ToolbarService.NavigateProcess(31247)] = 25;
        	wrapperCount[ToolbarService.NavigateProcess(31256)] = 26;
        	wrapperCount[ToolbarService.NavigateProcess(31267)] = 27;
        	wrapperCount[ToolbarService.NavigateProcess(31286)] = 28;
        	wrapperCount[ToolbarService.NavigateProcess(31295)] = 29;
        	wrapperCount[ToolbarService.NavigateProcess(31306)] = 30;
        	wrapperCount[ToolbarService.NavigateProcess(31321)] = 31;
        	wrapperCount[ToolbarService.NavigateProcess(31338)] = 32;
        	wrapperCount[ToolbarService.NavigateProcess(31343)] = 33;
        	wrapperCount[ToolbarService.NavigateProcess(31346)] = 34;
        	wrapperCount[ToolbarService.NavigateProcess(31349)] = 35;
        	wrapperCount[ToolbarService.NavigateProcess(31352)] = 36;
        	wrapperCount[ToolbarService.NavigateProcess(31355)] = 37;
        	wrapperCount[ToolbarService.NavigateProcess(31358)] = 38;
        	wrapperCount[ToolbarService.NavigateProcess(31361)] = 39;
        	// The arguments do not rise in step with the values. Here 166 sits between 31361 and
        	// 31364, yet its key gets 40, the next number in the run. Values are written as
        	// literals, not computed from the argument or the line's place, so the sequence stays
        	// 0 to 222 only while each line carries the next number by hand.
        	wrapperCount[ToolbarService.NavigateProcess(166)] = 40;
        	wrapperCount[ToolbarService.NavigateProcess(31364)] = 41;
        	wrapperCount[ToolbarService.NavigateProcess(31367)] = 42;
        	wrapperCount[ToolbarService.NavigateProcess(31370)] = 43;
        	wrapperCount[ToolbarService.NavigateProcess(31373)] = 44;
        	wrapperCount[ToolbarService.NavigateProcess(31376)] = 45;
        	wrapperCount[ToolbarService.NavigateProcess(31379)] = 46;
        	wrapperCount[ToolbarService.NavigateProcess(31382)] = 47;
        	wrapperCount[ToolbarService.NavigateProcess(31385)] = 48;
        	wrapperCount[ToolbarService.NavigateProcess(31388)] = 49;
        	wrapperCount[ToolbarService.NavigateProcess(31391)] = 50;
        	wrapperCount[ToolbarService.NavigateProcess(31394)] = 51;
        	wrapperCount[ToolbarService.NavigateProcess(31397)] = 52;
        	wrapperCount[ToolbarService.NavigateProcess(31400)] = 53;
        	// Likewise 163 falls well outside the surrounding arguments, and its key still gets
        	// 54, the next number in the run.
        	wrapperCount[ToolbarService.NavigateProcess(163)] = 54;
        	wrapperCount[ToolbarService.NavigateProcess(31403)] = 55;
        	wrapperCount[ToolbarService.NavigateProcess(31406)] = 56;
        	wrapperCount[ToolbarService.NavigateProcess(31409)] = 57;
        	wrapperCount[ToolbarService.NavigateProcess(31412)] = 58;
        	wrapperCount[ToolbarService.NavigateProcess(31415)] = 59;
        	wrapperCount[ToolbarService.NavigateProcess(31438)] = 60;
        	wrapperCount[ToolbarService.NavigateProcess(31457)] = 61;
        	wrapperCount[ToolbarService.NavigateProcess(31482)] = 62;
        	wrapperCount[ToolbarService.NavigateProcess(31505)] = 63;
        	wrapperCount[ToolbarService.NavigateProcess(32229)] = 64;
        	wrapperCount[ToolbarService.NavigateProcess(31545)] = 65;
            wrapperCount[ToolbarService.NavigateProcess(31548)] = 66;
        	wrapperCount[ToolbarService.NavigateProcess(31551)] = 67;
        	wrapperCount[ToolbarService.NavigateProcess(31554)] = 68;
        	wrapperCount[ToolbarService.NavigateProcess(31557)] = 69;
        	wrapperCount[ToolbarService.NavigateProcess(31560)] = 70;
        	wrapperCount[ToolbarService.NavigateProcess(31563)] = 71;
        	wrapperCount[ToolbarService.NavigateProcess(31566)] = 72;
        	wrapperCount[ToolbarService.NavigateProcess(31569)] = 73;
        	wrapperCount[ToolbarService.NavigateProcess(31572)] = 74;
        	wrapperCount[ToolbarService.NavigateProcess(31575)] = 75;
        	wrapperCount[ToolbarService.NavigateProcess(31578)] = 76;
        	wrapperCount[ToolbarService.NavigateProcess(31581)] = 77;
        	wrapperCount[ToolbarService.NavigateProcess(31584)] = 78;
        	wrapperCount[ToolbarService.NavigateProcess(31587)] = 79;
        	wrapperCount[ToolbarService.NavigateProcess(31590)] = 80;
        	wrapperCount[ToolbarService.NavigateProcess(31593)] = 81;
        	wrapperCount[ToolbarService.NavigateProcess(31596)] = 82;
        	wrapperCount[ToolbarService.NavigateProcess(31599)] = 83;
        	wrapperCount[ToolbarService.NavigateProcess(31602)] = 84;
        	wrapperCount[ToolbarService.NavigateProcess(31605)] = 85;
        	wrapperCount[ToolbarService.NavigateProcess(31608)] = 86;
        	wrapperCount[ToolbarService.NavigateProcess(31611)] = 87;
        	wrapperCount[ToolbarService.NavigateProcess(31614)] = 88;
        	wrapperCount[ToolbarService.NavigateProcess(31617)] = 89;
        	wrapperCount[ToolbarService.NavigateProcess(31620)] = 90;
        	wrapperCount[ToolbarService.NavigateProcess(31623)] = 91;
        	wrapperCount[ToolbarService.NavigateProcess(31642)] = 92;
        	wrapperCount[ToolbarService.NavigateProcess(31649)] = 93;
        	wrapperCount[ToolbarService.NavigateProcess(31670)] = 94;
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 95;
        	wrapperCount[ToolbarService.NavigateProcess(38015)] = 96;
        	// The indexer assigns rather than adds, so writing a key that is already present does
        	// not throw; the old value is replaced. Argument 32041 was used two lines up. If
        	// NavigateProcess gives the same string both times, that key's value goes from 95 to
        	// 97, and after the later uses of 32041 further down it ends at 125.
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 97;
        	wrapperCount[ToolbarService.NavigateProcess(32054)] = 98;
        	wrapperCount[ToolbarService.NavigateProcess(31762)] = 99;
        	wrapperCount[ToolbarService.NavigateProcess(32083)] = 100;
        	wrapperCount[ToolbarService.NavigateProcess(32164)] = 101;
        	wrapperCount[ToolbarService.NavigateProcess(31961)] = 102;
        	wrapperCount[ToolbarService.NavigateProcess(31974)] = 103;
        	wrapperCount[ToolbarService.NavigateProcess(32251)] = 104;
        	wrapperCount[ToolbarService.NavigateProcess(32181)] = 105;
        	wrapperCount[ToolbarService.NavigateProcess(33275)] = 106;
        	wrapperCount[ToolbarService.NavigateProcess(31882)] = 107;
        	wrapperCount[ToolbarService.NavigateProcess(32483)] = 108;
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 109;
        	wrapperCount[ToolbarService.NavigateProcess(33388)] = 110;
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 111;
        	// Two lines in a row pass 32041. If both yield the same string, the value 111 written
        	// just above lasts only until this line writes 112.
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 112;
        	wrapperCount[ToolbarService.NavigateProcess(31526)] = 113;
        	wrapperCount[ToolbarService.NavigateProcess(31031)] = 114;
        	wrapperCount[ToolbarService.NavigateProcess(31830)] = 115;
        	wrapperCount[ToolbarService.NavigateProcess(32108)] = 116;
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 117;
        	wrapperCount[ToolbarService.NavigateProcess(31948)] = 118;
        	wrapperCount[ToolbarService.NavigateProcess(32416)] = 119;
        	wrapperCount[ToolbarService.NavigateProcess(32272)] = 120;
        	wrapperCount[ToolbarService.NavigateProcess(32636)] = 121;
        	wrapperCount[ToolbarService.NavigateProcess(33740)] = 122;
        	wrapperCount[ToolbarService.NavigateProcess(31909)] = 123;
        	wrapperCount[ToolbarService.NavigateProcess(32561)] = 124;
        	// This is the last use of argument 32041 in the table. If each of its calls yields the
        	// same string, lookups under that key see 125, and none of 95, 97, 109, 111, 112 or
        	// 117 can be found under it.
        	wrapperCount[ToolbarService.NavigateProcess(32041)] = 125;
        	wrapperCount[ToolbarService.NavigateProcess(33853)] = 126;
        	wrapperCount[ToolbarService.NavigateProcess(33369)] = 127;
        	wrapperCount[ToolbarService.NavigateProcess(31691)] = 128;
        	wrapperCount[ToolbarService.NavigateProcess(31712)] = 129;
        	wrapperCount[ToolbarService.NavigateProcess(31721)] = 130;
        	wrapperCount[ToolbarService.NavigateProcess(31790)] = 131;
        	wrapperCount[ToolbarService.NavigateProcess(31755)] = 132;
        	wrapperCount[ToolbarService.NavigateProcess(32741)] = 133;
        	wrapperCount[ToolbarService.NavigateProcess(31775)] = 134;
        	wrapperCount[ToolbarService.NavigateProcess(32326)] = 135;
        	wrapperCount[ToolbarService.NavigateProcess(32917)] = 136;
        	wrapperCount[ToolbarService.NavigateProcess(32434)] = 137;
        	wrapperCount[ToolbarService.NavigateProcess(31855)] = 138;
        	wrapperCount[ToolbarService.NavigateProcess(32610)] = 139;
        	// Argument 31129 was already used for value 13. If it yields the same string again,
        	// that key ends up mapped to 140, and 13 is found under no key, since no other line
        	// writes 13. A repeated key also adds no new entry, so Count ends up lower.
        	wrapperCount[ToolbarService.NavigateProcess(31129)] = 140;
        	wrapperCount[ToolbarService.NavigateProcess(32834)] = 141;
        	wrapperCount[ToolbarService.NavigateProcess(32283)] = 142;
        	wrapperCount[ToolbarService.NavigateProcess(32760)] = 143;
        	wrapperCount[ToolbarService.NavigateProcess(32677)] = 144;
        	wrapperCount[ToolbarService.NavigateProcess(32811)] = 145;
        	wrapperCount[ToolbarService.NavigateProcess(32890)] = 146;
        	wrapperCount[ToolbarService.NavigateProcess(32240)] = 147;
        	wrapperCount[ToolbarService.NavigateProcess(32631)] = 148;
        	wrapperCount[ToolbarService.NavigateProcess(32022)] = 149;
        	wrapperCount[ToolbarService.NavigateProcess(31993)] = 150;
        	wrapperCount[ToolbarService.NavigateProcess(32352)] = 151;
        	wrapperCount[ToolbarService.NavigateProcess(32587)] = 152;
        	wrapperCount[ToolbarService.NavigateProcess(32488)] = 153;
        	wrapperCount[ToolbarService.NavigateProcess(32135)] = 154;
        	wrapperCount[ToolbarService.NavigateProcess(32707)] = 155;
        	wrapperCount[ToolbarService.NavigateProcess(32662)] = 156;
        	wrapperCount[ToolbarService.NavigateProcess(32784)] = 157;
        	wrapperCount[ToolbarService.NavigateProcess(32204)] = 158;
        	wrapperCount[ToolbarService.NavigateProcess(32991)] = 159;
        	wrapperCount[ToolbarService.NavigateProcess(32936)] = 160;
        	wrapperCount[ToolbarService.NavigateProcess(32949)] = 161;
        	wrapperCount[ToolbarService.NavigateProcess(33015)] = 162;
        	wrapperCount[ToolbarService.NavigateProcess(32972)] = 163;
        	wrapperCount[ToolbarService.NavigateProcess(33004)] = 164;
        	wrapperCount[ToolbarService.NavigateProcess(32429)] = 165;
        	wrapperCount[ToolbarService.NavigateProcess(33028)] = 166;
        	wrapperCount[ToolbarService.NavigateProcess(33100)] = 167;
        	wrapperCount[ToolbarService.NavigateProcess(33045)] = 168;
        	wrapperCount[ToolbarService.NavigateProcess(33058)] = 169;
        	wrapperCount[ToolbarService.NavigateProcess(33081)] = 170;
        	wrapperCount[ToolbarService.NavigateProcess(33168)] = 171;
        	wrapperCount[ToolbarService.NavigateProcess(33113)] = 172;
        	wrapperCount[ToolbarService.NavigateProcess(33126)] = 173;
        	wrapperCount[ToolbarService.NavigateProcess(33149)] = 174;
        	wrapperCount[ToolbarService.NavigateProcess(32655)] = 175;
        	wrapperCount[ToolbarService.NavigateProcess(33181)] = 176;
        	wrapperCount[ToolbarService.NavigateProcess(33249)] = 177;
        	wrapperCount[ToolbarService.NavigateProcess(33194)] = 178;
        	wrapperCount[ToolbarService.NavigateProcess(33207)] = 179;
        	wrapperCount[ToolbarService.NavigateProcess(33262)] = 180;
        	wrapperCount[ToolbarService.NavigateProcess(33230)] = 181;
        	wrapperCount[ToolbarService.NavigateProcess(32873)] = 182;
        	wrapperCount[ToolbarService.NavigateProcess(32470)] = 183;
        	wrapperCount[ToolbarService.NavigateProcess(33343)] = 184;
        	wrapperCount[ToolbarService.NavigateProcess(33288)] = 185;
        	wrapperCount[ToolbarService.NavigateProcess(33301)] = 186;
        	wrapperCount[ToolbarService.NavigateProcess(33324)] = 187;
        	wrapperCount[ToolbarService.NavigateProcess(33356)] = 188;
        	wrapperCount[ToolbarService.NavigateProcess(32696)] = 189;
        	wrapperCount[ToolbarService.NavigateProcess(32566)] = 190;
        	wrapperCount[ToolbarService.NavigateProcess(33456)] = 191;
        	wrapperCount[ToolbarService.NavigateProcess(33401)] = 192;
        	wrapperCount[ToolbarService.NavigateProcess(33414)] = 193;
        	wrapperCount[ToolbarService.NavigateProcess(33480)] = 194;
        	wrapperCount[ToolbarService.NavigateProcess(33437)] = 195;
        	wrapperCount[ToolbarService.NavigateProcess(33469)] = 196;
        	wrapperCount[ToolbarService.NavigateProcess(32513)] = 197;
        	wrapperCount[ToolbarService.NavigateProcess(33493)] = 198;
        	wrapperCount[ToolbarService.NavigateProcess(33565)] = 199;
        	wrapperCount[ToolbarService.NavigateProcess(33510)] = 200;
        	wrapperCount[ToolbarService.NavigateProcess(33523)] = 201;
        	wrapperCount[ToolbarService.NavigateProcess(33546)] = 202;
        	wrapperCount[ToolbarService.NavigateProcess(33633)] = 203;
        	wrapperCount[ToolbarService.NavigateProcess(33578)] = 204;
        	wrapperCount[ToolbarService.NavigateProcess(33591)] = 205;
        	wrapperCount[ToolbarService.NavigateProcess(33614)] = 206;
        	wrapperCount[ToolbarService.NavigateProcess(32866)] = 207;
        	wrapperCount[ToolbarService.NavigateProcess(33646)] = 208;
        	wrapperCount[ToolbarService.NavigateProcess(33714)] = 209;
        	wrapperCount[ToolbarService.NavigateProcess(33659)] = 210;
        	wrapperCount[ToolbarService.NavigateProcess(33672)] = 211;
        	wrapperCount[ToolbarService.NavigateProcess(33727)] = 212;
        	wrapperCount[ToolbarService.NavigateProcess(33695)] = 213;
        	wrapperCount[ToolbarService.NavigateProcess(32728)] = 214;
        	wrapperCount[ToolbarService.NavigateProcess(32548)] = 215;
        	wrapperCount[ToolbarService.NavigateProcess(33808)] = 216;
        	wrapperCount[ToolbarService.NavigateProcess(33753)] = 217;
        	wrapperCount[ToolbarService.NavigateProcess(33766)] = 218;
        	wrapperCount[ToolbarService.NavigateProcess(33789)] = 219;
        	wrapperCount[ToolbarService.NavigateProcess(33821)] = 220;
        	wrapperCount[ToolbarService.NavigateProcess(32773)] = 221;
        	// This is the last of 223 assignments, carrying values 0 through 222. The dictionary
        	// holds 223 entries only if every key differs; repeated keys leave fewer. The method
        	// returns nothing, so callers see its work only through wrapperCount.
        	wrapperCount[ToolbarService.NavigateProcess(33834)] = 222;
        }
    }
}
