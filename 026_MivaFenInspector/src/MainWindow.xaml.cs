/*
 * Gives PageTable two kinds of state: per-instance values set when it is built, and a shared
 * static map. The constructor fills captionCache and JoinAction, each from one
 * PaneManagerContextEditor.SaveLine call with a fixed argument. The private static ViewStub method
 * builds a new Dictionary<string, int> in currentUrl. Its keys come from
 * IconConverterContextEditor.NavigateXmlFile and its values from
 * PaneManagerContextEditor.SaveLine, one pair per line. Because ViewStub is private, only code
 * within PageTable, in any part of the partial class, can trigger the rebuild, and every caller of
 * it shares the one resulting map.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal partial class PageTable : IconToken
    {
        #region Constructors.

        /// <summary>
        /// Sets up the two instance values and takes no arguments. Both come from the same lookup
        /// method with fixed arguments, so every PageTable gets the same pair as long as SaveLine
        /// returns the same result for the same argument. It does not touch the static currentUrl
        /// map, so building an instance does not depend on ViewStub having run, and ViewStub does
        /// not need an instance.
        /// </summary>
        internal PageTable()
        {
            // The result is narrowed to ushort with an explicit cast. In C#'s default unchecked
            // context, only the low 16 bits are kept: a result of 65536 is stored as 0, and a
            // result of 65537 is stored as 1. A negative result wraps into the upper half of the
            // range, so -1 becomes 65535. If the project is compiled with overflow checking on,
            // any result outside 0 to 65535 throws OverflowException here instead, and the
            // constructor fails.
            this.captionCache = (ushort)PaneManagerContextEditor.SaveLine(1068517);
            // Stored without a cast, unlike the line above, so JoinAction holds the SaveLine
            // result exactly as returned. Its argument is four more than the one used for
            // captionCache.
            this.JoinAction = PaneManagerContextEditor.SaveLine(1068521);
        }
        #endregion

        /// <summary>
        /// Rebuilds the static currentUrl map from scratch. It takes no input and returns nothing,
        /// so callers see its result only through the field. Each call creates a new dictionary and
        /// drops the field's old reference. Code still holding the earlier dictionary keeps seeing
        /// the old entries, while later reads of currentUrl get the new map. Calling it twice
        /// repeats every NavigateXmlFile and SaveLine call.
        /// </summary>
        private static void ViewStub()
        {
            // The field is pointed at the new, empty dictionary before any entry is added, so
            // every assignment below writes into the map that currentUrl already refers to. The
            // dictionary uses the default string comparer, so keys match by exact, case-sensitive
            // ordinal equality. The returned value for a key is just the int stored here.
            currentUrl = new System.Collections.Generic.Dictionary<string, int>();
            // Each line adds or overwrites one pair. It uses the indexer rather than Add, so a key
            // equal to an earlier one replaces that value instead of throwing ArgumentException,
            // and the last assignment for a key wins. A null key would throw ArgumentNullException
            // and leave the map filled only up to that line. Across the method there are 223
            // assignments, with SaveLine arguments running from 90046 up to 90934.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34646)] = PaneManagerContextEditor.SaveLine(90046);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34657)] = PaneManagerContextEditor.SaveLine(90050);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34670)] = PaneManagerContextEditor.SaveLine(90054);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34687)] = PaneManagerContextEditor.SaveLine(90058);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34708)] = PaneManagerContextEditor.SaveLine(90062);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34721)] = PaneManagerContextEditor.SaveLine(90066);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34736)] = PaneManagerContextEditor.SaveLine(90070);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35507)] = PaneManagerContextEditor.SaveLine(90074);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34776)] = PaneManagerContextEditor.SaveLine(90078);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34795)] = PaneManagerContextEditor.SaveLine(90082);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34816)] = PaneManagerContextEditor.SaveLine(90086);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34833)] = PaneManagerContextEditor.SaveLine(90090);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34842)] = PaneManagerContextEditor.SaveLine(90094);
            // The NavigateXmlFile argument 34853 is used again near the end of the method, with
            // SaveLine(90606). If NavigateXmlFile returns the same string for the same argument,
            // the value stored here does not survive: the later line overwrites it, and the map
            // keeps the value from SaveLine(90606).
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(90098);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34866)] = PaneManagerContextEditor.SaveLine(90102);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34879)] = PaneManagerContextEditor.SaveLine(90106);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34890)] = PaneManagerContextEditor.SaveLine(90110);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34899)] = PaneManagerContextEditor.SaveLine(90114);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34906)] = PaneManagerContextEditor.SaveLine(90118);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34913)] = PaneManagerContextEditor.SaveLine(90122);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34924)] = PaneManagerContextEditor.SaveLine(90126);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34933)] = PaneManagerContextEditor.SaveLine(90130);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34942)] = PaneManagerContextEditor.SaveLine(90134);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34949)] = PaneManagerContextEditor.SaveLine(90138);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34960)] = PaneManagerContextEditor.SaveLine(90142);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34971)] = PaneManagerContextEditor.SaveLine(90146);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34980)] = PaneManagerContextEditor.SaveLine(90150);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34991)] = PaneManagerContextEditor.SaveLine(90154);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35010)] = PaneManagerContextEditor.SaveLine(90158);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35019)] = PaneManagerContextEditor.SaveLine(90162);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35030)] = PaneManagerContextEditor.SaveLine(90166);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35045)] = PaneManagerContextEditor.SaveLine(90170);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35062)] = PaneManagerContextEditor.SaveLine(90174);
            // This key argument, 1308, is far below its neighbours, as are 13887, 19568, 1311 and
            // 1314 further down. The map does not care about the size or order of the arguments;
            // only the strings they produce decide whether entries collide.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(1308)] = PaneManagerContextEditor.SaveLine(90178);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(13887)] = PaneManagerContextEditor.SaveLine(90182);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35067)] = PaneManagerContextEditor.SaveLine(90186);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35070)] = PaneManagerContextEditor.SaveLine(90190);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35073)] = PaneManagerContextEditor.SaveLine(90194);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(19568)] = PaneManagerContextEditor.SaveLine(90198);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35076)] = PaneManagerContextEditor.SaveLine(90202);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35079)] = PaneManagerContextEditor.SaveLine(90206);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35082)] = PaneManagerContextEditor.SaveLine(90210);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35085)] = PaneManagerContextEditor.SaveLine(90214);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35088)] = PaneManagerContextEditor.SaveLine(90218);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35091)] = PaneManagerContextEditor.SaveLine(90222);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35094)] = PaneManagerContextEditor.SaveLine(90226);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35097)] = PaneManagerContextEditor.SaveLine(90230);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35100)] = PaneManagerContextEditor.SaveLine(90234);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35103)] = PaneManagerContextEditor.SaveLine(90238);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35106)] = PaneManagerContextEditor.SaveLine(90242);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35109)] = PaneManagerContextEditor.SaveLine(90246);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35112)] = PaneManagerContextEditor.SaveLine(90250);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35115)] = PaneManagerContextEditor.SaveLine(90254);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(21961)] = PaneManagerContextEditor.SaveLine(90258);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35118)] = PaneManagerContextEditor.SaveLine(90262);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35121)] = PaneManagerContextEditor.SaveLine(90266);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(1311)] = PaneManagerContextEditor.SaveLine(90270);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35124)] = PaneManagerContextEditor.SaveLine(90274);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35127)] = PaneManagerContextEditor.SaveLine(90278);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35130)] = PaneManagerContextEditor.SaveLine(90282);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35153)] = PaneManagerContextEditor.SaveLine(90286);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35172)] = PaneManagerContextEditor.SaveLine(90290);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35197)] = PaneManagerContextEditor.SaveLine(90294);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35220)] = PaneManagerContextEditor.SaveLine(90298);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35929)] = PaneManagerContextEditor.SaveLine(90302);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35260)] = PaneManagerContextEditor.SaveLine(90306);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35263)] = PaneManagerContextEditor.SaveLine(90310);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35266)] = PaneManagerContextEditor.SaveLine(90314);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(33389)] = PaneManagerContextEditor.SaveLine(90318);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35269)] = PaneManagerContextEditor.SaveLine(90322);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(21785)] = PaneManagerContextEditor.SaveLine(90326);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(33787)] = PaneManagerContextEditor.SaveLine(90330);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35272)] = PaneManagerContextEditor.SaveLine(90334);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35275)] = PaneManagerContextEditor.SaveLine(90338);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35278)] = PaneManagerContextEditor.SaveLine(90342);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35281)] = PaneManagerContextEditor.SaveLine(90346);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35284)] = PaneManagerContextEditor.SaveLine(90350);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35287)] = PaneManagerContextEditor.SaveLine(90354);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35290)] = PaneManagerContextEditor.SaveLine(90358);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(21320)] = PaneManagerContextEditor.SaveLine(90362);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35293)] = PaneManagerContextEditor.SaveLine(90366);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35296)] = PaneManagerContextEditor.SaveLine(90370);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35299)] = PaneManagerContextEditor.SaveLine(90374);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35302)] = PaneManagerContextEditor.SaveLine(90378);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35305)] = PaneManagerContextEditor.SaveLine(90382);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35308)] = PaneManagerContextEditor.SaveLine(90386);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35311)] = PaneManagerContextEditor.SaveLine(90390);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35314)] = PaneManagerContextEditor.SaveLine(90394);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(1314)] = PaneManagerContextEditor.SaveLine(90398);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35317)] = PaneManagerContextEditor.SaveLine(90402);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35320)] = PaneManagerContextEditor.SaveLine(90406);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35323)] = PaneManagerContextEditor.SaveLine(90410);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35342)] = PaneManagerContextEditor.SaveLine(90414);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35349)] = PaneManagerContextEditor.SaveLine(90418);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35370)] = PaneManagerContextEditor.SaveLine(90422);
            // The key argument 35741 first appears here and is used seven times in all,
            // interleaved with other keys. It is used again two lines later and then four more
            // times further down. With equal strings, each repeat replaces the value set by the
            // one before it.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90426);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(41701)] = PaneManagerContextEditor.SaveLine(90430);
            // Second use of argument 35741. If it yields the same key as two lines above, the
            // value from SaveLine(90426) is gone as soon as this line runs, and this value is
            // itself later replaced.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90434);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35754)] = PaneManagerContextEditor.SaveLine(90438);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35462)] = PaneManagerContextEditor.SaveLine(90442);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35783)] = PaneManagerContextEditor.SaveLine(90446);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35864)] = PaneManagerContextEditor.SaveLine(90450);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35661)] = PaneManagerContextEditor.SaveLine(90454);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35674)] = PaneManagerContextEditor.SaveLine(90458);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35951)] = PaneManagerContextEditor.SaveLine(90462);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35881)] = PaneManagerContextEditor.SaveLine(90466);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36975)] = PaneManagerContextEditor.SaveLine(90470);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35582)] = PaneManagerContextEditor.SaveLine(90474);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36183)] = PaneManagerContextEditor.SaveLine(90478);
            // Third use of argument 35741. With equal keys, this again replaces the value stored
            // for it, and the key keeps its original place in the map instead of being added a
            // second time.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90482);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37088)] = PaneManagerContextEditor.SaveLine(90486);
            // This line and the next both use argument 35741 back to back. With equal keys, the
            // value from SaveLine(90490) is overwritten at once by SaveLine(90494), and later by
            // the repeats still to come.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90490);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90494);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35241)] = PaneManagerContextEditor.SaveLine(90498);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34755)] = PaneManagerContextEditor.SaveLine(90502);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35530)] = PaneManagerContextEditor.SaveLine(90506);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35808)] = PaneManagerContextEditor.SaveLine(90510);
            // Sixth use of argument 35741. Its value from SaveLine(90514) lasts only until the
            // final repeat below.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90514);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35648)] = PaneManagerContextEditor.SaveLine(90518);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36116)] = PaneManagerContextEditor.SaveLine(90522);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35972)] = PaneManagerContextEditor.SaveLine(90526);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36336)] = PaneManagerContextEditor.SaveLine(90530);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37440)] = PaneManagerContextEditor.SaveLine(90534);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35609)] = PaneManagerContextEditor.SaveLine(90538);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36261)] = PaneManagerContextEditor.SaveLine(90542);
            // Last use of argument 35741. If all seven calls give the same string, this line's
            // SaveLine(90546) result is the value that key keeps after ViewStub returns. The other
            // six SaveLine calls for it are still made, but their results are discarded.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35741)] = PaneManagerContextEditor.SaveLine(90546);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37553)] = PaneManagerContextEditor.SaveLine(90550);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37069)] = PaneManagerContextEditor.SaveLine(90554);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35391)] = PaneManagerContextEditor.SaveLine(90558);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35412)] = PaneManagerContextEditor.SaveLine(90562);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35421)] = PaneManagerContextEditor.SaveLine(90566);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35490)] = PaneManagerContextEditor.SaveLine(90570);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35455)] = PaneManagerContextEditor.SaveLine(90574);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36441)] = PaneManagerContextEditor.SaveLine(90578);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35475)] = PaneManagerContextEditor.SaveLine(90582);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36026)] = PaneManagerContextEditor.SaveLine(90586);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36617)] = PaneManagerContextEditor.SaveLine(90590);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36134)] = PaneManagerContextEditor.SaveLine(90594);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35555)] = PaneManagerContextEditor.SaveLine(90598);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36310)] = PaneManagerContextEditor.SaveLine(90602);
            // Second use of argument 34853, which first appeared early in the method. With equal
            // strings, the value from SaveLine(90606) replaces the earlier SaveLine(90098) result
            // and is the one the map keeps.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(34853)] = PaneManagerContextEditor.SaveLine(90606);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36534)] = PaneManagerContextEditor.SaveLine(90610);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35983)] = PaneManagerContextEditor.SaveLine(90614);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36460)] = PaneManagerContextEditor.SaveLine(90618);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36377)] = PaneManagerContextEditor.SaveLine(90622);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36511)] = PaneManagerContextEditor.SaveLine(90626);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36590)] = PaneManagerContextEditor.SaveLine(90630);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35940)] = PaneManagerContextEditor.SaveLine(90634);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36331)] = PaneManagerContextEditor.SaveLine(90638);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35722)] = PaneManagerContextEditor.SaveLine(90642);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35693)] = PaneManagerContextEditor.SaveLine(90646);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36052)] = PaneManagerContextEditor.SaveLine(90650);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36287)] = PaneManagerContextEditor.SaveLine(90654);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36188)] = PaneManagerContextEditor.SaveLine(90658);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35835)] = PaneManagerContextEditor.SaveLine(90662);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36407)] = PaneManagerContextEditor.SaveLine(90666);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36362)] = PaneManagerContextEditor.SaveLine(90670);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36484)] = PaneManagerContextEditor.SaveLine(90674);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(35904)] = PaneManagerContextEditor.SaveLine(90678);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36691)] = PaneManagerContextEditor.SaveLine(90682);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36636)] = PaneManagerContextEditor.SaveLine(90686);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36649)] = PaneManagerContextEditor.SaveLine(90690);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36715)] = PaneManagerContextEditor.SaveLine(90694);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36672)] = PaneManagerContextEditor.SaveLine(90698);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36704)] = PaneManagerContextEditor.SaveLine(90702);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36129)] = PaneManagerContextEditor.SaveLine(90706);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36728)] = PaneManagerContextEditor.SaveLine(90710);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36800)] = PaneManagerContextEditor.SaveLine(90714);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36745)] = PaneManagerContextEditor.SaveLine(90718);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36758)] = PaneManagerContextEditor.SaveLine(90722);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36781)] = PaneManagerContextEditor.SaveLine(90726);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36868)] = PaneManagerContextEditor.SaveLine(90730);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36813)] = PaneManagerContextEditor.SaveLine(90734);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36826)] = PaneManagerContextEditor.SaveLine(90738);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36849)] = PaneManagerContextEditor.SaveLine(90742);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36355)] = PaneManagerContextEditor.SaveLine(90746);
            // Lines from here on still follow the same rule as the rest. Moving a line changes
            // which of two equal keys wins, and it also changes the order in which the values are
            // added. Any reordering or insertion must keep the final line for each repeated key
            // where it is.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36881)] = PaneManagerContextEditor.SaveLine(90750);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36949)] = PaneManagerContextEditor.SaveLine(90754);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36894)] = PaneManagerContextEditor.SaveLine(90758);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36907)] = PaneManagerContextEditor.SaveLine(90762);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36962)] = PaneManagerContextEditor.SaveLine(90766);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36930)] = PaneManagerContextEditor.SaveLine(90770);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36573)] = PaneManagerContextEditor.SaveLine(90774);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36170)] = PaneManagerContextEditor.SaveLine(90778);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37043)] = PaneManagerContextEditor.SaveLine(90782);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36988)] = PaneManagerContextEditor.SaveLine(90786);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37001)] = PaneManagerContextEditor.SaveLine(90790);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37024)] = PaneManagerContextEditor.SaveLine(90794);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37056)] = PaneManagerContextEditor.SaveLine(90798);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36396)] = PaneManagerContextEditor.SaveLine(90802);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36266)] = PaneManagerContextEditor.SaveLine(90806);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37156)] = PaneManagerContextEditor.SaveLine(90810);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37101)] = PaneManagerContextEditor.SaveLine(90814);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37114)] = PaneManagerContextEditor.SaveLine(90818);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37180)] = PaneManagerContextEditor.SaveLine(90822);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37137)] = PaneManagerContextEditor.SaveLine(90826);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37169)] = PaneManagerContextEditor.SaveLine(90830);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36213)] = PaneManagerContextEditor.SaveLine(90834);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37193)] = PaneManagerContextEditor.SaveLine(90838);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37265)] = PaneManagerContextEditor.SaveLine(90842);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37210)] = PaneManagerContextEditor.SaveLine(90846);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37223)] = PaneManagerContextEditor.SaveLine(90850);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37246)] = PaneManagerContextEditor.SaveLine(90854);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37333)] = PaneManagerContextEditor.SaveLine(90858);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37278)] = PaneManagerContextEditor.SaveLine(90862);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37291)] = PaneManagerContextEditor.SaveLine(90866);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37314)] = PaneManagerContextEditor.SaveLine(90870);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36566)] = PaneManagerContextEditor.SaveLine(90874);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37346)] = PaneManagerContextEditor.SaveLine(90878);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37414)] = PaneManagerContextEditor.SaveLine(90882);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37359)] = PaneManagerContextEditor.SaveLine(90886);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37372)] = PaneManagerContextEditor.SaveLine(90890);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37427)] = PaneManagerContextEditor.SaveLine(90894);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37395)] = PaneManagerContextEditor.SaveLine(90898);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36428)] = PaneManagerContextEditor.SaveLine(90902);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36248)] = PaneManagerContextEditor.SaveLine(90906);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37508)] = PaneManagerContextEditor.SaveLine(90910);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37453)] = PaneManagerContextEditor.SaveLine(90914);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37466)] = PaneManagerContextEditor.SaveLine(90918);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37489)] = PaneManagerContextEditor.SaveLine(90922);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37521)] = PaneManagerContextEditor.SaveLine(90926);
            currentUrl[IconConverterContextEditor.NavigateXmlFile(36473)] = PaneManagerContextEditor.SaveLine(90930);
            // Final pair. After this line the dictionary holds at most 223 entries, fewer if any
            // keys repeat. There is no step after the fill, so currentUrl is left pointing at this
            // map until ViewStub runs again or other code assigns the field.
            currentUrl[IconConverterContextEditor.NavigateXmlFile(37534)] = PaneManagerContextEditor.SaveLine(90934);

        }
    }
}
