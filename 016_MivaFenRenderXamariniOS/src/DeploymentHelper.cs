/*
 * Turns graphic paths into a flat list of VectorTable vertices, each tagged with a command, and
 * lets a caller read them back. RemoveDevice and CloseMemory walk a GraphicPath's operator and
 * point arrays, with and without a PdfMatrix transform; lines become single vertices, and curves
 * are handed to ActivatorTree with tolerance previousMessage and split into vertices by
 * SplitToolbar. Vertices are built by TextFileStream.ViewProject and kept in queryCache.
 * NavigateView(ref, ref) reads them in order from cursor colorMap, which TestTreeNode sets.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeploymentHelper : Builder
	{
		private TextFileStream keywordsMap;

		/// <summary>
		/// Tolerance passed to every ActivatorTree; ConnectCondition replaces it.
		/// </summary>
		private double previousMessage;

		internal List<VectorTable> queryCache;

		/// <summary>
		/// Read cursor for NavigateView(ref, ref); TestTreeNode sets it.
		/// </summary>
		private int colorMap;

		internal DeploymentHelper(double messageHandle, TextFileStream idLength)
		{
			this.queryCache = new List<VectorTable>();
			this.previousMessage = messageHandle;
			this.keywordsMap = idLength;
		}

		/// <summary>
		/// Copies a vertex's coordinates out and returns its command.
		/// </summary>
		private int NavigateView(int messageHandle, ref double idLength, ref double fontPosition)
		{
			idLength = this.queryCache[messageHandle].idLength;
			fontPosition = this.queryCache[messageHandle].fontPosition;
			return this.queryCache[messageHandle].messageHandle;
		}

		private int JoinContext(int messageHandle)
		{
			return this.queryCache[messageHandle].messageHandle;
		}

		private int UncheckPane(int messageHandle)
		{
			// Returns only bit 128 of the vertex's command, or 0.
			return this.queryCache[messageHandle].messageHandle & 128;
		}

		/// <summary>
		/// Empties the vertex list but leaves the read cursor as it is, so TestTreeNode is needed
		/// to restart reading.
		/// </summary>
		internal void ConnectCondition(double messageHandle)
		{
			this.queryCache.Clear();
			this.previousMessage = messageHandle;
		}

		/// <summary>
		/// Returns 0 once the cursor passes the last vertex, otherwise the vertex's command,
		/// advancing the cursor.
		/// </summary>
		internal override int NavigateView(ref double messageHandle, ref double idLength)
		{
			if (this.colorMap >= this.queryCache.Count)
			{
				return 0;
			}
			return this.NavigateView(this.colorMap++, ref messageHandle, ref idLength);
		}

		/// <summary>
		/// Reads the second-to-last vertex; returns 0 when there are fewer than two.
		/// </summary>
		internal int InsertPartition(ref double messageHandle, ref double idLength)
		{
			if (this.queryCache.Count > 1)
			{
				return this.NavigateView(this.queryCache.Count - 2, ref messageHandle, ref idLength);
			}
			return 0;
		}

		internal int DeletePackage(ref double messageHandle, ref double idLength)
		{
			if (this.queryCache.Count > 0)
			{
				return this.NavigateView(this.queryCache.Count - 1, ref messageHandle, ref idLength);
			}
			return 0;
		}

		internal void OrderAction(double messageHandle, double idLength, int fontPosition)
		{
			this.queryCache.Add(this.keywordsMap.ViewProject(messageHandle, idLength, fontPosition));
		}

		internal void UncheckDirectory(double messageHandle, double idLength)
		{
			this.OrderAction(messageHandle, idLength, 1);
		}

		internal void NavigateForm(double messageHandle, double idLength)
		{
			this.OrderAction(messageHandle, idLength, 2);
		}

		internal override void TestTreeNode(int messageHandle)
		{
			this.colorMap = messageHandle;
		}

		/// <summary>
		/// Flattens one curve: SortProcess prepares it, and QuoteSymbol then yields points until
		/// ClientResolver.ConnectCondition accepts the returned command.
		/// </summary>
		private void SplitToolbar(ActivatorTree messageHandle, int idLength = 0, bool fontPosition = true)
		{
			double x = 0.0;
			double y = 0.0;
			int segment;
			int flags = 0;
			messageHandle.SortProcess();
			while (!ClientResolver.ConnectCondition(segment = messageHandle.QuoteSymbol(ref x, ref y, ref flags)))
			{
				// When vertices already exist and the flag is set, a command that InsertPartition
				// accepts is replaced by 2 plus the flags, so the curve continues from the current
				// point.
				if (ClientResolver.InsertPartition(segment) && fontPosition && this.queryCache.Count > 0)
				{
					segment = 2 | flags;
				}
				this.OrderAction(x, y, segment | flags);
			}
		}

		/// <summary>
		/// Appends a command-79 vertex at (0,0) only if the last vertex's command passes
		/// ClientResolver.JoinContext; an empty list gets nothing.
		/// </summary>
		internal void GenerateActivity()
		{
			if (this.queryCache.Count > 0 && ClientResolver.JoinContext(this.JoinContext(this.queryCache.Count - 1)))
			{
				this.OrderAction(0.0, 0.0, 79);
			}
		}

		internal void RemoveDevice(GraphicPath messageHandle, PdfMatrix idLength, bool fontPosition, ImageLoader previousCancel)
		{
			double x = 0.0;
			double y = 0.0;
			double x1, y1, x2, y2, x3, y3;
			// Points are consumed in order: two per operator 0 and 1, six for operator 2, four for
			// operators 3 and 4, none for operator 5.
			int pointsStart = messageHandle.PointsStart;
			for (int i = messageHandle.OperatorsStart; i < messageHandle.OperatorsStart + messageHandle.OperatorsCount; i++)
			{
				switch (messageHandle.Operators[i])
				{
				case 0:
					x = messageHandle.Points[pointsStart++];
					y = messageHandle.Points[pointsStart++];
					// The current point x, y is kept in transformed coordinates, since later
					// curves start from it.
					idLength.TransformPoint(ref x, ref y);
					this.UncheckDirectory(x, y);
					break;
				case 1:
					x = messageHandle.Points[pointsStart++];
					y = messageHandle.Points[pointsStart++];
					idLength.TransformPoint(ref x, ref y);
					this.NavigateForm(x, y);
					break;
				case 2:
				{
					x1 = messageHandle.Points[pointsStart++];
					y1 = messageHandle.Points[pointsStart++];
					x2 = messageHandle.Points[pointsStart++];
					y2 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					idLength.TransformPoint(ref x1, ref y1);
					idLength.TransformPoint(ref x2, ref y2);
					idLength.TransformPoint(ref x3, ref y3);
					ActivatorTree curve = new ActivatorTree(x, y, x1, y1, x2, y2, x3, y3, this.previousMessage, previousCancel);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 3:
				{
					x2 = messageHandle.Points[pointsStart++];
					y2 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					idLength.TransformPoint(ref x2, ref y2);
					idLength.TransformPoint(ref x3, ref y3);
					// Operator 3 reuses the current point as the first control point.
					ActivatorTree curve = new ActivatorTree(x, y, x, y, x2, y2, x3, y3, this.previousMessage, previousCancel);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					x1 = messageHandle.Points[pointsStart++];
					y1 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					idLength.TransformPoint(ref x1, ref y1);
					idLength.TransformPoint(ref x3, ref y3);
					// Operator 4 repeats its end point as the second control point.
					ActivatorTree curve = new ActivatorTree(x, y, x1, y1, x3, y3, x3, y3, this.previousMessage, previousCancel);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 5:
					this.GenerateActivity();
					break;
				}
			}
			// The flag appends the same closing vertex as operator 5 after the last operator.
			if (fontPosition)
			{
				this.GenerateActivity();
			}
		}

		/// <summary>
		/// Same walk as RemoveDevice, but uses the points untransformed.
		/// </summary>
		internal void CloseMemory(GraphicPath messageHandle, bool idLength, ImageLoader fontPosition)
		{
			double x = 0.0;
			double y = 0.0;
			double x1, y1, x2, y2, x3, y3;
			int pointsStart = messageHandle.PointsStart;
			for (int i = messageHandle.OperatorsStart; i < messageHandle.OperatorsStart + messageHandle.OperatorsCount; i++)
			{
				switch (messageHandle.Operators[i])
				{
				case 0:
					x = messageHandle.Points[pointsStart++];
					y = messageHandle.Points[pointsStart++];
					this.UncheckDirectory(x, y);
					break;
				case 1:
					x = messageHandle.Points[pointsStart++];
					y = messageHandle.Points[pointsStart++];
					this.NavigateForm(x, y);
					break;
				case 2:
				{
					x1 = messageHandle.Points[pointsStart++];
					y1 = messageHandle.Points[pointsStart++];
					x2 = messageHandle.Points[pointsStart++];
					y2 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					ActivatorTree curve = new ActivatorTree(x, y, x1, y1, x2, y2, x3, y3, this.previousMessage, fontPosition);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 3:
				{
					x2 = messageHandle.Points[pointsStart++];
					y2 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					ActivatorTree curve = new ActivatorTree(x, y, x, y, x2, y2, x3, y3, this.previousMessage, fontPosition);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 4:
				{
					x1 = messageHandle.Points[pointsStart++];
					y1 = messageHandle.Points[pointsStart++];
					x3 = messageHandle.Points[pointsStart++];
					y3 = messageHandle.Points[pointsStart++];
					ActivatorTree curve = new ActivatorTree(x, y, x1, y1, x3, y3, x3, y3, this.previousMessage, fontPosition);
					this.SplitToolbar(curve, 0, true);
					x = x3;
					y = y3;
					break;
				}
				case 5:
					this.GenerateActivity();
					break;
				}
			}
			// The flag appends the same closing vertex as operator 5 after the last operator.
			if (idLength)
			{
				this.GenerateActivity();
			}
		}
	}
}
