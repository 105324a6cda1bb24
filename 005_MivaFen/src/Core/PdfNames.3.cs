/*
 * Registers a run of name members of PdfNames in the shared nodeInitialized collection, one
 * indexer assignment per member. Each key is produced at run time by passing an integer to
 * SelectionResolver.NavigateProcess, and the value is the member's current static value. The
 * method only writes and never reads back, so the members it copies must already be set when it is
 * called. Calling it a second time repeats every call with the same arguments and stores whatever
 * the members hold at that moment.
 */
using MivaFen.Core.Cos;


namespace MivaFen.Core
{
	/// <summary>
	/// Represents a set of well-known PDF entity names.
	/// </summary>
    public partial class PdfNames
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is the writes into
        /// nodeInitialized below, so it matters only after those members have been given their
        /// values and before any code looks names up in nodeInitialized.
        /// </summary>
        static void ResolveServer()
        { nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452235)] = Contents ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452254)] = Coords ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14248)] = Count ;
                            // The Courier family takes four consecutive entries here and below,
                            // each with its own argument (24600, 70711, 70738, 70771), so each
                            // style gets its own key and its own value rather than sharing one
                            // entry.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24600)] = Courier ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70711)] = CourierBold ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70738)] = CourierOblique ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70771)] = CourierBoldOblique ;
                            // Arguments in this block are not ordered by the names they map to
                            // (CreationDate uses 250 and Creator uses 214), so when adding an
                            // entry, match the argument to the member exactly and do not infer it
                            // from its neighbours.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(250)] = CreationDate ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(214)] = Creator ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452269)] = CreatorInfo ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(13007)] = CropBox ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452294)] = Crypt ;
                            // CS and CT are short members registered exactly like the longer ones;
                            // the length of a member's name has no effect on how its key is
                            // computed.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452307)] = CS ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27051)] = CT ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452314)] = CuePoint ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452333)] = CuePoints ;
                            // D, DA, DC and the other short D-names below are each paired with
                            // their own argument, so a wrong argument on any one of them stores
                            // that value under a different key without any error.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24223)] = D ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24520)] = DA ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(72)] = Data ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452354)] = DC ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(27269)] = DCTDecode ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452361)] = Deactivation ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452388)] = Decode ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452403)] = DecodeParms ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(21379)] = Default ;
                            // DefaultCryptFilter, DefaultCMYK, DefaultGray and DefaultRGB each get
                            // their own entry next to Default, so a lookup made with the key for
                            // Default returns only the Default member and not any of these.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452428)] = DefaultCryptFilter ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452467)] = DefaultCMYK ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452492)] = DefaultGray ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452517)] = DefaultRGB ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(485)] = Desc ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(78365)] = DescendantFonts ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(66409)] = Descent ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452540)] = Dest ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452551)] = DestOutputProfile ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452588)] = Dests ;
                            // The three Device entries appear in Gray, RGB, CMYK order rather than
                            // alphabetically; order within this method changes the stored result
                            // only if two calls return equal keys, since a later assignment to the
                            // same key replaces an earlier one under dictionary-style indexer
                            // semantics.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15574)] = DeviceGray ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15597)] = DeviceRGB ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(15618)] = DeviceCMYK ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452601)] = Di ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452608)] = Differences ;
                            // Dissolve is registered before Direction, and the list is only
                            // roughly alphabetical in several places, so search by member name
                            // rather than by position when checking whether a name is already
                            // registered.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452633)] = Dissolve ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452652)] = Direction ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452673)] = DisplayDocTitle ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452706)] = Div ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452715)] = DL ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452722)] = Dm ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452729)] = DocMDP ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452744)] = DocOpen ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452761)] = Domain ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452776)] = DP ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452783)] = Draft ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452796)] = DR ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452803)] = DS ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452810)] = Dur ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452819)] = Duplex ;
                            // DuplexFlipShortEdge and DuplexFlipLongEdge use small arguments (1873
                            // and 1834) and sit beside Duplex, which uses 452819; each of the
                            // three is still a separate assignment with its own key.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1873)] = DuplexFlipShortEdge ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1834)] = DuplexFlipLongEdge ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(134742)] = DV ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70481)] = DW ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(26688)] = E ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452834)] = EA ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452841)] = EarlyChange ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452866)] = EF ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452873)] = EFF ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452882)] = EFOpen ;
                            // Embedded, EmbeddedFile and EmbeddedFiles share a prefix but are
                            // three separate assignments with three different arguments, so
                            // removing one leaves the other two in place.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452897)] = Embedded ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452916)] = EmbeddedFile ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452943)] = EmbeddedFiles ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452972)] = Encode ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(452987)] = EncodedByteAlign ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25465)] = Encoding ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453022)] = Encrypt ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453039)] = EncryptMetadata ;
                            // EndOfBlock and EndOfLine follow the same pattern as the entries
                            // above: one NavigateProcess call for the key, then one static member
                            // read for the value.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453072)] = EndOfBlock ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453095)] = EndOfLine ;
                            // Extend, Extensions, ExtensionLevel, ExtGState, Export, ExportState
                            // and Event appear out of alphabetical order; a collision check for a
                            // new entry has to look at its argument and key rather than at where
                            // it sits in the list.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(73041)] = Extend ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453116)] = Extensions ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(1420)] = ExtensionLevel ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25559)] = ExtGState ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453139)] = Export ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(88760)] = ExportState ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453154)] = Event ;
                            // F is registered here, and SetF and ClrF follow as two separate
                            // entries, so reading the value for one of them gives nothing for the
                            // other two.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(463)] = F ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453167)] = SetF ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453178)] = ClrF ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453189)] = Far ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453198)] = FB ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453205)] = FC ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453212)] = FDecodeParms ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453239)] = FDF ;
                            // Ff, SetFf and ClrFf repeat the F, SetF, ClrF layout with their own
                            // arguments (24646, 453248, 453261), so each of the three lookups
                            // lands on its own member.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24646)] = Ff ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453248)] = SetFf ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453261)] = ClrFf ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453274)] = FFilter ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453291)] = Fields ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453306)] = FileAttachment ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453337)] = Filespec ;
                            // Filter and FFilter, like DecodeParms and FDecodeParms above, are
                            // separate members with separate arguments, so each lookup returns
                            // only its own member.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25741)] = Filter ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453356)] = First ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(68836)] = FirstChar ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453369)] = FirstPage ;
                            // The Fit family starts here; FitR is assigned before FitB although
                            // its argument (449146) is larger than FitB's (449135), which has no
                            // effect because each call writes its own key independently of the
                            // others.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449104)] = Fit ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449113)] = FitH ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449124)] = FitV ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449146)] = FitR ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449135)] = FitB ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449157)] = FitBH ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(449170)] = FitBV ;
                            // FitWindow is part of the same alphabetical run as the Fit entries
                            // but uses an argument from a different range (453390), which shows
                            // that a member's key argument cannot be guessed from its place in the
                            // list.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453390)] = FitWindow ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453411)] = Flags ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453424)] = Flash ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453437)] = FlashVars ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453458)] = FlateDecode ;
                            // Fo is a short member handled like any other; its argument 135128 is
                            // passed to NavigateProcess unchanged.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(135128)] = Fo ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(25531)] = Font ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453483)] = FontBBox ;
                            // FontDescriptor, FontFile, FontFile2 and FontFile3 use arguments that
                            // rise by 31, 19, 21 and 21 (453502, 453533, 453552, 453573), and each
                            // is stored as a distinct entry.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453502)] = FontDescriptor ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453533)] = FontFile ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453552)] = FontFile2 ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453573)] = FontFile3 ;
                            // FontMatrix, FontName and Foreground complete the Font group;
                            // FontName's argument 66375 is far below those around it, so arguments
                            // cannot be copied from neighbouring lines.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453594)] = FontMatrix ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(66375)] = FontName ;
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453617)] = Foreground ;
                            // Form is the last assignment in this method; a new name added here
                            // needs both a member that is set before this method runs and an
                            // argument whose key does not equal one already in use.
                            nodeInitialized[MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(14871)] = Form ;
            }
    }
}
