/*
 * Builds two static lookup tables that map the strings returned by ActivitySettings.TestLine to
 * integer indices from 0 to 222, and exposes an encoding-record array through an overridden
 * property. RebuildSelection fills variableCache and PublishDirectory fills urlAvailable. Both run
 * the same 223 assignments with the same arguments and indices, so once both have run the two
 * fields hold equal contents in two separate dictionary objects. Each method replaces its field
 * with a fresh dictionary instead of clearing the old one, so code that kept a reference to an
 * earlier table still sees that earlier table. Some arguments are passed more than once; for those
 * keys only the last index written is kept.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS {
	internal partial class FunctionProvider: OptionsLoader {
		#region Methods 

		/// <summary>
		/// Rebuilds variableCache from scratch: it allocates a new Dictionary&lt;string, int&gt;
		/// and writes one key per statement through the indexer setter. The setter adds a missing
		/// key or overwrites an existing one, so a repeated key never throws and the last write
		/// decides its index. A null string from TestLine would throw ArgumentNullException,
		/// because Dictionary forbids null keys. The field would then keep pointing at a partly
		/// filled table.
		/// </summary>
		private static void RebuildSelection() {

			// The new dictionary is stored in the field before any entry is written, and the
			// previous dictionary is neither cleared nor reused. It uses the default string
			// comparer, so keys match by ordinal, case-sensitive equality.
			variableCache = new Dictionary<string, int>();

			// Index 0 comes first. From here each index rises by one per statement, up to 222, so
			// an index is simply the statement's position in this list and does not depend on the
			// TestLine argument.
			variableCache[ActivitySettings.TestLine(30922)] = 0; 

			variableCache[ActivitySettings.TestLine(30933)] = 1; 

			variableCache[ActivitySettings.TestLine(30946)] = 2; 

			variableCache[ActivitySettings.TestLine(30963)] = 3; 

			variableCache[ActivitySettings.TestLine(30984)] = 4; 

			variableCache[ActivitySettings.TestLine(30997)] = 5; 

			variableCache[ActivitySettings.TestLine(31012)] = 6; 

			// This argument falls outside the ascending run of arguments around it, but the index
			// still follows its position as 7. Reordering statements would change indices even if
			// the arguments stayed the same.
			variableCache[ActivitySettings.TestLine(31807)] = 7; 

			variableCache[ActivitySettings.TestLine(31052)] = 8; 

			variableCache[ActivitySettings.TestLine(31071)] = 9; 

			variableCache[ActivitySettings.TestLine(31092)] = 10; 

			variableCache[ActivitySettings.TestLine(31109)] = 11; 

			variableCache[ActivitySettings.TestLine(31118)] = 12; 

			variableCache[ActivitySettings.TestLine(31129)] = 13; 

			variableCache[ActivitySettings.TestLine(31142)] = 14; 

			variableCache[ActivitySettings.TestLine(31155)] = 15; 

			variableCache[ActivitySettings.TestLine(31166)] = 16; 

			variableCache[ActivitySettings.TestLine(31175)] = 17; 

			variableCache[ActivitySettings.TestLine(31182)] = 18; 

			variableCache[ActivitySettings.TestLine(31189)] = 19; 

			variableCache[ActivitySettings.TestLine(31200)] = 20; 

			variableCache[ActivitySettings.TestLine(31209)] = 21; 

			variableCache[ActivitySettings.TestLine(31218)] = 22; 

			variableCache[ActivitySettings.TestLine(31225)] = 23; 

			variableCache[ActivitySettings.TestLine(31236)] = 24; 

			variableCache[ActivitySettings.TestLine(31247)] = 25; 

			variableCache[ActivitySettings.TestLine(31256)] = 26; 

			variableCache[ActivitySettings.TestLine(31267)] = 27; 

			variableCache[ActivitySettings.TestLine(31286)] = 28; 

			variableCache[ActivitySettings.TestLine(31295)] = 29; 

			variableCache[ActivitySettings.TestLine(31306)] = 30; 

			variableCache[ActivitySettings.TestLine(31321)] = 31; 

			variableCache[ActivitySettings.TestLine(31338)] = 32; 

			variableCache[ActivitySettings.TestLine(31343)] = 33; 

			variableCache[ActivitySettings.TestLine(31346)] = 34; 

			variableCache[ActivitySettings.TestLine(31349)] = 35; 

			variableCache[ActivitySettings.TestLine(31352)] = 36; 

			variableCache[ActivitySettings.TestLine(31355)] = 37; 

			variableCache[ActivitySettings.TestLine(31358)] = 38; 

			variableCache[ActivitySettings.TestLine(31361)] = 39; 

			// The argument here is far below its neighbours, yet the index continues as 40.
			// Whatever string it yields, that string is stored under the next positional index.
			variableCache[ActivitySettings.TestLine(166)] = 40; 

			variableCache[ActivitySettings.TestLine(31364)] = 41; 

			variableCache[ActivitySettings.TestLine(31367)] = 42; 

			variableCache[ActivitySettings.TestLine(31370)] = 43; 

			variableCache[ActivitySettings.TestLine(31373)] = 44; 

			variableCache[ActivitySettings.TestLine(31376)] = 45; 

			variableCache[ActivitySettings.TestLine(31379)] = 46; 

			variableCache[ActivitySettings.TestLine(31382)] = 47; 

			variableCache[ActivitySettings.TestLine(31385)] = 48; 

			variableCache[ActivitySettings.TestLine(31388)] = 49; 

			variableCache[ActivitySettings.TestLine(31391)] = 50; 

			variableCache[ActivitySettings.TestLine(31394)] = 51; 

			variableCache[ActivitySettings.TestLine(31397)] = 52; 

			variableCache[ActivitySettings.TestLine(31400)] = 53; 

			// This is another argument outside the surrounding run, again given the next
			// positional index, 54. Inserting a statement anywhere above shifts every later index
			// by one.
			variableCache[ActivitySettings.TestLine(163)] = 54; 

			variableCache[ActivitySettings.TestLine(31403)] = 55; 

			variableCache[ActivitySettings.TestLine(31406)] = 56; 

			variableCache[ActivitySettings.TestLine(31409)] = 57; 

			variableCache[ActivitySettings.TestLine(31412)] = 58; 

			variableCache[ActivitySettings.TestLine(31415)] = 59; 

			variableCache[ActivitySettings.TestLine(31438)] = 60; 

			variableCache[ActivitySettings.TestLine(31457)] = 61; 

			variableCache[ActivitySettings.TestLine(31482)] = 62; 

			variableCache[ActivitySettings.TestLine(31505)] = 63; 

			// This is the first of a stretch where arguments no longer rise with the index. From
			// here the pairs must be read one by one, and no argument order can be relied on.
			variableCache[ActivitySettings.TestLine(32229)] = 64; 

			variableCache[ActivitySettings.TestLine(31545)] = 65; 

			variableCache[ActivitySettings.TestLine(31548)] = 66; 

			variableCache[ActivitySettings.TestLine(31551)] = 67; 

			variableCache[ActivitySettings.TestLine(31554)] = 68; 

			variableCache[ActivitySettings.TestLine(31557)] = 69; 

			variableCache[ActivitySettings.TestLine(31560)] = 70; 

			variableCache[ActivitySettings.TestLine(31563)] = 71; 

			variableCache[ActivitySettings.TestLine(31566)] = 72; 

			variableCache[ActivitySettings.TestLine(31569)] = 73; 

			variableCache[ActivitySettings.TestLine(31572)] = 74; 

			variableCache[ActivitySettings.TestLine(31575)] = 75; 

			variableCache[ActivitySettings.TestLine(31578)] = 76; 

			variableCache[ActivitySettings.TestLine(31581)] = 77; 

			variableCache[ActivitySettings.TestLine(31584)] = 78; 

			variableCache[ActivitySettings.TestLine(31587)] = 79; 

			variableCache[ActivitySettings.TestLine(31590)] = 80; 

			variableCache[ActivitySettings.TestLine(31593)] = 81; 

			variableCache[ActivitySettings.TestLine(31596)] = 82; 

			variableCache[ActivitySettings.TestLine(31599)] = 83; 

			variableCache[ActivitySettings.TestLine(31602)] = 84; 

			variableCache[ActivitySettings.TestLine(31605)] = 85; 

			variableCache[ActivitySettings.TestLine(31608)] = 86; 

			variableCache[ActivitySettings.TestLine(31611)] = 87; 

			variableCache[ActivitySettings.TestLine(31614)] = 88; 

			variableCache[ActivitySettings.TestLine(31617)] = 89; 

			variableCache[ActivitySettings.TestLine(31620)] = 90; 

			variableCache[ActivitySettings.TestLine(31623)] = 91; 

			variableCache[ActivitySettings.TestLine(31642)] = 92; 

			variableCache[ActivitySettings.TestLine(31649)] = 93; 

			variableCache[ActivitySettings.TestLine(31670)] = 94; 

			// 32041 is passed here for index 95, and again for 97, 109, 111, 112, 117 and 125. If
			// TestLine returns the same string for the same argument, each later write overwrites
			// the earlier one, so after the method returns that key holds 125. Indices 95, 97,
			// 109, 111, 112 and 117 are then not stored under any key from this argument.
			variableCache[ActivitySettings.TestLine(32041)] = 95; 

			variableCache[ActivitySettings.TestLine(38015)] = 96; 

			// This is the second write to the 32041 key: the 95 stored two statements earlier
			// becomes 97. Count does not grow, because overwriting an existing key adds no entry.
			variableCache[ActivitySettings.TestLine(32041)] = 97; 

			variableCache[ActivitySettings.TestLine(32054)] = 98; 

			variableCache[ActivitySettings.TestLine(31762)] = 99; 

			variableCache[ActivitySettings.TestLine(32083)] = 100; 

			variableCache[ActivitySettings.TestLine(32164)] = 101; 

			variableCache[ActivitySettings.TestLine(31961)] = 102; 

			variableCache[ActivitySettings.TestLine(31974)] = 103; 

			variableCache[ActivitySettings.TestLine(32251)] = 104; 

			variableCache[ActivitySettings.TestLine(32181)] = 105; 

			variableCache[ActivitySettings.TestLine(33275)] = 106; 

			variableCache[ActivitySettings.TestLine(31882)] = 107; 

			variableCache[ActivitySettings.TestLine(32483)] = 108; 

			// This is the third write to the 32041 key, replacing 97 with 109.
			variableCache[ActivitySettings.TestLine(32041)] = 109; 

			variableCache[ActivitySettings.TestLine(33388)] = 110; 

			// This statement and the next both write to the 32041 key, 111 and then 112. The value
			// 111 is replaced one statement later and is never visible once the method finishes.
			variableCache[ActivitySettings.TestLine(32041)] = 111; 

			variableCache[ActivitySettings.TestLine(32041)] = 112; 

			variableCache[ActivitySettings.TestLine(31526)] = 113; 

			variableCache[ActivitySettings.TestLine(31031)] = 114; 

			variableCache[ActivitySettings.TestLine(31830)] = 115; 

			variableCache[ActivitySettings.TestLine(32108)] = 116; 

			// This write replaces 112 with 117 under the 32041 key.
			variableCache[ActivitySettings.TestLine(32041)] = 117; 

			variableCache[ActivitySettings.TestLine(31948)] = 118; 

			variableCache[ActivitySettings.TestLine(32416)] = 119; 

			variableCache[ActivitySettings.TestLine(32272)] = 120; 

			variableCache[ActivitySettings.TestLine(32636)] = 121; 

			variableCache[ActivitySettings.TestLine(33740)] = 122; 

			variableCache[ActivitySettings.TestLine(31909)] = 123; 

			variableCache[ActivitySettings.TestLine(32561)] = 124; 

			// This is the last write to 32041. From here that key holds 125, which is the value a
			// lookup returns once the method has finished.
			variableCache[ActivitySettings.TestLine(32041)] = 125; 

			variableCache[ActivitySettings.TestLine(33853)] = 126; 

			variableCache[ActivitySettings.TestLine(33369)] = 127; 

			variableCache[ActivitySettings.TestLine(31691)] = 128; 

			variableCache[ActivitySettings.TestLine(31712)] = 129; 

			variableCache[ActivitySettings.TestLine(31721)] = 130; 

			variableCache[ActivitySettings.TestLine(31790)] = 131; 

			variableCache[ActivitySettings.TestLine(31755)] = 132; 

			variableCache[ActivitySettings.TestLine(32741)] = 133; 

			variableCache[ActivitySettings.TestLine(31775)] = 134; 

			variableCache[ActivitySettings.TestLine(32326)] = 135; 

			variableCache[ActivitySettings.TestLine(32917)] = 136; 

			variableCache[ActivitySettings.TestLine(32434)] = 137; 

			variableCache[ActivitySettings.TestLine(31855)] = 138; 

			variableCache[ActivitySettings.TestLine(32610)] = 139; 

			// 31129 was already used for index 13, so this write replaces 13 with 140 under the
			// same key, provided TestLine returns the same string both times. Worked through:
			// after the method ends, looking up that string gives 140, and no key from this
			// argument maps to 13.
			variableCache[ActivitySettings.TestLine(31129)] = 140; 

			variableCache[ActivitySettings.TestLine(32834)] = 141; 

			variableCache[ActivitySettings.TestLine(32283)] = 142; 

			variableCache[ActivitySettings.TestLine(32760)] = 143; 

			variableCache[ActivitySettings.TestLine(32677)] = 144; 

			variableCache[ActivitySettings.TestLine(32811)] = 145; 

			variableCache[ActivitySettings.TestLine(32890)] = 146; 

			variableCache[ActivitySettings.TestLine(32240)] = 147; 

			variableCache[ActivitySettings.TestLine(32631)] = 148; 

			variableCache[ActivitySettings.TestLine(32022)] = 149; 

			variableCache[ActivitySettings.TestLine(31993)] = 150; 

			variableCache[ActivitySettings.TestLine(32352)] = 151; 

			variableCache[ActivitySettings.TestLine(32587)] = 152; 

			variableCache[ActivitySettings.TestLine(32488)] = 153; 

			variableCache[ActivitySettings.TestLine(32135)] = 154; 

			variableCache[ActivitySettings.TestLine(32707)] = 155; 

			variableCache[ActivitySettings.TestLine(32662)] = 156; 

			variableCache[ActivitySettings.TestLine(32784)] = 157; 

			variableCache[ActivitySettings.TestLine(32204)] = 158; 

			variableCache[ActivitySettings.TestLine(32991)] = 159; 

			variableCache[ActivitySettings.TestLine(32936)] = 160; 

			variableCache[ActivitySettings.TestLine(32949)] = 161; 

			variableCache[ActivitySettings.TestLine(33015)] = 162; 

			variableCache[ActivitySettings.TestLine(32972)] = 163; 

			// This pair follows the same positional rule as every statement here: the index is one
			// more than the previous statement's index, 163 to 164. The argument plays no part in
			// choosing the number.
			variableCache[ActivitySettings.TestLine(33004)] = 164; 

			variableCache[ActivitySettings.TestLine(32429)] = 165; 

			variableCache[ActivitySettings.TestLine(33028)] = 166; 

			variableCache[ActivitySettings.TestLine(33100)] = 167; 

			variableCache[ActivitySettings.TestLine(33045)] = 168; 

			variableCache[ActivitySettings.TestLine(33058)] = 169; 

			variableCache[ActivitySettings.TestLine(33081)] = 170; 

			variableCache[ActivitySettings.TestLine(33168)] = 171; 

			variableCache[ActivitySettings.TestLine(33113)] = 172; 

			variableCache[ActivitySettings.TestLine(33126)] = 173; 

			variableCache[ActivitySettings.TestLine(33149)] = 174; 

			variableCache[ActivitySettings.TestLine(32655)] = 175; 

			variableCache[ActivitySettings.TestLine(33181)] = 176; 

			variableCache[ActivitySettings.TestLine(33249)] = 177; 

			variableCache[ActivitySettings.TestLine(33194)] = 178; 

			variableCache[ActivitySettings.TestLine(33207)] = 179; 

			variableCache[ActivitySettings.TestLine(33262)] = 180; 

			variableCache[ActivitySettings.TestLine(33230)] = 181; 

			variableCache[ActivitySettings.TestLine(32873)] = 182; 

			variableCache[ActivitySettings.TestLine(32470)] = 183; 

			variableCache[ActivitySettings.TestLine(33343)] = 184; 

			variableCache[ActivitySettings.TestLine(33288)] = 185; 

			variableCache[ActivitySettings.TestLine(33301)] = 186; 

			variableCache[ActivitySettings.TestLine(33324)] = 187; 

			variableCache[ActivitySettings.TestLine(33356)] = 188; 

			variableCache[ActivitySettings.TestLine(32696)] = 189; 

			variableCache[ActivitySettings.TestLine(32566)] = 190; 

			variableCache[ActivitySettings.TestLine(33456)] = 191; 

			variableCache[ActivitySettings.TestLine(33401)] = 192; 

			variableCache[ActivitySettings.TestLine(33414)] = 193; 

			variableCache[ActivitySettings.TestLine(33480)] = 194; 

			variableCache[ActivitySettings.TestLine(33437)] = 195; 

			variableCache[ActivitySettings.TestLine(33469)] = 196; 

			variableCache[ActivitySettings.TestLine(32513)] = 197; 

			variableCache[ActivitySettings.TestLine(33493)] = 198; 

			variableCache[ActivitySettings.TestLine(33565)] = 199; 

			variableCache[ActivitySettings.TestLine(33510)] = 200; 

			variableCache[ActivitySettings.TestLine(33523)] = 201; 

			variableCache[ActivitySettings.TestLine(33546)] = 202; 

			variableCache[ActivitySettings.TestLine(33633)] = 203; 

			variableCache[ActivitySettings.TestLine(33578)] = 204; 

			variableCache[ActivitySettings.TestLine(33591)] = 205; 

			variableCache[ActivitySettings.TestLine(33614)] = 206; 

			variableCache[ActivitySettings.TestLine(32866)] = 207; 

			variableCache[ActivitySettings.TestLine(33646)] = 208; 

			variableCache[ActivitySettings.TestLine(33714)] = 209; 

			variableCache[ActivitySettings.TestLine(33659)] = 210; 

			variableCache[ActivitySettings.TestLine(33672)] = 211; 

			variableCache[ActivitySettings.TestLine(33727)] = 212; 

			variableCache[ActivitySettings.TestLine(33695)] = 213; 

			variableCache[ActivitySettings.TestLine(32728)] = 214; 

			variableCache[ActivitySettings.TestLine(32548)] = 215; 

			variableCache[ActivitySettings.TestLine(33808)] = 216; 

			variableCache[ActivitySettings.TestLine(33753)] = 217; 

			variableCache[ActivitySettings.TestLine(33766)] = 218; 

			variableCache[ActivitySettings.TestLine(33789)] = 219; 

			variableCache[ActivitySettings.TestLine(33821)] = 220; 

			variableCache[ActivitySettings.TestLine(32773)] = 221; 

			// This is the final entry, index 222. With 223 writes, seven of them to 32041 and two
			// to 31129, the dictionary ends with at most 216 keys, and fewer if different
			// arguments yield equal strings. Stored indices are therefore not a dense range from 0
			// to Count minus 1. A new entry added here would take index 223, and keeping the two
			// methods in step means adding it in PublishDirectory as well.
			variableCache[ActivitySettings.TestLine(33834)] = 222; 
		}

		/// <summary>
		/// Builds urlAvailable from exactly the same argument and index pairs as RebuildSelection,
		/// in the same order, so the same overwrite rules apply: the 32041 key ends at 125 and the
		/// 31129 key at 140. The two tables are independent dictionaries. A change to one after it
		/// is built does not reach the other, and editing the list in only one method makes their
		/// contents differ.
		/// </summary>
		private static void PublishDirectory() {
			// The field receives a new dictionary before the first write. Any dictionary
			// previously stored in urlAvailable is left as it was, so holders of the old reference
			// keep the old contents.
			urlAvailable = new Dictionary<string, int>();

			// Index 0. As in RebuildSelection, each index is the statement's position in the list,
			// counted from zero, and not derived from the argument.
			urlAvailable[ActivitySettings.TestLine(30922)] = 0; 

			urlAvailable[ActivitySettings.TestLine(30933)] = 1; 

			urlAvailable[ActivitySettings.TestLine(30946)] = 2; 

			urlAvailable[ActivitySettings.TestLine(30963)] = 3; 

			urlAvailable[ActivitySettings.TestLine(30984)] = 4; 

			urlAvailable[ActivitySettings.TestLine(30997)] = 5; 

			urlAvailable[ActivitySettings.TestLine(31012)] = 6; 

			urlAvailable[ActivitySettings.TestLine(31807)] = 7; 

			urlAvailable[ActivitySettings.TestLine(31052)] = 8; 

			urlAvailable[ActivitySettings.TestLine(31071)] = 9; 

			urlAvailable[ActivitySettings.TestLine(31092)] = 10; 

			urlAvailable[ActivitySettings.TestLine(31109)] = 11; 

			urlAvailable[ActivitySettings.TestLine(31118)] = 12; 

			urlAvailable[ActivitySettings.TestLine(31129)] = 13; 

			urlAvailable[ActivitySettings.TestLine(31142)] = 14; 

			urlAvailable[ActivitySettings.TestLine(31155)] = 15; 

			urlAvailable[ActivitySettings.TestLine(31166)] = 16; 

			urlAvailable[ActivitySettings.TestLine(31175)] = 17; 

			urlAvailable[ActivitySettings.TestLine(31182)] = 18; 

			urlAvailable[ActivitySettings.TestLine(31189)] = 19; 

			urlAvailable[ActivitySettings.TestLine(31200)] = 20; 

			urlAvailable[ActivitySettings.TestLine(31209)] = 21; 

			urlAvailable[ActivitySettings.TestLine(31218)] = 22; 

			urlAvailable[ActivitySettings.TestLine(31225)] = 23; 

			urlAvailable[ActivitySettings.TestLine(31236)] = 24; 

			urlAvailable[ActivitySettings.TestLine(31247)] = 25; 

			urlAvailable[ActivitySettings.TestLine(31256)] = 26; 

			urlAvailable[ActivitySettings.TestLine(31267)] = 27; 

			urlAvailable[ActivitySettings.TestLine(31286)] = 28; 

			urlAvailable[ActivitySettings.TestLine(31295)] = 29; 

			urlAvailable[ActivitySettings.TestLine(31306)] = 30; 

			urlAvailable[ActivitySettings.TestLine(31321)] = 31; 

			urlAvailable[ActivitySettings.TestLine(31338)] = 32; 

			urlAvailable[ActivitySettings.TestLine(31343)] = 33; 

			urlAvailable[ActivitySettings.TestLine(31346)] = 34; 

			urlAvailable[ActivitySettings.TestLine(31349)] = 35; 

			urlAvailable[ActivitySettings.TestLine(31352)] = 36; 

			urlAvailable[ActivitySettings.TestLine(31355)] = 37; 

			urlAvailable[ActivitySettings.TestLine(31358)] = 38; 

			urlAvailable[ActivitySettings.TestLine(31361)] = 39; 

			// This argument sits out of the surrounding run, matching the statement for index 40
			// in RebuildSelection, and keeps the same positional index.
			urlAvailable[ActivitySettings.TestLine(166)] = 40; 

			urlAvailable[ActivitySettings.TestLine(31364)] = 41; 

			urlAvailable[ActivitySettings.TestLine(31367)] = 42; 

			urlAvailable[ActivitySettings.TestLine(31370)] = 43; 

			urlAvailable[ActivitySettings.TestLine(31373)] = 44; 

			urlAvailable[ActivitySettings.TestLine(31376)] = 45; 

			urlAvailable[ActivitySettings.TestLine(31379)] = 46; 

			urlAvailable[ActivitySettings.TestLine(31382)] = 47; 

			urlAvailable[ActivitySettings.TestLine(31385)] = 48; 

			urlAvailable[ActivitySettings.TestLine(31388)] = 49; 

			urlAvailable[ActivitySettings.TestLine(31391)] = 50; 

			urlAvailable[ActivitySettings.TestLine(31394)] = 51; 

			urlAvailable[ActivitySettings.TestLine(31397)] = 52; 

			urlAvailable[ActivitySettings.TestLine(31400)] = 53; 

			urlAvailable[ActivitySettings.TestLine(163)] = 54; 

			urlAvailable[ActivitySettings.TestLine(31403)] = 55; 

			urlAvailable[ActivitySettings.TestLine(31406)] = 56; 

			urlAvailable[ActivitySettings.TestLine(31409)] = 57; 

			urlAvailable[ActivitySettings.TestLine(31412)] = 58; 

			urlAvailable[ActivitySettings.TestLine(31415)] = 59; 

			urlAvailable[ActivitySettings.TestLine(31438)] = 60; 

			urlAvailable[ActivitySettings.TestLine(31457)] = 61; 

			urlAvailable[ActivitySettings.TestLine(31482)] = 62; 

			urlAvailable[ActivitySettings.TestLine(31505)] = 63; 

			urlAvailable[ActivitySettings.TestLine(32229)] = 64; 

			urlAvailable[ActivitySettings.TestLine(31545)] = 65; 

			urlAvailable[ActivitySettings.TestLine(31548)] = 66; 

			urlAvailable[ActivitySettings.TestLine(31551)] = 67; 

			urlAvailable[ActivitySettings.TestLine(31554)] = 68; 

			urlAvailable[ActivitySettings.TestLine(31557)] = 69; 

			urlAvailable[ActivitySettings.TestLine(31560)] = 70; 

			urlAvailable[ActivitySettings.TestLine(31563)] = 71; 

			urlAvailable[ActivitySettings.TestLine(31566)] = 72; 

			urlAvailable[ActivitySettings.TestLine(31569)] = 73; 

			urlAvailable[ActivitySettings.TestLine(31572)] = 74; 

			urlAvailable[ActivitySettings.TestLine(31575)] = 75; 

			urlAvailable[ActivitySettings.TestLine(31578)] = 76; 

			urlAvailable[ActivitySettings.TestLine(31581)] = 77; 

			urlAvailable[ActivitySettings.TestLine(31584)] = 78; 

			urlAvailable[ActivitySettings.TestLine(31587)] = 79; 

			urlAvailable[ActivitySettings.TestLine(31590)] = 80; 

			urlAvailable[ActivitySettings.TestLine(31593)] = 81; 

			urlAvailable[ActivitySettings.TestLine(31596)] = 82; 

			urlAvailable[ActivitySettings.TestLine(31599)] = 83; 

			urlAvailable[ActivitySettings.TestLine(31602)] = 84; 

			urlAvailable[ActivitySettings.TestLine(31605)] = 85; 

			urlAvailable[ActivitySettings.TestLine(31608)] = 86; 

			urlAvailable[ActivitySettings.TestLine(31611)] = 87; 

			urlAvailable[ActivitySettings.TestLine(31614)] = 88; 

			urlAvailable[ActivitySettings.TestLine(31617)] = 89; 

			urlAvailable[ActivitySettings.TestLine(31620)] = 90; 

			urlAvailable[ActivitySettings.TestLine(31623)] = 91; 

			urlAvailable[ActivitySettings.TestLine(31642)] = 92; 

			urlAvailable[ActivitySettings.TestLine(31649)] = 93; 

			urlAvailable[ActivitySettings.TestLine(31670)] = 94; 

			// This is the first of seven writes to the 32041 key, for indices 95, 97, 109, 111,
			// 112, 117 and 125. Each write overwrites the previous one, leaving 125 once the
			// method ends, exactly as in variableCache.
			urlAvailable[ActivitySettings.TestLine(32041)] = 95; 

			urlAvailable[ActivitySettings.TestLine(38015)] = 96; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 97; 

			urlAvailable[ActivitySettings.TestLine(32054)] = 98; 

			urlAvailable[ActivitySettings.TestLine(31762)] = 99; 

			urlAvailable[ActivitySettings.TestLine(32083)] = 100; 

			urlAvailable[ActivitySettings.TestLine(32164)] = 101; 

			urlAvailable[ActivitySettings.TestLine(31961)] = 102; 

			urlAvailable[ActivitySettings.TestLine(31974)] = 103; 

			urlAvailable[ActivitySettings.TestLine(32251)] = 104; 

			urlAvailable[ActivitySettings.TestLine(32181)] = 105; 

			urlAvailable[ActivitySettings.TestLine(33275)] = 106; 

			urlAvailable[ActivitySettings.TestLine(31882)] = 107; 

			urlAvailable[ActivitySettings.TestLine(32483)] = 108; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 109; 

			urlAvailable[ActivitySettings.TestLine(33388)] = 110; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 111; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 112; 

			urlAvailable[ActivitySettings.TestLine(31526)] = 113; 

			urlAvailable[ActivitySettings.TestLine(31031)] = 114; 

			urlAvailable[ActivitySettings.TestLine(31830)] = 115; 

			urlAvailable[ActivitySettings.TestLine(32108)] = 116; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 117; 

			urlAvailable[ActivitySettings.TestLine(31948)] = 118; 

			urlAvailable[ActivitySettings.TestLine(32416)] = 119; 

			urlAvailable[ActivitySettings.TestLine(32272)] = 120; 

			urlAvailable[ActivitySettings.TestLine(32636)] = 121; 

			urlAvailable[ActivitySettings.TestLine(33740)] = 122; 

			urlAvailable[ActivitySettings.TestLine(31909)] = 123; 

			urlAvailable[ActivitySettings.TestLine(32561)] = 124; 

			urlAvailable[ActivitySettings.TestLine(32041)] = 125; 

			urlAvailable[ActivitySettings.TestLine(33853)] = 126; 

			urlAvailable[ActivitySettings.TestLine(33369)] = 127; 

			urlAvailable[ActivitySettings.TestLine(31691)] = 128; 

			urlAvailable[ActivitySettings.TestLine(31712)] = 129; 

			urlAvailable[ActivitySettings.TestLine(31721)] = 130; 

			urlAvailable[ActivitySettings.TestLine(31790)] = 131; 

			urlAvailable[ActivitySettings.TestLine(31755)] = 132; 

			urlAvailable[ActivitySettings.TestLine(32741)] = 133; 

			urlAvailable[ActivitySettings.TestLine(31775)] = 134; 

			urlAvailable[ActivitySettings.TestLine(32326)] = 135; 

			urlAvailable[ActivitySettings.TestLine(32917)] = 136; 

			urlAvailable[ActivitySettings.TestLine(32434)] = 137; 

			urlAvailable[ActivitySettings.TestLine(31855)] = 138; 

			urlAvailable[ActivitySettings.TestLine(32610)] = 139; 

			// This repeats the 31129 key used for index 13, so the value stored under that key
			// becomes 140. The result is the same as the matching statement in RebuildSelection.
			urlAvailable[ActivitySettings.TestLine(31129)] = 140; 

			urlAvailable[ActivitySettings.TestLine(32834)] = 141; 

			urlAvailable[ActivitySettings.TestLine(32283)] = 142; 

			urlAvailable[ActivitySettings.TestLine(32760)] = 143; 

			urlAvailable[ActivitySettings.TestLine(32677)] = 144; 

			urlAvailable[ActivitySettings.TestLine(32811)] = 145; 

			urlAvailable[ActivitySettings.TestLine(32890)] = 146; 

			urlAvailable[ActivitySettings.TestLine(32240)] = 147; 

			urlAvailable[ActivitySettings.TestLine(32631)] = 148; 

			urlAvailable[ActivitySettings.TestLine(32022)] = 149; 

			urlAvailable[ActivitySettings.TestLine(31993)] = 150; 

			urlAvailable[ActivitySettings.TestLine(32352)] = 151; 

			urlAvailable[ActivitySettings.TestLine(32587)] = 152; 

			urlAvailable[ActivitySettings.TestLine(32488)] = 153; 

			urlAvailable[ActivitySettings.TestLine(32135)] = 154; 

			urlAvailable[ActivitySettings.TestLine(32707)] = 155; 

			urlAvailable[ActivitySettings.TestLine(32662)] = 156; 

			urlAvailable[ActivitySettings.TestLine(32784)] = 157; 

			urlAvailable[ActivitySettings.TestLine(32204)] = 158; 

			urlAvailable[ActivitySettings.TestLine(32991)] = 159; 

			urlAvailable[ActivitySettings.TestLine(32936)] = 160; 

			urlAvailable[ActivitySettings.TestLine(32949)] = 161; 

			urlAvailable[ActivitySettings.TestLine(33015)] = 162; 

			urlAvailable[ActivitySettings.TestLine(32972)] = 163; 

			urlAvailable[ActivitySettings.TestLine(33004)] = 164; 

			urlAvailable[ActivitySettings.TestLine(32429)] = 165; 

			urlAvailable[ActivitySettings.TestLine(33028)] = 166; 

			urlAvailable[ActivitySettings.TestLine(33100)] = 167; 

			urlAvailable[ActivitySettings.TestLine(33045)] = 168; 

			urlAvailable[ActivitySettings.TestLine(33058)] = 169; 

			urlAvailable[ActivitySettings.TestLine(33081)] = 170; 

			urlAvailable[ActivitySettings.TestLine(33168)] = 171; 

			urlAvailable[ActivitySettings.TestLine(33113)] = 172; 

			urlAvailable[ActivitySettings.TestLine(33126)] = 173; 

			urlAvailable[ActivitySettings.TestLine(33149)] = 174; 

			urlAvailable[ActivitySettings.TestLine(32655)] = 175; 

			urlAvailable[ActivitySettings.TestLine(33181)] = 176; 

			urlAvailable[ActivitySettings.TestLine(33249)] = 177; 

			urlAvailable[ActivitySettings.TestLine(33194)] = 178; 

			urlAvailable[ActivitySettings.TestLine(33207)] = 179; 

			urlAvailable[ActivitySettings.TestLine(33262)] = 180; 

			urlAvailable[ActivitySettings.TestLine(33230)] = 181; 

			urlAvailable[ActivitySettings.TestLine(32873)] = 182; 

			urlAvailable[ActivitySettings.TestLine(32470)] = 183; 

			urlAvailable[ActivitySettings.TestLine(33343)] = 184; 

			urlAvailable[ActivitySettings.TestLine(33288)] = 185; 

			urlAvailable[ActivitySettings.TestLine(33301)] = 186; 

			urlAvailable[ActivitySettings.TestLine(33324)] = 187; 

			urlAvailable[ActivitySettings.TestLine(33356)] = 188; 

			urlAvailable[ActivitySettings.TestLine(32696)] = 189; 

			urlAvailable[ActivitySettings.TestLine(32566)] = 190; 

			urlAvailable[ActivitySettings.TestLine(33456)] = 191; 

			urlAvailable[ActivitySettings.TestLine(33401)] = 192; 

			urlAvailable[ActivitySettings.TestLine(33414)] = 193; 

			urlAvailable[ActivitySettings.TestLine(33480)] = 194; 

			urlAvailable[ActivitySettings.TestLine(33437)] = 195; 

			urlAvailable[ActivitySettings.TestLine(33469)] = 196; 

			urlAvailable[ActivitySettings.TestLine(32513)] = 197; 

			urlAvailable[ActivitySettings.TestLine(33493)] = 198; 

			urlAvailable[ActivitySettings.TestLine(33565)] = 199; 

			urlAvailable[ActivitySettings.TestLine(33510)] = 200; 

			urlAvailable[ActivitySettings.TestLine(33523)] = 201; 

			urlAvailable[ActivitySettings.TestLine(33546)] = 202; 

			urlAvailable[ActivitySettings.TestLine(33633)] = 203; 

			urlAvailable[ActivitySettings.TestLine(33578)] = 204; 

			urlAvailable[ActivitySettings.TestLine(33591)] = 205; 

			urlAvailable[ActivitySettings.TestLine(33614)] = 206; 

			urlAvailable[ActivitySettings.TestLine(32866)] = 207; 

			urlAvailable[ActivitySettings.TestLine(33646)] = 208; 

			urlAvailable[ActivitySettings.TestLine(33714)] = 209; 

			urlAvailable[ActivitySettings.TestLine(33659)] = 210; 

			urlAvailable[ActivitySettings.TestLine(33672)] = 211; 

			urlAvailable[ActivitySettings.TestLine(33727)] = 212; 

			urlAvailable[ActivitySettings.TestLine(33695)] = 213; 

			urlAvailable[ActivitySettings.TestLine(32728)] = 214; 

			urlAvailable[ActivitySettings.TestLine(32548)] = 215; 

			urlAvailable[ActivitySettings.TestLine(33808)] = 216; 

			urlAvailable[ActivitySettings.TestLine(33753)] = 217; 

			urlAvailable[ActivitySettings.TestLine(33766)] = 218; 

			urlAvailable[ActivitySettings.TestLine(33789)] = 219; 

			urlAvailable[ActivitySettings.TestLine(33821)] = 220; 

			urlAvailable[ActivitySettings.TestLine(32773)] = 221; 

			// This is the last entry, index 222. As in RebuildSelection, 223 writes leave at most
			// 216 keys, and the highest stored index is 222.
			urlAvailable[ActivitySettings.TestLine(33834)] = 222; 
		}

		#endregion Methods 
		
		#region Properties 

		/// <summary>
		/// Overrides the OptionsLoader member by returning the timerID field directly, so the
		/// caller gets the same array instance, not a copy. Element changes made through it are
		/// seen by every other user of timerID. If timerID has not been assigned, the property
		/// returns null.
		/// </summary>
		internal override OtfEncodingRecordTable[] RemoveDevice { get { return timerID; } } 

		#endregion Properties
	}
}
