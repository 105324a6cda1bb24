/*
 * Stores one value per cell of a grid of nextFont rows by pathID columns without keeping a value
 * in every cell. Each cell has a state byte in dataInitialized that says where its value lives: 0
 * for the shared default in handlerSet, 1 for its column's entry in nextQuery, 2 for its row's
 * entry in versionInstance, and 3 for its own entry in the lastFont dictionary. The setters only
 * raise states, so a cell value outranks a row value, which outranks a column value.
 * PublishAssistant reads a cell by following its state, and rootLog, fixed at construction,
 * decides which setters and getters may be used. AssistantHelper fills an instance from a text
 * setting made of row and column selectors followed by positive numbers.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Mono {
    internal class SelectionSettings {
        internal const byte uriMap = 1;
        internal const byte rootVersion = 0;
        internal const byte syncObjectCount = 3;
        internal const byte lineCollection = 2;
        internal const byte lastVariable = 0;
        internal const byte syncObjectSet = 1;
        internal const byte handlerInstance = 2;
        /// <summary>
        /// Per-column values indexed by column, created by ConnectAddin with pathID slots; a null
        /// slot falls back to the default.
        /// </summary>
        internal object[ ] nextQuery;
        /// <summary>
        /// Default value, returned for cells in state 0 and whenever a row or column slot is null.
        /// </summary>
        internal object handlerSet;
        /// <summary>
        /// Number of columns in the grid.
        /// </summary>
        internal int pathID;
        /// <summary>
        /// Number of rows in the grid.
        /// </summary>
        internal int nextFont;
        /// <summary>
        /// Mode from the constructor: 0 rejects row and cell values, 1 rejects column and cell
        /// values, and 2 allows all three kinds.
        /// </summary>
        internal int rootLog;
        /// <summary>
        /// State grid indexed as dataInitialized[row][column], with one byte per cell in the range
        /// 0 to 3.
        /// </summary>
        internal byte[ ][ ] dataInitialized;
        /// <summary>
        /// Per-cell values keyed by a string built from a prefix, the row, a separator and the
        /// column; LoadConnection creates it on first use.
        /// </summary>
        internal System.Collections.Generic.Dictionary<object,object> lastFont;
        /// <summary>
        /// Per-row values indexed by row, created by SortDomain with nextFont slots.
        /// </summary>
        internal object[ ] versionInstance;

        /// <summary>
        /// Allocates a zeroed rows-by-columns state grid, so every cell starts on the default. A
        /// mode byte outside 0 to 2 is ignored and leaves rootLog at 0, which behaves the same as
        /// mode 0.
        /// </summary>
        internal SelectionSettings(int activeUserData,int generatorHandle,byte filterList) {
            nextFont = activeUserData;
            pathID = generatorHandle;
            dataInitialized = new byte[activeUserData][ ];
            for(int i = 0;i < activeUserData;i++) {
                dataInitialized[i] = new byte[generatorHandle];
            }
            switch(filterList) {
                default: {
                    return;
                }

                case 1:
                case 0: {
                    rootLog = filterList;
                    return;
                }

                case 2: {
                    rootLog = filterList;
                    return;
                }
            }
        }

        /// <summary>
        /// Typed wrapper over ClearAssistant, returning a separate copy rather than this instance.
        /// </summary>
        internal virtual SelectionSettings FormatAssembly {
            get {
                return(SelectionSettings)ClearAssistant( );
            }
        }

        /// <summary>
        /// The state grid and the row and column arrays are copied element by element, so changing the clone's
        /// states does not touch this instance. The stored values themselves are not copied.
        /// </summary>
        internal virtual object ClearAssistant( ) {
            // MemberwiseClone first copies every field, then each array and the dictionary it
            // shares with this instance are replaced below. The order matters, because until that
            // replacement a change to the clone's grid would also change this grid.
            SelectionSettings selectionSettings;
            try {
                selectionSettings = (SelectionSettings)MemberwiseClone( );
            } catch(Exception) {
                // Any failure of the clone is reported as a plain Exception with a fixed message.
                throw new Exception(EmulatorEventArgs.EditComponent(510849));
            }
            // The new rows use the current nextFont and pathID, which MemberwiseClone has already
            // copied to the clone.
            selectionSettings.dataInitialized = new byte[nextFont][ ];
            for(int i = 0;i < nextFont;i++) {
                selectionSettings.dataInitialized[i] = new byte[pathID];
            }
            for(int i = 0;i < nextFont;i++) {
                for(int j = 0;j < pathID;j++) {
                    selectionSettings.dataInitialized[i][j] = dataInitialized[i][j];
                }
            }
            if(versionInstance != null) {
                selectionSettings.versionInstance = new object[nextFont];
                for(int i = 0;i < nextFont;i++) {
                    selectionSettings.versionInstance[i] = versionInstance[i];
                }
            }
            if(nextQuery != null) {
                selectionSettings.nextQuery = new object[pathID];
                for(int i = 0;i < pathID;i++) {
                    selectionSettings.nextQuery[i] = nextQuery[i];
                }
            }
            // Keys are cast to string while they are copied, so the dictionary must hold only
            // string keys, which is what LoadConnection stores.
            if(lastFont != null) {
                selectionSettings.lastFont = new System.Collections.Generic.Dictionary<object,object>
                (  );
                string key;
                object val;
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)lastFont.Keys.GetEnumerator( );
                while(enumerator.MoveNext( )) {
                    key = (string)enumerator.Current;
                    val = lastFont[ key ];
                    selectionSettings.lastFont[key] = val;
                }
            }
            return selectionSettings;
        }

        /// <summary>
        /// Remaps the grid, the row values and the cell keys using the dimensions carried by
        /// activeUserData. The entry at flat position i * w + j, where w is alpha.activeUserData,
        /// moves to j * W + (alpha.generatorHandle - i - 1), where W is
        /// activeUserData.activeUserData. For example, with alpha.generatorHandle 2, i = 0 and j =
        /// 1, the entry goes to position W + 1. Column values in nextQuery stay where they are.
        /// </summary>
        internal virtual void ReplaceTextFile(ActivatorCollection activeUserData) {
            byte[ ][ ] tempDataFile = new byte[nextFont][ ];
            int nextOffset;
            int nextRow;
            // A second ActivatorCollection is built from activeUserData's generatorHandle and
            // activeUserData in that order; its fields bound the loops and give the source row
            // width.
            ActivatorCollection alpha = new ActivatorCollection(activeUserData.generatorHandle, 
            activeUserData.activeUserData);
            for(int i = 0; i < alpha.generatorHandle; i++) {
                for(int j = 0; j < alpha.activeUserData; j++) {
                    nextRow = j;
                    nextOffset = alpha.generatorHandle - i - 1;
                    tempDataFile[(nextRow * activeUserData.activeUserData) + (nextOffset)] = dataInitialized[(i * alpha.
                    activeUserData) + j];
                }
            }
            // The new outer array holds the same row arrays as before, moved rather than copied.
            dataInitialized = tempDataFile;
            // Row values are remapped with the same index formula, and only when any were ever
            // set.
            if(versionInstance != null) {
                object[ ] newDataProject = new object[nextFont];
                for(int i = 0; i < alpha.generatorHandle; i++) {
                    for(int j = 0; j < alpha.activeUserData; j++) {
                        nextRow = j;
                        nextOffset = alpha.generatorHandle - i - 1;
                        newDataProject[(nextRow * activeUserData.activeUserData) + (nextOffset)] = versionInstance
[(i * alpha.activeUserData) + j];
                    }
                }
                versionInstance = newDataProject;
            }
            // Each key is rewritten from the integer between its first 't' and its first 'c'.
            // Substring or int.Parse throws unless the first 'c' comes after the first 't' with
            // only digits between them.
            if(lastFont != null && lastFont.Count > 0) {
                Dictionary<object,object> newLastPart = new Dictionary<object,object>( );
                string inputLine;
                object value;
                int offset;
                int nextBuild;
                int nextUser;
                int nextAddin;
                int nextIndex;
                System.Collections.IEnumerator enumerator = (System.Collections.IEnumerator)lastFont.Keys.
                GetEnumerator( );
                while(enumerator.MoveNext( )) {
                    inputLine = (string)enumerator.Current;
                    value = lastFont[inputLine];
                    nextBuild = inputLine.IndexOf('t');
                    nextUser = inputLine.IndexOf('c');
                    // The integer is split into a column (remainder) and a row (quotient) using
                    // alpha.activeUserData, then moved like the grid. For example, with width 3
                    // and alpha.generatorHandle 4, 7 gives column 1 and row 2, so offset = (4 - 2
                    // - 1) + 1 * W = 1 + W.
                    int nextJoint = int.Parse(inputLine.Substring(nextBuild + 1,nextUser - (nextBuild + 1)));
                    nextAddin = nextJoint % alpha.activeUserData;
                    nextIndex = nextJoint / alpha.activeUserData;
                    nextRow = nextAddin;
                    nextOffset = alpha.generatorHandle - nextIndex - 1;
                    offset = nextOffset + nextRow * activeUserData.activeUserData;
                    newLastPart[(EmulatorEventArgs.EditComponent(127667) + offset.ToString(

                    ) + inputLine.Substring(nextUser))] = value;
                }
                // The old dictionary is dropped whole; the new keys are the prefix, the new
                // offset, and the old key from its 'c' onward.
                lastFont = newLastPart;
            }
        }

        /// <summary>
        /// Sets the default value used by state-0 cells and as the fallback for null row and column
        /// slots.
        /// </summary>
        internal virtual void ExitEditor(object activeUserData) {
            handlerSet = activeUserData;
        }

        /// <summary>
        /// Returns the default; InsertDrive, SelectProject and PublishAssistant all fall back to
        /// it.
        /// </summary>
        internal virtual object BatchBuildEditor( ) {
            return handlerSet;
        }

        /// <summary>
        /// Gives column activeUserData a value. Only cells of that column still in state 0 are
        /// raised to 1, so cells holding a row or cell value keep it. Throws in mode 1.
        /// </summary>
        internal virtual void ConnectAddin(int activeUserData,object generatorHandle) {
            if(rootLog == 1) {
                throw new Exception(EmulatorEventArgs.EditComponent(510926) + (
                (generatorHandle != null) ? generatorHandle.ToString( ) : null) + 
                EmulatorEventArgs.EditComponent(510973));
            }
            // The column array is created on first use, with one slot per column.
            if(nextQuery == null) {
                nextQuery = new object[pathID];
            }
            for(int i = 0;i < nextFont;i++) {
                if(dataInitialized[i][activeUserData] < 1) {
                    dataInitialized[i][activeUserData] = 1;
                }
            }
            nextQuery[activeUserData] = generatorHandle;
        }

        /// <summary>
        /// Reads a column value, returning the default when no column array exists or the slot is
        /// null. Throws in mode 1.
        /// </summary>
        internal virtual object InsertDrive(int activeUserData) {
            if(rootLog == 1) {
                throw new Exception(EmulatorEventArgs.EditComponent(511127));
            }
            if(nextQuery == null || nextQuery[activeUserData] == null) {
                return BatchBuildEditor( );
            }
            return nextQuery[activeUserData];
        }

        /// <summary>
        /// Gives row activeUserData a value. Every cell of that row below 2 is raised to 2, so a
        /// row value overrides a column value but not a cell value. Throws in mode 0.
        /// </summary>
        internal virtual void SortDomain(int activeUserData,object generatorHandle) {
            if(rootLog == 0) {
                throw new Exception(EmulatorEventArgs.EditComponent(510926) + (
                (generatorHandle != null) ? generatorHandle.ToString( ) : null) + 
                EmulatorEventArgs.EditComponent(511190));
            }
            if(versionInstance == null) {
                versionInstance = new object[nextFont];
            }
            for(int i = 0;i < pathID;i++) {
                if(dataInitialized[activeUserData][i] < 2) {
                    dataInitialized[activeUserData][i] = 2;
                }
            }
            versionInstance[activeUserData] = generatorHandle;
        }

        /// <summary>
        /// Reads a row value, returning the default when no row array exists or the slot is null.
        /// Throws in mode 0.
        /// </summary>
        internal virtual object SelectProject(int activeUserData) {
            if(rootLog == 0) {
                throw new Exception(EmulatorEventArgs.EditComponent(511127));
            }
            if(versionInstance == null || versionInstance[activeUserData] == null) {
                return BatchBuildEditor( );
            }
            return versionInstance[activeUserData];
        }

        /// <summary>
        /// Only mode 2 accepts cell values; the error message gets an extra part chosen by the
        /// current mode.
        /// </summary>
        internal virtual void LoadConnection(int activeUserData,int generatorHandle,object filterList) {
            if(rootLog != 2) {
                string message = EmulatorEventArgs.EditComponent(510926) + (
                (filterList != null) ? filterList.ToString( ) : null) + 
                EmulatorEventArgs.EditComponent(511344);
                switch(rootLog) {
                    case 0: {
                        message += EmulatorEventArgs.EditComponent(511498);
                        break;
                    }

                    case 1: {
                        message += EmulatorEventArgs.EditComponent(511397);
                        break;
                    }
                }
                throw new Exception(message);
            }
            if(lastFont == null) {
                lastFont = new Dictionary<object,object>( );
            }
            // The state is set to 3 outright, so the cell overrides any row or column value. The
            // value is stored under the same key that PrintRegistry and PublishAssistant build.
            dataInitialized[activeUserData][generatorHandle] = 3;
            lastFont[(EmulatorEventArgs.EditComponent(127667) + activeUserData.ToString( ) + 
            EmulatorEventArgs.EditComponent(511599) + generatorHandle.ToString( ))] = filterList;
        }

        /// <summary>
        /// Resolves a cell through PublishAssistant and is allowed only in mode 2. In that mode
        /// neither InsertDrive nor SelectProject throws, so resolution fails only on a state
        /// outside 0 to 3 or a missing dictionary key.
        /// </summary>
        internal virtual object BatchBuildStub(int activeUserData,int generatorHandle) {
            if(rootLog != 2) {
                throw new Exception(EmulatorEventArgs.EditComponent(511127));
            }
            return PublishAssistant(activeUserData,generatorHandle);
        }

        /// <summary>
        /// Returns the raw state byte of a cell without resolving its value.
        /// </summary>
        internal virtual byte CopyPath(int activeUserData,int generatorHandle) {
            return dataInitialized[activeUserData][generatorHandle];
        }

        /// <summary>
        /// True only when the column has a non-null stored value, whatever the state grid says.
        /// </summary>
        internal virtual bool JoinBookmark(int activeUserData) {
            if(nextQuery == null || nextQuery[activeUserData] == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the row has a non-null stored value, whatever the state grid says.
        /// </summary>
        internal virtual bool EditFile(int activeUserData) {
            if(versionInstance == null || versionInstance[activeUserData] == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the cell has a dictionary entry whose value is not null, so an entry set
        /// to null counts as absent.
        /// </summary>
        internal virtual bool PrintRegistry(int activeUserData,int generatorHandle) {
            object cellValue = null;
            if(lastFont == null || !lastFont.TryGetValue((EmulatorEventArgs.EditComponent(127667) + activeUserData.
                ToString( )) + EmulatorEventArgs.EditComponent(511599) + generatorHandle.ToString( ),out cellValue) || 
                cellValue == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses a selector such as "t1,3-5" into a flag array of length generatorHandle. Numbers
        /// are separated by ',' or '-', and a '-' makes the next number close a range whose inner
        /// indexes are filled when that number ends. Tracing "t1,3-5" with length 6: 1 is flagged
        /// at the comma, 3 is flagged at the '-' that opens a range, and at the end 5 is flagged
        /// and 4 filled, giving 1, 3, 4 and 5.
        /// </summary>
        internal static bool[ ] OrderAssistant(string activeUserData,int generatorHandle) {
            int length = activeUserData.Length;
            char character;
            int num = -1,offsetUser = -1;
            bool range = false;
            bool[ ] flagSet = new bool[generatorHandle];
            // Starts at index 1 to skip the leading letter that marks the selector kind.
            for(int i = 1;i < length;i++) {
                character = activeUserData[i];
                if(char.IsDigit(character)) {
                    if(num == -1) {
                        num = 0;
                    }
                    num = num * 10 + (character - '0');
                } else {
                    // A separator with no digits before it, or any other character, is rejected.
                    if(num == -1 || (character != ',' && character != '-')) {
                        throw new ArgumentException(EmulatorEventArgs.EditComponent(509045) + activeUserData);
                    }
                    // Each finished number must be a valid index before it is flagged or used as a
                    // range end.
                    if(num < 0 || num >= generatorHandle) {
                        throw new ArgumentException(EmulatorEventArgs.EditComponent(511604) + 
                        activeUserData + EmulatorEventArgs.EditComponent(511671) + num.ToString( ));
                    }
                    if(character == ',') {
                        if(range) {
                            // A descending range such as 5-3 fills nothing here, so only its two
                            // ends are flagged.
                            for(int j = offsetUser + 1;j < num;j++) {
                                flagSet[j] = true;
                            }
                        }
                        range = false;
                    } else {
                        range = true;
                    }
                    flagSet[num] = true;
                    offsetUser = num;
                    num = -1;
                }
            }
            // The last number has no separator after it and is checked here. A selector with no
            // digits after its first character leaves num at -1 and fails this check.
            if(num < 0 || num >= generatorHandle) {
                throw new ArgumentException(EmulatorEventArgs.EditComponent(511604) + activeUserData + 
                EmulatorEventArgs.EditComponent(511671) + num.ToString( ));
            }
            if(range) {
                for(int j = offsetUser + 1;j < num;j++) {
                    flagSet[j] = true;
                }
            }
            flagSet[num] = true;
            return flagSet;
        }

        /// <summary>
        /// Follows the cell's state to where its value lives. States 1 and 2 go through InsertDrive
        /// and SelectProject, so they carry those methods' mode checks and their fallback to the
        /// default for null slots. State 3 indexes the dictionary directly, which throws if the key
        /// is absent.
        /// </summary>
        protected internal virtual object PublishAssistant(int activeUserData,int generatorHandle) {
            switch(dataInitialized[activeUserData][generatorHandle]) {
                case 0: {
                    return BatchBuildEditor( );
                }

                case 1: {
                    return InsertDrive(generatorHandle);
                }

                case 2: {
                    return SelectProject(activeUserData);
                }

                case 3: {
                    return lastFont[EmulatorEventArgs.EditComponent(127667) + 
                    activeUserData.ToString( ) + EmulatorEventArgs.EditComponent(511599) + 
                    generatorHandle.ToString( )];
                }

                default: {
                    throw new ArgumentException(EmulatorEventArgs.EditComponent(511680));
                }
            }
        }
    }

    /// <summary>
    /// Adds a constructor that fills the grid from a setting read through a DeploymentDictionary.
    /// </summary>
    internal sealed class AssistantHelper: SelectionSettings {
        #region Constructors

        internal AssistantHelper(int activeUserData,int generatorHandle,byte filterList): base(activeUserData,
        generatorHandle,filterList) {
        }

        /// <summary>
        /// Reads the setting text, splits it with PaneList.ConditionToken and walks the lowercased
        /// tokens. A token starting with 'c' selects columns and one starting with 't' selects
        /// rows. Any other token must be a number above zero and is applied to whatever was
        /// selected since the previous number. For example, tokens t0-1, c2 and 0.5 give the cells
        /// of rows 0 and 1 in column 2 the value 0.5.
        /// </summary>
        internal AssistantHelper(int activeUserData,int generatorHandle,byte filterList,
        DeploymentDictionary optionsToken): base(activeUserData,generatorHandle,filterList) {
            // A missing setting is rejected outright.
            string setExtension = optionsToken.OpenPackage(EmulatorEventArgs.EditComponent(512024));
            if(setExtension == null) {
                throw new ArgumentException(EmulatorEventArgs.EditComponent(512035));
            }
            PaneList.ConditionToken nextPosition = new PaneList.ConditionToken(setExtension);
            string sourceData;
            // num records what is selected: 1 for columns, 2 for rows, and 3 for both, reached
            // whichever selector comes first.
            byte num = 0;
            bool[ ] flagSet = null,flagSetImage = null;
            while(nextPosition.ListOutline( )) {
                sourceData = nextPosition.LoadPath( ).ToLower( );
                float num2;
                switch(sourceData[0]) {
                    case 'c': {
                        flagSetImage = OrderAssistant(sourceData,pathID);
                        num = (num == 2) ? (byte)3 : (byte)1;
                        continue;
                    }

                    case 't': {
                        flagSet = OrderAssistant(sourceData,nextFont);
                        num = (num == 1) ? (byte)3 : (byte)2;
                        continue;
                    }
                }
                try {
                    // A parse failure is rethrown as ArgumentException naming the token.
                    num2 = float.Parse(sourceData);
                } catch(Exception) {
                    throw new ArgumentException(EmulatorEventArgs.EditComponent(512088) + sourceData);
                }
                if(num2 <= 0) {
                    throw new ArgumentException(EmulatorEventArgs.EditComponent(512157) + 
                    num2.ToString( ));
                }
                // A number with no selector becomes the default. Rows, columns and both go to
                // SortDomain, ConnectAddin and LoadConnection, so the instance's mode decides
                // which of these throw. Values are stored as boxed floats.
                if(num == 0) {
                    ExitEditor(num2);
                } else if(num == 2) {
                    if(flagSet != null) {
                        for(int i = flagSet.Length - 1;i >= 0;i--) {
                            if(flagSet[i]) {
                                SortDomain(i,num2);
                            }
                        }
                    }
                } else if(num == 1) {
                    if(flagSetImage != null) {
                        for(int i = flagSetImage.Length - 1;i >= 0;i--) {
                            if(flagSetImage[i]) {
                                ConnectAddin(i,num2);
                            }
                        }
                    }
                } else if(flagSet != null) {
                    for(int i = flagSet.Length - 1;i >= 0;i--) {
                        if(flagSetImage != null) {
                            for(int j = flagSetImage.Length - 1;j >= 0;j--) {
                                if(flagSet[i] && flagSetImage[j]) {
                                    LoadConnection(i,j,num2);
                                }
                            }
                        }
                    }
                }
                // Resetting after each number means a selector applies only to the next number.
                num = 0;
                flagSet = null;
                flagSetImage = null;
            }
            // When no bare number set a default, one is derived here.
            if(BatchBuildEditor( ) == null) {
                int count = 0;
                for(int i = nextFont - 1;i >= 0;i--) {
                    for(int j = pathID - 1;j >= 0;j--) {
                        if(dataInitialized[i][j] == 0) {
                            count++;
                        }
                    }
                }
                // Some cell still relies on the default, so a default is read under the same
                // setting key from optionsToken.EditComponent and parsed as a float.
                if(count != 0) {
                    ExitEditor(float.Parse(optionsToken.EditComponent.OpenPackage(EmulatorEventArgs.
                    EditComponent(512024))));
                    return;
                }
                // Every cell already has its own source, so cell (0,0)'s value becomes the default
                // and the source that supplied it is cleared below. Each cell reset to 0 then
                // resolves to the default, which equals the value it had before.
                ExitEditor(PublishAssistant(0,0));
                switch(dataInitialized[0][0]) {
                    default: {
                        return;
                    }

                    case 1: {
                        for(int i = nextFont - 1;i >= 0;i--) {
                            if(dataInitialized[i][0] == 1) {
                                dataInitialized[i][0] = 0;
                            }
                        }
                        nextQuery[0] = null;
                        return;
                    }

                    case 2: {
                        for(int i = pathID - 1;i >= 0;i--) {
                            if(dataInitialized[0][i] == 2) {
                                dataInitialized[0][i] = 0;
                            }
                        }
                        versionInstance[0] = null;
                        return;
                    }

                    case 3: {
                        dataInitialized[0][0] = 0;
                        // The entry is set to null rather than removed; PrintRegistry reports a
                        // null entry as absent.
                        lastFont[(EmulatorEventArgs.EditComponent(510768))] = null;
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
