/*
 * Ties one PDF visual annotation to a StoreLayout and tracks where that annotation sits in pixels
 * at the current zoom. EditRegistry measures the pixel box and its offset, and SearchTemplate cuts
 * that box into 512-pixel tiles inside the viewport. The tiles are passed through the MenuStream
 * tile manager and handed to syncObjectDisposed. AddToolbar and EnableClient deliver finished
 * tiles, but only for the current generation number. SplitDirectory writes a moved box back into
 * the annotation. ReplaceConfig is the factory that picks the subclass for each annotation type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Shapes;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class ConnectionScope : AspectSite
	{
		/// <summary>
		/// Layout whose IncreaseView and GenerateEmulator offsets are added to the annotation's own
		/// offset to turn it into view coordinates; it also supplies ResolvePath and RebuildAddin.
		/// </summary>
		protected StoreLayout reasonInstance;
		
		protected PdfVisualAnnotation parentCancel;
		
		/// <summary>
		/// Width divided by height of the visual rectangle, set once in the constructor and never
		/// recomputed; a zero height gives infinity or NaN under double division.
		/// </summary>
		private double aspectRatio;
		
		/// <summary>
		/// Pixel size at the last EditRegistry or RegisterIcon(true), used as the denominator of
		/// scaleX and scaleY.
		/// </summary>
		private int baseWidth;
		
		private int baseHeight;
		
		/// <summary>
		/// Ratio of the current pixel size to the base size; 1.0 means unscaled.
		/// </summary>
		private double scaleX;
		
		private double scaleY;
		
		private object tag;
		
		protected ConnectionScope( PdfVisualAnnotation annotation , StoreLayout layout )
		{
			reasonInstance = layout;
			parentCancel = annotation;
			// Starts unscaled, since no pixel size has been measured yet.
			this.scaleX = (this.scaleY = 1.0);
			aspectRatio = annotation.VisualRectangle.Width / annotation.VisualRectangle.Height;
		}

		
		internal StoreLayout CheckAspect
		{
			get
			{
				return reasonInstance;
			}
			set
			{
				reasonInstance = value;
			}
		}

		internal PdfVisualAnnotation OrderProcess
		{
			get
			{
				return parentCancel;
			}
			set
			{
				parentCancel = value;
			}
		}

		internal double EnableImage
		{
			get
			{
				return aspectRatio;
			}
		}
		
		/// <summary>
		/// View-space X of the annotation: its own offset plus the layout's offset, the same sum
		/// used by the hit test and the tiling code.
		/// </summary>
		internal int InsertNode
		{
			get
			{
				return captionHandle + reasonInstance.IncreaseView;
			}
		}
		
		internal int ProcessCondition
		{
			get
			{
				return optionsLength + reasonInstance.GenerateEmulator;
			}
		}
		
		/// <summary>
		/// Page-space rectangle moved to the origin so only the size remains; for LLX 100, LLY 200,
		/// URX 300, URY 250 it returns (0, 0, 200, 50).
		/// </summary>
		internal override PdfStandardRectangle TestProcess
		{
			get
			{
				PdfStandardRectangle pdfStandardRectangle = parentCancel.Annotation.Page.ConvertVisualRectangleToStandardRectangle(parentCancel.Annotation.VisualRectangle);
				pdfStandardRectangle = new PdfStandardRectangle(0.0, 0.0, pdfStandardRectangle.URX - pdfStandardRectangle.LLX, pdfStandardRectangle.URY - pdfStandardRectangle.LLY);
				return pdfStandardRectangle;
			}
		}
		
		internal override int ClearConnection
		{
			get
			{
				return parentCancel.Annotation.Page.Rotation;
			}
		}

		internal object QuoteSolution
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		/// <summary>
		/// Scale is the current size over the old base, worked out before the base moves; with base
		/// 200 and logSet 300, scaleX is 1.5. With updateBase the current size becomes the new
		/// base, so the next call measures from here.
		/// </summary>
		internal void RegisterIcon( bool updateBase )
		{
			this.scaleX = (double)logSet / (double)baseWidth;
			this.scaleY = (double)childCategory / (double)baseHeight;
			if ( updateBase )
			{
				baseWidth = logSet;
				baseHeight = childCategory;
			}
		}
		
		internal virtual PartitionScope SaveLine()
		{
			return new PartitionScope( this );
		}
		
		/// <summary>
		/// Passes the annotation's view-space box, followed by a viewport box at the origin, to the
		/// eight-argument overload.
		/// </summary>
		internal override bool UpdateReference( int viewWidth , int viewHeight )
		{
			return UpdateReference( reasonInstance.IncreaseView + captionHandle , reasonInstance.GenerateEmulator + optionsLength , logSet , childCategory , 0 , 0 , viewWidth , viewHeight );
		}
		
		/// <summary>
		/// Tiles go to EnableClient first when enqueue is set. After that, tiles are only touched
		/// when optionsHeader is set and the generation matches the current one. With a layout,
		/// each tile gets JoinToolbox and the ReduceDevice hook, then is handed on. Without a
		/// layout, each tile is disposed. Tiles from an older generation are left alone.
		/// </summary>
		internal override void AddToolbar( IEnumerable< VectorDictionary > tiles , bool enqueue , int generation , object state )
		{
			if ( enqueue )
			{
				EnableClient( tiles , true , generation );
			}
			// With no syncObjectDisposed the current generation reads as 0, so only generation 0
			// passes the check below.
			int item = ( syncObjectDisposed != null ) ? syncObjectDisposed.JoinToolbox() : 0;
			if ( optionsHeader && item == generation )
			{
				if ( reasonInstance != null )
				{
					foreach ( VectorDictionary current in tiles )
					{
						current.JoinToolbox();
					}
					ReduceDevice( tiles );
					if ( syncObjectDisposed != null )
					{
						syncObjectDisposed.AddToolbar( tiles );
						return;
					}
				}
				else
				{
					foreach ( VectorDictionary current in tiles )
					{
						current.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// Hook for subclasses, run on current-generation tiles before they are handed on; the base
		/// version does nothing.
		/// </summary>
		protected virtual void ReduceDevice( IEnumerable< VectorDictionary > tiles )
		{
		}
		
		/// <summary>
		/// Recomputes the pixel box at this zoom and records the generation. Base sizes and scales
		/// are reset here, so later RegisterIcon calls measure from this size.
		/// </summary>
		internal override void EditRegistry( int generation , double zoom )
		{
			dataCount++;
			urlLength = generation;
			PdfPage page = parentCancel.Annotation.Page;
			PdfVisualRectangle visualRectangle = parentCancel.Annotation.VisualRectangle;
			// The image box is used as left, top, right, bottom: for {10, 20, 110, 70} the width
			// is 100 and the height is 50, with origin (10, 20).
			int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual( page.ConvertVisualRectangleToStandardRectangle( visualRectangle ) , page.Rotation , page.UserUnit * zoom , page.UserUnit * zoom );
			logSet = imageBoxForVisual[ 2 ] - imageBoxForVisual[ 0 ];
			baseWidth = logSet;
			childCategory = imageBoxForVisual[ 3 ] - imageBoxForVisual[ 1 ];
			baseHeight = childCategory;
			outputHeader = imageBoxForVisual[ 0 ];
			parentSession = imageBoxForVisual[ 1 ];
			// The layout maps the annotation's top-left corner to a point, and the int casts
			// truncate it toward zero.
			Point point = reasonInstance.DisableXmlFile( visualRectangle.Left , visualRectangle.Top );
			captionHandle = (int)point.X;
			optionsLength = (int)point.Y;
			this.scaleX = (this.scaleY = 1.0);
		}
		
		/// <summary>
		/// Half-open hit test: with a view-space left of 50 and a width of 100, x from 50 to 149
		/// hits and 150 does not.
		/// </summary>
		internal override bool CleanBitmap( int x , int y )
		{
			return x >= reasonInstance.IncreaseView + captionHandle && x < reasonInstance.IncreaseView + captionHandle + logSet && y >= reasonInstance.GenerateEmulator + optionsLength && y < reasonInstance.GenerateEmulator + optionsLength + childCategory;
		}
		
		/// <summary>
		/// The area's edges are truncated to int and passed first, with the annotation's view box
		/// second, the reverse of the order in UpdateReference(int, int).
		/// </summary>
		internal virtual bool ReplaceAssistant( Rect area )
		{
			return UpdateReference( ( int )area.Left , ( int )area.Top , ( int )area.Width , ( int )area.Height , reasonInstance.IncreaseView + captionHandle , reasonInstance.GenerateEmulator + optionsLength , logSet , childCategory );
		}
		
		/// <summary>
		/// Builds only the 512-pixel tiles that UpdateReference accepts against the viewport, keyed
		/// by each tile's AddToolbar value. Current-generation tiles are synced, then everything
		/// goes through the tile manager. Built tiles whose SplitDirectory is false are delivered.
		/// If every requested tile came back this way, DisposeSelection is called.
		/// </summary>
		internal override void SearchTemplate( int generation , int zoom , int viewWidth , int viewHeight )
		{
			DomainSet resolvePath = reasonInstance.ResolvePath;
			Dictionary<long, VectorDictionary> dictionary = new Dictionary<long, VectorDictionary>();
			// Ceiling division: a width of 1100 gives 3 columns, and the last column is 1100 -
			// 1024 = 76 wide. A zero size gives no tiles.
			int rows = (childCategory + 512 - 1) / 512;
			int columns = (logSet + 512 - 1) / 512;
			for ( int i = 0 ; i < rows ; i++ )
			{
				int tileTop = i * 512;
				for ( int j = 0 ; j < columns ; j++ )
				{
					int tileLeft = j * 512;
					int tileWidth = Math.Min( logSet - tileLeft , 512 );
					int tileHeight = Math.Min( childCategory - tileTop , 512 );
					if ( UpdateReference( reasonInstance.IncreaseView + captionHandle + tileLeft , reasonInstance.GenerateEmulator + optionsLength + tileTop , tileWidth , tileHeight , 0 , 0 , viewWidth , viewHeight ) )
					{
						VectorDictionary argument = new VectorDictionary( this , generation , zoom , i , j , tileWidth , tileHeight );
						// Dictionary.Add throws if two tiles share the same key.
						dictionary.Add( argument.AddToolbar , argument );
					}
				}
			}
			if ( syncObjectDisposed != null && syncObjectDisposed.JoinToolbox() == generation )
			{
				syncObjectDisposed.EditRegistry( dictionary );
				syncObjectDisposed.CleanQueue( dictionary );
			}
			// Percent zoom times DPI over 72 points per inch; ScaledZoom 150 at 96 DPI gives 1.5 ×
			// 96 / 72 = 2.0. Both axes use the same formula.
			double horizontalScale = ( double )resolvePath.ScaledZoom / 100.0 * resolvePath.ActiveDpi / 72.0;
			double verticalScale = ( double )resolvePath.ScaledZoom / 100.0 * resolvePath.ActiveDpi / 72.0;
			Dictionary< long , VectorDictionary > dictionary2 = ( ( MenuStream )resolvePath.TileManager ).Build( this , dictionary , colorAvailable , generation , horizontalScale , verticalScale );
			List< VectorDictionary > list = new List< VectorDictionary >();
			foreach ( KeyValuePair< long , VectorDictionary > current in dictionary2 )
			{
				// Tiles flagged SplitDirectory are held back and not delivered.
				if ( !current.Value.SplitDirectory )
				{
					list.Add( current.Value );
				}
			}
			if ( syncObjectDisposed != null )
			{
				syncObjectDisposed.AddToolbar( list );
				if ( list.Count == dictionary.Count )
				{
					syncObjectDisposed.DisposeSelection();
				}
			}
		}
		
		internal override void DisposeSelection( int generation )
		{
			colorAvailable.ChangeGroup( generation );
		}
		
		/// <summary>
		/// A tile's view box is its offset inside the annotation plus the annotation and layout
		/// offsets; ProcessBookmark and ReplaceAssistant give its size.
		/// </summary>
		internal override bool DisposeForm( VectorDictionary tile , int viewWidth , int viewHeight )
		{
			return UpdateReference( tile.DisposeForm + captionHandle + reasonInstance.IncreaseView , tile.CleanBitmap + optionsLength + reasonInstance.GenerateEmulator , tile.ProcessBookmark , tile.ReplaceAssistant , 0 , 0 , viewWidth , viewHeight );
		}
		
		/// <summary>
		/// Queues tiles only while ViewDomain is positive; at exactly 0 it calls DisposeSelection
		/// instead, and a negative value does neither.
		/// </summary>
		protected override void EnableClient( IEnumerable< VectorDictionary > tiles , bool enqueue , int generation )
		{
			if ( colorAvailable.ViewDomain > 0 )
			{
				colorAvailable.AddDatabase( tiles );
			}
			if ( colorAvailable.ViewDomain == 0 && syncObjectDisposed != null )
			{
				syncObjectDisposed.DisposeSelection();
			}
		}
		
		internal void ProcessActivity()
		{
		}
		
		internal void OpenDeployment()
		{
		}
		
		/// <summary>
		/// Generation 0 bumps InsertXmlFile. RegisterIcon(true) then makes the current size the
		/// base before re-tiling with the view's zoom and its client size truncated to int.
		/// </summary>
		internal void CloneDockingPane( int generation )
		{
			if ( generation == 0 )
			{
				InsertXmlFile++;
			}
			RegisterIcon( true );
			( ( MenuStream )keywordsID.TileManager ).OrderTreeNode( parentCancel.ShowLine );
			SearchTemplate( generation , keywordsID.ScaledZoom , ( int )keywordsID.AvailableClientSize.Width , ( int )keywordsID.AvailableClientSize.Height );
		}
		
		/// <summary>
		/// Applies a moved position to the annotation. The stored pixel fields take DPI-adjusted
		/// values. A standard-appearance annotation with TestCommand set gets its VisualRectangle
		/// assigned directly. Every other case writes the Rect entry as the PDF array [LLX LLY URX
		/// URY].
		/// </summary>
		internal virtual void SplitDirectory( double left , double top )
		{
			Point point = reasonInstance.RebuildAddin.TestProcess( left , top );
			// This second point is converted from the element's actual width and height, not from
			// a position.
			Point point2 = reasonInstance.RebuildAddin.TestProcess( syncObjectDisposed.ActualWidth , syncObjectDisposed.ActualHeight );
			PdfVisualRectangle value = new PdfVisualRectangle( point.X , point.Y , point2.X , point2.Y );
			parentCancel.ReplaceProcess = true;
			captionHandle = keywordsID.AdjustSizeWithScreenDpi( left );
			optionsLength = keywordsID.AdjustSizeWithScreenDpi( top );
			logSet = keywordsID.AdjustSizeWithScreenDpi( syncObjectDisposed.ActualWidth );
			childCategory = keywordsID.AdjustSizeWithScreenDpi( syncObjectDisposed.ActualHeight );
			if ( parentCancel.Annotation.HasStandardAppearance )
			{
				if ( parentCancel.TestCommand )
				{
					parentCancel.Annotation.VisualRectangle = value;
					return;
				}
			}
			PdfStandardRectangle pdfStandardRectangle = parentCancel.Annotation.Page.ConvertVisualRectangleToStandardRectangle( value );
			parentCancel.Annotation.CosDictionary[ PdfNames.Rect ] = new PdfCosArray( new double[] {
				pdfStandardRectangle.LLX ,
				pdfStandardRectangle.LLY ,
				pdfStandardRectangle.URX ,
				pdfStandardRectangle.URY
			} );
		}
		
		/// <summary>
		/// Default for subclasses: returns 0.
		/// </summary>
		internal virtual int ProcessBookmark()
		{
			return 0;
		}
		
		/// <summary>
		/// Default for subclasses: returns ConnectionManager.valuesEnabled whatever the point and
		/// bounds.
		/// </summary>
		internal virtual ConnectionManager ChangeResource( int x , int y , Rect bounds )
		{
			return ConnectionManager.valuesEnabled;
		}
		
		internal virtual TreeNodeOptions SelectStub( object source )
		{
			return null;
		}
		
		/// <summary>
		/// Picks the handle object from the view's ResizeHandleStyle. It returns null when
		/// keywordsID is not a PdfDocumentView or the style is none of the three listed. The 'as'
		/// cast hands null to the handle when syncObjectDisposed is not a PartitionScope.
		/// </summary>
		internal virtual ContextSite ResolveStream( int handleIndex , bool flag )
		{
			ContextSite result = null;
			PdfDocumentView pdfDocumentView = keywordsID as PdfDocumentView;
			if ( pdfDocumentView != null )
			{
				switch ( pdfDocumentView.ResizeHandleStyle )
				{
				case ResizeHandleStyle.Round:
					result = new Stub( syncObjectDisposed as PartitionScope , handleIndex , flag );
					break;
				case ResizeHandleStyle.Square:
					result = new TreeNodeInfo( syncObjectDisposed as PartitionScope , handleIndex , flag );
					break;
				case ResizeHandleStyle.Diamond:
					result = new ReferenceQueue( syncObjectDisposed as PartitionScope , handleIndex , flag );
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Square and RedactSquare share one class, as do Polygon, Polyline and Caret. Widgets
		/// split by field type: radio buttons and check boxes get ToolboxScope, and other fields
		/// get ActivityEventArgs. A Widget that is not a PdfVisualFieldWidget, and any unlisted
		/// type, gets the base class. The 'as' casts pass null when the visual object's class does
		/// not match its type.
		/// </summary>
		internal static ConnectionScope ReplaceConfig( PdfVisualAnnotation annotation , StoreLayout layout )
		{
			ConnectionScope result = null;
			switch ( annotation.Annotation.Type )
			{
			case PdfAnnotationType.Text:
				result = new ServerDesigner( annotation as PdfVisualTextAnnotation , layout );
				break;
			case PdfAnnotationType.FileAttachment:
				result = new ControlOptions( annotation as PdfVisualFileAttachmentAnnotation , layout );
				break;
			case PdfAnnotationType.Circle:
				result = new EmulatorEventArgs( annotation as PdfVisualCircleAnnotation , layout );
				break;
			case PdfAnnotationType.Square:
			case PdfAnnotationType.RedactSquare:
				result = new ConditionEventArgs( annotation as PdfVisualSquareAnnotation , layout );
				break;
			case PdfAnnotationType.Link:
				result = new StubOptions( annotation as PdfVisualLinkAnnotation , layout );
				break;
			case PdfAnnotationType.Stamp:
				result = new EditorType( annotation as PdfVisualRubberStampAnnotation , layout );
				break;
			case PdfAnnotationType.Line:
				result = new PageEventArgs( annotation as PdfVisualLineAnnotation , layout );
				break;
			case PdfAnnotationType.Ink:
				result = new ViewTable( annotation as PdfVisualInkAnnotation , layout );
				break;
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.Polyline:
			case PdfAnnotationType.Caret:
				result = new DeploymentAttribute( annotation as PdfVisualPolylineAnnotation , layout );
				break;
			case PdfAnnotationType.Highlight:
				result = new VectorContext( annotation as PdfVisualTextMarkupAnnotation , layout );
				break;
			case PdfAnnotationType.FreeText:
				result = new TextFileStack( annotation as PdfVisualFreeTextAnnotation , layout );
				break;
			case PdfAnnotationType.Widget:
			{
				PdfVisualFieldWidget pdfVisualFieldWidget = annotation as PdfVisualFieldWidget;
				if ( pdfVisualFieldWidget != null )
				{
					PdfFieldType type = pdfVisualFieldWidget.Widget.Field.Type;
					switch ( type )
					{
					case PdfFieldType.RadioButton:
					case PdfFieldType.CheckBox:
						result = new ToolboxScope( pdfVisualFieldWidget as PdfVisualCheckWidget , layout );
						break;
					default:
						result = new ActivityEventArgs( pdfVisualFieldWidget , layout );
						break;
					}
				}
				else
				{
					result = new ConnectionScope( annotation , layout );
				}
				break;
			}
			default:
				result = new ConnectionScope( annotation , layout );
				break;
			}
			return result;
		}
	}
}
