/*
 * Stores one option value per tile and component with four levels of precedence: a default, a
 * per-component value, a per-tile value and a per-pair value. syncObjectCount[t][c] records which
 * level applies to each pair (0 default, 1 component, 2 tile, 3 pair). ChangeTreeNode resolves a
 * pair by reading that code and fetching from currentPropStore, queryCache, namesList or
 * optionsInitialized. containerMap limits the setters: 0 rejects tile values, 1 rejects component
 * values, and only 2 allows per-pair values. The class can also clone itself, remap tile indices
 * for a rotated tile grid and parse index lists such as "t0,2-4".
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class SymbolScope
    {
		/// <summary>
		/// Per-component values of length nComp, created on the first TestDrive; a null slot falls
		/// back to the default.
		/// </summary>
		internal object[] queryCache;

		/// <summary>
		/// logDisposed is the component count and reasonDisposed the tile count, both fixed by the
		/// constructor.
		/// </summary>
		internal int logDisposed;

		internal int reasonDisposed;

		internal int containerMap;

		/// <summary>
		/// Holds a kind code per [tile][component]. Tile and component setters only raise a code,
		/// so a later component value never overrides an earlier tile value.
		/// </summary>
		internal byte[][] syncObjectCount;

		/// <summary>
		/// Per-pair values keyed "t{tile}_c{component}", for example "t3_c1".
		/// </summary>
		internal Dictionary<object, object> optionsInitialized;

		/// <summary>
		/// Per-tile values of length nTiles, created on the first ViewSelection.
		/// </summary>
		internal object[] namesList;
		internal object currentPropStore;
		/// <summary>
		/// The values 0 to 3 of these four constants equal the kind codes in syncObjectCount, and
		/// the values 0 to 2 of the last three equal the containerMap codes.
		/// </summary>
		internal const byte timerHandle = 0;
		internal const byte nameInstance = 1;
		internal const byte addressCache = 2;
		internal const byte currentGenerator = 3;
		internal const byte filterCollection = 0;
		internal const byte activeFilter = 1;
		internal const byte wrapperHeader = 2;

		internal SymbolScope(int nTiles, int nComp, byte type)
		{
			this.reasonDisposed = nTiles;
			this.logDisposed = nComp;
			this.syncObjectCount = new byte[nTiles][];
			for (int t = 0; t < nTiles; t++)
			{
				this.syncObjectCount[t] = new byte[nComp];
			}
			// A type outside 0 to 2 returns without assigning, which leaves containerMap at its
			// default of 0.
			switch (type)
			{
				default:
					return;
				case 1:
					this.containerMap = 1;
					return;
				case 0:
					this.containerMap = 0;
					return;
				case 2:
					this.containerMap = 2;
					return;
			}
		}

		internal virtual SymbolScope EditDatabase => (SymbolScope)CleanSymbol();

        /// <summary>
        /// Returns a copy whose kind table, per-tile array and per-pair dictionary are new
        /// containers holding the same value objects. queryCache and currentPropStore come across
        /// through MemberwiseClone, so the copy refers to the same queryCache array.
        /// </summary>
        internal virtual object CleanSymbol()
        {
            SymbolScope fulltileBaselineSpec;
            try
            {
                fulltileBaselineSpec = (SymbolScope)this.MemberwiseClone();
            }
            catch (Exception)
            {
                throw new Exception("Error when cloning ModuleSpec instance");
            }

            fulltileBaselineSpec.syncObjectCount = new byte[this.reasonDisposed][];
            for (int j = 0; j < this.reasonDisposed; j++)
            {
                fulltileBaselineSpec.syncObjectCount[j] = new byte[this.logDisposed];
            }

            for (int j = 0; j < this.reasonDisposed; j++)
            {
                for (int i = 0; i < this.logDisposed; i++)
                {
                    fulltileBaselineSpec.syncObjectCount[j][i] = this.syncObjectCount[j][i];
                }
            }

            if (this.namesList != null)
            {
                fulltileBaselineSpec.namesList = new object[this.reasonDisposed];
                for (int j = 0; j < this.reasonDisposed; j++)
                {
                    fulltileBaselineSpec.namesList[j] = this.namesList[j];
                }
            }

            if (this.optionsInitialized != null)
            {
                fulltileBaselineSpec.optionsInitialized = new Dictionary<object, object>();
                for (var enumerator = this.optionsInitialized.Keys.GetEnumerator(); enumerator.MoveNext();)
                {
                    String key = (String)enumerator.Current;
                    Object o = (Object)this.optionsInitialized[key];
                    fulltileBaselineSpec.optionsInitialized[key] = o;
                }
            }
            return fulltileBaselineSpec;
        }

        /// <summary>
        /// Remaps every tile-indexed structure for a rotated grid. The tile at row i, column h of a
        /// grid with childUrl rows and logCollection columns (index i*logCollection+h) moves to
        /// index h*logCollection + (childUrl-i-1). For a 2×2 grid, tile 0 moves to 1, 1 to 3, 3 to
        /// 2 and 2 to 0. queryCache is indexed by component and is left as it is.
        /// </summary>
        internal virtual void AddResource(PageSite tileLoc)
        {
            byte[][] newSpec = new byte[this.reasonDisposed][];
            int k, j;
            PageSite rotatedLoc = new PageSite(tileLoc.childUrl, tileLoc.logCollection);
            for (int i = 0; i < rotatedLoc.childUrl; i++)
            {
                for (int h = 0; h < rotatedLoc.logCollection; h++)
                {
                    j = h;
                    k = rotatedLoc.childUrl - i - 1;
                    newSpec[j * tileLoc.logCollection + k] = this.syncObjectCount[i * rotatedLoc.logCollection + h];
                }
            }

            this.syncObjectCount = newSpec;

            if (this.namesList != null)
            {
                Object[] newDef = new Object[this.reasonDisposed];

                for (int i = 0; i < rotatedLoc.childUrl; i++)
                {
                    for (int h = 0; h < rotatedLoc.logCollection; h++)
                    {
                        j = h;
                        k = rotatedLoc.childUrl - i - 1;
                        newDef[j * tileLoc.logCollection + k] = this.namesList[i * rotatedLoc.logCollection + h];
                    }
                }

                this.namesList = newDef;
            }

            if (this.optionsInitialized != null)
            {
                if (this.optionsInitialized.Count > 0)
                {
                    Dictionary<object, object> newSOTS = new Dictionary<object, object>();

                    for (var enumerator = this.optionsInitialized.Keys.GetEnumerator(); enumerator.MoveNext();)
                    {
                        String key = (String)enumerator.Current;
                        Object o = (Object)this.optionsInitialized[key];

                        // The tile number is the text between 't' and "_c". It is split back into
                        // row cTmp and column tTmp and mapped like the arrays above, so with a 2×2
                        // grid "t1_c0" becomes "t3_c0", and the "_c" suffix is kept.
                        int tIdx = key.IndexOf('t');
                        int cIdx = key.IndexOf("_c");
                        int tctxt = Int32.Parse(key.Substring(tIdx + 1, cIdx - (tIdx + 1)));

                        int tTmp = tctxt % rotatedLoc.logCollection;
                        int cTmp = tctxt / rotatedLoc.logCollection;
                        j = tTmp;
                        k = rotatedLoc.childUrl - cTmp - 1;
                        int new_tc = k + j * tileLoc.logCollection;
                        newSOTS["t" + new_tc.ToString() + key.Substring(cIdx)] = o;
                    }
                    this.optionsInitialized = newSOTS;
                }
            }
        }
        /// <summary>
        /// Sets the default used by every kind-0 pair and by component or tile lookups that have no
        /// value of their own.
        /// </summary>
        internal virtual void PrintProject(Object value)
        {
            this.currentPropStore = value;
        }

        internal virtual Object SelectAssistant()
        {
            return this.currentPropStore;
        }

        /// <summary>
        /// Sets a component's value; t here is a component index. The loop walks every tile and
        /// raises that component's kind-0 entries to 1, leaving tile and pair settings in place.
        /// </summary>
        internal virtual void TestDrive(int t, Object value)
        {
            if (this.containerMap == 1)
            {
                throw new Exception("Option whose value is '" + value + "' cannot be specified for components as it is _a 'tile only' specific option");
            }
            if (this.queryCache == null)
            {
                this.queryCache = new object[this.logDisposed];
            }
            for (int c = 0; c < this.reasonDisposed; c++)
            {
                if (this.syncObjectCount[c][t] < 1)
                {
                    this.syncObjectCount[c][t] = 1;
                }
            }
            this.queryCache[t] = value;
        }

        /// <summary>
        /// Throws for a tile-only scope; otherwise falls back to the default when this component
        /// has no value.
        /// </summary>
        internal virtual Object ListConfig(int c)
        {
            if (this.containerMap == 1)
            {
                throw new Exception("Illegal use of ModuleSpec class");
            }
            if (this.queryCache == null || this.queryCache[c] == null)
            {
                return this.SelectAssistant();
            }
            return this.queryCache[c];
        }

        /// <summary>
        /// Sets a tile's value and raises that tile's entries below 2 to 2, so only per-pair values
        /// rank above it.
        /// </summary>
        internal virtual void ViewSelection(int t, Object value)
        {
            if (this.containerMap == 0)
            {
                throw new Exception("Option whose value is '" + value + "' cannot be specified for tiles as it is _a 'component only' specific option");
            }
            if (this.namesList == null)
            {
                this.namesList = new object[this.reasonDisposed];
            }
            for (int c = 0; c < this.logDisposed; c++)
            {
                if (this.syncObjectCount[t][c] < 2)
                {
                    this.syncObjectCount[t][c] = 2;
                }
            }
            this.namesList[t] = value;
        }

        internal virtual Object OpenRegistry(int t)
        {
            if (this.containerMap == 0)
            {
                throw new Exception("Illegal use of ModuleSpec class");
            }
            if (this.namesList == null || this.namesList[t] == null)
            {
                return this.SelectAssistant();
            }
            return this.namesList[t];
        }

        /// <summary>
        /// Per-pair values always win, because the kind becomes 3 whatever it was before. Only
        /// containerMap 2 accepts them, and the error message names whichever restriction applies.
        /// </summary>
        internal virtual void ToggleFile(int t, int c, Object value)
        {
            if (this.containerMap != 2)
            {
                String errMsg = "Option whose value is '" + value + "' cannot be specified for ";
                switch (this.containerMap)
                {
                    case 0:
                        errMsg = errMsg + "tiles as it is _a 'component only' specific option";
                        break;
                    case 1:
                        errMsg = errMsg + "components as it is _a 'tile only' specific option";
                        break;
                }
                throw new Exception(errMsg);
            }
            if (this.optionsInitialized == null)
            {
                this.optionsInitialized = new Dictionary<object, object>();
            }
            this.syncObjectCount[t][c] = 3;
            this.optionsInitialized["t" + t.ToString() + "_c" + c.ToString()] = value;
        }

        /// <summary>
        /// Resolves a pair like ChangeTreeNode does, but only for a scope that allows per-pair
        /// values.
        /// </summary>
        internal virtual Object UpdateAssistant(int t, int c)
        {
            if (this.containerMap != 2)
            {
                throw new Exception("Illegal use of ModuleSpec class");
            }
            return ChangeTreeNode(t, c);
        }

        internal virtual byte CheckOptions(int t, int c)
        {
            return this.syncObjectCount[t][c];
        }

        /// <summary>
        /// This method and the next two report whether a component, a tile or a pair has a value of
        /// its own; a stored null counts as none.
        /// </summary>
        internal virtual bool BuildCommand(int c)
        {
            if (this.queryCache == null || this.queryCache[c] == null)
            {
                return false;
            }
            return true;
        }

        internal virtual bool PrintControl(int t)
        {
            if (this.namesList == null || this.namesList[t] == null)
            {
                return false;
            }
            return true;
        }

        internal virtual bool IncreaseDrive(int t, int c)
        {
            object value;
            if (this.optionsInitialized == null || !this.optionsInitialized.TryGetValue("t" + t.ToString() + "_c" + c.ToString(), out value) || value == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the index list after the first character of str (the 't' or 'c' prefix) into a
        /// flag array of size nIdx. Digits build a number, a ',' ends it, and a '-' makes it the
        /// start of a range that is filled in when the next number ends. For "t0,2-4" with nIdx 5,
        /// the result marks 0, 2, 3 and 4.
        /// </summary>
        internal static bool[] OrderAssembly(String str, int nIdx)
        {
            int strMax = str.Length;
            char c;
            int curIdx = -1;
            int lastIdx = -1;
            bool isMultiIdx = false;
            bool[] addressernCollection = new bool[nIdx];
            for (int i = 1; i < strMax; i++)
            {
                c = str[i];
                if (Char.IsDigit(c))
                {
                    if (curIdx == -1) curIdx = 0;
                    curIdx = curIdx * 10 + (c - '0');
                }
                else if (curIdx == -1 || (c != ',' && c != '-'))
                {
                    // A separator with no number before it is rejected, as is any character other
                    // than a digit, ',' or '-'.
                    throw new ArgumentException("Bad construction for parameter: " + str);
                }
                else
                {
                    // Each number is range-checked before it is stored.
                    if (curIdx < 0 || curIdx >= nIdx)
                    {
                        throw new ArgumentException("Out of range index in parameter `" + str + "' : " + curIdx);
                    }

                    if (c == ',')
                    {
                        if (isMultiIdx)
                        {
                            for (int i0 = lastIdx + 1; i0 < curIdx; i0++) addressernCollection[i0] = true;
                        }
                        isMultiIdx = false;
                    }
                    else
                    { // c=='-'
                        isMultiIdx = true;
                    }
                    addressernCollection[curIdx] = true;
                    lastIdx = curIdx;
                    curIdx = -1;
                }
            }

            // The last number has no trailing separator, so it is handled here. A list that ends
            // in a separator, or an empty one as in "t", leaves curIdx at -1 and throws.
            if (curIdx < 0 || curIdx >= nIdx)
            {
                throw new ArgumentException("Out of range index in parameter `" + str + "' : " + curIdx);
            }
            if (isMultiIdx)
            {
                for (int i0 = lastIdx + 1; i0 < curIdx; i0++) addressernCollection[i0] = true;
            }
            addressernCollection[curIdx] = true;
            return addressernCollection;
        }

        /// <summary>
        /// Picks the source by the pair's kind code. Codes 1 and 2 go through ListConfig and
        /// OpenRegistry, which fall back to the default when their slot is empty, and any code
        /// outside 0 to 3 throws.
        /// </summary>
        protected internal virtual Object ChangeTreeNode(int t, int c)
        {
            switch (this.syncObjectCount[t][c])
            {
                case 0:
                    return this.SelectAssistant();
                case 1:
                    return this.ListConfig(c);
                case 2:
                    return this.OpenRegistry(t);
                case 3:
                    return this.optionsInitialized["t" + t.ToString() + "_c" + c.ToString()];
            }
            throw new ArgumentException("Not recognized spec Type");
        }
    }
}
