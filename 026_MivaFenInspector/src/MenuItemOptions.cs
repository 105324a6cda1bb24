/*
 * MenuItemOptions fills inherited state from values that SaveLine and two other helpers return for
 * fixed integer arguments, then derives up to two trailing characters from the string ChangeMemory
 * builds out of logAvailable. RegisterProcess sets a handful of scalar fields and loads
 * variableCache with ServerScope entries keyed by character. RebuildConnection runs two
 * weighted-sum passes over the string, looking each character up in that cache and using the
 * entry's AttachDrive value. The second pass also covers the first derived character.
 * RebuildConnection reads variableCache, so its lookups depend on RegisterProcess having loaded
 * the entries first.
 */
namespace MivaFen.Inspector
{
    public class MenuItemOptions : SolutionEventArgs
    {

        /// <inheritdoc />
        public MenuItemOptions() : base() { }

        /// <inheritdoc />

        public MenuItemOptions(string lineAvailable) : this()
        {
            // Chains to the parameterless constructor first, so the base setup is done before
            // CloseDockingPane takes the caller's string.
            CloseDockingPane = lineAvailable;
        }

        #region Protected Methods

        /// <inheritdoc />
        protected override void RegisterProcess()
        {
            // Each scalar field takes the value SaveLine returns for one fixed argument. The char
            // casts keep only the low 16 bits of the int result, since the default context is
            // unchecked and wraps instead of throwing.
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1281924); 
            parentManager = (char)PaneManagerContextEditor.SaveLine(1281928); 
            // Unlike its neighbours, activeLog is read through
            // IconConverterContextEditor.NavigateXmlFile rather than PaneManagerContextEditor.
            activeLog = IconConverterContextEditor.NavigateXmlFile(54393); 
            // Any nonzero value turns syncObjectID on. RebuildConnection checks this flag first
            // and returns null while it is false.
            syncObjectID = PaneManagerContextEditor.SaveLine(1281932) != 0; 
            // pathDisposed comes from AttachDrive rather than SaveLine, so it keeps that method's
            // return type instead of an int.
            pathDisposed = PaneManagerContextEditor.AttachDrive(1281936); 

            // These locals are shared by every block below. Each block overwrites key, symbol,
            // width and pattern before it uses them, so nothing carries over from one cache entry
            // to the next.
            int key, symbol, width;
            byte[] pattern;

            // Each block reads key, symbol, width and the pattern length at arguments four apart
            // (here 1281944, 1281948, 1281952 and 1281956). It then hands the new array to
            // ToggleDatabase with the next argument (1281960) and stores a ServerScope under the
            // key cast to char. The array is sized before ToggleDatabase sees it: a zero length
            // gives an empty array, and a negative length makes the allocation throw
            // OverflowException.
            key = PaneManagerContextEditor.SaveLine(1281944); symbol = PaneManagerContextEditor.SaveLine(1281948); width = PaneManagerContextEditor.SaveLine(1281952); pattern = new byte[PaneManagerContextEditor.SaveLine(1281956)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1281960); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            // Same shape as the block above, starting 23 past its first argument. Most blocks keep
            // that spacing, so a new entry slots in by following the pattern of its neighbours.
            key = PaneManagerContextEditor.SaveLine(1281967); symbol = PaneManagerContextEditor.SaveLine(1281971); width = PaneManagerContextEditor.SaveLine(1281975); pattern = new byte[PaneManagerContextEditor.SaveLine(1281979)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1281983); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1281990); symbol = PaneManagerContextEditor.SaveLine(1281994); width = PaneManagerContextEditor.SaveLine(1281998); pattern = new byte[PaneManagerContextEditor.SaveLine(1282002)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282006); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282013); symbol = PaneManagerContextEditor.SaveLine(1282017); width = PaneManagerContextEditor.SaveLine(1282021); pattern = new byte[PaneManagerContextEditor.SaveLine(1282025)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282029); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282036); symbol = PaneManagerContextEditor.SaveLine(1282040); width = PaneManagerContextEditor.SaveLine(1282044); pattern = new byte[PaneManagerContextEditor.SaveLine(1282048)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282052); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282059); symbol = PaneManagerContextEditor.SaveLine(1282063); width = PaneManagerContextEditor.SaveLine(1282067); pattern = new byte[PaneManagerContextEditor.SaveLine(1282071)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282075); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282082); symbol = PaneManagerContextEditor.SaveLine(1282086); width = PaneManagerContextEditor.SaveLine(1282090); pattern = new byte[PaneManagerContextEditor.SaveLine(1282094)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282098); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282105); symbol = PaneManagerContextEditor.SaveLine(1282109); width = PaneManagerContextEditor.SaveLine(1282113); pattern = new byte[PaneManagerContextEditor.SaveLine(1282117)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282121); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282128); symbol = PaneManagerContextEditor.SaveLine(1282132); width = PaneManagerContextEditor.SaveLine(1282136); pattern = new byte[PaneManagerContextEditor.SaveLine(1282140)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282144); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282151); symbol = PaneManagerContextEditor.SaveLine(1282155); width = PaneManagerContextEditor.SaveLine(1282159); pattern = new byte[PaneManagerContextEditor.SaveLine(1282163)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282167); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282174); symbol = PaneManagerContextEditor.SaveLine(1282178); width = PaneManagerContextEditor.SaveLine(1282182); pattern = new byte[PaneManagerContextEditor.SaveLine(1282186)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282190); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282197); symbol = PaneManagerContextEditor.SaveLine(1282201); width = PaneManagerContextEditor.SaveLine(1282205); pattern = new byte[PaneManagerContextEditor.SaveLine(1282209)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282213); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282220); symbol = PaneManagerContextEditor.SaveLine(1282224); width = PaneManagerContextEditor.SaveLine(1282228); pattern = new byte[PaneManagerContextEditor.SaveLine(1282232)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282236); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282243); symbol = PaneManagerContextEditor.SaveLine(1282247); width = PaneManagerContextEditor.SaveLine(1282251); pattern = new byte[PaneManagerContextEditor.SaveLine(1282255)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282259); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282266); symbol = PaneManagerContextEditor.SaveLine(1282270); width = PaneManagerContextEditor.SaveLine(1282274); pattern = new byte[PaneManagerContextEditor.SaveLine(1282278)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282282); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282289); symbol = PaneManagerContextEditor.SaveLine(1282293); width = PaneManagerContextEditor.SaveLine(1282297); pattern = new byte[PaneManagerContextEditor.SaveLine(1282301)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282305); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282312); symbol = PaneManagerContextEditor.SaveLine(1282316); width = PaneManagerContextEditor.SaveLine(1282320); pattern = new byte[PaneManagerContextEditor.SaveLine(1282324)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282328); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282335); symbol = PaneManagerContextEditor.SaveLine(1282339); width = PaneManagerContextEditor.SaveLine(1282343); pattern = new byte[PaneManagerContextEditor.SaveLine(1282347)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282351); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282358); symbol = PaneManagerContextEditor.SaveLine(1282362); width = PaneManagerContextEditor.SaveLine(1282366); pattern = new byte[PaneManagerContextEditor.SaveLine(1282370)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282374); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282381); symbol = PaneManagerContextEditor.SaveLine(1282385); width = PaneManagerContextEditor.SaveLine(1282389); pattern = new byte[PaneManagerContextEditor.SaveLine(1282393)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282397); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282404); symbol = PaneManagerContextEditor.SaveLine(1282408); width = PaneManagerContextEditor.SaveLine(1282412); pattern = new byte[PaneManagerContextEditor.SaveLine(1282416)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282420); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282427); symbol = PaneManagerContextEditor.SaveLine(1282431); width = PaneManagerContextEditor.SaveLine(1282435); pattern = new byte[PaneManagerContextEditor.SaveLine(1282439)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282443); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282450); symbol = PaneManagerContextEditor.SaveLine(1282454); width = PaneManagerContextEditor.SaveLine(1282458); pattern = new byte[PaneManagerContextEditor.SaveLine(1282462)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282466); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282473); symbol = PaneManagerContextEditor.SaveLine(1282477); width = PaneManagerContextEditor.SaveLine(1282481); pattern = new byte[PaneManagerContextEditor.SaveLine(1282485)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282489); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            // The blocks are independent of one another. Moving one changes only the order of the
            // cache writes, not the arguments it reads.
            key = PaneManagerContextEditor.SaveLine(1282496); symbol = PaneManagerContextEditor.SaveLine(1282500); width = PaneManagerContextEditor.SaveLine(1282504); pattern = new byte[PaneManagerContextEditor.SaveLine(1282508)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282512); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282519); symbol = PaneManagerContextEditor.SaveLine(1282523); width = PaneManagerContextEditor.SaveLine(1282527); pattern = new byte[PaneManagerContextEditor.SaveLine(1282531)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282535); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282542); symbol = PaneManagerContextEditor.SaveLine(1282546); width = PaneManagerContextEditor.SaveLine(1282550); pattern = new byte[PaneManagerContextEditor.SaveLine(1282554)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282558); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282565); symbol = PaneManagerContextEditor.SaveLine(1282569); width = PaneManagerContextEditor.SaveLine(1282573); pattern = new byte[PaneManagerContextEditor.SaveLine(1282577)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282581); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282588); symbol = PaneManagerContextEditor.SaveLine(1282592); width = PaneManagerContextEditor.SaveLine(1282596); pattern = new byte[PaneManagerContextEditor.SaveLine(1282600)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282604); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282611); symbol = PaneManagerContextEditor.SaveLine(1282615); width = PaneManagerContextEditor.SaveLine(1282619); pattern = new byte[PaneManagerContextEditor.SaveLine(1282623)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282627); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282634); symbol = PaneManagerContextEditor.SaveLine(1282638); width = PaneManagerContextEditor.SaveLine(1282642); pattern = new byte[PaneManagerContextEditor.SaveLine(1282646)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282650); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282657); symbol = PaneManagerContextEditor.SaveLine(1282661); width = PaneManagerContextEditor.SaveLine(1282665); pattern = new byte[PaneManagerContextEditor.SaveLine(1282669)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282673); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282680); symbol = PaneManagerContextEditor.SaveLine(1282684); width = PaneManagerContextEditor.SaveLine(1282688); pattern = new byte[PaneManagerContextEditor.SaveLine(1282692)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282696); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282703); symbol = PaneManagerContextEditor.SaveLine(1282707); width = PaneManagerContextEditor.SaveLine(1282711); pattern = new byte[PaneManagerContextEditor.SaveLine(1282715)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282719); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282726); symbol = PaneManagerContextEditor.SaveLine(1282730); width = PaneManagerContextEditor.SaveLine(1282734); pattern = new byte[PaneManagerContextEditor.SaveLine(1282738)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282742); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282749); symbol = PaneManagerContextEditor.SaveLine(1282753); width = PaneManagerContextEditor.SaveLine(1282757); pattern = new byte[PaneManagerContextEditor.SaveLine(1282761)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282765); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282772); symbol = PaneManagerContextEditor.SaveLine(1282776); width = PaneManagerContextEditor.SaveLine(1282780); pattern = new byte[PaneManagerContextEditor.SaveLine(1282784)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282788); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282795); symbol = PaneManagerContextEditor.SaveLine(1282799); width = PaneManagerContextEditor.SaveLine(1282803); pattern = new byte[PaneManagerContextEditor.SaveLine(1282807)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282811); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282818); symbol = PaneManagerContextEditor.SaveLine(1282822); width = PaneManagerContextEditor.SaveLine(1282826); pattern = new byte[PaneManagerContextEditor.SaveLine(1282830)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282834); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282841); symbol = PaneManagerContextEditor.SaveLine(1282845); width = PaneManagerContextEditor.SaveLine(1282849); pattern = new byte[PaneManagerContextEditor.SaveLine(1282853)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282857); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282864); symbol = PaneManagerContextEditor.SaveLine(1282868); width = PaneManagerContextEditor.SaveLine(1282872); pattern = new byte[PaneManagerContextEditor.SaveLine(1282876)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282880); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282887); symbol = PaneManagerContextEditor.SaveLine(1282891); width = PaneManagerContextEditor.SaveLine(1282895); pattern = new byte[PaneManagerContextEditor.SaveLine(1282899)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282903); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282910); symbol = PaneManagerContextEditor.SaveLine(1282914); width = PaneManagerContextEditor.SaveLine(1282918); pattern = new byte[PaneManagerContextEditor.SaveLine(1282922)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282926); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282933); symbol = PaneManagerContextEditor.SaveLine(1282937); width = PaneManagerContextEditor.SaveLine(1282941); pattern = new byte[PaneManagerContextEditor.SaveLine(1282945)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282949); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282956); symbol = PaneManagerContextEditor.SaveLine(1282960); width = PaneManagerContextEditor.SaveLine(1282964); pattern = new byte[PaneManagerContextEditor.SaveLine(1282968)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282972); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1282980); symbol = PaneManagerContextEditor.SaveLine(1282984); width = PaneManagerContextEditor.SaveLine(1282988); pattern = new byte[PaneManagerContextEditor.SaveLine(1282992)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1282996); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1283003); symbol = PaneManagerContextEditor.SaveLine(1283007); width = PaneManagerContextEditor.SaveLine(1283011); pattern = new byte[PaneManagerContextEditor.SaveLine(1283015)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1283019); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            key = PaneManagerContextEditor.SaveLine(1283026); symbol = PaneManagerContextEditor.SaveLine(1283030); width = PaneManagerContextEditor.SaveLine(1283034); pattern = new byte[PaneManagerContextEditor.SaveLine(1283038)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1283042); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
            // This is the last of 49 blocks. After it, variableCache holds every entry that
            // RebuildConnection's lookups can find.
            key = PaneManagerContextEditor.SaveLine(1283049); symbol = PaneManagerContextEditor.SaveLine(1283053); width = PaneManagerContextEditor.SaveLine(1283057); pattern = new byte[PaneManagerContextEditor.SaveLine(1283061)]; PaneManagerContextEditor.ToggleDatabase(pattern, 1283065); variableCache[(char)key] = new ServerScope((char)symbol, width, pattern);
        }
        #endregion


        #region Internal Methods


        /// <inheritdoc />
        protected internal override char[] RebuildConnection()
        {
            // With the flag off, nothing is computed and the caller gets null rather than an empty
            // array, so callers must check for null.
            if (syncObjectID)
            {
                // The result length comes from the table. Its slots start as '\0' and are written
                // only when a derived character passes the threshold checks below, so unfilled
                // slots stay '\0'.
                char[] result = new char[PaneManagerContextEditor.SaveLine(1283072)];

                // This is the starting total for the first weighted sum. It is added to before the
                // modulus is applied, so it shifts the final remainder.
                int hash = PaneManagerContextEditor.SaveLine(1283076);

                // ChangeMemory turns logAvailable into the string that both passes walk. The first
                // pass covers only this string.
                string leftHash = ChangeMemory(logAvailable);
                int hashLength = leftHash.Length;

                // The start index and step come from the table. The step must be positive for the
                // loop to end, and a start outside the string would make the leftHash[i] lookup
                // throw.
                for (int i = PaneManagerContextEditor.SaveLine(1283080); i < hashLength; i = i + PaneManagerContextEditor.SaveLine(1283096))
                {
                    // The weight depends on the distance from the end of the string, wrapped by a
                    // modulus M read from the table. With a start of zero and a step of one, a
                    // four-character string gets weights 4, 3, 2 and 1, each taken mod M, so the
                    // last character always has the smallest distance.
                    int saveLatern = (hashLength - i) % PaneManagerContextEditor.SaveLine(1283084);

                    // One particular remainder is not used directly as a weight. When the wrapped
                    // value equals the table value read here, it is replaced by the value read on
                    // the next line.
                    if (saveLatern == PaneManagerContextEditor.SaveLine(1283088))
                    {
                        saveLatern = PaneManagerContextEditor.SaveLine(1283092);
                    }

                    // Each character of the string is looked up in the cache that RegisterProcess
                    // filled. The character itself is the key.
                    ServerScope value = variableCache[leftHash[i]];

                    // A character whose entry comes back null adds nothing to the total. It still
                    // counts toward the positions, and so the weights, of the characters around
                    // it.
                    if (value != null)
                    {
                        // The sum stays in int and is reduced only after the loop. In the default
                        // unchecked context, a very long string or large values would wrap around
                        // before the modulus is taken.
                        hash = hash + value.AttachDrive * saveLatern;
                    }
                }

                // Reducing by a second table modulus brings the total into the range ConnectAction
                // is given. A negative total keeps its sign here, because C# % follows the sign of
                // the dividend.
                hash = hash % PaneManagerContextEditor.SaveLine(1283100);

                // ConnectAction maps the reduced total to the first derived character.
                char rightHashIndex = ConnectAction(hash);

                // The char is compared as an unsigned value against a table threshold. A negative
                // table value cast to uint becomes a very large bound, which no char can exceed.
                if (rightHashIndex > (uint)PaneManagerContextEditor.SaveLine(1283104))
                {
                    // The first derived character goes into the result slot whose index the table
                    // gives.
                    result[PaneManagerContextEditor.SaveLine(1283108)] = rightHashIndex;
                    // The character is appended only when it passed the check, so the second pass
                    // weights it together with the original string. If it failed, the second sum
                    // covers only the original characters.
                    leftHash = leftHash + rightHashIndex;
                }

                // The total is reset so the second sum does not build on the first. Its starting
                // value comes from its own table argument.
                hash = PaneManagerContextEditor.SaveLine(1283112);

                // The length is read again because leftHash may have grown by one. A stale length
                // would leave the appended character out of the second sum.
                hashLength = leftHash.Length;

                // The second loop has the same shape as the first but reads its own start, step
                // and modulus. This lets the two passes differ without any change to the code.
                for (int i = PaneManagerContextEditor.SaveLine(1283116); i < hashLength; i = i + PaneManagerContextEditor.SaveLine(1283132))
                {
                    // As in the first pass, the weight counts from the end of the string. If a
                    // character was appended, it now sits at the last position and every original
                    // character's distance grows by one.
                    int saveLatern = (hashLength - i) % PaneManagerContextEditor.SaveLine(1283120);

                    // The same remainder swap as in the first pass, using this pass's own pair of
                    // table values.
                    if (saveLatern == PaneManagerContextEditor.SaveLine(1283124))
                    {
                        saveLatern = PaneManagerContextEditor.SaveLine(1283128);
                    }

                    // The cache lookup works as in the first pass. The appended character is
                    // looked up like any other, so it needs an entry for its weight to count.
                    ServerScope value = variableCache[leftHash[i]];

                    if (value != null)
                    {
                        // A null entry again contributes nothing, and the total can wrap before
                        // the reduction below.
                        hash = hash + value.AttachDrive * saveLatern;
                    }
                }

                // The second total is reduced by its own table modulus before it is mapped to a
                // character.
                hash = hash % PaneManagerContextEditor.SaveLine(1283136);

                // ConnectAction converts the second remainder into the second derived character.
                char rightHashIndex2 = ConnectAction(hash);

                // The same unsigned threshold test guards the second slot. A failing character
                // leaves that slot as '\0' and is not appended anywhere.
                if (rightHashIndex2 > (uint)PaneManagerContextEditor.SaveLine(1283140))
                {
                    // The second derived character is stored at its own table-given index.
                    // leftHash is not extended this time, since nothing reads it afterwards.
                    result[PaneManagerContextEditor.SaveLine(1283144)] = rightHashIndex2;
                }

                // The array holds whichever derived characters passed their checks, with '\0' in
                // any slot that was never written.
                return result;
            }

            // Reached only when syncObjectID is false.
            return null;
        }
        #endregion
    }
}
