/*
 * Fills one static table that maps the strings returned by TemplateDesigner.AllocateStore to the
 * integers 0 through 223, in the order the assignments are written. UpdateDialog is the only code
 * here that touches the table: it replaces the dictionary, then passes each integer argument to
 * AllocateStore and stores the result as a key whose value is that assignment's zero-based
 * position in the sequence. The table lives in a static field, so one copy is shared by every
 * instance of the class and by any code that reads it after UpdateDialog has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class ViewConverter:PluginOptions
    {
        /// <summary>
        /// Keys are whatever strings AllocateStore returns and values are the position codes 0 to
        /// 223. No comparer is passed to the constructor, so lookups use the default string
        /// equality, which is ordinal and case-sensitive: a key that differs only in letter case is
        /// a different key.
        /// </summary>
        static Dictionary<string,int> sessionMap;
        /// <summary>
        /// Each call rebuilds the whole table and runs all 224 AllocateStore calls again, so
        /// calling it once and reusing the field costs less than calling it before every lookup.
        /// Because it takes no input, repeated calls produce the same table only if AllocateStore
        /// returns the same strings each time.
        /// </summary>
        static void UpdateDialog ()
        {
            // The new dictionary is stored in the field before any entry is added, so while the
            // method runs the field already points at a partly filled table. If AllocateStore
            // throws, or returns null (the dictionary indexer rejects a null key with
            // ArgumentNullException), the method stops and the field keeps only the entries added
            // so far. Code that still holds a reference to the previous dictionary keeps seeing
            // the old contents.
            sessionMap = new Dictionary<string, int> ();
// Every entry is written with the indexer setter rather than Add, so a key that is already present
// is overwritten with the new value instead of raising ArgumentException. When two lines yield
// equal strings, the one written later decides the stored value.
sessionMap[TemplateDesigner.AllocateStore(30922)]=0;
sessionMap[TemplateDesigner.AllocateStore(30933)]=1;
sessionMap[TemplateDesigner.AllocateStore(30946)]=2;
sessionMap[TemplateDesigner.AllocateStore(30963)]=3;
sessionMap[TemplateDesigner.AllocateStore(30984)]=4;
sessionMap[TemplateDesigner.AllocateStore(30997)]=5;
sessionMap[TemplateDesigner.AllocateStore(31012)]=6;
sessionMap[TemplateDesigner.AllocateStore(31807)]=7;
sessionMap[TemplateDesigner.AllocateStore(31052)]=8;
sessionMap[TemplateDesigner.AllocateStore(31071)]=9;
sessionMap[TemplateDesigner.AllocateStore(31092)]=10;
sessionMap[TemplateDesigner.AllocateStore(31109)]=11;
sessionMap[TemplateDesigner.AllocateStore(31118)]=12;
sessionMap[TemplateDesigner.AllocateStore(31129)]=13;
sessionMap[TemplateDesigner.AllocateStore(31142)]=14;
sessionMap[TemplateDesigner.AllocateStore(31155)]=15;
sessionMap[TemplateDesigner.AllocateStore(31166)]=16;
sessionMap[TemplateDesigner.AllocateStore(31175)]=17;
sessionMap[TemplateDesigner.AllocateStore(31182)]=18;
sessionMap[TemplateDesigner.AllocateStore(31189)]=19;
sessionMap[TemplateDesigner.AllocateStore(31200)]=20;
sessionMap[TemplateDesigner.AllocateStore(31209)]=21;
sessionMap[TemplateDesigner.AllocateStore(31218)]=22;
sessionMap[TemplateDesigner.AllocateStore(31225)]=23;
sessionMap[TemplateDesigner.AllocateStore(31236)]=24;
sessionMap[TemplateDesigner.AllocateStore(31247)]=25;
sessionMap[TemplateDesigner.AllocateStore(31256)]=26;
sessionMap[TemplateDesigner.AllocateStore(31267)]=27;
sessionMap[TemplateDesigner.AllocateStore(31286)]=28;
sessionMap[TemplateDesigner.AllocateStore(31295)]=29;
sessionMap[TemplateDesigner.AllocateStore(31306)]=30;
sessionMap[TemplateDesigner.AllocateStore(31321)]=31;
sessionMap[TemplateDesigner.AllocateStore(31338)]=32;
sessionMap[TemplateDesigner.AllocateStore(31343)]=33;
sessionMap[TemplateDesigner.AllocateStore(31346)]=34;
sessionMap[TemplateDesigner.AllocateStore(31349)]=35;
sessionMap[TemplateDesigner.AllocateStore(31352)]=36;
sessionMap[TemplateDesigner.AllocateStore(31355)]=37;
sessionMap[TemplateDesigner.AllocateStore(31358)]=38;
sessionMap[TemplateDesigner.AllocateStore(31361)]=39;
// The argument here is far below its neighbours, but only the order of the lines sets the value.
// AllocateStore(166) is stored with 40 because it is the forty-first assignment, not because of
// the size of its argument.
sessionMap[TemplateDesigner.AllocateStore(166)]=40;
sessionMap[TemplateDesigner.AllocateStore(31364)]=41;
sessionMap[TemplateDesigner.AllocateStore(31367)]=42;
sessionMap[TemplateDesigner.AllocateStore(31370)]=43;
sessionMap[TemplateDesigner.AllocateStore(31373)]=44;
sessionMap[TemplateDesigner.AllocateStore(31376)]=45;
sessionMap[TemplateDesigner.AllocateStore(31379)]=46;
sessionMap[TemplateDesigner.AllocateStore(31382)]=47;
sessionMap[TemplateDesigner.AllocateStore(31385)]=48;
sessionMap[TemplateDesigner.AllocateStore(31388)]=49;
sessionMap[TemplateDesigner.AllocateStore(31391)]=50;
sessionMap[TemplateDesigner.AllocateStore(31394)]=51;
sessionMap[TemplateDesigner.AllocateStore(31397)]=52;
sessionMap[TemplateDesigner.AllocateStore(31400)]=53;
// The same holds here: AllocateStore(163) gets 54 because of its place in the sequence, even
// though the arguments around it run upward in steps of three.
sessionMap[TemplateDesigner.AllocateStore(163)]=54;
sessionMap[TemplateDesigner.AllocateStore(31403)]=55;
sessionMap[TemplateDesigner.AllocateStore(31406)]=56;
sessionMap[TemplateDesigner.AllocateStore(31409)]=57;
sessionMap[TemplateDesigner.AllocateStore(31412)]=58;
sessionMap[TemplateDesigner.AllocateStore(31415)]=59;
sessionMap[TemplateDesigner.AllocateStore(31438)]=60;
sessionMap[TemplateDesigner.AllocateStore(31457)]=61;
sessionMap[TemplateDesigner.AllocateStore(31482)]=62;
sessionMap[TemplateDesigner.AllocateStore(31505)]=63;
sessionMap[TemplateDesigner.AllocateStore(32229)]=64;
sessionMap[TemplateDesigner.AllocateStore(31545)]=65;
sessionMap[TemplateDesigner.AllocateStore(31548)]=66;
sessionMap[TemplateDesigner.AllocateStore(31551)]=67;
sessionMap[TemplateDesigner.AllocateStore(31554)]=68;
sessionMap[TemplateDesigner.AllocateStore(31557)]=69;
sessionMap[TemplateDesigner.AllocateStore(31560)]=70;
sessionMap[TemplateDesigner.AllocateStore(31563)]=71;
sessionMap[TemplateDesigner.AllocateStore(31566)]=72;
sessionMap[TemplateDesigner.AllocateStore(31569)]=73;
sessionMap[TemplateDesigner.AllocateStore(31572)]=74;
sessionMap[TemplateDesigner.AllocateStore(31575)]=75;
sessionMap[TemplateDesigner.AllocateStore(31578)]=76;
sessionMap[TemplateDesigner.AllocateStore(31581)]=77;
sessionMap[TemplateDesigner.AllocateStore(31584)]=78;
sessionMap[TemplateDesigner.AllocateStore(31587)]=79;
sessionMap[TemplateDesigner.AllocateStore(31590)]=80;
sessionMap[TemplateDesigner.AllocateStore(31593)]=81;
sessionMap[TemplateDesigner.AllocateStore(31596)]=82;
sessionMap[TemplateDesigner.AllocateStore(31599)]=83;
sessionMap[TemplateDesigner.AllocateStore(31602)]=84;
sessionMap[TemplateDesigner.AllocateStore(31605)]=85;
sessionMap[TemplateDesigner.AllocateStore(31608)]=86;
sessionMap[TemplateDesigner.AllocateStore(31611)]=87;
sessionMap[TemplateDesigner.AllocateStore(31614)]=88;
sessionMap[TemplateDesigner.AllocateStore(31617)]=89;
sessionMap[TemplateDesigner.AllocateStore(31620)]=90;
sessionMap[TemplateDesigner.AllocateStore(31623)]=91;
sessionMap[TemplateDesigner.AllocateStore(31642)]=92;
sessionMap[TemplateDesigner.AllocateStore(31649)]=93;
sessionMap[TemplateDesigner.AllocateStore(31670)]=94;
// Argument 32041 is passed seven times, with the values 95, 97, 109, 111, 112, 117 and 125. If
// AllocateStore returns equal strings for equal arguments, each later write replaces the earlier
// one. Only 125 then survives under that key, and the dictionary ends up with fewer than 224
// entries.
sessionMap[TemplateDesigner.AllocateStore(32041)]=95;
// From about this point the arguments no longer rise with the values, so the lines cannot be
// sorted by argument without changing results. Reordering them changes which value a repeated key
// keeps.
sessionMap[TemplateDesigner.AllocateStore(38015)]=96;
// This is the second write with argument 32041. Under equal strings it replaces the 95 stored two
// lines earlier with 97, and the dictionary stays silent about it.
sessionMap[TemplateDesigner.AllocateStore(32041)]=97;
sessionMap[TemplateDesigner.AllocateStore(32054)]=98;
sessionMap[TemplateDesigner.AllocateStore(31762)]=99;
sessionMap[TemplateDesigner.AllocateStore(32083)]=100;
sessionMap[TemplateDesigner.AllocateStore(32164)]=101;
sessionMap[TemplateDesigner.AllocateStore(31961)]=102;
sessionMap[TemplateDesigner.AllocateStore(31974)]=103;
sessionMap[TemplateDesigner.AllocateStore(32251)]=104;
sessionMap[TemplateDesigner.AllocateStore(32181)]=105;
sessionMap[TemplateDesigner.AllocateStore(33275)]=106;
sessionMap[TemplateDesigner.AllocateStore(31882)]=107;
sessionMap[TemplateDesigner.AllocateStore(32483)]=108;
// This is the third use of 32041. Under equal strings the entry now holds 109, and the next two
// lines raise it to 111 and then 112.
sessionMap[TemplateDesigner.AllocateStore(32041)]=109;
sessionMap[TemplateDesigner.AllocateStore(33388)]=110;
sessionMap[TemplateDesigner.AllocateStore(32041)]=111;
sessionMap[TemplateDesigner.AllocateStore(32041)]=112;
sessionMap[TemplateDesigner.AllocateStore(31526)]=113;
sessionMap[TemplateDesigner.AllocateStore(31031)]=114;
sessionMap[TemplateDesigner.AllocateStore(31830)]=115;
sessionMap[TemplateDesigner.AllocateStore(32108)]=116;
sessionMap[TemplateDesigner.AllocateStore(32041)]=117;
sessionMap[TemplateDesigner.AllocateStore(31948)]=118;
sessionMap[TemplateDesigner.AllocateStore(32416)]=119;
sessionMap[TemplateDesigner.AllocateStore(32272)]=120;
sessionMap[TemplateDesigner.AllocateStore(32636)]=121;
sessionMap[TemplateDesigner.AllocateStore(33740)]=122;
sessionMap[TemplateDesigner.AllocateStore(31909)]=123;
sessionMap[TemplateDesigner.AllocateStore(32561)]=124;
// This is the last assignment that passes 32041, so if equal arguments give equal keys, 125 is the
// value a lookup of that string returns once the method finishes.
sessionMap[TemplateDesigner.AllocateStore(32041)]=125;
sessionMap[TemplateDesigner.AllocateStore(33853)]=126;
sessionMap[TemplateDesigner.AllocateStore(33369)]=127;
sessionMap[TemplateDesigner.AllocateStore(31691)]=128;
sessionMap[TemplateDesigner.AllocateStore(31712)]=129;
sessionMap[TemplateDesigner.AllocateStore(31721)]=130;
sessionMap[TemplateDesigner.AllocateStore(31790)]=131;
sessionMap[TemplateDesigner.AllocateStore(31755)]=132;
sessionMap[TemplateDesigner.AllocateStore(32741)]=133;
sessionMap[TemplateDesigner.AllocateStore(31775)]=134;
sessionMap[TemplateDesigner.AllocateStore(32326)]=135;
sessionMap[TemplateDesigner.AllocateStore(32917)]=136;
sessionMap[TemplateDesigner.AllocateStore(32434)]=137;
sessionMap[TemplateDesigner.AllocateStore(31855)]=138;
sessionMap[TemplateDesigner.AllocateStore(32610)]=139;
// Argument 31129 was also used for value 13. Under the same equal-string condition, this later
// write replaces 13 with 140, so no key would map to 13 after the method completes.
sessionMap[TemplateDesigner.AllocateStore(31129)]=140;
sessionMap[TemplateDesigner.AllocateStore(32834)]=141;
sessionMap[TemplateDesigner.AllocateStore(32283)]=142;
sessionMap[TemplateDesigner.AllocateStore(32760)]=143;
sessionMap[TemplateDesigner.AllocateStore(32677)]=144;
sessionMap[TemplateDesigner.AllocateStore(32811)]=145;
sessionMap[TemplateDesigner.AllocateStore(32890)]=146;
sessionMap[TemplateDesigner.AllocateStore(32240)]=147;
sessionMap[TemplateDesigner.AllocateStore(32631)]=148;
sessionMap[TemplateDesigner.AllocateStore(32022)]=149;
sessionMap[TemplateDesigner.AllocateStore(31993)]=150;
sessionMap[TemplateDesigner.AllocateStore(32352)]=151;
sessionMap[TemplateDesigner.AllocateStore(32587)]=152;
sessionMap[TemplateDesigner.AllocateStore(32488)]=153;
sessionMap[TemplateDesigner.AllocateStore(32135)]=154;
sessionMap[TemplateDesigner.AllocateStore(32707)]=155;
sessionMap[TemplateDesigner.AllocateStore(32662)]=156;
sessionMap[TemplateDesigner.AllocateStore(32784)]=157;
sessionMap[TemplateDesigner.AllocateStore(32204)]=158;
sessionMap[TemplateDesigner.AllocateStore(32991)]=159;
sessionMap[TemplateDesigner.AllocateStore(32936)]=160;
sessionMap[TemplateDesigner.AllocateStore(32949)]=161;
sessionMap[TemplateDesigner.AllocateStore(33015)]=162;
sessionMap[TemplateDesigner.AllocateStore(32972)]=163;
sessionMap[TemplateDesigner.AllocateStore(33004)]=164;
sessionMap[TemplateDesigner.AllocateStore(32429)]=165;
sessionMap[TemplateDesigner.AllocateStore(33028)]=166;
sessionMap[TemplateDesigner.AllocateStore(33100)]=167;
sessionMap[TemplateDesigner.AllocateStore(33045)]=168;
sessionMap[TemplateDesigner.AllocateStore(33058)]=169;
sessionMap[TemplateDesigner.AllocateStore(33081)]=170;
sessionMap[TemplateDesigner.AllocateStore(33168)]=171;
sessionMap[TemplateDesigner.AllocateStore(33113)]=172;
sessionMap[TemplateDesigner.AllocateStore(33126)]=173;
sessionMap[TemplateDesigner.AllocateStore(33149)]=174;
sessionMap[TemplateDesigner.AllocateStore(32655)]=175;
sessionMap[TemplateDesigner.AllocateStore(33181)]=176;
sessionMap[TemplateDesigner.AllocateStore(33249)]=177;
sessionMap[TemplateDesigner.AllocateStore(33194)]=178;
sessionMap[TemplateDesigner.AllocateStore(33207)]=179;
sessionMap[TemplateDesigner.AllocateStore(33262)]=180;
sessionMap[TemplateDesigner.AllocateStore(33230)]=181;
sessionMap[TemplateDesigner.AllocateStore(32873)]=182;
sessionMap[TemplateDesigner.AllocateStore(32470)]=183;
sessionMap[TemplateDesigner.AllocateStore(33343)]=184;
sessionMap[TemplateDesigner.AllocateStore(33288)]=185;
sessionMap[TemplateDesigner.AllocateStore(33301)]=186;
sessionMap[TemplateDesigner.AllocateStore(33324)]=187;
sessionMap[TemplateDesigner.AllocateStore(33356)]=188;
sessionMap[TemplateDesigner.AllocateStore(32696)]=189;
sessionMap[TemplateDesigner.AllocateStore(32566)]=190;
sessionMap[TemplateDesigner.AllocateStore(33456)]=191;
sessionMap[TemplateDesigner.AllocateStore(33401)]=192;
sessionMap[TemplateDesigner.AllocateStore(33414)]=193;
sessionMap[TemplateDesigner.AllocateStore(33480)]=194;
sessionMap[TemplateDesigner.AllocateStore(33437)]=195;
sessionMap[TemplateDesigner.AllocateStore(33469)]=196;
sessionMap[TemplateDesigner.AllocateStore(32513)]=197;
sessionMap[TemplateDesigner.AllocateStore(33493)]=198;
sessionMap[TemplateDesigner.AllocateStore(33565)]=199;
sessionMap[TemplateDesigner.AllocateStore(33510)]=200;
sessionMap[TemplateDesigner.AllocateStore(33523)]=201;
sessionMap[TemplateDesigner.AllocateStore(33546)]=202;
sessionMap[TemplateDesigner.AllocateStore(33633)]=203;
sessionMap[TemplateDesigner.AllocateStore(33578)]=204;
sessionMap[TemplateDesigner.AllocateStore(33591)]=205;
sessionMap[TemplateDesigner.AllocateStore(33614)]=206;
sessionMap[TemplateDesigner.AllocateStore(32866)]=207;
sessionMap[TemplateDesigner.AllocateStore(33646)]=208;
sessionMap[TemplateDesigner.AllocateStore(33714)]=209;
sessionMap[TemplateDesigner.AllocateStore(33659)]=210;
sessionMap[TemplateDesigner.AllocateStore(33672)]=211;
sessionMap[TemplateDesigner.AllocateStore(33727)]=212;
sessionMap[TemplateDesigner.AllocateStore(33695)]=213;
sessionMap[TemplateDesigner.AllocateStore(32728)]=214;
sessionMap[TemplateDesigner.AllocateStore(32548)]=215;
sessionMap[TemplateDesigner.AllocateStore(33808)]=216;
sessionMap[TemplateDesigner.AllocateStore(33753)]=217;
sessionMap[TemplateDesigner.AllocateStore(33766)]=218;
sessionMap[TemplateDesigner.AllocateStore(33789)]=219;
sessionMap[TemplateDesigner.AllocateStore(33821)]=220;
sessionMap[TemplateDesigner.AllocateStore(32773)]=221;
sessionMap[TemplateDesigner.AllocateStore(33834)]=222;
// This final write completes the table, with 223 as the highest code. A caller can treat the table
// as complete only after UpdateDialog returns, because until then the field refers to a dictionary
// that is still being filled.
sessionMap[TemplateDesigner.AllocateStore(32855)]=223;
        }
    }
}
