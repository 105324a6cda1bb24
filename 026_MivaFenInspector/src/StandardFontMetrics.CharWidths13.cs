using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Inspector
{
	internal partial class StandardFontMetrics
	{
		/// <summary>
		/// Fills charWidths13, the table that GetCharWidths returns for index 13. Each entry
		/// takes its key and its value from PaneManagerContextEditor.SaveLine. Key and value
		/// arguments alternate in steps of 4: a key argument n is paired with the value argument n
		/// + 4, and the next key argument is n + 8. For example, the first entry uses 1372034 for
		/// the key and 1372038 for the value, and the second uses 1372042 and 1372046. Keep this
		/// stride if entries are added or removed, so that no argument is read as both a key and a
		/// value.
		/// </summary>
		private static void FillCharWidths13()
		{
            // A new dictionary is assigned to the field before any entry is added. A caller that
            // already holds the previous instance keeps that instance unchanged. A caller that
            // reads the field while this method runs can see a partly filled table. Calling the
            // method again discards all earlier entries instead of merging with them.
            charWidths13 = new Dictionary<char, int>();
            // The indexer is used rather than Add, so a key that comes up twice does not throw.
            // The later assignment overwrites the earlier one, which means the order of these
            // lines decides the value that wins for any repeated key. The cast to char keeps only
            // the low 16 bits of the returned int in the default unchecked context, so two
            // different results can end up as the same key. If the code is compiled as checked, a
            // result outside the char range throws OverflowException and leaves the table partly
            // filled.
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372034)] = PaneManagerContextEditor.SaveLine(1372038);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372042)] = PaneManagerContextEditor.SaveLine(1372046);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372050)] = PaneManagerContextEditor.SaveLine(1372054);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372058)] = PaneManagerContextEditor.SaveLine(1372062);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372066)] = PaneManagerContextEditor.SaveLine(1372070);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372074)] = PaneManagerContextEditor.SaveLine(1372078);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372082)] = PaneManagerContextEditor.SaveLine(1372086);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372090)] = PaneManagerContextEditor.SaveLine(1372094);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372098)] = PaneManagerContextEditor.SaveLine(1372102);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372106)] = PaneManagerContextEditor.SaveLine(1372110);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372114)] = PaneManagerContextEditor.SaveLine(1372118);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372122)] = PaneManagerContextEditor.SaveLine(1372126);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372130)] = PaneManagerContextEditor.SaveLine(1372134);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372138)] = PaneManagerContextEditor.SaveLine(1372142);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372146)] = PaneManagerContextEditor.SaveLine(1372150);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372154)] = PaneManagerContextEditor.SaveLine(1372158);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372162)] = PaneManagerContextEditor.SaveLine(1372166);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372170)] = PaneManagerContextEditor.SaveLine(1372174);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372178)] = PaneManagerContextEditor.SaveLine(1372182);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372186)] = PaneManagerContextEditor.SaveLine(1372190);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372194)] = PaneManagerContextEditor.SaveLine(1372198);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372202)] = PaneManagerContextEditor.SaveLine(1372206);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372210)] = PaneManagerContextEditor.SaveLine(1372214);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372218)] = PaneManagerContextEditor.SaveLine(1372222);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372226)] = PaneManagerContextEditor.SaveLine(1372230);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372234)] = PaneManagerContextEditor.SaveLine(1372238);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372242)] = PaneManagerContextEditor.SaveLine(1372246);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372250)] = PaneManagerContextEditor.SaveLine(1372254);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372258)] = PaneManagerContextEditor.SaveLine(1372262);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372266)] = PaneManagerContextEditor.SaveLine(1372270);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372274)] = PaneManagerContextEditor.SaveLine(1372278);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372282)] = PaneManagerContextEditor.SaveLine(1372286);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372290)] = PaneManagerContextEditor.SaveLine(1372294);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372298)] = PaneManagerContextEditor.SaveLine(1372302);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372306)] = PaneManagerContextEditor.SaveLine(1372310);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372314)] = PaneManagerContextEditor.SaveLine(1372318);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372322)] = PaneManagerContextEditor.SaveLine(1372326);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372330)] = PaneManagerContextEditor.SaveLine(1372334);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372338)] = PaneManagerContextEditor.SaveLine(1372342);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372346)] = PaneManagerContextEditor.SaveLine(1372350);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372354)] = PaneManagerContextEditor.SaveLine(1372358);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372362)] = PaneManagerContextEditor.SaveLine(1372366);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372370)] = PaneManagerContextEditor.SaveLine(1372374);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372378)] = PaneManagerContextEditor.SaveLine(1372382);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372386)] = PaneManagerContextEditor.SaveLine(1372390);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372394)] = PaneManagerContextEditor.SaveLine(1372398);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372402)] = PaneManagerContextEditor.SaveLine(1372406);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372410)] = PaneManagerContextEditor.SaveLine(1372414);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372418)] = PaneManagerContextEditor.SaveLine(1372422);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372426)] = PaneManagerContextEditor.SaveLine(1372430);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372434)] = PaneManagerContextEditor.SaveLine(1372438);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372442)] = PaneManagerContextEditor.SaveLine(1372446);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372450)] = PaneManagerContextEditor.SaveLine(1372454);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372458)] = PaneManagerContextEditor.SaveLine(1372462);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372466)] = PaneManagerContextEditor.SaveLine(1372470);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372474)] = PaneManagerContextEditor.SaveLine(1372478);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372482)] = PaneManagerContextEditor.SaveLine(1372486);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372490)] = PaneManagerContextEditor.SaveLine(1372494);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372498)] = PaneManagerContextEditor.SaveLine(1372502);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372506)] = PaneManagerContextEditor.SaveLine(1372510);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372514)] = PaneManagerContextEditor.SaveLine(1372518);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372522)] = PaneManagerContextEditor.SaveLine(1372526);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372530)] = PaneManagerContextEditor.SaveLine(1372534);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372538)] = PaneManagerContextEditor.SaveLine(1372542);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372546)] = PaneManagerContextEditor.SaveLine(1372550);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372554)] = PaneManagerContextEditor.SaveLine(1372558);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372562)] = PaneManagerContextEditor.SaveLine(1372566);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372570)] = PaneManagerContextEditor.SaveLine(1372574);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372578)] = PaneManagerContextEditor.SaveLine(1372582);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372586)] = PaneManagerContextEditor.SaveLine(1372590);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372594)] = PaneManagerContextEditor.SaveLine(1372598);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372602)] = PaneManagerContextEditor.SaveLine(1372606);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372610)] = PaneManagerContextEditor.SaveLine(1372614);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372618)] = PaneManagerContextEditor.SaveLine(1372622);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372626)] = PaneManagerContextEditor.SaveLine(1372630);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372634)] = PaneManagerContextEditor.SaveLine(1372638);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372642)] = PaneManagerContextEditor.SaveLine(1372646);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372650)] = PaneManagerContextEditor.SaveLine(1372654);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372658)] = PaneManagerContextEditor.SaveLine(1372662);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372666)] = PaneManagerContextEditor.SaveLine(1372670);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372674)] = PaneManagerContextEditor.SaveLine(1372678);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372682)] = PaneManagerContextEditor.SaveLine(1372686);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372690)] = PaneManagerContextEditor.SaveLine(1372694);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372698)] = PaneManagerContextEditor.SaveLine(1372702);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372706)] = PaneManagerContextEditor.SaveLine(1372710);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372714)] = PaneManagerContextEditor.SaveLine(1372718);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372722)] = PaneManagerContextEditor.SaveLine(1372726);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372730)] = PaneManagerContextEditor.SaveLine(1372734);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372738)] = PaneManagerContextEditor.SaveLine(1372742);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372746)] = PaneManagerContextEditor.SaveLine(1372750);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372754)] = PaneManagerContextEditor.SaveLine(1372758);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372762)] = PaneManagerContextEditor.SaveLine(1372766);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372770)] = PaneManagerContextEditor.SaveLine(1372774);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372778)] = PaneManagerContextEditor.SaveLine(1372782);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372786)] = PaneManagerContextEditor.SaveLine(1372790);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372794)] = PaneManagerContextEditor.SaveLine(1372798);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372802)] = PaneManagerContextEditor.SaveLine(1372806);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372810)] = PaneManagerContextEditor.SaveLine(1372814);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372818)] = PaneManagerContextEditor.SaveLine(1372822);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372826)] = PaneManagerContextEditor.SaveLine(1372830);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372834)] = PaneManagerContextEditor.SaveLine(1372838);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372842)] = PaneManagerContextEditor.SaveLine(1372846);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372850)] = PaneManagerContextEditor.SaveLine(1372854);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372858)] = PaneManagerContextEditor.SaveLine(1372862);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372866)] = PaneManagerContextEditor.SaveLine(1372870);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372874)] = PaneManagerContextEditor.SaveLine(1372878);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372882)] = PaneManagerContextEditor.SaveLine(1372886);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372890)] = PaneManagerContextEditor.SaveLine(1372894);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372898)] = PaneManagerContextEditor.SaveLine(1372902);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372906)] = PaneManagerContextEditor.SaveLine(1372910);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372914)] = PaneManagerContextEditor.SaveLine(1372918);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372922)] = PaneManagerContextEditor.SaveLine(1372926);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372930)] = PaneManagerContextEditor.SaveLine(1372934);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372938)] = PaneManagerContextEditor.SaveLine(1372942);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372946)] = PaneManagerContextEditor.SaveLine(1372950);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372954)] = PaneManagerContextEditor.SaveLine(1372958);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372962)] = PaneManagerContextEditor.SaveLine(1372966);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372970)] = PaneManagerContextEditor.SaveLine(1372974);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372978)] = PaneManagerContextEditor.SaveLine(1372982);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372986)] = PaneManagerContextEditor.SaveLine(1372990);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1372994)] = PaneManagerContextEditor.SaveLine(1372998);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373002)] = PaneManagerContextEditor.SaveLine(1373006);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373010)] = PaneManagerContextEditor.SaveLine(1373014);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373018)] = PaneManagerContextEditor.SaveLine(1373022);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373026)] = PaneManagerContextEditor.SaveLine(1373030);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373034)] = PaneManagerContextEditor.SaveLine(1373038);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373042)] = PaneManagerContextEditor.SaveLine(1373046);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373050)] = PaneManagerContextEditor.SaveLine(1373054);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373058)] = PaneManagerContextEditor.SaveLine(1373062);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373066)] = PaneManagerContextEditor.SaveLine(1373070);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373074)] = PaneManagerContextEditor.SaveLine(1373078);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373082)] = PaneManagerContextEditor.SaveLine(1373086);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373090)] = PaneManagerContextEditor.SaveLine(1373094);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373098)] = PaneManagerContextEditor.SaveLine(1373102);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373106)] = PaneManagerContextEditor.SaveLine(1373110);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373114)] = PaneManagerContextEditor.SaveLine(1373118);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373122)] = PaneManagerContextEditor.SaveLine(1373126);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373130)] = PaneManagerContextEditor.SaveLine(1373134);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373138)] = PaneManagerContextEditor.SaveLine(1373142);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373146)] = PaneManagerContextEditor.SaveLine(1373150);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373154)] = PaneManagerContextEditor.SaveLine(1373158);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373162)] = PaneManagerContextEditor.SaveLine(1373166);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373170)] = PaneManagerContextEditor.SaveLine(1373174);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373178)] = PaneManagerContextEditor.SaveLine(1373182);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373186)] = PaneManagerContextEditor.SaveLine(1373190);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373194)] = PaneManagerContextEditor.SaveLine(1373198);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373202)] = PaneManagerContextEditor.SaveLine(1373206);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373210)] = PaneManagerContextEditor.SaveLine(1373214);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373218)] = PaneManagerContextEditor.SaveLine(1373222);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373226)] = PaneManagerContextEditor.SaveLine(1373230);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373234)] = PaneManagerContextEditor.SaveLine(1373238);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373242)] = PaneManagerContextEditor.SaveLine(1373246);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373250)] = PaneManagerContextEditor.SaveLine(1373254);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373258)] = PaneManagerContextEditor.SaveLine(1373262);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373266)] = PaneManagerContextEditor.SaveLine(1373270);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373274)] = PaneManagerContextEditor.SaveLine(1373278);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373282)] = PaneManagerContextEditor.SaveLine(1373286);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373290)] = PaneManagerContextEditor.SaveLine(1373294);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373298)] = PaneManagerContextEditor.SaveLine(1373302);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373306)] = PaneManagerContextEditor.SaveLine(1373310);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373314)] = PaneManagerContextEditor.SaveLine(1373318);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373322)] = PaneManagerContextEditor.SaveLine(1373326);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373330)] = PaneManagerContextEditor.SaveLine(1373334);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373338)] = PaneManagerContextEditor.SaveLine(1373342);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373346)] = PaneManagerContextEditor.SaveLine(1373350);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373354)] = PaneManagerContextEditor.SaveLine(1373358);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373362)] = PaneManagerContextEditor.SaveLine(1373366);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373370)] = PaneManagerContextEditor.SaveLine(1373374);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373378)] = PaneManagerContextEditor.SaveLine(1373382);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373386)] = PaneManagerContextEditor.SaveLine(1373390);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373394)] = PaneManagerContextEditor.SaveLine(1373398);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373402)] = PaneManagerContextEditor.SaveLine(1373406);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373410)] = PaneManagerContextEditor.SaveLine(1373414);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373418)] = PaneManagerContextEditor.SaveLine(1373422);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373426)] = PaneManagerContextEditor.SaveLine(1373430);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373434)] = PaneManagerContextEditor.SaveLine(1373438);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373442)] = PaneManagerContextEditor.SaveLine(1373446);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373450)] = PaneManagerContextEditor.SaveLine(1373454);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373458)] = PaneManagerContextEditor.SaveLine(1373462);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373466)] = PaneManagerContextEditor.SaveLine(1373470);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373474)] = PaneManagerContextEditor.SaveLine(1373478);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373482)] = PaneManagerContextEditor.SaveLine(1373486);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373490)] = PaneManagerContextEditor.SaveLine(1373494);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373498)] = PaneManagerContextEditor.SaveLine(1373502);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373506)] = PaneManagerContextEditor.SaveLine(1373510);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373514)] = PaneManagerContextEditor.SaveLine(1373518);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373522)] = PaneManagerContextEditor.SaveLine(1373526);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373530)] = PaneManagerContextEditor.SaveLine(1373534);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373538)] = PaneManagerContextEditor.SaveLine(1373542);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373546)] = PaneManagerContextEditor.SaveLine(1373550);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373554)] = PaneManagerContextEditor.SaveLine(1373558);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373562)] = PaneManagerContextEditor.SaveLine(1373566);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373570)] = PaneManagerContextEditor.SaveLine(1373574);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373578)] = PaneManagerContextEditor.SaveLine(1373582);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373586)] = PaneManagerContextEditor.SaveLine(1373590);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373594)] = PaneManagerContextEditor.SaveLine(1373598);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373602)] = PaneManagerContextEditor.SaveLine(1373606);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373610)] = PaneManagerContextEditor.SaveLine(1373614);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373618)] = PaneManagerContextEditor.SaveLine(1373622);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373626)] = PaneManagerContextEditor.SaveLine(1373630);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373634)] = PaneManagerContextEditor.SaveLine(1373638);
            charWidths13[(char)PaneManagerContextEditor.SaveLine(1373642)] = PaneManagerContextEditor.SaveLine(1373646);
        }

		/// <summary>
		/// Returns one of the fourteen lookup tables, chosen by an index from 0 to 13. The result
		/// is the shared instance stored in the field, not a copy, so any change a caller makes to
		/// it is seen by every other user of that table. A caller should not modify it unless that
		/// sharing is intended.
		/// </summary>
		internal static Dictionary<char, int> GetCharWidths(int font)
		{
			// Starts as null so that any index outside 0 to 13 falls through the switch without a
			// match and returns null, with no exception. Callers must check for null whenever the
			// index is not known to be in range.
			Dictionary<char, int> registry = null;
			switch (font)
			{
				// The mapping from index to field is fixed by these cases. Reordering them changes
				// which table every caller gets for a given index.
				case 0:
					registry = charWidths0;
					break;
				case 1:
					registry = charWidths1;
					break;
				case 2:
					registry = charWidths2;
					break;
				case 3:
					registry = charWidths3;
					break;
				case 4:
					registry = charWidths4;
					break;
				case 5:
					registry = charWidths5;
					break;
				case 6:
					registry = charWidths6;
					break;
				case 7:
					registry = charWidths7;
					break;
				case 8:
					registry = charWidths8;
					break;
				case 9:
					registry = charWidths9;
					break;
				case 10:
					registry = charWidths10;
					break;
				case 11:
					registry = charWidths11;
					break;
				case 12:
					registry = charWidths12;
					break;
				// Index 13 returns the table that FillCharWidths13 builds. It stays null until that
				// method has run at least once.
				case 13:
					registry = charWidths13;
					break;
			}
			// Null is also returned for an index that is in range when the field it selects has
			// not been assigned yet. A null result therefore does not prove that the index was
			// invalid.
			return registry;
		}
	}
}
