/*
 * Builds a static map from strings to small integer positions for FunctionOptions. HideProject
 * stores a new Dictionary in the shared dataCount field and fills it one statement at a time. Each
 * statement passes a literal int to TreeNodeList.DisposeToolbox, uses the returned string as the
 * key, and stores a value that counts up from 0 to 222 in source order. Because dataCount is
 * static, every FunctionOptions instance shares the one map, and each call to HideProject drops
 * the previous map for a newly filled one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono {
	internal partial class FunctionOptions : FileSite {
		
		/// <summary>
		/// Fills the map in one straight pass with no branches. Statement order matters: the
		/// indexer setter lets a later assignment to an equal key overwrite an earlier one, so
		/// moving a line can change which index a repeated key ends up with.
		/// </summary>
		private static void HideProject(){
			// The new instance is put in the field before any entry is added, so code that reads
			// dataCount while this method runs would see a partly filled map. The default string
			// comparer is ordinal and case-sensitive, so strings that differ only in letter case
			// become separate entries.
			dataCount = new Dictionary<string, int> (); 
			// Each key comes from DisposeToolbox called with a literal int, and the value is the
			// entry's position in this list; here, whatever string 29100 yields is mapped to 0. If
			// a returned key were null, the Dictionary indexer would throw ArgumentNullException
			// and leave the map partly filled.
			dataCount[TreeNodeList.DisposeToolbox(29100)] = 0; 
			dataCount[TreeNodeList.DisposeToolbox(29111)] = 1; 
			dataCount[TreeNodeList.DisposeToolbox(29124)] = 2; 
			dataCount[TreeNodeList.DisposeToolbox(29141)] = 3; 
			dataCount[TreeNodeList.DisposeToolbox(29162)] = 4; 
			dataCount[TreeNodeList.DisposeToolbox(29175)] = 5; 
			dataCount[TreeNodeList.DisposeToolbox(29190)] = 6; 
			dataCount[TreeNodeList.DisposeToolbox(29991)] = 7; 
			dataCount[TreeNodeList.DisposeToolbox(29230)] = 8; 
			dataCount[TreeNodeList.DisposeToolbox(29249)] = 9; 
			dataCount[TreeNodeList.DisposeToolbox(29270)] = 10; 
			dataCount[TreeNodeList.DisposeToolbox(29287)] = 11; 
			dataCount[TreeNodeList.DisposeToolbox(29296)] = 12; 
			// The argument 29307 is passed here for value 13 and again further down for value 140.
			// If both calls return equal strings, the later assignment replaces 13, so the key
			// ends up mapped to 140 and 13 is not a value in the finished map.
			dataCount[TreeNodeList.DisposeToolbox(29307)] = 13; 
			dataCount[TreeNodeList.DisposeToolbox(29320)] = 14; 
			dataCount[TreeNodeList.DisposeToolbox(29333)] = 15; 
			dataCount[TreeNodeList.DisposeToolbox(29344)] = 16; 
			dataCount[TreeNodeList.DisposeToolbox(29353)] = 17; 
			dataCount[TreeNodeList.DisposeToolbox(29360)] = 18; 
			dataCount[TreeNodeList.DisposeToolbox(29367)] = 19; 
			dataCount[TreeNodeList.DisposeToolbox(29378)] = 20; 
			dataCount[TreeNodeList.DisposeToolbox(29387)] = 21; 
			dataCount[TreeNodeList.DisposeToolbox(29396)] = 22; 
			dataCount[TreeNodeList.DisposeToolbox(29403)] = 23; 
			dataCount[TreeNodeList.DisposeToolbox(29414)] = 24; 
			dataCount[TreeNodeList.DisposeToolbox(29425)] = 25; 
			dataCount[TreeNodeList.DisposeToolbox(29434)] = 26; 
			dataCount[TreeNodeList.DisposeToolbox(29445)] = 27; 
			dataCount[TreeNodeList.DisposeToolbox(29464)] = 28; 
			dataCount[TreeNodeList.DisposeToolbox(29473)] = 29; 
			dataCount[TreeNodeList.DisposeToolbox(29484)] = 30; 
			dataCount[TreeNodeList.DisposeToolbox(29499)] = 31; 
			dataCount[TreeNodeList.DisposeToolbox(29516)] = 32; 
			dataCount[TreeNodeList.DisposeToolbox(29521)] = 33; 
			dataCount[TreeNodeList.DisposeToolbox(29524)] = 34; 
			dataCount[TreeNodeList.DisposeToolbox(29527)] = 35; 
			dataCount[TreeNodeList.DisposeToolbox(29530)] = 36; 
			dataCount[TreeNodeList.DisposeToolbox(29533)] = 37; 
			dataCount[TreeNodeList.DisposeToolbox(29536)] = 38; 
			dataCount[TreeNodeList.DisposeToolbox(29539)] = 39; 
			dataCount[TreeNodeList.DisposeToolbox(29542)] = 40; 
			dataCount[TreeNodeList.DisposeToolbox(29545)] = 41; 
			dataCount[TreeNodeList.DisposeToolbox(29548)] = 42; 
			dataCount[TreeNodeList.DisposeToolbox(29551)] = 43; 
			dataCount[TreeNodeList.DisposeToolbox(29554)] = 44; 
			dataCount[TreeNodeList.DisposeToolbox(29557)] = 45; 
			dataCount[TreeNodeList.DisposeToolbox(29560)] = 46; 
			dataCount[TreeNodeList.DisposeToolbox(29563)] = 47; 
			dataCount[TreeNodeList.DisposeToolbox(29566)] = 48; 
			dataCount[TreeNodeList.DisposeToolbox(29569)] = 49; 
			dataCount[TreeNodeList.DisposeToolbox(29572)] = 50; 
			dataCount[TreeNodeList.DisposeToolbox(29575)] = 51; 
			dataCount[TreeNodeList.DisposeToolbox(29578)] = 52; 
			dataCount[TreeNodeList.DisposeToolbox(29581)] = 53; 
			dataCount[TreeNodeList.DisposeToolbox(29584)] = 54; 
			dataCount[TreeNodeList.DisposeToolbox(29587)] = 55; 
			dataCount[TreeNodeList.DisposeToolbox(29590)] = 56; 
			dataCount[TreeNodeList.DisposeToolbox(29593)] = 57; 
			dataCount[TreeNodeList.DisposeToolbox(29596)] = 58; 
			dataCount[TreeNodeList.DisposeToolbox(29599)] = 59; 
			dataCount[TreeNodeList.DisposeToolbox(29622)] = 60; 
			dataCount[TreeNodeList.DisposeToolbox(29641)] = 61; 
			dataCount[TreeNodeList.DisposeToolbox(29666)] = 62; 
			dataCount[TreeNodeList.DisposeToolbox(29689)] = 63; 
			dataCount[TreeNodeList.DisposeToolbox(30413)] = 64; 
			dataCount[TreeNodeList.DisposeToolbox(29729)] = 65; 
			dataCount[TreeNodeList.DisposeToolbox(29732)] = 66; 
			dataCount[TreeNodeList.DisposeToolbox(29735)] = 67; 
			dataCount[TreeNodeList.DisposeToolbox(29738)] = 68; 
			dataCount[TreeNodeList.DisposeToolbox(29741)] = 69; 
			dataCount[TreeNodeList.DisposeToolbox(29744)] = 70; 
			dataCount[TreeNodeList.DisposeToolbox(29747)] = 71; 
			dataCount[TreeNodeList.DisposeToolbox(29750)] = 72; 
			dataCount[TreeNodeList.DisposeToolbox(29753)] = 73; 
			dataCount[TreeNodeList.DisposeToolbox(29756)] = 74; 
			dataCount[TreeNodeList.DisposeToolbox(29759)] = 75; 
			dataCount[TreeNodeList.DisposeToolbox(29762)] = 76; 
			dataCount[TreeNodeList.DisposeToolbox(29765)] = 77; 
			dataCount[TreeNodeList.DisposeToolbox(29768)] = 78; 
			dataCount[TreeNodeList.DisposeToolbox(29771)] = 79; 
			dataCount[TreeNodeList.DisposeToolbox(29774)] = 80; 
			dataCount[TreeNodeList.DisposeToolbox(29777)] = 81; 
			dataCount[TreeNodeList.DisposeToolbox(29780)] = 82; 
			dataCount[TreeNodeList.DisposeToolbox(29783)] = 83; 
			dataCount[TreeNodeList.DisposeToolbox(29786)] = 84; 
			dataCount[TreeNodeList.DisposeToolbox(29789)] = 85; 
			dataCount[TreeNodeList.DisposeToolbox(29792)] = 86; 
			dataCount[TreeNodeList.DisposeToolbox(29795)] = 87; 
			dataCount[TreeNodeList.DisposeToolbox(29798)] = 88; 
			dataCount[TreeNodeList.DisposeToolbox(29801)] = 89; 
			dataCount[TreeNodeList.DisposeToolbox(29804)] = 90; 
			dataCount[TreeNodeList.DisposeToolbox(29807)] = 91; 
			dataCount[TreeNodeList.DisposeToolbox(29826)] = 92; 
			dataCount[TreeNodeList.DisposeToolbox(29833)] = 93; 
			dataCount[TreeNodeList.DisposeToolbox(29854)] = 94; 
			// 30225 is first used here for value 95 and is passed again for 97, 109, 111, 112, 117
			// and 125. With equal results, each assignment overwrites the one before, and the key
			// finally holds 125. Because this method uses the indexer rather than Add, these
			// repeats do not throw ArgumentException.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 95; 
			dataCount[TreeNodeList.DisposeToolbox(36199)] = 96; 
			// This is the second use of 30225, so at this point its key briefly maps to 97, which
			// replaces the 95 set two lines above.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 97; 
			dataCount[TreeNodeList.DisposeToolbox(30238)] = 98; 
			dataCount[TreeNodeList.DisposeToolbox(29946)] = 99; 
			dataCount[TreeNodeList.DisposeToolbox(30267)] = 100; 
			dataCount[TreeNodeList.DisposeToolbox(30348)] = 101; 
			dataCount[TreeNodeList.DisposeToolbox(30145)] = 102; 
			dataCount[TreeNodeList.DisposeToolbox(30158)] = 103; 
			dataCount[TreeNodeList.DisposeToolbox(30435)] = 104; 
			dataCount[TreeNodeList.DisposeToolbox(30365)] = 105; 
			dataCount[TreeNodeList.DisposeToolbox(31459)] = 106; 
			dataCount[TreeNodeList.DisposeToolbox(30066)] = 107; 
			dataCount[TreeNodeList.DisposeToolbox(30667)] = 108; 
			// Another repeat of 30225. Its value 109 lasts only until the next lines with the same
			// argument overwrite it, so nothing reading the finished map sees 109.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 109; 
			dataCount[TreeNodeList.DisposeToolbox(31572)] = 110; 
			// This line and the next both pass 30225, so 111 is overwritten by 112 at once.
			// Deleting either line alone leaves that key's final mapping unchanged as long as the
			// line for 125 remains.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 111; 
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 112; 
			dataCount[TreeNodeList.DisposeToolbox(29710)] = 113; 
			dataCount[TreeNodeList.DisposeToolbox(29209)] = 114; 
			dataCount[TreeNodeList.DisposeToolbox(30014)] = 115; 
			dataCount[TreeNodeList.DisposeToolbox(30292)] = 116; 
			// This repeat of 30225 sets 117, which is still not the final value, because one more
			// assignment with the same argument comes later.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 117; 
			dataCount[TreeNodeList.DisposeToolbox(30132)] = 118; 
			dataCount[TreeNodeList.DisposeToolbox(30600)] = 119; 
			dataCount[TreeNodeList.DisposeToolbox(30456)] = 120; 
			dataCount[TreeNodeList.DisposeToolbox(30820)] = 121; 
			dataCount[TreeNodeList.DisposeToolbox(31924)] = 122; 
			dataCount[TreeNodeList.DisposeToolbox(30093)] = 123; 
			dataCount[TreeNodeList.DisposeToolbox(30745)] = 124; 
			// This is the last assignment with 30225 in the method, so 125 is the value that key
			// keeps after HideProject returns. Adding a later line with the same argument would
			// change that.
			dataCount[TreeNodeList.DisposeToolbox(30225)] = 125; 
			dataCount[TreeNodeList.DisposeToolbox(32037)] = 126; 
			dataCount[TreeNodeList.DisposeToolbox(31553)] = 127; 
			dataCount[TreeNodeList.DisposeToolbox(29875)] = 128; 
			dataCount[TreeNodeList.DisposeToolbox(29896)] = 129; 
			dataCount[TreeNodeList.DisposeToolbox(29905)] = 130; 
			dataCount[TreeNodeList.DisposeToolbox(29974)] = 131; 
			dataCount[TreeNodeList.DisposeToolbox(29939)] = 132; 
			dataCount[TreeNodeList.DisposeToolbox(30925)] = 133; 
			dataCount[TreeNodeList.DisposeToolbox(29959)] = 134; 
			dataCount[TreeNodeList.DisposeToolbox(30510)] = 135; 
			dataCount[TreeNodeList.DisposeToolbox(31101)] = 136; 
			dataCount[TreeNodeList.DisposeToolbox(30618)] = 137; 
			dataCount[TreeNodeList.DisposeToolbox(30039)] = 138; 
			dataCount[TreeNodeList.DisposeToolbox(30794)] = 139; 
			// This repeats the argument from the value-13 line, so with equal strings it
			// overwrites 13 with 140. Suppose DisposeToolbox returns equal strings for equal
			// arguments and distinct strings for distinct ones. Then the finished map holds 216
			// entries: 223 assignments minus six repeats of 30225 and one of 29307.
			dataCount[TreeNodeList.DisposeToolbox(29307)] = 140; 
			dataCount[TreeNodeList.DisposeToolbox(31018)] = 141; 
			dataCount[TreeNodeList.DisposeToolbox(30467)] = 142; 
			dataCount[TreeNodeList.DisposeToolbox(30944)] = 143; 
			dataCount[TreeNodeList.DisposeToolbox(30861)] = 144; 
			dataCount[TreeNodeList.DisposeToolbox(30995)] = 145; 
			dataCount[TreeNodeList.DisposeToolbox(31074)] = 146; 
			dataCount[TreeNodeList.DisposeToolbox(30424)] = 147; 
			dataCount[TreeNodeList.DisposeToolbox(30815)] = 148; 
			dataCount[TreeNodeList.DisposeToolbox(30206)] = 149; 
			dataCount[TreeNodeList.DisposeToolbox(30177)] = 150; 
			dataCount[TreeNodeList.DisposeToolbox(30536)] = 151; 
			dataCount[TreeNodeList.DisposeToolbox(30771)] = 152; 
			dataCount[TreeNodeList.DisposeToolbox(30672)] = 153; 
			dataCount[TreeNodeList.DisposeToolbox(30319)] = 154; 
			dataCount[TreeNodeList.DisposeToolbox(30891)] = 155; 
			dataCount[TreeNodeList.DisposeToolbox(30846)] = 156; 
			dataCount[TreeNodeList.DisposeToolbox(30968)] = 157; 
			dataCount[TreeNodeList.DisposeToolbox(30388)] = 158; 
			dataCount[TreeNodeList.DisposeToolbox(31175)] = 159; 
			dataCount[TreeNodeList.DisposeToolbox(31120)] = 160; 
			dataCount[TreeNodeList.DisposeToolbox(31133)] = 161; 
			dataCount[TreeNodeList.DisposeToolbox(31199)] = 162; 
			dataCount[TreeNodeList.DisposeToolbox(31156)] = 163; 
			dataCount[TreeNodeList.DisposeToolbox(31188)] = 164; 
			dataCount[TreeNodeList.DisposeToolbox(30613)] = 165; 
			dataCount[TreeNodeList.DisposeToolbox(31212)] = 166; 
			dataCount[TreeNodeList.DisposeToolbox(31284)] = 167; 
			dataCount[TreeNodeList.DisposeToolbox(31229)] = 168; 
			dataCount[TreeNodeList.DisposeToolbox(31242)] = 169; 
			dataCount[TreeNodeList.DisposeToolbox(31265)] = 170; 
			dataCount[TreeNodeList.DisposeToolbox(31352)] = 171; 
			dataCount[TreeNodeList.DisposeToolbox(31297)] = 172; 
			dataCount[TreeNodeList.DisposeToolbox(31310)] = 173; 
			dataCount[TreeNodeList.DisposeToolbox(31333)] = 174; 
			dataCount[TreeNodeList.DisposeToolbox(30839)] = 175; 
			dataCount[TreeNodeList.DisposeToolbox(31365)] = 176; 
			dataCount[TreeNodeList.DisposeToolbox(31433)] = 177; 
			dataCount[TreeNodeList.DisposeToolbox(31378)] = 178; 
			dataCount[TreeNodeList.DisposeToolbox(31391)] = 179; 
			dataCount[TreeNodeList.DisposeToolbox(31446)] = 180; 
			dataCount[TreeNodeList.DisposeToolbox(31414)] = 181; 
			dataCount[TreeNodeList.DisposeToolbox(31057)] = 182; 
			dataCount[TreeNodeList.DisposeToolbox(30654)] = 183; 
			dataCount[TreeNodeList.DisposeToolbox(31527)] = 184; 
			dataCount[TreeNodeList.DisposeToolbox(31472)] = 185; 
			dataCount[TreeNodeList.DisposeToolbox(31485)] = 186; 
			dataCount[TreeNodeList.DisposeToolbox(31508)] = 187; 
			dataCount[TreeNodeList.DisposeToolbox(31540)] = 188; 
			dataCount[TreeNodeList.DisposeToolbox(30880)] = 189; 
			dataCount[TreeNodeList.DisposeToolbox(30750)] = 190; 
			dataCount[TreeNodeList.DisposeToolbox(31640)] = 191; 
			dataCount[TreeNodeList.DisposeToolbox(31585)] = 192; 
			dataCount[TreeNodeList.DisposeToolbox(31598)] = 193; 
			dataCount[TreeNodeList.DisposeToolbox(31664)] = 194; 
			dataCount[TreeNodeList.DisposeToolbox(31621)] = 195; 
			dataCount[TreeNodeList.DisposeToolbox(31653)] = 196; 
			dataCount[TreeNodeList.DisposeToolbox(30697)] = 197; 
			dataCount[TreeNodeList.DisposeToolbox(31677)] = 198; 
			dataCount[TreeNodeList.DisposeToolbox(31749)] = 199; 
			dataCount[TreeNodeList.DisposeToolbox(31694)] = 200; 
			dataCount[TreeNodeList.DisposeToolbox(31707)] = 201; 
			dataCount[TreeNodeList.DisposeToolbox(31730)] = 202; 
			dataCount[TreeNodeList.DisposeToolbox(31817)] = 203; 
			dataCount[TreeNodeList.DisposeToolbox(31762)] = 204; 
			dataCount[TreeNodeList.DisposeToolbox(31775)] = 205; 
			dataCount[TreeNodeList.DisposeToolbox(31798)] = 206; 
			dataCount[TreeNodeList.DisposeToolbox(31050)] = 207; 
			dataCount[TreeNodeList.DisposeToolbox(31830)] = 208; 
			dataCount[TreeNodeList.DisposeToolbox(31898)] = 209; 
			dataCount[TreeNodeList.DisposeToolbox(31843)] = 210; 
			dataCount[TreeNodeList.DisposeToolbox(31856)] = 211; 
			dataCount[TreeNodeList.DisposeToolbox(31911)] = 212; 
			dataCount[TreeNodeList.DisposeToolbox(31879)] = 213; 
			dataCount[TreeNodeList.DisposeToolbox(30912)] = 214; 
			dataCount[TreeNodeList.DisposeToolbox(30732)] = 215; 
			dataCount[TreeNodeList.DisposeToolbox(31992)] = 216; 
			dataCount[TreeNodeList.DisposeToolbox(31937)] = 217; 
			dataCount[TreeNodeList.DisposeToolbox(31950)] = 218; 
			dataCount[TreeNodeList.DisposeToolbox(31973)] = 219; 
			dataCount[TreeNodeList.DisposeToolbox(32005)] = 220; 
			dataCount[TreeNodeList.DisposeToolbox(30957)] = 221; 
			// This final entry has value 222, the highest index. Each value is a separate literal
			// that runs on from 0 in statement order, so a new entry appended here would take 223.
			// Inserting a line in the middle renumbers nothing else, and the new line's value
			// would duplicate an existing one unless the literals below it were changed.
			dataCount[TreeNodeList.DisposeToolbox(32018)] = 222; 
		}
	}
}
