/*
 * Parses glyph-substitution subtables from a stream and applies them to arrays of 16-bit glyph
 * values. Each static reader is called with the stream at the start of its subtable, reads a fixed
 * header in sequence, then seeks to offsets relative to that start to parse coverage tables
 * (TeltanexStream) and nested records. OutlineDesigner holds a list of subtables chosen by its
 * type number and runs a glyph or an array through them in order. ConditionStream, for context
 * matches, calls back into OutlineDesigner objects taken from a shared lookup list. StreamContext
 * is the common base, and its CloneCondition tag records which kind each subtable is.
 */
using System;
using System.IO;
using System.Security;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{

    /// <summary>
    /// Matches a run of glyphs against three coverage sequences (backtrack in valuesList, input in
    /// idSet, lookahead in activeCaption) and, on a match, applies nested lookups to chosen
    /// positions of the input run.
    /// </summary>
    internal	class	ConditionStream	: DockingPaneLayout				
    {

        TeltanexStream		[]	valuesList;
        TeltanexStream		[]	idSet;
        TeltanexStream		[]	activeCaption;
        /// <summary>
        /// Flat pairs: even entries are an index into the matched input run, odd entries an index
        /// into the shared lookup list.
        /// </summary>
        int					[]	captionPosition;

        internal ConditionStream()
        {
        }

        internal	TeltanexStream		[]	IncreaseFunction	{ get { return valuesList;		} }
        internal	TeltanexStream		[]	SelectDrive			{ get { return idSet;			} }
        internal	TeltanexStream		[]	QuoteServer			{ get { return activeCaption;	} }
        internal	int					[]	ExitMethod			{ get { return captionPosition;	} }

        /// <summary>
        /// All counts and offset arrays are read sequentially first, because the later seeks move
        /// the stream away from the header. Offsets are relative to the position on entry.
        /// </summary>
        internal	static	ConditionStream	FindGroup(Stream	firstGenerator)
        {
            long	streamPos = firstGenerator.Position;

            ConditionStream	state = new ConditionStream();

            state.lineCount		= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);

            ushort	backtrackCount	= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            ushort	[]	backtrackOffsets	= new	ushort	[ backtrackCount];

            OtfTable.ReduceConnection(firstGenerator, backtrackOffsets, ref state.isValid);

            state.valuesList = new TeltanexStream[backtrackCount];

            ushort	inputCount		= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            ushort	[]	inputOffsets	= new	ushort	[ inputCount];

            OtfTable.ReduceConnection(firstGenerator, inputOffsets, ref state.isValid);

            state.idSet = new TeltanexStream[inputCount];

            ushort	lookaheadCount	= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            ushort	[]	lookaheadOffsets	= new	ushort	[ lookaheadCount];

            OtfTable.ReduceConnection(firstGenerator, lookaheadOffsets, ref state.isValid);

            state.activeCaption = new TeltanexStream[lookaheadCount];

            ushort	recordCount		= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);

            // Two ints per record, so recordCount 3 gives six entries.
            state.captionPosition = new int[recordCount * 2];

            OtfTable.ShowQueue(firstGenerator, state.captionPosition, ref state.isValid);

            for(int i = 0 ; i < backtrackCount ; ++i)
            {
                // A zero offset is skipped and leaves a null entry in the coverage array.
                if(backtrackOffsets[i] > 0)
                {
                    long	offsetPos = firstGenerator.Seek(streamPos + backtrackOffsets[i], SeekOrigin.Begin);

                    state.valuesList[i] = TeltanexStream.CloseDockingPane(firstGenerator);
                }
            }

            for(int i = 0 ; i < inputCount ; ++i)
            {
                if(inputOffsets[i] > 0)
                {
                    long	offsetPos = firstGenerator.Seek(streamPos + inputOffsets[i], SeekOrigin.Begin);

                    state.idSet[i] = TeltanexStream.CloseDockingPane(firstGenerator);
                }
            }

            for(int i = 0 ; i < lookaheadCount ; ++i)
            {
                if(lookaheadOffsets[i] > 0)
                {
                    firstGenerator.Seek(streamPos + lookaheadOffsets[i], SeekOrigin.Begin);

                    state.activeCaption[i] = TeltanexStream.CloseDockingPane(firstGenerator);
                }
            }

            return state;
        }

        /// <summary>
        /// Builds a new array and leaves the input unchanged. At each position i the input
        /// coverages must match forward from i, the backtrack coverages backward from i-1, and the
        /// lookahead coverages forward from just after the input run. All three checks read the
        /// original input, never glyphs already rewritten in this pass. Example: glyphs a b c d
        /// with input length 2 and one backtrack and one lookahead coverage; at i=1, b c are tested
        /// as input, a as backtrack and d as lookahead.
        /// </summary>
        internal	override				ushort	[]				UncheckCommand		(params	ushort	[]	firstGenerator										) 
        {
            List<ushort>	bitmapList = new List<ushort>(firstGenerator.Length);

            bool	isFind;

            for(int i = 0; i < firstGenerator.Length ; ++i)
            {
                isFind = false;

                int	r = 0;
                int	k = i;
                // OpenOptions returns -1 for a glyph outside the coverage. Running out of glyphs
                // also leaves r short of the length, which counts as no match.
                while(k < firstGenerator.Length && r < idSet.Length)
                {
                    if(idSet[ r].OpenOptions(firstGenerator[ k]) == -1)
                        break;

                    ++ r; ++ k;
                }

                if(r == idSet.Length)
                {
                    r = 0;
                    k = i - 1;
                    // Backtrack coverage 0 is tested against the glyph just before the run,
                    // coverage 1 against the one before that, and so on.
                    while(k >= 0 && r < valuesList.Length)
                    {
                        if(valuesList[ r].OpenOptions(firstGenerator[ k]) == -1)
                            break;

                        ++ r; -- k;
                    }

                    if(r == valuesList.Length)
                    {
                        r = 0;
                        k = i + idSet.Length;
                        while(k < firstGenerator.Length && r < activeCaption.Length)
                        {
                            if(activeCaption[ r].OpenOptions(firstGenerator[ k]) == -1)
                                break;

                            ++ r; ++ k;
                        }

                        if(r == activeCaption.Length)
                        {
                            ushort	[]	matched	= new	ushort	[ idSet.Length];

                            Array.Copy(firstGenerator, i, matched, 0, idSet.Length);

                            for(r = 0 ; r < captionPosition.Length ; r += 2)
                            {
                                // Only the low 16 bits of each stored value are used.
                                int	sequenceIndex	= captionPosition[ r] & 0xFFFF;
                                int	lookupIndex		= captionPosition[ r + 1] & 0xFFFF;

                                // Records that point past the input run are ignored.
                                if(sequenceIndex >= matched.Length)
                                    continue;

                                int	glyph			= matched[ sequenceIndex];
                                var	lookups			= UnregisterVector.DisposeDatabase.DetachVector;

                                // Entries that are not OutlineDesigner, or indexes past the end of
                                // the list, leave the glyph as it is.
                                if(lookups != null && lookupIndex < ((System.Collections.ICollection)lookups).Count)
                                {
                                    OutlineDesigner	lookup = lookups[ lookupIndex] as OutlineDesigner;

                                    if(lookup != null)
                                        glyph = (ushort)lookup.DisableSymbol(glyph);
                                }

                                matched[ sequenceIndex] = (ushort)glyph;
                            }

                            bitmapList.AddRange(matched);

                            isFind = true;
                            // Moves i to the last glyph of the run so the loop increment resumes
                            // right after it; in the example above, i becomes 2 and d is copied
                            // next.
                            i = i + idSet.Length - 1;
                        }
                    }
                }

                if(!isFind)
                {
                    // Positions where any of the three checks fails are copied through unchanged.
                    bitmapList.Add(firstGenerator[ i]);
                }
            }

            return	bitmapList.ToArray();
        }

        internal	override				bool				SplitVector		(int			firstGenerator										) 
        {
            return	idSet[0].SplitVector(firstGenerator);
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(130856);
        }
    }

    /// <summary>
    /// Replaces a covered glyph plus a following run of glyphs with one glyph. Coverage selects a
    /// group, and each group holds MemorySettings entries whose ClearAddin lists the glyphs that
    /// must come after the first one.
    /// </summary>
    internal	class	ToolbarManager : StreamContext
    {
        TeltanexStream		colorDisposed;
        MemorySettings			[][]	previousSession;

        public ToolbarManager()
        {
        }

        internal	TeltanexStream			RebuildToolbar	{							get	{ return	colorDisposed;	}							set	{ colorDisposed = value;	}}
        internal	MemorySettings			[][]		SplitMenuItem		{							get	{ return	previousSession;	}		set	{ previousSession = value;	}					}
		
        /// <summary>
        /// Reads a format value, a coverage offset and the group offsets, all relative to the
        /// stream position on entry. Entry offsets inside a group are relative to that group, hence
        /// the sum of both offsets when seeking.
        /// </summary>
        internal	static	ToolbarManager	CloseDockingPane(Stream	firstGenerator)
        {
            long	streamPos = firstGenerator.Position;		

            ToolbarManager	state = new ToolbarManager();						

            ushort	pcSwitchNumber	= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            int			z				= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);

            ushort	groupCount		= OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            ushort	[]	offsetList		= new	ushort	[ groupCount];

            OtfTable.ReduceConnection(firstGenerator, offsetList, ref state.isValid);
		
            // Coverage is parsed only for a positive offset, so colorDisposed stays null when the
            // offset is zero.
            if(z > 0)
            {
                firstGenerator.Seek(streamPos + z, SeekOrigin.Begin);

                state.colorDisposed			= TeltanexStream.CloseDockingPane(firstGenerator);				
            }

            state.previousSession = new MemorySettings[groupCount][];

            ushort	condCount;

            for(int i = 0 ; i < groupCount ; ++i)
            {
                long	offsetPos = firstGenerator.Seek(streamPos+offsetList[i], SeekOrigin.Begin);

                condCount = OtfTable.ConnectBitmap(firstGenerator, ref state.isValid);
            
                ushort	[]	offsetList2		= new	ushort	[ condCount];

                OtfTable.ReduceConnection(firstGenerator, offsetList2, ref state.isValid);

                state.previousSession[i] = new MemorySettings [condCount];

                for(int j = 0; j < condCount ; ++j)
                {
                    long	offsetPos2 = firstGenerator.Seek(streamPos + offsetList[i] + offsetList2[j], SeekOrigin.Begin);

                    state.previousSession[i][j] = MemorySettings.CloseDockingPane(firstGenerator);
                }								
            }
		
            return state;
        }

        internal	override				bool				SplitVector		(int			firstGenerator										) 
        {
            return	colorDisposed.SplitVector(firstGenerator);
        }

        /// <summary>
        /// Returns the input array itself when there is no coverage; otherwise it returns a new
        /// array. The coverage index of glyph i picks the group, and its entries are tried in
        /// stored order, so the first full match wins even when a longer entry follows. Example:
        /// for f f i, an entry with ClearAddin f i matches at i=0, emits its DisconnectDirectory
        /// glyph and skips both following glyphs.
        /// </summary>
        internal	override				ushort	[]				UncheckCommand		(params	ushort	[]	firstGenerator										) 
        {
            List<ushort>	bitmapList = new List<ushort>();

            if(colorDisposed != null)
            {
                bool	isFind;

                for(int i = 0; i < firstGenerator.Length ; ++i)
                {
                    int	sOffset = colorDisposed.OpenOptions(firstGenerator[i]);

                    // A negative index means the glyph is not covered; an index past the group
                    // count is treated the same way.
                    if(sOffset >= 0 && sOffset < previousSession.Length)
                    {
                        MemorySettings	[ ]	rMap	= previousSession[sOffset];

                        isFind = false;
                        for(int j = 0 ; j < rMap.Length ; ++j)
                        {
                            int	r = 0;
                            int	k = i+1;
                            // Components are compared with the glyphs that follow glyph i. An
                            // entry with an empty ClearAddin matches at once and replaces only
                            // glyph i.
                            while(k < firstGenerator.Length && r < rMap[ j].ClearAddin.Length)
                            {
                                if(firstGenerator[ k] != rMap[ j].ClearAddin[ r] )
                                    break;

                                ++ r; ++ k;
                            }

                            if(r == rMap[ j].ClearAddin.Length)
                            {
                                isFind = true;								
                                bitmapList.Add((ushort)rMap[j].DisconnectDirectory);
                                // Skips the matched components; the loop increment then moves past
                                // them.
                                i += r;
                                break;
                            }
                        }

                        if(!isFind)
                        {
                            bitmapList.Add(firstGenerator[ i]);
                        }
                    }
                    else
                    {
                        bitmapList.Add(firstGenerator[ i]);
                    }
                }
            
                firstGenerator = bitmapList.ToArray();
            }

            return	firstGenerator;
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(131107);
        }
    }

    /// <summary>
    /// Base for all subtables. CloneCondition carries the type tag set by the table readers. The
    /// defaults throw for DeployCondition and SplitVector, return -1 from DisableSymbol and return
    /// null from UncheckCommand. Callers that chain results, such as OutlineDesigner, pass these
    /// defaults on to the next subtable.
    /// </summary>
    internal	class	StreamContext : OtfTable
    {
        int	groupSet;

        public StreamContext()
        {
        }
			
        internal	int		CloneCondition			{ get { return groupSet; 		} set { groupSet	= value;	} 				}

        internal				virtual	bool				DeployCondition(										)	{ throw new NotSupportedException(); }
        internal				virtual	bool				SplitVector		(int	 		firstGenerator					)	{ throw new NotSupportedException(); }
        internal				virtual	int					DisableSymbol		(int	 		firstGenerator					)	{ return -1;	}
        internal				virtual	ushort	[]			UncheckCommand		(params	ushort	[]	firstGenerator					)	{ return null;	}
    }

    /// <summary>
    /// Holds the subtables of one lookup table, whose kind is nodeID. It runs glyphs through those
    /// subtables in order.
    /// </summary>
    internal	class	OutlineDesigner : ConnectionTree
    {
        StreamContext	[ ]		parentPropStore;

        internal	OutlineDesigner()
        {
        }

        internal	StreamContext	[ ]	QuoteTeltanex		{ get { return parentPropStore;	}		set { parentPropStore	= value;	}							}
		
        /// <summary>
        /// Same layout as the other table reader: the stream must be at the table start, and a
        /// positive childData is the length checked against the end of the stream. Type 8 raises
        /// NotSupportedException when the table has any subtable.
        /// </summary>
        internal	static	OutlineDesigner	CloseDockingPane		(Stream					firstGenerator,	int						childData,	XmlFileInvoker					addressDisposed)
        {
            long	streamPos = firstGenerator.Position;		

            OutlineDesigner	vList = new OutlineDesigner();

            if(childData > 0)
            {
                vList.IsValid = streamPos + childData <= firstGenerator.Length;
            }

            FindMethod(vList,		firstGenerator);

            ushort orientation = 0;

            vList.parentPropStore = new StreamContext[vList.nodeHeader.Length];
		
            for(int i = 0 ; i < vList.nodeHeader.Length ; ++i)
            {
                long	offsetPos = firstGenerator.Seek(streamPos + vList.nodeHeader[i], SeekOrigin.Begin);

                switch(vList.nodeID)
                {												
                    case 1	: vList.parentPropStore[i]	= AddinService.CloseDockingPane(firstGenerator);					break;
                    case 2	: vList.parentPropStore[i]	= ResourceScope.CloseDockingPane(firstGenerator);				break;
                    case 3	: vList.parentPropStore[i]	= PackageCollection.CloseDockingPane(firstGenerator);					break;
                    case 4	: vList.parentPropStore[i]	= ToolbarManager.CloseDockingPane(firstGenerator);				break;								
                    case 5	: vList.parentPropStore[i]	= AssistantLayout.CloseDockingPane(firstGenerator, addressDisposed);	break;
                    case 6	: vList.parentPropStore[i]	= DockingPaneLayout.CloseDockingPane(firstGenerator, addressDisposed);	break;
                    case 7	: vList.parentPropStore[i]	= DockingPaneManager.CloseDockingPane(firstGenerator, addressDisposed, out orientation);	break;
                    case 8	: throw new NotSupportedException();								
                }

                // Type 7 wraps another subtable type, reported through orientation, which becomes
                // the tag in place of 7.
                vList.parentPropStore[i].CloneCondition = vList.nodeID != 7 ? vList.nodeID : orientation;
            }

            return vList;
        }

        /// <summary>
        /// True when the table is type 8 itself, or a type 7 wrapper whose first subtable is tagged
        /// 8. A type 7 table with no subtables gives false.
        /// </summary>
        internal	override	bool					DeployCondition										()
        {
            if(nodeID == 7)
            {
                if(parentPropStore.Length > 0)
                    return parentPropStore[0].CloneCondition == 8;
                else
                    return false;
            }
            else
            {
                return nodeID == 8;
            }
        }

        internal	override	bool	SplitVector(int		firstGenerator				)
        {
            bool	isFind	= false;						
		
            for(int i = 0 ;  i < parentPropStore.Length ; ++i)
            {
                isFind = parentPropStore[ i].SplitVector(firstGenerator);
			
                if(isFind == true)	break;
            }

            return	isFind;
        }

        /// <summary>
        /// Feeds each subtable's result into the next. Example: 10 mapped to 12 by the first
        /// subtable and 12 to 15 by the second returns 15. With no subtables the glyph comes back
        /// unchanged.
        /// </summary>
        internal	int		DisableSymbol	(int		firstGenerator			)
        {
            int	ret = firstGenerator;
		
            for(int i = 0 ; i < parentPropStore.Length ; ++i)
            {
                ret = parentPropStore[ i].DisableSymbol(ret);
            }
		
            return ret;
        }

        /// <summary>
        /// Passes the array through each subtable in order. Some subtables rewrite the array in
        /// place, so the caller's array may change as well as the returned one.
        /// </summary>
        internal	ushort	[ ]	UncheckCommand		(ushort	[ ]	firstGenerator	)
        {
            ushort	[ ]	ret = firstGenerator;
		
            for(int i = 0 ; i < parentPropStore.Length ; ++i)
            {
                ret = parentPropStore[ i].UncheckCommand(ret );			
            }
		
            return ret;
        }

        public override string ToString()
        {
            string	ret = BookmarkSet.RegisterOutline(131197);

            switch(nodeID)
            {
                case 1 : ret = BookmarkSet.RegisterOutline(131236); break;
                case 2 : ret = BookmarkSet.RegisterOutline(131249); break;
                case 3 : ret = BookmarkSet.RegisterOutline(131266); break;
                case 4 : ret = BookmarkSet.RegisterOutline(131285); break;								
                case 5 : ret = BookmarkSet.RegisterOutline(131302); break;
                case 6 : ret = BookmarkSet.RegisterOutline(131317); break;
                case 7 : ret = BookmarkSet.RegisterOutline(131348); break;
                case 8 : ret = BookmarkSet.RegisterOutline(131391); break;																				
            }

            return ret;
        }
    }

    /// <summary>
    /// Maps single glyphs. Format 1 (lineCount 1) adds a signed delta to covered glyphs; format 2
    /// replaces a covered glyph with the entry of childLog at its coverage index.
    /// </summary>
    internal	class	AddinService : StreamContext
    {
        ushort						lineCount;
        ushort						variableMap;
        TeltanexStream			colorDisposed;
        short						lineHeader;
        ushort						pathID;
        int						[]	childLog;

        public AddinService()
        {
        }

        internal	ushort						CloneTemplate				{ get { return lineCount;	}							set{ lineCount = value; }			}
        internal	ushort						RemoveDirectory		{ get { return variableMap;	}							set{ variableMap = value; }			}
        internal	TeltanexStream			RebuildToolbar			{ get { return colorDisposed;	}							set{ colorDisposed = value; }	}
        internal	short						AllocateEmulator			{ get { return lineHeader;	}							set{ lineHeader = value;	}	}
        internal	ushort						ProcessSelection	{ get { return pathID;	}							set{ pathID = value; }			}
        internal	int						[]	UpdateNetwork		{ get { return childLog; }							set{ childLog = value; }			}

        /// <summary>
        /// The header holds the format and the coverage offset; the rest depends on the format. Any
        /// format other than 1 or 2 marks the subtable invalid. The coverage offset is relative to
        /// the stream position on entry.
        /// </summary>
        internal	static	AddinService	CloseDockingPane		(Stream						firstGenerator)
        {
            long	streamPos = firstGenerator.Position;		

            AddinService		state = new AddinService();															

            state.lineCount			= OtfTable.ConnectBitmap(firstGenerator,		ref	state.isValid			);
            state.variableMap			= OtfTable.ConnectBitmap(firstGenerator,		ref	state.isValid			);
            						
            switch(state.lineCount)
            {
                case 1 :
                    state.lineHeader	= OtfTable.EnableToolbar(firstGenerator,		ref	state.isValid			);						
                    break;
                case 2 :
                    state.pathID			= OtfTable.ConnectBitmap(firstGenerator,		ref	state.isValid			);
							
                    // pathID is the number of replacement glyphs, read into childLog.
                    state.childLog = new	int			[state.pathID ] ;

                    OtfTable.ReduceConnection(firstGenerator, state.childLog, ref state.isValid);
                    break;
                default: state.isValid = false;
                    break;
            }

            if(state.variableMap != 0)
            {
                long	offsetPos = firstGenerator.Seek(streamPos + state.variableMap, SeekOrigin.Begin);

                state.colorDisposed	= TeltanexStream.CloseDockingPane(firstGenerator);								
            }																

            return	state;
        }


        internal	override	bool			SplitVector	(int		firstGenerator					)
        {
            return	colorDisposed.SplitVector(firstGenerator);
        }

        /// <summary>
        /// Glyphs that are not covered, and format 2 indexes past the end of childLog, return the
        /// input unchanged. Example: format 1 with delta -3 maps covered glyph 100 to 97; format 2
        /// with coverage index 2 returns childLog[2].
        /// </summary>
        internal	override	int				DisableSymbol	(int		firstGenerator					)
        {
            int	ret = firstGenerator;

            switch(lineCount)
            {
                case	1	:
                    if(colorDisposed != null && colorDisposed.OpenOptions(firstGenerator) >= 0)
                        ret = firstGenerator + lineHeader;
                    break;
                case	2	:
                    if(colorDisposed != null)
                    {
                        int	demandLog = colorDisposed.OpenOptions(firstGenerator);

                        if(demandLog >= 0 && demandLog < childLog.Length)
                        {
                            ret = childLog[ demandLog];		
                        }						
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Rewrites the given array in place and returns the same array. The int result is cast to
        /// 16 bits, so a result of -2 becomes 65534 and 65537 becomes 1.
        /// </summary>
        internal	override	ushort	[ ]	UncheckCommand		(params	ushort	[ ]	firstGenerator									)
        {
            for(int i = 0 ; i < firstGenerator.Length; ++i)
            {
                firstGenerator[ i]	= (ushort)(this.DisableSymbol(firstGenerator[ i]));
            }
            
            return firstGenerator;
        }
		
        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(131479);
        }
    }

    /// <summary>
    /// Reads a small record made of a format value and two signed 16-bit values. ViewDialog returns
    /// those two values as doubles.
    /// </summary>
    internal	class	EditorType : OtfTable
    {
        ushort	propertyCaption;
        short	currentName;
        short	keywordsDisposed;
        ushort	queryCount;

        public EditorType()
        {
        }

        internal	short					SearchReference		{ get { return currentName;	}							}
        internal	short					CleanConnection		{ get { return keywordsDisposed;	}							}

        /// <summary>
        /// All formats start with the format and the two signed values; formats 2 and 3 then read
        /// further 16-bit fields.
        /// </summary>
        internal	static	EditorType	CloseDockingPane		(Stream						firstGenerator)
        {
            EditorType	cvt = new EditorType();														

            cvt.propertyCaption			= OtfTable.ConnectBitmap(firstGenerator,		ref	cvt.isValid			);
            cvt.currentName			= OtfTable.EnableToolbar(firstGenerator,		ref	cvt.isValid			);
            cvt.keywordsDisposed			= OtfTable.EnableToolbar(firstGenerator,		ref	cvt.isValid			);
										
            // Only format 2 keeps its extra value, in queryCount.
            if(cvt.propertyCaption == 0x0002)
            {
                cvt.queryCount = OtfTable.ConnectBitmap(firstGenerator,	ref	cvt.isValid);
            }

            if(cvt.propertyCaption == 0x0003)
            {
                ushort	mixCount	= OtfTable.ConnectBitmap(firstGenerator,	ref	cvt.isValid				);
                ushort	cyrCount	= OtfTable.ConnectBitmap(firstGenerator,	ref	cvt.isValid				);
            }

            return	cvt;
        }


        /// <summary>
        /// Formats 1, 2 and 3 all return the two stored values unchanged. Any other format throws
        /// NotSupportedException, which includes a record whose format was never one of these.
        /// </summary>
        internal	void			ViewDialog		(OtfFont		firstGenerator,		out	double	childData, out	double	addressDisposed)
        {
            switch(propertyCaption)
            {
                case 1	:					
                    childData		= currentName;
                    addressDisposed		= keywordsDisposed;
                    break;
                case 2	:
                    childData		= currentName;
                    addressDisposed		= keywordsDisposed;
                    break;
                case 3	:
                    childData		=  currentName;
                    addressDisposed		=  keywordsDisposed; 
                    break;
                default	: throw new NotSupportedException();
            }			
        }
    }
}
