/*
 * Builds a static lookup table that turns strings into small integer codes. The one method
 * replaces the handlerAvailable field with a fresh Dictionary<string, int> and then fills it.
 * Every key comes from TemplateDesigner.AllocateStore, called with an integer argument, and every
 * value is a literal. Most codes get two keys and a few get one. Some arguments appear more than
 * once, so the order of the assignments decides which code a repeated key keeps. Code that reads
 * handlerAvailable sees the complete table only after this method has returned.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewConverter : PluginOptions
    {
        /// <summary>
        /// Runs 422 indexer assignments in a fixed order and calls TemplateDesigner.AllocateStore
        /// once per assignment to get the key, so every call rebuilds the whole table from nothing
        /// and repeats all those calls. It takes no input and returns nothing. Its only effect is
        /// the new value of the static handlerAvailable field. Writes go through the indexer
        /// instead of Add, so a key that comes back a second time does not throw but replaces its
        /// earlier code. A null key would throw ArgumentNullException at the point it is written.
        /// </summary>
        private static void GenerateAssembly ()
        {
            // A new dictionary is created on every call rather than the old one being cleared, so
            // any reference taken to the previous table keeps its old contents. The field points
            // at the empty dictionary before the first entry is added, so the table is complete
            // only after the last assignment below. No comparer is passed, so keys are matched
            // with the default string equality, which is ordinal and case-sensitive.
            handlerAvailable = new global::System.Collections.Generic.Dictionary<string, int> ();
            // Code 0 is the lowest code and gets a single key. Every assignment has the same
            // shape: the argument to AllocateStore selects the key string, and the literal on the
            // right is the code that a lookup of that string returns. That holds as long as no
            // later assignment produces the same string.
            handlerAvailable [TemplateDesigner.AllocateStore (30922)] = 0;
            // From code 1 through code 94 the codes come in consecutive pairs, two keys per code.
            // The first key of each pair is taken from an ascending run of arguments that starts
            // here. A lookup with either string of a pair gives the same code; for example, both
            // keys written here give 1.
            handlerAvailable [TemplateDesigner.AllocateStore (40260)] = 1;
            handlerAvailable [TemplateDesigner.AllocateStore (30933)] = 1;
            handlerAvailable [TemplateDesigner.AllocateStore (40265)] = 2;
            handlerAvailable [TemplateDesigner.AllocateStore (30946)] = 2;
            handlerAvailable [TemplateDesigner.AllocateStore (40270)] = 3;
            handlerAvailable [TemplateDesigner.AllocateStore (30963)] = 3;
            handlerAvailable [TemplateDesigner.AllocateStore (40279)] = 4;
            handlerAvailable [TemplateDesigner.AllocateStore (30984)] = 4;
            handlerAvailable [TemplateDesigner.AllocateStore (40284)] = 5;
            handlerAvailable [TemplateDesigner.AllocateStore (30997)] = 5;
            handlerAvailable [TemplateDesigner.AllocateStore (40289)] = 6;
            handlerAvailable [TemplateDesigner.AllocateStore (31012)] = 6;
            handlerAvailable [TemplateDesigner.AllocateStore (40294)] = 7;
            handlerAvailable [TemplateDesigner.AllocateStore (31807)] = 7;
            handlerAvailable [TemplateDesigner.AllocateStore (40303)] = 8;
            handlerAvailable [TemplateDesigner.AllocateStore (31052)] = 8;
            handlerAvailable [TemplateDesigner.AllocateStore (40312)] = 9;
            handlerAvailable [TemplateDesigner.AllocateStore (31071)] = 9;
            handlerAvailable [TemplateDesigner.AllocateStore (40321)] = 10;
            handlerAvailable [TemplateDesigner.AllocateStore (31092)] = 10;
            handlerAvailable [TemplateDesigner.AllocateStore (40328)] = 11;
            handlerAvailable [TemplateDesigner.AllocateStore (31109)] = 11;
            handlerAvailable [TemplateDesigner.AllocateStore (40335)] = 12;
            handlerAvailable [TemplateDesigner.AllocateStore (31118)] = 12;
            handlerAvailable [TemplateDesigner.AllocateStore (40342)] = 13;
            // The argument used here for code 13's second key is passed again for code 141's
            // second key further down. If AllocateStore returns equal strings for equal arguments,
            // that later write replaces this entry and the string ends up mapped to 141. Code 13
            // is then reachable only through the key written just above.
            handlerAvailable [TemplateDesigner.AllocateStore (31129)] = 13;
            handlerAvailable [TemplateDesigner.AllocateStore (40349)] = 14;
            handlerAvailable [TemplateDesigner.AllocateStore (31142)] = 14;
            handlerAvailable [TemplateDesigner.AllocateStore (40356)] = 15;
            handlerAvailable [TemplateDesigner.AllocateStore (31155)] = 15;
            handlerAvailable [TemplateDesigner.AllocateStore (40363)] = 16;
            handlerAvailable [TemplateDesigner.AllocateStore (31166)] = 16;
            handlerAvailable [TemplateDesigner.AllocateStore (40372)] = 17;
            handlerAvailable [TemplateDesigner.AllocateStore (31175)] = 17;
            handlerAvailable [TemplateDesigner.AllocateStore (40379)] = 18;
            handlerAvailable [TemplateDesigner.AllocateStore (31182)] = 18;
            handlerAvailable [TemplateDesigner.AllocateStore (40386)] = 19;
            handlerAvailable [TemplateDesigner.AllocateStore (31189)] = 19;
            handlerAvailable [TemplateDesigner.AllocateStore (40393)] = 20;
            handlerAvailable [TemplateDesigner.AllocateStore (31200)] = 20;
            handlerAvailable [TemplateDesigner.AllocateStore (40400)] = 21;
            handlerAvailable [TemplateDesigner.AllocateStore (31209)] = 21;
            handlerAvailable [TemplateDesigner.AllocateStore (40407)] = 22;
            handlerAvailable [TemplateDesigner.AllocateStore (31218)] = 22;
            handlerAvailable [TemplateDesigner.AllocateStore (40414)] = 23;
            handlerAvailable [TemplateDesigner.AllocateStore (31225)] = 23;
            handlerAvailable [TemplateDesigner.AllocateStore (40421)] = 24;
            handlerAvailable [TemplateDesigner.AllocateStore (31236)] = 24;
            handlerAvailable [TemplateDesigner.AllocateStore (40428)] = 25;
            handlerAvailable [TemplateDesigner.AllocateStore (31247)] = 25;
            handlerAvailable [TemplateDesigner.AllocateStore (40435)] = 26;
            handlerAvailable [TemplateDesigner.AllocateStore (31256)] = 26;
            handlerAvailable [TemplateDesigner.AllocateStore (40442)] = 27;
            handlerAvailable [TemplateDesigner.AllocateStore (31267)] = 27;
            handlerAvailable [TemplateDesigner.AllocateStore (40449)] = 28;
            handlerAvailable [TemplateDesigner.AllocateStore (31286)] = 28;
            handlerAvailable [TemplateDesigner.AllocateStore (40456)] = 29;
            handlerAvailable [TemplateDesigner.AllocateStore (31295)] = 29;
            handlerAvailable [TemplateDesigner.AllocateStore (40461)] = 30;
            handlerAvailable [TemplateDesigner.AllocateStore (31306)] = 30;
            handlerAvailable [TemplateDesigner.AllocateStore (40466)] = 31;
            handlerAvailable [TemplateDesigner.AllocateStore (31321)] = 31;
            handlerAvailable [TemplateDesigner.AllocateStore (40471)] = 32;
            handlerAvailable [TemplateDesigner.AllocateStore (31338)] = 32;
            handlerAvailable [TemplateDesigner.AllocateStore (40476)] = 33;
            handlerAvailable [TemplateDesigner.AllocateStore (31343)] = 33;
            handlerAvailable [TemplateDesigner.AllocateStore (40483)] = 34;
            handlerAvailable [TemplateDesigner.AllocateStore (31346)] = 34;
            handlerAvailable [TemplateDesigner.AllocateStore (40490)] = 35;
            handlerAvailable [TemplateDesigner.AllocateStore (31349)] = 35;
            handlerAvailable [TemplateDesigner.AllocateStore (40497)] = 36;
            handlerAvailable [TemplateDesigner.AllocateStore (31352)] = 36;
            handlerAvailable [TemplateDesigner.AllocateStore (40504)] = 37;
            handlerAvailable [TemplateDesigner.AllocateStore (31355)] = 37;
            handlerAvailable [TemplateDesigner.AllocateStore (40511)] = 38;
            handlerAvailable [TemplateDesigner.AllocateStore (31358)] = 38;
            handlerAvailable [TemplateDesigner.AllocateStore (40518)] = 39;
            handlerAvailable [TemplateDesigner.AllocateStore (31361)] = 39;
            handlerAvailable [TemplateDesigner.AllocateStore (40525)] = 40;
            // Code 40's second key comes from a much smaller argument than its neighbours, and so
            // does code 54's further down. The dictionary treats these like any other key, so only
            // the literal on the right ties them to their codes.
            handlerAvailable [TemplateDesigner.AllocateStore (166)] = 40;
            handlerAvailable [TemplateDesigner.AllocateStore (40532)] = 41;
            handlerAvailable [TemplateDesigner.AllocateStore (31364)] = 41;
            handlerAvailable [TemplateDesigner.AllocateStore (40539)] = 42;
            handlerAvailable [TemplateDesigner.AllocateStore (31367)] = 42;
            handlerAvailable [TemplateDesigner.AllocateStore (40546)] = 43;
            handlerAvailable [TemplateDesigner.AllocateStore (31370)] = 43;
            handlerAvailable [TemplateDesigner.AllocateStore (40553)] = 44;
            handlerAvailable [TemplateDesigner.AllocateStore (31373)] = 44;
            handlerAvailable [TemplateDesigner.AllocateStore (40560)] = 45;
            handlerAvailable [TemplateDesigner.AllocateStore (31376)] = 45;
            handlerAvailable [TemplateDesigner.AllocateStore (40567)] = 46;
            handlerAvailable [TemplateDesigner.AllocateStore (31379)] = 46;
            handlerAvailable [TemplateDesigner.AllocateStore (40574)] = 47;
            handlerAvailable [TemplateDesigner.AllocateStore (31382)] = 47;
            handlerAvailable [TemplateDesigner.AllocateStore (40581)] = 48;
            handlerAvailable [TemplateDesigner.AllocateStore (31385)] = 48;
            handlerAvailable [TemplateDesigner.AllocateStore (40588)] = 49;
            handlerAvailable [TemplateDesigner.AllocateStore (31388)] = 49;
            handlerAvailable [TemplateDesigner.AllocateStore (40595)] = 50;
            handlerAvailable [TemplateDesigner.AllocateStore (31391)] = 50;
            handlerAvailable [TemplateDesigner.AllocateStore (40602)] = 51;
            handlerAvailable [TemplateDesigner.AllocateStore (31394)] = 51;
            handlerAvailable [TemplateDesigner.AllocateStore (40609)] = 52;
            handlerAvailable [TemplateDesigner.AllocateStore (31397)] = 52;
            handlerAvailable [TemplateDesigner.AllocateStore (40616)] = 53;
            handlerAvailable [TemplateDesigner.AllocateStore (31400)] = 53;
            handlerAvailable [TemplateDesigner.AllocateStore (40623)] = 54;
            handlerAvailable [TemplateDesigner.AllocateStore (163)] = 54;
            handlerAvailable [TemplateDesigner.AllocateStore (40630)] = 55;
            handlerAvailable [TemplateDesigner.AllocateStore (31403)] = 55;
            // If AllocateStore produced the same string for both arguments of one pair, that pair
            // would collapse into a single entry with the same code. A match between strings of
            // different pairs would instead move the earlier key to the later pair's code.
            handlerAvailable [TemplateDesigner.AllocateStore (40637)] = 56;
            handlerAvailable [TemplateDesigner.AllocateStore (31406)] = 56;
            handlerAvailable [TemplateDesigner.AllocateStore (40644)] = 57;
            handlerAvailable [TemplateDesigner.AllocateStore (31409)] = 57;
            handlerAvailable [TemplateDesigner.AllocateStore (40651)] = 58;
            handlerAvailable [TemplateDesigner.AllocateStore (31412)] = 58;
            handlerAvailable [TemplateDesigner.AllocateStore (40658)] = 59;
            handlerAvailable [TemplateDesigner.AllocateStore (31415)] = 59;
            handlerAvailable [TemplateDesigner.AllocateStore (40665)] = 60;
            handlerAvailable [TemplateDesigner.AllocateStore (31438)] = 60;
            handlerAvailable [TemplateDesigner.AllocateStore (40672)] = 61;
            handlerAvailable [TemplateDesigner.AllocateStore (31457)] = 61;
            handlerAvailable [TemplateDesigner.AllocateStore (40679)] = 62;
            handlerAvailable [TemplateDesigner.AllocateStore (31482)] = 62;
            handlerAvailable [TemplateDesigner.AllocateStore (40686)] = 63;
            handlerAvailable [TemplateDesigner.AllocateStore (31505)] = 63;
            handlerAvailable [TemplateDesigner.AllocateStore (40693)] = 64;
            handlerAvailable [TemplateDesigner.AllocateStore (32229)] = 64;
            handlerAvailable [TemplateDesigner.AllocateStore (40700)] = 65;
            handlerAvailable [TemplateDesigner.AllocateStore (31545)] = 65;
            handlerAvailable [TemplateDesigner.AllocateStore (40707)] = 66;
            handlerAvailable [TemplateDesigner.AllocateStore (31548)] = 66;
            handlerAvailable [TemplateDesigner.AllocateStore (40714)] = 67;
            handlerAvailable [TemplateDesigner.AllocateStore (31551)] = 67;
            handlerAvailable [TemplateDesigner.AllocateStore (40721)] = 68;
            handlerAvailable [TemplateDesigner.AllocateStore (31554)] = 68;
            handlerAvailable [TemplateDesigner.AllocateStore (40728)] = 69;
            handlerAvailable [TemplateDesigner.AllocateStore (31557)] = 69;
            handlerAvailable [TemplateDesigner.AllocateStore (40735)] = 70;
            handlerAvailable [TemplateDesigner.AllocateStore (31560)] = 70;
            // Codes rise by exactly one per pair here. A new code therefore needs either a number
            // that no assignment uses or a shift of every later literal. Two different strings
            // sharing one code is allowed and is the norm in this table.
            handlerAvailable [TemplateDesigner.AllocateStore (40742)] = 71;
            handlerAvailable [TemplateDesigner.AllocateStore (31563)] = 71;
            handlerAvailable [TemplateDesigner.AllocateStore (40749)] = 72;
            handlerAvailable [TemplateDesigner.AllocateStore (31566)] = 72;
            handlerAvailable [TemplateDesigner.AllocateStore (40756)] = 73;
            handlerAvailable [TemplateDesigner.AllocateStore (31569)] = 73;
            handlerAvailable [TemplateDesigner.AllocateStore (40763)] = 74;
            handlerAvailable [TemplateDesigner.AllocateStore (31572)] = 74;
            handlerAvailable [TemplateDesigner.AllocateStore (40770)] = 75;
            handlerAvailable [TemplateDesigner.AllocateStore (31575)] = 75;
            handlerAvailable [TemplateDesigner.AllocateStore (40777)] = 76;
            handlerAvailable [TemplateDesigner.AllocateStore (31578)] = 76;
            handlerAvailable [TemplateDesigner.AllocateStore (40784)] = 77;
            handlerAvailable [TemplateDesigner.AllocateStore (31581)] = 77;
            handlerAvailable [TemplateDesigner.AllocateStore (40791)] = 78;
            handlerAvailable [TemplateDesigner.AllocateStore (31584)] = 78;
            handlerAvailable [TemplateDesigner.AllocateStore (40798)] = 79;
            handlerAvailable [TemplateDesigner.AllocateStore (31587)] = 79;
            handlerAvailable [TemplateDesigner.AllocateStore (40805)] = 80;
            handlerAvailable [TemplateDesigner.AllocateStore (31590)] = 80;
            handlerAvailable [TemplateDesigner.AllocateStore (40814)] = 81;
            handlerAvailable [TemplateDesigner.AllocateStore (31593)] = 81;
            handlerAvailable [TemplateDesigner.AllocateStore (40821)] = 82;
            handlerAvailable [TemplateDesigner.AllocateStore (31596)] = 82;
            handlerAvailable [TemplateDesigner.AllocateStore (40830)] = 83;
            handlerAvailable [TemplateDesigner.AllocateStore (31599)] = 83;
            handlerAvailable [TemplateDesigner.AllocateStore (40837)] = 84;
            handlerAvailable [TemplateDesigner.AllocateStore (31602)] = 84;
            handlerAvailable [TemplateDesigner.AllocateStore (40844)] = 85;
            handlerAvailable [TemplateDesigner.AllocateStore (31605)] = 85;
            handlerAvailable [TemplateDesigner.AllocateStore (40851)] = 86;
            handlerAvailable [TemplateDesigner.AllocateStore (31608)] = 86;
            handlerAvailable [TemplateDesigner.AllocateStore (40858)] = 87;
            handlerAvailable [TemplateDesigner.AllocateStore (31611)] = 87;
            handlerAvailable [TemplateDesigner.AllocateStore (40865)] = 88;
            handlerAvailable [TemplateDesigner.AllocateStore (31614)] = 88;
            handlerAvailable [TemplateDesigner.AllocateStore (40872)] = 89;
            handlerAvailable [TemplateDesigner.AllocateStore (31617)] = 89;
            handlerAvailable [TemplateDesigner.AllocateStore (40879)] = 90;
            handlerAvailable [TemplateDesigner.AllocateStore (31620)] = 90;
            handlerAvailable [TemplateDesigner.AllocateStore (40886)] = 91;
            handlerAvailable [TemplateDesigner.AllocateStore (31623)] = 91;
            handlerAvailable [TemplateDesigner.AllocateStore (40893)] = 92;
            handlerAvailable [TemplateDesigner.AllocateStore (31642)] = 92;
            handlerAvailable [TemplateDesigner.AllocateStore (40900)] = 93;
            handlerAvailable [TemplateDesigner.AllocateStore (31649)] = 93;
            // Code 94 is the last code of the first regular run of pairs. Below this point some
            // codes get a single key, and one argument recurs several times.
            handlerAvailable [TemplateDesigner.AllocateStore (40907)] = 94;
            handlerAvailable [TemplateDesigner.AllocateStore (31670)] = 94;
            // Code 95 gets a single key, from an argument that is reused below for codes 97, 109,
            // 111, 112, 117 and 125. Assuming equal strings for equal arguments, the entry holds
            // 95 here, then 97, 109, 111, 112 and 117, and finally 125. Under that assumption a
            // lookup of this string returns 125, and code 95, which has no other key, is not
            // returned by any lookup once the method finishes.
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 95;
            handlerAvailable [TemplateDesigner.AllocateStore (40916)] = 96;
            handlerAvailable [TemplateDesigner.AllocateStore (38015)] = 96;
            handlerAvailable [TemplateDesigner.AllocateStore (40923)] = 97;
            // Code 97's second key repeats the argument first used for code 95, so with equal
            // strings this write changes that entry from 95 to 97. Once the later reuse moves the
            // string on to code 109, code 97 keeps only the key written just above.
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 97;
            handlerAvailable [TemplateDesigner.AllocateStore (40930)] = 98;
            handlerAvailable [TemplateDesigner.AllocateStore (32054)] = 98;
            handlerAvailable [TemplateDesigner.AllocateStore (40937)] = 99;
            handlerAvailable [TemplateDesigner.AllocateStore (31762)] = 99;
            handlerAvailable [TemplateDesigner.AllocateStore (40944)] = 100;
            handlerAvailable [TemplateDesigner.AllocateStore (32083)] = 100;
            handlerAvailable [TemplateDesigner.AllocateStore (40951)] = 101;
            handlerAvailable [TemplateDesigner.AllocateStore (32164)] = 101;
            handlerAvailable [TemplateDesigner.AllocateStore (40958)] = 102;
            handlerAvailable [TemplateDesigner.AllocateStore (31961)] = 102;
            handlerAvailable [TemplateDesigner.AllocateStore (40967)] = 103;
            handlerAvailable [TemplateDesigner.AllocateStore (31974)] = 103;
            handlerAvailable [TemplateDesigner.AllocateStore (40974)] = 104;
            handlerAvailable [TemplateDesigner.AllocateStore (32251)] = 104;
            handlerAvailable [TemplateDesigner.AllocateStore (40983)] = 105;
            handlerAvailable [TemplateDesigner.AllocateStore (32181)] = 105;
            handlerAvailable [TemplateDesigner.AllocateStore (40990)] = 106;
            handlerAvailable [TemplateDesigner.AllocateStore (33275)] = 106;
            handlerAvailable [TemplateDesigner.AllocateStore (40997)] = 107;
            handlerAvailable [TemplateDesigner.AllocateStore (31882)] = 107;
            handlerAvailable [TemplateDesigner.AllocateStore (41004)] = 108;
            handlerAvailable [TemplateDesigner.AllocateStore (32483)] = 108;
            handlerAvailable [TemplateDesigner.AllocateStore (41011)] = 109;
            // The same reused argument appears again, now for code 109's second key. With equal
            // strings it moves the shared entry from 97 to 109, and the single-key codes that
            // follow keep moving it.
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 109;
            // From code 110 through code 127 each code gets exactly one key, and the codes rise by
            // one per statement. Four of these single keys, for codes 111, 112, 117 and 125, reuse
            // the argument already seen for codes 95, 97 and 109. With equal strings for equal
            // arguments only the last of them, 125, survives, and codes 111, 112 and 117 are left
            // with no key.
            handlerAvailable [TemplateDesigner.AllocateStore (33388)] = 110;
            // This statement and the next pass the same argument. If AllocateStore returns the
            // same string both times, the entry holds 111 for one statement before it is set to
            // 112.
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 111;
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 112;
            handlerAvailable [TemplateDesigner.AllocateStore (31526)] = 113;
            handlerAvailable [TemplateDesigner.AllocateStore (31031)] = 114;
            handlerAvailable [TemplateDesigner.AllocateStore (31830)] = 115;
            handlerAvailable [TemplateDesigner.AllocateStore (32108)] = 116;
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 117;
            handlerAvailable [TemplateDesigner.AllocateStore (31948)] = 118;
            handlerAvailable [TemplateDesigner.AllocateStore (32416)] = 119;
            handlerAvailable [TemplateDesigner.AllocateStore (32272)] = 120;
            handlerAvailable [TemplateDesigner.AllocateStore (32636)] = 121;
            handlerAvailable [TemplateDesigner.AllocateStore (33740)] = 122;
            handlerAvailable [TemplateDesigner.AllocateStore (31909)] = 123;
            handlerAvailable [TemplateDesigner.AllocateStore (32561)] = 124;
            // This is the last assignment that uses the often-repeated argument. Nothing after it
            // writes that argument again, so the string it yields keeps 125 as its final code.
            handlerAvailable [TemplateDesigner.AllocateStore (32041)] = 125;
            handlerAvailable [TemplateDesigner.AllocateStore (33853)] = 126;
            // Code 127 is the last single-key code of this run. No assignment in the method writes
            // code 128, so the codes jump from 127 to 129 and no lookup can return 128.
            handlerAvailable [TemplateDesigner.AllocateStore (33369)] = 127;
            // Paired codes resume at 129 and continue, one code per pair, up to 206. The first key
            // of each pair again comes from the ascending argument run that stopped at code 109's
            // pair.
            handlerAvailable [TemplateDesigner.AllocateStore (41018)] = 129;
            handlerAvailable [TemplateDesigner.AllocateStore (31691)] = 129;
            handlerAvailable [TemplateDesigner.AllocateStore (41027)] = 130;
            handlerAvailable [TemplateDesigner.AllocateStore (31712)] = 130;
            handlerAvailable [TemplateDesigner.AllocateStore (41036)] = 131;
            handlerAvailable [TemplateDesigner.AllocateStore (31721)] = 131;
            handlerAvailable [TemplateDesigner.AllocateStore (41045)] = 132;
            handlerAvailable [TemplateDesigner.AllocateStore (31790)] = 132;
            handlerAvailable [TemplateDesigner.AllocateStore (41054)] = 133;
            handlerAvailable [TemplateDesigner.AllocateStore (31755)] = 133;
            handlerAvailable [TemplateDesigner.AllocateStore (41063)] = 134;
            handlerAvailable [TemplateDesigner.AllocateStore (32741)] = 134;
            handlerAvailable [TemplateDesigner.AllocateStore (41072)] = 135;
            handlerAvailable [TemplateDesigner.AllocateStore (31775)] = 135;
            handlerAvailable [TemplateDesigner.AllocateStore (41081)] = 136;
            handlerAvailable [TemplateDesigner.AllocateStore (32326)] = 136;
            handlerAvailable [TemplateDesigner.AllocateStore (41090)] = 137;
            handlerAvailable [TemplateDesigner.AllocateStore (32917)] = 137;
            handlerAvailable [TemplateDesigner.AllocateStore (41099)] = 138;
            handlerAvailable [TemplateDesigner.AllocateStore (32434)] = 138;
            handlerAvailable [TemplateDesigner.AllocateStore (41108)] = 139;
            handlerAvailable [TemplateDesigner.AllocateStore (31855)] = 139;
            handlerAvailable [TemplateDesigner.AllocateStore (41117)] = 140;
            handlerAvailable [TemplateDesigner.AllocateStore (32610)] = 140;
            handlerAvailable [TemplateDesigner.AllocateStore (41126)] = 141;
            // Code 141's second key repeats the argument used for code 13's second key near the
            // top. With equal strings this later write wins, so that string maps to 141 rather
            // than 13.
            handlerAvailable [TemplateDesigner.AllocateStore (31129)] = 141;
            handlerAvailable [TemplateDesigner.AllocateStore (41135)] = 142;
            handlerAvailable [TemplateDesigner.AllocateStore (32834)] = 142;
            handlerAvailable [TemplateDesigner.AllocateStore (41144)] = 143;
            handlerAvailable [TemplateDesigner.AllocateStore (32283)] = 143;
            handlerAvailable [TemplateDesigner.AllocateStore (41153)] = 144;
            handlerAvailable [TemplateDesigner.AllocateStore (32760)] = 144;
            handlerAvailable [TemplateDesigner.AllocateStore (41162)] = 145;
            handlerAvailable [TemplateDesigner.AllocateStore (32677)] = 145;
            handlerAvailable [TemplateDesigner.AllocateStore (41171)] = 146;
            handlerAvailable [TemplateDesigner.AllocateStore (32811)] = 146;
            handlerAvailable [TemplateDesigner.AllocateStore (41180)] = 147;
            handlerAvailable [TemplateDesigner.AllocateStore (32890)] = 147;
            handlerAvailable [TemplateDesigner.AllocateStore (41189)] = 148;
            handlerAvailable [TemplateDesigner.AllocateStore (32240)] = 148;
            handlerAvailable [TemplateDesigner.AllocateStore (41198)] = 149;
            handlerAvailable [TemplateDesigner.AllocateStore (32631)] = 149;
            handlerAvailable [TemplateDesigner.AllocateStore (41207)] = 150;
            handlerAvailable [TemplateDesigner.AllocateStore (32022)] = 150;
            handlerAvailable [TemplateDesigner.AllocateStore (41216)] = 151;
            handlerAvailable [TemplateDesigner.AllocateStore (31993)] = 151;
            handlerAvailable [TemplateDesigner.AllocateStore (41225)] = 152;
            handlerAvailable [TemplateDesigner.AllocateStore (32352)] = 152;
            handlerAvailable [TemplateDesigner.AllocateStore (41234)] = 153;
            handlerAvailable [TemplateDesigner.AllocateStore (32587)] = 153;
            handlerAvailable [TemplateDesigner.AllocateStore (41243)] = 154;
            handlerAvailable [TemplateDesigner.AllocateStore (32488)] = 154;
            handlerAvailable [TemplateDesigner.AllocateStore (41252)] = 155;
            handlerAvailable [TemplateDesigner.AllocateStore (32135)] = 155;
            handlerAvailable [TemplateDesigner.AllocateStore (41261)] = 156;
            handlerAvailable [TemplateDesigner.AllocateStore (32707)] = 156;
            handlerAvailable [TemplateDesigner.AllocateStore (41270)] = 157;
            handlerAvailable [TemplateDesigner.AllocateStore (32662)] = 157;
            handlerAvailable [TemplateDesigner.AllocateStore (41279)] = 158;
            handlerAvailable [TemplateDesigner.AllocateStore (32784)] = 158;
            handlerAvailable [TemplateDesigner.AllocateStore (41288)] = 159;
            handlerAvailable [TemplateDesigner.AllocateStore (32204)] = 159;
            handlerAvailable [TemplateDesigner.AllocateStore (41297)] = 160;
            handlerAvailable [TemplateDesigner.AllocateStore (32991)] = 160;
            handlerAvailable [TemplateDesigner.AllocateStore (41315)] = 161;
            handlerAvailable [TemplateDesigner.AllocateStore (32949)] = 161;
            handlerAvailable [TemplateDesigner.AllocateStore (41324)] = 162;
            handlerAvailable [TemplateDesigner.AllocateStore (33015)] = 162;
            handlerAvailable [TemplateDesigner.AllocateStore (41333)] = 163;
            handlerAvailable [TemplateDesigner.AllocateStore (32972)] = 163;
            handlerAvailable [TemplateDesigner.AllocateStore (41342)] = 164;
            handlerAvailable [TemplateDesigner.AllocateStore (33004)] = 164;
            handlerAvailable [TemplateDesigner.AllocateStore (41351)] = 165;
            handlerAvailable [TemplateDesigner.AllocateStore (32429)] = 165;
            handlerAvailable [TemplateDesigner.AllocateStore (41360)] = 166;
            // Reordering the assignments changes the finished table only where two of them produce
            // the same string. For distinct strings, each entry is independent of its position in
            // the method.
            handlerAvailable [TemplateDesigner.AllocateStore (33028)] = 166;
            handlerAvailable [TemplateDesigner.AllocateStore (41369)] = 167;
            handlerAvailable [TemplateDesigner.AllocateStore (33100)] = 167;
            handlerAvailable [TemplateDesigner.AllocateStore (41378)] = 168;
            handlerAvailable [TemplateDesigner.AllocateStore (33045)] = 168;
            handlerAvailable [TemplateDesigner.AllocateStore (41387)] = 169;
            handlerAvailable [TemplateDesigner.AllocateStore (33058)] = 169;
            handlerAvailable [TemplateDesigner.AllocateStore (41396)] = 170;
            handlerAvailable [TemplateDesigner.AllocateStore (33081)] = 170;
            handlerAvailable [TemplateDesigner.AllocateStore (41405)] = 171;
            handlerAvailable [TemplateDesigner.AllocateStore (33168)] = 171;
            handlerAvailable [TemplateDesigner.AllocateStore (41414)] = 172;
            handlerAvailable [TemplateDesigner.AllocateStore (33113)] = 172;
            handlerAvailable [TemplateDesigner.AllocateStore (41423)] = 173;
            handlerAvailable [TemplateDesigner.AllocateStore (33126)] = 173;
            handlerAvailable [TemplateDesigner.AllocateStore (41432)] = 174;
            handlerAvailable [TemplateDesigner.AllocateStore (33149)] = 174;
            handlerAvailable [TemplateDesigner.AllocateStore (41441)] = 175;
            handlerAvailable [TemplateDesigner.AllocateStore (32655)] = 175;
            handlerAvailable [TemplateDesigner.AllocateStore (41450)] = 176;
            handlerAvailable [TemplateDesigner.AllocateStore (33181)] = 176;
            handlerAvailable [TemplateDesigner.AllocateStore (41459)] = 177;
            handlerAvailable [TemplateDesigner.AllocateStore (33249)] = 177;
            handlerAvailable [TemplateDesigner.AllocateStore (41468)] = 178;
            handlerAvailable [TemplateDesigner.AllocateStore (33194)] = 178;
            handlerAvailable [TemplateDesigner.AllocateStore (41477)] = 179;
            handlerAvailable [TemplateDesigner.AllocateStore (33207)] = 179;
            handlerAvailable [TemplateDesigner.AllocateStore (41486)] = 180;
            handlerAvailable [TemplateDesigner.AllocateStore (33262)] = 180;
            handlerAvailable [TemplateDesigner.AllocateStore (41495)] = 181;
            handlerAvailable [TemplateDesigner.AllocateStore (33230)] = 181;
            handlerAvailable [TemplateDesigner.AllocateStore (41504)] = 182;
            handlerAvailable [TemplateDesigner.AllocateStore (32873)] = 182;
            handlerAvailable [TemplateDesigner.AllocateStore (41513)] = 183;
            handlerAvailable [TemplateDesigner.AllocateStore (32470)] = 183;
            handlerAvailable [TemplateDesigner.AllocateStore (41522)] = 184;
            handlerAvailable [TemplateDesigner.AllocateStore (33343)] = 184;
            handlerAvailable [TemplateDesigner.AllocateStore (41531)] = 185;
            handlerAvailable [TemplateDesigner.AllocateStore (33288)] = 185;
            handlerAvailable [TemplateDesigner.AllocateStore (41540)] = 186;
            handlerAvailable [TemplateDesigner.AllocateStore (33301)] = 186;
            handlerAvailable [TemplateDesigner.AllocateStore (41549)] = 187;
            handlerAvailable [TemplateDesigner.AllocateStore (33324)] = 187;
            handlerAvailable [TemplateDesigner.AllocateStore (41558)] = 188;
            handlerAvailable [TemplateDesigner.AllocateStore (33356)] = 188;
            handlerAvailable [TemplateDesigner.AllocateStore (41567)] = 189;
            handlerAvailable [TemplateDesigner.AllocateStore (32696)] = 189;
            handlerAvailable [TemplateDesigner.AllocateStore (41576)] = 190;
            handlerAvailable [TemplateDesigner.AllocateStore (32566)] = 190;
            handlerAvailable [TemplateDesigner.AllocateStore (41585)] = 191;
            handlerAvailable [TemplateDesigner.AllocateStore (33456)] = 191;
            handlerAvailable [TemplateDesigner.AllocateStore (41594)] = 192;
            handlerAvailable [TemplateDesigner.AllocateStore (33401)] = 192;
            handlerAvailable [TemplateDesigner.AllocateStore (41603)] = 193;
            handlerAvailable [TemplateDesigner.AllocateStore (33414)] = 193;
            handlerAvailable [TemplateDesigner.AllocateStore (41612)] = 194;
            handlerAvailable [TemplateDesigner.AllocateStore (33480)] = 194;
            handlerAvailable [TemplateDesigner.AllocateStore (41621)] = 195;
            handlerAvailable [TemplateDesigner.AllocateStore (33437)] = 195;
            handlerAvailable [TemplateDesigner.AllocateStore (41630)] = 196;
            handlerAvailable [TemplateDesigner.AllocateStore (33469)] = 196;
            handlerAvailable [TemplateDesigner.AllocateStore (41639)] = 197;
            handlerAvailable [TemplateDesigner.AllocateStore (32513)] = 197;
            handlerAvailable [TemplateDesigner.AllocateStore (41648)] = 198;
            handlerAvailable [TemplateDesigner.AllocateStore (33493)] = 198;
            handlerAvailable [TemplateDesigner.AllocateStore (41657)] = 199;
            handlerAvailable [TemplateDesigner.AllocateStore (33565)] = 199;
            handlerAvailable [TemplateDesigner.AllocateStore (41666)] = 200;
            handlerAvailable [TemplateDesigner.AllocateStore (33510)] = 200;
            handlerAvailable [TemplateDesigner.AllocateStore (41675)] = 201;
            handlerAvailable [TemplateDesigner.AllocateStore (33523)] = 201;
            handlerAvailable [TemplateDesigner.AllocateStore (41684)] = 202;
            handlerAvailable [TemplateDesigner.AllocateStore (33546)] = 202;
            handlerAvailable [TemplateDesigner.AllocateStore (41693)] = 203;
            handlerAvailable [TemplateDesigner.AllocateStore (33633)] = 203;
            handlerAvailable [TemplateDesigner.AllocateStore (41702)] = 204;
            handlerAvailable [TemplateDesigner.AllocateStore (33578)] = 204;
            handlerAvailable [TemplateDesigner.AllocateStore (41711)] = 205;
            handlerAvailable [TemplateDesigner.AllocateStore (33591)] = 205;
            handlerAvailable [TemplateDesigner.AllocateStore (41720)] = 206;
            handlerAvailable [TemplateDesigner.AllocateStore (33614)] = 206;
            // Code 207 gets a single key and interrupts the pairing for one code. Its argument is
            // not taken from the ascending run, which picks up again with code 208.
            handlerAvailable [TemplateDesigner.AllocateStore (32866)] = 207;
            // Pairs resume from code 208 and run through code 221, each pair again giving both of
            // its strings the same code.
            handlerAvailable [TemplateDesigner.AllocateStore (41729)] = 208;
            handlerAvailable [TemplateDesigner.AllocateStore (33646)] = 208;
            handlerAvailable [TemplateDesigner.AllocateStore (41738)] = 209;
            handlerAvailable [TemplateDesigner.AllocateStore (33714)] = 209;
            handlerAvailable [TemplateDesigner.AllocateStore (41747)] = 210;
            handlerAvailable [TemplateDesigner.AllocateStore (33659)] = 210;
            handlerAvailable [TemplateDesigner.AllocateStore (41756)] = 211;
            handlerAvailable [TemplateDesigner.AllocateStore (33672)] = 211;
            handlerAvailable [TemplateDesigner.AllocateStore (41765)] = 212;
            handlerAvailable [TemplateDesigner.AllocateStore (33727)] = 212;
            handlerAvailable [TemplateDesigner.AllocateStore (41774)] = 213;
            handlerAvailable [TemplateDesigner.AllocateStore (33695)] = 213;
            handlerAvailable [TemplateDesigner.AllocateStore (41783)] = 214;
            handlerAvailable [TemplateDesigner.AllocateStore (32728)] = 214;
            handlerAvailable [TemplateDesigner.AllocateStore (41792)] = 215;
            handlerAvailable [TemplateDesigner.AllocateStore (32548)] = 215;
            handlerAvailable [TemplateDesigner.AllocateStore (41801)] = 216;
            handlerAvailable [TemplateDesigner.AllocateStore (33808)] = 216;
            handlerAvailable [TemplateDesigner.AllocateStore (41810)] = 217;
            handlerAvailable [TemplateDesigner.AllocateStore (33753)] = 217;
            handlerAvailable [TemplateDesigner.AllocateStore (41819)] = 218;
            handlerAvailable [TemplateDesigner.AllocateStore (33766)] = 218;
            handlerAvailable [TemplateDesigner.AllocateStore (41828)] = 219;
            handlerAvailable [TemplateDesigner.AllocateStore (33789)] = 219;
            handlerAvailable [TemplateDesigner.AllocateStore (41837)] = 220;
            handlerAvailable [TemplateDesigner.AllocateStore (33821)] = 220;
            handlerAvailable [TemplateDesigner.AllocateStore (41846)] = 221;
            handlerAvailable [TemplateDesigner.AllocateStore (32773)] = 221;
            // The last assignment gives code 222 a single key, the highest code in the table, so
            // every value a lookup can return lies from 0 to 222, with 128 absent. When this
            // statement completes, handlerAvailable holds every entry the method writes, and each
            // repeated string holds the code from its last write.
            handlerAvailable [TemplateDesigner.AllocateStore (33834)] = 222;
        }
    }
}
