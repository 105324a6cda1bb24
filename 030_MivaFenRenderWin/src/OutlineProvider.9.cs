/*
 * Builds two lookup tables that turn strings into small integer codes. LoadProcess fills the
 * static field childOutput, and CloseEmulator fills the static field variableToken. Each key is
 * the string that ProjectOptions.HideConnection returns for an integer argument, and each value is
 * an integer literal from 0 to 222, written in ascending order. Both methods run the same sequence
 * of HideConnection arguments except at the entry for value 140, so the two tables hold nearly the
 * same keys and values. Neither method reads its table back; they only replace and fill it.
 */
namespace MivaFen.Render.Win
{
  using System.Collections.Generic;

  internal partial class OutlineProvider : DiskFactory
  {
    /// <summary>
    /// Rebuilds childOutput from scratch, so calling it again throws away whatever the previous
    /// dictionary held and yields a table built by the same 223 assignments. The static modifier
    /// means it touches only the shared field and no instance state of OutlineProvider or
    /// DiskFactory. Its cost is one HideConnection call per entry, with nothing cached between
    /// calls, so each rebuild repeats all 223 calls.
    /// </summary>
    private static void LoadProcess()
    {
      // The field is pointed at the new, empty dictionary before any entry is added, so code that
      // reads childOutput while this method is still running sees a partly filled table. The
      // dictionary uses the default string comparer, which is ordinal and case-sensitive, so keys
      // that differ only in letter case map to separate entries.
      childOutput = new Dictionary<string, int>(); 
      // Each line uses the indexer setter, not Add, so a key that is already present is
      // overwritten instead of raising an exception. If HideConnection returned null, the setter
      // would throw ArgumentNullException and stop filling the table at that point, leaving the
      // entries assigned so far in place.
      childOutput[ProjectOptions.HideConnection(30069)] = 0; 
      childOutput[ProjectOptions.HideConnection(30080)] = 1; 
      childOutput[ProjectOptions.HideConnection(30093)] = 2; 
      childOutput[ProjectOptions.HideConnection(30110)] = 3; 
      childOutput[ProjectOptions.HideConnection(30131)] = 4; 
      childOutput[ProjectOptions.HideConnection(30144)] = 5; 
      childOutput[ProjectOptions.HideConnection(30159)] = 6; 
      // The argument here is out of step with its neighbours, which rise steadily from one line to
      // the next. That does not matter to the result, because the value stored comes from the
      // literal on the right and not from the order of the arguments.
      childOutput[ProjectOptions.HideConnection(30954)] = 7; 
      childOutput[ProjectOptions.HideConnection(30199)] = 8; 
      childOutput[ProjectOptions.HideConnection(30218)] = 9; 
      childOutput[ProjectOptions.HideConnection(30239)] = 10; 
      childOutput[ProjectOptions.HideConnection(30256)] = 11; 
      childOutput[ProjectOptions.HideConnection(30265)] = 12; 
      childOutput[ProjectOptions.HideConnection(30276)] = 13; 
      childOutput[ProjectOptions.HideConnection(30289)] = 14; 
      childOutput[ProjectOptions.HideConnection(30302)] = 15; 
      childOutput[ProjectOptions.HideConnection(30313)] = 16; 
      childOutput[ProjectOptions.HideConnection(30322)] = 17; 
      childOutput[ProjectOptions.HideConnection(30329)] = 18; 
      childOutput[ProjectOptions.HideConnection(30336)] = 19; 
      childOutput[ProjectOptions.HideConnection(30347)] = 20; 
      childOutput[ProjectOptions.HideConnection(30356)] = 21; 
      // Values rise by one on each line, so the value shows where an assignment sits in the
      // sequence. It does not show which string is the key, because only HideConnection decides
      // that.
      childOutput[ProjectOptions.HideConnection(30365)] = 22; 
      childOutput[ProjectOptions.HideConnection(30372)] = 23; 
      childOutput[ProjectOptions.HideConnection(30383)] = 24; 
      childOutput[ProjectOptions.HideConnection(30394)] = 25; 
      childOutput[ProjectOptions.HideConnection(30403)] = 26; 
      childOutput[ProjectOptions.HideConnection(30414)] = 27; 
      childOutput[ProjectOptions.HideConnection(30433)] = 28; 
      childOutput[ProjectOptions.HideConnection(30442)] = 29; 
      childOutput[ProjectOptions.HideConnection(30453)] = 30; 
      childOutput[ProjectOptions.HideConnection(30468)] = 31; 
      childOutput[ProjectOptions.HideConnection(30485)] = 32; 
      // From here to value 59 the arguments go up by exactly 3 per line, 30490, 30493 and so on.
      // The stored values still just go up by 1 per line.
      childOutput[ProjectOptions.HideConnection(30490)] = 33; 
      childOutput[ProjectOptions.HideConnection(30493)] = 34; 
      childOutput[ProjectOptions.HideConnection(30496)] = 35; 
      childOutput[ProjectOptions.HideConnection(30499)] = 36; 
      childOutput[ProjectOptions.HideConnection(30502)] = 37; 
      childOutput[ProjectOptions.HideConnection(30505)] = 38; 
      childOutput[ProjectOptions.HideConnection(30508)] = 39; 
      childOutput[ProjectOptions.HideConnection(30511)] = 40; 
      childOutput[ProjectOptions.HideConnection(30514)] = 41; 
      childOutput[ProjectOptions.HideConnection(30517)] = 42; 
      childOutput[ProjectOptions.HideConnection(30520)] = 43; 
      childOutput[ProjectOptions.HideConnection(30523)] = 44; 
      childOutput[ProjectOptions.HideConnection(30526)] = 45; 
      childOutput[ProjectOptions.HideConnection(30529)] = 46; 
      childOutput[ProjectOptions.HideConnection(30532)] = 47; 
      childOutput[ProjectOptions.HideConnection(30535)] = 48; 
      childOutput[ProjectOptions.HideConnection(30538)] = 49; 
      childOutput[ProjectOptions.HideConnection(30541)] = 50; 
      childOutput[ProjectOptions.HideConnection(30544)] = 51; 
      childOutput[ProjectOptions.HideConnection(30547)] = 52; 
      childOutput[ProjectOptions.HideConnection(30550)] = 53; 
      childOutput[ProjectOptions.HideConnection(30553)] = 54; 
      childOutput[ProjectOptions.HideConnection(30556)] = 55; 
      childOutput[ProjectOptions.HideConnection(30559)] = 56; 
      childOutput[ProjectOptions.HideConnection(30562)] = 57; 
      childOutput[ProjectOptions.HideConnection(30565)] = 58; 
      childOutput[ProjectOptions.HideConnection(30568)] = 59; 
      childOutput[ProjectOptions.HideConnection(30591)] = 60; 
      childOutput[ProjectOptions.HideConnection(30610)] = 61; 
      childOutput[ProjectOptions.HideConnection(30635)] = 62; 
      childOutput[ProjectOptions.HideConnection(30658)] = 63; 
      // Another argument that breaks the rising run. As before, only the literal 64 is stored,
      // whatever the position of 31376 among the other arguments.
      childOutput[ProjectOptions.HideConnection(31376)] = 64; 
      childOutput[ProjectOptions.HideConnection(30698)] = 65; 
      childOutput[ProjectOptions.HideConnection(30701)] = 66; 
      childOutput[ProjectOptions.HideConnection(30704)] = 67; 
      // 28812 and, a few lines down, 29210 are the lowest arguments in the whole list. They still
      // sit in the middle of the value sequence, at 68 and 71.
      childOutput[ProjectOptions.HideConnection(28812)] = 68; 
      childOutput[ProjectOptions.HideConnection(30707)] = 69; 
      childOutput[ProjectOptions.HideConnection(30710)] = 70; 
      childOutput[ProjectOptions.HideConnection(29210)] = 71; 
      childOutput[ProjectOptions.HideConnection(30713)] = 72; 
      childOutput[ProjectOptions.HideConnection(30716)] = 73; 
      childOutput[ProjectOptions.HideConnection(30719)] = 74; 
      childOutput[ProjectOptions.HideConnection(30722)] = 75; 
      childOutput[ProjectOptions.HideConnection(30725)] = 76; 
      childOutput[ProjectOptions.HideConnection(30728)] = 77; 
      childOutput[ProjectOptions.HideConnection(30731)] = 78; 
      childOutput[ProjectOptions.HideConnection(30734)] = 79; 
      childOutput[ProjectOptions.HideConnection(30737)] = 80; 
      childOutput[ProjectOptions.HideConnection(30740)] = 81; 
      childOutput[ProjectOptions.HideConnection(30743)] = 82; 
      childOutput[ProjectOptions.HideConnection(30746)] = 83; 
      childOutput[ProjectOptions.HideConnection(30749)] = 84; 
      childOutput[ProjectOptions.HideConnection(30752)] = 85; 
      childOutput[ProjectOptions.HideConnection(30755)] = 86; 
      childOutput[ProjectOptions.HideConnection(30758)] = 87; 
      childOutput[ProjectOptions.HideConnection(30761)] = 88; 
      childOutput[ProjectOptions.HideConnection(30764)] = 89; 
      childOutput[ProjectOptions.HideConnection(30767)] = 90; 
      childOutput[ProjectOptions.HideConnection(30770)] = 91; 
      childOutput[ProjectOptions.HideConnection(30789)] = 92; 
      childOutput[ProjectOptions.HideConnection(30796)] = 93; 
      childOutput[ProjectOptions.HideConnection(30817)] = 94; 
      // 31188 is passed at values 95, 97, 109, 111, 112, 117 and 125. If HideConnection returns
      // equal strings for an equal argument, each later line overwrites the one before it: the key
      // holds 95, then 97, and so on, and ends as 125. The values 95, 97, 109, 111, 112 and 117
      // then stay in no entry, and Count grows only on the first of these seven lines.
      childOutput[ProjectOptions.HideConnection(31188)] = 95; 
      // 37162 is the highest argument in the list, though the value stored is just the next in
      // order, 96.
      childOutput[ProjectOptions.HideConnection(37162)] = 96; 
      // Second use of 31188. Under the equal-string condition above, this replaces the 95 stored
      // two lines earlier with 97.
      childOutput[ProjectOptions.HideConnection(31188)] = 97; 
      childOutput[ProjectOptions.HideConnection(31201)] = 98; 
      childOutput[ProjectOptions.HideConnection(30909)] = 99; 
      childOutput[ProjectOptions.HideConnection(31230)] = 100; 
      childOutput[ProjectOptions.HideConnection(31311)] = 101; 
      childOutput[ProjectOptions.HideConnection(31108)] = 102; 
      childOutput[ProjectOptions.HideConnection(31121)] = 103; 
      childOutput[ProjectOptions.HideConnection(31398)] = 104; 
      childOutput[ProjectOptions.HideConnection(31328)] = 105; 
      childOutput[ProjectOptions.HideConnection(32422)] = 106; 
      childOutput[ProjectOptions.HideConnection(31029)] = 107; 
      childOutput[ProjectOptions.HideConnection(31630)] = 108; 
      // Third use of 31188. The key now holds 109 for the moment, and later lines overwrite it
      // again.
      childOutput[ProjectOptions.HideConnection(31188)] = 109; 
      childOutput[ProjectOptions.HideConnection(32535)] = 110; 
      childOutput[ProjectOptions.HideConnection(31188)] = 111; 
      // Fifth use of 31188, right after the fourth on the line above. Two assignments in a row to
      // one key leave only the second, 112.
      childOutput[ProjectOptions.HideConnection(31188)] = 112; 
      childOutput[ProjectOptions.HideConnection(30679)] = 113; 
      childOutput[ProjectOptions.HideConnection(30178)] = 114; 
      childOutput[ProjectOptions.HideConnection(30977)] = 115; 
      childOutput[ProjectOptions.HideConnection(31255)] = 116; 
      // Sixth use of 31188. The value 117 set here is overwritten at value 125 below.
      childOutput[ProjectOptions.HideConnection(31188)] = 117; 
      childOutput[ProjectOptions.HideConnection(31095)] = 118; 
      childOutput[ProjectOptions.HideConnection(31563)] = 119; 
      childOutput[ProjectOptions.HideConnection(31419)] = 120; 
      childOutput[ProjectOptions.HideConnection(31783)] = 121; 
      childOutput[ProjectOptions.HideConnection(32887)] = 122; 
      childOutput[ProjectOptions.HideConnection(31056)] = 123; 
      childOutput[ProjectOptions.HideConnection(31708)] = 124; 
      // Last use of 31188 in this method, so under the equal-string condition 125 is the value
      // this key keeps in childOutput.
      childOutput[ProjectOptions.HideConnection(31188)] = 125; 
      childOutput[ProjectOptions.HideConnection(33000)] = 126; 
      childOutput[ProjectOptions.HideConnection(32516)] = 127; 
      childOutput[ProjectOptions.HideConnection(30838)] = 128; 
      childOutput[ProjectOptions.HideConnection(30859)] = 129; 
      childOutput[ProjectOptions.HideConnection(30868)] = 130; 
      childOutput[ProjectOptions.HideConnection(30937)] = 131; 
      childOutput[ProjectOptions.HideConnection(30902)] = 132; 
      childOutput[ProjectOptions.HideConnection(31888)] = 133; 
      childOutput[ProjectOptions.HideConnection(30922)] = 134; 
      childOutput[ProjectOptions.HideConnection(31473)] = 135; 
      childOutput[ProjectOptions.HideConnection(32064)] = 136; 
      childOutput[ProjectOptions.HideConnection(31581)] = 137; 
      childOutput[ProjectOptions.HideConnection(31002)] = 138; 
      childOutput[ProjectOptions.HideConnection(31757)] = 139; 
      // Here LoadProcess passes 32002 for value 140. CloseEmulator passes 30276 at this point
      // instead, so this is the one place where the two tables are built differently.
      childOutput[ProjectOptions.HideConnection(32002)] = 140; 
      childOutput[ProjectOptions.HideConnection(31981)] = 141; 
      childOutput[ProjectOptions.HideConnection(31430)] = 142; 
      childOutput[ProjectOptions.HideConnection(31907)] = 143; 
      childOutput[ProjectOptions.HideConnection(31824)] = 144; 
      childOutput[ProjectOptions.HideConnection(31958)] = 145; 
      childOutput[ProjectOptions.HideConnection(32037)] = 146; 
      childOutput[ProjectOptions.HideConnection(31387)] = 147; 
      childOutput[ProjectOptions.HideConnection(31778)] = 148; 
      childOutput[ProjectOptions.HideConnection(31169)] = 149; 
      childOutput[ProjectOptions.HideConnection(31140)] = 150; 
      childOutput[ProjectOptions.HideConnection(31499)] = 151; 
      childOutput[ProjectOptions.HideConnection(31734)] = 152; 
      childOutput[ProjectOptions.HideConnection(31635)] = 153; 
      childOutput[ProjectOptions.HideConnection(31282)] = 154; 
      childOutput[ProjectOptions.HideConnection(31854)] = 155; 
      childOutput[ProjectOptions.HideConnection(31809)] = 156; 
      childOutput[ProjectOptions.HideConnection(31931)] = 157; 
      childOutput[ProjectOptions.HideConnection(31351)] = 158; 
      // From about value 159 onward the arguments come in small groups that rise within the group
      // and jump between groups. The values still rise by exactly one on each line.
      childOutput[ProjectOptions.HideConnection(32138)] = 159; 
      childOutput[ProjectOptions.HideConnection(32083)] = 160; 
      childOutput[ProjectOptions.HideConnection(32096)] = 161; 
      childOutput[ProjectOptions.HideConnection(32162)] = 162; 
      childOutput[ProjectOptions.HideConnection(32119)] = 163; 
      childOutput[ProjectOptions.HideConnection(32151)] = 164; 
      childOutput[ProjectOptions.HideConnection(31576)] = 165; 
      childOutput[ProjectOptions.HideConnection(32175)] = 166; 
      childOutput[ProjectOptions.HideConnection(32247)] = 167; 
      childOutput[ProjectOptions.HideConnection(32192)] = 168; 
      childOutput[ProjectOptions.HideConnection(32205)] = 169; 
      childOutput[ProjectOptions.HideConnection(32228)] = 170; 
      childOutput[ProjectOptions.HideConnection(32315)] = 171; 
      childOutput[ProjectOptions.HideConnection(32260)] = 172; 
      childOutput[ProjectOptions.HideConnection(32273)] = 173; 
      childOutput[ProjectOptions.HideConnection(32296)] = 174; 
      childOutput[ProjectOptions.HideConnection(31802)] = 175; 
      childOutput[ProjectOptions.HideConnection(32328)] = 176; 
      childOutput[ProjectOptions.HideConnection(32396)] = 177; 
      childOutput[ProjectOptions.HideConnection(32341)] = 178; 
      childOutput[ProjectOptions.HideConnection(32354)] = 179; 
      childOutput[ProjectOptions.HideConnection(32409)] = 180; 
      childOutput[ProjectOptions.HideConnection(32377)] = 181; 
      childOutput[ProjectOptions.HideConnection(32020)] = 182; 
      childOutput[ProjectOptions.HideConnection(31617)] = 183; 
      childOutput[ProjectOptions.HideConnection(32490)] = 184; 
      childOutput[ProjectOptions.HideConnection(32435)] = 185; 
      childOutput[ProjectOptions.HideConnection(32448)] = 186; 
      childOutput[ProjectOptions.HideConnection(32471)] = 187; 
      childOutput[ProjectOptions.HideConnection(32503)] = 188; 
      // Arguments drawn from lower in the range, such as 31843 and 31713, are mixed in among
      // higher ones. Their place in the list fixes their value, 189 and 190, and nothing else.
      childOutput[ProjectOptions.HideConnection(31843)] = 189; 
      childOutput[ProjectOptions.HideConnection(31713)] = 190; 
      childOutput[ProjectOptions.HideConnection(32603)] = 191; 
      childOutput[ProjectOptions.HideConnection(32548)] = 192; 
      childOutput[ProjectOptions.HideConnection(32561)] = 193; 
      childOutput[ProjectOptions.HideConnection(32627)] = 194; 
      childOutput[ProjectOptions.HideConnection(32584)] = 195; 
      childOutput[ProjectOptions.HideConnection(32616)] = 196; 
      childOutput[ProjectOptions.HideConnection(31660)] = 197; 
      childOutput[ProjectOptions.HideConnection(32640)] = 198; 
      childOutput[ProjectOptions.HideConnection(32712)] = 199; 
      childOutput[ProjectOptions.HideConnection(32657)] = 200; 
      childOutput[ProjectOptions.HideConnection(32670)] = 201; 
      childOutput[ProjectOptions.HideConnection(32693)] = 202; 
      childOutput[ProjectOptions.HideConnection(32780)] = 203; 
      childOutput[ProjectOptions.HideConnection(32725)] = 204; 
      childOutput[ProjectOptions.HideConnection(32738)] = 205; 
      childOutput[ProjectOptions.HideConnection(32761)] = 206; 
      childOutput[ProjectOptions.HideConnection(32013)] = 207; 
      childOutput[ProjectOptions.HideConnection(32793)] = 208; 
      childOutput[ProjectOptions.HideConnection(32861)] = 209; 
      childOutput[ProjectOptions.HideConnection(32806)] = 210; 
      childOutput[ProjectOptions.HideConnection(32819)] = 211; 
      childOutput[ProjectOptions.HideConnection(32874)] = 212; 
      childOutput[ProjectOptions.HideConnection(32842)] = 213; 
      childOutput[ProjectOptions.HideConnection(31875)] = 214; 
      childOutput[ProjectOptions.HideConnection(31695)] = 215; 
      childOutput[ProjectOptions.HideConnection(32955)] = 216; 
      childOutput[ProjectOptions.HideConnection(32900)] = 217; 
      childOutput[ProjectOptions.HideConnection(32913)] = 218; 
      childOutput[ProjectOptions.HideConnection(32936)] = 219; 
      childOutput[ProjectOptions.HideConnection(32968)] = 220; 
      childOutput[ProjectOptions.HideConnection(31920)] = 221; 
      // Last entry, so the highest value stored in childOutput is 222. The table holds at most 223
      // entries, and fewer wherever an argument, or the string it yields, repeats.
      childOutput[ProjectOptions.HideConnection(32981)] = 222; 
    }

    /// <summary>
    /// Rebuilds variableToken the same way LoadProcess rebuilds childOutput: it makes a fresh
    /// dictionary and then runs one HideConnection call and one indexer assignment per line, for
    /// values 0 through 222. The argument sequence is the same as in LoadProcess except at value
    /// 140. A call discards the previous variableToken dictionary, and running it more than once
    /// gives the same result each time only if HideConnection returns the same strings each time.
    /// </summary>
    private static void CloseEmulator()
    {
      // As in LoadProcess, the field points at the empty dictionary first and then fills up, so a
      // read of variableToken during this method sees only the lines run so far. Keys are compared
      // ordinally with the default string comparer.
      variableToken = new Dictionary<string, int>(); 
      // Indexer assignment again, so a repeated key keeps the last value assigned to it rather
      // than throwing, and a null key would throw ArgumentNullException.
      variableToken[ProjectOptions.HideConnection(30069)] = 0; 
      variableToken[ProjectOptions.HideConnection(30080)] = 1; 
      variableToken[ProjectOptions.HideConnection(30093)] = 2; 
      variableToken[ProjectOptions.HideConnection(30110)] = 3; 
      variableToken[ProjectOptions.HideConnection(30131)] = 4; 
      variableToken[ProjectOptions.HideConnection(30144)] = 5; 
      variableToken[ProjectOptions.HideConnection(30159)] = 6; 
      variableToken[ProjectOptions.HideConnection(30954)] = 7; 
      variableToken[ProjectOptions.HideConnection(30199)] = 8; 
      variableToken[ProjectOptions.HideConnection(30218)] = 9; 
      variableToken[ProjectOptions.HideConnection(30239)] = 10; 
      variableToken[ProjectOptions.HideConnection(30256)] = 11; 
      variableToken[ProjectOptions.HideConnection(30265)] = 12; 
      // 30276 is passed here for value 13 and again further down for value 140. If both calls
      // return the same string, this 13 does not survive: that line overwrites it and the key ends
      // with 140.
      variableToken[ProjectOptions.HideConnection(30276)] = 13; 
      variableToken[ProjectOptions.HideConnection(30289)] = 14; 
      variableToken[ProjectOptions.HideConnection(30302)] = 15; 
      variableToken[ProjectOptions.HideConnection(30313)] = 16; 
      variableToken[ProjectOptions.HideConnection(30322)] = 17; 
      variableToken[ProjectOptions.HideConnection(30329)] = 18; 
      variableToken[ProjectOptions.HideConnection(30336)] = 19; 
      variableToken[ProjectOptions.HideConnection(30347)] = 20; 
      variableToken[ProjectOptions.HideConnection(30356)] = 21; 
      variableToken[ProjectOptions.HideConnection(30365)] = 22; 
      variableToken[ProjectOptions.HideConnection(30372)] = 23; 
      variableToken[ProjectOptions.HideConnection(30383)] = 24; 
      variableToken[ProjectOptions.HideConnection(30394)] = 25; 
      variableToken[ProjectOptions.HideConnection(30403)] = 26; 
      variableToken[ProjectOptions.HideConnection(30414)] = 27; 
      variableToken[ProjectOptions.HideConnection(30433)] = 28; 
      variableToken[ProjectOptions.HideConnection(30442)] = 29; 
      variableToken[ProjectOptions.HideConnection(30453)] = 30; 
      variableToken[ProjectOptions.HideConnection(30468)] = 31; 
      variableToken[ProjectOptions.HideConnection(30485)] = 32; 
      variableToken[ProjectOptions.HideConnection(30490)] = 33; 
      variableToken[ProjectOptions.HideConnection(30493)] = 34; 
      variableToken[ProjectOptions.HideConnection(30496)] = 35; 
      variableToken[ProjectOptions.HideConnection(30499)] = 36; 
      variableToken[ProjectOptions.HideConnection(30502)] = 37; 
      variableToken[ProjectOptions.HideConnection(30505)] = 38; 
      variableToken[ProjectOptions.HideConnection(30508)] = 39; 
      variableToken[ProjectOptions.HideConnection(30511)] = 40; 
      variableToken[ProjectOptions.HideConnection(30514)] = 41; 
      variableToken[ProjectOptions.HideConnection(30517)] = 42; 
      variableToken[ProjectOptions.HideConnection(30520)] = 43; 
      variableToken[ProjectOptions.HideConnection(30523)] = 44; 
      variableToken[ProjectOptions.HideConnection(30526)] = 45; 
      variableToken[ProjectOptions.HideConnection(30529)] = 46; 
      variableToken[ProjectOptions.HideConnection(30532)] = 47; 
      variableToken[ProjectOptions.HideConnection(30535)] = 48; 
      variableToken[ProjectOptions.HideConnection(30538)] = 49; 
      variableToken[ProjectOptions.HideConnection(30541)] = 50; 
      variableToken[ProjectOptions.HideConnection(30544)] = 51; 
      variableToken[ProjectOptions.HideConnection(30547)] = 52; 
      variableToken[ProjectOptions.HideConnection(30550)] = 53; 
      variableToken[ProjectOptions.HideConnection(30553)] = 54; 
      variableToken[ProjectOptions.HideConnection(30556)] = 55; 
      variableToken[ProjectOptions.HideConnection(30559)] = 56; 
      variableToken[ProjectOptions.HideConnection(30562)] = 57; 
      variableToken[ProjectOptions.HideConnection(30565)] = 58; 
      variableToken[ProjectOptions.HideConnection(30568)] = 59; 
      variableToken[ProjectOptions.HideConnection(30591)] = 60; 
      variableToken[ProjectOptions.HideConnection(30610)] = 61; 
      variableToken[ProjectOptions.HideConnection(30635)] = 62; 
      variableToken[ProjectOptions.HideConnection(30658)] = 63; 
      variableToken[ProjectOptions.HideConnection(31376)] = 64; 
      variableToken[ProjectOptions.HideConnection(30698)] = 65; 
      variableToken[ProjectOptions.HideConnection(30701)] = 66; 
      variableToken[ProjectOptions.HideConnection(30704)] = 67; 
      // Same out-of-order low argument as in LoadProcess, stored at value 68, with 29210 following
      // at value 71.
      variableToken[ProjectOptions.HideConnection(28812)] = 68; 
      variableToken[ProjectOptions.HideConnection(30707)] = 69; 
      variableToken[ProjectOptions.HideConnection(30710)] = 70; 
      variableToken[ProjectOptions.HideConnection(29210)] = 71; 
      variableToken[ProjectOptions.HideConnection(30713)] = 72; 
      variableToken[ProjectOptions.HideConnection(30716)] = 73; 
      variableToken[ProjectOptions.HideConnection(30719)] = 74; 
      variableToken[ProjectOptions.HideConnection(30722)] = 75; 
      variableToken[ProjectOptions.HideConnection(30725)] = 76; 
      variableToken[ProjectOptions.HideConnection(30728)] = 77; 
      variableToken[ProjectOptions.HideConnection(30731)] = 78; 
      variableToken[ProjectOptions.HideConnection(30734)] = 79; 
      variableToken[ProjectOptions.HideConnection(30737)] = 80; 
      variableToken[ProjectOptions.HideConnection(30740)] = 81; 
      variableToken[ProjectOptions.HideConnection(30743)] = 82; 
      variableToken[ProjectOptions.HideConnection(30746)] = 83; 
      variableToken[ProjectOptions.HideConnection(30749)] = 84; 
      variableToken[ProjectOptions.HideConnection(30752)] = 85; 
      variableToken[ProjectOptions.HideConnection(30755)] = 86; 
      variableToken[ProjectOptions.HideConnection(30758)] = 87; 
      variableToken[ProjectOptions.HideConnection(30761)] = 88; 
      variableToken[ProjectOptions.HideConnection(30764)] = 89; 
      variableToken[ProjectOptions.HideConnection(30767)] = 90; 
      variableToken[ProjectOptions.HideConnection(30770)] = 91; 
      variableToken[ProjectOptions.HideConnection(30789)] = 92; 
      variableToken[ProjectOptions.HideConnection(30796)] = 93; 
      variableToken[ProjectOptions.HideConnection(30817)] = 94; 
      // The repeats of 31188 fall at the same values as in LoadProcess (95, 97, 109, 111, 112,
      // 117, 125). So under the equal-string condition this key also ends as 125 in variableToken.
      variableToken[ProjectOptions.HideConnection(31188)] = 95; 
      variableToken[ProjectOptions.HideConnection(37162)] = 96; 
      // Second 31188, which replaces 95 with 97. Only the last repeat of a key decides what the
      // table keeps.
      variableToken[ProjectOptions.HideConnection(31188)] = 97; 
      variableToken[ProjectOptions.HideConnection(31201)] = 98; 
      variableToken[ProjectOptions.HideConnection(30909)] = 99; 
      variableToken[ProjectOptions.HideConnection(31230)] = 100; 
      variableToken[ProjectOptions.HideConnection(31311)] = 101; 
      variableToken[ProjectOptions.HideConnection(31108)] = 102; 
      variableToken[ProjectOptions.HideConnection(31121)] = 103; 
      variableToken[ProjectOptions.HideConnection(31398)] = 104; 
      variableToken[ProjectOptions.HideConnection(31328)] = 105; 
      variableToken[ProjectOptions.HideConnection(32422)] = 106; 
      variableToken[ProjectOptions.HideConnection(31029)] = 107; 
      variableToken[ProjectOptions.HideConnection(31630)] = 108; 
      variableToken[ProjectOptions.HideConnection(31188)] = 109; 
      variableToken[ProjectOptions.HideConnection(32535)] = 110; 
      // Fourth and fifth 31188 on this line and the next. Two writes in a row leave the key at 112
      // until the later repeats.
      variableToken[ProjectOptions.HideConnection(31188)] = 111; 
      variableToken[ProjectOptions.HideConnection(31188)] = 112; 
      variableToken[ProjectOptions.HideConnection(30679)] = 113; 
      variableToken[ProjectOptions.HideConnection(30178)] = 114; 
      variableToken[ProjectOptions.HideConnection(30977)] = 115; 
      variableToken[ProjectOptions.HideConnection(31255)] = 116; 
      variableToken[ProjectOptions.HideConnection(31188)] = 117; 
      variableToken[ProjectOptions.HideConnection(31095)] = 118; 
      variableToken[ProjectOptions.HideConnection(31563)] = 119; 
      variableToken[ProjectOptions.HideConnection(31419)] = 120; 
      variableToken[ProjectOptions.HideConnection(31783)] = 121; 
      variableToken[ProjectOptions.HideConnection(32887)] = 122; 
      variableToken[ProjectOptions.HideConnection(31056)] = 123; 
      variableToken[ProjectOptions.HideConnection(31708)] = 124; 
      // Last 31188 in this method, so 125 is its final value here too.
      variableToken[ProjectOptions.HideConnection(31188)] = 125; 
      variableToken[ProjectOptions.HideConnection(33000)] = 126; 
      variableToken[ProjectOptions.HideConnection(32516)] = 127; 
      variableToken[ProjectOptions.HideConnection(30838)] = 128; 
      variableToken[ProjectOptions.HideConnection(30859)] = 129; 
      variableToken[ProjectOptions.HideConnection(30868)] = 130; 
      variableToken[ProjectOptions.HideConnection(30937)] = 131; 
      variableToken[ProjectOptions.HideConnection(30902)] = 132; 
      variableToken[ProjectOptions.HideConnection(31888)] = 133; 
      variableToken[ProjectOptions.HideConnection(30922)] = 134; 
      variableToken[ProjectOptions.HideConnection(31473)] = 135; 
      variableToken[ProjectOptions.HideConnection(32064)] = 136; 
      variableToken[ProjectOptions.HideConnection(31581)] = 137; 
      variableToken[ProjectOptions.HideConnection(31002)] = 138; 
      variableToken[ProjectOptions.HideConnection(31757)] = 139; 
      // Unlike the matching line in LoadProcess, which passes 32002, this passes 30276, already
      // used for value 13. With equal strings the key ends as 140 instead of 13. No line in this
      // method passes 32002, so that argument's string becomes a key in childOutput but not in
      // variableToken, unless it matches a string made from some other argument.
      variableToken[ProjectOptions.HideConnection(30276)] = 140; 
      variableToken[ProjectOptions.HideConnection(31981)] = 141; 
      variableToken[ProjectOptions.HideConnection(31430)] = 142; 
      variableToken[ProjectOptions.HideConnection(31907)] = 143; 
      variableToken[ProjectOptions.HideConnection(31824)] = 144; 
      variableToken[ProjectOptions.HideConnection(31958)] = 145; 
      variableToken[ProjectOptions.HideConnection(32037)] = 146; 
      variableToken[ProjectOptions.HideConnection(31387)] = 147; 
      variableToken[ProjectOptions.HideConnection(31778)] = 148; 
      variableToken[ProjectOptions.HideConnection(31169)] = 149; 
      variableToken[ProjectOptions.HideConnection(31140)] = 150; 
      variableToken[ProjectOptions.HideConnection(31499)] = 151; 
      variableToken[ProjectOptions.HideConnection(31734)] = 152; 
      variableToken[ProjectOptions.HideConnection(31635)] = 153; 
      variableToken[ProjectOptions.HideConnection(31282)] = 154; 
      variableToken[ProjectOptions.HideConnection(31854)] = 155; 
      variableToken[ProjectOptions.HideConnection(31809)] = 156; 
      variableToken[ProjectOptions.HideConnection(31931)] = 157; 
      variableToken[ProjectOptions.HideConnection(31351)] = 158; 
      variableToken[ProjectOptions.HideConnection(32138)] = 159; 
      variableToken[ProjectOptions.HideConnection(32083)] = 160; 
      variableToken[ProjectOptions.HideConnection(32096)] = 161; 
      variableToken[ProjectOptions.HideConnection(32162)] = 162; 
      variableToken[ProjectOptions.HideConnection(32119)] = 163; 
      variableToken[ProjectOptions.HideConnection(32151)] = 164; 
      variableToken[ProjectOptions.HideConnection(31576)] = 165; 
      variableToken[ProjectOptions.HideConnection(32175)] = 166; 
      variableToken[ProjectOptions.HideConnection(32247)] = 167; 
      variableToken[ProjectOptions.HideConnection(32192)] = 168; 
      variableToken[ProjectOptions.HideConnection(32205)] = 169; 
      variableToken[ProjectOptions.HideConnection(32228)] = 170; 
      variableToken[ProjectOptions.HideConnection(32315)] = 171; 
      variableToken[ProjectOptions.HideConnection(32260)] = 172; 
      variableToken[ProjectOptions.HideConnection(32273)] = 173; 
      variableToken[ProjectOptions.HideConnection(32296)] = 174; 
      variableToken[ProjectOptions.HideConnection(31802)] = 175; 
      variableToken[ProjectOptions.HideConnection(32328)] = 176; 
      variableToken[ProjectOptions.HideConnection(32396)] = 177; 
      variableToken[ProjectOptions.HideConnection(32341)] = 178; 
      variableToken[ProjectOptions.HideConnection(32354)] = 179; 
      variableToken[ProjectOptions.HideConnection(32409)] = 180; 
      variableToken[ProjectOptions.HideConnection(32377)] = 181; 
      // From here on the arguments and values match those of LoadProcess line for line. Entries
      // from 141 upward therefore agree between the two tables.
      variableToken[ProjectOptions.HideConnection(32020)] = 182; 
      variableToken[ProjectOptions.HideConnection(31617)] = 183; 
      variableToken[ProjectOptions.HideConnection(32490)] = 184; 
      variableToken[ProjectOptions.HideConnection(32435)] = 185; 
      variableToken[ProjectOptions.HideConnection(32448)] = 186; 
      variableToken[ProjectOptions.HideConnection(32471)] = 187; 
      variableToken[ProjectOptions.HideConnection(32503)] = 188; 
      variableToken[ProjectOptions.HideConnection(31843)] = 189; 
      variableToken[ProjectOptions.HideConnection(31713)] = 190; 
      variableToken[ProjectOptions.HideConnection(32603)] = 191; 
      variableToken[ProjectOptions.HideConnection(32548)] = 192; 
      variableToken[ProjectOptions.HideConnection(32561)] = 193; 
      variableToken[ProjectOptions.HideConnection(32627)] = 194; 
      variableToken[ProjectOptions.HideConnection(32584)] = 195; 
      variableToken[ProjectOptions.HideConnection(32616)] = 196; 
      variableToken[ProjectOptions.HideConnection(31660)] = 197; 
      variableToken[ProjectOptions.HideConnection(32640)] = 198; 
      variableToken[ProjectOptions.HideConnection(32712)] = 199; 
      variableToken[ProjectOptions.HideConnection(32657)] = 200; 
      variableToken[ProjectOptions.HideConnection(32670)] = 201; 
      variableToken[ProjectOptions.HideConnection(32693)] = 202; 
      variableToken[ProjectOptions.HideConnection(32780)] = 203; 
      variableToken[ProjectOptions.HideConnection(32725)] = 204; 
      variableToken[ProjectOptions.HideConnection(32738)] = 205; 
      variableToken[ProjectOptions.HideConnection(32761)] = 206; 
      variableToken[ProjectOptions.HideConnection(32013)] = 207; 
      variableToken[ProjectOptions.HideConnection(32793)] = 208; 
      variableToken[ProjectOptions.HideConnection(32861)] = 209; 
      variableToken[ProjectOptions.HideConnection(32806)] = 210; 
      variableToken[ProjectOptions.HideConnection(32819)] = 211; 
      variableToken[ProjectOptions.HideConnection(32874)] = 212; 
      variableToken[ProjectOptions.HideConnection(32842)] = 213; 
      variableToken[ProjectOptions.HideConnection(31875)] = 214; 
      variableToken[ProjectOptions.HideConnection(31695)] = 215; 
      variableToken[ProjectOptions.HideConnection(32955)] = 216; 
      variableToken[ProjectOptions.HideConnection(32900)] = 217; 
      variableToken[ProjectOptions.HideConnection(32913)] = 218; 
      variableToken[ProjectOptions.HideConnection(32936)] = 219; 
      variableToken[ProjectOptions.HideConnection(32968)] = 220; 
      variableToken[ProjectOptions.HideConnection(31920)] = 221; 
      // Final assignment, value 222, matching the last entry of childOutput. After this line
      // variableToken holds at most 223 entries. Because of the repeats of 31188 and 30276 it can
      // hold fewer than childOutput, even though both methods make 223 assignments.
      variableToken[ProjectOptions.HideConnection(32981)] = 222; 
    }
  }
}
