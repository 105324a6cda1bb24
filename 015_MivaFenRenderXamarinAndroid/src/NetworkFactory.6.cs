/*
 * Builds a lookup table, the static urlSet, that maps strings to small integer codes. Each key is
 * whatever OutlineStack.UpdateCondition returns for a fixed numeric argument. SplitStub takes no
 * input and returns nothing, so its whole effect is to replace urlSet with a newly filled
 * dictionary. Most codes are stored under two different arguments, so two key strings lead to the
 * same code, while some codes have only one key. The codes run from 0 to 94 and then from 129 to
 * 222, with nothing in between.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class NetworkFactory : ControlSettings
    {
        /// <summary>
        /// The method is static and writes urlSet without qualification, so urlSet is a static
        /// field shared by every NetworkFactory. Calling SplitStub again builds a new dictionary
        /// from scratch. Anything that another caller added to or changed in the previous instance
        /// is therefore no longer reached through urlSet.
        /// </summary>
        private static void SplitStub()
        {
        // The dictionary is built without a comparer, so string keys compare with the default
        // ordinal, case-sensitive equality, and strings that differ only in case are separate
        // keys. The field points at this empty dictionary before any entry is added, so code that
        // reads urlSet while the fill runs sees only the entries added so far.
        urlSet = new Dictionary<string, int>();
            // Every statement uses the indexer setter rather than Add. A key string that is
            // already present is overwritten instead of raising ArgumentException, so for any
            // string the last assignment wins. A null key from UpdateCondition would make the
            // setter throw ArgumentNullException. That exception, or one from UpdateCondition
            // itself, would stop the method and leave urlSet holding only the entries added before
            // it. In this row codes 2 and 4 get two arguments each (38024 and 30946 both give 2),
            // while codes 0, 1 and 3 get one.
            urlSet[OutlineStack.UpdateCondition(30922)] = 0; urlSet[OutlineStack.UpdateCondition(30933)] = 1; urlSet[OutlineStack.UpdateCondition(38024)] = 2; urlSet[OutlineStack.UpdateCondition(30946)] = 2; urlSet[OutlineStack.UpdateCondition(30963)] = 3; urlSet[OutlineStack.UpdateCondition(38043)] = 4; urlSet[OutlineStack.UpdateCondition(30984)] = 4;
            // Code 7 is reached through arguments 38066 and 31807, and code 10 through 38083 and
            // 31092. Codes 5, 6, 8 and 9 have a single argument each.
            urlSet[OutlineStack.UpdateCondition(30997)] = 5; urlSet[OutlineStack.UpdateCondition(31012)] = 6; urlSet[OutlineStack.UpdateCondition(38066)] = 7; urlSet[OutlineStack.UpdateCondition(31807)] = 7; urlSet[OutlineStack.UpdateCondition(31052)] = 8; urlSet[OutlineStack.UpdateCondition(31071)] = 9; urlSet[OutlineStack.UpdateCondition(38083)] = 10; urlSet[OutlineStack.UpdateCondition(31092)] = 10;
            urlSet[OutlineStack.UpdateCondition(31109)] = 11; urlSet[OutlineStack.UpdateCondition(31118)] = 12; urlSet[OutlineStack.UpdateCondition(32855)] = 13; urlSet[OutlineStack.UpdateCondition(31129)] = 13; urlSet[OutlineStack.UpdateCondition(31142)] = 14; urlSet[OutlineStack.UpdateCondition(31155)] = 15; urlSet[OutlineStack.UpdateCondition(31166)] = 16;
            // Codes 17 through 23 each get exactly one argument, and so does the surrounding run
            // from 14 to 31. Each of these codes is reachable through a single string only.
            urlSet[OutlineStack.UpdateCondition(31175)] = 17; urlSet[OutlineStack.UpdateCondition(31182)] = 18; urlSet[OutlineStack.UpdateCondition(31189)] = 19; urlSet[OutlineStack.UpdateCondition(31200)] = 20; urlSet[OutlineStack.UpdateCondition(31209)] = 21; urlSet[OutlineStack.UpdateCondition(31218)] = 22; urlSet[OutlineStack.UpdateCondition(31225)] = 23;
            urlSet[OutlineStack.UpdateCondition(31236)] = 24; urlSet[OutlineStack.UpdateCondition(31247)] = 25; urlSet[OutlineStack.UpdateCondition(31256)] = 26; urlSet[OutlineStack.UpdateCondition(31267)] = 27; urlSet[OutlineStack.UpdateCondition(31286)] = 28; urlSet[OutlineStack.UpdateCondition(31295)] = 29; urlSet[OutlineStack.UpdateCondition(31306)] = 30;
            // From code 32 onward most codes come in pairs of consecutive assignments with the
            // same value. For example, arguments 38108 and 31338 both give 32, and 38127 and 31343
            // both give 33.
            urlSet[OutlineStack.UpdateCondition(31321)] = 31; urlSet[OutlineStack.UpdateCondition(38108)] = 32; urlSet[OutlineStack.UpdateCondition(31338)] = 32; urlSet[OutlineStack.UpdateCondition(38127)] = 33; urlSet[OutlineStack.UpdateCondition(31343)] = 33; urlSet[OutlineStack.UpdateCondition(38138)] = 34; urlSet[OutlineStack.UpdateCondition(31346)] = 34;
            urlSet[OutlineStack.UpdateCondition(38147)] = 35; urlSet[OutlineStack.UpdateCondition(31349)] = 35; urlSet[OutlineStack.UpdateCondition(37788)] = 36; urlSet[OutlineStack.UpdateCondition(31352)] = 36; urlSet[OutlineStack.UpdateCondition(38154)] = 37; urlSet[OutlineStack.UpdateCondition(31355)] = 37; urlSet[OutlineStack.UpdateCondition(38169)] = 38;
            // Code 40 uses arguments 38187 and 166. The arguments follow no range rule that the
            // table relies on, because only the strings UpdateCondition returns become keys.
            urlSet[OutlineStack.UpdateCondition(31358)] = 38; urlSet[OutlineStack.UpdateCondition(38176)] = 39; urlSet[OutlineStack.UpdateCondition(31361)] = 39; urlSet[OutlineStack.UpdateCondition(38187)] = 40; urlSet[OutlineStack.UpdateCondition(166)] = 40; urlSet[OutlineStack.UpdateCondition(38194)] = 41; urlSet[OutlineStack.UpdateCondition(31364)] = 41;
            urlSet[OutlineStack.UpdateCondition(38203)] = 42; urlSet[OutlineStack.UpdateCondition(31367)] = 42; urlSet[OutlineStack.UpdateCondition(38216)] = 43; urlSet[OutlineStack.UpdateCondition(31370)] = 43; urlSet[OutlineStack.UpdateCondition(38227)] = 44; urlSet[OutlineStack.UpdateCondition(31373)] = 44; urlSet[OutlineStack.UpdateCondition(38240)] = 45;
            urlSet[OutlineStack.UpdateCondition(31376)] = 45; urlSet[OutlineStack.UpdateCondition(38245)] = 46; urlSet[OutlineStack.UpdateCondition(31379)] = 46; urlSet[OutlineStack.UpdateCondition(38250)] = 47; urlSet[OutlineStack.UpdateCondition(31382)] = 47; urlSet[OutlineStack.UpdateCondition(38265)] = 48;
            urlSet[OutlineStack.UpdateCondition(31385)] = 48; urlSet[OutlineStack.UpdateCondition(38270)] = 49; urlSet[OutlineStack.UpdateCondition(31388)] = 49; urlSet[OutlineStack.UpdateCondition(38281)] = 50; urlSet[OutlineStack.UpdateCondition(31391)] = 50; urlSet[OutlineStack.UpdateCondition(38288)] = 51;
            urlSet[OutlineStack.UpdateCondition(31394)] = 51; urlSet[OutlineStack.UpdateCondition(38299)] = 52; urlSet[OutlineStack.UpdateCondition(31397)] = 52; urlSet[OutlineStack.UpdateCondition(38306)] = 53; urlSet[OutlineStack.UpdateCondition(31400)] = 53; urlSet[OutlineStack.UpdateCondition(38321)] = 54;
            // Code 54 likewise pairs a large argument (38321 on the row above) with a small one
            // (163). Code 55 pairs 37739 with 31403.
            urlSet[OutlineStack.UpdateCondition(163)] = 54; urlSet[OutlineStack.UpdateCondition(37739)] = 55; urlSet[OutlineStack.UpdateCondition(31403)] = 55; urlSet[OutlineStack.UpdateCondition(38334)] = 56; urlSet[OutlineStack.UpdateCondition(31406)] = 56; urlSet[OutlineStack.UpdateCondition(38339)] = 57;
            // Code 59 has only argument 31415, unlike its neighbours 58 and 60, which have two
            // arguments each.
            urlSet[OutlineStack.UpdateCondition(31409)] = 57; urlSet[OutlineStack.UpdateCondition(38346)] = 58; urlSet[OutlineStack.UpdateCondition(31412)] = 58; urlSet[OutlineStack.UpdateCondition(31415)] = 59; urlSet[OutlineStack.UpdateCondition(38355)] = 60; urlSet[OutlineStack.UpdateCondition(31438)] = 60;
            urlSet[OutlineStack.UpdateCondition(31457)] = 61; urlSet[OutlineStack.UpdateCondition(38374)] = 62; urlSet[OutlineStack.UpdateCondition(31482)] = 62; urlSet[OutlineStack.UpdateCondition(31505)] = 63; urlSet[OutlineStack.UpdateCondition(38401)] = 64; urlSet[OutlineStack.UpdateCondition(32229)] = 64; urlSet[OutlineStack.UpdateCondition(38420)] = 65;
            urlSet[OutlineStack.UpdateCondition(31545)] = 65; urlSet[OutlineStack.UpdateCondition(38431)] = 66; urlSet[OutlineStack.UpdateCondition(31548)] = 66; urlSet[OutlineStack.UpdateCondition(38440)] = 67; urlSet[OutlineStack.UpdateCondition(31551)] = 67; urlSet[OutlineStack.UpdateCondition(38447)] = 68;
            urlSet[OutlineStack.UpdateCondition(31554)] = 68; urlSet[OutlineStack.UpdateCondition(38458)] = 69; urlSet[OutlineStack.UpdateCondition(31557)] = 69; urlSet[OutlineStack.UpdateCondition(38473)] = 70; urlSet[OutlineStack.UpdateCondition(31560)] = 70; urlSet[OutlineStack.UpdateCondition(38480)] = 71;
            urlSet[OutlineStack.UpdateCondition(31563)] = 71; urlSet[OutlineStack.UpdateCondition(38491)] = 72; urlSet[OutlineStack.UpdateCondition(31566)] = 72; urlSet[OutlineStack.UpdateCondition(38498)] = 73; urlSet[OutlineStack.UpdateCondition(31569)] = 73; urlSet[OutlineStack.UpdateCondition(38507)] = 74;
            urlSet[OutlineStack.UpdateCondition(31572)] = 74; urlSet[OutlineStack.UpdateCondition(38516)] = 75; urlSet[OutlineStack.UpdateCondition(31575)] = 75; urlSet[OutlineStack.UpdateCondition(38527)] = 76; urlSet[OutlineStack.UpdateCondition(31578)] = 76; urlSet[OutlineStack.UpdateCondition(32631)] = 77;
            urlSet[OutlineStack.UpdateCondition(31581)] = 77; urlSet[OutlineStack.UpdateCondition(38540)] = 78; urlSet[OutlineStack.UpdateCondition(31584)] = 78; urlSet[OutlineStack.UpdateCondition(38545)] = 79; urlSet[OutlineStack.UpdateCondition(31587)] = 79; urlSet[OutlineStack.UpdateCondition(37717)] = 80;
            urlSet[OutlineStack.UpdateCondition(31590)] = 80; urlSet[OutlineStack.UpdateCondition(38560)] = 81; urlSet[OutlineStack.UpdateCondition(31593)] = 81; urlSet[OutlineStack.UpdateCondition(38571)] = 82; urlSet[OutlineStack.UpdateCondition(31596)] = 82; urlSet[OutlineStack.UpdateCondition(38578)] = 83;
            urlSet[OutlineStack.UpdateCondition(31599)] = 83; urlSet[OutlineStack.UpdateCondition(38589)] = 84; urlSet[OutlineStack.UpdateCondition(31602)] = 84; urlSet[OutlineStack.UpdateCondition(38596)] = 85; urlSet[OutlineStack.UpdateCondition(31605)] = 85; urlSet[OutlineStack.UpdateCondition(38611)] = 86;
            urlSet[OutlineStack.UpdateCondition(31608)] = 86; urlSet[OutlineStack.UpdateCondition(38624)] = 87; urlSet[OutlineStack.UpdateCondition(31611)] = 87; urlSet[OutlineStack.UpdateCondition(38635)] = 88; urlSet[OutlineStack.UpdateCondition(31614)] = 88; urlSet[OutlineStack.UpdateCondition(38640)] = 89;
            // Codes 91, 92 and 93 have one argument each. Code 94 is the last code before the gap.
            urlSet[OutlineStack.UpdateCondition(31617)] = 89; urlSet[OutlineStack.UpdateCondition(38647)] = 90; urlSet[OutlineStack.UpdateCondition(31620)] = 90; urlSet[OutlineStack.UpdateCondition(31623)] = 91; urlSet[OutlineStack.UpdateCondition(31642)] = 92; urlSet[OutlineStack.UpdateCondition(31649)] = 93; urlSet[OutlineStack.UpdateCondition(38656)] = 94;
            // The codes jump from 94 to 129. No assignment in this method stores any value from 95
            // to 128, so a value read from this table is never in that range.
            urlSet[OutlineStack.UpdateCondition(31670)] = 94; urlSet[OutlineStack.UpdateCondition(38671)] = 129; urlSet[OutlineStack.UpdateCondition(31691)] = 129; urlSet[OutlineStack.UpdateCondition(38688)] = 130; urlSet[OutlineStack.UpdateCondition(31712)] = 130; urlSet[OutlineStack.UpdateCondition(37616)] = 131; urlSet[OutlineStack.UpdateCondition(31721)] = 131;
            urlSet[OutlineStack.UpdateCondition(31738)] = 132; urlSet[OutlineStack.UpdateCondition(31790)] = 132; urlSet[OutlineStack.UpdateCondition(37599)] = 133; urlSet[OutlineStack.UpdateCondition(31755)] = 133; urlSet[OutlineStack.UpdateCondition(31762)] = 134; urlSet[OutlineStack.UpdateCondition(32741)] = 134;
            urlSet[OutlineStack.UpdateCondition(38701)] = 135; urlSet[OutlineStack.UpdateCondition(31775)] = 135; urlSet[OutlineStack.UpdateCondition(38710)] = 136; urlSet[OutlineStack.UpdateCondition(32326)] = 136; urlSet[OutlineStack.UpdateCondition(38725)] = 137; urlSet[OutlineStack.UpdateCondition(32917)] = 137;
            urlSet[OutlineStack.UpdateCondition(38736)] = 138; urlSet[OutlineStack.UpdateCondition(32434)] = 138; urlSet[OutlineStack.UpdateCondition(38747)] = 139; urlSet[OutlineStack.UpdateCondition(31855)] = 139; urlSet[OutlineStack.UpdateCondition(38766)] = 140; urlSet[OutlineStack.UpdateCondition(32610)] = 140;
            // This is the second use of argument 31129, now with code 141. Because the setter
            // overwrites, a string shared with the earlier call ends at 141, not 13.
            urlSet[OutlineStack.UpdateCondition(38785)] = 141; urlSet[OutlineStack.UpdateCondition(31129)] = 141; urlSet[OutlineStack.UpdateCondition(38800)] = 142; urlSet[OutlineStack.UpdateCondition(32834)] = 142; urlSet[OutlineStack.UpdateCondition(38821)] = 143; urlSet[OutlineStack.UpdateCondition(32283)] = 143;
            // Codes 144 (argument 32760) and 145 (argument 32677) each have a single argument.
            urlSet[OutlineStack.UpdateCondition(32760)] = 144; urlSet[OutlineStack.UpdateCondition(32677)] = 145; urlSet[OutlineStack.UpdateCondition(38840)] = 146; urlSet[OutlineStack.UpdateCondition(32811)] = 146; urlSet[OutlineStack.UpdateCondition(37635)] = 147; urlSet[OutlineStack.UpdateCondition(32890)] = 147;
            urlSet[OutlineStack.UpdateCondition(32873)] = 148; urlSet[OutlineStack.UpdateCondition(32240)] = 148; urlSet[OutlineStack.UpdateCondition(38853)] = 149; urlSet[OutlineStack.UpdateCondition(32631)] = 149; urlSet[OutlineStack.UpdateCondition(37660)] = 150; urlSet[OutlineStack.UpdateCondition(32022)] = 150; urlSet[OutlineStack.UpdateCondition(32041)] = 151;
            urlSet[OutlineStack.UpdateCondition(31993)] = 151; urlSet[OutlineStack.UpdateCondition(32728)] = 152; urlSet[OutlineStack.UpdateCondition(32352)] = 152; urlSet[OutlineStack.UpdateCondition(37582)] = 153; urlSet[OutlineStack.UpdateCondition(32587)] = 153; urlSet[OutlineStack.UpdateCondition(38878)] = 154;
            urlSet[OutlineStack.UpdateCondition(32488)] = 154; urlSet[OutlineStack.UpdateCondition(37765)] = 155; urlSet[OutlineStack.UpdateCondition(32135)] = 155; urlSet[OutlineStack.UpdateCondition(32164)] = 156; urlSet[OutlineStack.UpdateCondition(32707)] = 156; urlSet[OutlineStack.UpdateCondition(38901)] = 157;
            urlSet[OutlineStack.UpdateCondition(32662)] = 157; urlSet[OutlineStack.UpdateCondition(38924)] = 158; urlSet[OutlineStack.UpdateCondition(32784)] = 158; urlSet[OutlineStack.UpdateCondition(38949)] = 159; urlSet[OutlineStack.UpdateCondition(32204)] = 159; urlSet[OutlineStack.UpdateCondition(38978)] = 160;
            urlSet[OutlineStack.UpdateCondition(32991)] = 160; urlSet[OutlineStack.UpdateCondition(38989)] = 161; urlSet[OutlineStack.UpdateCondition(32936)] = 161; urlSet[OutlineStack.UpdateCondition(39006)] = 162; urlSet[OutlineStack.UpdateCondition(32949)] = 162; urlSet[OutlineStack.UpdateCondition(39023)] = 163;
            urlSet[OutlineStack.UpdateCondition(33015)] = 163; urlSet[OutlineStack.UpdateCondition(39046)] = 164; urlSet[OutlineStack.UpdateCondition(32972)] = 164; urlSet[OutlineStack.UpdateCondition(39075)] = 165; urlSet[OutlineStack.UpdateCondition(33004)] = 165; urlSet[OutlineStack.UpdateCondition(39096)] = 166;
            urlSet[OutlineStack.UpdateCondition(32429)] = 166; urlSet[OutlineStack.UpdateCondition(39113)] = 167; urlSet[OutlineStack.UpdateCondition(33028)] = 167; urlSet[OutlineStack.UpdateCondition(39138)] = 168; urlSet[OutlineStack.UpdateCondition(33100)] = 168; urlSet[OutlineStack.UpdateCondition(39149)] = 169;
            urlSet[OutlineStack.UpdateCondition(33045)] = 169; urlSet[OutlineStack.UpdateCondition(39178)] = 170; urlSet[OutlineStack.UpdateCondition(33058)] = 170; urlSet[OutlineStack.UpdateCondition(39207)] = 171; urlSet[OutlineStack.UpdateCondition(33081)] = 171; urlSet[OutlineStack.UpdateCondition(39226)] = 172;
            urlSet[OutlineStack.UpdateCondition(33168)] = 172; urlSet[OutlineStack.UpdateCondition(39251)] = 173; urlSet[OutlineStack.UpdateCondition(33113)] = 173; urlSet[OutlineStack.UpdateCondition(39276)] = 174; urlSet[OutlineStack.UpdateCondition(33126)] = 174; urlSet[OutlineStack.UpdateCondition(39291)] = 175;
            urlSet[OutlineStack.UpdateCondition(33149)] = 175; urlSet[OutlineStack.UpdateCondition(39312)] = 176; urlSet[OutlineStack.UpdateCondition(32655)] = 176; urlSet[OutlineStack.UpdateCondition(39323)] = 177; urlSet[OutlineStack.UpdateCondition(33181)] = 177; urlSet[OutlineStack.UpdateCondition(39340)] = 178;
            urlSet[OutlineStack.UpdateCondition(33249)] = 178; urlSet[OutlineStack.UpdateCondition(39367)] = 179; urlSet[OutlineStack.UpdateCondition(33194)] = 179; urlSet[OutlineStack.UpdateCondition(39396)] = 180; urlSet[OutlineStack.UpdateCondition(33207)] = 180; urlSet[OutlineStack.UpdateCondition(37702)] = 181;
            urlSet[OutlineStack.UpdateCondition(33262)] = 181; urlSet[OutlineStack.UpdateCondition(37750)] = 182; urlSet[OutlineStack.UpdateCondition(33230)] = 182; urlSet[OutlineStack.UpdateCondition(39425)] = 183; urlSet[OutlineStack.UpdateCondition(32873)] = 183; urlSet[OutlineStack.UpdateCondition(32610)] = 184;
            urlSet[OutlineStack.UpdateCondition(32470)] = 184; urlSet[OutlineStack.UpdateCondition(39440)] = 185; urlSet[OutlineStack.UpdateCondition(33343)] = 185; urlSet[OutlineStack.UpdateCondition(39461)] = 186; urlSet[OutlineStack.UpdateCondition(33288)] = 186; urlSet[OutlineStack.UpdateCondition(39480)] = 187;
            urlSet[OutlineStack.UpdateCondition(33301)] = 187; urlSet[OutlineStack.UpdateCondition(39505)] = 188; urlSet[OutlineStack.UpdateCondition(33324)] = 188; urlSet[OutlineStack.UpdateCondition(39530)] = 189; urlSet[OutlineStack.UpdateCondition(33356)] = 189; urlSet[OutlineStack.UpdateCondition(39551)] = 190;
            urlSet[OutlineStack.UpdateCondition(32696)] = 190; urlSet[OutlineStack.UpdateCondition(39578)] = 191; urlSet[OutlineStack.UpdateCondition(32566)] = 191; urlSet[OutlineStack.UpdateCondition(37832)] = 192; urlSet[OutlineStack.UpdateCondition(33456)] = 192; urlSet[OutlineStack.UpdateCondition(39603)] = 193;
            urlSet[OutlineStack.UpdateCondition(33401)] = 193; urlSet[OutlineStack.UpdateCondition(39622)] = 194; urlSet[OutlineStack.UpdateCondition(33414)] = 194; urlSet[OutlineStack.UpdateCondition(39647)] = 195; urlSet[OutlineStack.UpdateCondition(33480)] = 195; urlSet[OutlineStack.UpdateCondition(39674)] = 196;
            urlSet[OutlineStack.UpdateCondition(33437)] = 196; urlSet[OutlineStack.UpdateCondition(37683)] = 197; urlSet[OutlineStack.UpdateCondition(33469)] = 197; urlSet[OutlineStack.UpdateCondition(39701)] = 198; urlSet[OutlineStack.UpdateCondition(32513)] = 198; urlSet[OutlineStack.UpdateCondition(39724)] = 199;
            urlSet[OutlineStack.UpdateCondition(33493)] = 199; urlSet[OutlineStack.UpdateCondition(39747)] = 200; urlSet[OutlineStack.UpdateCondition(33565)] = 200; urlSet[OutlineStack.UpdateCondition(39770)] = 201; urlSet[OutlineStack.UpdateCondition(33510)] = 201; urlSet[OutlineStack.UpdateCondition(39797)] = 202;
            urlSet[OutlineStack.UpdateCondition(33523)] = 202; urlSet[OutlineStack.UpdateCondition(39824)] = 203; urlSet[OutlineStack.UpdateCondition(33546)] = 203; urlSet[OutlineStack.UpdateCondition(39851)] = 204; urlSet[OutlineStack.UpdateCondition(33633)] = 204; urlSet[OutlineStack.UpdateCondition(39874)] = 205;
            // Code 208 has only argument 32866, breaking the run of paired codes on both sides of
            // it.
            urlSet[OutlineStack.UpdateCondition(33578)] = 205; urlSet[OutlineStack.UpdateCondition(39899)] = 206; urlSet[OutlineStack.UpdateCondition(33591)] = 206; urlSet[OutlineStack.UpdateCondition(39922)] = 207; urlSet[OutlineStack.UpdateCondition(33614)] = 207; urlSet[OutlineStack.UpdateCondition(32866)] = 208;
            urlSet[OutlineStack.UpdateCondition(39937)] = 209; urlSet[OutlineStack.UpdateCondition(33646)] = 209; urlSet[OutlineStack.UpdateCondition(37722)] = 210; urlSet[OutlineStack.UpdateCondition(33714)] = 210; urlSet[OutlineStack.UpdateCondition(39958)] = 211; urlSet[OutlineStack.UpdateCondition(33659)] = 211;
            urlSet[OutlineStack.UpdateCondition(39979)] = 212; urlSet[OutlineStack.UpdateCondition(33672)] = 212; urlSet[OutlineStack.UpdateCondition(40000)] = 213; urlSet[OutlineStack.UpdateCondition(33727)] = 213; urlSet[OutlineStack.UpdateCondition(40021)] = 214; urlSet[OutlineStack.UpdateCondition(33695)] = 214;
            urlSet[OutlineStack.UpdateCondition(40046)] = 215; urlSet[OutlineStack.UpdateCondition(32728)] = 215; urlSet[OutlineStack.UpdateCondition(40071)] = 216; urlSet[OutlineStack.UpdateCondition(32548)] = 216; urlSet[OutlineStack.UpdateCondition(40096)] = 217; urlSet[OutlineStack.UpdateCondition(33808)] = 217;
            urlSet[OutlineStack.UpdateCondition(40125)] = 218; urlSet[OutlineStack.UpdateCondition(33753)] = 218; urlSet[OutlineStack.UpdateCondition(40154)] = 219; urlSet[OutlineStack.UpdateCondition(33766)] = 219; urlSet[OutlineStack.UpdateCondition(40183)] = 220; urlSet[OutlineStack.UpdateCondition(33789)] = 220;
            // Codes 221 and 222 close the table, and 222 is the largest code stored. No entry is
            // ever removed, so after this line urlSet holds one entry for each distinct string the
            // calls produced. Because of the repeated arguments, that count can be smaller than
            // the number of assignments.
            urlSet[OutlineStack.UpdateCondition(40208)] = 221; urlSet[OutlineStack.UpdateCondition(33821)] = 221; urlSet[OutlineStack.UpdateCondition(40235)] = 222; urlSet[OutlineStack.UpdateCondition(32773)] = 222;
        }
    }
}
