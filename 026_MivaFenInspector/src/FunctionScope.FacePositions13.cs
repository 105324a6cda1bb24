using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class FunctionScope : ReferenceCollection
    {
        /// <summary>
        /// Fills timerMap from scratch, pairing each key returned by
        /// ImageOptionsAspectDesigner.BuildDomain with a code returned by
        /// PaneScopeAspectDesigner.HideSolution. Entries are written one by one with the indexer,
        /// so the order of the lines matters wherever two lines produce the same key: the one
        /// written later decides the stored code.
        /// </summary>
        private static void DetachCondition()
        {
            // A new dictionary replaces whatever timerMap held before, so running this method
            // again starts from an empty table rather than merging into the old one. The default
            // comparer is used, so lookups compare keys ordinally and are case-sensitive; a
            // caller's key must match the built text exactly.
            timerMap = new Dictionary<string, int>();

            // The HideSolution arguments climb by 4 on every line, starting at 102529 here
            // (102529, 102533, 102537, …) and ending at 104213 on the last line. That makes 422
            // assignments in all, since (104213 - 102529) / 4 + 1 = 422. Keep this spacing when
            // inserting a line, or the arguments after it stop lining up.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34333)] = PaneScopeAspectDesigner.HideSolution(102529);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43636)] = PaneScopeAspectDesigner.HideSolution(102533);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34344)] = PaneScopeAspectDesigner.HideSolution(102537);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43641)] = PaneScopeAspectDesigner.HideSolution(102541);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34357)] = PaneScopeAspectDesigner.HideSolution(102545);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43646)] = PaneScopeAspectDesigner.HideSolution(102549);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34374)] = PaneScopeAspectDesigner.HideSolution(102553);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43655)] = PaneScopeAspectDesigner.HideSolution(102557);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34395)] = PaneScopeAspectDesigner.HideSolution(102561);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43660)] = PaneScopeAspectDesigner.HideSolution(102565);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34408)] = PaneScopeAspectDesigner.HideSolution(102569);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43665)] = PaneScopeAspectDesigner.HideSolution(102573);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34423)] = PaneScopeAspectDesigner.HideSolution(102577);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43670)] = PaneScopeAspectDesigner.HideSolution(102581);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35197)] = PaneScopeAspectDesigner.HideSolution(102585);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43679)] = PaneScopeAspectDesigner.HideSolution(102589);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34463)] = PaneScopeAspectDesigner.HideSolution(102593);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43688)] = PaneScopeAspectDesigner.HideSolution(102597);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34482)] = PaneScopeAspectDesigner.HideSolution(102601);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43697)] = PaneScopeAspectDesigner.HideSolution(102605);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34503)] = PaneScopeAspectDesigner.HideSolution(102609);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43704)] = PaneScopeAspectDesigner.HideSolution(102613);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34520)] = PaneScopeAspectDesigner.HideSolution(102617);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43711)] = PaneScopeAspectDesigner.HideSolution(102621);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34529)] = PaneScopeAspectDesigner.HideSolution(102625);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43718)] = PaneScopeAspectDesigner.HideSolution(102629);
            // BuildDomain(34540) is also written further down with HideSolution(103573). If
            // BuildDomain returns the same text for the same argument, that later write replaces
            // the code stored here.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(102633);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43725)] = PaneScopeAspectDesigner.HideSolution(102637);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34553)] = PaneScopeAspectDesigner.HideSolution(102641);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43732)] = PaneScopeAspectDesigner.HideSolution(102645);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34566)] = PaneScopeAspectDesigner.HideSolution(102649);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43739)] = PaneScopeAspectDesigner.HideSolution(102653);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34577)] = PaneScopeAspectDesigner.HideSolution(102657);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43748)] = PaneScopeAspectDesigner.HideSolution(102661);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34586)] = PaneScopeAspectDesigner.HideSolution(102665);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43755)] = PaneScopeAspectDesigner.HideSolution(102669);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34593)] = PaneScopeAspectDesigner.HideSolution(102673);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43762)] = PaneScopeAspectDesigner.HideSolution(102677);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34600)] = PaneScopeAspectDesigner.HideSolution(102681);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43769)] = PaneScopeAspectDesigner.HideSolution(102685);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34611)] = PaneScopeAspectDesigner.HideSolution(102689);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43776)] = PaneScopeAspectDesigner.HideSolution(102693);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34620)] = PaneScopeAspectDesigner.HideSolution(102697);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43783)] = PaneScopeAspectDesigner.HideSolution(102701);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34629)] = PaneScopeAspectDesigner.HideSolution(102705);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43790)] = PaneScopeAspectDesigner.HideSolution(102709);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34636)] = PaneScopeAspectDesigner.HideSolution(102713);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43797)] = PaneScopeAspectDesigner.HideSolution(102717);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34647)] = PaneScopeAspectDesigner.HideSolution(102721);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43804)] = PaneScopeAspectDesigner.HideSolution(102725);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34658)] = PaneScopeAspectDesigner.HideSolution(102729);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43811)] = PaneScopeAspectDesigner.HideSolution(102733);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34667)] = PaneScopeAspectDesigner.HideSolution(102737);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43818)] = PaneScopeAspectDesigner.HideSolution(102741);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34678)] = PaneScopeAspectDesigner.HideSolution(102745);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43825)] = PaneScopeAspectDesigner.HideSolution(102749);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34697)] = PaneScopeAspectDesigner.HideSolution(102753);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43832)] = PaneScopeAspectDesigner.HideSolution(102757);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34706)] = PaneScopeAspectDesigner.HideSolution(102761);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43837)] = PaneScopeAspectDesigner.HideSolution(102765);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34717)] = PaneScopeAspectDesigner.HideSolution(102769);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43842)] = PaneScopeAspectDesigner.HideSolution(102773);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34732)] = PaneScopeAspectDesigner.HideSolution(102777);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43847)] = PaneScopeAspectDesigner.HideSolution(102781);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34749)] = PaneScopeAspectDesigner.HideSolution(102785);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43852)] = PaneScopeAspectDesigner.HideSolution(102789);
            // 1308, 1311 and 1314 sit far below their neighbours. They are still ordinary entries
            // and follow the same overwrite rules as the rest.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(1308)] = PaneScopeAspectDesigner.HideSolution(102793);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43859)] = PaneScopeAspectDesigner.HideSolution(102797);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(13887)] = PaneScopeAspectDesigner.HideSolution(102801);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43866)] = PaneScopeAspectDesigner.HideSolution(102805);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34754)] = PaneScopeAspectDesigner.HideSolution(102809);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43873)] = PaneScopeAspectDesigner.HideSolution(102813);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34757)] = PaneScopeAspectDesigner.HideSolution(102817);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43880)] = PaneScopeAspectDesigner.HideSolution(102821);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34760)] = PaneScopeAspectDesigner.HideSolution(102825);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43887)] = PaneScopeAspectDesigner.HideSolution(102829);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(19541)] = PaneScopeAspectDesigner.HideSolution(102833);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43894)] = PaneScopeAspectDesigner.HideSolution(102837);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34763)] = PaneScopeAspectDesigner.HideSolution(102841);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43901)] = PaneScopeAspectDesigner.HideSolution(102845);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34766)] = PaneScopeAspectDesigner.HideSolution(102849);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43908)] = PaneScopeAspectDesigner.HideSolution(102853);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34769)] = PaneScopeAspectDesigner.HideSolution(102857);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43915)] = PaneScopeAspectDesigner.HideSolution(102861);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34772)] = PaneScopeAspectDesigner.HideSolution(102865);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43922)] = PaneScopeAspectDesigner.HideSolution(102869);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34775)] = PaneScopeAspectDesigner.HideSolution(102873);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43929)] = PaneScopeAspectDesigner.HideSolution(102877);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34778)] = PaneScopeAspectDesigner.HideSolution(102881);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43936)] = PaneScopeAspectDesigner.HideSolution(102885);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34781)] = PaneScopeAspectDesigner.HideSolution(102889);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43943)] = PaneScopeAspectDesigner.HideSolution(102893);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34784)] = PaneScopeAspectDesigner.HideSolution(102897);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43950)] = PaneScopeAspectDesigner.HideSolution(102901);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34787)] = PaneScopeAspectDesigner.HideSolution(102905);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43957)] = PaneScopeAspectDesigner.HideSolution(102909);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34790)] = PaneScopeAspectDesigner.HideSolution(102913);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43964)] = PaneScopeAspectDesigner.HideSolution(102917);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34793)] = PaneScopeAspectDesigner.HideSolution(102921);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43971)] = PaneScopeAspectDesigner.HideSolution(102925);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34796)] = PaneScopeAspectDesigner.HideSolution(102929);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43978)] = PaneScopeAspectDesigner.HideSolution(102933);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34799)] = PaneScopeAspectDesigner.HideSolution(102937);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43985)] = PaneScopeAspectDesigner.HideSolution(102941);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34802)] = PaneScopeAspectDesigner.HideSolution(102945);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43992)] = PaneScopeAspectDesigner.HideSolution(102949);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(21645)] = PaneScopeAspectDesigner.HideSolution(102953);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(43999)] = PaneScopeAspectDesigner.HideSolution(102957);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34805)] = PaneScopeAspectDesigner.HideSolution(102961);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44006)] = PaneScopeAspectDesigner.HideSolution(102965);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34808)] = PaneScopeAspectDesigner.HideSolution(102969);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44013)] = PaneScopeAspectDesigner.HideSolution(102973);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(1311)] = PaneScopeAspectDesigner.HideSolution(102977);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44020)] = PaneScopeAspectDesigner.HideSolution(102981);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34811)] = PaneScopeAspectDesigner.HideSolution(102985);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44027)] = PaneScopeAspectDesigner.HideSolution(102989);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34814)] = PaneScopeAspectDesigner.HideSolution(102993);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44034)] = PaneScopeAspectDesigner.HideSolution(102997);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34817)] = PaneScopeAspectDesigner.HideSolution(103001);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44041)] = PaneScopeAspectDesigner.HideSolution(103005);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34840)] = PaneScopeAspectDesigner.HideSolution(103009);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44048)] = PaneScopeAspectDesigner.HideSolution(103013);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34859)] = PaneScopeAspectDesigner.HideSolution(103017);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44055)] = PaneScopeAspectDesigner.HideSolution(103021);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34884)] = PaneScopeAspectDesigner.HideSolution(103025);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44062)] = PaneScopeAspectDesigner.HideSolution(103029);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34907)] = PaneScopeAspectDesigner.HideSolution(103033);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44069)] = PaneScopeAspectDesigner.HideSolution(103037);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35619)] = PaneScopeAspectDesigner.HideSolution(103041);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44076)] = PaneScopeAspectDesigner.HideSolution(103045);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34947)] = PaneScopeAspectDesigner.HideSolution(103049);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44083)] = PaneScopeAspectDesigner.HideSolution(103053);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34950)] = PaneScopeAspectDesigner.HideSolution(103057);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44090)] = PaneScopeAspectDesigner.HideSolution(103061);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34953)] = PaneScopeAspectDesigner.HideSolution(103065);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44097)] = PaneScopeAspectDesigner.HideSolution(103069);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(33076)] = PaneScopeAspectDesigner.HideSolution(103073);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44104)] = PaneScopeAspectDesigner.HideSolution(103077);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34956)] = PaneScopeAspectDesigner.HideSolution(103081);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44111)] = PaneScopeAspectDesigner.HideSolution(103085);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(21469)] = PaneScopeAspectDesigner.HideSolution(103089);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44118)] = PaneScopeAspectDesigner.HideSolution(103093);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(33474)] = PaneScopeAspectDesigner.HideSolution(103097);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44125)] = PaneScopeAspectDesigner.HideSolution(103101);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34959)] = PaneScopeAspectDesigner.HideSolution(103105);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44132)] = PaneScopeAspectDesigner.HideSolution(103109);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34962)] = PaneScopeAspectDesigner.HideSolution(103113);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44139)] = PaneScopeAspectDesigner.HideSolution(103117);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34965)] = PaneScopeAspectDesigner.HideSolution(103121);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44146)] = PaneScopeAspectDesigner.HideSolution(103125);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34968)] = PaneScopeAspectDesigner.HideSolution(103129);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44153)] = PaneScopeAspectDesigner.HideSolution(103133);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34971)] = PaneScopeAspectDesigner.HideSolution(103137);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44160)] = PaneScopeAspectDesigner.HideSolution(103141);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34974)] = PaneScopeAspectDesigner.HideSolution(103145);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44167)] = PaneScopeAspectDesigner.HideSolution(103149);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34977)] = PaneScopeAspectDesigner.HideSolution(103153);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44174)] = PaneScopeAspectDesigner.HideSolution(103157);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34980)] = PaneScopeAspectDesigner.HideSolution(103161);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44181)] = PaneScopeAspectDesigner.HideSolution(103165);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34983)] = PaneScopeAspectDesigner.HideSolution(103169);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44190)] = PaneScopeAspectDesigner.HideSolution(103173);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34986)] = PaneScopeAspectDesigner.HideSolution(103177);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44197)] = PaneScopeAspectDesigner.HideSolution(103181);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34989)] = PaneScopeAspectDesigner.HideSolution(103185);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44206)] = PaneScopeAspectDesigner.HideSolution(103189);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34992)] = PaneScopeAspectDesigner.HideSolution(103193);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44213)] = PaneScopeAspectDesigner.HideSolution(103197);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34995)] = PaneScopeAspectDesigner.HideSolution(103201);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44220)] = PaneScopeAspectDesigner.HideSolution(103205);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34998)] = PaneScopeAspectDesigner.HideSolution(103209);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44227)] = PaneScopeAspectDesigner.HideSolution(103213);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35001)] = PaneScopeAspectDesigner.HideSolution(103217);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44234)] = PaneScopeAspectDesigner.HideSolution(103221);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35004)] = PaneScopeAspectDesigner.HideSolution(103225);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44241)] = PaneScopeAspectDesigner.HideSolution(103229);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(1314)] = PaneScopeAspectDesigner.HideSolution(103233);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44248)] = PaneScopeAspectDesigner.HideSolution(103237);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35007)] = PaneScopeAspectDesigner.HideSolution(103241);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44255)] = PaneScopeAspectDesigner.HideSolution(103245);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35010)] = PaneScopeAspectDesigner.HideSolution(103249);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44262)] = PaneScopeAspectDesigner.HideSolution(103253);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35013)] = PaneScopeAspectDesigner.HideSolution(103257);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44269)] = PaneScopeAspectDesigner.HideSolution(103261);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35032)] = PaneScopeAspectDesigner.HideSolution(103265);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44276)] = PaneScopeAspectDesigner.HideSolution(103269);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35039)] = PaneScopeAspectDesigner.HideSolution(103273);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44283)] = PaneScopeAspectDesigner.HideSolution(103277);
            // The alternation breaks here: two arguments from the lower run follow each other,
            // with no 44xxx entry between them. Code that pairs lines by position must not assume
            // strict alternation from this point on.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35060)] = PaneScopeAspectDesigner.HideSolution(103281);
            // BuildDomain(35431) is written here and again with HideSolution(103301), 103397,
            // 103405, 103409, 103429 and 103461. If the key text is the same each time, only the
            // final write, 103461, remains in the table. Removing or reordering any of these lines
            // changes the stored code only if it moves that last write.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103285);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44292)] = PaneScopeAspectDesigner.HideSolution(103289);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(41391)] = PaneScopeAspectDesigner.HideSolution(103293);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44299)] = PaneScopeAspectDesigner.HideSolution(103297);
            // This repeats the key from the line four entries above. With equal key text it
            // replaces that code, and a later write of the same key replaces this one in turn.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103301);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44306)] = PaneScopeAspectDesigner.HideSolution(103305);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35444)] = PaneScopeAspectDesigner.HideSolution(103309);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44313)] = PaneScopeAspectDesigner.HideSolution(103313);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35152)] = PaneScopeAspectDesigner.HideSolution(103317);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44320)] = PaneScopeAspectDesigner.HideSolution(103321);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35473)] = PaneScopeAspectDesigner.HideSolution(103325);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44327)] = PaneScopeAspectDesigner.HideSolution(103329);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35554)] = PaneScopeAspectDesigner.HideSolution(103333);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44334)] = PaneScopeAspectDesigner.HideSolution(103337);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35351)] = PaneScopeAspectDesigner.HideSolution(103341);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44343)] = PaneScopeAspectDesigner.HideSolution(103345);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35364)] = PaneScopeAspectDesigner.HideSolution(103349);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44350)] = PaneScopeAspectDesigner.HideSolution(103353);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35641)] = PaneScopeAspectDesigner.HideSolution(103357);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44359)] = PaneScopeAspectDesigner.HideSolution(103361);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35571)] = PaneScopeAspectDesigner.HideSolution(103365);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44366)] = PaneScopeAspectDesigner.HideSolution(103369);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36665)] = PaneScopeAspectDesigner.HideSolution(103373);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44373)] = PaneScopeAspectDesigner.HideSolution(103377);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35272)] = PaneScopeAspectDesigner.HideSolution(103381);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44380)] = PaneScopeAspectDesigner.HideSolution(103385);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35873)] = PaneScopeAspectDesigner.HideSolution(103389);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44387)] = PaneScopeAspectDesigner.HideSolution(103393);
            // From here to the entry with argument 44394, the 44xxx run pauses. Several lines in a
            // row draw from the lower run, including four more writes of BuildDomain(35431).
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103397);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36778)] = PaneScopeAspectDesigner.HideSolution(103401);
            // These two consecutive writes of the same argument leave only the second code,
            // 103409, in place until a later write of 35431 replaces it.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103405);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103409);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34928)] = PaneScopeAspectDesigner.HideSolution(103413);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34442)] = PaneScopeAspectDesigner.HideSolution(103417);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35220)] = PaneScopeAspectDesigner.HideSolution(103421);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35498)] = PaneScopeAspectDesigner.HideSolution(103425);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103429);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35338)] = PaneScopeAspectDesigner.HideSolution(103433);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35806)] = PaneScopeAspectDesigner.HideSolution(103437);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35662)] = PaneScopeAspectDesigner.HideSolution(103441);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36026)] = PaneScopeAspectDesigner.HideSolution(103445);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37130)] = PaneScopeAspectDesigner.HideSolution(103449);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35299)] = PaneScopeAspectDesigner.HideSolution(103453);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35951)] = PaneScopeAspectDesigner.HideSolution(103457);
            // This is the last write of BuildDomain(35431), so with equal key text this code,
            // 103461, is the one lookups return.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35431)] = PaneScopeAspectDesigner.HideSolution(103461);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37243)] = PaneScopeAspectDesigner.HideSolution(103465);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36759)] = PaneScopeAspectDesigner.HideSolution(103469);
            // The alternation with the 44xxx run resumes here. From this point that run steps by 9
            // each time (44394, 44403, 44412, …).
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44394)] = PaneScopeAspectDesigner.HideSolution(103473);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35081)] = PaneScopeAspectDesigner.HideSolution(103477);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44403)] = PaneScopeAspectDesigner.HideSolution(103481);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35102)] = PaneScopeAspectDesigner.HideSolution(103485);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44412)] = PaneScopeAspectDesigner.HideSolution(103489);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35111)] = PaneScopeAspectDesigner.HideSolution(103493);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44421)] = PaneScopeAspectDesigner.HideSolution(103497);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35180)] = PaneScopeAspectDesigner.HideSolution(103501);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44430)] = PaneScopeAspectDesigner.HideSolution(103505);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35145)] = PaneScopeAspectDesigner.HideSolution(103509);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44439)] = PaneScopeAspectDesigner.HideSolution(103513);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36131)] = PaneScopeAspectDesigner.HideSolution(103517);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44448)] = PaneScopeAspectDesigner.HideSolution(103521);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35165)] = PaneScopeAspectDesigner.HideSolution(103525);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44457)] = PaneScopeAspectDesigner.HideSolution(103529);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35716)] = PaneScopeAspectDesigner.HideSolution(103533);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44466)] = PaneScopeAspectDesigner.HideSolution(103537);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36307)] = PaneScopeAspectDesigner.HideSolution(103541);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44475)] = PaneScopeAspectDesigner.HideSolution(103545);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35824)] = PaneScopeAspectDesigner.HideSolution(103549);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44484)] = PaneScopeAspectDesigner.HideSolution(103553);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35245)] = PaneScopeAspectDesigner.HideSolution(103557);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44493)] = PaneScopeAspectDesigner.HideSolution(103561);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36000)] = PaneScopeAspectDesigner.HideSolution(103565);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44502)] = PaneScopeAspectDesigner.HideSolution(103569);
            // This second write of BuildDomain(34540) supersedes the code set near the top,
            // leaving 103573 for that key when the text matches.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(34540)] = PaneScopeAspectDesigner.HideSolution(103573);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44511)] = PaneScopeAspectDesigner.HideSolution(103577);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36224)] = PaneScopeAspectDesigner.HideSolution(103581);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44520)] = PaneScopeAspectDesigner.HideSolution(103585);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35673)] = PaneScopeAspectDesigner.HideSolution(103589);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44529)] = PaneScopeAspectDesigner.HideSolution(103593);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36150)] = PaneScopeAspectDesigner.HideSolution(103597);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44538)] = PaneScopeAspectDesigner.HideSolution(103601);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36067)] = PaneScopeAspectDesigner.HideSolution(103605);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44547)] = PaneScopeAspectDesigner.HideSolution(103609);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36201)] = PaneScopeAspectDesigner.HideSolution(103613);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44556)] = PaneScopeAspectDesigner.HideSolution(103617);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36280)] = PaneScopeAspectDesigner.HideSolution(103621);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44565)] = PaneScopeAspectDesigner.HideSolution(103625);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35630)] = PaneScopeAspectDesigner.HideSolution(103629);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44574)] = PaneScopeAspectDesigner.HideSolution(103633);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36021)] = PaneScopeAspectDesigner.HideSolution(103637);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44583)] = PaneScopeAspectDesigner.HideSolution(103641);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35412)] = PaneScopeAspectDesigner.HideSolution(103645);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44592)] = PaneScopeAspectDesigner.HideSolution(103649);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35383)] = PaneScopeAspectDesigner.HideSolution(103653);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44601)] = PaneScopeAspectDesigner.HideSolution(103657);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35742)] = PaneScopeAspectDesigner.HideSolution(103661);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44610)] = PaneScopeAspectDesigner.HideSolution(103665);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35977)] = PaneScopeAspectDesigner.HideSolution(103669);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44619)] = PaneScopeAspectDesigner.HideSolution(103673);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35878)] = PaneScopeAspectDesigner.HideSolution(103677);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44628)] = PaneScopeAspectDesigner.HideSolution(103681);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35525)] = PaneScopeAspectDesigner.HideSolution(103685);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44637)] = PaneScopeAspectDesigner.HideSolution(103689);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36097)] = PaneScopeAspectDesigner.HideSolution(103693);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44646)] = PaneScopeAspectDesigner.HideSolution(103697);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36052)] = PaneScopeAspectDesigner.HideSolution(103701);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44655)] = PaneScopeAspectDesigner.HideSolution(103705);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36174)] = PaneScopeAspectDesigner.HideSolution(103709);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44664)] = PaneScopeAspectDesigner.HideSolution(103713);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35594)] = PaneScopeAspectDesigner.HideSolution(103717);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44673)] = PaneScopeAspectDesigner.HideSolution(103721);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36381)] = PaneScopeAspectDesigner.HideSolution(103725);
            // The 44xxx run skips from 44673 to 44691 here. The gap does not affect the table,
            // because each key is stored independently.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44691)] = PaneScopeAspectDesigner.HideSolution(103729);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36339)] = PaneScopeAspectDesigner.HideSolution(103733);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44700)] = PaneScopeAspectDesigner.HideSolution(103737);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36405)] = PaneScopeAspectDesigner.HideSolution(103741);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44709)] = PaneScopeAspectDesigner.HideSolution(103745);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36362)] = PaneScopeAspectDesigner.HideSolution(103749);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44718)] = PaneScopeAspectDesigner.HideSolution(103753);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36394)] = PaneScopeAspectDesigner.HideSolution(103757);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44727)] = PaneScopeAspectDesigner.HideSolution(103761);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35819)] = PaneScopeAspectDesigner.HideSolution(103765);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44736)] = PaneScopeAspectDesigner.HideSolution(103769);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36418)] = PaneScopeAspectDesigner.HideSolution(103773);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44745)] = PaneScopeAspectDesigner.HideSolution(103777);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36490)] = PaneScopeAspectDesigner.HideSolution(103781);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44754)] = PaneScopeAspectDesigner.HideSolution(103785);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36435)] = PaneScopeAspectDesigner.HideSolution(103789);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44763)] = PaneScopeAspectDesigner.HideSolution(103793);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36448)] = PaneScopeAspectDesigner.HideSolution(103797);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44772)] = PaneScopeAspectDesigner.HideSolution(103801);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36471)] = PaneScopeAspectDesigner.HideSolution(103805);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44781)] = PaneScopeAspectDesigner.HideSolution(103809);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36558)] = PaneScopeAspectDesigner.HideSolution(103813);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44790)] = PaneScopeAspectDesigner.HideSolution(103817);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36503)] = PaneScopeAspectDesigner.HideSolution(103821);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44799)] = PaneScopeAspectDesigner.HideSolution(103825);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36516)] = PaneScopeAspectDesigner.HideSolution(103829);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44808)] = PaneScopeAspectDesigner.HideSolution(103833);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36539)] = PaneScopeAspectDesigner.HideSolution(103837);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44817)] = PaneScopeAspectDesigner.HideSolution(103841);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36045)] = PaneScopeAspectDesigner.HideSolution(103845);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44826)] = PaneScopeAspectDesigner.HideSolution(103849);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36571)] = PaneScopeAspectDesigner.HideSolution(103853);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44835)] = PaneScopeAspectDesigner.HideSolution(103857);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36639)] = PaneScopeAspectDesigner.HideSolution(103861);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44844)] = PaneScopeAspectDesigner.HideSolution(103865);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36584)] = PaneScopeAspectDesigner.HideSolution(103869);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44853)] = PaneScopeAspectDesigner.HideSolution(103873);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36597)] = PaneScopeAspectDesigner.HideSolution(103877);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44862)] = PaneScopeAspectDesigner.HideSolution(103881);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36652)] = PaneScopeAspectDesigner.HideSolution(103885);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44871)] = PaneScopeAspectDesigner.HideSolution(103889);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36620)] = PaneScopeAspectDesigner.HideSolution(103893);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44880)] = PaneScopeAspectDesigner.HideSolution(103897);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36263)] = PaneScopeAspectDesigner.HideSolution(103901);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44889)] = PaneScopeAspectDesigner.HideSolution(103905);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35860)] = PaneScopeAspectDesigner.HideSolution(103909);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44898)] = PaneScopeAspectDesigner.HideSolution(103913);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36733)] = PaneScopeAspectDesigner.HideSolution(103917);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44907)] = PaneScopeAspectDesigner.HideSolution(103921);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36678)] = PaneScopeAspectDesigner.HideSolution(103925);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44916)] = PaneScopeAspectDesigner.HideSolution(103929);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36691)] = PaneScopeAspectDesigner.HideSolution(103933);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44925)] = PaneScopeAspectDesigner.HideSolution(103937);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36714)] = PaneScopeAspectDesigner.HideSolution(103941);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44934)] = PaneScopeAspectDesigner.HideSolution(103945);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36746)] = PaneScopeAspectDesigner.HideSolution(103949);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44943)] = PaneScopeAspectDesigner.HideSolution(103953);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36086)] = PaneScopeAspectDesigner.HideSolution(103957);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44952)] = PaneScopeAspectDesigner.HideSolution(103961);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35956)] = PaneScopeAspectDesigner.HideSolution(103965);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44961)] = PaneScopeAspectDesigner.HideSolution(103969);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36846)] = PaneScopeAspectDesigner.HideSolution(103973);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44970)] = PaneScopeAspectDesigner.HideSolution(103977);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36791)] = PaneScopeAspectDesigner.HideSolution(103981);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44979)] = PaneScopeAspectDesigner.HideSolution(103985);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36804)] = PaneScopeAspectDesigner.HideSolution(103989);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44988)] = PaneScopeAspectDesigner.HideSolution(103993);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36870)] = PaneScopeAspectDesigner.HideSolution(103997);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(44997)] = PaneScopeAspectDesigner.HideSolution(104001);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36827)] = PaneScopeAspectDesigner.HideSolution(104005);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45006)] = PaneScopeAspectDesigner.HideSolution(104009);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36859)] = PaneScopeAspectDesigner.HideSolution(104013);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45015)] = PaneScopeAspectDesigner.HideSolution(104017);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35903)] = PaneScopeAspectDesigner.HideSolution(104021);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45024)] = PaneScopeAspectDesigner.HideSolution(104025);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36883)] = PaneScopeAspectDesigner.HideSolution(104029);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45033)] = PaneScopeAspectDesigner.HideSolution(104033);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36955)] = PaneScopeAspectDesigner.HideSolution(104037);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45042)] = PaneScopeAspectDesigner.HideSolution(104041);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36900)] = PaneScopeAspectDesigner.HideSolution(104045);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45051)] = PaneScopeAspectDesigner.HideSolution(104049);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36913)] = PaneScopeAspectDesigner.HideSolution(104053);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45060)] = PaneScopeAspectDesigner.HideSolution(104057);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36936)] = PaneScopeAspectDesigner.HideSolution(104061);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45069)] = PaneScopeAspectDesigner.HideSolution(104065);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37023)] = PaneScopeAspectDesigner.HideSolution(104069);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45078)] = PaneScopeAspectDesigner.HideSolution(104073);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36968)] = PaneScopeAspectDesigner.HideSolution(104077);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45087)] = PaneScopeAspectDesigner.HideSolution(104081);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36981)] = PaneScopeAspectDesigner.HideSolution(104085);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45096)] = PaneScopeAspectDesigner.HideSolution(104089);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37004)] = PaneScopeAspectDesigner.HideSolution(104093);
            // Two lower-run arguments appear back to back here, 37004 and 36256, so the
            // alternation shifts by one line again until the next 44xxx entry.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36256)] = PaneScopeAspectDesigner.HideSolution(104097);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45105)] = PaneScopeAspectDesigner.HideSolution(104101);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37036)] = PaneScopeAspectDesigner.HideSolution(104105);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45114)] = PaneScopeAspectDesigner.HideSolution(104109);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37104)] = PaneScopeAspectDesigner.HideSolution(104113);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45123)] = PaneScopeAspectDesigner.HideSolution(104117);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37049)] = PaneScopeAspectDesigner.HideSolution(104121);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45132)] = PaneScopeAspectDesigner.HideSolution(104125);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37062)] = PaneScopeAspectDesigner.HideSolution(104129);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45141)] = PaneScopeAspectDesigner.HideSolution(104133);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37117)] = PaneScopeAspectDesigner.HideSolution(104137);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45150)] = PaneScopeAspectDesigner.HideSolution(104141);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37085)] = PaneScopeAspectDesigner.HideSolution(104145);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45159)] = PaneScopeAspectDesigner.HideSolution(104149);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36118)] = PaneScopeAspectDesigner.HideSolution(104153);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45168)] = PaneScopeAspectDesigner.HideSolution(104157);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(35938)] = PaneScopeAspectDesigner.HideSolution(104161);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45177)] = PaneScopeAspectDesigner.HideSolution(104165);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37198)] = PaneScopeAspectDesigner.HideSolution(104169);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45186)] = PaneScopeAspectDesigner.HideSolution(104173);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37143)] = PaneScopeAspectDesigner.HideSolution(104177);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45195)] = PaneScopeAspectDesigner.HideSolution(104181);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37156)] = PaneScopeAspectDesigner.HideSolution(104185);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45204)] = PaneScopeAspectDesigner.HideSolution(104189);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37179)] = PaneScopeAspectDesigner.HideSolution(104193);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45213)] = PaneScopeAspectDesigner.HideSolution(104197);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37211)] = PaneScopeAspectDesigner.HideSolution(104201);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(45222)] = PaneScopeAspectDesigner.HideSolution(104205);
            timerMap[ImageOptionsAspectDesigner.BuildDomain(36163)] = PaneScopeAspectDesigner.HideSolution(104209);
            // The final entry has no 44xxx partner after it. The method ends with the table
            // complete and nothing returned; callers read timerMap directly.
            timerMap[ImageOptionsAspectDesigner.BuildDomain(37224)] = PaneScopeAspectDesigner.HideSolution(104213);
        }
    }
}
