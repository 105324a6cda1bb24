using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Path stroker class.
	/// </summary>
	internal class BitmapEditor : StoreSet
	{
		/// <summary>
		/// Stroker states.
		/// </summary>
		private enum FormProvider
		{
			/// <summary>
			/// Ground collects vertices and End finishes the figure. Direction and Storage build
			/// the start and end caps. PlayerBuild walks the joins forward, and eventCounter and
			/// onInit walk them backward. protocolData hands out the points just built. Randomize,
			/// dbClear and generatingRoutes close the sequence.
			/// </summary>
			Ground = 0,
			End = 1,
			Direction = 2,
			Storage = 3,
			PlayerBuild = 4,
			eventCounter = 5,
			onInit = 6,
			protocolData = 7,
			Randomize = 8,
			dbClear = 9,
			generatingRoutes = 10
		}

		private EmulatorType childQuery;

		/// <summary>
		/// Output point provider.
		/// </summary>
		private BitmapHelper nextQuery;

		/// <summary>
		/// Vertex collection.
		/// </summary>
		private DatabaseQueue uriMap;

		/// <summary>
		/// Output points of the current step.
		/// </summary>
		private List<Plugin> firstUri;

		/// <summary>
		/// Stroke width radius.
		/// </summary>
		private double nextNames;

		/// <summary>
		/// Miter limit.
		/// </summary>
		private double reasonInitialized;

		/// <summary>
		/// Radius factor.
		/// </summary>
		private double parentTimer;

		/// <summary>
		/// Arc flattening factor.
		/// </summary>
		private double nextSyncObject;

		/// <summary>
		/// Cap for stroke ends.
		/// </summary>
		private MivaFen.Graphics.PdfLineCap parentUrl;

		/// <summary>
		/// Current join.
		/// </summary>
		private MivaFen.Graphics.PdfLineJoin windowInstance;

		/// <summary>
		/// Secondary join.
		/// </summary>
		private MivaFen.Graphics.PdfLineJoin uriCollection;

		/// <summary>
		/// Closed figure flag.
		/// </summary>
		private int childUri;

		/// <summary>
		/// Stroker status.
		/// </summary>
		private FormProvider syncObjectEnabled;

		/// <summary>
		/// Target state.
		/// </summary>
		private FormProvider containerCollection;

		/// <summary>
		/// Current vertex index.
		/// </summary>
		private int fontHandle;

		/// <summary>
		/// Current output point index.
		/// </summary>
		private int userDataHandle;


		/// <summary>
		/// Creates a new instance of the stroker.
		/// </summary>
		/// <param name="dataDisposed">Output point provider.</param>
		internal BitmapEditor( BitmapHelper dataDisposed, EmulatorType generatorToken )
		{
			uriMap = new DatabaseQueue();
			firstUri = new List<Plugin>();
			// This is half the stroke width, so 0.5 gives width 1. EnableDisk restores the same
			// defaults, so both lists must match.
			nextNames = 0.5;
			reasonInitialized = 4;
			// Passed to OrderPackage as the distance factor for the secondary join's miter test.
			// With 1.01 a miter point may lie just over one half-width from the vertex.
			parentTimer = 1.01f;
			nextSyncObject = 1;
			parentUrl = MivaFen.Graphics.PdfLineCap.Butt;
			windowInstance = MivaFen.Graphics.PdfLineJoin.Miter;
			uriCollection = MivaFen.Graphics.PdfLineJoin.Miter;
			childUri = 0;
			syncObjectEnabled = FormProvider.Ground;
			fontHandle = 0;
			userDataHandle = 0;
			nextQuery = dataDisposed;
			childQuery = generatorToken;

		}


		/// <summary>
		/// Thickness of stroke.
		/// </summary>
		internal double EnableRegistry
		{
			get
			{
				// The field holds the half width: setting 3 stores 1.5 and reading returns 3
				// again.
				return nextNames * 2;
			}
			set
			{
				nextNames = value / 2;
			}
		}

		/// <summary>
		/// Miter limit.
		/// </summary>
		internal double CopyImage
		{
			get
			{
				return reasonInitialized;
			}
			set
			{
				reasonInitialized = value;
			}
		}

		internal double ReplaceActivator
		{
			get
			{
				return parentTimer;
			}
			set
			{
				parentTimer = value;
			}
		}

		internal double SaveAssembly
		{
			get
			{
				return nextSyncObject;
			}
			set
			{
				nextSyncObject = value;
			}
		}

		/// <summary>
		/// Cap for stroke ends.
		/// </summary>
		internal MivaFen.Graphics.PdfLineCap UnregisterToolbar
		{
			get
			{
				return parentUrl;
			}
			set
			{
				parentUrl = value;
			}
		}

		internal MivaFen.Graphics.PdfLineJoin CloseActivity
		{
			get
			{
				return windowInstance;
			}
			set
			{
				windowInstance = value;
			}
		}

		internal MivaFen.Graphics.PdfLineJoin CleanSymbol
		{
			get
			{
				return uriCollection;
			}
			set
			{
				uriCollection = value;
			}
		}

		/// <summary>
		/// Clears the data in class. Should be called before first use, if class is reused.
		/// </summary>
		internal void EnableDisk()
		{
			// Unlike ProcessToolbox, this also resets width, limits, cap and joins to the
			// constructor defaults.
			uriMap.dataDisposed.Clear();
			firstUri.Clear();
			nextNames = 0.5;
			reasonInitialized = 4;
			parentTimer = 1.01f;
			nextSyncObject = 1;
			parentUrl = MivaFen.Graphics.PdfLineCap.Butt;
			windowInstance = MivaFen.Graphics.PdfLineJoin.Miter;
			uriCollection = MivaFen.Graphics.PdfLineJoin.Miter;
			childUri = 0;
			syncObjectEnabled = FormProvider.Ground;
			fontHandle = 0;
			userDataHandle = 0;

		}


		internal override void ProcessToolbox()
		{
			// Only the geometry and the closed flag are dropped. Width, cap, joins and limits
			// carry over to the next path.
			uriMap.dataDisposed.Clear();
			childUri = 0;
			syncObjectEnabled = FormProvider.Ground;

		}

		/// <summary>
		/// Adds specified vertex to stroker geometry.
		/// </summary>
		internal override void SortTeltanex( double dataDisposed, double generatorToken, int messageEnabled )
		{
			// A new vertex invalidates any outline in progress, so the next NavigateGroup call
			// starts again from Ground.
			syncObjectEnabled = FormProvider.Ground;
			if ( ControlSet.ExtractContext( messageEnabled ) )
			{
				uriMap.HideToolbox( childQuery.HideToolbox( dataDisposed, generatorToken, messageEnabled ) );
			}
			else if ( ControlSet.EnableToolbox( messageEnabled ) )
			{
				uriMap.BuildMemory( childQuery.HideToolbox( dataDisposed, generatorToken, messageEnabled ) );
			}
			else
			{
				// A command of neither kind adds no point and only sets the closed-figure flag.
				childUri = ControlSet.SortTeltanex( messageEnabled );
			}
		}

		/// <summary>
		/// Starts a new figure in stroker geometry.
		/// </summary>
		internal override void ChangeToolbar( int dataDisposed )
		{
			// Only a figure still being built is finalized here. A second call after End leaves
			// the vertex list unchanged.
			if ( syncObjectEnabled == FormProvider.Ground )
			{
				uriMap.DisconnectCommand( childUri != 0 );
				// A closed figure needs at least three vertices; with fewer it is stroked as an
				// open one.
				if ( uriMap.dataDisposed.Count < 3 )
				{
					childUri = 0;
				}
			}
			syncObjectEnabled = FormProvider.End;
			fontHandle = 0;
			userDataHandle = 0;

		}

		/// <summary>
		/// Returns the points of the stroke outline one by one.
		/// </summary>
		/// <param name="dataDisposed">Will contain the x-coordinate of the next outline point.</param>
		/// <param name="generatorToken">Will contain the y-coordinate of the next outline point.</param>
		/// <returns>The command for the returned point. Returns 0, if all points have been already processed.</returns>
		internal override int NavigateGroup( ref double dataDisposed, ref double generatorToken )
		{
			int i = 0;
			// This is a local that is set to 2 on every call. Only the first point returned after
			// a state sets it to 1 carries that command.
			int dataGenerated = 2;
			
			// States that only switch state loop again until ControlSet.IncreaseDatabase accepts
			// the current command value.
			while ( !ControlSet.IncreaseDatabase( dataGenerated ) )
			{
				MivaFen.Graphics.PdfLineJoin join;

				switch ( syncObjectEnabled )
				{
					case FormProvider.Ground:
					case FormProvider.End:
						if ( syncObjectEnabled == FormProvider.Ground )
						{
							this.ChangeToolbar( 0 );
						}

						// An open figure needs two vertices and a closed one three. With fewer,
						// the command becomes 0, the value documented as no more points.
						if ( uriMap.dataDisposed.Count < ( 2 + ( ( childUri != 0 ) ? 1 : 0 ) ) )
						{
							dataGenerated = 0;
						}
						else
						{
							// Closed figures get no caps and start joining at vertex 0; open ones
							// start with the start cap.
							syncObjectEnabled = ( childUri != 0 ) ? FormProvider.PlayerBuild : FormProvider.Direction;
							dataGenerated = 1;
							fontHandle = 0;
							userDataHandle = 0;
						}
						break;

					case FormProvider.Direction:
						// Start cap at vertex 0 facing vertex 1; vertex 0's lockList is the first
						// segment's length. Joins then start at vertex 1, since vertex 0 has no
						// predecessor.
						FreeView( firstUri, uriMap.dataDisposed[ 0 ], uriMap.dataDisposed[ 1 ], uriMap.dataDisposed[ 0 ].lockList, parentUrl, nextNames, nextSyncObject, nextQuery );
						fontHandle = 1;
						containerCollection = FormProvider.PlayerBuild;
						syncObjectEnabled = FormProvider.protocolData;
						userDataHandle = 0;
						break;

					case FormProvider.Storage:
						i = uriMap.dataDisposed.Count;
						// End cap at the last vertex, facing away from the second-to-last. The
						// length comes from the second-to-last vertex, whose lockList measures the
						// segment that starts there.
						FreeView( firstUri, uriMap.dataDisposed[ i - 1 ], uriMap.dataDisposed[ i - 2 ], uriMap.dataDisposed[ i - 2 ].lockList, parentUrl, nextNames, nextSyncObject, nextQuery );
						// After the end cap, the walk turns back along the other side of the
						// stroke.
						containerCollection = FormProvider.onInit;
						syncObjectEnabled = FormProvider.protocolData;
						userDataHandle = 0;
						break;

					case FormProvider.PlayerBuild:
						// A closed figure joins every vertex, including the last one back to
						// vertex 0. An open one stops before the last vertex, which has the end
						// cap.
						if ( childUri != 0 )
						{
							if ( fontHandle >= uriMap.dataDisposed.Count )
							{
								containerCollection = FormProvider.eventCounter;
								syncObjectEnabled = FormProvider.Randomize;
								break;
							}
						}
						else if ( fontHandle >= uriMap.dataDisposed.Count - 1 )
						{
							syncObjectEnabled = FormProvider.Storage;
							break;
						}

						// A vertex with bit 128 set in generatorPosition gets Miter as its primary
						// join instead of windowInstance.
						join = ( ( ( NetworkLayout )( object )( uriMap.dataDisposed[ fontHandle ] ) ).generatorPosition & 128 ) != 0 ? MivaFen.Graphics.PdfLineJoin.Miter : this.windowInstance;
						i = uriMap.dataDisposed.Count;
						// Neighbours wrap around: with 5 vertices, vertex 0 joins 4 and 1, and
						// vertex 4 joins 3 and 0. Open figures only reach here for indices 1 to
						// Count-2, so no wrap occurs.
						OrderPackage( firstUri, uriMap.dataDisposed[ ( fontHandle + i - 1 ) % i ], uriMap.dataDisposed[ fontHandle ], uriMap.dataDisposed[ ( fontHandle + 1 ) % i ], uriMap.dataDisposed[ ( fontHandle + i - 1 ) % i ].lockList, uriMap.dataDisposed[ fontHandle ].lockList, this.nextNames, join, this.uriCollection, this.reasonInitialized, this.parentTimer, this.nextSyncObject, this.nextQuery );
						fontHandle++;
						// Once the join points are used up, protocolData returns here to continue
						// the forward walk.
						containerCollection = syncObjectEnabled;
						syncObjectEnabled = FormProvider.protocolData;
						userDataHandle = 0;
						break;

					case FormProvider.eventCounter:
					case FormProvider.onInit:
						// The first point of the reverse pass of a closed figure is returned with
						// command 1, so the other side starts its own contour.
						if ( syncObjectEnabled == FormProvider.eventCounter )
						{
							syncObjectEnabled = FormProvider.onInit;
							dataGenerated = 1;
						}
						// The reverse pass stops at vertex 1 for open figures, since vertex 0 got
						// the start cap, and at vertex 0 for closed ones.
						if ( fontHandle <= ( childUri == 0 ? 1 : 0 ) )
						{
							syncObjectEnabled = FormProvider.dbClear;
							containerCollection = FormProvider.generatingRoutes;
						}
						else
						{
							fontHandle--;
							join = ( ( ( NetworkLayout )( object )( uriMap.dataDisposed[ fontHandle ] ) ).generatorPosition & 128 ) != 0 ? MivaFen.Graphics.PdfLineJoin.Miter : this.windowInstance;
							i = uriMap.dataDisposed.Count;
							// Same join as the forward pass with the neighbours swapped, so the
							// points run along the opposite side of the stroke.
							OrderPackage( firstUri, uriMap.dataDisposed[ ( fontHandle + 1 ) % i ], uriMap.dataDisposed[ fontHandle ], uriMap.dataDisposed[ ( fontHandle + i - 1 ) % i ], uriMap.dataDisposed[ fontHandle ].lockList, uriMap.dataDisposed[ ( fontHandle + i - 1 ) % i ].lockList, this.nextNames, join, this.uriCollection, this.reasonInitialized, this.parentTimer, this.nextSyncObject, this.nextQuery );
							containerCollection = syncObjectEnabled;
							syncObjectEnabled = FormProvider.protocolData;
							userDataHandle = 0;
						}
						break;

					case FormProvider.protocolData:
						// When every point of the current step has been handed out, resume the
						// state that built them.
						if ( this.userDataHandle >= firstUri.Count )
						{
							syncObjectEnabled = containerCollection;
							break;
						}

						// One point per call; userDataHandle keeps the position in firstUri
						// between calls.
						Plugin p = firstUri[ userDataHandle++ ];
						dataDisposed = p.dataDisposed;
						generatorToken = p.generatorToken;
						return dataGenerated;

					case FormProvider.Randomize:
						syncObjectEnabled = containerCollection;
						// Returned between the forward and reverse contours of a closed figure.
						return 95;

					case FormProvider.dbClear:
						syncObjectEnabled = containerCollection;
						// Returned once after the reverse pass; generatingRoutes then yields 0.
						return 111;

					case FormProvider.generatingRoutes:
						dataGenerated = 0;
						break;
				}
			}
			return dataGenerated;
		}

		/// <summary>
		/// Calculates the end points of a butt line cap.
		/// </summary>
		/// <param name="dataDisposed">Receives the coordinates of the two cap points.</param>
		/// <param name="generatorToken">Start of the path segment.</param>
		/// <param name="messageEnabled">End of the path segment.</param>
		/// <param name="lockList">Length of the path segment.</param>
		/// <param name="generatorPosition">Local stroke width.</param>
		internal static void SelectTemplate( double[] dataDisposed, TeltanexCollection generatorToken, TeltanexCollection messageEnabled, double lockList, double generatorPosition )
		{

			// mx and my are the segment direction turned a quarter and scaled to
			// generatorPosition. For (0,0) to (10,0) with 0.5 this gives mx 0 and my 0.5, so the
			// points are (0,0.5) and (0,-0.5). lockList must be nonzero.
			double mx = ( messageEnabled.messageEnabled - generatorToken.messageEnabled ) * generatorPosition / lockList;
			double my = ( messageEnabled.generatorToken - generatorToken.generatorToken ) * generatorPosition / lockList;

			dataDisposed[ 0 ] = generatorToken.generatorToken - mx;
			dataDisposed[ 1 ] = generatorToken.messageEnabled + my;
			dataDisposed[ 2 ] = generatorToken.generatorToken + mx;
			dataDisposed[ 3 ] = generatorToken.messageEnabled - my;
		}

		/// <summary>
		/// Creates the points of a line cap.
		/// </summary>
		/// <param name="dataDisposed">Receives the cap points.</param>
		/// <param name="generatorToken">Start of the path segment.</param>
		/// <param name="messageEnabled">End of the path segment.</param>
		/// <param name="lockList">Length of the path segment.</param>
		/// <param name="generatorPosition">Cap style of the stroke end.</param>
		/// <param name="childValues">Local stroke width.</param>
		/// <param name="childName">Arc flattening factor.</param>
		/// <param name="logAvailable">Output point provider.</param>
		internal static void FreeView( List<Plugin> dataDisposed, TeltanexCollection generatorToken, TeltanexCollection messageEnabled, double lockList, MivaFen.Graphics.PdfLineCap generatorPosition, double childValues, double childName, BitmapHelper logAvailable )
		{

			// The list is reused between steps, so earlier points are dropped first.
			dataDisposed.Clear();

			// lockList must be nonzero because it normalises the direction.
			double mx = ( messageEnabled.messageEnabled - generatorToken.messageEnabled ) / lockList;
			double my = ( messageEnabled.generatorToken - generatorToken.generatorToken ) / lockList;

			double extraX = 0;
			double extraY = 0;

			mx *= childValues;
			my *= childValues;

			switch ( generatorPosition )
			{
				// Butt, square and any other cap share this branch; only square adds an extra
				// offset.
				default:

					if ( generatorPosition == MivaFen.Graphics.PdfLineCap.Square )
					{
						// Square moves both points back by a half width against the segment. For
						// (0,0) to (10,0) with 0.5, this gives (-0.5,0.5) and (-0.5,-0.5).
						extraX = my;
						extraY = mx;
					}

					dataDisposed.Add( logAvailable.HideToolbox( generatorToken.generatorToken - mx - extraX, generatorToken.messageEnabled + my - extraY, 0 ) );

					dataDisposed.Add( logAvailable.HideToolbox( generatorToken.generatorToken + mx - extraX, generatorToken.messageEnabled - my - extraY, 0 ) );

					break;

				case MivaFen.Graphics.PdfLineCap.Round:

					// The half circle runs from the first cap point round the back of the segment
					// to the second; angle starts as the direction of the first point.
					var angle = Math.Atan2( my, -mx );
					var endAngle = angle + Math.PI;
					// The step keeps each chord within 0.125/childName of the circle. Width 0.5
					// and factor 1 give acos(0.8)*2 ≈ 1.29 rad, which puts two points between the
					// ends. A larger factor gives a finer arc.
					var da = Math.Acos( childValues / ( childValues + 0.125 / childName ) ) * 2;

					dataDisposed.Add( logAvailable.HideToolbox( generatorToken.generatorToken - mx, generatorToken.messageEnabled + my, 0 ) );
					angle += da;
					// Pulling the end in by a quarter step keeps the last arc point from crowding
					// the end point.
					endAngle -= da / 4;
					while ( angle < endAngle )
					{
						dataDisposed.Add( logAvailable.HideToolbox( generatorToken.generatorToken + childValues * Math.Cos( angle ), generatorToken.messageEnabled + childValues * Math.Sin( angle ), 0 ) );
						angle += da;
					}
					dataDisposed.Add( logAvailable.HideToolbox( generatorToken.generatorToken + mx, generatorToken.messageEnabled - my, 0 ) );
					break;
			}
		}

		/// <summary>
		/// Creates the points of the joint between two path segments.
		/// </summary>
		/// <param name="dataDisposed">Receives the joint points.</param>
		/// <param name="generatorToken">Start of the path segment.</param>
		/// <param name="messageEnabled">End of the path segment.</param>
		/// <param name="lockList">End of the following path segment.</param>
		/// <param name="generatorPosition">Length of the path segment.</param>
		/// <param name="childValues">Length of the following path segment.</param>
		/// <param name="childName">Local stroke width.</param>
		/// <param name="logAvailable">Join type.</param>
		/// <param name="keywordsInitialized">Join type for the opposite turn direction.</param>
		/// <param name="logPosition">Miter limit.</param>
		/// <param name="previousNode">Radius factor.</param>
		/// <param name="uriMap">Arc flattening factor.</param>
		/// <param name="childUri">Output point provider.</param>
		internal static void OrderPackage( List<Plugin> dataDisposed, TeltanexCollection generatorToken, TeltanexCollection messageEnabled, TeltanexCollection lockList, double generatorPosition, double childValues, double childName, MivaFen.Graphics.PdfLineJoin logAvailable, MivaFen.Graphics.PdfLineJoin keywordsInitialized, double logPosition, double previousNode, double uriMap, BitmapHelper childUri )
		{
			double dx1, dy1;

			// m and n are the normals of the incoming and outgoing segments, scaled to childName;
			// both lengths must be nonzero.
			double mx = childName * ( messageEnabled.messageEnabled - generatorToken.messageEnabled ) / generatorPosition;
			double my = childName * ( messageEnabled.generatorToken - generatorToken.generatorToken ) / generatorPosition;
			double nx = childName * ( lockList.messageEnabled - messageEnabled.messageEnabled ) / childValues;
			double ny = childName * ( lockList.generatorToken - messageEnabled.generatorToken ) / childValues;

			dataDisposed.Clear();

			// Positive means a clockwise turn with y pointing up, and that side uses
			// keywordsInitialized. Straight or counterclockwise turns use logAvailable.
			if ( DeployCondition( generatorToken.generatorToken, generatorToken.messageEnabled, messageEnabled.generatorToken, messageEnabled.messageEnabled, lockList.generatorToken, lockList.messageEnabled ) > 0 )
			{
				dx1 = mx - nx;
				dy1 = my - ny;
				switch ( keywordsInitialized )
				{
					case MivaFen.Graphics.PdfLineJoin.Miter:

						// Miter test at previousNode half-widths with a miter fallback. If the
						// crossing lies farther out, both offset points are emitted instead.
						SplitStream( dataDisposed, generatorToken, messageEnabled, lockList, mx, my, nx, ny, childName, MivaFen.Graphics.PdfLineJoin.Miter, previousNode, 1.0f, childUri );

						break;

					case MivaFen.Graphics.PdfLineJoin.Round:

						double l = dx1 * dx1 + dy1 * dy1;

						// When the offsets differ by less than either segment length, their
						// crossing point is used. Otherwise the outline runs through the vertex
						// and around an arc between the offsets.
						if ( ( l < generatorPosition * generatorPosition ) && ( l < childValues * childValues ) )
						{
							SplitStream( dataDisposed, generatorToken, messageEnabled, lockList, mx, my, nx, ny, childName, MivaFen.Graphics.PdfLineJoin.Miter, previousNode, 1.0f, childUri );
						}
						else
						{
							dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + mx, messageEnabled.messageEnabled - my, 0 ) );

							dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken, messageEnabled.messageEnabled, 0 ) );

							OrderStream( dataDisposed, messageEnabled.generatorToken, messageEnabled.messageEnabled, nx, -ny, mx, -my, childName, uriMap, childUri );

							dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken, messageEnabled.messageEnabled, 0 ) );

							dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + nx, messageEnabled.messageEnabled - ny, 0 ) );
						}
						break;

					default:
						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + mx, messageEnabled.messageEnabled - my, 0 ) );

						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + nx, messageEnabled.messageEnabled - ny, 0 ) );
						break;
				}
			}
			else
			{
				switch ( logAvailable )
				{
					case MivaFen.Graphics.PdfLineJoin.Miter:

						// On this side the miter limit and flattening factor passed in apply.
						SplitStream( dataDisposed, generatorToken, messageEnabled, lockList, mx, my, nx, ny, childName, logAvailable, logPosition, uriMap, childUri );

						break;

					case MivaFen.Graphics.PdfLineJoin.Round:

						OrderStream( dataDisposed, messageEnabled.generatorToken, messageEnabled.messageEnabled, mx, -my, nx, -ny, childName, uriMap, childUri );

						break;
					default:

						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + mx, messageEnabled.messageEnabled - my, 0 ) );

						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + nx, messageEnabled.messageEnabled - ny, 0 ) );

						break;
				}
			}
		}

		/// <summary>
		/// Creates the points of a miter join between two path segments.
		/// </summary>
		/// <param name="dataDisposed">Receives the joint points.</param>
		/// <param name="generatorToken">Start of the path segment.</param>
		/// <param name="messageEnabled">End of the path segment.</param>
		/// <param name="lockList">End of the following path segment.</param>
		/// <param name="generatorPosition">Offset x of the first edge.</param>
		/// <param name="childValues">Offset y of the first edge.</param>
		/// <param name="childName">Offset x of the following edge.</param>
		/// <param name="logAvailable">Offset y of the following edge.</param>
		/// <param name="keywordsInitialized">Local stroke width.</param>
		/// <param name="logPosition">Join type used when the miter limit is exceeded.</param>
		/// <param name="previousNode">Miter length factor.</param>
		/// <param name="uriMap">Arc flattening factor.</param>
		/// <param name="childUri">Output point provider.</param>
		internal static void SplitStream( List<Plugin> dataDisposed, TeltanexCollection generatorToken, TeltanexCollection messageEnabled, TeltanexCollection lockList, double generatorPosition, double childValues, double childName, double logAvailable, double keywordsInitialized, MivaFen.Graphics.PdfLineJoin logPosition, double previousNode, double uriMap, BitmapHelper childUri )
		{
			double cx = messageEnabled.generatorToken;
			double cy = messageEnabled.messageEnabled;
			bool milter = true;

			// The lines are the infinite extensions of both offset edges. cx and cy start at the
			// vertex and stay there when the lines are parallel.
			if ( BitmapEditor.UncheckNetwork( generatorToken.generatorToken + generatorPosition, generatorToken.messageEnabled - childValues, messageEnabled.generatorToken + generatorPosition, messageEnabled.messageEnabled - childValues, messageEnabled.generatorToken + childName, messageEnabled.messageEnabled - logAvailable, lockList.generatorToken + childName, lockList.messageEnabled - logAvailable, ref cx, ref cy ) )
			{
				// Distance from the vertex to the miter point. A right angle at half width 0.5
				// gives about 0.707, within 4 × 0.5 = 2 but above 1.01 × 0.5.
				double dbevel = Math.Sqrt( ( messageEnabled.generatorToken - cx ) * ( messageEnabled.generatorToken - cx ) + ( messageEnabled.messageEnabled - cy ) * ( messageEnabled.messageEnabled - cy ) );

				double mml = keywordsInitialized * previousNode;

				if ( dbevel <= mml )
				{
					dataDisposed.Add( childUri.HideToolbox( cx, cy, 0 ) );
					milter = false;
				}
			}
			else
			{
				double mmpx = messageEnabled.generatorToken + generatorPosition;
				double mmpy = messageEnabled.messageEnabled - childValues;

				// d1 and d2 project the first segment's start and the next segment's end onto the
				// first direction. Opposite signs mean the path goes straight on, so one point
				// suffices. Equal signs mean it doubles back and takes the fallback below.
				double d1 = ( mmpx - generatorToken.generatorToken ) * childValues - ( generatorToken.messageEnabled - mmpy ) * generatorPosition;
				double d2 = ( mmpx - lockList.generatorToken ) * childValues - ( lockList.messageEnabled - mmpy ) * generatorPosition;

				if ( ( d1 < 0 ) ^ ( d2 < 0 ) )
				{
					dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + generatorPosition, messageEnabled.messageEnabled - childValues, 0 ) );
					milter = false;
				}
			}

			if ( milter )
			{
				switch ( logPosition )
				{
					case MivaFen.Graphics.PdfLineJoin.Miter:
						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + generatorPosition, messageEnabled.messageEnabled - childValues, 0 ) );
						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + childName, messageEnabled.messageEnabled - logAvailable, 0 ) );
						break;

					case MivaFen.Graphics.PdfLineJoin.Round:
						OrderStream( dataDisposed, messageEnabled.generatorToken, messageEnabled.messageEnabled, generatorPosition, -childValues, childName, -logAvailable, keywordsInitialized, uriMap, childUri );
						break;

					default:
						// Each offset point is pushed out by previousNode half-widths along its
						// own segment: forward for the first, backward for the second.
						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + generatorPosition + childValues * previousNode, messageEnabled.messageEnabled - childValues + generatorPosition * previousNode, 0 ) );
						dataDisposed.Add( childUri.HideToolbox( messageEnabled.generatorToken + childName - logAvailable * previousNode, messageEnabled.messageEnabled - logAvailable - childName * previousNode, 0 ) );
						break;
				}
			}
		}

		/// <summary>
		/// Calculates the arc that represents round join.
		/// </summary>
		/// <param name="dataDisposed">Receives the arc points.</param>
		/// <param name="generatorToken">Center of the arc.</param>
		/// <param name="messageEnabled">Center of the arc.</param>
		/// <param name="lockList">x coordinate of start angle vector.</param>
		/// <param name="generatorPosition">y coordinate of start angle vector.</param>
		/// <param name="childValues">x coordinate of end angle vector.</param>
		/// <param name="childName">y coordinate of end angle vector.</param>
		/// <param name="logAvailable">Local stroke width.</param>
		/// <param name="keywordsInitialized">Arc flattening factor.</param>
		/// <param name="logPosition">Output point provider.</param>
		internal static void OrderStream( List<Plugin> dataDisposed, double generatorToken, double messageEnabled, double lockList, double generatorPosition, double childValues, double childName, double logAvailable, double keywordsInitialized, BitmapHelper logPosition )
		{
			double start = Math.Atan2( generatorPosition, lockList );
			double end = Math.Atan2( childName, childValues );
			double angle = start - end;

			// The sweep is clockwise when start leads end by less than half a turn, otherwise
			// counterclockwise. end is shifted by a full turn so the loop runs in one direction.
			bool here = ( angle > 0 ) && ( angle < Math.PI );

			// The width is the arc radius, so a negative value is used by its magnitude.
			if ( logAvailable < 0 )
			{
				logAvailable = -logAvailable;
			}

			// Same step rule as round caps: the chord error is at most 0.125/keywordsInitialized.
			angle = Math.Acos( logAvailable / ( logAvailable + 0.125 / keywordsInitialized ) ) * 2;

			// Both exact end points are always emitted, even when the arc is too short for a
			// single step.
			dataDisposed.Add( logPosition.HideToolbox( generatorToken + lockList, messageEnabled + generatorPosition, 0 ) );

			if ( !here )
			{
				if ( start > end )
					end += 2 * Math.PI;
				end -= angle / 4;
				start += angle;
				while ( start < end )
				{
					dataDisposed.Add( logPosition.HideToolbox( generatorToken + logAvailable * Math.Cos( start ), messageEnabled + logAvailable * Math.Sin( start ), 0 ) );
					start += angle;
				}
			}
			else
			{
				if ( start < end )
					end -= 2 * Math.PI;
				end += angle / 4;
				start -= angle;
				while ( start > end )
				{
					dataDisposed.Add( logPosition.HideToolbox( generatorToken + logAvailable * Math.Cos( start ), messageEnabled + logAvailable * Math.Sin( start ), 0 ) );
					start -= angle;
				}
			}
			dataDisposed.Add( logPosition.HideToolbox( generatorToken + childValues, messageEnabled + childName, 0 ) );
		}

		/// <summary>
		/// Determines the orientation of three points of triangle.
		/// </summary>
		internal static double DeployCondition( double dataDisposed, double generatorToken, double messageEnabled, double lockList, double generatorPosition, double childValues )
		{
			// This is the negative cross product of (b−a) and (c−b). (0,0),(1,0),(1,−1) gives 1, a
			// turn to (1,1) gives −1, and collinear points give 0.
			return ( generatorPosition - messageEnabled ) * ( lockList - generatorToken ) - ( childValues - lockList ) * ( messageEnabled - dataDisposed );
		}

		/// <summary>
		/// Determines the intersection point of two lines specified by four points.
		/// </summary>
		/// <param name="dataDisposed">x coordinate of start point of first line.</param>
		/// <param name="generatorToken">y coordinate of start point of first line.</param>
		/// <param name="messageEnabled">x coordinate of end point of first line.</param>
		/// <param name="lockList">y coordinate of end point of first line.</param>
		/// <param name="generatorPosition">x coordinate of start point of second line.</param>
		/// <param name="childValues">y coordinate of start point of second line.</param>
		/// <param name="childName">x coordinate of end point of second line.</param>
		/// <param name="logAvailable">y coordinate of end point of second line.</param>
		/// <param name="keywordsInitialized">x coordinate of intersection point.</param>
		/// <param name="logPosition">y coordinate of intersection point.</param>
		/// <returns>True if intersection point could be determined. False if two specified lines are parallel.</returns>
		internal static bool UncheckNetwork( double dataDisposed, double generatorToken, double messageEnabled, double lockList, double generatorPosition, double childValues, double childName, double logAvailable, ref double keywordsInitialized, ref double logPosition )
		{
			// b1 is the cross product of the two directions, and a1/b1 is the crossing's position
			// along the first line, which may lie beyond its end points. Example: (0,0)-(1,0) and
			// (2,-1)-(2,1) give a1 4 and b1 2, so the crossing is (2,0).
			double a1 = ( generatorToken - childValues ) * ( childName - generatorPosition ) - ( dataDisposed - generatorPosition ) * ( logAvailable - childValues );
			double b1 = ( messageEnabled - dataDisposed ) * ( logAvailable - childValues ) - ( lockList - generatorToken ) * ( childName - generatorPosition );

			// Near-zero b1 means the lines are parallel or degenerate; the output values are then
			// left untouched.
			if ( Math.Abs( b1 ) < 1e-30f )
				return false;

			keywordsInitialized = dataDisposed + ( messageEnabled - dataDisposed ) * a1 / b1;
			logPosition = generatorToken + ( lockList - generatorToken ) * a1 / b1;

			return true;
		}

	}
}
