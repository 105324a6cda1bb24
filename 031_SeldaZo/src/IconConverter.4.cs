using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class IconConverter : LineSettings
	{
      /// <summary>
      /// Builds the lookup from name keys to codes 0 through 223. Each call assigns a new
      /// dictionary to generatorSet instead of clearing the old one, so code still holding the old
      /// instance keeps the old contents. A reader that runs before this method has run sees
      /// whatever generatorSet held before, which may be null.
      /// </summary>
      private static void ClearTextFile() 
      { 
         // Keys compare with the default ordinal, case-sensitive string comparer. A key whose case
         // differs from the one TestPartition returns will not be found. A lookup with a key that
         // is absent throws KeyNotFoundException through the indexer, so callers that may meet
         // other names need TryGetValue.
         generatorSet = new Dictionary<string, int>(); 
         // Every entry is written with the indexer, never with Add. A key that repeats overwrites
         // the earlier code instead of throwing. The order of the lines below therefore decides
         // which code a repeated key ends with.
         generatorSet[NodeResolver.TestPartition(31891)] = 0; 
         generatorSet[NodeResolver.TestPartition(31902)] = 1; 
         generatorSet[NodeResolver.TestPartition(31915)] = 2; 
         generatorSet[NodeResolver.TestPartition(31932)] = 3; 
         generatorSet[NodeResolver.TestPartition(31953)] = 4; 
         generatorSet[NodeResolver.TestPartition(31966)] = 5; 
         generatorSet[NodeResolver.TestPartition(31981)] = 6; 
         generatorSet[NodeResolver.TestPartition(32770)] = 7; 
         generatorSet[NodeResolver.TestPartition(32021)] = 8; 
         generatorSet[NodeResolver.TestPartition(32040)] = 9; 
         generatorSet[NodeResolver.TestPartition(32061)] = 10; 
         generatorSet[NodeResolver.TestPartition(32078)] = 11; 
         // This argument is reused for code 140 further down, which replaces the 13 set here.
         // Adding a lookup that expects 13 for this key would fail.
         generatorSet[NodeResolver.TestPartition(32087)] = 12; 
         generatorSet[NodeResolver.TestPartition(32098)] = 13; 
         generatorSet[NodeResolver.TestPartition(32111)] = 14; 
         generatorSet[NodeResolver.TestPartition(32124)] = 15; 
         generatorSet[NodeResolver.TestPartition(32135)] = 16; 
         generatorSet[NodeResolver.TestPartition(32144)] = 17; 
         generatorSet[NodeResolver.TestPartition(32151)] = 18; 
         generatorSet[NodeResolver.TestPartition(32158)] = 19; 
         generatorSet[NodeResolver.TestPartition(32169)] = 20; 
         generatorSet[NodeResolver.TestPartition(32178)] = 21; 
         generatorSet[NodeResolver.TestPartition(32187)] = 22; 
         generatorSet[NodeResolver.TestPartition(32194)] = 23; 
         generatorSet[NodeResolver.TestPartition(32205)] = 24; 
         generatorSet[NodeResolver.TestPartition(32216)] = 25; 
         generatorSet[NodeResolver.TestPartition(32225)] = 26; 
         generatorSet[NodeResolver.TestPartition(32236)] = 27; 
         generatorSet[NodeResolver.TestPartition(32255)] = 28; 
         generatorSet[NodeResolver.TestPartition(32264)] = 29; 
         generatorSet[NodeResolver.TestPartition(32275)] = 30; 
         generatorSet[NodeResolver.TestPartition(32290)] = 31; 
         generatorSet[NodeResolver.TestPartition(32307)] = 32; 
         generatorSet[NodeResolver.TestPartition(32312)] = 33; 
         generatorSet[NodeResolver.TestPartition(32315)] = 34; 
         generatorSet[NodeResolver.TestPartition(32318)] = 35; 
         generatorSet[NodeResolver.TestPartition(32321)] = 36; 
         generatorSet[NodeResolver.TestPartition(32324)] = 37; 
         generatorSet[NodeResolver.TestPartition(32327)] = 38; 
         generatorSet[NodeResolver.TestPartition(32330)] = 39; 
         // The argument here is far below the roughly 30000 to 35000 range used for most lines, as
         // is the one for code 54 further on. Nothing in the method depends on that range. Each
         // key only has to differ from the others to keep its own code.
         generatorSet[NodeResolver.TestPartition(166)] = 40; 
         generatorSet[NodeResolver.TestPartition(32333)] = 41; 
         generatorSet[NodeResolver.TestPartition(32336)] = 42; 
         generatorSet[NodeResolver.TestPartition(32339)] = 43; 
         generatorSet[NodeResolver.TestPartition(32342)] = 44; 
         generatorSet[NodeResolver.TestPartition(32345)] = 45; 
         generatorSet[NodeResolver.TestPartition(32348)] = 46; 
         generatorSet[NodeResolver.TestPartition(32351)] = 47; 
         generatorSet[NodeResolver.TestPartition(32354)] = 48; 
         generatorSet[NodeResolver.TestPartition(32357)] = 49; 
         generatorSet[NodeResolver.TestPartition(32360)] = 50; 
         generatorSet[NodeResolver.TestPartition(32363)] = 51; 
         generatorSet[NodeResolver.TestPartition(32366)] = 52; 
         generatorSet[NodeResolver.TestPartition(32369)] = 53; 
         generatorSet[NodeResolver.TestPartition(163)] = 54; 
         generatorSet[NodeResolver.TestPartition(32372)] = 55; 
         generatorSet[NodeResolver.TestPartition(32375)] = 56; 
         generatorSet[NodeResolver.TestPartition(32378)] = 57; 
         generatorSet[NodeResolver.TestPartition(32381)] = 58; 
         generatorSet[NodeResolver.TestPartition(32384)] = 59; 
         generatorSet[NodeResolver.TestPartition(32407)] = 60; 
         generatorSet[NodeResolver.TestPartition(32426)] = 61; 
         generatorSet[NodeResolver.TestPartition(32451)] = 62; 
         generatorSet[NodeResolver.TestPartition(32474)] = 63; 
         generatorSet[NodeResolver.TestPartition(33192)] = 64; 
         generatorSet[NodeResolver.TestPartition(32514)] = 65; 
         generatorSet[NodeResolver.TestPartition(32517)] = 66; 
         generatorSet[NodeResolver.TestPartition(32520)] = 67; 
         generatorSet[NodeResolver.TestPartition(30634)] = 68; 
         generatorSet[NodeResolver.TestPartition(32523)] = 69; 
         generatorSet[NodeResolver.TestPartition(32526)] = 70; 
         generatorSet[NodeResolver.TestPartition(31032)] = 71; 
         generatorSet[NodeResolver.TestPartition(32529)] = 72; 
         generatorSet[NodeResolver.TestPartition(32532)] = 73; 
         generatorSet[NodeResolver.TestPartition(32535)] = 74; 
         generatorSet[NodeResolver.TestPartition(32538)] = 75; 
         generatorSet[NodeResolver.TestPartition(32541)] = 76; 
         generatorSet[NodeResolver.TestPartition(32544)] = 77; 
         generatorSet[NodeResolver.TestPartition(32547)] = 78; 
         generatorSet[NodeResolver.TestPartition(32550)] = 79; 
         generatorSet[NodeResolver.TestPartition(32553)] = 80; 
         // TestPartition(33004) is used here and again for codes 97, 109, 111, 112, 117 and 125.
         // If equal arguments give equal strings, that key ends up mapped to 125, the last write.
         // Codes 95, 97, 109, 111, 112 and 117 are then held by no key. Moving or removing the
         // line for 125 changes which of these codes the key returns.
         generatorSet[NodeResolver.TestPartition(32556)] = 81; 
         generatorSet[NodeResolver.TestPartition(32559)] = 82; 
         // This repeats the argument used for code 95. It only overwrites that entry, so the
         // dictionary gains no new key here.
         generatorSet[NodeResolver.TestPartition(32562)] = 83; 
         generatorSet[NodeResolver.TestPartition(32565)] = 84; 
         generatorSet[NodeResolver.TestPartition(32568)] = 85; 
         generatorSet[NodeResolver.TestPartition(32571)] = 86; 
         generatorSet[NodeResolver.TestPartition(32574)] = 87; 
         generatorSet[NodeResolver.TestPartition(32577)] = 88; 
         generatorSet[NodeResolver.TestPartition(32580)] = 89; 
         generatorSet[NodeResolver.TestPartition(32583)] = 90; 
         generatorSet[NodeResolver.TestPartition(32586)] = 91; 
         generatorSet[NodeResolver.TestPartition(32605)] = 92; 
         generatorSet[NodeResolver.TestPartition(32612)] = 93; 
         generatorSet[NodeResolver.TestPartition(32633)] = 94; 
         // This is another write to the key first set at code 95. It is not the final one, because
         // the line for 125 comes later.
         generatorSet[NodeResolver.TestPartition(33004)] = 95; 
         // The arguments in this part of the table are not in ascending order. The code assigned
         // to each key comes from its line alone, so lines cannot be sorted by argument without
         // changing which code each key gets.
         generatorSet[NodeResolver.TestPartition(38978)] = 96; 
         generatorSet[NodeResolver.TestPartition(33004)] = 97; 
         generatorSet[NodeResolver.TestPartition(33017)] = 98; 
         generatorSet[NodeResolver.TestPartition(32725)] = 99; 
         generatorSet[NodeResolver.TestPartition(33046)] = 100; 
         generatorSet[NodeResolver.TestPartition(33127)] = 101; 
         generatorSet[NodeResolver.TestPartition(32924)] = 102; 
         generatorSet[NodeResolver.TestPartition(32937)] = 103; 
         generatorSet[NodeResolver.TestPartition(33214)] = 104; 
         generatorSet[NodeResolver.TestPartition(33144)] = 105; 
         generatorSet[NodeResolver.TestPartition(34238)] = 106; 
         generatorSet[NodeResolver.TestPartition(32845)] = 107; 
         generatorSet[NodeResolver.TestPartition(33446)] = 108; 
         generatorSet[NodeResolver.TestPartition(33004)] = 109; 
         generatorSet[NodeResolver.TestPartition(34351)] = 110; 
         // This is the last write for argument 33004, so it fixes the code that key returns.
         generatorSet[NodeResolver.TestPartition(33004)] = 111; 
         generatorSet[NodeResolver.TestPartition(33004)] = 112; 
         generatorSet[NodeResolver.TestPartition(32495)] = 113; 
         generatorSet[NodeResolver.TestPartition(32000)] = 114; 
         generatorSet[NodeResolver.TestPartition(32793)] = 115; 
         generatorSet[NodeResolver.TestPartition(33071)] = 116; 
         generatorSet[NodeResolver.TestPartition(33004)] = 117; 
         generatorSet[NodeResolver.TestPartition(32911)] = 118; 
         generatorSet[NodeResolver.TestPartition(33379)] = 119; 
         generatorSet[NodeResolver.TestPartition(33235)] = 120; 
         generatorSet[NodeResolver.TestPartition(33599)] = 121; 
         generatorSet[NodeResolver.TestPartition(34703)] = 122; 
         generatorSet[NodeResolver.TestPartition(32872)] = 123; 
         generatorSet[NodeResolver.TestPartition(33524)] = 124; 
         generatorSet[NodeResolver.TestPartition(33004)] = 125; 
         // TestPartition(32098) is also used for code 13. If it returns the same string both
         // times, this later write leaves that key at 140, and code 13 is held by no key.
         generatorSet[NodeResolver.TestPartition(34816)] = 126; 
         generatorSet[NodeResolver.TestPartition(34332)] = 127; 
         generatorSet[NodeResolver.TestPartition(32654)] = 128; 
         generatorSet[NodeResolver.TestPartition(32675)] = 129; 
         generatorSet[NodeResolver.TestPartition(32684)] = 130; 
         generatorSet[NodeResolver.TestPartition(32753)] = 131; 
         generatorSet[NodeResolver.TestPartition(32718)] = 132; 
         generatorSet[NodeResolver.TestPartition(33704)] = 133; 
         generatorSet[NodeResolver.TestPartition(32738)] = 134; 
         generatorSet[NodeResolver.TestPartition(33289)] = 135; 
         generatorSet[NodeResolver.TestPartition(33880)] = 136; 
         generatorSet[NodeResolver.TestPartition(33397)] = 137; 
         generatorSet[NodeResolver.TestPartition(32818)] = 138; 
         generatorSet[NodeResolver.TestPartition(33573)] = 139; 
         generatorSet[NodeResolver.TestPartition(32098)] = 140; 
         generatorSet[NodeResolver.TestPartition(33797)] = 141; 
         generatorSet[NodeResolver.TestPartition(33246)] = 142; 
         generatorSet[NodeResolver.TestPartition(33723)] = 143; 
         generatorSet[NodeResolver.TestPartition(33640)] = 144; 
         generatorSet[NodeResolver.TestPartition(33774)] = 145; 
         generatorSet[NodeResolver.TestPartition(33853)] = 146; 
         generatorSet[NodeResolver.TestPartition(33203)] = 147; 
         generatorSet[NodeResolver.TestPartition(33594)] = 148; 
         generatorSet[NodeResolver.TestPartition(32985)] = 149; 
         generatorSet[NodeResolver.TestPartition(32956)] = 150; 
         generatorSet[NodeResolver.TestPartition(33315)] = 151; 
         generatorSet[NodeResolver.TestPartition(33550)] = 152; 
         generatorSet[NodeResolver.TestPartition(33451)] = 153; 
         generatorSet[NodeResolver.TestPartition(33098)] = 154; 
         generatorSet[NodeResolver.TestPartition(33670)] = 155; 
         generatorSet[NodeResolver.TestPartition(33625)] = 156; 
         generatorSet[NodeResolver.TestPartition(33747)] = 157; 
         generatorSet[NodeResolver.TestPartition(33167)] = 158; 
         generatorSet[NodeResolver.TestPartition(33954)] = 159; 
         generatorSet[NodeResolver.TestPartition(33899)] = 160; 
         generatorSet[NodeResolver.TestPartition(33912)] = 161; 
         generatorSet[NodeResolver.TestPartition(33978)] = 162; 
         generatorSet[NodeResolver.TestPartition(33935)] = 163; 
         generatorSet[NodeResolver.TestPartition(33967)] = 164; 
         generatorSet[NodeResolver.TestPartition(33392)] = 165; 
         generatorSet[NodeResolver.TestPartition(33991)] = 166; 
         generatorSet[NodeResolver.TestPartition(34063)] = 167; 
         generatorSet[NodeResolver.TestPartition(34008)] = 168; 
         generatorSet[NodeResolver.TestPartition(34021)] = 169; 
         generatorSet[NodeResolver.TestPartition(34044)] = 170; 
         generatorSet[NodeResolver.TestPartition(34131)] = 171; 
         generatorSet[NodeResolver.TestPartition(34076)] = 172; 
         generatorSet[NodeResolver.TestPartition(34089)] = 173; 
         generatorSet[NodeResolver.TestPartition(34112)] = 174; 
         generatorSet[NodeResolver.TestPartition(33618)] = 175; 
         generatorSet[NodeResolver.TestPartition(34144)] = 176; 
         generatorSet[NodeResolver.TestPartition(34212)] = 177; 
         generatorSet[NodeResolver.TestPartition(34157)] = 178; 
         generatorSet[NodeResolver.TestPartition(34170)] = 179; 
         generatorSet[NodeResolver.TestPartition(34225)] = 180; 
         generatorSet[NodeResolver.TestPartition(34193)] = 181; 
         generatorSet[NodeResolver.TestPartition(33836)] = 182; 
         generatorSet[NodeResolver.TestPartition(33433)] = 183; 
         generatorSet[NodeResolver.TestPartition(34306)] = 184; 
         generatorSet[NodeResolver.TestPartition(34251)] = 185; 
         generatorSet[NodeResolver.TestPartition(34264)] = 186; 
         generatorSet[NodeResolver.TestPartition(34287)] = 187; 
         generatorSet[NodeResolver.TestPartition(34319)] = 188; 
         generatorSet[NodeResolver.TestPartition(33659)] = 189; 
         generatorSet[NodeResolver.TestPartition(33529)] = 190; 
         generatorSet[NodeResolver.TestPartition(34419)] = 191; 
         generatorSet[NodeResolver.TestPartition(34364)] = 192; 
         generatorSet[NodeResolver.TestPartition(34377)] = 193; 
         generatorSet[NodeResolver.TestPartition(34443)] = 194; 
         generatorSet[NodeResolver.TestPartition(34400)] = 195; 
         generatorSet[NodeResolver.TestPartition(34432)] = 196; 
         generatorSet[NodeResolver.TestPartition(33476)] = 197; 
         generatorSet[NodeResolver.TestPartition(34456)] = 198; 
         generatorSet[NodeResolver.TestPartition(34528)] = 199; 
         generatorSet[NodeResolver.TestPartition(34473)] = 200; 
         generatorSet[NodeResolver.TestPartition(34486)] = 201; 
         generatorSet[NodeResolver.TestPartition(34509)] = 202; 
         generatorSet[NodeResolver.TestPartition(34596)] = 203; 
         generatorSet[NodeResolver.TestPartition(34541)] = 204; 
         generatorSet[NodeResolver.TestPartition(34554)] = 205; 
         generatorSet[NodeResolver.TestPartition(34577)] = 206; 
         generatorSet[NodeResolver.TestPartition(33829)] = 207; 
         generatorSet[NodeResolver.TestPartition(34609)] = 208; 
         // Code 223 is the highest value stored. With the repeated arguments above folded
         // together, the dictionary holds at most 217 distinct keys. It can hold fewer if
         // TestPartition returns equal strings for different arguments.
         generatorSet[NodeResolver.TestPartition(34677)] = 209; 
         generatorSet[NodeResolver.TestPartition(34622)] = 210; 
         generatorSet[NodeResolver.TestPartition(34635)] = 211; 
         generatorSet[NodeResolver.TestPartition(34690)] = 212; 
         generatorSet[NodeResolver.TestPartition(34658)] = 213; 
         generatorSet[NodeResolver.TestPartition(33691)] = 214; 
         generatorSet[NodeResolver.TestPartition(33511)] = 215; 
         generatorSet[NodeResolver.TestPartition(34771)] = 216; 
         generatorSet[NodeResolver.TestPartition(34716)] = 217; 
         generatorSet[NodeResolver.TestPartition(34729)] = 218; 
         generatorSet[NodeResolver.TestPartition(34752)] = 219; 
         generatorSet[NodeResolver.TestPartition(34784)] = 220; 
         generatorSet[NodeResolver.TestPartition(33736)] = 221; 
         generatorSet[NodeResolver.TestPartition(34797)] = 222; 
         generatorSet[NodeResolver.TestPartition(33818)] = 223; 
      } 
	}
}
