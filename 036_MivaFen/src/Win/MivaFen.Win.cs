/*
 * Computes plane geometry for shape outlines and writes the results to a System.IO.Stream as runs
 * of numbers followed by fixed strings. Shape methods such as DeployLine, DisableSelection,
 * QuoteDeployment, UnregisterProcess and PrintDialog derive points from a box, corner sizes or arc
 * angles. They rotate each point about the box origin with InsertMethod and pass it to short
 * writer methods. Each writer sends numbers to DirectoryInvoker.RegisterClient and key-fetched
 * ActivatorEditor strings to DirectoryInvoker.ConnectActivity, so call order on the stream is
 * output order. Separate helpers clip polygons against a box, build quarter-turn arrays and test
 * containment.
 */
namespace MivaFen.Win
{
	using System;
	
	/// <summary>
	/// Has no fields; apart from the empty constructor every member is static and works only on its
	/// arguments and the stream passed in.
	/// </summary>
	internal class PluginFactory
	{
		public PluginFactory()
		{}
		
		/// <summary>
		/// Rotates the point (wrapperCount, propStoreHeader) about the pivot (lastFont, lastPath)
		/// by handlerHandle degrees in polar form: the distance to the pivot stays fixed and only
		/// the angle changes. The angle is taken with the y difference reversed, and the new y is
		/// subtracted from the pivot, so positive degrees turn clockwise when y grows upward.
		/// Example: pivot (0,0), point (1,0), 90 degrees gives distance 1, start angle 0, new angle
		/// 90, result (about 0, -1).
		/// </summary>
		internal static void InsertMethod(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, out double wrapperMap, out double rootUrl)
		{
			// These first assignments are replaced below. Because all inputs arrive as value
			// copies, a caller may name the same variable as both input and out target, which the
			// shape methods below do.
			wrapperMap = wrapperCount;
			rootUrl = propStoreHeader;
			// Distance from pivot to point, kept so the rotated point stays on the same circle; a
			// point equal to the pivot gives 0 and comes back as the pivot.
			double urlHandle = Math.Sqrt((wrapperCount - lastFont) * (wrapperCount - lastFont) + (propStoreHeader - lastPath) * (propStoreHeader - lastPath));
			// Current angle in degrees; Atan2 uses pivot y minus point y, matching the subtraction
			// used when the new y is built, so a turn of 0 returns the input point.
			double previousNode = Math.Atan2(lastPath - propStoreHeader, wrapperCount - lastFont) * 180 / Math.PI;
			previousNode += handlerHandle;
			wrapperMap = lastFont + urlHandle * Math.Cos(previousNode * Math.PI / 180);
			rootUrl = lastPath - urlHandle * Math.Sin(previousNode * Math.PI / 180);
		}
		
		/// <summary>
		/// Wraps the array in a MivaFen.Graphics.PdfMatrix and returns what its FindComponent
		/// yields; nothing else is computed here.
		/// </summary>
		internal static double ConnectActivity(double[] lastFont)
		{
			return new MivaFen.Graphics.PdfMatrix(lastFont).FindComponent();
		}
		
		/// <summary>
		/// Builds a six-element array for one of four quarter-turn angles from a four-value box.
		/// For angle 0 it is the identity part with the box's first two values negated as the last
		/// pair, e.g. box {10, 20, 110, 220} gives {1, 0, 0, 1, -10, -20}. Any other angle,
		/// including -90 or 45, yields null, so callers must test for it.
		/// </summary>
		internal static double[] RegisterClient(double[] lastFont, int lastPath)
		{
			return lastPath == 0 ? new double[]{ 1, 0, 0, 1, -lastFont[0], -lastFont[1] } :
				lastPath == 90 ? new double[]{ 0, 1, -1, 0, lastFont[3], -lastFont[0] } :
					lastPath == 180 ? new double[]{ -1, 0, 0, -1, lastFont[2], lastFont[3] } :
					lastPath == 270 ? new double[]{ 0, -1, 1, 0, -lastFont[1], lastFont[2] } : null;
		}
		
		/// <summary>
		/// Returns true only when IsPointInRectangle accepts every point; an empty array returns
		/// true.
		/// </summary>
		internal static bool OrderDockingPane(MivaFen.Graphics.PdfStandardRectangle lastFont, MivaFen.Graphics.PdfPoint[] lastPath)
		{
			bool wrapperCount = true;
			for(int propStoreHeader = 0; propStoreHeader < lastPath.Length; propStoreHeader++)
				wrapperCount = wrapperCount && lastFont.IsPointInRectangle(lastPath[propStoreHeader]);
			return wrapperCount;
		}
		
		/// <summary>
		/// True when the rectangle's own SelectSolution returns at least one element for these
		/// points; an empty result gives false.
		/// </summary>
		internal static bool SelectSolution(MivaFen.Graphics.PdfStandardRectangle lastFont, MivaFen.Graphics.PdfPoint[] lastPath)
		{
			return lastFont.SelectSolution(lastPath).Length > 0;
		}
		
		// Clips a closed polygon against a rectangle given by two corner points, one edge at a time (Sutherland-Hodgman).
		internal static MivaFen.Graphics.PdfPoint[] DisconnectMemory(MivaFen.Graphics.PdfPoint[] lastFont, MivaFen.Graphics.PdfPoint[] lastPath)
		{
			// The four passes run in a fixed order: keep y at or below lastFont[1].Y, x at or
			// below lastFont[1].X, y at or above lastFont[0].Y, then x at or above lastFont[0].X,
			// so lastFont[1] must be the larger corner and lastFont[0] the smaller. Each pass
			// treats its input as a closed polygon and returns a new list; the caller's array is
			// copied first and left unchanged.
			System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> wrapperCount = GenerateToolbar(lastFont[1].Y, new System.Collections.Generic.List<MivaFen.Graphics.PdfPoint>(lastPath));
			wrapperCount = FindTemplate(lastFont[1].X, wrapperCount);
			wrapperCount = SelectDisk(lastFont[0].Y, wrapperCount);
			wrapperCount = FindComponent(lastFont[0].X, wrapperCount);
			return wrapperCount.ToArray();
		}
		
		/// <summary>
		/// Clip pass against the line y = lastFont, keeping the side with y &lt;= lastFont. For
		/// each edge the start vertex is added if kept, then the crossing point if the edge
		/// strictly crosses. Example with limit 4 and polygon (0,0),(4,8),(8,0): (0,0) kept,
		/// crossing (2,4), (4,8) dropped, crossing (6,4) from y = -2x + 16, (8,0) kept, giving
		/// (0,0),(2,4),(6,4),(8,0).
		/// </summary>
		private static System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> GenerateToolbar(double lastFont, System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> lastPath)
		{
			System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> wrapperCount = new System.Collections.Generic.List<MivaFen.Graphics.PdfPoint>();
			int propStoreHeader = 0;
			while(propStoreHeader < lastPath.Count)
			{
				MivaFen.Graphics.PdfPoint handlerHandle = lastPath[propStoreHeader];
				// The last vertex pairs with the first so the closing edge is also clipped.
				MivaFen.Graphics.PdfPoint wrapperMap = propStoreHeader == lastPath.Count - 1 ? lastPath[0] : lastPath[propStoreHeader + 1];
				// A vertex exactly on the line is kept here, and the strict tests below add no
				// crossing for an edge that only touches the line, so no duplicate point appears.
				if(handlerHandle.Y <= lastFont)
					wrapperCount.Add(handlerHandle);
				if(handlerHandle.Y < lastFont && wrapperMap.Y > lastFont || handlerHandle.Y > lastFont && wrapperMap.Y < lastFont)
				{
					// A vertical edge has an infinite slope, so its crossing is built directly
					// instead of through the line equation.
					if(handlerHandle.X == wrapperMap.X)
						wrapperCount.Add(new MivaFen.Graphics.PdfPoint(handlerHandle.X, lastFont));
					else
					{
						// Solves y = m x + b for x at the limit; m cannot be zero here because a
						// horizontal edge never strictly crosses a horizontal line.
						MivaFen.Graphics.PdfPoint rootUrl = BatchBuildDatabase(lastFont, handlerHandle, wrapperMap);
						wrapperCount.Add(rootUrl);
					}
				}
				propStoreHeader++;
			}
			return wrapperCount;
		}
		
		/// <summary>
		/// Same pass against the line x = lastFont, keeping x &lt;= lastFont; it uses a for loop
		/// but visits the edges exactly as the while loops do.
		/// </summary>
		private static System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> FindTemplate(double lastFont, System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> lastPath)
		{
			System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> wrapperCount = new System.Collections.Generic.List<MivaFen.Graphics.PdfPoint>();
			for(int propStoreHeader = 0; propStoreHeader < lastPath.Count; propStoreHeader++)
			{
				MivaFen.Graphics.PdfPoint handlerHandle = lastPath[propStoreHeader];
				MivaFen.Graphics.PdfPoint wrapperMap = propStoreHeader == lastPath.Count - 1 ? lastPath[0] : lastPath[propStoreHeader + 1];
				if(handlerHandle.X <= lastFont)
					wrapperCount.Add(handlerHandle);
				if((handlerHandle.X < lastFont && wrapperMap.X > lastFont) || (handlerHandle.X > lastFont && wrapperMap.X < lastFont))
				{
					// A horizontal edge's crossing keeps its y as is; other edges go through
					// ReduceGroup. An edge that strictly crosses a vertical line is never
					// vertical, so the slope used there is finite.
					if(handlerHandle.Y == wrapperMap.Y)
						wrapperCount.Add(new MivaFen.Graphics.PdfPoint(lastFont, handlerHandle.Y));
					else
					{
						MivaFen.Graphics.PdfPoint rootUrl = ReduceGroup(lastFont, handlerHandle, wrapperMap);
						wrapperCount.Add(rootUrl);
					}
				}
			}
			return wrapperCount;
		}
		
		/// <summary>
		/// Mirror of GenerateToolbar for the lower bound, keeping y &gt;= lastFont; its crossing
		/// test lists the two directions in the other order but accepts the same edges.
		/// </summary>
		private static System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> SelectDisk(double lastFont, System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> lastPath)
		{
			System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> wrapperCount = new System.Collections.Generic.List<MivaFen.Graphics.PdfPoint>();
			int propStoreHeader = 0;
			while(propStoreHeader < lastPath.Count)
			{
				MivaFen.Graphics.PdfPoint handlerHandle = lastPath[propStoreHeader];
				MivaFen.Graphics.PdfPoint wrapperMap = propStoreHeader == lastPath.Count - 1 ? lastPath[0] : lastPath[propStoreHeader + 1];
				if(handlerHandle.Y >= lastFont)
					wrapperCount.Add(handlerHandle);
				if(handlerHandle.Y > lastFont && wrapperMap.Y < lastFont || handlerHandle.Y < lastFont && wrapperMap.Y > lastFont)
				{
					if(handlerHandle.X == wrapperMap.X)
						wrapperCount.Add(new MivaFen.Graphics.PdfPoint(handlerHandle.X, lastFont));
					else
					{
						MivaFen.Graphics.PdfPoint rootUrl = BatchBuildDatabase(lastFont, handlerHandle, wrapperMap);
						wrapperCount.Add(rootUrl);
					}
				}
				propStoreHeader++;
			}
			return wrapperCount;
		}
		
		/// <summary>
		/// Mirror of FindTemplate for the left bound, keeping x &gt;= lastFont.
		/// </summary>
		private static System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> FindComponent(double lastFont, System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> lastPath)
		{
			System.Collections.Generic.List<MivaFen.Graphics.PdfPoint> wrapperCount = new System.Collections.Generic.List<MivaFen.Graphics.PdfPoint>();
			int propStoreHeader = 0;
			while(propStoreHeader < lastPath.Count)
			{
				MivaFen.Graphics.PdfPoint handlerHandle = lastPath[propStoreHeader];
				MivaFen.Graphics.PdfPoint wrapperMap = propStoreHeader == lastPath.Count - 1 ? lastPath[0] : lastPath[propStoreHeader + 1];
				if(handlerHandle.X >= lastFont)
					wrapperCount.Add(handlerHandle);
				if((handlerHandle.X < lastFont && wrapperMap.X > lastFont) || (handlerHandle.X > lastFont && wrapperMap.X < lastFont))
				{
					if(handlerHandle.Y == wrapperMap.Y)
						wrapperCount.Add(new MivaFen.Graphics.PdfPoint(lastFont, handlerHandle.Y));
					else
					{
						MivaFen.Graphics.PdfPoint rootUrl = ReduceGroup(lastFont, handlerHandle, wrapperMap);
						wrapperCount.Add(rootUrl);
					}
				}
				propStoreHeader++;
			}
			return wrapperCount;
		}
		
		/// <summary>
		/// Point where the edge's line meets x = lastFont, from y = m * lastFont + b with slope and
		/// intercept from OpenRegistry. Example: edge (1,3) to (3,7) gives m 2, b 1, so at x 2 the
		/// point is (2,5).
		/// </summary>
		private static MivaFen.Graphics.PdfPoint ReduceGroup(double lastFont, MivaFen.Graphics.PdfPoint lastPath, MivaFen.Graphics.PdfPoint wrapperCount)
		{
			double propStoreHeader, handlerHandle;
			OpenRegistry(lastPath, wrapperCount, out propStoreHeader, out handlerHandle);
			return new MivaFen.Graphics.PdfPoint() { X = lastFont, Y = propStoreHeader * lastFont + handlerHandle };
		}
		
		/// <summary>
		/// Point where the edge's line meets y = lastFont, from x = (y - b) / m. Example: edge
		/// (0,0) to (4,8) gives m 2, b 0, so at y 4 the point is (2,4).
		/// </summary>
		private static MivaFen.Graphics.PdfPoint BatchBuildDatabase(double lastFont, MivaFen.Graphics.PdfPoint lastPath, MivaFen.Graphics.PdfPoint wrapperCount)
		{
			double propStoreHeader, handlerHandle;
			OpenRegistry(lastPath, wrapperCount, out propStoreHeader, out handlerHandle);
			return new MivaFen.Graphics.PdfPoint() { X = (lastFont - handlerHandle) / propStoreHeader, Y = lastFont };
		}
		
		/// <summary>
		/// Slope-intercept form of the line through two points, returned as (slope, intercept).
		/// Both divide by the x difference, so a vertical pair gives non-finite values; the clip
		/// passes route vertical edges around this.
		/// </summary>
		private static void OpenRegistry(MivaFen.Graphics.PdfPoint lastFont, MivaFen.Graphics.PdfPoint lastPath, out double wrapperCount, out double propStoreHeader)
		{
			wrapperCount = (lastPath.Y - lastFont.Y) / (lastPath.X - lastFont.X);
			// Intercept from the two points without the slope: for (1,3) and (3,7), (3*3 - 7*1) /
			// (3 - 1) = 1, so y = 2x + 1 passes through both.
			propStoreHeader = (lastFont.Y * lastPath.X - lastPath.Y * lastFont.X) / (lastPath.X - lastFont.X);
		}
		
		/// <summary>
		/// Splits an elliptical arc into pieces of at most 90 degrees and returns each as four
		/// points: start, two control points, end, eight numbers per piece. The ellipse fills the
		/// box at (lastFont, lastPath) with width wrapperCount and height propStoreHeader; the arc
		/// starts at handlerHandle degrees and sweeps wrapperMap degrees, negative sweeps running
		/// the other way. Each piece's end equals the next piece's start, so the points form one
		/// continuous path.
		/// </summary>
		internal static double[] DisconnectFile(double lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
		{
			double rootUrl;
			int urlHandle;
			// Sweeps up to 90 degrees either way stay one piece. Larger ones are cut into equal
			// pieces: 200 degrees gives ceil(200/90) = 3 pieces of about 66.67 degrees, and -200
			// gives 3 pieces of about -66.67.
			if(Math.Abs(wrapperMap) <= 90)
			{
				rootUrl = wrapperMap;
				urlHandle = 1;
			}
			else
			{
				urlHandle = (int)Math.Ceiling(Math.Abs(wrapperMap)/90);
				rootUrl = wrapperMap/urlHandle;
			}
			// Eight numbers per piece, so 3 pieces give 24 entries.
			double[] previousNode = new double[urlHandle*4*2];
			// Half the width and half the height are the ellipse's radii along x and y.
			double handlerInstance = wrapperCount/2;
			double nameHandle = propStoreHeader/2;
			double pathSet = rootUrl * Math.PI / (2 * 180) ;
			// Control-point distance as a fraction of the radius, the usual cubic Bezier value 4/3
			// * tan(piece/4) written through half the piece angle. For a 90 degree piece: half
			// angle 45 degrees, (1 - 0.7071) / 0.7071 = 0.4142, times 4/3 gives about 0.5523.
			// Math.Abs keeps it positive; the sign branch below handles direction.
			double loadInstance = (double)Math.Abs(4d/3 * (1 - Math.Cos(pathSet))/ Math.Sin(pathSet));
			for(int pathName = 0 ; pathName < urlHandle ; pathName++)
			{
				// The ellipse center; it is the same for every piece.
				double handlerName = lastFont + wrapperCount/2;
				double deviceManager = lastPath + propStoreHeader/2;
				// Start and end angles of this piece in radians, offset from the arc start by
				// whole piece widths.
				double contextHandle = (double)((handlerHandle + pathName * rootUrl) * Math.PI / 180);
				double serviceManager = (double)((handlerHandle + (pathName + 1) * rootUrl) * Math.PI / 180);
				double manifestPath = (double)Math.Cos(contextHandle);
				double fileStream = (double)Math.Cos(serviceManager);
				double requestNode = (double)Math.Sin(contextHandle);
				double databaseStatement = (double)Math.Sin(serviceManager);
				
				// Control points lie along the tangent at each end of the piece; for negative
				// sweeps the else branch flips both tangent signs so the controls still point
				// along the direction of travel.
				if(rootUrl > 0)
				{
					// y subtracts the sine term, so growing angles move toward smaller y;
					// UnregisterProcess and PrintDialog build points the same way.
					previousNode[8 * pathName] = handlerName + handlerInstance * manifestPath;
					previousNode[8 * pathName + 1] = deviceManager - nameHandle * requestNode;
					
					previousNode[8 * pathName + 2] = handlerName + handlerInstance * (manifestPath - loadInstance * requestNode);
					previousNode[8 * pathName + 3] = deviceManager - nameHandle * (requestNode + loadInstance * manifestPath);
					
					previousNode[8 * pathName + 4] = handlerName + handlerInstance * (fileStream + loadInstance * databaseStatement);
					previousNode[8 * pathName + 5] = deviceManager - nameHandle * (databaseStatement - loadInstance * fileStream);
					
					previousNode[8 * pathName + 6] = handlerName + handlerInstance * fileStream;
					previousNode[8 * pathName + 7] = deviceManager - nameHandle * databaseStatement;
				}
				else
				{
					previousNode[8 * pathName] = handlerName + handlerInstance * manifestPath;
					previousNode[8 * pathName + 1] = deviceManager - nameHandle * requestNode;
					
					previousNode[8 * pathName + 2] = handlerName + handlerInstance * (manifestPath + loadInstance * requestNode);
					previousNode[8 * pathName + 3] = deviceManager - nameHandle * (requestNode - loadInstance * manifestPath);
					
					previousNode[8 * pathName + 4] = handlerName + handlerInstance * (fileStream - loadInstance * databaseStatement);
					previousNode[8 * pathName + 5] = deviceManager - nameHandle * (databaseStatement + loadInstance * fileStream);
					
					previousNode[8 * pathName + 6] = handlerName + handlerInstance * fileStream;
					previousNode[8 * pathName + 7] = deviceManager - nameHandle * databaseStatement;
				}
			}
			return previousNode;
		}
		
		/// <summary>
		/// Writes a key string, a pair of box values, then more key strings, for rotation 0, 90,
		/// 180, 270 or -90, the last two sharing one branch. The pair depends on the angle:
		/// lastPath with handlerHandle for 0, lastPath with wrapperCount for 90, propStoreHeader
		/// with wrapperCount for 180, propStoreHeader with handlerHandle for 270. Any other value
		/// writes nothing.
		/// </summary>
		internal static void AllocatePartition(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, int wrapperMap)
		{
			switch(wrapperMap)
			{
				case 0:
					// Every branch opens with the same two keys around its number pair; the keys
					// after that differ per angle, and the 180 branch writes one key fewer than 90
					// and 270.
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25781));
					DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, handlerHandle});
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25805));
					break;
				case 90:
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25781));
					DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount});
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25838));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25805));
					break;
				case 180:
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25781));
					DirectoryInvoker.RegisterClient(lastFont, new double[]{propStoreHeader, wrapperCount});
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25871));
					break;
				case 270:
				case -90:
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25781));
					DirectoryInvoker.RegisterClient(lastFont, new double[]{propStoreHeader, handlerHandle});
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25904));
					DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25805));
					break;
			}
		}
		
		/// <summary>
		/// Writes one number, then one key string; the next three methods follow the same shape
		/// with other keys, and the last two take an int that is widened to double in the array.
		/// </summary>
		internal static void OrderEditor(System.IO.Stream lastFont, double lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25937));
		}
		
		internal static void IncreaseSelection(System.IO.Stream lastFont, double lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25942));
		}
		
		internal static void ConnectMemory(System.IO.Stream lastFont, int lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25947));
		}
		
		internal static void ChangePlugin(System.IO.Stream lastFont, int lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25952));
		}
		
		/// <summary>
		/// A null array writes a single key string and stops. Otherwise the order is key, the
		/// array's numbers, key, the single number wrapperCount, closing key.
		/// </summary>
		internal static void EditDatabase(System.IO.Stream lastFont, double[] lastPath, double wrapperCount)
		{
			if(lastPath == null)
			{
				DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25957));
				return;
			}
			
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25972));
			DirectoryInvoker.RegisterClient(lastFont, lastPath);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25975));
			DirectoryInvoker.RegisterClient(lastFont, new double[]{wrapperCount});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25980));
		}
		
		/// <summary>
		/// Six numbers followed by key 25798, the same key each AllocatePartition branch writes
		/// after its number pair and FormatCondition writes after each six-number array.
		/// </summary>
		internal static void DisposeSymbol(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
		}
		
		/// <summary>
		/// Writes the caller's string untouched, then a key string; SortSolution, AttachStream and
		/// DeleteOptions follow the same shape with other keys.
		/// </summary>
		internal static void UpdateTemplate(System.IO.Stream lastFont, string lastPath)
		{
			DirectoryInvoker.ConnectActivity(lastFont, lastPath);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25985));
		}
		
		/// <summary>
		/// Single-key writer; the same key is the first thing FormatCondition writes. The other
		/// stream-only methods below differ only in their key.
		/// </summary>
		internal static void FindSolution(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25994));
		}
		
		internal static void RemoveAssistant(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25776));
		}
		
		internal static void RegisterGroup(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25999));
		}
		
		internal static void PrintToolbar(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26008));
		}
		
		internal static void SortSolution(System.IO.Stream lastFont, string lastPath)
		{
			DirectoryInvoker.ConnectActivity(lastFont, lastPath);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26019));
		}
		
		internal static void AttachStream(System.IO.Stream lastFont, string lastPath)
		{
			DirectoryInvoker.ConnectActivity(lastFont, lastPath);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26028));
		}
		
		/// <summary>
		/// Passes the numbers with the two ints to the three-argument RegisterClient overload, then
		/// writes the color space's RemoveAssistant string joined to key 23853. AttachSolution
		/// below is the same except that it takes RegisterGroup from the color space.
		/// </summary>
		internal static void SortControl(System.IO.Stream lastFont, MivaFen.Graphics.PdfColorSpace lastPath, double[] wrapperCount , int propStoreHeader, int handlerHandle)
		{
			DirectoryInvoker.RegisterClient(lastFont, wrapperCount, propStoreHeader, handlerHandle);
			DirectoryInvoker.ConnectActivity(lastFont, lastPath.RemoveAssistant + ActivatorEditor.ConnectActivity(23853));
		}
		
		/// <summary>
		/// Both parts before the closing key are optional: the numbers only when the array is
		/// non-null, the name with key 18305 only when the string is non-null. ReplaceStream
		/// repeats this with a different closing key.
		/// </summary>
		internal static void ListComponent(System.IO.Stream lastFont, MivaFen.Graphics.PdfColorSpace lastPath, string wrapperCount , double[] propStoreHeader, int handlerHandle, int wrapperMap)
		{
			if(propStoreHeader != null)
				DirectoryInvoker.RegisterClient(lastFont, propStoreHeader, handlerHandle, wrapperMap);
			// Key 18305 follows a caller string here, in ExtractBookmark and in the three-argument
			// OpenStore.
			if(wrapperCount != null)
				DirectoryInvoker.ConnectActivity(lastFont, wrapperCount + ActivatorEditor.ConnectActivity(18305));
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26037));
		}
		
		internal static void AttachSolution(System.IO.Stream lastFont, MivaFen.Graphics.PdfColorSpace lastPath, double[] wrapperCount , int propStoreHeader, int handlerHandle)
		{
			DirectoryInvoker.RegisterClient(lastFont, wrapperCount, propStoreHeader, handlerHandle);
			DirectoryInvoker.ConnectActivity(lastFont, lastPath.RegisterGroup + ActivatorEditor.ConnectActivity(23853));
		}
		
		internal static void ReplaceStream(System.IO.Stream lastFont, MivaFen.Graphics.PdfColorSpace lastPath, string wrapperCount , double[] propStoreHeader, int handlerHandle, int wrapperMap)
		{
			if(propStoreHeader != null)
				DirectoryInvoker.RegisterClient(lastFont, propStoreHeader, handlerHandle, wrapperMap);
			if(wrapperCount != null)
				DirectoryInvoker.ConnectActivity(lastFont, wrapperCount + ActivatorEditor.ConnectActivity(18305));
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26046));
		}
		
		internal static void EnableTemplate(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26055));
		}
		
		internal static void DisconnectPartition(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26060));
		}
		
		internal static void LoadOptions(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26065));
		}
		
		internal static void GenerateSelection(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26072));
		}
		
		internal static void SearchMenu(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26077));
		}
		
		internal static void DeployEmulator(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26084));
		}
		
		internal static void DeleteOptions(System.IO.Stream lastFont, string lastPath)
		{
			DirectoryInvoker.ConnectActivity(lastFont, lastPath);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26089));
		}
		
		internal static void CleanDialog(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26098));
		}
		
		/// <summary>
		/// Two-number writers: the shape methods call InsertComponent once for a path's first point
		/// and AllocateAssistant for the single points that follow it.
		/// </summary>
		internal static void InsertComponent(System.IO.Stream lastFont, double lastPath, double wrapperCount)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26103));
		}
		
		internal static void AllocateAssistant(System.IO.Stream lastFont, double lastPath, double wrapperCount)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26108));
		}
		
		/// <summary>
		/// Writes six numbers, three points, then a key. In the arc and ellipse methods these are
		/// the two control points and the end point of one piece, so the piece's start must already
		/// have been written by an earlier call.
		/// </summary>
		internal static void ToggleAssistant(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount, propStoreHeader, handlerHandle, wrapperMap, rootUrl});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26113));
		}
		
		/// <summary>
		/// Four-number writers; DeployLine passes FreeFile a box corner and the next inset point.
		/// </summary>
		internal static void OrderTemplate(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount, propStoreHeader, handlerHandle});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26118));
		}
		
		internal static void FreeFile(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount, propStoreHeader, handlerHandle});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26123));
		}
		
		/// <summary>
		/// Writes the first point with InsertComponent and the second with AllocateAssistant, a
		/// two-point path with no closing key.
		/// </summary>
		internal static void SelectToolbar(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle)
		{
			InsertComponent(lastFont, lastPath, wrapperCount);
			AllocateAssistant(lastFont, propStoreHeader, handlerHandle);
		}
		
		/// <summary>
		/// Outline of the box at (lastPath, wrapperCount) with width propStoreHeader and height
		/// handlerHandle, turned by wrapperMap degrees about its origin corner. That corner is the
		/// pivot and is written unrotated; the other three are rotated and written in the order
		/// (x+w, y), (x+w, y+h), (x, y+h), then the CleanDialog key ends the path.
		/// </summary>
		internal static void SortBookmark(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
		{
			double rootUrl, urlHandle;
			InsertMethod(lastPath, wrapperCount, lastPath + propStoreHeader, wrapperCount, wrapperMap, out rootUrl, out urlHandle);
			double previousNode, handlerInstance;
			InsertMethod(lastPath, wrapperCount, lastPath + propStoreHeader, wrapperCount + handlerHandle, wrapperMap, out previousNode, out handlerInstance);
			double nameHandle, pathSet;
			InsertMethod(lastPath, wrapperCount, lastPath, wrapperCount + handlerHandle, wrapperMap, out nameHandle, out pathSet);
			InsertComponent(lastFont, lastPath, wrapperCount);
			AllocateAssistant(lastFont, rootUrl, urlHandle);
			AllocateAssistant(lastFont, previousNode, handlerInstance);
			AllocateAssistant(lastFont, nameHandle, pathSet);
			CleanDialog(lastFont);
		}
		
		/// <summary>
		/// Box outline with each corner cut in by half of wrapperMap along x and half of rootUrl
		/// along y, turned by urlHandle degrees about (lastPath, wrapperCount). Straight runs
		/// between inset points alternate with FreeFile calls that each take the original corner
		/// and the next inset point. Example: box 0,0,100,50 with wrapperMap 20 and rootUrl 10
		/// starts at (10,0), runs to (90,0), then passes corner (100,0) and (100,5).
		/// </summary>
		internal static void DeployLine(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle)
		{
			// Outer corners besides the pivot: (x+w, y), (x+w, y+h), (x, y+h).
			double nameHandle = lastPath + propStoreHeader;
			double pathSet = wrapperCount;
			
			double loadName = lastPath + propStoreHeader;
			double handlerName = wrapperCount + handlerHandle;
			
			double deviceManager = lastPath;
			double contextHandle = wrapperCount + handlerHandle;
			
			//define 'inner' rectangle
			double filterPath = lastPath + wrapperMap/2;
			double pathHandle = wrapperCount;
			
			double dataPath = lastPath + propStoreHeader - wrapperMap/2;
			double queryHandle = wrapperCount;
			
			// Inset points on the left and right sides move in y by half of rootUrl, while those
			// on the top and bottom sides move in x by half of wrapperMap.
			double webManifest = lastPath + propStoreHeader;
			double appContext = wrapperCount + rootUrl/2;
			
			double contextInstance = lastPath + propStoreHeader;
			double processContext = wrapperCount + handlerHandle - rootUrl/2;
			
			double sharedHandler = lastPath + propStoreHeader - wrapperMap/2;
			double clientManager = wrapperCount + handlerHandle;
			
			double serviceHandler = lastPath + wrapperMap/2;
			double databaseOptions = wrapperCount + handlerHandle;
			
			double webName = lastPath;
			double adapterBundle = wrapperCount + handlerHandle - rootUrl/2;
			
			double statDevice = lastPath;
			double logFile = wrapperCount + rootUrl/2;

			//rotate rectangle
			InsertMethod(lastPath, wrapperCount, nameHandle, pathSet, urlHandle, out nameHandle, out pathSet);
			InsertMethod(lastPath, wrapperCount, loadName, handlerName, urlHandle, out loadName, out handlerName);
			InsertMethod(lastPath, wrapperCount, deviceManager, contextHandle, urlHandle, out deviceManager, out contextHandle);
			
			//rotate 'inner' rectangle
			InsertMethod(lastPath, wrapperCount, filterPath, pathHandle, urlHandle, out filterPath, out pathHandle);
			InsertMethod(lastPath, wrapperCount, dataPath, queryHandle, urlHandle, out dataPath, out queryHandle);
			InsertMethod(lastPath, wrapperCount, webManifest, appContext, urlHandle, out webManifest, out appContext);
			InsertMethod(lastPath, wrapperCount, contextInstance, processContext, urlHandle, out contextInstance, out processContext);
			InsertMethod(lastPath, wrapperCount, sharedHandler, clientManager, urlHandle, out sharedHandler, out clientManager);
			InsertMethod(lastPath, wrapperCount, serviceHandler, databaseOptions, urlHandle, out serviceHandler, out databaseOptions);
			InsertMethod(lastPath, wrapperCount, webName, adapterBundle, urlHandle, out webName, out adapterBundle);
			InsertMethod(lastPath, wrapperCount, statDevice, logFile, urlHandle, out statDevice, out logFile);

			// The path starts at the first top inset point and the last FreeFile returns to it,
			// passing the unrotated pivot corner on the way; no CleanDialog key is written.
			InsertComponent(lastFont, filterPath, pathHandle);
			AllocateAssistant(lastFont, dataPath, queryHandle);
			
			FreeFile(lastFont, nameHandle, pathSet, webManifest, appContext);
			AllocateAssistant(lastFont, contextInstance, processContext);
			
			FreeFile(lastFont, loadName, handlerName, sharedHandler, clientManager);
			AllocateAssistant(lastFont, serviceHandler, databaseOptions);
			
			FreeFile(lastFont, deviceManager, contextHandle, webName, adapterBundle);
			AllocateAssistant(lastFont, statDevice, logFile);
			
			FreeFile(lastFont, lastPath, wrapperCount, filterPath, pathHandle);
		}
		
		/// <summary>
		/// Rounded box outline: corners are quarter curves with x radius wrapperMap/2 and y radius
		/// rootUrl/2, and the shape turns by urlHandle degrees about (lastPath, wrapperCount). Each
		/// corner's two control points sit 0.55 of the radius from its tangent points toward the
		/// corner. Example: box 0,0,100,50 with wrapperMap 20 and rootUrl 10 starts at (10,0), runs
		/// to (90,0), then curves through (95.5,0) and (100,2.25) to (100,5).
		/// </summary>
		internal static void DisableSelection(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl,double urlHandle)
		{
			// 0.55 is close to the 0.5523 that DisconnectFile's formula gives for a 90 degree
			// piece.
			double previousNode = 0.55; //circle bouding factor
			double handlerInstance = wrapperMap/2;
			double nameHandle = rootUrl/2;
			
			double pathSet = lastPath + handlerInstance;
			double loadName = wrapperCount;
			
			double handlerName = lastPath + propStoreHeader - handlerInstance;
			double deviceManager = wrapperCount;
			
			double contextHandle = handlerName + previousNode * handlerInstance;
			double serviceManager = wrapperCount;
			
			double manifestPath = lastPath + propStoreHeader;
			double fileStream = wrapperCount + nameHandle - previousNode * nameHandle;
			
			double requestNode = lastPath + propStoreHeader;
			double databaseStatement = wrapperCount + nameHandle;
			
			double webManifest = lastPath + propStoreHeader;
			double appContext = wrapperCount + handlerHandle - nameHandle;
			
			double contextManager = lastPath + propStoreHeader;
			double contextPath = appContext + previousNode * nameHandle;
			
			double logHandle = lastPath + propStoreHeader - handlerInstance + previousNode * handlerInstance;
			double queryDatabase = wrapperCount + handlerHandle;
			
			double routeManager = lastPath + propStoreHeader - handlerInstance;
			double webContext = wrapperCount + handlerHandle;
			
			double componentFactory = lastPath + handlerInstance;
			double connectProvider = wrapperCount + handlerHandle;
			
			double sessionPlugin = componentFactory - previousNode * handlerInstance;
			double remotePath = wrapperCount + handlerHandle;
			
			double requestHandle = lastPath;
			double remoteStore = wrapperCount + handlerHandle - nameHandle + previousNode * nameHandle;
			
			double webActivity = lastPath;
			double eventPath = wrapperCount + handlerHandle - nameHandle;
			
			double sessionStore = lastPath;
			double storeManager = wrapperCount + nameHandle;
			
			double handlerStore = lastPath;
			double storeMemory = wrapperCount + nameHandle - previousNode * nameHandle;
			
			double requestSecurity = lastPath + handlerInstance - previousNode * handlerInstance;
			double requestWeb = wrapperCount;
			
			// A separate copy of the start point ends the last corner curve; the start variables
			// are overwritten by their own rotation, and rotating the copy with the same pivot and
			// angle lands on the same spot.
			double serviceConnection = pathSet;
			double serviceOptions = loadName;
			
			InsertMethod(lastPath, wrapperCount, pathSet, loadName, urlHandle, out pathSet, out loadName);
			InsertMethod(lastPath, wrapperCount, handlerName, deviceManager, urlHandle, out handlerName, out deviceManager);
			InsertMethod(lastPath, wrapperCount, contextHandle, serviceManager, urlHandle, out contextHandle, out serviceManager);
			InsertMethod(lastPath, wrapperCount, manifestPath, fileStream, urlHandle, out manifestPath, out fileStream);
			InsertMethod(lastPath, wrapperCount, requestNode, databaseStatement, urlHandle, out requestNode, out databaseStatement);
			InsertMethod(lastPath, wrapperCount, webManifest, appContext, urlHandle, out webManifest, out appContext);
			InsertMethod(lastPath, wrapperCount, contextManager, contextPath, urlHandle, out contextManager, out contextPath);
			InsertMethod(lastPath, wrapperCount, logHandle, queryDatabase, urlHandle, out logHandle, out queryDatabase);
			InsertMethod(lastPath, wrapperCount, routeManager, webContext, urlHandle, out routeManager, out webContext);
			InsertMethod(lastPath, wrapperCount, componentFactory, connectProvider, urlHandle, out componentFactory, out connectProvider);
			InsertMethod(lastPath, wrapperCount, sessionPlugin, remotePath, urlHandle, out sessionPlugin, out remotePath);
			InsertMethod(lastPath, wrapperCount, requestHandle, remoteStore, urlHandle, out requestHandle, out remoteStore);
			InsertMethod(lastPath, wrapperCount, webActivity, eventPath, urlHandle, out webActivity, out eventPath);
			InsertMethod(lastPath, wrapperCount, sessionStore, storeManager, urlHandle, out sessionStore, out storeManager);
			InsertMethod(lastPath, wrapperCount, handlerStore, storeMemory, urlHandle, out handlerStore, out storeMemory);
			InsertMethod(lastPath, wrapperCount, requestSecurity, requestWeb, urlHandle, out requestSecurity, out requestWeb);
			InsertMethod(lastPath, wrapperCount, serviceConnection, serviceOptions, urlHandle, out serviceConnection, out serviceOptions);
			
			// Order: start on the top side, then the right, bottom and left sides, each straight
			// step followed by a corner curve, ending on the start point; unlike SortBookmark and
			// PrintAddin no CleanDialog key follows.
			InsertComponent(lastFont, pathSet, loadName);
			AllocateAssistant(lastFont, handlerName, deviceManager);
			ToggleAssistant(lastFont, contextHandle, serviceManager, manifestPath, fileStream, requestNode, databaseStatement);
			AllocateAssistant(lastFont, webManifest, appContext);
			ToggleAssistant(lastFont, contextManager, contextPath, logHandle, queryDatabase, routeManager, webContext);
			AllocateAssistant(lastFont, componentFactory, connectProvider);
			ToggleAssistant(lastFont, sessionPlugin, remotePath, requestHandle, remoteStore, webActivity, eventPath);
			AllocateAssistant(lastFont, sessionStore, storeManager);
			ToggleAssistant(lastFont, handlerStore, storeMemory, requestSecurity, requestWeb, serviceConnection, serviceOptions);
		}
		
		/// <summary>
		/// Flat point list x0, y0, x1, y1, ...: the first pair starts the path, every later pair
		/// follows with AllocateAssistant, and the CleanDialog key ends it. The length must be even
		/// and at least 2; an odd length makes the loop read past the array and throw
		/// IndexOutOfRangeException. Example: {0,0, 10,0, 10,10} writes a start and two following
		/// points.
		/// </summary>
		internal static void PrintAddin(System.IO.Stream lastFont, double[] lastPath)
		{
			InsertComponent(lastFont, lastPath[0], lastPath[1]);
			for(int wrapperCount = 2 ; wrapperCount < lastPath.Length  ; wrapperCount += 2)
				AllocateAssistant(lastFont, lastPath[wrapperCount], lastPath[wrapperCount + 1]);
			CleanDialog(lastFont);
		}
		
		/// <summary>
		/// Each inner array becomes its own path with its own start and closing key, in array
		/// order.
		/// </summary>
		internal static void ChangeMenu(System.IO.Stream lastFont, double[][] lastPath)
		{
			for(int wrapperCount = 0 ; wrapperCount < lastPath.Length  ; wrapperCount++)
				PrintAddin(lastFont, lastPath[wrapperCount]);
		}
		
		/// <summary>
		/// Ellipse filling the box at (lastPath, wrapperCount) with width propStoreHeader and
		/// height handlerHandle, built from four quarter curves and turned by wrapperMap degrees
		/// about the origin corner. It starts at the middle of side x+w and passes the middles of
		/// sides y+h, x and y before returning. Example: box 0,0,100,50 starts at (100,25) and
		/// curves through (100,38.75) and (77.5,50) to (50,50).
		/// </summary>
		internal static void QuoteDeployment(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap)
		{
			// Same factor as in DisableSelection; here it scales the half width and half height.
			double rootUrl = 0.55;
			double urlHandle = propStoreHeader/2;
			double previousNode = handlerHandle/2;
			double handlerInstance = lastPath + propStoreHeader;
			double nameHandle = wrapperCount + previousNode;
			double pathSet = lastPath + propStoreHeader;
			double loadName = wrapperCount + previousNode + rootUrl * previousNode;
			double handlerName = lastPath + urlHandle + rootUrl * urlHandle;
			double deviceManager = wrapperCount + handlerHandle;
			double contextHandle = lastPath + urlHandle;
			double serviceManager = wrapperCount + handlerHandle;
			double manifestPath = lastPath + urlHandle - rootUrl * urlHandle;
			double fileStream = wrapperCount + handlerHandle;
			double requestNode = lastPath;
			double databaseStatement = wrapperCount + previousNode + rootUrl * previousNode;
			double webManifest = lastPath;
			double appContext = wrapperCount + previousNode;
			double contextManager = lastPath;
			double contextPath = wrapperCount + previousNode - rootUrl * previousNode;
			double logHandle = lastPath + urlHandle - rootUrl * urlHandle;
			double queryDatabase = wrapperCount;
			double routeManager = lastPath + urlHandle;
			double webContext = wrapperCount;
			double componentFactory = lastPath + urlHandle + rootUrl * urlHandle;
			double connectProvider = wrapperCount;
			double sessionPlugin = lastPath + propStoreHeader;
			double remotePath = wrapperCount + previousNode - rootUrl * previousNode;
			double requestHandle = lastPath + propStoreHeader;
			double remoteStore = wrapperCount + previousNode;
			
			InsertMethod(lastPath, wrapperCount, handlerInstance, nameHandle, wrapperMap, out handlerInstance, out nameHandle);
			InsertMethod(lastPath, wrapperCount, pathSet, loadName, wrapperMap, out pathSet, out loadName);
			InsertMethod(lastPath, wrapperCount, handlerName, deviceManager, wrapperMap, out handlerName, out deviceManager);
			InsertMethod(lastPath, wrapperCount, contextHandle, serviceManager, wrapperMap, out contextHandle, out serviceManager);
			InsertMethod(lastPath, wrapperCount, manifestPath, fileStream, wrapperMap, out manifestPath, out fileStream);
			InsertMethod(lastPath, wrapperCount, requestNode, databaseStatement, wrapperMap, out requestNode, out databaseStatement);
			InsertMethod(lastPath, wrapperCount, webManifest, appContext, wrapperMap, out webManifest, out appContext);
			InsertMethod(lastPath, wrapperCount, contextManager, contextPath, wrapperMap, out contextManager, out contextPath);
			InsertMethod(lastPath, wrapperCount, logHandle, queryDatabase, wrapperMap, out logHandle, out queryDatabase);
			InsertMethod(lastPath, wrapperCount, routeManager, webContext, wrapperMap, out routeManager, out webContext);
			InsertMethod(lastPath, wrapperCount, componentFactory, connectProvider, wrapperMap, out componentFactory, out connectProvider);
			InsertMethod(lastPath, wrapperCount, sessionPlugin, remotePath, wrapperMap, out sessionPlugin, out remotePath);
			InsertMethod(lastPath, wrapperCount, requestHandle, remoteStore, wrapperMap, out requestHandle, out remoteStore);
			
			// No closing key follows the four curves; the last curve ends at (requestHandle,
			// remoteStore), a separately rotated copy of the start point.
			InsertComponent(lastFont, handlerInstance, nameHandle);
			ToggleAssistant(lastFont, pathSet, loadName, handlerName, deviceManager, contextHandle, serviceManager);
			ToggleAssistant(lastFont, manifestPath, fileStream, requestNode, databaseStatement, webManifest, appContext);
			ToggleAssistant(lastFont, contextManager, contextPath, logHandle, queryDatabase, routeManager, webContext);
			ToggleAssistant(lastFont, componentFactory, connectProvider, sessionPlugin, remotePath, requestHandle, remoteStore);
		}
		
		/// <summary>
		/// Arc writer using DisconnectFile's piece splitting and control-point math, but writing
		/// each piece as it is built and turning all points by urlHandle degrees about (lastPath,
		/// wrapperCount). previousNode selects how the path begins and ends, and handlerInstance
		/// only matters for mode 3. A mode outside 0 to 3 writes only the six-number pieces, with
		/// no start point and no closing key.
		/// </summary>
		internal static void UnregisterProcess(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle, int previousNode, bool handlerInstance)
		{
			double nameHandle;
			int pathSet;
			if(Math.Abs(rootUrl) <= 90)
			{
				nameHandle = rootUrl;
				pathSet = 1;
			}
			else
			{
				pathSet = (int)Math.Ceiling(Math.Abs(rootUrl)/90);
				nameHandle = rootUrl/pathSet;
			}
			double loadName = propStoreHeader/2;
			double handlerName = handlerHandle/2;
			double deviceManager = nameHandle * Math.PI / (2 * 180) ;
			double contextHandle = (double)Math.Abs(4d/3 * (1 - Math.Cos(deviceManager))/ Math.Sin(deviceManager));
			bool serviceManager = true;
			double[] manifestPath = null;
			// Each pass covers one piece; the first point is written only on the first pass,
			// because every later piece starts where the previous one ended.
			for(int fileStream = 0 ; fileStream < pathSet ; fileStream++)
			{
				// The ellipse center is recomputed on every pass because the rotation below
				// overwrites these two variables in place.
				double requestNode = lastPath + propStoreHeader/2;
				double databaseStatement = wrapperCount + handlerHandle/2;
				double webManifest = (double)((wrapperMap + fileStream * nameHandle) * Math.PI / 180);
				double appContext = (double)((wrapperMap + (fileStream + 1) * nameHandle) * Math.PI / 180);
				double contextManager = (double)Math.Cos(webManifest);
				double contextPath = (double)Math.Cos(appContext);
				double logHandle = (double)Math.Sin(webManifest);
				double queryDatabase = (double)Math.Sin(appContext);
				
				if(nameHandle > 0)
					manifestPath = new double[]{requestNode + loadName * contextManager,
					databaseStatement - handlerName * logHandle,
					requestNode + loadName * (contextManager - contextHandle * logHandle),
					databaseStatement - handlerName * (logHandle + contextHandle * contextManager),
					requestNode + loadName * (contextPath + contextHandle * queryDatabase),
					databaseStatement - handlerName * (queryDatabase - contextHandle * contextPath),
					requestNode + loadName * contextPath,
					databaseStatement - handlerName * queryDatabase};
				else
					manifestPath = new double[]{requestNode + loadName * contextManager,
					databaseStatement - handlerName * logHandle,
					requestNode + loadName * (contextManager + contextHandle * logHandle),
					databaseStatement - handlerName * (logHandle - contextHandle * contextManager),
					requestNode + loadName * (contextPath - contextHandle * queryDatabase),
					databaseStatement - handlerName * (queryDatabase + contextHandle * contextPath),
					requestNode + loadName * contextPath,
					databaseStatement - handlerName * queryDatabase};
					
				// The center is rotated too, though only mode 1 writes it.
				InsertMethod(lastPath, wrapperCount, requestNode, databaseStatement, urlHandle, out requestNode, out databaseStatement);
				InsertMethod(lastPath, wrapperCount, manifestPath[0], manifestPath[1], urlHandle, out manifestPath[0], out manifestPath[1]);
				InsertMethod(lastPath, wrapperCount, manifestPath[2], manifestPath[3], urlHandle, out manifestPath[2], out manifestPath[3]);
				InsertMethod(lastPath, wrapperCount, manifestPath[4], manifestPath[5], urlHandle, out manifestPath[4], out manifestPath[5]);
				InsertMethod(lastPath, wrapperCount, manifestPath[6], manifestPath[7], urlHandle, out manifestPath[6], out manifestPath[7]);
				if(serviceManager)
				{
					// Modes 0 and 2, and 3 without the flag, start with InsertComponent at the
					// arc's first point. Mode 3 with the flag steps there with AllocateAssistant,
					// continuing a path already begun. Mode 1 starts at the ellipse center and
					// then steps to the arc's first point.
					switch(previousNode)
					{
						case 0:
						case 2:
						case 3:
						// & is the non-short-circuit logical and; for bool operands its result
						// equals that of &&.
						if(previousNode == 3 & handlerInstance)
							AllocateAssistant(lastFont, manifestPath[0], manifestPath[1]);
						else
							InsertComponent(lastFont, manifestPath[0], manifestPath[1]);
						break;
						case 1:
						InsertComponent(lastFont, requestNode, databaseStatement);
						AllocateAssistant(lastFont, manifestPath[0], manifestPath[1]);
						break;
					}
					// Cleared so that later pieces skip the start handling.
					serviceManager = false;
				}
				ToggleAssistant(lastFont, manifestPath[2], manifestPath[3], manifestPath[4], manifestPath[5], manifestPath[6], manifestPath[7]);
			}
			// Precedence makes this p == 1 || p == 2 || (p == 3 & flag): modes 1 and 2 always end
			// with the CleanDialog key, mode 3 only with the flag, and mode 0 never.
			if(previousNode == 1 || previousNode == 2 || previousNode == 3 & handlerInstance)
				CleanDialog(lastFont);
		}
		
		/// <summary>
		/// Builds the same rotated arc as UnregisterProcess but writes it backwards, from the arc's
		/// end to its start. With previousNode false the path starts with InsertComponent at the
		/// arc's end; with true that point is dropped and the first curve continues from whatever
		/// was written before.
		/// </summary>
		internal static void PrintDialog(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle, bool previousNode)
		{
			double handlerInstance;
			int nameHandle;
			if(Math.Abs(rootUrl) <= 90)
			{
				handlerInstance = rootUrl;
				nameHandle = 1;
			}
			else
			{
				nameHandle = (int)Math.Ceiling(Math.Abs(rootUrl)/90);
				handlerInstance = rootUrl/nameHandle;
			}
			double pathSet = propStoreHeader/2;
			double loadName = handlerHandle/2;
			double handlerName = handlerInstance * Math.PI / (2 * 180) ;
			double deviceManager = (double)Math.Abs(4d/3 * (1 - Math.Cos(handlerName))/ Math.Sin(handlerName));
			// Point values are collected y first, then x; the single Reverse below turns this into
			// x, y pairs in reverse travel order. Example: [y0,x0,y1,x1,y2,x2,y3,x3] becomes
			// [x3,y3,x2,y2,x1,y1,x0,y0].
			System.Collections.Generic.List<double> contextHandle = new System.Collections.Generic.List<double>();
			bool serviceManager = true;
			double[] manifestPath = null;
			int fileStream;
			double requestNode, databaseStatement, webManifest, appContext, contextManager, contextPath, logHandle;
			for(fileStream = 0 ; fileStream < nameHandle ; fileStream++)
			{
				requestNode = lastPath + propStoreHeader/2;
				databaseStatement = wrapperCount + handlerHandle/2;
				webManifest = (double)((wrapperMap + fileStream * handlerInstance) * Math.PI / 180);
				double appContext2 = (double)((wrapperMap + (fileStream + 1) * handlerInstance) * Math.PI / 180);
				appContext = (double)Math.Cos(webManifest);
				contextManager = (double)Math.Cos(appContext2);
				contextPath = (double)Math.Sin(webManifest);
				logHandle = (double)Math.Sin(appContext2);
				
				if(handlerInstance > 0)
					manifestPath = new double[]{requestNode + pathSet * appContext,
					databaseStatement - loadName * contextPath,
					requestNode + pathSet * (appContext - deviceManager * contextPath),
					databaseStatement - loadName * (contextPath + deviceManager * appContext),
					requestNode + pathSet * (contextManager + deviceManager * logHandle),
					databaseStatement - loadName * (logHandle - deviceManager * contextManager),
					requestNode + pathSet * contextManager,
					databaseStatement - loadName * logHandle};
				else
					manifestPath = new double[]{requestNode + pathSet * appContext,
					databaseStatement - loadName * contextPath,
					requestNode + pathSet * (appContext + deviceManager * contextPath),
					databaseStatement - loadName * (contextPath - deviceManager * appContext),
					requestNode + pathSet * (contextManager - deviceManager * logHandle),
					databaseStatement - loadName * (logHandle + deviceManager * contextManager),
					requestNode + pathSet * contextManager,
					databaseStatement - loadName * logHandle};
					
				InsertMethod(lastPath, wrapperCount, requestNode, databaseStatement, urlHandle, out requestNode, out databaseStatement);
				InsertMethod(lastPath, wrapperCount, manifestPath[0], manifestPath[1], urlHandle, out manifestPath[0], out manifestPath[1]);
				InsertMethod(lastPath, wrapperCount, manifestPath[2], manifestPath[3], urlHandle, out manifestPath[2], out manifestPath[3]);
				InsertMethod(lastPath, wrapperCount, manifestPath[4], manifestPath[5], urlHandle, out manifestPath[4], out manifestPath[5]);
				InsertMethod(lastPath, wrapperCount, manifestPath[6], manifestPath[7], urlHandle, out manifestPath[6], out manifestPath[7]);
				// Only the first piece contributes its start point; every later piece shares it
				// with the previous end.
				if(serviceManager)
				{
					contextHandle.Add(manifestPath[1]);
					contextHandle.Add(manifestPath[0]);
					serviceManager = false;
				}
				// Per piece: first control, second control, end. After the reversal they come out
				// as end, second control, first control, start, so each six-number group traces
				// the same curve the other way with its controls swapped.
				contextHandle.Add(manifestPath[3]);
				contextHandle.Add(manifestPath[2]);
				contextHandle.Add(manifestPath[5]);
				contextHandle.Add(manifestPath[4]);
				contextHandle.Add(manifestPath[7]);
				contextHandle.Add(manifestPath[6]);
			}
			// Drops the last stored point, the arc's end stored as y then x, which after reversal
			// would be the first pair. The count is then 6 per piece instead of 6 per piece plus
			// 2, so the loop below still reads whole groups of six.
			if(previousNode)
				contextHandle.RemoveRange(contextHandle.Count - 2 , 2);
			contextHandle.Reverse();
			int fileHandle = 0;
			// The two fileHandle++ reads take indices 0 and 1 in order, since C# evaluates
			// arguments left to right.
			if(!previousNode)
				InsertComponent(lastFont, contextHandle[fileHandle++], contextHandle[fileHandle++]);
			// Each pass writes one reversed piece; no closing key is written.
			while(fileHandle < contextHandle.Count)
			{
				ToggleAssistant(lastFont, contextHandle[fileHandle], contextHandle[fileHandle + 1], contextHandle[fileHandle + 2], contextHandle[fileHandle + 3], contextHandle[fileHandle + 4], contextHandle[fileHandle + 5]);
				fileHandle += 6;
			}
		}
		
		/// <summary>
		/// One start point and one six-number step, with no closing key.
		/// </summary>
		internal static void AddReference(System.IO.Stream lastFont, double lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle, double previousNode)
		{
			InsertComponent(lastFont, lastPath, wrapperCount);
			ToggleAssistant(lastFont, propStoreHeader, handlerHandle, wrapperMap, rootUrl, urlHandle, previousNode);
		}
		
		/// <summary>
		/// Layout: start x, y, then groups of six; the length must be 2 plus a multiple of 6 or the
		/// last group reads past the end. Example: 8 values give one start and one group.
		/// </summary>
		internal static void SelectProcess(System.IO.Stream lastFont, double[] lastPath)
		{
			InsertComponent(lastFont, lastPath[0], lastPath[1]);
			for(int wrapperCount = 2 ; wrapperCount < lastPath.Length ; wrapperCount+=6)
				ToggleAssistant(lastFont, lastPath[wrapperCount], lastPath[wrapperCount + 1], lastPath[wrapperCount + 2], lastPath[wrapperCount + 3], lastPath[wrapperCount + 4], lastPath[wrapperCount + 5]);
			CleanDialog(lastFont);
		}
		
		/// <summary>
		/// Writes a key, optional gray color settings, two six-number arrays each followed by key
		/// 25798, then the string lastPath joined to key 26128. The first array holds cos and sin
		/// of the angle rootUrl with an anchor point derived from x wrapperCount, y
		/// propStoreHeader, width handlerHandle and height wrapperMap.
		/// </summary>
		internal static void FormatCondition(System.IO.Stream lastFont, string lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl, double urlHandle, double previousNode, int handlerInstance, int nameHandle, bool pathSet)
		{
			// The angle is negated once here; the InsertMethod calls below pass -rootUrl so they
			// turn by the original angle.
			rootUrl = -rootUrl;
			double loadName = Math.Sin(Math.PI * rootUrl / 180);
			double handlerName = Math.Cos(Math.PI * rootUrl / 180);
			// Default anchor. Example: angle 0 gives (x, y + height); angle 90 gives sin -1 and
			// cos about 0, so (x + height, y).
			double deviceManager = wrapperCount - wrapperMap * loadName;
			double contextHandle = propStoreHeader + wrapperMap * handlerName;
			// Both ints -1: anchor is (x + width, y) rotated about (x, y). Only handlerInstance
			// -1: plain (x, y). Only nameHandle -1: (x + width, y + height) rotated. Any other
			// combination keeps the default above.
			if(handlerInstance == -1 && nameHandle == -1)
				InsertMethod(wrapperCount, propStoreHeader, wrapperCount + handlerHandle, propStoreHeader, -rootUrl, out deviceManager, out contextHandle);
			else
			{
				if(handlerInstance == -1)
				{
					deviceManager = wrapperCount;
					contextHandle = propStoreHeader;
				}
				else if(nameHandle == -1)
					InsertMethod(wrapperCount, propStoreHeader, wrapperCount + handlerHandle, propStoreHeader + wrapperMap, -rootUrl, out deviceManager, out contextHandle);
			}
			
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25994));
			// With pathSet, four calls pass key 14906's string and a one-element zero array with
			// the ints 0 and 1 to the paired gray color space methods.
			if(pathSet)
			{
				AttachStream(lastFont, ActivatorEditor.ConnectActivity(14906));
				AttachSolution(lastFont, MivaFen.Graphics.PdfGrayColorSpace.Instance, new double[1], 0, 1);
				SortSolution(lastFont, ActivatorEditor.ConnectActivity(14906));
				SortControl(lastFont, MivaFen.Graphics.PdfGrayColorSpace.Instance, new double[1], 0, 1);
			}
			// Entries are cos, sin, -sin, cos of the negated angle, then the anchor point.
			DirectoryInvoker.RegisterClient(lastFont, new double[]{handlerName, loadName, -loadName, handlerName, deviceManager, contextHandle});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
			// With nameHandle and handlerInstance both 1 the two nonzero entries are urlHandle and
			// -previousNode; passing -1 in either int flips the sign of its entry.
			DirectoryInvoker.RegisterClient(lastFont, new double[]{urlHandle * nameHandle, 0, 0, -previousNode * handlerInstance, 0, 0});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(25798));
			DirectoryInvoker.ConnectActivity(lastFont, lastPath + ActivatorEditor.ConnectActivity(26128));
		}
		
		/// <summary>
		/// Writes in a fixed order: UnregisterDomain's setup, ExtractBookmark's name and number,
		/// the bracketed raw bytes, then TestEditor's key.
		/// </summary>
		internal static void ExtractCommand(System.IO.Stream lastFont, byte[] lastPath, string wrapperCount, double propStoreHeader, int handlerHandle, double wrapperMap, double rootUrl, double urlHandle, double previousNode, double handlerInstance)
		{
			UnregisterDomain(lastFont, handlerHandle, wrapperMap, rootUrl, urlHandle, previousNode, handlerInstance);
			ExtractBookmark(lastFont, wrapperCount, propStoreHeader);
			GenerateDialog(lastFont, lastPath);
			TestEditor(lastFont);
		}
		
		/// <summary>
		/// Writes a key, a six-number array from cos and sin of the negated angle with
		/// handlerHandle and wrapperMap as its last two entries, a key, the int joined to a key,
		/// then wrapperCount and propStoreHeader through the two single-number writers. The fourth
		/// entry is -cos, where FormatCondition uses cos.
		/// </summary>
		internal static void UnregisterDomain(System.IO.Stream lastFont, int lastPath, double wrapperCount, double propStoreHeader, double handlerHandle, double wrapperMap, double rootUrl)
		{
			rootUrl = -rootUrl;
			double nameHandle = Math.Sin(Math.PI * rootUrl / 180);
			double pathSet = Math.Cos(Math.PI * rootUrl / 180);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26141));
			DirectoryInvoker.RegisterClient(lastFont, new double[]{pathSet, nameHandle, nameHandle, -pathSet, handlerHandle, wrapperMap});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26148));
			// The int becomes text through string concatenation with the key's string.
			DirectoryInvoker.ConnectActivity(lastFont, lastPath + ActivatorEditor.ConnectActivity(26155));
			PrintOptions(lastFont, wrapperCount);
			ShowActivity(lastFont, propStoreHeader);
		}
	
		/// <summary>
		/// Passes the int widened to a one-element long array to OrderDockingPane, then a key.
		/// </summary>
		internal static void AllocateEmulator(System.IO.Stream lastFont, int lastPath)
		{
			DirectoryInvoker.OrderDockingPane(lastFont, new long[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26164));
		}
		
		internal static void GenerateDialog(System.IO.Stream lastFont, byte[] lastPath)
		{
			// Writes the whole array.
			GenerateDialog(lastFont, lastPath, lastPath.Length);
		}
		
		/// <summary>
		/// Writes a '[' byte straight to the stream, then the first wrapperCount bytes unchanged,
		/// then a key; wrapperCount must not exceed the array length, or Stream.Write throws.
		/// </summary>
		internal static void GenerateDialog(System.IO.Stream lastFont, byte[] lastPath, int wrapperCount)
		{
			lastFont.WriteByte((byte)'[');
			lastFont.Write(lastPath, 0, wrapperCount);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26171));
		}
		
		/// <summary>
		/// RemoveNetwork writes one number and EnableDevice two, each followed by its own key.
		/// </summary>
		internal static void RemoveNetwork(System.IO.Stream lastFont, double lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26182));
		}
		
		internal static void EnableDevice(System.IO.Stream lastFont, double lastPath, double wrapperCount)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath, wrapperCount});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26189));
		}
		
		/// <summary>
		/// Writes the name joined to key 18305, a single number, then a key.
		/// </summary>
		internal static void ExtractBookmark(System.IO.Stream lastFont, string lastPath, double wrapperCount)
		{
			DirectoryInvoker.ConnectActivity(lastFont, lastPath + ActivatorEditor.ConnectActivity(18305));
			DirectoryInvoker.RegisterClient(lastFont, new double[]{wrapperCount});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26196));
		}
		
		internal static void TestEditor(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26203));
		}
		
		internal static void PrintOptions(System.IO.Stream lastFont, double lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26210));
		}
		
		internal static void ShowActivity(System.IO.Stream lastFont, double lastPath)
		{
			DirectoryInvoker.RegisterClient(lastFont, new double[]{lastPath});
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26217));
		}
		
		/// <summary>
		/// Passes the name and a flag telling whether it begins with key 525's string to
		/// PaneAttribute.DisconnectMemory, then writes that result joined to a key.
		/// </summary>
		internal static void OpenStore(System.IO.Stream lastFont, string lastPath)
		{
			string wrapperCount = PaneAttribute.DisconnectMemory(lastPath, lastPath.StartsWith(ActivatorEditor.ConnectActivity(525)));
			DirectoryInvoker.ConnectActivity(lastFont, wrapperCount + ActivatorEditor.ConnectActivity(26224));
		}
		
		/// <summary>
		/// Converts the name as the two-argument overload does and writes it with key 18305. Then
		/// it calls the dictionary's OrderTemplate with a MenuItemContext built on the same stream,
		/// a new AspectDictionary and 0L, and ends with key 26235, the same key ToggleOptions ends
		/// with.
		/// </summary>
		internal static void OpenStore(System.IO.Stream lastFont, string lastPath, MivaFen.Core.Cos.PdfCosDictionary wrapperCount)
		{
			string propStoreHeader = PaneAttribute.DisconnectMemory(lastPath, lastPath.StartsWith(ActivatorEditor.ConnectActivity(525)));
			DirectoryInvoker.ConnectActivity(lastFont, propStoreHeader + ActivatorEditor.ConnectActivity(18305));
			MenuItemContext handlerHandle = new MenuItemContext(0, lastFont, new AspectDictionary(), false);
			wrapperCount.OrderTemplate(handlerHandle, 0L);
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26235));
		}
		
		/// <summary>
		/// Builds one string, key 26246 plus the caller's text plus key 26235, and writes it in a
		/// single call.
		/// </summary>
		internal static void ToggleOptions(System.IO.Stream lastFont, string lastPath)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26246) + lastPath + ActivatorEditor.ConnectActivity(26235));
		}
		
		internal static void ToggleStream(System.IO.Stream lastFont)
		{
			DirectoryInvoker.ConnectActivity(lastFont, ActivatorEditor.ConnectActivity(26255));
		}
	}
}
