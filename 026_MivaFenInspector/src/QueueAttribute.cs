/*
 * Converts a string by replacing characters through a lookup table. RegisterProcess, an override
 * of a DatabaseTree hook, first lets the base run and sets the inherited activeLog. It then fills
 * parentSession with a map from single characters to arrays of one or two characters, all obtained
 * from PaneManagerContextEditor.SaveLine. ChangeMemory walks the input at a start and stride also
 * taken from SaveLine, looks each character it reads up in that map, and appends the mapped
 * characters to a StringBuilder, so the result can be shorter or longer than the input. The map is
 * the only state the two methods share, so RegisterProcess must have run before ChangeMemory is
 * called.
 */
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Specialises DatabaseTree by overriding its RegisterProcess and ChangeMemory members.
    /// Everything beyond the lookup table and the converter comes from the base class, including
    /// the activeLog field assigned below.
    /// </summary>
    public class QueueAttribute : DatabaseTree
    {
        /// <summary>
        /// Lookup table from one input character to the characters that replace it. It stays null
        /// until RegisterProcess assigns it, and ChangeMemory reads it without a null check, so
        /// running the converter on an instance whose RegisterProcess has not run would throw a
        /// NullReferenceException at TryGetValue.
        /// </summary>
        private Dictionary<char, char[]> parentSession;

        /// <summary>
        /// Parameterless constructor that adds no setup of its own and leaves everything to the
        /// DatabaseTree parameterless constructor.
        /// </summary>
        public QueueAttribute()
                : base()
        { }

        /// <summary>
        /// Passes lineAvailable straight to the matching base constructor without reading or
        /// checking it here. What the base does with it, and whether that leads to RegisterProcess,
        /// is decided by DatabaseTree.
        /// </summary>
        public QueueAttribute(string lineAvailable)
                : base(lineAvailable)
        { }

        /// <summary>
        /// Builds the per-instance state this class needs. Each call creates a fresh dictionary, so
        /// running it again discards the earlier map instead of merging into it.
        /// </summary>
        protected override void RegisterProcess()
        {
            // The base version runs first so that any state it prepares exists before this
            // override adds its own. Moving this call after the assignments below would let the
            // base overwrite activeLog if it also sets that field.
            base.RegisterProcess();

            // activeLog is not declared in this class, so it is inherited. Because it is assigned
            // after the base call, this value replaces whatever the base method left there. The
            // argument is passed unchanged to IconConverterContextEditor.NavigateXmlFile.
            this.activeLog = IconConverterContextEditor.NavigateXmlFile(54480);

            // A new Dictionary with default char equality, so keys match only on the exact char
            // value. Lookups in ChangeMemory are therefore case-sensitive and independent of
            // culture.
            this.parentSession = new Dictionary<char, char[]>();
            // Every key and every replacement char is an int from
            // PaneManagerContextEditor.SaveLine cast to char. In the default unchecked context
            // that cast keeps only the low 16 bits, so a value above 65535 wraps instead of
            // failing. Entries are set through the indexer, so if two lines produce the same key,
            // the later array silently replaces the earlier one instead of throwing as Add would.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279132)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279144), (char)PaneManagerContextEditor.SaveLine(1279152) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279156)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279168), (char)PaneManagerContextEditor.SaveLine(1279176) };

            // Each entry gets its own newly allocated array, so no two keys share a replacement
            // buffer. Changing one array later cannot alter another key's output.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279180)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279192), (char)PaneManagerContextEditor.SaveLine(1279200) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279204)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279216), (char)PaneManagerContextEditor.SaveLine(1279224) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279228)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279240), (char)PaneManagerContextEditor.SaveLine(1279248) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279252)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279264), (char)PaneManagerContextEditor.SaveLine(1279272) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279276)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279288), (char)PaneManagerContextEditor.SaveLine(1279296) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279300)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279312), (char)PaneManagerContextEditor.SaveLine(1279320) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279324)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279336), (char)PaneManagerContextEditor.SaveLine(1279344) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279348)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279360), (char)PaneManagerContextEditor.SaveLine(1279368) };

            // The order of these assignments matters only when keys collide, since the indexer
            // keeps the last array written for a key. With distinct keys, reordering the lines has
            // no effect on the output of ChangeMemory.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279372)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279384), (char)PaneManagerContextEditor.SaveLine(1279392) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279396)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279408), (char)PaneManagerContextEditor.SaveLine(1279416) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279420)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279432), (char)PaneManagerContextEditor.SaveLine(1279440) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279444)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279456), (char)PaneManagerContextEditor.SaveLine(1279464) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279468)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279480), (char)PaneManagerContextEditor.SaveLine(1279488) };

            // Two-char values make the output grow. A single character read from the input whose
            // entry holds two chars adds two chars to the result, provided the inner start and
            // stride in ChangeMemory reach both slots.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279492)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279504), (char)PaneManagerContextEditor.SaveLine(1279512) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279516)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279528), (char)PaneManagerContextEditor.SaveLine(1279536) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279540)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279552), (char)PaneManagerContextEditor.SaveLine(1279560) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279564)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279576), (char)PaneManagerContextEditor.SaveLine(1279584) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279588)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279600), (char)PaneManagerContextEditor.SaveLine(1279608) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279612)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279624), (char)PaneManagerContextEditor.SaveLine(1279632) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279636)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279648), (char)PaneManagerContextEditor.SaveLine(1279656) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279660)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279672), (char)PaneManagerContextEditor.SaveLine(1279680) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279684)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279696), (char)PaneManagerContextEditor.SaveLine(1279704) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279708)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279720), (char)PaneManagerContextEditor.SaveLine(1279728) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279732)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279744), (char)PaneManagerContextEditor.SaveLine(1279752) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279756)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279768), (char)PaneManagerContextEditor.SaveLine(1279776) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279780)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279792), (char)PaneManagerContextEditor.SaveLine(1279800) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279804)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279816), (char)PaneManagerContextEditor.SaveLine(1279824) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279828)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279840), (char)PaneManagerContextEditor.SaveLine(1279848) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279852)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279864), (char)PaneManagerContextEditor.SaveLine(1279872) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279876)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279888), (char)PaneManagerContextEditor.SaveLine(1279896) };
            // This entry holds a single char, unlike its two-char neighbours, so the character it
            // maps from is replaced one-for-one instead of expanded.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279900)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279912) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279916)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279928), (char)PaneManagerContextEditor.SaveLine(1279936) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279940)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279952), (char)PaneManagerContextEditor.SaveLine(1279960) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279964)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1279976), (char)PaneManagerContextEditor.SaveLine(1279984) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1279988)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280000), (char)PaneManagerContextEditor.SaveLine(1280008) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280012)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280024), (char)PaneManagerContextEditor.SaveLine(1280032) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280036)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280048), (char)PaneManagerContextEditor.SaveLine(1280056) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280060)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280072), (char)PaneManagerContextEditor.SaveLine(1280080) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280084)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280096), (char)PaneManagerContextEditor.SaveLine(1280104) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280108)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280120), (char)PaneManagerContextEditor.SaveLine(1280128) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280132)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280144), (char)PaneManagerContextEditor.SaveLine(1280152) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280156)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280168), (char)PaneManagerContextEditor.SaveLine(1280176) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280180)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280192), (char)PaneManagerContextEditor.SaveLine(1280200) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280204)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280216), (char)PaneManagerContextEditor.SaveLine(1280224) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280228)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280240), (char)PaneManagerContextEditor.SaveLine(1280248) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280252)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280264), (char)PaneManagerContextEditor.SaveLine(1280272) };

            // From here, a run of entries each maps to exactly one char. For these keys
            // ChangeMemory appends at most one character per input character it reads.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280276)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280288) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280292)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280304) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280308)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280320) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280324)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280336) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280340)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280352) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280356)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280368) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280372)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280384) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280388)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280400) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280404)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280416) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280420)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280432) };
            // Entries return to two-char arrays here. The array length alone bounds how many slots
            // the inner loop in ChangeMemory can visit for a key.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280436)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280448), (char)PaneManagerContextEditor.SaveLine(1280456) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280460)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280472), (char)PaneManagerContextEditor.SaveLine(1280480) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280484)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280496), (char)PaneManagerContextEditor.SaveLine(1280504) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280508)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280520), (char)PaneManagerContextEditor.SaveLine(1280528) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280532)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280544), (char)PaneManagerContextEditor.SaveLine(1280552) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280556)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280568), (char)PaneManagerContextEditor.SaveLine(1280576) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280580)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280592), (char)PaneManagerContextEditor.SaveLine(1280600) };

            // Another run of one-char entries begins. A new key added here needs only a distinct
            // char and a non-null array, because ChangeMemory skips null values and unmatched
            // characters alike.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280604)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280616) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280620)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280632) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280636)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280648) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280652)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280664) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280668)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280680) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280684)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280696) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280700)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280712) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280716)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280728) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280732)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280744) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280748)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280760) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280764)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280776) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280780)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280792) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280796)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280808) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280812)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280824) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280828)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280840) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280844)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280856) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280860)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280872) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280876)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280888) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280892)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280904) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280908)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280920) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280924)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280936) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280940)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280952) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280956)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280968) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280972)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1280984) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1280988)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281000) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281004)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281016) };
            // Two-char values resume from this entry through the end of the table.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281020)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281032), (char)PaneManagerContextEditor.SaveLine(1281040) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281044)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281056), (char)PaneManagerContextEditor.SaveLine(1281064) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281068)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281080), (char)PaneManagerContextEditor.SaveLine(1281088) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281092)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281104), (char)PaneManagerContextEditor.SaveLine(1281112) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281116)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281128), (char)PaneManagerContextEditor.SaveLine(1281136) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281140)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281152), (char)PaneManagerContextEditor.SaveLine(1281160) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281164)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281176), (char)PaneManagerContextEditor.SaveLine(1281184) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281188)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281200), (char)PaneManagerContextEditor.SaveLine(1281208) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281212)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281224), (char)PaneManagerContextEditor.SaveLine(1281232) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281236)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281248), (char)PaneManagerContextEditor.SaveLine(1281256) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281260)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281272), (char)PaneManagerContextEditor.SaveLine(1281280) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281284)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281296), (char)PaneManagerContextEditor.SaveLine(1281304) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281308)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281320), (char)PaneManagerContextEditor.SaveLine(1281328) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281332)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281344), (char)PaneManagerContextEditor.SaveLine(1281352) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281356)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281368), (char)PaneManagerContextEditor.SaveLine(1281376) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281380)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281392), (char)PaneManagerContextEditor.SaveLine(1281400) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281404)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281416), (char)PaneManagerContextEditor.SaveLine(1281424) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281428)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281440), (char)PaneManagerContextEditor.SaveLine(1281448) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281452)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281464), (char)PaneManagerContextEditor.SaveLine(1281472) };

            // Any character not set as a key anywhere in this method has no entry, so ChangeMemory
            // drops it from the output instead of copying it through.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281476)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281488), (char)PaneManagerContextEditor.SaveLine(1281496) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281500)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281512), (char)PaneManagerContextEditor.SaveLine(1281520) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281524)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281536), (char)PaneManagerContextEditor.SaveLine(1281544) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281548)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281560), (char)PaneManagerContextEditor.SaveLine(1281568) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281572)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281584), (char)PaneManagerContextEditor.SaveLine(1281592) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281596)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281608), (char)PaneManagerContextEditor.SaveLine(1281616) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281620)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281632), (char)PaneManagerContextEditor.SaveLine(1281640) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281644)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281656), (char)PaneManagerContextEditor.SaveLine(1281664) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281668)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281680), (char)PaneManagerContextEditor.SaveLine(1281688) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281692)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281704), (char)PaneManagerContextEditor.SaveLine(1281712) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281716)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281728), (char)PaneManagerContextEditor.SaveLine(1281736) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281740)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281752), (char)PaneManagerContextEditor.SaveLine(1281760) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281764)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281776), (char)PaneManagerContextEditor.SaveLine(1281784) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281788)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281800), (char)PaneManagerContextEditor.SaveLine(1281808) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281812)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281824), (char)PaneManagerContextEditor.SaveLine(1281832) };

            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281836)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281848), (char)PaneManagerContextEditor.SaveLine(1281856) };
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281860)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281872), (char)PaneManagerContextEditor.SaveLine(1281880) };
            // Last entry. After this the table is not changed by the code shown and is replaced
            // only as a whole if RegisterProcess runs again.
            this.parentSession[(char)PaneManagerContextEditor.SaveLine(1281884)] = new char[] { (char)PaneManagerContextEditor.SaveLine(1281896), (char)PaneManagerContextEditor.SaveLine(1281904) };
        }

        /// <summary>
        /// Converts lineAvailable using the table, and a null argument throws at the Length read.
        /// For each position the outer loop reads, the mapped chars are appended, and unmatched
        /// characters vanish. Example: if three characters are read, two have two-char entries and
        /// one has no key, and the inner loop visits every slot, the result has four characters.
        /// </summary>
        protected override string ChangeMemory(string lineAvailable)
        {
            // Collects the output, so that appending one char at a time does not build a new
            // string on each step.
            StringBuilder thisResources = new StringBuilder();

            // Outer loop over input positions, with both the start index and the step taken from
            // SaveLine, so which characters get read depends on those values. When the start is
            // not below the length, the body never runs and an empty string is returned. The step
            // must be positive for i to pass the bound and end the loop.
            for (int i = PaneManagerContextEditor.SaveLine(1281908); i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(1281920))
            {
                // Receives the replacement array when the lookup succeeds. It is declared before
                // the if because TryGetValue writes it as an out parameter.
                char[] parentCachePreferences;
                // TryGetValue avoids the KeyNotFoundException the indexer would throw for an
                // unmapped character. The extra null check skips keys whose stored array is null,
                // so both cases add nothing to the output.
                if (this.parentSession.TryGetValue(lineAvailable[i], out parentCachePreferences) && parentCachePreferences != null)
                {
                    // Inner loop walks the replacement array with its own start and step from
                    // SaveLine, bounded by the array length. For a one-char array only index 0
                    // exists, so a start above 0 would append nothing for that key.
                    for (int j = PaneManagerContextEditor.SaveLine(1281912); j < parentCachePreferences.Length; j += PaneManagerContextEditor.SaveLine(1281916))
                    {
                        // Appends chars in array order, so a two-char replacement keeps its stored
                        // order in the result.
                        thisResources.Append(parentCachePreferences[j]);
                    }
                }
            }

            // Returns the accumulated text as a new string, and lineAvailable itself is never
            // modified.
            return thisResources.ToString();
        }
    }
}
