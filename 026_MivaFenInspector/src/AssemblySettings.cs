using System;
using System.Text;

namespace MivaFen.Inspector
{
    public class AssemblySettings : CommanselneNoer
    {
        public AssemblySettings() { }

        public AssemblySettings(string lineAvailable) : base(lineAvailable) { }

        /// <summary>
        /// Fills the character table and the start, stop and check settings, replacing any values
        /// the base class set before this runs.
        /// </summary>
        protected override void RegisterProcess()
                {
                        // The start character is kept as a char; the value zero means "no start
                        // character", and AttachSelection then leaves the prefix empty.
                        timerEnabled = (char)PaneManagerContextEditor.SaveLine(1274045);
                        // The stop character follows the same rule: zero means no suffix is
                        // written.
                        parentManager = (char)PaneManagerContextEditor.SaveLine(1274049);
                        activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
                        pathDisposed = PaneManagerContextEditor.AttachDrive(1274053);
                        valuesEnabled = PaneManagerContextEditor.AttachDrive(1274061);
                        // Each entry maps a key character to a ServerScope built from a char, a
                        // number and a new zero-filled byte array. Assignment through the indexer
                        // never throws on a repeated key; a later line with the same key silently
                        // replaces the earlier entry, so the order of these lines matters only
                        // when keys repeat.
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274069)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274073), PaneManagerContextEditor.SaveLine(1274077), new byte[PaneManagerContextEditor.SaveLine(1274081)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274096)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274100), PaneManagerContextEditor.SaveLine(1274104), new byte[PaneManagerContextEditor.SaveLine(1274108)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274123)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274127), PaneManagerContextEditor.SaveLine(1274131), new byte[PaneManagerContextEditor.SaveLine(1274135)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274150)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274154), PaneManagerContextEditor.SaveLine(1274158), new byte[PaneManagerContextEditor.SaveLine(1274162)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274177)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274181), PaneManagerContextEditor.SaveLine(1274185), new byte[PaneManagerContextEditor.SaveLine(1274189)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274204)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274208), PaneManagerContextEditor.SaveLine(1274212), new byte[PaneManagerContextEditor.SaveLine(1274216)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274231)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274235), PaneManagerContextEditor.SaveLine(1274239), new byte[PaneManagerContextEditor.SaveLine(1274243)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274258)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274262), PaneManagerContextEditor.SaveLine(1274266), new byte[PaneManagerContextEditor.SaveLine(1274270)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274285)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274289), PaneManagerContextEditor.SaveLine(1274293), new byte[PaneManagerContextEditor.SaveLine(1274297)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274312)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274316), PaneManagerContextEditor.SaveLine(1274320), new byte[PaneManagerContextEditor.SaveLine(1274324)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274339)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274343), PaneManagerContextEditor.SaveLine(1274347), new byte[PaneManagerContextEditor.SaveLine(1274351)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274366)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274370), PaneManagerContextEditor.SaveLine(1274374), new byte[PaneManagerContextEditor.SaveLine(1274378)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274393)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274397), PaneManagerContextEditor.SaveLine(1274401), new byte[PaneManagerContextEditor.SaveLine(1274405)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274420)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274424), PaneManagerContextEditor.SaveLine(1274428), new byte[PaneManagerContextEditor.SaveLine(1274432)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274447)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274451), PaneManagerContextEditor.SaveLine(1274455), new byte[PaneManagerContextEditor.SaveLine(1274459)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274474)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274478), PaneManagerContextEditor.SaveLine(1274482), new byte[PaneManagerContextEditor.SaveLine(1274486)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274501)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274505), PaneManagerContextEditor.SaveLine(1274509), new byte[PaneManagerContextEditor.SaveLine(1274513)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274528)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274532), PaneManagerContextEditor.SaveLine(1274536), new byte[PaneManagerContextEditor.SaveLine(1274540)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274555)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274559), PaneManagerContextEditor.SaveLine(1274563), new byte[PaneManagerContextEditor.SaveLine(1274567)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274582)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274586), PaneManagerContextEditor.SaveLine(1274590), new byte[PaneManagerContextEditor.SaveLine(1274594)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274609)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274613), PaneManagerContextEditor.SaveLine(1274617), new byte[PaneManagerContextEditor.SaveLine(1274621)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274636)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274640), PaneManagerContextEditor.SaveLine(1274644), new byte[PaneManagerContextEditor.SaveLine(1274648)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274663)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274667), PaneManagerContextEditor.SaveLine(1274671), new byte[PaneManagerContextEditor.SaveLine(1274675)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274690)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274694), PaneManagerContextEditor.SaveLine(1274698), new byte[PaneManagerContextEditor.SaveLine(1274702)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274717)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274721), PaneManagerContextEditor.SaveLine(1274725), new byte[PaneManagerContextEditor.SaveLine(1274729)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274744)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274748), PaneManagerContextEditor.SaveLine(1274752), new byte[PaneManagerContextEditor.SaveLine(1274756)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274771)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274775), PaneManagerContextEditor.SaveLine(1274779), new byte[PaneManagerContextEditor.SaveLine(1274783)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274798)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274802), PaneManagerContextEditor.SaveLine(1274806), new byte[PaneManagerContextEditor.SaveLine(1274810)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274825)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274829), PaneManagerContextEditor.SaveLine(1274833), new byte[PaneManagerContextEditor.SaveLine(1274837)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274852)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274856), PaneManagerContextEditor.SaveLine(1274860), new byte[PaneManagerContextEditor.SaveLine(1274864)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274879)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274883), PaneManagerContextEditor.SaveLine(1274887), new byte[PaneManagerContextEditor.SaveLine(1274891)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274906)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274910), PaneManagerContextEditor.SaveLine(1274914), new byte[PaneManagerContextEditor.SaveLine(1274918)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274933)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274937), PaneManagerContextEditor.SaveLine(1274941), new byte[PaneManagerContextEditor.SaveLine(1274945)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274960)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274964), PaneManagerContextEditor.SaveLine(1274968), new byte[PaneManagerContextEditor.SaveLine(1274972)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1274987)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1274991), PaneManagerContextEditor.SaveLine(1274995), new byte[PaneManagerContextEditor.SaveLine(1274999)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275014)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275018), PaneManagerContextEditor.SaveLine(1275022), new byte[PaneManagerContextEditor.SaveLine(1275026)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275041)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275045), PaneManagerContextEditor.SaveLine(1275049), new byte[PaneManagerContextEditor.SaveLine(1275053)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275068)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275072), PaneManagerContextEditor.SaveLine(1275076), new byte[PaneManagerContextEditor.SaveLine(1275080)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275095)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275099), PaneManagerContextEditor.SaveLine(1275103), new byte[PaneManagerContextEditor.SaveLine(1275107)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275122)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275126), PaneManagerContextEditor.SaveLine(1275130), new byte[PaneManagerContextEditor.SaveLine(1275134)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275149)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275153), PaneManagerContextEditor.SaveLine(1275157), new byte[PaneManagerContextEditor.SaveLine(1275161)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275176)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275180), PaneManagerContextEditor.SaveLine(1275184), new byte[PaneManagerContextEditor.SaveLine(1275188)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275203)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275207), PaneManagerContextEditor.SaveLine(1275211), new byte[PaneManagerContextEditor.SaveLine(1275215)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275230)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275234), PaneManagerContextEditor.SaveLine(1275238), new byte[PaneManagerContextEditor.SaveLine(1275242)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275257)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275261), PaneManagerContextEditor.SaveLine(1275265), new byte[PaneManagerContextEditor.SaveLine(1275269)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275284)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275288), PaneManagerContextEditor.SaveLine(1275292), new byte[PaneManagerContextEditor.SaveLine(1275296)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275311)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275315), PaneManagerContextEditor.SaveLine(1275319), new byte[PaneManagerContextEditor.SaveLine(1275323)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275338)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275342), PaneManagerContextEditor.SaveLine(1275346), new byte[PaneManagerContextEditor.SaveLine(1275350)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275365)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275369), PaneManagerContextEditor.SaveLine(1275373), new byte[PaneManagerContextEditor.SaveLine(1275377)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275392)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275396), PaneManagerContextEditor.SaveLine(1275400), new byte[PaneManagerContextEditor.SaveLine(1275404)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275419)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275423), PaneManagerContextEditor.SaveLine(1275427), new byte[PaneManagerContextEditor.SaveLine(1275431)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275446)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275450), PaneManagerContextEditor.SaveLine(1275454), new byte[PaneManagerContextEditor.SaveLine(1275458)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275473)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275477), PaneManagerContextEditor.SaveLine(1275481), new byte[PaneManagerContextEditor.SaveLine(1275485)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275500)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275504), PaneManagerContextEditor.SaveLine(1275508), new byte[PaneManagerContextEditor.SaveLine(1275512)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275527)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275531), PaneManagerContextEditor.SaveLine(1275535), new byte[PaneManagerContextEditor.SaveLine(1275539)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275554)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275558), PaneManagerContextEditor.SaveLine(1275562), new byte[PaneManagerContextEditor.SaveLine(1275566)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275581)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275585), PaneManagerContextEditor.SaveLine(1275589), new byte[PaneManagerContextEditor.SaveLine(1275593)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275608)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275612), PaneManagerContextEditor.SaveLine(1275616), new byte[PaneManagerContextEditor.SaveLine(1275620)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275635)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275639), PaneManagerContextEditor.SaveLine(1275643), new byte[PaneManagerContextEditor.SaveLine(1275647)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275662)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275666), PaneManagerContextEditor.SaveLine(1275670), new byte[PaneManagerContextEditor.SaveLine(1275674)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275689)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275693), PaneManagerContextEditor.SaveLine(1275697), new byte[PaneManagerContextEditor.SaveLine(1275701)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275716)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275720), PaneManagerContextEditor.SaveLine(1275724), new byte[PaneManagerContextEditor.SaveLine(1275728)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275743)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275747), PaneManagerContextEditor.SaveLine(1275751), new byte[PaneManagerContextEditor.SaveLine(1275755)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275770)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275774), PaneManagerContextEditor.SaveLine(1275778), new byte[PaneManagerContextEditor.SaveLine(1275782)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275797)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275801), PaneManagerContextEditor.SaveLine(1275805), new byte[PaneManagerContextEditor.SaveLine(1275809)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275824)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275828), PaneManagerContextEditor.SaveLine(1275832), new byte[PaneManagerContextEditor.SaveLine(1275836)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275851)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275855), PaneManagerContextEditor.SaveLine(1275859), new byte[PaneManagerContextEditor.SaveLine(1275863)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275878)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275882), PaneManagerContextEditor.SaveLine(1275886), new byte[PaneManagerContextEditor.SaveLine(1275890)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275905)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275909), PaneManagerContextEditor.SaveLine(1275913), new byte[PaneManagerContextEditor.SaveLine(1275917)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275932)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275936), PaneManagerContextEditor.SaveLine(1275940), new byte[PaneManagerContextEditor.SaveLine(1275944)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275959)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275963), PaneManagerContextEditor.SaveLine(1275967), new byte[PaneManagerContextEditor.SaveLine(1275971)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1275986)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1275990), PaneManagerContextEditor.SaveLine(1275994), new byte[PaneManagerContextEditor.SaveLine(1275998)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276013)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276017), PaneManagerContextEditor.SaveLine(1276021), new byte[PaneManagerContextEditor.SaveLine(1276025)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276040)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276044), PaneManagerContextEditor.SaveLine(1276048), new byte[PaneManagerContextEditor.SaveLine(1276052)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276067)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276071), PaneManagerContextEditor.SaveLine(1276075), new byte[PaneManagerContextEditor.SaveLine(1276079)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276094)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276098), PaneManagerContextEditor.SaveLine(1276102), new byte[PaneManagerContextEditor.SaveLine(1276106)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276121)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276125), PaneManagerContextEditor.SaveLine(1276129), new byte[PaneManagerContextEditor.SaveLine(1276133)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276148)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276152), PaneManagerContextEditor.SaveLine(1276156), new byte[PaneManagerContextEditor.SaveLine(1276160)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276175)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276179), PaneManagerContextEditor.SaveLine(1276183), new byte[PaneManagerContextEditor.SaveLine(1276187)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276202)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276206), PaneManagerContextEditor.SaveLine(1276210), new byte[PaneManagerContextEditor.SaveLine(1276214)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276229)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276233), PaneManagerContextEditor.SaveLine(1276237), new byte[PaneManagerContextEditor.SaveLine(1276241)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276256)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276260), PaneManagerContextEditor.SaveLine(1276264), new byte[PaneManagerContextEditor.SaveLine(1276268)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276283)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276287), PaneManagerContextEditor.SaveLine(1276291), new byte[PaneManagerContextEditor.SaveLine(1276295)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276310)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276314), PaneManagerContextEditor.SaveLine(1276318), new byte[PaneManagerContextEditor.SaveLine(1276322)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276337)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276341), PaneManagerContextEditor.SaveLine(1276345), new byte[PaneManagerContextEditor.SaveLine(1276349)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276364)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276368), PaneManagerContextEditor.SaveLine(1276372), new byte[PaneManagerContextEditor.SaveLine(1276376)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276391)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276395), PaneManagerContextEditor.SaveLine(1276399), new byte[PaneManagerContextEditor.SaveLine(1276403)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276418)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276422), PaneManagerContextEditor.SaveLine(1276426), new byte[PaneManagerContextEditor.SaveLine(1276430)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276445)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276449), PaneManagerContextEditor.SaveLine(1276453), new byte[PaneManagerContextEditor.SaveLine(1276457)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276472)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276476), PaneManagerContextEditor.SaveLine(1276480), new byte[PaneManagerContextEditor.SaveLine(1276484)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276499)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276503), PaneManagerContextEditor.SaveLine(1276507), new byte[PaneManagerContextEditor.SaveLine(1276511)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276526)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276530), PaneManagerContextEditor.SaveLine(1276534), new byte[PaneManagerContextEditor.SaveLine(1276538)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276553)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276557), PaneManagerContextEditor.SaveLine(1276561), new byte[PaneManagerContextEditor.SaveLine(1276565)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276580)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276584), PaneManagerContextEditor.SaveLine(1276588), new byte[PaneManagerContextEditor.SaveLine(1276592)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276607)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276611), PaneManagerContextEditor.SaveLine(1276615), new byte[PaneManagerContextEditor.SaveLine(1276619)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276634)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276638), PaneManagerContextEditor.SaveLine(1276642), new byte[PaneManagerContextEditor.SaveLine(1276646)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276661)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276665), PaneManagerContextEditor.SaveLine(1276669), new byte[PaneManagerContextEditor.SaveLine(1276673)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276688)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276692), PaneManagerContextEditor.SaveLine(1276696), new byte[PaneManagerContextEditor.SaveLine(1276700)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276715)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276719), PaneManagerContextEditor.SaveLine(1276723), new byte[PaneManagerContextEditor.SaveLine(1276727)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276742)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276746), PaneManagerContextEditor.SaveLine(1276750), new byte[PaneManagerContextEditor.SaveLine(1276754)]);
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276769)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276773), PaneManagerContextEditor.SaveLine(1276777), new byte[PaneManagerContextEditor.SaveLine(1276781)]);
                        // This last entry follows the same pattern. Adding, removing or reordering
                        // entries changes which characters the table accepts for later lookups.
                        variableCache[(char)PaneManagerContextEditor.SaveLine(1276790)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1276794), PaneManagerContextEditor.SaveLine(1276798), new byte[PaneManagerContextEditor.SaveLine(1276802)]);
                }

        /// <summary>
        /// Builds the full output: the start run, then the encoded data with any check text
        /// appended, then the stop run. The check text is joined to the data before encoding, so it
        /// must be in the same text form that ChangeMemory accepts.
        /// </summary>
        protected override string AttachSelection()
        {
            // The prefix is written only when a start character is set (not zero) and namesLength
            // is true; otherwise it is empty. The start character is repeated the number of times
            // given by the count, as new String(char, count) does.
            string prefix = ((timerEnabled != (char)0) && (namesLength) ? new String(timerEnabled, PaneManagerContextEditor.SaveLine(1276810)) : "");
            // The suffix uses the same rule with the stop character. A negative repeat count would
            // make the String constructor throw.
            string suffix = ((parentManager != (char)0) && (namesLength) ? new String(parentManager, PaneManagerContextEditor.SaveLine(1276814)) : "");
            char[] checkChars = null;
            string checkText = "";
            
            // A null result means there is no check sequence, and checkText stays empty.
            checkChars = RebuildConnection();

            // Reads only some of the returned characters: the index starts at one fixed value and
            // moves forward by a fixed step. For example, a start of 0 and a step of 2 would take
            // positions 0, 2 and 4 of a six-character array.
            if (checkChars != null)
                for (int i = PaneManagerContextEditor.SaveLine(1276818); i < checkChars.Length; i += PaneManagerContextEditor.SaveLine(1276822))
                    checkText = checkText + checkChars[i];

            // Encoding runs on the data and check text together, so a length adjustment made in
            // ChangeMemory covers both parts as one string.
            string result = prefix + ChangeMemory(logAvailable + checkText) + suffix;

            return result;
        }

        /// <summary>
        /// Turns a string of digits into characters. Each fixed-length chunk is parsed as an
        /// integer, and that number becomes the character code. A null argument throws when Length
        /// is read. Empty input passes through unchanged unless the length test below adds a
        /// prefix.
        /// </summary>
        protected override string ChangeMemory(string lineAvailable)
        {
            StringBuilder sb = new StringBuilder();
            string text = lineAvailable;

            // When the length leaves the given remainder under the given modulus, a fixed string
            // is placed in front so the chunks that follow line up. The chunk length and the
            // padding are separate settings and must stay in step for the text to split evenly.
            if ((text.Length % PaneManagerContextEditor.SaveLine(1276826)) == PaneManagerContextEditor.SaveLine(1276830))
            {
                text = IconConverterContextEditor.NavigateXmlFile(1305) + text;
            }

            // The loop stops only when i reaches the text length. Each chunk is taken at i and is
            // as long as the length read on the next line, while i moves forward by a separately
            // read step. If a chunk runs past the end of the text, Substring throws
            // ArgumentOutOfRangeException.
            for (int i = PaneManagerContextEditor.SaveLine(1276834); i < text.Length; i += PaneManagerContextEditor.SaveLine(1276842))
            {
                string digits = text.Substring(i, PaneManagerContextEditor.SaveLine(1276838));
                // int.Parse throws FormatException on anything that is not an integer, such as
                // letters or an empty chunk, and OverflowException beyond the Int32 range. A
                // leading sign is accepted. The cast to char keeps only the low 16 bits and does
                // no range check, so out-of-range values do not fail here. For example, if the
                // chunk length and step were both 2, "0512" would give the characters with codes 5
                // and 12.
                char character = (char)(int.Parse(digits));

                sb.Append(character);
            }

            return (sb.ToString());
        }
    }
}
