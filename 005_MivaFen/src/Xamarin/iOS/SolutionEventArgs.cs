/*
 * Builds an integer-valued grid from a DiskStack attribute named by the caller, using the same
 * grammar as the float variant: 't' tokens select rows, 'c' tokens select columns, and number
 * tokens assign values. Range queries then take the largest or smallest effective value over the
 * whole grid, one column or one row, reading every cell through OrderFile and casting to int. When
 * the attribute is missing, or some cell still lacks a value after parsing, the default comes from
 * the same key on parentQuery.SplitClient.
 */
using System;
namespace MivaFen.Xamarin.iOS {
    internal sealed class SolutionEventArgs : ImageContext {
        /// <summary>
        /// Seed for the minimum queries, so a row or column with no cells reports Int32.MaxValue.
        /// </summary>
        internal static int parentQuery = Int32.MaxValue;
        /// <summary>
        /// Maximum over the default and every cell's effective value. The default counts even when
        /// no cell uses it, and unboxing throws if the default is null or not an int.
        /// </summary>
        internal int DetachMethod {
            get
            {
                int _MaxValue = (int)previousGenerator;
                
                for(int _i = 0; _i < childLine; _i++) {
                    
                    for(int _j = 0; _j < propStoreHandle; _j++) {
                        
                        int value = (int)OrderFile(_i, _j);
                        
                        if(_MaxValue < value) {
                            _MaxValue = value;
                        }
                    }
                }
                return _MaxValue;
            }
        }
        
        /// <summary>
        /// Minimum counterpart of DetachMethod, seeded from the default in the same way.
        /// </summary>
        internal int ShowResource {
            get
            {
                int _MinValue = (int)previousGenerator;
                
                for(int _i = 0; _i < childLine; _i++) {
                    
                    for(int _j = 0; _j < propStoreHandle; _j++) {
                        
                        int value = (int)OrderFile(_i, _j);
                        
                        if(_MinValue > value) {
                            _MinValue = value;
                        }
                    }
                }
                return _MinValue;
            }
        }
        
        internal SolutionEventArgs(int sessionCount, int activePath, byte filterInitialized) : base(sessionCount, activePath, filterInitialized) {
        }
        
        /// <summary>
        /// Unlike the float variant, tokens keep their case, numbers are parsed with Int32.Parse
        /// under the current culture, and zero or negative values are accepted.
        /// </summary>
        internal SolutionEventArgs(int sessionCount, int activePath, byte filterInitialized, DiskStack parentQuery, string optionsCollection) : base(sessionCount, activePath, filterInitialized) {
            int value;
            String attribute = parentQuery.AttachServer(optionsCollection);
            
            // Missing attribute: only the default is set, from the fallback source, and the grid
            // stays unfilled. A parse failure is rethrown as ArgumentException carrying the key
            // and the text.
            if(attribute == null) {
                attribute = parentQuery.SplitClient.AttachServer(optionsCollection);
                
                try {
                    ViewDrive(Int32.Parse(attribute));
                } catch(Exception) {
                    throw new ArgumentException(PaneToken.SplitClient(511084) + optionsCollection + PaneToken.SplitClient(511151) + attribute);
                }
                return;
            }
            BookmarkContext.Pane item = new BookmarkContext.Pane(attribute);
            
            String key;
            
            // Selection state: 0 none, 1 columns, 2 rows, 3 both. Once both are set, repeating a
            // selector keeps only the newest one.
            Byte value0000 = (Byte)0;
            
            bool[] parentFilter = null;
            
            bool[] lastNames = null;
            
            while(item.NavigateNode()) {
                key = item.EnableForm();
                
                // Case matters here: a token starting with 'C' or 'T' reaches the number branch
                // and fails to parse.
                switch(key[0]) {
                
                case 'c': {
                    
                    lastNames = SolutionEventArgs.SearchDialog(key, propStoreHandle);
                    
                    if(value0000 == 2) {
                        value0000 = (byte)3;
                        
                    } else {
                        value0000 = 1;
                    }
                    
                    break;
                }
                
                case 't': {
                    
                    parentFilter = SolutionEventArgs.SearchDialog(key, childLine);
                    
                    if(value0000 == 1) {
                        value0000 = 3;
                        
                    } else {
                        value0000 = 2;
                    }
                    
                    break;
                }
                
                default: {
                    
                    try {
                        value = Int32.Parse(key);
                    } catch(Exception) {
                        throw new ArgumentException(PaneToken.SplitClient(511084) + optionsCollection + PaneToken.SplitClient(511151) + key);
                    }
                    
                    // Example: tokens c2, 7 set column 2 to 7, which needs mode 0 or 2; tokens t1,
                    // c2, 7 set cell (1, 2), which needs mode 2.
                    if(value0000 == 0) {
                        ViewDrive(value);
                        
                    } else if(value0000 == 2) {
                        
                        if(parentFilter != null) {
                            
                            for(int i = parentFilter.Length - 1; i >= 0; i--) {
                                
                                if(parentFilter[i]) {
                                    EditDevice(i, value);
                                }
                            }
                        }
                        
                    } else if(value0000 == 1) {
                        
                        if(lastNames != null) {
                            
                            for(int i = lastNames.Length - 1; i >= 0; i--) {
                                
                                if(lastNames[i]) {
                                    BuildSymbol(i, value);
                                }
                            }
                        }
                        
                    } else {
                        
                        // Each pair marked in both masks gets a cell override.
                        if(parentFilter != null) {
                            
                            for(int _i = parentFilter.Length - 1; _i >= 0; _i--) {
                                
                                if(lastNames != null) {
                                    
                                    for(int _j = lastNames.Length - 1; _j >= 0; _j--) {
                                        
                                        if((parentFilter[_i] && lastNames[_j])) {
                                            RebuildSelection(_i, _j, value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                    // The next number needs fresh selectors or becomes the default.
                    value0000 = 0;
                    
                    parentFilter = null;
                    
                    lastNames = null;break;
                }
                }
            }
            
            // No default was parsed; it is needed only if some cell is still at level 0.
            if(EditGroup() == null) {
                int _count = 0;
                
                for(int _i = sessionCount - 1; _i >= 0; _i--) {
                    
                    for(int _j = activePath - 1; _j >= 0; _j--) {
                        
                        if(parentManager[_i][_j] == 0) {
                            _count++;
                        }
                    }
                }
                
                // Some cell still reads the default, so it comes from the fallback source and
                // parsing ends.
                if(_count != 0) {
                    attribute = parentQuery.SplitClient.AttachServer(optionsCollection);
                    
                    try {
                        ViewDrive(Int32.Parse(attribute));
                    } catch(Exception) {
                        throw new ArgumentException(PaneToken.SplitClient(511084) + optionsCollection + PaneToken.SplitClient(511151) + attribute);
                    }
                    return;
                }
                // Every cell is overridden, so cell (0,0)'s value becomes the default;
                // UpdateAction throws unless the grid is in mode 2.
                ViewDrive(UpdateAction(0, 0));
                
                // Resetting the layer behind cell (0,0) to 0 keeps each read the same, because the
                // affected cells now fall back to a default equal to the cleared value. Example:
                // if row 0 held 9 at level 2, the default becomes 9 and row 0's level-2 cells
                // revert while still reading 9.
                Byte value0001 = parentManager[0][0];
                
                switch(value0001) {
                
                case 1: {
                    
                    for(int _i = sessionCount - 1; _i >= 0; _i--) {
                        
                        if(parentManager[_i][0] == 1) {
                            parentManager[_i][0] = 0;
                        }
                    }
                    colorToken[0] = null;break;
                }
                
                case 2: {
                    
                    for(int _j = activePath - 1; _j >= 0; _j--) {
                        
                        if(parentManager[0][_j] == 2) {
                            parentManager[0][_j] = 0;
                        }
                    }
                    activeQuery[0] = null;break;
                }
                
                case 3: {
                    
                    parentManager[0][0] = 0;
                    urlInstance[PaneToken.SplitClient(511075)] = null;break;
                }
                }
            }
        }
        
        /// <summary>
        /// Largest effective value in a column; the seed of 0 means a column of only negative
        /// values reports 0.
        /// </summary>
        internal int RemoveNetwork(int sessionCount) {
            int _MaxValue = 0;
            
            for(int _i = 0; _i < childLine; _i++) {
                
                int value = (int)OrderFile(_i, sessionCount);
                
                if(_MaxValue < value) {
                    _MaxValue = value;
                }
            }
            return _MaxValue;
        }
        
        /// <summary>
        /// Smallest effective value in a column, or Int32.MaxValue when there are no rows.
        /// </summary>
        internal int ReplaceClient(int sessionCount) {
            int _MinValue = SolutionEventArgs.parentQuery;
            
            for(int _i = 0; _i < childLine; _i++) {
                
                int value = (int)OrderFile(_i, sessionCount);
                
                if(_MinValue > value) {
                    _MinValue = value;
                }
            }
            return _MinValue;
        }
        
        /// <summary>
        /// Largest effective value in a row, seeded with 0 like RemoveNetwork.
        /// </summary>
        internal int ReplaceWindow(int sessionCount) {
            int _MaxValue = 0;
            
            for(int _j = 0; _j < propStoreHandle; _j++) {
                
                int value = (int)OrderFile(sessionCount, _j);
                
                if(_MaxValue < value) {
                    _MaxValue = value;
                }
            }
            return _MaxValue;
        }
        
        /// <summary>
        /// Smallest effective value in a row, or Int32.MaxValue when there are no columns.
        /// </summary>
        internal int ConnectAssistant(int sessionCount) {
            int _MinValue = SolutionEventArgs.parentQuery;
            
            for(int _j = 0; _j < propStoreHandle; _j++) {
                
                int value = (int)OrderFile(sessionCount, _j);
                
                if(_MinValue > value) {
                    _MinValue = value;
                }
            }
            return _MinValue;
        }
    }
}
