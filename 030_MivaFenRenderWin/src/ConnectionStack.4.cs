using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    { 
        /// <summary>
        /// Static table shared by every instance. It stays null until ListActivator runs, so any
        /// lookup made before that call has no table to read.
        /// </summary>
        static Dictionary<string, int> nodeList;

        /// <summary>
        /// Builds the table from scratch. Each call assigns a new Dictionary, so entries added to
        /// the old table by other code are not carried over.
        /// </summary>
        static void ListActivator()
        {
            // Uses the default string comparer, so keys are matched by ordinal, case-sensitive
            // comparison.
            nodeList = new Dictionary<string, int>();	
			// Assignment goes through the indexer, not Add. A key that is already present is
			// overwritten without an exception, so the last write for a key decides its value. The
			// order of these lines therefore matters wherever the same key comes back. If
			// UpdateGroup returns null, the indexer throws ArgumentNullException and the table is
			// left partly filled.
			nodeList[PathAttribute.UpdateGroup(30069)] = 0; 
			nodeList[PathAttribute.UpdateGroup(30080)] = 1; 
			nodeList[PathAttribute.UpdateGroup(30093)] = 2; 
			nodeList[PathAttribute.UpdateGroup(30110)] = 3; 
			nodeList[PathAttribute.UpdateGroup(30131)] = 4; 
			nodeList[PathAttribute.UpdateGroup(30144)] = 5; 
			nodeList[PathAttribute.UpdateGroup(30159)] = 6; 
			nodeList[PathAttribute.UpdateGroup(30954)] = 7; 
			nodeList[PathAttribute.UpdateGroup(30199)] = 8; 
			nodeList[PathAttribute.UpdateGroup(30218)] = 9; 
			nodeList[PathAttribute.UpdateGroup(30239)] = 10; 
			nodeList[PathAttribute.UpdateGroup(30256)] = 11; 
			nodeList[PathAttribute.UpdateGroup(30265)] = 12; 
			// The same argument, 30276, is passed again further down with value 140. If
			// UpdateGroup returns the same string both times, the later write replaces this one
			// and a lookup yields 140, not 13.
			nodeList[PathAttribute.UpdateGroup(30276)] = 13; 
			nodeList[PathAttribute.UpdateGroup(30289)] = 14; 
			nodeList[PathAttribute.UpdateGroup(30302)] = 15; 
			nodeList[PathAttribute.UpdateGroup(30313)] = 16; 
			nodeList[PathAttribute.UpdateGroup(30322)] = 17; 
			nodeList[PathAttribute.UpdateGroup(30329)] = 18; 
			nodeList[PathAttribute.UpdateGroup(30336)] = 19; 
			nodeList[PathAttribute.UpdateGroup(30347)] = 20; 
			nodeList[PathAttribute.UpdateGroup(30356)] = 21; 
			nodeList[PathAttribute.UpdateGroup(30365)] = 22; 
			nodeList[PathAttribute.UpdateGroup(30372)] = 23; 
			nodeList[PathAttribute.UpdateGroup(30383)] = 24; 
			nodeList[PathAttribute.UpdateGroup(30394)] = 25; 
			nodeList[PathAttribute.UpdateGroup(30403)] = 26; 
			nodeList[PathAttribute.UpdateGroup(30414)] = 27; 
			nodeList[PathAttribute.UpdateGroup(30433)] = 28; 
			nodeList[PathAttribute.UpdateGroup(30442)] = 29; 
			nodeList[PathAttribute.UpdateGroup(30453)] = 30; 
			nodeList[PathAttribute.UpdateGroup(30468)] = 31; 
			nodeList[PathAttribute.UpdateGroup(30485)] = 32; 
			nodeList[PathAttribute.UpdateGroup(30490)] = 33; 
			nodeList[PathAttribute.UpdateGroup(30493)] = 34; 
			nodeList[PathAttribute.UpdateGroup(30496)] = 35; 
			nodeList[PathAttribute.UpdateGroup(30499)] = 36; 
			nodeList[PathAttribute.UpdateGroup(30502)] = 37; 
			nodeList[PathAttribute.UpdateGroup(30505)] = 38; 
			nodeList[PathAttribute.UpdateGroup(30508)] = 39; 
			nodeList[PathAttribute.UpdateGroup(30511)] = 40; 
			nodeList[PathAttribute.UpdateGroup(30514)] = 41; 
			nodeList[PathAttribute.UpdateGroup(30517)] = 42; 
			nodeList[PathAttribute.UpdateGroup(30520)] = 43; 
			nodeList[PathAttribute.UpdateGroup(30523)] = 44; 
			nodeList[PathAttribute.UpdateGroup(30526)] = 45; 
			nodeList[PathAttribute.UpdateGroup(30529)] = 46; 
			nodeList[PathAttribute.UpdateGroup(30532)] = 47; 
			nodeList[PathAttribute.UpdateGroup(30535)] = 48; 
			nodeList[PathAttribute.UpdateGroup(30538)] = 49; 
			nodeList[PathAttribute.UpdateGroup(30541)] = 50; 
			nodeList[PathAttribute.UpdateGroup(30544)] = 51; 
			nodeList[PathAttribute.UpdateGroup(30547)] = 52; 
			nodeList[PathAttribute.UpdateGroup(30550)] = 53; 
			nodeList[PathAttribute.UpdateGroup(30553)] = 54; 
			nodeList[PathAttribute.UpdateGroup(30556)] = 55; 
			nodeList[PathAttribute.UpdateGroup(30559)] = 56; 
			nodeList[PathAttribute.UpdateGroup(30562)] = 57; 
			nodeList[PathAttribute.UpdateGroup(30565)] = 58; 
			nodeList[PathAttribute.UpdateGroup(30568)] = 59; 
			nodeList[PathAttribute.UpdateGroup(30591)] = 60; 
			nodeList[PathAttribute.UpdateGroup(30610)] = 61; 
			nodeList[PathAttribute.UpdateGroup(30635)] = 62; 
			nodeList[PathAttribute.UpdateGroup(30658)] = 63; 
			nodeList[PathAttribute.UpdateGroup(31376)] = 64; 
			nodeList[PathAttribute.UpdateGroup(30698)] = 65; 
			nodeList[PathAttribute.UpdateGroup(30701)] = 66; 
			nodeList[PathAttribute.UpdateGroup(30704)] = 67; 
			nodeList[PathAttribute.UpdateGroup(28812)] = 68; 
			nodeList[PathAttribute.UpdateGroup(30707)] = 69; 
			nodeList[PathAttribute.UpdateGroup(30710)] = 70; 
			nodeList[PathAttribute.UpdateGroup(29210)] = 71; 
			nodeList[PathAttribute.UpdateGroup(30713)] = 72; 
			nodeList[PathAttribute.UpdateGroup(30716)] = 73; 
			nodeList[PathAttribute.UpdateGroup(30719)] = 74; 
			nodeList[PathAttribute.UpdateGroup(30722)] = 75; 
			nodeList[PathAttribute.UpdateGroup(30725)] = 76; 
			nodeList[PathAttribute.UpdateGroup(30728)] = 77; 
			nodeList[PathAttribute.UpdateGroup(30731)] = 78; 
			nodeList[PathAttribute.UpdateGroup(30734)] = 79; 
			nodeList[PathAttribute.UpdateGroup(30737)] = 80; 
			nodeList[PathAttribute.UpdateGroup(30740)] = 81; 
			nodeList[PathAttribute.UpdateGroup(30743)] = 82; 
			nodeList[PathAttribute.UpdateGroup(30746)] = 83; 
			nodeList[PathAttribute.UpdateGroup(30749)] = 84; 
			nodeList[PathAttribute.UpdateGroup(30752)] = 85; 
			nodeList[PathAttribute.UpdateGroup(30755)] = 86; 
			nodeList[PathAttribute.UpdateGroup(30758)] = 87; 
			nodeList[PathAttribute.UpdateGroup(30761)] = 88; 
			nodeList[PathAttribute.UpdateGroup(30764)] = 89; 
			nodeList[PathAttribute.UpdateGroup(30767)] = 90; 
			nodeList[PathAttribute.UpdateGroup(30770)] = 91; 
			nodeList[PathAttribute.UpdateGroup(30789)] = 92; 
			nodeList[PathAttribute.UpdateGroup(30796)] = 93; 
			nodeList[PathAttribute.UpdateGroup(30817)] = 94; 
			// The argument 31188 is passed seven times, with values 95, 97, 109, 111, 112, 117 and
			// 125. With equal strings each time, only the last write, 125, survives. Moving or
			// removing that last line changes which value a lookup of this key returns.
			nodeList[PathAttribute.UpdateGroup(31188)] = 95; 
			nodeList[PathAttribute.UpdateGroup(37162)] = 96; 
			// Same key as the write for 95 two lines up. This write replaces that value, and later
			// writes of 31188 replace this one in turn.
			nodeList[PathAttribute.UpdateGroup(31188)] = 97; 
			nodeList[PathAttribute.UpdateGroup(31201)] = 98; 
			nodeList[PathAttribute.UpdateGroup(30909)] = 99; 
			nodeList[PathAttribute.UpdateGroup(31230)] = 100; 
			nodeList[PathAttribute.UpdateGroup(31311)] = 101; 
			nodeList[PathAttribute.UpdateGroup(31108)] = 102; 
			nodeList[PathAttribute.UpdateGroup(31121)] = 103; 
			nodeList[PathAttribute.UpdateGroup(31398)] = 104; 
			nodeList[PathAttribute.UpdateGroup(31328)] = 105; 
			nodeList[PathAttribute.UpdateGroup(32422)] = 106; 
			nodeList[PathAttribute.UpdateGroup(31029)] = 107; 
			nodeList[PathAttribute.UpdateGroup(31630)] = 108; 
			// Another write of 31188. It is overwritten again by the lines for 111, 112, 117 and
			// 125.
			nodeList[PathAttribute.UpdateGroup(31188)] = 109; 
			nodeList[PathAttribute.UpdateGroup(32535)] = 110; 
			// Two writes of 31188 in a row. After both lines the key holds 112 until the writes
			// further down.
			nodeList[PathAttribute.UpdateGroup(31188)] = 111; 
			nodeList[PathAttribute.UpdateGroup(31188)] = 112; 
			nodeList[PathAttribute.UpdateGroup(30679)] = 113; 
			nodeList[PathAttribute.UpdateGroup(30178)] = 114; 
			nodeList[PathAttribute.UpdateGroup(30977)] = 115; 
			nodeList[PathAttribute.UpdateGroup(31255)] = 116; 
			// Write of 31188 with 117. The later write with 125 still replaces it.
			nodeList[PathAttribute.UpdateGroup(31188)] = 117; 
			nodeList[PathAttribute.UpdateGroup(31095)] = 118; 
			nodeList[PathAttribute.UpdateGroup(31563)] = 119; 
			nodeList[PathAttribute.UpdateGroup(31419)] = 120; 
			nodeList[PathAttribute.UpdateGroup(31783)] = 121; 
			nodeList[PathAttribute.UpdateGroup(32887)] = 122; 
			nodeList[PathAttribute.UpdateGroup(31056)] = 123; 
			nodeList[PathAttribute.UpdateGroup(31708)] = 124; 
			// Last write of 31188 in the method, so 125 is the value this key holds once the table
			// is built.
			nodeList[PathAttribute.UpdateGroup(31188)] = 125; 
			nodeList[PathAttribute.UpdateGroup(33000)] = 126; 
			nodeList[PathAttribute.UpdateGroup(32516)] = 127; 
			nodeList[PathAttribute.UpdateGroup(30838)] = 128; 
			nodeList[PathAttribute.UpdateGroup(30859)] = 129; 
			nodeList[PathAttribute.UpdateGroup(30868)] = 130; 
			nodeList[PathAttribute.UpdateGroup(30937)] = 131; 
			nodeList[PathAttribute.UpdateGroup(30902)] = 132; 
			nodeList[PathAttribute.UpdateGroup(31888)] = 133; 
			nodeList[PathAttribute.UpdateGroup(30922)] = 134; 
			nodeList[PathAttribute.UpdateGroup(31473)] = 135; 
			nodeList[PathAttribute.UpdateGroup(32064)] = 136; 
			nodeList[PathAttribute.UpdateGroup(31581)] = 137; 
			nodeList[PathAttribute.UpdateGroup(31002)] = 138; 
			nodeList[PathAttribute.UpdateGroup(31757)] = 139; 
			// Repeats the argument 30276 that was first used for 13. Being later, this write is
			// the one that stays, giving 140.
			nodeList[PathAttribute.UpdateGroup(30276)] = 140; 
			nodeList[PathAttribute.UpdateGroup(31981)] = 141; 
			nodeList[PathAttribute.UpdateGroup(31430)] = 142; 
			nodeList[PathAttribute.UpdateGroup(31907)] = 143; 
			nodeList[PathAttribute.UpdateGroup(31824)] = 144; 
			nodeList[PathAttribute.UpdateGroup(31958)] = 145; 
			nodeList[PathAttribute.UpdateGroup(32037)] = 146; 
			nodeList[PathAttribute.UpdateGroup(31387)] = 147; 
			nodeList[PathAttribute.UpdateGroup(31778)] = 148; 
			nodeList[PathAttribute.UpdateGroup(31169)] = 149; 
			nodeList[PathAttribute.UpdateGroup(31140)] = 150; 
			nodeList[PathAttribute.UpdateGroup(31499)] = 151; 
			nodeList[PathAttribute.UpdateGroup(31734)] = 152; 
			nodeList[PathAttribute.UpdateGroup(31635)] = 153; 
			nodeList[PathAttribute.UpdateGroup(31282)] = 154; 
			nodeList[PathAttribute.UpdateGroup(31854)] = 155; 
			nodeList[PathAttribute.UpdateGroup(31809)] = 156; 
			nodeList[PathAttribute.UpdateGroup(31931)] = 157; 
			nodeList[PathAttribute.UpdateGroup(31351)] = 158; 
			nodeList[PathAttribute.UpdateGroup(32138)] = 159; 
			nodeList[PathAttribute.UpdateGroup(32083)] = 160; 
			nodeList[PathAttribute.UpdateGroup(32096)] = 161; 
			nodeList[PathAttribute.UpdateGroup(32162)] = 162; 
			nodeList[PathAttribute.UpdateGroup(32119)] = 163; 
			nodeList[PathAttribute.UpdateGroup(32151)] = 164; 
			nodeList[PathAttribute.UpdateGroup(31576)] = 165; 
			nodeList[PathAttribute.UpdateGroup(32175)] = 166; 
			nodeList[PathAttribute.UpdateGroup(32247)] = 167; 
			nodeList[PathAttribute.UpdateGroup(32192)] = 168; 
			nodeList[PathAttribute.UpdateGroup(32205)] = 169; 
			nodeList[PathAttribute.UpdateGroup(32228)] = 170; 
			nodeList[PathAttribute.UpdateGroup(32315)] = 171; 
			nodeList[PathAttribute.UpdateGroup(32260)] = 172; 
			nodeList[PathAttribute.UpdateGroup(32273)] = 173; 
			nodeList[PathAttribute.UpdateGroup(32296)] = 174; 
			nodeList[PathAttribute.UpdateGroup(31802)] = 175; 
			nodeList[PathAttribute.UpdateGroup(32328)] = 176; 
			nodeList[PathAttribute.UpdateGroup(32396)] = 177; 
			nodeList[PathAttribute.UpdateGroup(32341)] = 178; 
			nodeList[PathAttribute.UpdateGroup(32354)] = 179; 
			nodeList[PathAttribute.UpdateGroup(32409)] = 180; 
			nodeList[PathAttribute.UpdateGroup(32377)] = 181; 
			nodeList[PathAttribute.UpdateGroup(32020)] = 182; 
			nodeList[PathAttribute.UpdateGroup(31617)] = 183; 
			nodeList[PathAttribute.UpdateGroup(32490)] = 184; 
			nodeList[PathAttribute.UpdateGroup(32435)] = 185; 
			nodeList[PathAttribute.UpdateGroup(32448)] = 186; 
			nodeList[PathAttribute.UpdateGroup(32471)] = 187; 
			nodeList[PathAttribute.UpdateGroup(32503)] = 188; 
			nodeList[PathAttribute.UpdateGroup(31843)] = 189; 
			nodeList[PathAttribute.UpdateGroup(31713)] = 190; 
			nodeList[PathAttribute.UpdateGroup(32603)] = 191; 
			nodeList[PathAttribute.UpdateGroup(32548)] = 192; 
			nodeList[PathAttribute.UpdateGroup(32561)] = 193; 
			nodeList[PathAttribute.UpdateGroup(32627)] = 194; 
			nodeList[PathAttribute.UpdateGroup(32584)] = 195; 
			nodeList[PathAttribute.UpdateGroup(32616)] = 196; 
			nodeList[PathAttribute.UpdateGroup(31660)] = 197; 
			nodeList[PathAttribute.UpdateGroup(32640)] = 198; 
			nodeList[PathAttribute.UpdateGroup(32712)] = 199; 
			nodeList[PathAttribute.UpdateGroup(32657)] = 200; 
			nodeList[PathAttribute.UpdateGroup(32670)] = 201; 
			nodeList[PathAttribute.UpdateGroup(32693)] = 202; 
			nodeList[PathAttribute.UpdateGroup(32780)] = 203; 
			nodeList[PathAttribute.UpdateGroup(32725)] = 204; 
			nodeList[PathAttribute.UpdateGroup(32738)] = 205; 
			nodeList[PathAttribute.UpdateGroup(32761)] = 206; 
			nodeList[PathAttribute.UpdateGroup(32013)] = 207; 
			nodeList[PathAttribute.UpdateGroup(32793)] = 208; 
			nodeList[PathAttribute.UpdateGroup(32861)] = 209; 
			nodeList[PathAttribute.UpdateGroup(32806)] = 210; 
			nodeList[PathAttribute.UpdateGroup(32819)] = 211; 
			nodeList[PathAttribute.UpdateGroup(32874)] = 212; 
			nodeList[PathAttribute.UpdateGroup(32842)] = 213; 
			nodeList[PathAttribute.UpdateGroup(31875)] = 214; 
			nodeList[PathAttribute.UpdateGroup(31695)] = 215; 
			nodeList[PathAttribute.UpdateGroup(32955)] = 216; 
			nodeList[PathAttribute.UpdateGroup(32900)] = 217; 
			nodeList[PathAttribute.UpdateGroup(32913)] = 218; 
			nodeList[PathAttribute.UpdateGroup(32936)] = 219; 
			nodeList[PathAttribute.UpdateGroup(32968)] = 220; 
			nodeList[PathAttribute.UpdateGroup(31920)] = 221; 
			// Values run from 0 to 222 in steps of one, for 223 writes in all. Because of the
			// repeated arguments above, the table ends with at most 216 distinct keys, and fewer
			// if UpdateGroup maps different numbers to the same string. The values 13, 95, 97,
			// 109, 111, 112 and 117 are then not held by any key.
			nodeList[PathAttribute.UpdateGroup(32981)] = 222; 
        }
    } 
}
