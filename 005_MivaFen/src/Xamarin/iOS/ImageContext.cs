/*
 * Stores a rows-by-columns grid whose cells each read from one of four layers: a single default, a
 * per-column value, a per-row value or a per-cell value. parentManager keeps a layer code per cell
 * (0 default, 1 column, 2 row, 3 cell), and OrderFile dispatches on it. The row and column setters
 * only raise codes, so a cell override beats a row value and a row value beats a column value,
 * whatever order the setters run in. managerList, fixed at construction, decides which setters and
 * getters may run, and SearchDialog turns selector text into index masks for the parsing
 * subclasses.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Xamarin.iOS {
    internal class ImageContext {
        internal const Byte optionsCollection = 1;
        
        internal const Byte parentFilter = 0;
        
        internal const Byte logToken = 3;
        
        internal const Byte urlSet = 2;
        
        internal const Byte lastNames = 0;
        
        internal const Byte wrapper = 1;
        
        internal const Byte nextPropStore = 2;
        
        /// <summary>
        /// Per-column values, one slot per column, allocated by the first BuildSymbol; a null slot
        /// falls back to the default.
        /// </summary>
        internal object[] colorToken;
        
        /// <summary>
        /// Default value read by level-0 cells; set by ViewDrive and returned by EditGroup.
        /// </summary>
        internal object previousGenerator;
        
        /// <summary>
        /// Column count, taken from the constructor's activePath.
        /// </summary>
        internal int propStoreHandle;
        
        /// <summary>
        /// Row count, taken from the constructor's sessionCount.
        /// </summary>
        internal int childLine;
        
        /// <summary>
        /// Mode: 0 permits column values, 1 permits row values, 2 permits rows, columns and cells;
        /// each setter and getter checks it first.
        /// </summary>
        internal int managerList;
        
        /// <summary>
        /// Layer code per cell, indexed [row][column].
        /// </summary>
        internal Byte[][] parentManager;
        
        /// <summary>
        /// Per-cell values under string keys built from row and column, allocated by the first
        /// RebuildSelection.
        /// </summary>
        internal Dictionary<object, object> urlInstance;
        
        /// <summary>
        /// Per-row values, one slot per row, allocated by the first EditDevice.
        /// </summary>
        internal object[] activeQuery;
        
        /// <summary>
        /// The freshly allocated code arrays are all zero, so every cell starts on the default.
        /// </summary>
        internal ImageContext(int sessionCount, int activePath, byte filterInitialized) {
            this.childLine = sessionCount;
            this.propStoreHandle = activePath;
            this.parentManager = new Byte[sessionCount][];
            
            for(int i = 0; i < sessionCount; i++) {
                this.parentManager[i] = new Byte[activePath];
            }
            
            // A value outside 0-2 matches no case and leaves managerList at 0, the column-only
            // mode.
            switch(filterInitialized) {
            
            case 0: {
                this.managerList = 0;
                break;
            }
            
            case 1: {
                this.managerList = 1;
                break;
            }
            
            case 2: {
                this.managerList = 2;
                break;
            }
            }
        }
        
        internal virtual ImageContext ExtractDockingPane {
            get
            {
                return (ImageContext)ExitEditor();
            }
        }
        
        /// <summary>
        /// MemberwiseClone copies every field by reference. The code grid, row array and cell
        /// dictionary are then rebuilt, so the copy can change them independently, while colorToken
        /// and the stored values themselves stay shared with this instance. Any clone failure is
        /// rethrown as a plain Exception.
        /// </summary>
        internal virtual object ExitEditor() {
            ImageContext copy;
            
            try {
                copy = (ImageContext)base.MemberwiseClone();
            } catch(Exception) {
                throw new Exception(PaneToken.SplitClient(511156));
            }
            copy.parentManager = new Byte[this.childLine][];
            
            for(int i = 0; i < childLine; i++) {
                copy.parentManager[i] = new Byte[propStoreHandle];
            }
            
            for(int i = 0; i < this.childLine; i++) {
                
                for(int _i = 0; _i < this.propStoreHandle; _i++) {
                    copy.parentManager[i][_i] = parentManager[i][_i];
                }
            }
            
            if(this.activeQuery != null) {
                copy.activeQuery = new object[this.childLine];
                
                for(int i = 0; i < this.childLine; i++) {
                    copy.activeQuery[i] = this.activeQuery[i];
                }
            }
            
            // Keys are cast to String, matching the string keys RebuildSelection writes; a key of
            // another type would throw InvalidCastException.
            if(this.urlInstance != null) {
                copy.urlInstance = new Dictionary<object, object>();
                
                String key;
                
                object value;
                var urlInstanceEnumerator = this.urlInstance.Keys.GetEnumerator();
                while (urlInstanceEnumerator.MoveNext())
                {
                    key = (String)urlInstanceEnumerator.Current;
                    
                    value = this.urlInstance[key];
                    copy.urlInstance[key] = value;
                }
            }
            return copy;
        }
        
        /// <summary>
        /// Moves the code grid and row values by flat index: the entry at row * backup.sessionCount
        /// + col goes to col * sessionCount.sessionCount + (backup.activePath - row - 1). Example:
        /// with backup.activePath 2, backup.sessionCount 3 and sessionCount.sessionCount 2, the
        /// source at (0, 1), flat index 1, lands at 1*2 + 1 = 3.
        /// </summary>
        internal virtual void NavigateToolbar(PathManager sessionCount) {
            
            Byte[][] parentManagerCopy = new Byte[this.childLine][];
            
            int j;
            
            int i;
            
            PathManager backup;
            
            backup = new PathManager(sessionCount.activePath, sessionCount.sessionCount);
            for(int row = 0; row < backup.activePath; row++) {
                
                for(int col = 0; col < backup.sessionCount; col++) {
                    
                    j = col;
                    
                    i = backup.activePath - row - 1;
                    
                    parentManagerCopy[(j * sessionCount.sessionCount + i)] = parentManager[row * backup.sessionCount + col];
                    
                }
                
                continue;
            }
            this.parentManager = parentManagerCopy;
            
            if(this.activeQuery != null) {
                object[] parentQueryCopy = new object[this.childLine];
                
                for(int row = 0; row < backup.activePath; row++) {
                    
                    for(int col = 0; col < backup.sessionCount; col++) {
                        
                        j = col;
                        
                        i = backup.activePath - row - 1;
                        
                        parentQueryCopy[(j * sessionCount.sessionCount + i)] = this.activeQuery[(row * backup.sessionCount + col)];
                        
                    }
                }
                this.activeQuery = parentQueryCopy;
            }
            
            if(this.urlInstance != null) {
                
                if(this.urlInstance.Count > 0) {
                    Dictionary<object, object> autoFilterCopy = new Dictionary<object, object>();
                    
                    String key;
                    
                    object value;
                    
                    int valueAutoFilter;
                    
                    int tIndex;
                    
                    int cIndex;
                    
                    int row;
                    
                    int col;
                    
                    var urlInstanceEnumerator = this.urlInstance.Keys.GetEnumerator();
                    while (urlInstanceEnumerator.MoveNext())
                    {
                        key = (String)urlInstanceEnumerator.Current;
                        
                        value = this.urlInstance[key];
                        tIndex = key.IndexOf('t');
                        
                        cIndex = key.IndexOf('c');
                        // A cell key holds a flat index between its first 't' and its first 'c'.
                        // That index is split by backup.sessionCount into row and col, moved by
                        // the same formula, and written back with the text from 'c' onward
                        // unchanged. Example: sc 4 with width 3 gives row 1 and col 1; with
                        // backup.activePath 2 and sessionCount.sessionCount 2, the new index is 0
                        // + 1*2 = 2.
                        int sc = int.Parse(key.Substring(tIndex + 1, cIndex - (tIndex + 1)));
                        row = sc % backup.sessionCount;
                        col = sc / backup.sessionCount;
                        
                        j = row;
                        
                        i = backup.activePath - col - 1;
                        
                        valueAutoFilter = (i + j * sessionCount.sessionCount);
                        
                        autoFilterCopy[PaneToken.SplitClient(127737) + (valueAutoFilter).ToString() + (key.Substring(cIndex))] = value;
                    }
                    this.urlInstance = autoFilterCopy;
                }
            }
        }
        
        /// <summary>
        /// Null means no default, which the parsing subclasses test through EditGroup.
        /// </summary>
        internal virtual void ViewDrive(object sessionCount) {
            previousGenerator = sessionCount;
        }
        
        internal virtual object EditGroup() {
            return previousGenerator;
        }
        
        /// <summary>
        /// Stores a column value and lifts that column's cells from 0 to 1 only. Rows and cells set
        /// before or after it keep precedence. Throws in mode 1.
        /// </summary>
        internal virtual void BuildSymbol(int sessionCount, object activePath) {
            
            if(this.managerList == 1) {
                throw new Exception(PaneToken.SplitClient(511233) + (activePath == null ? null : activePath.ToString()) + PaneToken.SplitClient(511280));
            }
            
            if(this.colorToken == null) {
                this.colorToken = new object[propStoreHandle];
            }
            
            for(int i = 0; i < this.childLine; i++) {
                
                if(parentManager[i][sessionCount] < 1) {
                    parentManager[i][sessionCount] = 1;
                }
            }
            this.colorToken[sessionCount] = activePath;
        }
        
        /// <summary>
        /// Column value, or the default when the column has none; throws in mode 1.
        /// </summary>
        internal virtual object CopyToolbox(int sessionCount) {
            
            if(this.managerList == 1) {
                throw new Exception(PaneToken.SplitClient(511434));
            }
            
            if(this.colorToken == null || this.colorToken[sessionCount] == null) {
                return this.EditGroup();
            }
            return this.colorToken[sessionCount];
        }
        
        /// <summary>
        /// Stores a row value and lifts that row's cells below 2 to level 2, overriding column
        /// values but not cell overrides. Throws in mode 0.
        /// </summary>
        internal virtual void EditDevice(int sessionCount, object activePath) {
            
            if(this.managerList == 0) {
                throw new Exception(PaneToken.SplitClient(511233) + (activePath == null ? null : activePath.ToString()) + PaneToken.SplitClient(511497));
            }
            
            if(this.activeQuery == null) {
                this.activeQuery = new object[childLine];
            }
            
            for(int i = 0; i < this.propStoreHandle; i++) {
                
                if(parentManager[sessionCount][i] < 2) {
                    parentManager[sessionCount][i] = 2;
                }
            }
            this.activeQuery[sessionCount] = activePath;
        }
        
        /// <summary>
        /// Row value, or the default when the row has none; throws in mode 0.
        /// </summary>
        internal virtual object CheckFunction(int sessionCount) {
            
            if(this.managerList == 0) {
                throw new Exception(PaneToken.SplitClient(511434));
            }
            
            if(this.activeQuery == null || this.activeQuery[sessionCount] == null) {
                return this.EditGroup();
            }
            return this.activeQuery[sessionCount];
        }
        
        /// <summary>
        /// Builds the error message and throws it when managerList is not 2, so the cell
        /// override is stored only in cell mode.
        /// </summary>
        internal virtual void RebuildSelection(int sessionCount, int activePath, object filterInitialized) {
            
            if(this.managerList != 2) {
                String msg = PaneToken.SplitClient(511233) + ((filterInitialized == null) ? (null) : (filterInitialized.ToString())) + PaneToken.SplitClient(511651);
                switch(this.managerList) {
                
                case 0: {
                    
                    msg += PaneToken.SplitClient(511805);break;
                }
                
                case 1: {
                    
                    msg += PaneToken.SplitClient(511704);break;
                }
                }
                throw new Exception(msg);
            }
            
            if(this.urlInstance == null) {
                this.urlInstance = new Dictionary<object, object>();
            }
            // Level 3 is set unconditionally, so the cell override outranks any row or column
            // value. The key is built the same way as in OrderFile and CleanAssistant, so all
            // three must stay in step.
            parentManager[sessionCount][activePath] = 3;
            this.urlInstance[PaneToken.SplitClient(127737) + (sessionCount).ToString() + PaneToken.SplitClient(511906) + (activePath).ToString()] = filterInitialized;
        }
        
        /// <summary>
        /// Effective value of a cell, allowed only in mode 2.
        /// </summary>
        internal virtual object UpdateAction(int sessionCount, int activePath) {
            
            if(this.managerList != 2) {
                throw new Exception(PaneToken.SplitClient(511434));
            }
            return OrderFile(sessionCount, activePath);
        }
        
        /// <summary>
        /// Raw layer code of a cell, with no mode check.
        /// </summary>
        internal virtual byte EditDockingPane(int sessionCount, int activePath) {
            return parentManager[sessionCount][activePath];
        }
        
        /// <summary>
        /// True only when the column has its own non-null value; the default does not count.
        /// </summary>
        internal virtual bool OrderToolbox(int sessionCount) {
            
            if(this.colorToken == null || this.colorToken[sessionCount] == null) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// True only when the row has its own non-null value.
        /// </summary>
        internal virtual bool DisconnectDialog(int sessionCount) {
            
            if(this.activeQuery == null || this.activeQuery[sessionCount] == null) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// True only when the cell key exists and holds a non-null value, independent of the cell's
        /// layer code.
        /// </summary>
        internal virtual bool CleanAssistant(int sessionCount, int activePath) {
            String cellKey = PaneToken.SplitClient(127737) + (sessionCount).ToString() + PaneToken.SplitClient(511906) + (activePath).ToString();
            
            if(this.urlInstance == null || !this.urlInstance.ContainsKey(cellKey) || this.urlInstance[cellKey] == null) {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Parses a selector such as "c1,3-5" into a mask of length activePath, skipping the first
        /// character. Digits build a number, and ',' or '-' ends it; a '-' makes the next number
        /// close a range. Example with activePath 6: ',' marks 1, '-' marks 3, and the end marks 5
        /// and fills 4, giving indexes 1, 3, 4 and 5.
        /// </summary>
        internal static bool[] SearchDialog(String sessionCount, int activePath) {
            char character;
            
            int len= sessionCount.Length;
            
            int pageNumber = -1;
            
            int _prevPage = -1;
            
            bool prevCharIsComma = false;
            
            bool[] buildPages = new bool[activePath];
            
            
            for(int i = 1; i < len; i++) {
                character = sessionCount[ i];
                
                if(Char.IsDigit(character)) {
                    
                    if(pageNumber == -1) {
                        pageNumber = 0;
                    }
                    pageNumber = pageNumber * 10 + (character - '0');
                    
                } else {
                    
                    // A separator with no number before it, or any other character, throws. So do
                    // an empty list and a trailing separator, because pageNumber is -1 at the end.
                    if(pageNumber == -1 || (character != ',' && character != '-')) {
                        throw new ArgumentException(PaneToken.SplitClient(509352) + sessionCount);
                    }
                    
                    if(pageNumber < 0 || pageNumber >= activePath) {
                        throw new ArgumentException(PaneToken.SplitClient(511911) + sessionCount + PaneToken.SplitClient(511978) + (pageNumber).ToString());
                    }
                    
                    // prevCharIsComma is true after a '-', so a ',' here closes a range. A
                    // descending range such as 5-3 fills nothing between its ends and marks only 5
                    // and 3.
                    if(character == ',') {
                        
                        if(prevCharIsComma) {
                            
                            for(int j = _prevPage + 1; j < pageNumber; j++) {
                                buildPages[j] = true;
                            }
                        }
                        prevCharIsComma = false;
                        
                    } else {
                        prevCharIsComma = true;
                    }
                    
                    buildPages[pageNumber] = true;
                    _prevPage = pageNumber;
                    
                    pageNumber = -1;
                }
            }
            
            // The final number gets the same range check, and a pending '-' range is closed here.
            if(pageNumber < 0 || pageNumber >= activePath) {
                throw new ArgumentException(PaneToken.SplitClient(511911) + sessionCount + PaneToken.SplitClient(511978) + (pageNumber).ToString());
            }
            
            if(prevCharIsComma) {
                
                for(int j = _prevPage + 1; j < pageNumber; j++) {
                    buildPages[j] = true;
                }
            }
            
            buildPages[pageNumber] = true;return buildPages;
        }
        
        /// <summary>
        /// Dispatches on the cell's layer code. Code 3 reads the cell dictionary, whose indexer
        /// throws KeyNotFoundException for a missing key; a code outside 0-3 throws
        /// ArgumentException.
        /// </summary>
        protected internal virtual object OrderFile(int sessionCount, int activePath) {
            
            switch(parentManager[sessionCount][activePath]) {
            
            case 0: {
                return EditGroup();
            }
            
            case 1: {
                return CopyToolbox(activePath);
            }
            
            case 2: {
                return CheckFunction(sessionCount);
            }
            
            case 3: {
                return urlInstance[PaneToken.SplitClient(127737) + (sessionCount).ToString() + PaneToken.SplitClient(511906) + (activePath).ToString()];
            }
            
            default: {
                throw new ArgumentException(PaneToken.SplitClient(511987));
            }
            }
        }
    }
}
