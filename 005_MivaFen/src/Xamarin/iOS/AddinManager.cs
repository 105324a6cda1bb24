/*
 * Builds a float-valued grid from an attribute read off a DiskStack. Tokens starting with 't'
 * select rows, tokens starting with 'c' select columns, and each number token assigns its value to
 * whatever was selected since the previous number, through the base class's row, column, cell or
 * default setters. After parsing, a missing default is read from parentQuery.SplitClient when some
 * cell still needs it, or else promoted from cell (0,0).
 */
using System;
namespace MivaFen.Xamarin.iOS {
    internal sealed class AddinManager : ImageContext {
        internal AddinManager(int sessionCount, int activePath, byte filterInitialized) : base(sessionCount, activePath, filterInitialized) {
        }
        
        /// <summary>
        /// Throws ArgumentException when the attribute is missing, when a number token fails to
        /// parse under the invariant culture, or when it is zero or negative; selectors outside the
        /// grid throw from SearchDialog.
        /// </summary>
        internal AddinManager(int sessionCount, int activePath, byte filterInitialized, DiskStack parentQuery) : base(sessionCount, activePath, filterInitialized) {
            String attributeValue = parentQuery.AttachServer(PaneToken.SplitClient(512331));
            
            if(attributeValue == null) {
                throw new ArgumentException(PaneToken.SplitClient(512342));
            }
            BookmarkContext.Pane item = new BookmarkContext.Pane(attributeValue);
            
            String key;
            
            // Pending selection state: 0 none, 1 columns only, 2 rows only, 3 rows and columns.
            Byte value = (Byte)0;
            
            bool[] parentFilter = null;
            
            bool[] lastNames = null;
            
            while(item.NavigateNode()) {
                // Lower-casing lets 'T2' select the same rows as 't2'; key[0] needs every token to
                // be non-empty.
                key = item.EnableForm().ToLower();
                
                switch(key[0]) {
                
                case 'c': {
                    lastNames = ImageContext.SearchDialog(key, propStoreHandle);
                    // Columns after rows give 3, otherwise 1, even when both were already
                    // selected, so repeating a selector after a pair keeps only the newest one.
                    value = (value == 2) ? (byte)3 : (byte)1;break;
                }
                case 't': {
                    parentFilter = ImageContext.SearchDialog(key, childLine);
                    value = (value == 1) ? (byte)3 : (byte)2;break;
                }
                
                default: {
                    float floatValue;
                    try {
                        floatValue = Single.Parse(key, System.Globalization.CultureInfo.InvariantCulture);
                    } catch(Exception) {
                        throw new ArgumentException(PaneToken.SplitClient(512395) + key);
                    }
                    
                    if(floatValue <= 0) {
                        throw new ArgumentException(PaneToken.SplitClient(512464) + (floatValue).ToString());
                    }
                    
                    // Example: tokens t0, c1, 2.5 leave state 3 and give cell (0,1) the value 2.5,
                    // which needs mode 2; a lone 2.5 with nothing selected becomes the default.
                    if(value == 0) {
                        ViewDrive(floatValue);
                        
                    } else if(value == 2) {
                        
                        if(parentFilter != null) {
                            
                            for(int i = parentFilter.Length - 1; i >= 0; i--) {
                                
                                if(parentFilter[i]) {
                                    EditDevice(i, floatValue);
                                }
                            }
                        }
                        
                    } else if(value == 1) {
                        
                        if(lastNames != null) {
                            
                            for(int i = lastNames.Length - 1; i >= 0; i--) {
                                
                                if(lastNames[i]) {
                                    BuildSymbol(i, floatValue);
                                }
                            }
                        }
                        
                    } else {
                        
                        // Each row and column pair marked in both masks gets its own cell
                        // override.
                        if(parentFilter != null) {
                            
                            for(int _i = parentFilter.Length - 1; _i >= 0; _i--) {
                                
                                if(lastNames != null) {
                                    
                                    for(int j = lastNames.Length - 1; j >= 0; j--) {
                                        
                                        if((parentFilter[_i] && lastNames[j])) {
                                            RebuildSelection(_i, j, floatValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                    // One number consumes the selections; a following number without new selectors
                    // becomes the default instead.
                    value = 0;
                    
                    parentFilter = null;
                    
                    lastNames = null;break;
                }
                }
            }
            
            // No default was parsed, yet level-0 cells read the default in OrderFile.
            if(EditGroup() == null) {
                int count = 0;
                
                int i;
                
                int j;
                for(i = sessionCount - 1; i >= 0; i--)
                {
                    for(j = activePath - 1; j >= 0; j--)
                    {
                        if(parentManager[i][j] == 0) {
                            count++;
                        }
                    }
                }
                
                // At least one cell has no override, so the default comes from the same key on
                // parentQuery.SplitClient, parsed with the invariant culture.
                if(count != 0) {
                    ViewDrive(float.Parse(parentQuery.SplitClient.AttachServer(PaneToken.SplitClient(512331)), System.Globalization.CultureInfo.InvariantCulture));
                    return;
                }
                // Every cell is overridden, so cell (0,0)'s effective value becomes the default;
                // UpdateAction throws here unless the grid is in mode 2.
                ViewDrive(UpdateAction(0, 0));
                
                // Clearing the layer that supplied cell (0,0) back to 0 leaves every read
                // unchanged, since those cells now fall back to a default equal to that layer's
                // value. Example: if column 0 held 4.0 at level 1, the default becomes 4.0, and
                // column 0's level-1 cells revert to 0 and still read 4.0.
                Byte valCode = parentManager[0][0];
                
                switch(valCode) {
                
                case 1: {
                    
                    for(i = sessionCount - 1; i >= 0; i--) {
                        
                        // Only level-1 entries revert; cells raised to row or cell level keep
                        // them.
                        if(parentManager[i][0] == 1) {
                            parentManager[i][0] = 0;
                        }
                    }
                    colorToken[0] = null;break;
                }
                
                case 2: {
                    
                    for(j = activePath - 1; j >= 0; j--) {
                        
                        if(parentManager[0][j] == 2) {
                            parentManager[0][j] = 0;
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
    }
}
