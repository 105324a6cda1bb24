/*
 * Builds two static lookup tables, cancelMap and lastTimer, that map strings to integer positions.
 * Each string key comes from CommandResolver.ShowVector, called with a numeric argument, and each
 * value is the zero-based position of that assignment in the sequence. DeleteXmlFile fills
 * cancelMap with values 0 through 223, and BuildToolbar fills lastTimer with values 0 through 222.
 * Each method creates a new dictionary and assigns it to its field before adding entries, so
 * whatever the field held before is replaced, not extended. After either method has run, code that
 * looks up a ShowVector string gets back the integer recorded for it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class AssistantHelper: EmulatorDictionary
    {
    /// <summary>
    /// Replaces cancelMap with a new Dictionary&lt;string, int&gt; and then fills it with 224
    /// assignments, numbered 0 to 223, in a fixed order. Entries are set through the indexer rather
    /// than Add, so a repeated key keeps the value from its last assignment instead of throwing.
    /// For example, ShowVector(32041) is assigned 95, then 97, 109, 111, 112 and 117, and finally
    /// 125, so a lookup with that string returns 125. Likewise, ShowVector(31129) is set to 13 and
    /// later to 140, so it returns 140. Those earlier values cannot be reached through those keys.
    /// The field points to the new dictionary before the first entry is added, so an exception from
    /// ShowVector partway through leaves cancelMap holding only the entries made up to that point.
    /// For values 0 to 222 the arguments match BuildToolbar's, in the same order; cancelMap also
    /// maps ShowVector(32855) to 223, which lastTimer never does.
    /// </summary>
    private static void DeleteXmlFile() { cancelMap = new System.Collections.Generic.Dictionary<string, int>(); cancelMap[CommandResolver
    .ShowVector(30922)] = 0;cancelMap[CommandResolver.ShowVector(30933)] = 1;cancelMap[CommandResolver
    .ShowVector(30946)] = 2;cancelMap[CommandResolver.ShowVector(30963)] = 3;cancelMap[CommandResolver
    .ShowVector(30984)] = 4;cancelMap[CommandResolver.ShowVector(30997)] = 5;cancelMap[CommandResolver
    .ShowVector(31012)] = 6;cancelMap[CommandResolver.ShowVector(31807)] = 7;cancelMap[CommandResolver
    .ShowVector(31052)] = 8;cancelMap[CommandResolver.ShowVector(31071)] = 9;cancelMap[CommandResolver
    .ShowVector(31092)] = 10;cancelMap[CommandResolver.ShowVector(31109)] = 11;cancelMap[CommandResolver
    .ShowVector(31118)] = 12;cancelMap[CommandResolver.ShowVector(31129)] = 13;cancelMap[CommandResolver
    .ShowVector(31142)] = 14;cancelMap[CommandResolver.ShowVector(31155)] = 15;cancelMap[CommandResolver
    .ShowVector(31166)] = 16;cancelMap[CommandResolver.ShowVector(31175)] = 17;cancelMap[CommandResolver
    .ShowVector(31182)] = 18;cancelMap[CommandResolver.ShowVector(31189)] = 19;cancelMap[CommandResolver
    .ShowVector(31200)] = 20;cancelMap[CommandResolver.ShowVector(31209)] = 21;cancelMap[CommandResolver
    .ShowVector(31218)] = 22;cancelMap[CommandResolver.ShowVector(31225)] = 23;cancelMap[CommandResolver
    .ShowVector(31236)] = 24;cancelMap[CommandResolver.ShowVector(31247)] = 25;cancelMap[CommandResolver
    .ShowVector(31256)] = 26;cancelMap[CommandResolver.ShowVector(31267)] = 27;cancelMap[CommandResolver
    .ShowVector(31286)] = 28;cancelMap[CommandResolver.ShowVector(31295)] = 29;cancelMap[CommandResolver
    .ShowVector(31306)] = 30;cancelMap[CommandResolver.ShowVector(31321)] = 31;cancelMap[CommandResolver
    .ShowVector(31338)] = 32;cancelMap[CommandResolver.ShowVector(31343)] = 33;cancelMap[CommandResolver
    .ShowVector(31346)] = 34;cancelMap[CommandResolver.ShowVector(31349)] = 35;cancelMap[CommandResolver
    .ShowVector(31352)] = 36;cancelMap[CommandResolver.ShowVector(31355)] = 37;cancelMap[CommandResolver
    .ShowVector(31358)] = 38;cancelMap[CommandResolver.ShowVector(31361)] = 39;cancelMap[CommandResolver
    .ShowVector(166)] = 40;cancelMap[CommandResolver.ShowVector(31364)] = 41;cancelMap[CommandResolver
    .ShowVector(31367)] = 42;cancelMap[CommandResolver.ShowVector(31370)] = 43;cancelMap[CommandResolver
    .ShowVector(31373)] = 44;cancelMap[CommandResolver.ShowVector(31376)] = 45;cancelMap[CommandResolver
    .ShowVector(31379)] = 46;cancelMap[CommandResolver.ShowVector(31382)] = 47;cancelMap[CommandResolver
    .ShowVector(31385)] = 48;cancelMap[CommandResolver.ShowVector(31388)] = 49;cancelMap[CommandResolver
    .ShowVector(31391)] = 50;cancelMap[CommandResolver.ShowVector(31394)] = 51;cancelMap[CommandResolver
    .ShowVector(31397)] = 52;cancelMap[CommandResolver.ShowVector(31400)] = 53;cancelMap[CommandResolver
    .ShowVector(163)] = 54;cancelMap[CommandResolver.ShowVector(31403)] = 55;cancelMap[CommandResolver
    .ShowVector(31406)] = 56;cancelMap[CommandResolver.ShowVector(31409)] = 57;cancelMap[CommandResolver
    .ShowVector(31412)] = 58;cancelMap[CommandResolver.ShowVector(31415)] = 59;cancelMap[CommandResolver
    .ShowVector(31438)] = 60;cancelMap[CommandResolver.ShowVector(31457)] = 61;cancelMap[CommandResolver
    .ShowVector(31482)] = 62;cancelMap[CommandResolver.ShowVector(31505)] = 63;cancelMap[CommandResolver
    .ShowVector(32229)] = 64;cancelMap[CommandResolver.ShowVector(31545)] = 65;cancelMap[CommandResolver
    .ShowVector(31548)] = 66;cancelMap[CommandResolver.ShowVector(31551)] = 67;cancelMap[CommandResolver
    .ShowVector(31554)] = 68;cancelMap[CommandResolver.ShowVector(31557)] = 69;cancelMap[CommandResolver
    .ShowVector(31560)] = 70;cancelMap[CommandResolver.ShowVector(31563)] = 71;cancelMap[CommandResolver
    .ShowVector(31566)] = 72;cancelMap[CommandResolver.ShowVector(31569)] = 73;cancelMap[CommandResolver
    .ShowVector(31572)] = 74;cancelMap[CommandResolver.ShowVector(31575)] = 75;cancelMap[CommandResolver
    .ShowVector(31578)] = 76;cancelMap[CommandResolver.ShowVector(31581)] = 77;cancelMap[CommandResolver
    .ShowVector(31584)] = 78;cancelMap[CommandResolver.ShowVector(31587)] = 79;cancelMap[CommandResolver
    .ShowVector(31590)] = 80;cancelMap[CommandResolver.ShowVector(31593)] = 81;cancelMap[CommandResolver
    .ShowVector(31596)] = 82;cancelMap[CommandResolver.ShowVector(31599)] = 83;cancelMap[CommandResolver
    .ShowVector(31602)] = 84;cancelMap[CommandResolver.ShowVector(31605)] = 85;cancelMap[CommandResolver
    .ShowVector(31608)] = 86;cancelMap[CommandResolver.ShowVector(31611)] = 87;cancelMap[CommandResolver
    .ShowVector(31614)] = 88;cancelMap[CommandResolver.ShowVector(31617)] = 89;cancelMap[CommandResolver
    .ShowVector(31620)] = 90;cancelMap[CommandResolver.ShowVector(31623)] = 91;cancelMap[CommandResolver
    .ShowVector(31642)] = 92;cancelMap[CommandResolver.ShowVector(31649)] = 93;cancelMap[CommandResolver
    .ShowVector(31670)] = 94;cancelMap[CommandResolver.ShowVector(32041)] = 95;cancelMap[CommandResolver
    .ShowVector(38015)] = 96;cancelMap[CommandResolver.ShowVector(32041)] = 97;cancelMap[CommandResolver
    .ShowVector(32054)] = 98;cancelMap[CommandResolver.ShowVector(31762)] = 99;cancelMap[CommandResolver
    .ShowVector(32083)] = 100;cancelMap[CommandResolver.ShowVector(32164)] = 101;cancelMap[CommandResolver
    .ShowVector(31961)] = 102;cancelMap[CommandResolver.ShowVector(31974)] = 103;cancelMap[CommandResolver
    .ShowVector(32251)] = 104;cancelMap[CommandResolver.ShowVector(32181)] = 105;cancelMap[CommandResolver
    .ShowVector(33275)] = 106;cancelMap[CommandResolver.ShowVector(31882)] = 107;cancelMap[CommandResolver
    .ShowVector(32483)] = 108;cancelMap[CommandResolver.ShowVector(32041)] = 109;cancelMap[CommandResolver
    .ShowVector(33388)] = 110;cancelMap[CommandResolver.ShowVector(32041)] = 111;cancelMap[CommandResolver
    .ShowVector(32041)] = 112;cancelMap[CommandResolver.ShowVector(31526)] = 113;cancelMap[CommandResolver
    .ShowVector(31031)] = 114;cancelMap[CommandResolver.ShowVector(31830)] = 115;cancelMap[CommandResolver
    .ShowVector(32108)] = 116;cancelMap[CommandResolver.ShowVector(32041)] = 117;cancelMap[CommandResolver
    .ShowVector(31948)] = 118;cancelMap[CommandResolver.ShowVector(32416)] = 119;cancelMap[CommandResolver
    .ShowVector(32272)] = 120;cancelMap[CommandResolver.ShowVector(32636)] = 121;cancelMap[CommandResolver
    .ShowVector(33740)] = 122;cancelMap[CommandResolver.ShowVector(31909)] = 123;cancelMap[CommandResolver
    .ShowVector(32561)] = 124;cancelMap[CommandResolver.ShowVector(32041)] = 125;cancelMap[CommandResolver
    .ShowVector(33853)] = 126;cancelMap[CommandResolver.ShowVector(33369)] = 127;cancelMap[CommandResolver
    .ShowVector(31691)] = 128;cancelMap[CommandResolver.ShowVector(31712)] = 129;cancelMap[CommandResolver
    .ShowVector(31721)] = 130;cancelMap[CommandResolver.ShowVector(31790)] = 131;cancelMap[CommandResolver
    .ShowVector(31755)] = 132;cancelMap[CommandResolver.ShowVector(32741)] = 133;cancelMap[CommandResolver
    .ShowVector(31775)] = 134;cancelMap[CommandResolver.ShowVector(32326)] = 135;cancelMap[CommandResolver
    .ShowVector(32917)] = 136;cancelMap[CommandResolver.ShowVector(32434)] = 137;cancelMap[CommandResolver
    .ShowVector(31855)] = 138;cancelMap[CommandResolver.ShowVector(32610)] = 139;cancelMap[CommandResolver
    .ShowVector(31129)] = 140;cancelMap[CommandResolver.ShowVector(32834)] = 141;cancelMap[CommandResolver
    .ShowVector(32283)] = 142;cancelMap[CommandResolver.ShowVector(32760)] = 143;cancelMap[CommandResolver
    .ShowVector(32677)] = 144;cancelMap[CommandResolver.ShowVector(32811)] = 145;cancelMap[CommandResolver
    .ShowVector(32890)] = 146;cancelMap[CommandResolver.ShowVector(32240)] = 147;cancelMap[CommandResolver
    .ShowVector(32631)] = 148;cancelMap[CommandResolver.ShowVector(32022)] = 149;cancelMap[CommandResolver
    .ShowVector(31993)] = 150;cancelMap[CommandResolver.ShowVector(32352)] = 151;cancelMap[CommandResolver
    .ShowVector(32587)] = 152;cancelMap[CommandResolver.ShowVector(32488)] = 153;cancelMap[CommandResolver
    .ShowVector(32135)] = 154;cancelMap[CommandResolver.ShowVector(32707)] = 155;cancelMap[CommandResolver
    .ShowVector(32662)] = 156;cancelMap[CommandResolver.ShowVector(32784)] = 157;cancelMap[CommandResolver
    .ShowVector(32204)] = 158;cancelMap[CommandResolver.ShowVector(32991)] = 159;cancelMap[CommandResolver
    .ShowVector(32936)] = 160;cancelMap[CommandResolver.ShowVector(32949)] = 161;cancelMap[CommandResolver
    .ShowVector(33015)] = 162;cancelMap[CommandResolver.ShowVector(32972)] = 163;cancelMap[CommandResolver
    .ShowVector(33004)] = 164;cancelMap[CommandResolver.ShowVector(32429)] = 165;cancelMap[CommandResolver
    .ShowVector(33028)] = 166;cancelMap[CommandResolver.ShowVector(33100)] = 167;cancelMap[CommandResolver
    .ShowVector(33045)] = 168;cancelMap[CommandResolver.ShowVector(33058)] = 169;cancelMap[CommandResolver
    .ShowVector(33081)] = 170;cancelMap[CommandResolver.ShowVector(33168)] = 171;cancelMap[CommandResolver
    .ShowVector(33113)] = 172;cancelMap[CommandResolver.ShowVector(33126)] = 173;cancelMap[CommandResolver
    .ShowVector(33149)] = 174;cancelMap[CommandResolver.ShowVector(32655)] = 175;cancelMap[CommandResolver
    .ShowVector(33181)] = 176;cancelMap[CommandResolver.ShowVector(33249)] = 177;cancelMap[CommandResolver
    .ShowVector(33194)] = 178;cancelMap[CommandResolver.ShowVector(33207)] = 179;cancelMap[CommandResolver
    .ShowVector(33262)] = 180;cancelMap[CommandResolver.ShowVector(33230)] = 181;cancelMap[CommandResolver
    .ShowVector(32873)] = 182;cancelMap[CommandResolver.ShowVector(32470)] = 183;cancelMap[CommandResolver
    .ShowVector(33343)] = 184;cancelMap[CommandResolver.ShowVector(33288)] = 185;cancelMap[CommandResolver
    .ShowVector(33301)] = 186;cancelMap[CommandResolver.ShowVector(33324)] = 187;cancelMap[CommandResolver
    .ShowVector(33356)] = 188;cancelMap[CommandResolver.ShowVector(32696)] = 189;cancelMap[CommandResolver
    .ShowVector(32566)] = 190;cancelMap[CommandResolver.ShowVector(33456)] = 191;cancelMap[CommandResolver
    .ShowVector(33401)] = 192;cancelMap[CommandResolver.ShowVector(33414)] = 193;cancelMap[CommandResolver
    .ShowVector(33480)] = 194;cancelMap[CommandResolver.ShowVector(33437)] = 195;cancelMap[CommandResolver
    .ShowVector(33469)] = 196;cancelMap[CommandResolver.ShowVector(32513)] = 197;cancelMap[CommandResolver
    .ShowVector(33493)] = 198;cancelMap[CommandResolver.ShowVector(33565)] = 199;cancelMap[CommandResolver
    .ShowVector(33510)] = 200;cancelMap[CommandResolver.ShowVector(33523)] = 201;cancelMap[CommandResolver
    .ShowVector(33546)] = 202;cancelMap[CommandResolver.ShowVector(33633)] = 203;cancelMap[CommandResolver
    .ShowVector(33578)] = 204;cancelMap[CommandResolver.ShowVector(33591)] = 205;cancelMap[CommandResolver
    .ShowVector(33614)] = 206;cancelMap[CommandResolver.ShowVector(32866)] = 207;cancelMap[CommandResolver
    .ShowVector(33646)] = 208;cancelMap[CommandResolver.ShowVector(33714)] = 209;cancelMap[CommandResolver
    .ShowVector(33659)] = 210;cancelMap[CommandResolver.ShowVector(33672)] = 211;cancelMap[CommandResolver
    .ShowVector(33727)] = 212;cancelMap[CommandResolver.ShowVector(33695)] = 213;cancelMap[CommandResolver
    .ShowVector(32728)] = 214;cancelMap[CommandResolver.ShowVector(32548)] = 215;cancelMap[CommandResolver
    .ShowVector(33808)] = 216;cancelMap[CommandResolver.ShowVector(33753)] = 217;cancelMap[CommandResolver
    .ShowVector(33766)] = 218;cancelMap[CommandResolver.ShowVector(33789)] = 219;cancelMap[CommandResolver
    .ShowVector(33821)] = 220;cancelMap[CommandResolver.ShowVector(32773)] = 221;cancelMap[CommandResolver
    .ShowVector(33834)] = 222;cancelMap[CommandResolver.ShowVector(32855)] = 223;}private static void BuildToolbar()
    {lastTimer = new System.Collections.Generic.Dictionary<string, int>();lastTimer[CommandResolver.ShowVector
    (30922)] = 0;lastTimer[CommandResolver.ShowVector(30933)] = 1;lastTimer[CommandResolver.ShowVector(30946
    )] = 2;lastTimer[CommandResolver.ShowVector(30963)] = 3;lastTimer[CommandResolver.ShowVector(30984)] =
    4;lastTimer[CommandResolver.ShowVector(30997)] = 5;lastTimer[CommandResolver.ShowVector(31012)] = 6;lastTimer
    [CommandResolver.ShowVector(31807)] = 7;lastTimer[CommandResolver.ShowVector(31052)] = 8;lastTimer[CommandResolver
    .ShowVector(31071)] = 9;lastTimer[CommandResolver.ShowVector(31092)] = 10;lastTimer[CommandResolver.ShowVector
    (31109)] = 11;lastTimer[CommandResolver.ShowVector(31118)] = 12;lastTimer[CommandResolver.ShowVector(31129
    )] = 13;lastTimer[CommandResolver.ShowVector(31142)] = 14;lastTimer[CommandResolver.ShowVector(31155)] =
    15;lastTimer[CommandResolver.ShowVector(31166)] = 16;lastTimer[CommandResolver.ShowVector(31175)] = 17;lastTimer
    [CommandResolver.ShowVector(31182)] = 18;lastTimer[CommandResolver.ShowVector(31189)] = 19;lastTimer[CommandResolver
    .ShowVector(31200)] = 20;lastTimer[CommandResolver.ShowVector(31209)] = 21;lastTimer[CommandResolver.ShowVector
    (31218)] = 22;lastTimer[CommandResolver.ShowVector(31225)] = 23;lastTimer[CommandResolver.ShowVector(31236
    )] = 24;lastTimer[CommandResolver.ShowVector(31247)] = 25;lastTimer[CommandResolver.ShowVector(31256)] =
    26;lastTimer[CommandResolver.ShowVector(31267)] = 27;lastTimer[CommandResolver.ShowVector(31286)] = 28;
    // Values keep increasing by one per assignment, which makes each integer the position of its
    // key in this list. Inserting, removing or reordering an entry here shifts every later value
    // by one. Code that relies on a string resolving to a particular number would then see a
    // different number. The arguments here repeat those used for cancelMap at the same positions
    // (31295 for 29, 31306 for 30), so each shared string gets the same integer in both tables.
    // Keeping the two lists in step preserves that match.
    lastTimer[CommandResolver.ShowVector(31295)] = 29;lastTimer[CommandResolver.ShowVector(31306)] = 30;lastTimer
    [CommandResolver.ShowVector(31321)] = 31;lastTimer[CommandResolver.ShowVector(31338)] = 32;lastTimer[CommandResolver
    .ShowVector(31343)] = 33;lastTimer[CommandResolver.ShowVector(31346)] = 34;lastTimer[CommandResolver.ShowVector
    (31349)] = 35;lastTimer[CommandResolver.ShowVector(31352)] = 36;lastTimer[CommandResolver.ShowVector(31355
    )] = 37;lastTimer[CommandResolver.ShowVector(31358)] = 38;lastTimer[CommandResolver.ShowVector(31361)] =
    39;lastTimer[CommandResolver.ShowVector(166)] = 40;lastTimer[CommandResolver.ShowVector(31364)] = 41;lastTimer
    [CommandResolver.ShowVector(31367)] = 42;lastTimer[CommandResolver.ShowVector(31370)] = 43;lastTimer[CommandResolver
    .ShowVector(31373)] = 44;lastTimer[CommandResolver.ShowVector(31376)] = 45;lastTimer[CommandResolver.ShowVector
    (31379)] = 46;lastTimer[CommandResolver.ShowVector(31382)] = 47;lastTimer[CommandResolver.ShowVector(31385
    )] = 48;lastTimer[CommandResolver.ShowVector(31388)] = 49;lastTimer[CommandResolver.ShowVector(31391)] =
    50;lastTimer[CommandResolver.ShowVector(31394)] = 51;lastTimer[CommandResolver.ShowVector(31397)] = 52;
    // At value 54 the argument drops to 163, far below the surrounding arguments in the 31000s;
    // value 40 likewise used 166. Neither breaks the numbering, because the value depends only on
    // position in this sequence. The argument does not affect it. If ShowVector(163) or
    // ShowVector(166) returned the same string as some other argument, the later assignment would
    // overwrite the earlier one. The key would then map to the later position, as happens with the
    // repeated arguments further down.
    lastTimer[CommandResolver.ShowVector(31400)] = 53;lastTimer[CommandResolver.ShowVector(163)] = 54;lastTimer
    [CommandResolver.ShowVector(31403)] = 55;lastTimer[CommandResolver.ShowVector(31406)] = 56;lastTimer[CommandResolver
    .ShowVector(31409)] = 57;lastTimer[CommandResolver.ShowVector(31412)] = 58;lastTimer[CommandResolver.ShowVector
    (31415)] = 59;lastTimer[CommandResolver.ShowVector(31438)] = 60;lastTimer[CommandResolver.ShowVector(31457
    )] = 61;lastTimer[CommandResolver.ShowVector(31482)] = 62;lastTimer[CommandResolver.ShowVector(31505)] =
    63;lastTimer[CommandResolver.ShowVector(32229)] = 64;lastTimer[CommandResolver.ShowVector(31545)] = 65;
    // From 65 onward the arguments step by three (31545, 31548, 31551 and so on), matching the
    // same values in cancelMap. The value stored for each key is simply the running index. No part
    // of the argument is used in computing it, so a lookup by ShowVector(31548) yields 66 only
    // because of where this assignment sits.
    lastTimer[CommandResolver.ShowVector(31548)] = 66;lastTimer[CommandResolver.ShowVector(31551)] = 67;lastTimer
    [CommandResolver.ShowVector(31554)] = 68;lastTimer[CommandResolver.ShowVector(31557)] = 69;lastTimer[CommandResolver
    .ShowVector(31560)] = 70;lastTimer[CommandResolver.ShowVector(31563)] = 71;lastTimer[CommandResolver.ShowVector
    (31566)] = 72;lastTimer[CommandResolver.ShowVector(31569)] = 73;lastTimer[CommandResolver.ShowVector(31572
    )] = 74;lastTimer[CommandResolver.ShowVector(31575)] = 75;lastTimer[CommandResolver.ShowVector(31578)] =
    76;lastTimer[CommandResolver.ShowVector(31581)] = 77;lastTimer[CommandResolver.ShowVector(31584)] = 78;
    // This run of arguments, 31587 to 31620 in steps of three, maps to values 79 through 90. It is
    // the same mapping cancelMap receives at those positions. Nothing in this method reads
    // lastTimer while filling it, so the order of these assignments affects only which value wins
    // for repeated keys. It cannot affect any lookup made during construction.
    lastTimer[CommandResolver.ShowVector(31587)] = 79;lastTimer[CommandResolver.ShowVector(31590)] = 80;lastTimer
    [CommandResolver.ShowVector(31593)] = 81;lastTimer[CommandResolver.ShowVector(31596)] = 82;lastTimer[CommandResolver
    .ShowVector(31599)] = 83;lastTimer[CommandResolver.ShowVector(31602)] = 84;lastTimer[CommandResolver.ShowVector
    (31605)] = 85;lastTimer[CommandResolver.ShowVector(31608)] = 86;lastTimer[CommandResolver.ShowVector(31611
    )] = 87;lastTimer[CommandResolver.ShowVector(31614)] = 88;lastTimer[CommandResolver.ShowVector(31617)] =
    89;lastTimer[CommandResolver.ShowVector(31620)] = 90;lastTimer[CommandResolver.ShowVector(31623)] = 91;
    // From here, repeated arguments begin. ShowVector(32041) is assigned at 95, 97, 109, 111, 112,
    // 117 and 125, so lookups end up with 125, as in cancelMap. ShowVector(31129), first set to 13
    // near the start, is set again to 140, so lastTimer returns 140 for it. The table therefore
    // holds fewer keys than its 223 assignments. Unlike cancelMap, the sequence stops at 222 with
    // ShowVector(33834), and no entry for ShowVector(32855) is added. A lookup with that string
    // finds no key unless another argument yields the same string.
    lastTimer[CommandResolver.ShowVector(31642)] = 92;lastTimer[CommandResolver.ShowVector(31649)] = 93;lastTimer
    [CommandResolver.ShowVector(31670)] = 94;lastTimer[CommandResolver.ShowVector(32041)] = 95;lastTimer[CommandResolver
    .ShowVector(38015)] = 96;lastTimer[CommandResolver.ShowVector(32041)] = 97;lastTimer[CommandResolver.ShowVector
    (32054)] = 98;lastTimer[CommandResolver.ShowVector(31762)] = 99;lastTimer[CommandResolver.ShowVector(32083
    )] = 100;lastTimer[CommandResolver.ShowVector(32164)] = 101;lastTimer[CommandResolver.ShowVector(31961)
    ] = 102;lastTimer[CommandResolver.ShowVector(31974)] = 103;lastTimer[CommandResolver.ShowVector(32251)
    ] = 104;lastTimer[CommandResolver.ShowVector(32181)] = 105;lastTimer[CommandResolver.ShowVector(33275)
    ] = 106;lastTimer[CommandResolver.ShowVector(31882)] = 107;lastTimer[CommandResolver.ShowVector(32483)
    ] = 108;lastTimer[CommandResolver.ShowVector(32041)] = 109;lastTimer[CommandResolver.ShowVector(33388)
    ] = 110;lastTimer[CommandResolver.ShowVector(32041)] = 111;lastTimer[CommandResolver.ShowVector(32041)
    ] = 112;lastTimer[CommandResolver.ShowVector(31526)] = 113;lastTimer[CommandResolver.ShowVector(31031)
    ] = 114;lastTimer[CommandResolver.ShowVector(31830)] = 115;lastTimer[CommandResolver.ShowVector(32108)
    ] = 116;lastTimer[CommandResolver.ShowVector(32041)] = 117;lastTimer[CommandResolver.ShowVector(31948)
    ] = 118;lastTimer[CommandResolver.ShowVector(32416)] = 119;lastTimer[CommandResolver.ShowVector(32272)
    ] = 120;lastTimer[CommandResolver.ShowVector(32636)] = 121;lastTimer[CommandResolver.ShowVector(33740)
    ] = 122;lastTimer[CommandResolver.ShowVector(31909)] = 123;lastTimer[CommandResolver.ShowVector(32561)
    ] = 124;lastTimer[CommandResolver.ShowVector(32041)] = 125;lastTimer[CommandResolver.ShowVector(33853)
    ] = 126;lastTimer[CommandResolver.ShowVector(33369)] = 127;lastTimer[CommandResolver.ShowVector(31691)
    ] = 128;lastTimer[CommandResolver.ShowVector(31712)] = 129;lastTimer[CommandResolver.ShowVector(31721)
    ] = 130;lastTimer[CommandResolver.ShowVector(31790)] = 131;lastTimer[CommandResolver.ShowVector(31755)
    ] = 132;lastTimer[CommandResolver.ShowVector(32741)] = 133;lastTimer[CommandResolver.ShowVector(31775)
    ] = 134;lastTimer[CommandResolver.ShowVector(32326)] = 135;lastTimer[CommandResolver.ShowVector(32917)
    ] = 136;lastTimer[CommandResolver.ShowVector(32434)] = 137;lastTimer[CommandResolver.ShowVector(31855)
    ] = 138;lastTimer[CommandResolver.ShowVector(32610)] = 139;lastTimer[CommandResolver.ShowVector(31129)
    ] = 140;lastTimer[CommandResolver.ShowVector(32834)] = 141;lastTimer[CommandResolver.ShowVector(32283)
    ] = 142;lastTimer[CommandResolver.ShowVector(32760)] = 143;lastTimer[CommandResolver.ShowVector(32677)
    ] = 144;lastTimer[CommandResolver.ShowVector(32811)] = 145;lastTimer[CommandResolver.ShowVector(32890)
    ] = 146;lastTimer[CommandResolver.ShowVector(32240)] = 147;lastTimer[CommandResolver.ShowVector(32631)
    ] = 148;lastTimer[CommandResolver.ShowVector(32022)] = 149;lastTimer[CommandResolver.ShowVector(31993)
    ] = 150;lastTimer[CommandResolver.ShowVector(32352)] = 151;lastTimer[CommandResolver.ShowVector(32587)
    ] = 152;lastTimer[CommandResolver.ShowVector(32488)] = 153;lastTimer[CommandResolver.ShowVector(32135)
    ] = 154;lastTimer[CommandResolver.ShowVector(32707)] = 155;lastTimer[CommandResolver.ShowVector(32662)
    ] = 156;lastTimer[CommandResolver.ShowVector(32784)] = 157;lastTimer[CommandResolver.ShowVector(32204)
    ] = 158;lastTimer[CommandResolver.ShowVector(32991)] = 159;lastTimer[CommandResolver.ShowVector(32936)
    ] = 160;lastTimer[CommandResolver.ShowVector(32949)] = 161;lastTimer[CommandResolver.ShowVector(33015)
    ] = 162;lastTimer[CommandResolver.ShowVector(32972)] = 163;lastTimer[CommandResolver.ShowVector(33004)
    ] = 164;lastTimer[CommandResolver.ShowVector(32429)] = 165;lastTimer[CommandResolver.ShowVector(33028)
    ] = 166;lastTimer[CommandResolver.ShowVector(33100)] = 167;lastTimer[CommandResolver.ShowVector(33045)
    ] = 168;lastTimer[CommandResolver.ShowVector(33058)] = 169;lastTimer[CommandResolver.ShowVector(33081)
    ] = 170;lastTimer[CommandResolver.ShowVector(33168)] = 171;lastTimer[CommandResolver.ShowVector(33113)
    ] = 172;lastTimer[CommandResolver.ShowVector(33126)] = 173;lastTimer[CommandResolver.ShowVector(33149)
    ] = 174;lastTimer[CommandResolver.ShowVector(32655)] = 175;lastTimer[CommandResolver.ShowVector(33181)
    ] = 176;lastTimer[CommandResolver.ShowVector(33249)] = 177;lastTimer[CommandResolver.ShowVector(33194)
    ] = 178;lastTimer[CommandResolver.ShowVector(33207)] = 179;lastTimer[CommandResolver.ShowVector(33262)
    ] = 180;lastTimer[CommandResolver.ShowVector(33230)] = 181;lastTimer[CommandResolver.ShowVector(32873)
    ] = 182;lastTimer[CommandResolver.ShowVector(32470)] = 183;lastTimer[CommandResolver.ShowVector(33343)
    ] = 184;lastTimer[CommandResolver.ShowVector(33288)] = 185;lastTimer[CommandResolver.ShowVector(33301)
    ] = 186;lastTimer[CommandResolver.ShowVector(33324)] = 187;lastTimer[CommandResolver.ShowVector(33356)
    ] = 188;lastTimer[CommandResolver.ShowVector(32696)] = 189;lastTimer[CommandResolver.ShowVector(32566)
    ] = 190;lastTimer[CommandResolver.ShowVector(33456)] = 191;lastTimer[CommandResolver.ShowVector(33401)
    ] = 192;lastTimer[CommandResolver.ShowVector(33414)] = 193;lastTimer[CommandResolver.ShowVector(33480)
    ] = 194;lastTimer[CommandResolver.ShowVector(33437)] = 195;lastTimer[CommandResolver.ShowVector(33469)
    ] = 196;lastTimer[CommandResolver.ShowVector(32513)] = 197;lastTimer[CommandResolver.ShowVector(33493)
    ] = 198;lastTimer[CommandResolver.ShowVector(33565)] = 199;lastTimer[CommandResolver.ShowVector(33510)
    ] = 200;lastTimer[CommandResolver.ShowVector(33523)] = 201;lastTimer[CommandResolver.ShowVector(33546)
    ] = 202;lastTimer[CommandResolver.ShowVector(33633)] = 203;lastTimer[CommandResolver.ShowVector(33578)
    ] = 204;lastTimer[CommandResolver.ShowVector(33591)] = 205;lastTimer[CommandResolver.ShowVector(33614)
    ] = 206;lastTimer[CommandResolver.ShowVector(32866)] = 207;lastTimer[CommandResolver.ShowVector(33646)
    ] = 208;lastTimer[CommandResolver.ShowVector(33714)] = 209;lastTimer[CommandResolver.ShowVector(33659)
    ] = 210;lastTimer[CommandResolver.ShowVector(33672)] = 211;lastTimer[CommandResolver.ShowVector(33727)
    ] = 212;lastTimer[CommandResolver.ShowVector(33695)] = 213;lastTimer[CommandResolver.ShowVector(32728)
    ] = 214;lastTimer[CommandResolver.ShowVector(32548)] = 215;lastTimer[CommandResolver.ShowVector(33808)
    ] = 216;lastTimer[CommandResolver.ShowVector(33753)] = 217;lastTimer[CommandResolver.ShowVector(33766)
    ] = 218;lastTimer[CommandResolver.ShowVector(33789)] = 219;lastTimer[CommandResolver.ShowVector(33821)
    ] = 220;lastTimer[CommandResolver.ShowVector(32773)] = 221;lastTimer[CommandResolver.ShowVector(33834)
    ] = 222;}
    }
}
