#pragma warning disable
namespace MivaFen.Render.Xamarin.iOS
{
  internal partial class LineTree : ControlEditor
  {

    /// <summary>
    /// The constructor is internal, so only code in the same assembly can create a LineTree. The
    /// implicit parameterless ControlEditor constructor runs before this body, so the two
    /// assignments below replace any value that constructor left in these members.
    /// </summary>
    internal LineTree()
    {
      // Every new instance starts with windowToken set to 2048. Nothing in this constructor reads
      // it afterwards, so the value matters only to members that use it later.
      this.windowToken = 2048;
      // The compiler folds the sum into a constant: 75 + 181 gives 256, so NavigateToolbox starts
      // at 256, exactly as if that literal were written here.
      this.NavigateToolbox = 75 + 181;
    }

    /// <summary>
    /// The method is static and takes no arguments, so it works on the shared address field rather
    /// than on an instance, and one call affects every LineTree. It returns nothing; its only
    /// effect is the table it leaves in address. Calling it again rebuilds that table from scratch
    /// with another 223 SplitClient calls.
    /// </summary>
    private static void ChangePane()
    {
      // The new dictionary is stored in the field before any entry is added, so code that reads
      // address while this method runs sees a partly filled table. Whatever table address held
      // before is dropped rather than merged. The default string comparer is used, so keys match
      // only by exact, case-sensitive ordinal equality. No initial capacity is given, so the
      // dictionary grows and rehashes several times while the entries below go in.
      address = new global::System.Collections.Generic.Dictionary<string, int>();
      // Each line asks SplitClient for the key string for one integer argument and stores the
      // line's position in the sequence as the value, starting here at 0. The indexer setter adds
      // a key that is missing and replaces one that is already there. A null key would throw
      // ArgumentNullException, leaving the table filled only up to the line that failed.
      address[ConfigStream.SplitClient(30922)] = 0;
      address[ConfigStream.SplitClient(30933)] = 1;
      address[ConfigStream.SplitClient(30946)] = 2;
      address[ConfigStream.SplitClient(30963)] = 3;
      address[ConfigStream.SplitClient(30984)] = 4;
      address[ConfigStream.SplitClient(30997)] = 5;
      address[ConfigStream.SplitClient(31012)] = 6;
      address[ConfigStream.SplitClient(31807)] = 7;
      address[ConfigStream.SplitClient(31052)] = 8;
      address[ConfigStream.SplitClient(31071)] = 9;
      address[ConfigStream.SplitClient(31092)] = 10;
      address[ConfigStream.SplitClient(31109)] = 11;
      address[ConfigStream.SplitClient(31118)] = 12;
      address[ConfigStream.SplitClient(31129)] = 13;
      address[ConfigStream.SplitClient(31142)] = 14;
      address[ConfigStream.SplitClient(31155)] = 15;
      address[ConfigStream.SplitClient(31166)] = 16;
      address[ConfigStream.SplitClient(31175)] = 17;
      address[ConfigStream.SplitClient(31182)] = 18;
      address[ConfigStream.SplitClient(31189)] = 19;
      address[ConfigStream.SplitClient(31200)] = 20;
      address[ConfigStream.SplitClient(31209)] = 21;
      address[ConfigStream.SplitClient(31218)] = 22;
      address[ConfigStream.SplitClient(31225)] = 23;
      address[ConfigStream.SplitClient(31236)] = 24;
      address[ConfigStream.SplitClient(31247)] = 25;
      address[ConfigStream.SplitClient(31256)] = 26;
      address[ConfigStream.SplitClient(31267)] = 27;
      address[ConfigStream.SplitClient(31286)] = 28;
      address[ConfigStream.SplitClient(31295)] = 29;
      address[ConfigStream.SplitClient(31306)] = 30;
      address[ConfigStream.SplitClient(31321)] = 31;
      address[ConfigStream.SplitClient(31338)] = 32;
      address[ConfigStream.SplitClient(31343)] = 33;
      address[ConfigStream.SplitClient(31346)] = 34;
      address[ConfigStream.SplitClient(31349)] = 35;
      address[ConfigStream.SplitClient(31352)] = 36;
      address[ConfigStream.SplitClient(31355)] = 37;
      address[ConfigStream.SplitClient(31358)] = 38;
      address[ConfigStream.SplitClient(31361)] = 39;
      // In this stretch the arguments mostly rise in steps of three, but this one is 166 and the
      // one for value 54 is 163. The values still follow the order of the lines, here 40, so a
      // value depends only on where its line sits, never on the size of the argument.
      address[ConfigStream.SplitClient(166)] = 40;
      address[ConfigStream.SplitClient(31364)] = 41;
      address[ConfigStream.SplitClient(31367)] = 42;
      address[ConfigStream.SplitClient(31370)] = 43;
      address[ConfigStream.SplitClient(31373)] = 44;
      address[ConfigStream.SplitClient(31376)] = 45;
      address[ConfigStream.SplitClient(31379)] = 46;
      address[ConfigStream.SplitClient(31382)] = 47;
      address[ConfigStream.SplitClient(31385)] = 48;
      address[ConfigStream.SplitClient(31388)] = 49;
      address[ConfigStream.SplitClient(31391)] = 50;
      address[ConfigStream.SplitClient(31394)] = 51;
      address[ConfigStream.SplitClient(31397)] = 52;
      address[ConfigStream.SplitClient(31400)] = 53;
      address[ConfigStream.SplitClient(163)] = 54;
      address[ConfigStream.SplitClient(31403)] = 55;
      address[ConfigStream.SplitClient(31406)] = 56;
      address[ConfigStream.SplitClient(31409)] = 57;
      address[ConfigStream.SplitClient(31412)] = 58;
      address[ConfigStream.SplitClient(31415)] = 59;
      address[ConfigStream.SplitClient(31438)] = 60;
      address[ConfigStream.SplitClient(31457)] = 61;
      address[ConfigStream.SplitClient(31482)] = 62;
      address[ConfigStream.SplitClient(31505)] = 63;
      // The argument 32229 breaks the rising run at value 64, and the run resumes at 31545 for
      // value 65. As before, the value comes only from the position of the line.
      address[ConfigStream.SplitClient(32229)] = 64;
      address[ConfigStream.SplitClient(31545)] = 65;
      address[ConfigStream.SplitClient(31548)] = 66;
      address[ConfigStream.SplitClient(31551)] = 67;
      address[ConfigStream.SplitClient(31554)] = 68;
      address[ConfigStream.SplitClient(31557)] = 69;
      address[ConfigStream.SplitClient(31560)] = 70;
      address[ConfigStream.SplitClient(31563)] = 71;
      address[ConfigStream.SplitClient(31566)] = 72;
      address[ConfigStream.SplitClient(31569)] = 73;
      address[ConfigStream.SplitClient(31572)] = 74;
      address[ConfigStream.SplitClient(31575)] = 75;
      address[ConfigStream.SplitClient(31578)] = 76;
      address[ConfigStream.SplitClient(31581)] = 77;
      address[ConfigStream.SplitClient(31584)] = 78;
      address[ConfigStream.SplitClient(31587)] = 79;
      address[ConfigStream.SplitClient(31590)] = 80;
      address[ConfigStream.SplitClient(31593)] = 81;
      address[ConfigStream.SplitClient(31596)] = 82;
      address[ConfigStream.SplitClient(31599)] = 83;
      address[ConfigStream.SplitClient(31602)] = 84;
      address[ConfigStream.SplitClient(31605)] = 85;
      address[ConfigStream.SplitClient(31608)] = 86;
      address[ConfigStream.SplitClient(31611)] = 87;
      address[ConfigStream.SplitClient(31614)] = 88;
      address[ConfigStream.SplitClient(31617)] = 89;
      address[ConfigStream.SplitClient(31620)] = 90;
      address[ConfigStream.SplitClient(31623)] = 91;
      address[ConfigStream.SplitClient(31642)] = 92;
      address[ConfigStream.SplitClient(31649)] = 93;
      address[ConfigStream.SplitClient(31670)] = 94;
      // Argument 32041 first appears here with value 95. It is passed again for 97, 109, 111, 112,
      // 117 and 125. If SplitClient returns equal strings for equal arguments, each later line
      // overwrites this entry, so the key ends up mapped to 125, and the values 95, 97, 109, 111,
      // 112 and 117 are not found under any key.
      address[ConfigStream.SplitClient(32041)] = 95;
      // 38015 is the largest argument in the list, yet it simply maps to 96 like any other line,
      // because nothing here checks the range of the argument.
      address[ConfigStream.SplitClient(38015)] = 96;
      address[ConfigStream.SplitClient(32041)] = 97;
      // From value 98 on, the arguments no longer rise with the values. Sorting or scanning by
      // argument therefore tells nothing about a key's value; only the position of the line does.
      address[ConfigStream.SplitClient(32054)] = 98;
      address[ConfigStream.SplitClient(31762)] = 99;
      address[ConfigStream.SplitClient(32083)] = 100;
      address[ConfigStream.SplitClient(32164)] = 101;
      address[ConfigStream.SplitClient(31961)] = 102;
      address[ConfigStream.SplitClient(31974)] = 103;
      address[ConfigStream.SplitClient(32251)] = 104;
      address[ConfigStream.SplitClient(32181)] = 105;
      address[ConfigStream.SplitClient(33275)] = 106;
      address[ConfigStream.SplitClient(31882)] = 107;
      address[ConfigStream.SplitClient(32483)] = 108;
      address[ConfigStream.SplitClient(32041)] = 109;
      address[ConfigStream.SplitClient(33388)] = 110;
      address[ConfigStream.SplitClient(32041)] = 111;
      address[ConfigStream.SplitClient(32041)] = 112;
      address[ConfigStream.SplitClient(31526)] = 113;
      address[ConfigStream.SplitClient(31031)] = 114;
      address[ConfigStream.SplitClient(31830)] = 115;
      address[ConfigStream.SplitClient(32108)] = 116;
      address[ConfigStream.SplitClient(32041)] = 117;
      address[ConfigStream.SplitClient(31948)] = 118;
      address[ConfigStream.SplitClient(32416)] = 119;
      address[ConfigStream.SplitClient(32272)] = 120;
      address[ConfigStream.SplitClient(32636)] = 121;
      address[ConfigStream.SplitClient(33740)] = 122;
      address[ConfigStream.SplitClient(31909)] = 123;
      address[ConfigStream.SplitClient(32561)] = 124;
      address[ConfigStream.SplitClient(32041)] = 125;
      address[ConfigStream.SplitClient(33853)] = 126;
      address[ConfigStream.SplitClient(33369)] = 127;
      address[ConfigStream.SplitClient(31691)] = 128;
      address[ConfigStream.SplitClient(31712)] = 129;
      address[ConfigStream.SplitClient(31721)] = 130;
      address[ConfigStream.SplitClient(31790)] = 131;
      address[ConfigStream.SplitClient(31755)] = 132;
      address[ConfigStream.SplitClient(32741)] = 133;
      address[ConfigStream.SplitClient(31775)] = 134;
      address[ConfigStream.SplitClient(32326)] = 135;
      address[ConfigStream.SplitClient(32917)] = 136;
      address[ConfigStream.SplitClient(32434)] = 137;
      address[ConfigStream.SplitClient(31855)] = 138;
      address[ConfigStream.SplitClient(32610)] = 139;
      // Argument 31129 was already passed for value 13. If equal arguments give equal strings,
      // this line replaces that entry, so the key maps to 140 and 13 is left under no key.
      // Together with the six repeats of 32041, that leaves at most 216 distinct keys from the 223
      // assignments (223 − 6 − 1). There are fewer still if different arguments happen to produce
      // the same string.
      address[ConfigStream.SplitClient(31129)] = 140;
      address[ConfigStream.SplitClient(32834)] = 141;
      address[ConfigStream.SplitClient(32283)] = 142;
      address[ConfigStream.SplitClient(32760)] = 143;
      address[ConfigStream.SplitClient(32677)] = 144;
      address[ConfigStream.SplitClient(32811)] = 145;
      address[ConfigStream.SplitClient(32890)] = 146;
      address[ConfigStream.SplitClient(32240)] = 147;
      address[ConfigStream.SplitClient(32631)] = 148;
      address[ConfigStream.SplitClient(32022)] = 149;
      address[ConfigStream.SplitClient(31993)] = 150;
      address[ConfigStream.SplitClient(32352)] = 151;
      address[ConfigStream.SplitClient(32587)] = 152;
      address[ConfigStream.SplitClient(32488)] = 153;
      address[ConfigStream.SplitClient(32135)] = 154;
      address[ConfigStream.SplitClient(32707)] = 155;
      address[ConfigStream.SplitClient(32662)] = 156;
      address[ConfigStream.SplitClient(32784)] = 157;
      address[ConfigStream.SplitClient(32204)] = 158;
      address[ConfigStream.SplitClient(32991)] = 159;
      address[ConfigStream.SplitClient(32936)] = 160;
      address[ConfigStream.SplitClient(32949)] = 161;
      address[ConfigStream.SplitClient(33015)] = 162;
      address[ConfigStream.SplitClient(32972)] = 163;
      address[ConfigStream.SplitClient(33004)] = 164;
      address[ConfigStream.SplitClient(32429)] = 165;
      address[ConfigStream.SplitClient(33028)] = 166;
      address[ConfigStream.SplitClient(33100)] = 167;
      address[ConfigStream.SplitClient(33045)] = 168;
      address[ConfigStream.SplitClient(33058)] = 169;
      address[ConfigStream.SplitClient(33081)] = 170;
      address[ConfigStream.SplitClient(33168)] = 171;
      address[ConfigStream.SplitClient(33113)] = 172;
      address[ConfigStream.SplitClient(33126)] = 173;
      address[ConfigStream.SplitClient(33149)] = 174;
      address[ConfigStream.SplitClient(32655)] = 175;
      address[ConfigStream.SplitClient(33181)] = 176;
      address[ConfigStream.SplitClient(33249)] = 177;
      address[ConfigStream.SplitClient(33194)] = 178;
      address[ConfigStream.SplitClient(33207)] = 179;
      address[ConfigStream.SplitClient(33262)] = 180;
      address[ConfigStream.SplitClient(33230)] = 181;
      address[ConfigStream.SplitClient(32873)] = 182;
      address[ConfigStream.SplitClient(32470)] = 183;
      address[ConfigStream.SplitClient(33343)] = 184;
      address[ConfigStream.SplitClient(33288)] = 185;
      address[ConfigStream.SplitClient(33301)] = 186;
      address[ConfigStream.SplitClient(33324)] = 187;
      address[ConfigStream.SplitClient(33356)] = 188;
      address[ConfigStream.SplitClient(32696)] = 189;
      address[ConfigStream.SplitClient(32566)] = 190;
      address[ConfigStream.SplitClient(33456)] = 191;
      address[ConfigStream.SplitClient(33401)] = 192;
      address[ConfigStream.SplitClient(33414)] = 193;
      address[ConfigStream.SplitClient(33480)] = 194;
      address[ConfigStream.SplitClient(33437)] = 195;
      address[ConfigStream.SplitClient(33469)] = 196;
      address[ConfigStream.SplitClient(32513)] = 197;
      address[ConfigStream.SplitClient(33493)] = 198;
      address[ConfigStream.SplitClient(33565)] = 199;
      address[ConfigStream.SplitClient(33510)] = 200;
      address[ConfigStream.SplitClient(33523)] = 201;
      address[ConfigStream.SplitClient(33546)] = 202;
      address[ConfigStream.SplitClient(33633)] = 203;
      address[ConfigStream.SplitClient(33578)] = 204;
      address[ConfigStream.SplitClient(33591)] = 205;
      address[ConfigStream.SplitClient(33614)] = 206;
      address[ConfigStream.SplitClient(32866)] = 207;
      address[ConfigStream.SplitClient(33646)] = 208;
      address[ConfigStream.SplitClient(33714)] = 209;
      address[ConfigStream.SplitClient(33659)] = 210;
      address[ConfigStream.SplitClient(33672)] = 211;
      address[ConfigStream.SplitClient(33727)] = 212;
      address[ConfigStream.SplitClient(33695)] = 213;
      address[ConfigStream.SplitClient(32728)] = 214;
      address[ConfigStream.SplitClient(32548)] = 215;
      address[ConfigStream.SplitClient(33808)] = 216;
      address[ConfigStream.SplitClient(33753)] = 217;
      address[ConfigStream.SplitClient(33766)] = 218;
      address[ConfigStream.SplitClient(33789)] = 219;
      address[ConfigStream.SplitClient(33821)] = 220;
      address[ConfigStream.SplitClient(32773)] = 221;
      // This is the last assignment, so nothing after it can overwrite it. Once the method
      // completes, 222 is always present as a value, and every value in the table lies between 0
      // and 222.
      address[ConfigStream.SplitClient(33834)] = 222;
    }

    /// <summary>
    /// This method builds the second table, propStoreEnabled, with the same argument sequence and
    /// the same value numbering as ChangePane, but as a dictionary of its own. Running one method
    /// neither builds nor refreshes the other, so each table reflects only the calls made by its
    /// own method. Like ChangePane, it is static, takes no arguments and returns nothing.
    /// </summary>
    private static void AllocateActivator()
    {
      // A new instance is created on every call instead of reusing address, so later edits to
      // either table never show up in the other. As in ChangePane, the field points at the empty
      // dictionary before the first entry is added, and any earlier contents of propStoreEnabled
      // are discarded.
      propStoreEnabled = new global::System.Collections.Generic.Dictionary<string, int>();
      // Numbering again starts at 0 and rises by one per line. For any key present in both tables,
      // the lookup in propStoreEnabled gives the same number as the lookup in address, as long as
      // SplitClient returns the same string for the same argument on both runs.
      propStoreEnabled[ConfigStream.SplitClient(30922)] = 0;
      propStoreEnabled[ConfigStream.SplitClient(30933)] = 1;
      propStoreEnabled[ConfigStream.SplitClient(30946)] = 2;
      propStoreEnabled[ConfigStream.SplitClient(30963)] = 3;
      propStoreEnabled[ConfigStream.SplitClient(30984)] = 4;
      propStoreEnabled[ConfigStream.SplitClient(30997)] = 5;
      propStoreEnabled[ConfigStream.SplitClient(31012)] = 6;
      propStoreEnabled[ConfigStream.SplitClient(31807)] = 7;
      propStoreEnabled[ConfigStream.SplitClient(31052)] = 8;
      propStoreEnabled[ConfigStream.SplitClient(31071)] = 9;
      propStoreEnabled[ConfigStream.SplitClient(31092)] = 10;
      propStoreEnabled[ConfigStream.SplitClient(31109)] = 11;
      propStoreEnabled[ConfigStream.SplitClient(31118)] = 12;
      propStoreEnabled[ConfigStream.SplitClient(31129)] = 13;
      propStoreEnabled[ConfigStream.SplitClient(31142)] = 14;
      propStoreEnabled[ConfigStream.SplitClient(31155)] = 15;
      propStoreEnabled[ConfigStream.SplitClient(31166)] = 16;
      propStoreEnabled[ConfigStream.SplitClient(31175)] = 17;
      propStoreEnabled[ConfigStream.SplitClient(31182)] = 18;
      propStoreEnabled[ConfigStream.SplitClient(31189)] = 19;
      propStoreEnabled[ConfigStream.SplitClient(31200)] = 20;
      propStoreEnabled[ConfigStream.SplitClient(31209)] = 21;
      propStoreEnabled[ConfigStream.SplitClient(31218)] = 22;
      propStoreEnabled[ConfigStream.SplitClient(31225)] = 23;
      propStoreEnabled[ConfigStream.SplitClient(31236)] = 24;
      propStoreEnabled[ConfigStream.SplitClient(31247)] = 25;
      propStoreEnabled[ConfigStream.SplitClient(31256)] = 26;
      propStoreEnabled[ConfigStream.SplitClient(31267)] = 27;
      propStoreEnabled[ConfigStream.SplitClient(31286)] = 28;
      propStoreEnabled[ConfigStream.SplitClient(31295)] = 29;
      propStoreEnabled[ConfigStream.SplitClient(31306)] = 30;
      propStoreEnabled[ConfigStream.SplitClient(31321)] = 31;
      propStoreEnabled[ConfigStream.SplitClient(31338)] = 32;
      propStoreEnabled[ConfigStream.SplitClient(31343)] = 33;
      propStoreEnabled[ConfigStream.SplitClient(31346)] = 34;
      propStoreEnabled[ConfigStream.SplitClient(31349)] = 35;
      propStoreEnabled[ConfigStream.SplitClient(31352)] = 36;
      propStoreEnabled[ConfigStream.SplitClient(31355)] = 37;
      propStoreEnabled[ConfigStream.SplitClient(31358)] = 38;
      propStoreEnabled[ConfigStream.SplitClient(31361)] = 39;
      // The out-of-run arguments 166 and 163 sit at values 40 and 54 here too, so the two tables
      // stay aligned position by position through this stretch.
      propStoreEnabled[ConfigStream.SplitClient(166)] = 40;
      propStoreEnabled[ConfigStream.SplitClient(31364)] = 41;
      propStoreEnabled[ConfigStream.SplitClient(31367)] = 42;
      propStoreEnabled[ConfigStream.SplitClient(31370)] = 43;
      propStoreEnabled[ConfigStream.SplitClient(31373)] = 44;
      propStoreEnabled[ConfigStream.SplitClient(31376)] = 45;
      propStoreEnabled[ConfigStream.SplitClient(31379)] = 46;
      propStoreEnabled[ConfigStream.SplitClient(31382)] = 47;
      propStoreEnabled[ConfigStream.SplitClient(31385)] = 48;
      propStoreEnabled[ConfigStream.SplitClient(31388)] = 49;
      propStoreEnabled[ConfigStream.SplitClient(31391)] = 50;
      propStoreEnabled[ConfigStream.SplitClient(31394)] = 51;
      propStoreEnabled[ConfigStream.SplitClient(31397)] = 52;
      propStoreEnabled[ConfigStream.SplitClient(31400)] = 53;
      propStoreEnabled[ConfigStream.SplitClient(163)] = 54;
      propStoreEnabled[ConfigStream.SplitClient(31403)] = 55;
      propStoreEnabled[ConfigStream.SplitClient(31406)] = 56;
      propStoreEnabled[ConfigStream.SplitClient(31409)] = 57;
      propStoreEnabled[ConfigStream.SplitClient(31412)] = 58;
      propStoreEnabled[ConfigStream.SplitClient(31415)] = 59;
      propStoreEnabled[ConfigStream.SplitClient(31438)] = 60;
      propStoreEnabled[ConfigStream.SplitClient(31457)] = 61;
      propStoreEnabled[ConfigStream.SplitClient(31482)] = 62;
      propStoreEnabled[ConfigStream.SplitClient(31505)] = 63;
      propStoreEnabled[ConfigStream.SplitClient(32229)] = 64;
      propStoreEnabled[ConfigStream.SplitClient(31545)] = 65;
      propStoreEnabled[ConfigStream.SplitClient(31548)] = 66;
      propStoreEnabled[ConfigStream.SplitClient(31551)] = 67;
      propStoreEnabled[ConfigStream.SplitClient(31554)] = 68;
      propStoreEnabled[ConfigStream.SplitClient(31557)] = 69;
      propStoreEnabled[ConfigStream.SplitClient(31560)] = 70;
      propStoreEnabled[ConfigStream.SplitClient(31563)] = 71;
      propStoreEnabled[ConfigStream.SplitClient(31566)] = 72;
      propStoreEnabled[ConfigStream.SplitClient(31569)] = 73;
      propStoreEnabled[ConfigStream.SplitClient(31572)] = 74;
      propStoreEnabled[ConfigStream.SplitClient(31575)] = 75;
      propStoreEnabled[ConfigStream.SplitClient(31578)] = 76;
      propStoreEnabled[ConfigStream.SplitClient(31581)] = 77;
      propStoreEnabled[ConfigStream.SplitClient(31584)] = 78;
      propStoreEnabled[ConfigStream.SplitClient(31587)] = 79;
      propStoreEnabled[ConfigStream.SplitClient(31590)] = 80;
      propStoreEnabled[ConfigStream.SplitClient(31593)] = 81;
      propStoreEnabled[ConfigStream.SplitClient(31596)] = 82;
      propStoreEnabled[ConfigStream.SplitClient(31599)] = 83;
      propStoreEnabled[ConfigStream.SplitClient(31602)] = 84;
      propStoreEnabled[ConfigStream.SplitClient(31605)] = 85;
      propStoreEnabled[ConfigStream.SplitClient(31608)] = 86;
      propStoreEnabled[ConfigStream.SplitClient(31611)] = 87;
      propStoreEnabled[ConfigStream.SplitClient(31614)] = 88;
      propStoreEnabled[ConfigStream.SplitClient(31617)] = 89;
      propStoreEnabled[ConfigStream.SplitClient(31620)] = 90;
      propStoreEnabled[ConfigStream.SplitClient(31623)] = 91;
      propStoreEnabled[ConfigStream.SplitClient(31642)] = 92;
      propStoreEnabled[ConfigStream.SplitClient(31649)] = 93;
      propStoreEnabled[ConfigStream.SplitClient(31670)] = 94;
      // The repeats of 32041 and the later repeat of 31129 fall at the same positions as in
      // ChangePane, so the same overwrites happen here. A key from 32041 keeps only 125, and a key
      // from 31129 keeps only 140.
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 95;
      // Value 96 comes from argument 38015, as in address. If only this method is changed, for
      // example by inserting or removing a line, every later value shifts by one and the two
      // tables stop agreeing on those keys.
      propStoreEnabled[ConfigStream.SplitClient(38015)] = 96;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 97;
      propStoreEnabled[ConfigStream.SplitClient(32054)] = 98;
      propStoreEnabled[ConfigStream.SplitClient(31762)] = 99;
      propStoreEnabled[ConfigStream.SplitClient(32083)] = 100;
      propStoreEnabled[ConfigStream.SplitClient(32164)] = 101;
      propStoreEnabled[ConfigStream.SplitClient(31961)] = 102;
      propStoreEnabled[ConfigStream.SplitClient(31974)] = 103;
      propStoreEnabled[ConfigStream.SplitClient(32251)] = 104;
      propStoreEnabled[ConfigStream.SplitClient(32181)] = 105;
      propStoreEnabled[ConfigStream.SplitClient(33275)] = 106;
      propStoreEnabled[ConfigStream.SplitClient(31882)] = 107;
      propStoreEnabled[ConfigStream.SplitClient(32483)] = 108;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 109;
      propStoreEnabled[ConfigStream.SplitClient(33388)] = 110;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 111;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 112;
      propStoreEnabled[ConfigStream.SplitClient(31526)] = 113;
      propStoreEnabled[ConfigStream.SplitClient(31031)] = 114;
      propStoreEnabled[ConfigStream.SplitClient(31830)] = 115;
      propStoreEnabled[ConfigStream.SplitClient(32108)] = 116;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 117;
      propStoreEnabled[ConfigStream.SplitClient(31948)] = 118;
      propStoreEnabled[ConfigStream.SplitClient(32416)] = 119;
      propStoreEnabled[ConfigStream.SplitClient(32272)] = 120;
      propStoreEnabled[ConfigStream.SplitClient(32636)] = 121;
      propStoreEnabled[ConfigStream.SplitClient(33740)] = 122;
      propStoreEnabled[ConfigStream.SplitClient(31909)] = 123;
      propStoreEnabled[ConfigStream.SplitClient(32561)] = 124;
      propStoreEnabled[ConfigStream.SplitClient(32041)] = 125;
      propStoreEnabled[ConfigStream.SplitClient(33853)] = 126;
      propStoreEnabled[ConfigStream.SplitClient(33369)] = 127;
      propStoreEnabled[ConfigStream.SplitClient(31691)] = 128;
      propStoreEnabled[ConfigStream.SplitClient(31712)] = 129;
      propStoreEnabled[ConfigStream.SplitClient(31721)] = 130;
      propStoreEnabled[ConfigStream.SplitClient(31790)] = 131;
      propStoreEnabled[ConfigStream.SplitClient(31755)] = 132;
      propStoreEnabled[ConfigStream.SplitClient(32741)] = 133;
      propStoreEnabled[ConfigStream.SplitClient(31775)] = 134;
      propStoreEnabled[ConfigStream.SplitClient(32326)] = 135;
      propStoreEnabled[ConfigStream.SplitClient(32917)] = 136;
      propStoreEnabled[ConfigStream.SplitClient(32434)] = 137;
      propStoreEnabled[ConfigStream.SplitClient(31855)] = 138;
      propStoreEnabled[ConfigStream.SplitClient(32610)] = 139;
      // This is where the 31129 entry made for value 13 is replaced with 140, mirroring the same
      // step in ChangePane.
      propStoreEnabled[ConfigStream.SplitClient(31129)] = 140;
      propStoreEnabled[ConfigStream.SplitClient(32834)] = 141;
      propStoreEnabled[ConfigStream.SplitClient(32283)] = 142;
      propStoreEnabled[ConfigStream.SplitClient(32760)] = 143;
      propStoreEnabled[ConfigStream.SplitClient(32677)] = 144;
      propStoreEnabled[ConfigStream.SplitClient(32811)] = 145;
      propStoreEnabled[ConfigStream.SplitClient(32890)] = 146;
      propStoreEnabled[ConfigStream.SplitClient(32240)] = 147;
      propStoreEnabled[ConfigStream.SplitClient(32631)] = 148;
      propStoreEnabled[ConfigStream.SplitClient(32022)] = 149;
      propStoreEnabled[ConfigStream.SplitClient(31993)] = 150;
      propStoreEnabled[ConfigStream.SplitClient(32352)] = 151;
      propStoreEnabled[ConfigStream.SplitClient(32587)] = 152;
      propStoreEnabled[ConfigStream.SplitClient(32488)] = 153;
      propStoreEnabled[ConfigStream.SplitClient(32135)] = 154;
      propStoreEnabled[ConfigStream.SplitClient(32707)] = 155;
      propStoreEnabled[ConfigStream.SplitClient(32662)] = 156;
      propStoreEnabled[ConfigStream.SplitClient(32784)] = 157;
      propStoreEnabled[ConfigStream.SplitClient(32204)] = 158;
      propStoreEnabled[ConfigStream.SplitClient(32991)] = 159;
      propStoreEnabled[ConfigStream.SplitClient(32936)] = 160;
      propStoreEnabled[ConfigStream.SplitClient(32949)] = 161;
      propStoreEnabled[ConfigStream.SplitClient(33015)] = 162;
      propStoreEnabled[ConfigStream.SplitClient(32972)] = 163;
      propStoreEnabled[ConfigStream.SplitClient(33004)] = 164;
      propStoreEnabled[ConfigStream.SplitClient(32429)] = 165;
      propStoreEnabled[ConfigStream.SplitClient(33028)] = 166;
      propStoreEnabled[ConfigStream.SplitClient(33100)] = 167;
      propStoreEnabled[ConfigStream.SplitClient(33045)] = 168;
      propStoreEnabled[ConfigStream.SplitClient(33058)] = 169;
      propStoreEnabled[ConfigStream.SplitClient(33081)] = 170;
      propStoreEnabled[ConfigStream.SplitClient(33168)] = 171;
      propStoreEnabled[ConfigStream.SplitClient(33113)] = 172;
      propStoreEnabled[ConfigStream.SplitClient(33126)] = 173;
      propStoreEnabled[ConfigStream.SplitClient(33149)] = 174;
      propStoreEnabled[ConfigStream.SplitClient(32655)] = 175;
      propStoreEnabled[ConfigStream.SplitClient(33181)] = 176;
      propStoreEnabled[ConfigStream.SplitClient(33249)] = 177;
      propStoreEnabled[ConfigStream.SplitClient(33194)] = 178;
      propStoreEnabled[ConfigStream.SplitClient(33207)] = 179;
      propStoreEnabled[ConfigStream.SplitClient(33262)] = 180;
      propStoreEnabled[ConfigStream.SplitClient(33230)] = 181;
      propStoreEnabled[ConfigStream.SplitClient(32873)] = 182;
      propStoreEnabled[ConfigStream.SplitClient(32470)] = 183;
      propStoreEnabled[ConfigStream.SplitClient(33343)] = 184;
      propStoreEnabled[ConfigStream.SplitClient(33288)] = 185;
      propStoreEnabled[ConfigStream.SplitClient(33301)] = 186;
      propStoreEnabled[ConfigStream.SplitClient(33324)] = 187;
      propStoreEnabled[ConfigStream.SplitClient(33356)] = 188;
      propStoreEnabled[ConfigStream.SplitClient(32696)] = 189;
      propStoreEnabled[ConfigStream.SplitClient(32566)] = 190;
      propStoreEnabled[ConfigStream.SplitClient(33456)] = 191;
      propStoreEnabled[ConfigStream.SplitClient(33401)] = 192;
      propStoreEnabled[ConfigStream.SplitClient(33414)] = 193;
      propStoreEnabled[ConfigStream.SplitClient(33480)] = 194;
      propStoreEnabled[ConfigStream.SplitClient(33437)] = 195;
      propStoreEnabled[ConfigStream.SplitClient(33469)] = 196;
      propStoreEnabled[ConfigStream.SplitClient(32513)] = 197;
      propStoreEnabled[ConfigStream.SplitClient(33493)] = 198;
      propStoreEnabled[ConfigStream.SplitClient(33565)] = 199;
      propStoreEnabled[ConfigStream.SplitClient(33510)] = 200;
      propStoreEnabled[ConfigStream.SplitClient(33523)] = 201;
      propStoreEnabled[ConfigStream.SplitClient(33546)] = 202;
      propStoreEnabled[ConfigStream.SplitClient(33633)] = 203;
      propStoreEnabled[ConfigStream.SplitClient(33578)] = 204;
      propStoreEnabled[ConfigStream.SplitClient(33591)] = 205;
      propStoreEnabled[ConfigStream.SplitClient(33614)] = 206;
      propStoreEnabled[ConfigStream.SplitClient(32866)] = 207;
      propStoreEnabled[ConfigStream.SplitClient(33646)] = 208;
      propStoreEnabled[ConfigStream.SplitClient(33714)] = 209;
      propStoreEnabled[ConfigStream.SplitClient(33659)] = 210;
      propStoreEnabled[ConfigStream.SplitClient(33672)] = 211;
      propStoreEnabled[ConfigStream.SplitClient(33727)] = 212;
      propStoreEnabled[ConfigStream.SplitClient(33695)] = 213;
      propStoreEnabled[ConfigStream.SplitClient(32728)] = 214;
      propStoreEnabled[ConfigStream.SplitClient(32548)] = 215;
      propStoreEnabled[ConfigStream.SplitClient(33808)] = 216;
      propStoreEnabled[ConfigStream.SplitClient(33753)] = 217;
      propStoreEnabled[ConfigStream.SplitClient(33766)] = 218;
      propStoreEnabled[ConfigStream.SplitClient(33789)] = 219;
      propStoreEnabled[ConfigStream.SplitClient(33821)] = 220;
      propStoreEnabled[ConfigStream.SplitClient(32773)] = 221;
      // The last assignment stores 222 and is never overwritten. Under the same equal-strings
      // condition, propStoreEnabled ends with the same number of entries as address, at most 216.
      propStoreEnabled[ConfigStream.SplitClient(33834)] = 222;
    }

  }

}
#pragma warning restore
