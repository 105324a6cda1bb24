/*
 * Parses a table whose type number (nodeID) and list of subtable offsets (nodeHeader) are read by
 * FindMethod, then builds one StreamContext for each offset with the reader that matches that
 * type. Each parsed subtable is tagged through CloneCondition so later code can tell its kind.
 * SplitVector then asks the subtables in order until one of them answers true.
 */
using System.IO;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class	DatabaseConverter : ConnectionTree
    {
        StreamContext	[ ]		parentPropStore;
		
        internal	DatabaseConverter()
        {
        }

        internal	StreamContext	[]	QuoteTeltanex	{ get { return parentPropStore; }									}
		
        /// <summary>
        /// Offsets in nodeHeader are relative to the stream position on entry, so the caller must
        /// place the stream at the table start. A positive childData is taken as the table length,
        /// and the table is marked invalid when it would run past the end of the stream: start 100,
        /// length 50, stream length 140 gives false.
        /// </summary>
        internal	static	DatabaseConverter	CloseDockingPane(Stream	firstGenerator,	int						childData, ContextDictionary addressDisposed)
        {
            long	streamPos = firstGenerator.Position;
		
            DatabaseConverter	ctvi = new DatabaseConverter();
														
            if(childData > 0)
            {
                ctvi.IsValid = streamPos + childData <= firstGenerator.Length;
            }

            // Runs before the subtable array is sized, because that array takes its length from
            // nodeHeader.
            FindMethod(ctvi, 	firstGenerator);
														
            ushort orientation = 0;

            ctvi.parentPropStore = new StreamContext	[	ctvi.nodeHeader.Length	];
		
            for(int i = 0 ;
                i < ctvi.nodeHeader.Length;
                ++i)
            {
                // Each subtable is read from the table start plus its own offset, whatever
                // position the previous reader left behind.
                firstGenerator.Seek(streamPos + ctvi.nodeHeader[ i], SeekOrigin.Begin);

                switch(ctvi.nodeID)
                {
                    case 1	: ctvi.parentPropStore[ i] = OutlineSerializer.CloseDockingPane(firstGenerator);		break;
                    case 2	: ctvi.parentPropStore[ i] = PaneScope.CloseDockingPane(firstGenerator);			break;
                    case 3	: ctvi.parentPropStore[ i] = ServerToken.CloseDockingPane(firstGenerator);				break;
                    case 4	: ctvi.parentPropStore[ i] = AssistantToken.CloseDockingPane(firstGenerator);		break;
                    case 5	: ctvi.parentPropStore[ i] = DialogTable.CloseDockingPane(firstGenerator);		break;
                    case 6	: ctvi.parentPropStore[ i] = StreamStream.CloseDockingPane(firstGenerator);	break;
                    case 7	: ctvi.parentPropStore[ i] = AssistantLayout.CloseDockingPane(firstGenerator, null);	break;
                    case 8	: ctvi.parentPropStore[ i] = DockingPaneLayout.CloseDockingPane(firstGenerator, null);	break;
                    // Type 9 wraps another subtable, and its reader reports the wrapped type
                    // through orientation.
                    case 9	: ctvi.parentPropStore[ i] = SelectionType.CloseDockingPane(firstGenerator, addressDisposed, out orientation);break;
                }

                // The tag is the table type, or for type 9 the type returned in orientation; a
                // type 9 table with orientation 4 tags every subtable 4.
                ctvi.parentPropStore[ i].CloneCondition = ctvi.nodeID != 9 ? ctvi.nodeID : orientation;
            }
														
            return ctvi;
        }

        internal	override	bool	DeployCondition()
        {
            return false;
        }

        /// <summary>
        /// Returns at the first subtable that answers true; with no subtables the result is false.
        /// </summary>
        internal	override	bool	SplitVector(int		firstGenerator				)	
        {
            bool	isFind	= false;
		
            for(int i = 0 ; i < parentPropStore.Length ; ++i)
            {
                isFind = parentPropStore[ i].SplitVector(firstGenerator);
			
                if(isFind == true)	break;
            }

            return	isFind;
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(131197);
        }
    }
}
