/*
 * Builds a static map from strings to small integers. Each string is what
 * AssemblyDesigner.QuoteXmlFile returns for a fixed integer argument, and each is paired with a
 * running number from 0 up to 222 in statement order. ExtractXmlFile only writes the map and never
 * reads it, so a lookup in colorLength sees these entries only after the method has run. Each call
 * starts from a new dictionary, so entries from an earlier call are replaced, not merged. The
 * order of the statements decides which string gets which number.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ContextEditor : DockingPaneAttribute
	{
		/// <summary>
		/// Static and parameterless, it acts only on shared state: it writes the class-level
		/// colorLength field and returns nothing. It makes one QuoteXmlFile call and one indexer
		/// write per statement, 223 in all. Every statement reaches the dictionary through the
		/// field again. The method must therefore not run on two threads at once, or while another
		/// thread reads the map, because Dictionary does not synchronise concurrent writes.
		/// </summary>
		static void ExtractXmlFile()
		{
			// The field takes the new dictionary before any entry is added, so other code holding
			// ContextEditor can see it while it is only partly filled. No comparer is passed, so
			// keys use the default string equality: ordinal and case-sensitive, meaning two
			// strings that differ only in letter case are separate keys.
			ContextEditor.colorLength = new Dictionary<string, int>();
			// The indexer setter, unlike Add, never throws when the key already exists; it
			// replaces the stored number. A null key does throw ArgumentNullException. That would
			// end the method and leave the field pointing at a map with only the entries written
			// before the failing statement; at this first statement, none. The number given here
			// is 0, and each following statement gives one more than the one before.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
			// The arguments do not rise steadily: 31807 sits between 31012 and 31052. The stored
			// number comes from the statement's position, not from the argument. Moving this
			// statement would therefore renumber it and every key it passes, while changing only
			// the argument would leave the number at 7.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
			// Small arguments appear among ones above 31000: 166 here, and 163 a few statements
			// below. They are treated like the others, and this key takes 40 simply because it is
			// the forty-first statement.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(166)] = 40;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
			// Gets 54 by position; the argument 163 plays no part in the number.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(163)] = 54;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
			// From here the gaps between arguments widen and vary (31438, 31457, 31482, 31505).
			// Since only position sets the number, the size of a gap has no effect on the map.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
			// 32229 is out of sequence with its neighbours, like 31807 earlier. The key it yields
			// still takes 64, the next number in the run.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
			// QuoteXmlFile(32041) is called here for 95 and again for 97, 109, 111, 112, 117 and
			// 125, seven times in all. Each later assignment to an equal key replaces the number
			// stored before. If all seven calls return equal strings, the key ends up holding 125.
			// The dictionary then has six fewer entries than there are statements.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
			// The key from 38015 is written once here, with 96. It keeps that number unless some
			// later argument yields an equal string.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
			// The second call with 32041. For an equal key this replaces 95 with 97, and a lookup
			// made after the method returns would not see 95.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
			// The third call with 32041; for an equal key the stored number moves to 109. The two
			// calls after the next statement move it on to 111 and then 112.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
			// 31526 comes well before its neighbours in value, yet still takes 113 by position.
			// Arguments below 31700 keep appearing all through this stretch.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
			// The sixth call with 32041, writing 117 over the earlier number for an equal key.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
			// The last of the seven calls with 32041. After it, for equal keys, the entry holds
			// 125, and that is the number any later lookup of that string returns.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
			// From here to the end the numbers keep rising by one per statement. Each new key
			// takes the current count of statements run so far, minus one.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32855)] = 140;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
			// 32991 stands before 32936 and 32949, which shows again that argument order and
			// number order differ. Sorting these statements by argument would change the mapping.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
			// Numbers keep pace with position: this is the 190th statement, so it stores 189.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
			// The last entry takes 222, so the numbers written span 0 to 222 inclusive. With 223
			// statements and 32041 passed seven times, the map holds at most 217 entries when the
			// method returns. It holds fewer if QuoteXmlFile returns equal strings for different
			// arguments. The code does not check the final count.
			ContextEditor.colorLength[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
		}
	}
}
