/*
 * Turns a font name into per-font lookup tables and answers glyph questions from them. OrderBitmap
 * reduces a name to the first entry of the namesCount group that contains it, or to a default
 * name. PrintTreeNode and JoinBitmap branch on that result to pick a glyph-name dictionary plus
 * either a byte table or a width array, all held in static fields. PrintTreeNode stores its pick
 * in nameMap and fontCollection and builds a single encoding record, so it must run before
 * ConnectEmulator. ConnectEmulator maps a code below 256 through containerPosition to a glyph
 * name, then to an index, then to bytes. RemoveGroup fills one of those dictionaries,
 * filterInstance, with glyph names keyed to consecutive indices.
 */
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.Text;

namespace SeldaZo
{
    /// <summary>
    /// Резолвит шрифты по имени шрифта(для шрифтов со стандартными шрифтами без вложения),
    /// по типу стандартного шрифта.
    /// </summary>
    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Заполняет карту имён глифов.
        /// </summary>
        private static void RemoveGroup()
        {
            // Replaces any previous dictionary, so calling RemoveGroup again rebuilds the map from
            // scratch rather than adding to it. Each name's value is a position in the arrays
            // paired with filterInstance: nodeList in PrintTreeNode and previousKeywords in
            // JoinBitmap.
            filterInstance = new Dictionary<string, int>();
            // Indexer assignment adds a key or overwrites an existing one, so if two calls return
            // the same name, lookups see the later, higher index.
            filterInstance[CommandResolver.OrderProcess(31891)]=0;
filterInstance[CommandResolver.OrderProcess(31902)]=1;
filterInstance[CommandResolver.OrderProcess(31915)]=2;
filterInstance[CommandResolver.OrderProcess(31932)]=3;
filterInstance[CommandResolver.OrderProcess(31953)]=4;
filterInstance[CommandResolver.OrderProcess(31966)]=5;
filterInstance[CommandResolver.OrderProcess(31981)]=6;
filterInstance[CommandResolver.OrderProcess(32770)]=7;
filterInstance[CommandResolver.OrderProcess(32021)]=8;
filterInstance[CommandResolver.OrderProcess(32040)]=9;
filterInstance[CommandResolver.OrderProcess(32061)]=10;
filterInstance[CommandResolver.OrderProcess(32078)]=11;
filterInstance[CommandResolver.OrderProcess(32087)]=12;
filterInstance[CommandResolver.OrderProcess(32098)]=13;
filterInstance[CommandResolver.OrderProcess(32111)]=14;
filterInstance[CommandResolver.OrderProcess(32124)]=15;
filterInstance[CommandResolver.OrderProcess(32135)]=16;
filterInstance[CommandResolver.OrderProcess(32144)]=17;
filterInstance[CommandResolver.OrderProcess(32151)]=18;
filterInstance[CommandResolver.OrderProcess(32158)]=19;
filterInstance[CommandResolver.OrderProcess(32169)]=20;
filterInstance[CommandResolver.OrderProcess(32178)]=21;
filterInstance[CommandResolver.OrderProcess(32187)]=22;
filterInstance[CommandResolver.OrderProcess(32194)]=23;
filterInstance[CommandResolver.OrderProcess(32205)]=24;
filterInstance[CommandResolver.OrderProcess(32216)]=25;
filterInstance[CommandResolver.OrderProcess(32225)]=26;
filterInstance[CommandResolver.OrderProcess(32236)]=27;
filterInstance[CommandResolver.OrderProcess(32255)]=28;
filterInstance[CommandResolver.OrderProcess(32264)]=29;
filterInstance[CommandResolver.OrderProcess(32275)]=30;
filterInstance[CommandResolver.OrderProcess(32290)]=31;
filterInstance[CommandResolver.OrderProcess(32307)]=32;
filterInstance[CommandResolver.OrderProcess(32312)]=33;
filterInstance[CommandResolver.OrderProcess(32315)]=34;
filterInstance[CommandResolver.OrderProcess(32318)]=35;
filterInstance[CommandResolver.OrderProcess(32321)]=36;
filterInstance[CommandResolver.OrderProcess(32324)]=37;
filterInstance[CommandResolver.OrderProcess(32327)]=38;
filterInstance[CommandResolver.OrderProcess(32330)]=39;
filterInstance[CommandResolver.OrderProcess(166)]=40;
filterInstance[CommandResolver.OrderProcess(32333)]=41;
filterInstance[CommandResolver.OrderProcess(32336)]=42;
filterInstance[CommandResolver.OrderProcess(32339)]=43;
filterInstance[CommandResolver.OrderProcess(32342)]=44;
filterInstance[CommandResolver.OrderProcess(32345)]=45;
filterInstance[CommandResolver.OrderProcess(32348)]=46;
filterInstance[CommandResolver.OrderProcess(32351)]=47;
filterInstance[CommandResolver.OrderProcess(32354)]=48;
filterInstance[CommandResolver.OrderProcess(32357)]=49;
filterInstance[CommandResolver.OrderProcess(32360)]=50;
filterInstance[CommandResolver.OrderProcess(32363)]=51;
filterInstance[CommandResolver.OrderProcess(32366)]=52;
filterInstance[CommandResolver.OrderProcess(32369)]=53;
filterInstance[CommandResolver.OrderProcess(163)]=54;
filterInstance[CommandResolver.OrderProcess(32372)]=55;
filterInstance[CommandResolver.OrderProcess(32375)]=56;
filterInstance[CommandResolver.OrderProcess(32378)]=57;
filterInstance[CommandResolver.OrderProcess(32381)]=58;
filterInstance[CommandResolver.OrderProcess(32384)]=59;
filterInstance[CommandResolver.OrderProcess(32407)]=60;
filterInstance[CommandResolver.OrderProcess(32426)]=61;
filterInstance[CommandResolver.OrderProcess(32451)]=62;
filterInstance[CommandResolver.OrderProcess(32474)]=63;
filterInstance[CommandResolver.OrderProcess(33192)]=64;
filterInstance[CommandResolver.OrderProcess(32514)]=65;
filterInstance[CommandResolver.OrderProcess(32517)]=66;
filterInstance[CommandResolver.OrderProcess(32520)]=67;
filterInstance[CommandResolver.OrderProcess(30634)]=68;
filterInstance[CommandResolver.OrderProcess(32523)]=69;
filterInstance[CommandResolver.OrderProcess(32526)]=70;
filterInstance[CommandResolver.OrderProcess(31032)]=71;
filterInstance[CommandResolver.OrderProcess(32529)]=72;
filterInstance[CommandResolver.OrderProcess(32532)]=73;
filterInstance[CommandResolver.OrderProcess(32535)]=74;
filterInstance[CommandResolver.OrderProcess(32538)]=75;
filterInstance[CommandResolver.OrderProcess(32541)]=76;
filterInstance[CommandResolver.OrderProcess(32544)]=77;
filterInstance[CommandResolver.OrderProcess(32547)]=78;
filterInstance[CommandResolver.OrderProcess(32550)]=79;
filterInstance[CommandResolver.OrderProcess(32553)]=80;
filterInstance[CommandResolver.OrderProcess(32556)]=81;
filterInstance[CommandResolver.OrderProcess(32559)]=82;
filterInstance[CommandResolver.OrderProcess(32562)]=83;
filterInstance[CommandResolver.OrderProcess(32565)]=84;
filterInstance[CommandResolver.OrderProcess(32568)]=85;
filterInstance[CommandResolver.OrderProcess(32571)]=86;
filterInstance[CommandResolver.OrderProcess(32574)]=87;
filterInstance[CommandResolver.OrderProcess(32577)]=88;
filterInstance[CommandResolver.OrderProcess(32580)]=89;
filterInstance[CommandResolver.OrderProcess(32583)]=90;
filterInstance[CommandResolver.OrderProcess(32586)]=91;
filterInstance[CommandResolver.OrderProcess(32605)]=92;
filterInstance[CommandResolver.OrderProcess(32612)]=93;
filterInstance[CommandResolver.OrderProcess(32633)]=94;
filterInstance[CommandResolver.OrderProcess(33004)]=95;
filterInstance[CommandResolver.OrderProcess(38978)]=96;
// Same argument as the entry for 95; if OrderProcess yields the same string both times, this
// replaces 95 with 97. The later assignments with that argument (109, 111, 112, 117, 125) replace
// it again, leaving 125.
filterInstance[CommandResolver.OrderProcess(33004)]=97;
filterInstance[CommandResolver.OrderProcess(33017)]=98;
filterInstance[CommandResolver.OrderProcess(32725)]=99;
filterInstance[CommandResolver.OrderProcess(33046)]=100;
filterInstance[CommandResolver.OrderProcess(33127)]=101;
filterInstance[CommandResolver.OrderProcess(32924)]=102;
filterInstance[CommandResolver.OrderProcess(32937)]=103;
filterInstance[CommandResolver.OrderProcess(33214)]=104;
filterInstance[CommandResolver.OrderProcess(33144)]=105;
filterInstance[CommandResolver.OrderProcess(34238)]=106;
filterInstance[CommandResolver.OrderProcess(32845)]=107;
filterInstance[CommandResolver.OrderProcess(33446)]=108;
filterInstance[CommandResolver.OrderProcess(33004)]=109;
filterInstance[CommandResolver.OrderProcess(34351)]=110;
filterInstance[CommandResolver.OrderProcess(33004)]=111;
filterInstance[CommandResolver.OrderProcess(33004)]=112;
filterInstance[CommandResolver.OrderProcess(32495)]=113;
filterInstance[CommandResolver.OrderProcess(32000)]=114;
filterInstance[CommandResolver.OrderProcess(32793)]=115;
filterInstance[CommandResolver.OrderProcess(33071)]=116;
filterInstance[CommandResolver.OrderProcess(33004)]=117;
filterInstance[CommandResolver.OrderProcess(32911)]=118;
filterInstance[CommandResolver.OrderProcess(33379)]=119;
filterInstance[CommandResolver.OrderProcess(33235)]=120;
filterInstance[CommandResolver.OrderProcess(33599)]=121;
filterInstance[CommandResolver.OrderProcess(34703)]=122;
filterInstance[CommandResolver.OrderProcess(32872)]=123;
filterInstance[CommandResolver.OrderProcess(33524)]=124;
filterInstance[CommandResolver.OrderProcess(33004)]=125;
filterInstance[CommandResolver.OrderProcess(34816)]=126;
filterInstance[CommandResolver.OrderProcess(34332)]=127;
filterInstance[CommandResolver.OrderProcess(32654)]=128;
filterInstance[CommandResolver.OrderProcess(32675)]=129;
filterInstance[CommandResolver.OrderProcess(32684)]=130;
filterInstance[CommandResolver.OrderProcess(32753)]=131;
filterInstance[CommandResolver.OrderProcess(32718)]=132;
filterInstance[CommandResolver.OrderProcess(33704)]=133;
filterInstance[CommandResolver.OrderProcess(32738)]=134;
filterInstance[CommandResolver.OrderProcess(33289)]=135;
filterInstance[CommandResolver.OrderProcess(33880)]=136;
filterInstance[CommandResolver.OrderProcess(33397)]=137;
filterInstance[CommandResolver.OrderProcess(32818)]=138;
filterInstance[CommandResolver.OrderProcess(33573)]=139;
// Same argument as the entry for 13; under the same overwrite rule, that name ends up mapped to
// 140.
filterInstance[CommandResolver.OrderProcess(32098)]=140;
filterInstance[CommandResolver.OrderProcess(33797)]=141;
filterInstance[CommandResolver.OrderProcess(33246)]=142;
filterInstance[CommandResolver.OrderProcess(33723)]=143;
filterInstance[CommandResolver.OrderProcess(33640)]=144;
filterInstance[CommandResolver.OrderProcess(33774)]=145;
filterInstance[CommandResolver.OrderProcess(33853)]=146;
filterInstance[CommandResolver.OrderProcess(33203)]=147;
filterInstance[CommandResolver.OrderProcess(33594)]=148;
filterInstance[CommandResolver.OrderProcess(32985)]=149;
filterInstance[CommandResolver.OrderProcess(32956)]=150;
filterInstance[CommandResolver.OrderProcess(33315)]=151;
filterInstance[CommandResolver.OrderProcess(33550)]=152;
filterInstance[CommandResolver.OrderProcess(33451)]=153;
filterInstance[CommandResolver.OrderProcess(33098)]=154;
filterInstance[CommandResolver.OrderProcess(33670)]=155;
filterInstance[CommandResolver.OrderProcess(33625)]=156;
filterInstance[CommandResolver.OrderProcess(33747)]=157;
filterInstance[CommandResolver.OrderProcess(33167)]=158;
filterInstance[CommandResolver.OrderProcess(33954)]=159;
filterInstance[CommandResolver.OrderProcess(33899)]=160;
filterInstance[CommandResolver.OrderProcess(33912)]=161;
filterInstance[CommandResolver.OrderProcess(33978)]=162;
filterInstance[CommandResolver.OrderProcess(33935)]=163;
filterInstance[CommandResolver.OrderProcess(33967)]=164;
filterInstance[CommandResolver.OrderProcess(33392)]=165;
filterInstance[CommandResolver.OrderProcess(33991)]=166;
filterInstance[CommandResolver.OrderProcess(34063)]=167;
filterInstance[CommandResolver.OrderProcess(34008)]=168;
filterInstance[CommandResolver.OrderProcess(34021)]=169;
filterInstance[CommandResolver.OrderProcess(34044)]=170;
filterInstance[CommandResolver.OrderProcess(34131)]=171;
filterInstance[CommandResolver.OrderProcess(34076)]=172;
filterInstance[CommandResolver.OrderProcess(34089)]=173;
filterInstance[CommandResolver.OrderProcess(34112)]=174;
filterInstance[CommandResolver.OrderProcess(33618)]=175;
filterInstance[CommandResolver.OrderProcess(34144)]=176;
filterInstance[CommandResolver.OrderProcess(34212)]=177;
filterInstance[CommandResolver.OrderProcess(34157)]=178;
filterInstance[CommandResolver.OrderProcess(34170)]=179;
filterInstance[CommandResolver.OrderProcess(34225)]=180;
filterInstance[CommandResolver.OrderProcess(34193)]=181;
filterInstance[CommandResolver.OrderProcess(33836)]=182;
filterInstance[CommandResolver.OrderProcess(33433)]=183;
filterInstance[CommandResolver.OrderProcess(34306)]=184;
filterInstance[CommandResolver.OrderProcess(34251)]=185;
filterInstance[CommandResolver.OrderProcess(34264)]=186;
filterInstance[CommandResolver.OrderProcess(34287)]=187;
filterInstance[CommandResolver.OrderProcess(34319)]=188;
filterInstance[CommandResolver.OrderProcess(33659)]=189;
filterInstance[CommandResolver.OrderProcess(33529)]=190;
filterInstance[CommandResolver.OrderProcess(34419)]=191;
filterInstance[CommandResolver.OrderProcess(34364)]=192;
filterInstance[CommandResolver.OrderProcess(34377)]=193;
filterInstance[CommandResolver.OrderProcess(34443)]=194;
filterInstance[CommandResolver.OrderProcess(34400)]=195;
filterInstance[CommandResolver.OrderProcess(34432)]=196;
filterInstance[CommandResolver.OrderProcess(33476)]=197;
filterInstance[CommandResolver.OrderProcess(34456)]=198;
filterInstance[CommandResolver.OrderProcess(34528)]=199;
filterInstance[CommandResolver.OrderProcess(34473)]=200;
filterInstance[CommandResolver.OrderProcess(34486)]=201;
filterInstance[CommandResolver.OrderProcess(34509)]=202;
filterInstance[CommandResolver.OrderProcess(34596)]=203;
filterInstance[CommandResolver.OrderProcess(34541)]=204;
filterInstance[CommandResolver.OrderProcess(34554)]=205;
filterInstance[CommandResolver.OrderProcess(34577)]=206;
filterInstance[CommandResolver.OrderProcess(33829)]=207;
filterInstance[CommandResolver.OrderProcess(34609)]=208;
filterInstance[CommandResolver.OrderProcess(34677)]=209;
filterInstance[CommandResolver.OrderProcess(34622)]=210;
filterInstance[CommandResolver.OrderProcess(34635)]=211;
filterInstance[CommandResolver.OrderProcess(34690)]=212;
filterInstance[CommandResolver.OrderProcess(34658)]=213;
filterInstance[CommandResolver.OrderProcess(33691)]=214;
filterInstance[CommandResolver.OrderProcess(33511)]=215;
filterInstance[CommandResolver.OrderProcess(34771)]=216;
filterInstance[CommandResolver.OrderProcess(34716)]=217;
filterInstance[CommandResolver.OrderProcess(34729)]=218;
filterInstance[CommandResolver.OrderProcess(34752)]=219;
filterInstance[CommandResolver.OrderProcess(34784)]=220;
filterInstance[CommandResolver.OrderProcess(33736)]=221;
// The largest value written is 222, so an array paired with this map needs at least 223 entries
// for every lookup to stay in range.
filterInstance[CommandResolver.OrderProcess(34797)]=222;
        }

        /// <summary>
        /// Динамическая таблица кодировок.
        /// </summary>
        internal override OtfEncodingRecordTable[] InsertDockingPane
        {
            get
            {
                // Hands back the array PrintTreeNode builds, holding one record for platform 3,
                // encoding 1. Arrays are reference types, so a caller that changes an element
                // changes this instance's table.
                return this.managerCollection;
            }
        }

        /// <summary>
        /// Устанавливает внутренние структуры класса.
        /// </summary>
        /// <param name="queueCollection">Название стандартного шрифта.</param>
        internal void PrintTreeNode(string queueCollection)
        {
            // Drops the first character before resolving the alias, so the argument must be at
            // least one character long. An empty string makes Substring throw
            // ArgumentOutOfRangeException, and null throws NullReferenceException. The result is
            // either a group's first entry or OrderBitmap's default.
            queueCollection = ViewQueue.OrderBitmap(queueCollection.Substring(1));
            // Each branch pairs one glyph-name dictionary with the byte table read by
            // ConnectEmulator. The same name sequence appears in JoinBitmap, where it selects the
            // width array instead, so adding a font means editing both chains. If no branch
            // matches, nameMap and fontCollection keep whatever they held before.
            if (queueCollection == CommandResolver.OrderProcess(43304))
            {
                this.nameMap = ViewQueue.idCount;
                this.fontCollection = ViewQueue.reasonSet;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43323))
            {
                this.nameMap = ViewQueue.messagePosition;
                this.fontCollection = ViewQueue.keywordsCount;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43352))
            {
                this.nameMap = ViewQueue.variableDisposed;
                this.fontCollection = ViewQueue.keywordsCache;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43395))
            {
                this.nameMap = ViewQueue.uriEnabled;
                this.fontCollection = ViewQueue.timerEnabled;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43430))
            {
                this.nameMap = ViewQueue.outputList;
                this.fontCollection = ViewQueue.messageSet;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43445))
            {
                this.nameMap = ViewQueue.rootOutput;
                this.fontCollection = ViewQueue.nameInstance;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43470))
            {
                this.nameMap = ViewQueue.generatorToken;
                this.fontCollection = ViewQueue.uriSet;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43509))
            {
                // filterInstance is the dictionary RemoveGroup fills, so RemoveGroup has to have
                // run before this branch is taken for nameMap to hold those names.
                this.nameMap = ViewQueue.filterInstance;
                this.fontCollection = ViewQueue.nodeList;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43540))
            {
                this.nameMap = ViewQueue.captionHeader;
                this.fontCollection = ViewQueue.userDataPosition;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43563))
            {
                this.nameMap = ViewQueue.optionsAvailable;
                this.fontCollection = ViewQueue.firstSession;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43584))
            {
                this.nameMap = ViewQueue.namesSet;
                this.fontCollection = ViewQueue.lockToken;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43617))
            {
                this.nameMap = ViewQueue.currentMessage;
                this.fontCollection = ViewQueue.currentCategory;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43065))
            {
                this.nameMap = ViewQueue.nextVariable;
                this.fontCollection = ViewQueue.lineHandle;
                // Only this branch and the next also set EnableAssembly to 4 and record the
                // matched name in ListDatabase; every other branch leaves both properties as they
                // were.
                this.EnableAssembly = 4;
                this.ListDatabase = CommandResolver.OrderProcess(43065);
            }
            else if (queueCollection == CommandResolver.OrderProcess(43078))
            {
                this.nameMap = ViewQueue.userDataCount;
                this.fontCollection = ViewQueue.previousLine;
                this.EnableAssembly = 4;
                this.ListDatabase = CommandResolver.OrderProcess(43078);
            }
            // The rest of the setup runs whichever branch was taken: a unit bounding box, then a
            // fresh one-element encoding table that replaces any table from an earlier call.
            this.rootData = new BoundingBox(0, 0, 1, 1);
            this.managerCollection = new OtfEncodingRecordTable[1];
            OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
            // In the OpenType cmap scheme, platform 3 with encoding 1 is Windows Unicode BMP,
            // which agrees with the Unicode encoding set just below.
            encodingRecordTable.PlatformID = 3;
            encodingRecordTable.EncodingID = 1;
            encodingRecordTable.Encoding = PdfFontEncoding.Unicode;
            this.managerCollection[0] = encodingRecordTable;
            // The record is kept in currentLog as well as in slot 0 of the table that
            // InsertDockingPane returns.
            this.currentLog = encodingRecordTable;
        }

        /// <summary>
        /// Получает символ для рисования глифа.
        /// </summary>
        /// <param name="queueCollection">Номер Unicode.</param>
        /// <returns>Символ для рисования глифа.</returns>
        internal override int IncreaseIcon(int queueCollection)
        {
            // Rewrites five typographic punctuation code points to single-byte codes and passes
            // every other value through unchanged. For example, 8217 becomes 146, while 65 returns
            // 65. All five results lie below 256, the only range ConnectEmulator looks up.
            switch (queueCollection)
            {
                case 8211: // Endash.
                    queueCollection = 150;
                    break;
                case 8216: // Quoteleft.
                    queueCollection = 145;
                    break;
                case 8217: // Quoteright.
                    queueCollection = 146;
                    break;
                case 8220: // Quotedblleft.
                    queueCollection = 147;
                    break;
                case 8221: // Quotedblright.
                    queueCollection = 148;
                    break;
            }
            return queueCollection;
        }

        /// <summary>
        /// Возвращает определение глифа по глифу, адресу, символу.
        /// </summary>
        /// <param name="queueCollection">Глиф шрифта.</param>
        /// <param name="animationState">Размер шрифта.</param>
        /// <param name="assemblyView">Адрес шрифта.</param>
        /// <returns>Определение глифа.</returns>
        protected override GlyphDefinition EditBuilder(int queueCollection, double animationState, ExtensibleGraphicPath assemblyView)
        {
            // A new ProjectInvoker wrapping this font is built on every call, so nothing is cached
            // between glyphs here. The glyph number and path go to its OrderProcess, whose result
            // is returned as is.
            ProjectInvoker fontDefinition = new ProjectInvoker(this);
            return fontDefinition.OrderProcess(queueCollection, assemblyView);
        }

        /// <summary>
        /// Конвертирует символ в байты.
        /// </summary>
        /// <param name="queueCollection">Номер Unicode.</param>
        /// <returns>Байты.</returns>
        internal byte[] ConnectEmulator(int queueCollection)
        {
            // Stays null unless every step succeeds. A null result means the code is 256 or more,
            // containerPosition has no name for it, or the name is absent from the current
            // nameMap.
            byte[] data = null;
            // Only codes below 256 are looked up. A negative code passes this test and then
            // indexes containerPosition out of range, which throws.
            if (queueCollection < 256)
            {
                string name = null;
                name = ViewQueue.containerPosition[queueCollection];
                if (name != null)
                {
                    int index = 0;
                    // nameMap and fontCollection come from the same PrintTreeNode branch, so the
                    // index found here is a position in fontCollection. PrintTreeNode must run
                    // first so the two fields form a matching pair. Example: code 65 gives
                    // containerPosition[65], nameMap maps that name to, say, 33, and the result is
                    // fontCollection[33].
                    if (this.nameMap.TryGetValue(name, out index))
                    {
                        // The element itself is returned, not a copy, so changes to it reach the
                        // static table shared by every instance that selected the same font.
                        data = this.fontCollection[index];
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Унифицирующий метод преобразования имени глифа в номер Unicode.
        /// </summary>
        /// <param name="queueCollection">Имя символа.</param>
        /// <returns>Номер Unicode.</returns>
        internal override int GenerateAddin(string queueCollection)
        {
            // Searches containerPosition linearly and returns the first position whose name equals
            // the argument. The string comparison is ordinal and case-sensitive, and a null
            // argument matches the first null slot. No match returns 0, the same value as a match
            // at position 0, so the result alone cannot tell those apart.
            int number = 0;
            for (int i = 0; i < ViewQueue.containerPosition.Length; i++)
            {
                if (ViewQueue.containerPosition[i] == queueCollection)
                {
                    number = i;
                    break;
                }
            }
            return number;
        }

        /// <summary>
        /// Строит таблицу ширин глифов стандартного шрифта.
        /// </summary>
        /// <param name="queueCollection">Имя стандартного шрифта.</param>
        /// <param name="animationState">Имена глифов по кодам.</param>
        /// <returns>Таблица кодов и ширин глифов.</returns>
        internal static int[] JoinBitmap(string queueCollection, string[] animationState)
        {
            // These defaults equal the first branch of the chain below, so a resolved name that no
            // branch covers still gets the first font's widths and names.
            int[] references = ViewQueue.wrapperHeader;
            int[] table = null;
            Dictionary<string, int> nameMap = ViewQueue.idCount;
            // Uses the same one-character strip and alias resolution as PrintTreeNode, with the
            // same rule that the name must not be null or empty.
            queueCollection = ViewQueue.OrderBitmap(queueCollection.Substring(1));
            // Mirrors the chain in PrintTreeNode but selects a width array instead of a byte
            // table. Each width array's positions must line up with the indices of the dictionary
            // it is paired with.
            if (queueCollection == CommandResolver.OrderProcess(43304))
            {
                references = ViewQueue.wrapperHeader;
                nameMap = ViewQueue.idCount;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43323))
            {
                references = ViewQueue.idLength;
                nameMap = ViewQueue.messagePosition;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43352))
            {
                references = ViewQueue.uriCache;
                nameMap = ViewQueue.variableDisposed;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43395))
            {
                references = ViewQueue.previousLock;
                nameMap = ViewQueue.uriEnabled;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43430))
            {
                references = ViewQueue.syncObjectCache;
                nameMap = ViewQueue.outputList;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43445))
            {
                references = ViewQueue.nodeCount;
                nameMap = ViewQueue.rootOutput;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43470))
            {
                references = ViewQueue.childFilter;
                nameMap = ViewQueue.generatorToken;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43509))
            {
                references = ViewQueue.previousKeywords;
                nameMap = ViewQueue.filterInstance;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43540))
            {
                references = ViewQueue.generatorCache;
                nameMap = ViewQueue.captionHeader;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43563))
            {
                references = ViewQueue.filterLength;
                nameMap = ViewQueue.optionsAvailable;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43584))
            {
                references = ViewQueue.pathCount;
                nameMap = ViewQueue.namesSet;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43617))
            {
                references = ViewQueue.firstCategory;
                nameMap = ViewQueue.currentMessage;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43065))
            {
                references = ViewQueue.timerCache;
                nameMap = ViewQueue.nextVariable;
            }
            else if (queueCollection == CommandResolver.OrderProcess(43078))
            {
                references = ViewQueue.firstSyncObject;
                nameMap = ViewQueue.userDataCount;
            }

            double width = 0;
            // If the chosen font's width array is null, the method returns null instead of a
            // table.
            if (references != null)
            {
                // Holds three ints per code from 0 to 255, 768 in all. Each triple has the code in
                // its first two slots and the width in the third.
                table = new int[256 * 3];
                for (int i = 0; i < 256; i++)
                {
                    width = 0;
                    // animationState must have at least 256 entries, or this read throws. A null
                    // slot or a name the dictionary lacks leaves the width at 0. Example: if
                    // animationState[65] names a glyph at index 34 with width 667, entries 195,
                    // 196 and 197 become 65, 65 and 667.
                    string glyphName = animationState[i];
                    if (glyphName != null)
                    {
                        int index = 0;
                        if (nameMap.TryGetValue(glyphName, out index))
                        {
                            width = references[index];
                        }
                    }
                    table[3 * i] = i;
                    table[3 * i + 1] = i;
                    // The cast loses nothing, because width only ever holds 0 or a value read from
                    // an int array.
                    table[3 * i + 2] = (int)width;
                }
            }

            // Callers get null or a new 768-element array; nothing here keeps the table, so every
            // call builds it again.
            return table;
        }

        /// <summary>
        /// Проверяет имя шрифта на соответствие символьному шрифту.
        /// </summary>
        /// <param name="queueCollection">Имя шрифта.</param>
        /// <returns>TRUE - символьный шрифт.</returns>
        internal static bool SavePartition(string queueCollection)
        {
            // Removes the first character whenever the name starts with the OrderProcess(1)
            // string. Substring(1) drops exactly one character, however long that string is. A
            // null argument throws at StartsWith.
            if (queueCollection.StartsWith(CommandResolver.OrderProcess(1)))
            {
                queueCollection = queueCollection.Substring(1);
            }
            // Every occurrence of the OrderProcess(43642) string is removed before comparing, the
            // same removal OrderBitmap applies.
            queueCollection = queueCollection.Replace(CommandResolver.OrderProcess(43642), "");
            // Returns true as soon as any namesCount group contains the normalized name as an
            // exact, case-sensitive match; which group matches does not matter. For the same
            // normalized string, this is true exactly when OrderBitmap finds a group rather than
            // falling back to its default.
            for (int i = 0; i < ViewQueue.namesCount.Length; i++)
            {
                if (Array.IndexOf(ViewQueue.namesCount[i], queueCollection) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Псевдоним, преобразует имя шрифта в имя стандартного шрифта.
        /// </summary>
        /// <param name="queueCollection">Имя шрифта.</param>
        /// <returns>Имя стандартного шрифта.</returns>
        internal static string OrderBitmap(string queueCollection)
        {
            string name = queueCollection;
            // Removes every occurrence of the OrderProcess(43642) string. Unlike SavePartition, no
            // leading character is stripped here; PrintTreeNode and JoinBitmap strip it with
            // Substring(1) before calling.
            queueCollection = queueCollection.Replace(CommandResolver.OrderProcess(43642), "");
            bool vocabularyAvailable = false;
            // Scans namesCount group by group, and the first group containing the name wins; that
            // group's entry 0 is returned as the canonical name. A name listed in two groups
            // resolves to the earlier one. Example: a name that is the third entry of group 2, and
            // appears in no earlier group, resolves to group 2's entry 0.
            for (int i = 0; i < ViewQueue.namesCount.Length; i++)
            {
                if (Array.IndexOf(ViewQueue.namesCount[i], queueCollection) != -1)
                {
                    name = ViewQueue.namesCount[i][0];
                    vocabularyAvailable = true;
                    break;
                }
            }
            // With no group matched, the result is the OrderProcess(43304) string, the same one
            // that selects the first branch in PrintTreeNode and JoinBitmap, so unknown names get
            // that font's tables.
            if (!vocabularyAvailable)
            {
                name = CommandResolver.OrderProcess(43304);
            }
            return name;
        }
    }
}
