/*
 * Resize-handle logic for a rectangle. Eight single-bit flags in lastTimer choose which handles
 * exist. RemoveComponent computes each handle's square, CheckContext hit-tests a point against the
 * enabled handles, and FindDirectory draws the shape and its handles through the overridable
 * NavigateToolbox methods. OrderDirectory picks a subclass from a ResizeHandleStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MivaFen.View.Win
{
	internal class NodeHelper
	{
		/// <summary>
		/// Used as the handle square's side length in RemoveComponent.
		/// </summary>
		internal const int nodeDisposed = 12;

		internal const int rootVariable = 128;

		internal const int lockEnabled = 64;

		internal const int nextLog = 32;

		internal const int childGenerator = 16;

		internal const int variableCount = 8;

		internal const int captionCache = 4;

		internal const int firstFont = 2;

		internal const int logCollection = 1;

		/// <summary>
		/// Equals all eight single-bit flags OR-ed together (128+64+32+16+8+4+2+1).
		/// </summary>
		internal const int lineDisposed = 255;


		protected int lastTimer;

		/// <summary>
		/// Set to 6, half the handle size. Subtracting it centres a 12-pixel handle on the midpoint
		/// of an edge. FindDirectory also uses it to inflate the bounds.
		/// </summary>
		protected int generator;

		protected int rootContainer;


		/// <summary>
		/// 
		/// </summary>
		/// <param name="flags"></param>
		/// <param name="size"></param>
		internal NodeHelper(int flags, int size)
		{
			this.lastTimer = flags;
			this.rootContainer = size;
			this.generator = 6;
		}


		/// <summary>
		/// Holds the raw flag word. Each boolean property below tests exactly one of its bits.
		/// </summary>
		internal int SavePage
		{
			get { return this.lastTimer; }
			set { this.lastTimer = value; }
		}

		internal bool TestDeployment
		{
			get { return ((this.lastTimer & NodeHelper.rootVariable) == NodeHelper.rootVariable); }
		}

		internal bool RemoveTeltanex
		{
			get { return ((this.lastTimer & NodeHelper.lockEnabled) == NodeHelper.lockEnabled); }
		}

		internal bool DetachCondition
		{
			get { return ((this.lastTimer & NodeHelper.nextLog) == NodeHelper.nextLog); }
		}

		internal bool UnregisterEditor
		{
			get { return ((this.lastTimer & NodeHelper.childGenerator) == NodeHelper.childGenerator); }
		}

		internal bool ShowTextFile
		{
			get { return ((this.lastTimer & NodeHelper.variableCount) == NodeHelper.variableCount); }
		}

		internal bool ChangeImage
		{
			get { return ((this.lastTimer & NodeHelper.captionCache) == NodeHelper.captionCache); }
		}

		internal bool LoadDomain
		{
			get { return ((this.lastTimer & NodeHelper.firstFont) == NodeHelper.firstFont); }
		}

		internal bool ResolveResource
		{
			get { return ((this.lastTimer & NodeHelper.logCollection) == NodeHelper.logCollection); }
		}


		/// <param name="appearance"></param>
		internal System.Drawing.SolidBrush ClearAspect(PathVisualAppearance appearance)
		{
			// Every path returns a newly created brush, so the caller owns it and must dispose it,
			// as FindDirectory does.
			System.Drawing.SolidBrush controlBrush = appearance.Fill;
			if (controlBrush != null)
			{
				// The fill colour is rebuilt with full alpha, so a transparent fill still yields
				// an opaque handle brush.
				controlBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(controlBrush.Color.R, controlBrush.Color.G, controlBrush.Color.B));
			}

			if (appearance.Outline != null)
			{
				System.Drawing.Color outlineColor = appearance.Outline.Color;
				double level = 0.25098039215686274;
				double inverseLevel = 1 - level;
				// The outline colour is blended toward white, with the outline weighted about
				// 0.25. A black outline gives roughly 191 per channel. The cast truncates the
				// result. When an outline exists, this colour replaces the fill-based one.
				byte red = (byte)((255 * inverseLevel) + (outlineColor.R * level));
				byte green = (byte)((255 * inverseLevel) + (outlineColor.G * level));
				byte blue = (byte)((255 * inverseLevel) + (outlineColor.B * level));
				controlBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(red, green, blue));
			}

			if (controlBrush == null)
			{
				controlBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
			}

			return controlBrush;
		}

		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="bounds"></param>
		internal virtual CommandSet CheckContext(int x, int y, Rectangle bounds)
		{
			CommandSet[] directions = new CommandSet[] { CommandSet.firstFont, CommandSet.variableCount, CommandSet.logCollection, CommandSet.childGenerator, CommandSet.lastTimer, CommandSet.captionCache, CommandSet.lineDisposed, CommandSet.nextLog };
			List<Rectangle[]> handleGroups = new List<Rectangle[]>();
			List<int> directionIndices = new List<int>();
			// Ends up holding the last group computed, or stays null when no flag is set.
			Rectangle[] handles = null;

			if (this.TestDeployment)
			{
				handles = this.RemoveComponent(bounds, CommandSet.firstFont);
				handleGroups.Add(handles);
				directionIndices.Add(0);
			}

			if (this.RemoveTeltanex)
			{
				handles = this.RemoveComponent(bounds, CommandSet.variableCount);
				handleGroups.Add(handles);
				directionIndices.Add(1);
			}

			if (this.DetachCondition)
			{
				handles = this.RemoveComponent(bounds, CommandSet.logCollection);
				handleGroups.Add(handles);
				directionIndices.Add(2);
			}

			if (this.UnregisterEditor)
			{
				handles = this.RemoveComponent(bounds, CommandSet.childGenerator);
				handleGroups.Add(handles);
				directionIndices.Add(3);
			}

			if (this.ShowTextFile)
			{
				handles = this.RemoveComponent(bounds, CommandSet.lastTimer);
				handleGroups.Add(handles);
				directionIndices.Add(4);
			}

			if (this.ChangeImage)
			{
				handles = this.RemoveComponent(bounds, CommandSet.captionCache);
				handleGroups.Add(handles);
				directionIndices.Add(5);
			}

			if (this.LoadDomain)
			{
				handles = this.RemoveComponent(bounds, CommandSet.lineDisposed);
				handleGroups.Add(handles);
				directionIndices.Add(6);
			}

			if (this.ResolveResource)
			{
				handles = this.RemoveComponent(bounds, CommandSet.nextLog);
				handleGroups.Add(handles);
				directionIndices.Add(7);
			}

			// Groups are tested in flag order, from the top-left bit down to the left-middle bit.
			// The first handle containing the point decides the result. Returns nodeDisposed when
			// no flag is set or the point misses every handle.
			if (handles != null)
			{
				for (int i = 0; i < handleGroups.Count; i++)
				{
					handles = handleGroups[i];
					for (int j = 0; j < handles.Length; j++)
					{
						if (handles[j].Contains(x, y))
						{
							// directionIndices maps each stored group back to its slot in
							// directions, because groups are only added for flags that are set.
							return directions[directionIndices[i]];
						}
					}
				}
			}

			return CommandSet.nodeDisposed;
		}

		/// <param name="bounds"></param>
		/// <param name="direction"></param>
		internal virtual Rectangle[] RemoveComponent(Rectangle bounds, CommandSet direction)
		{
			// Example with bounds at (100,50) and size 40x20: top-left gives (88,38,12,12),
			// top-middle gives (114,38,12,12), and right-middle gives (140,54,12,12).
			int size = NodeHelper.nodeDisposed;
			Rectangle[] handles = new Rectangle[1];

			switch (direction)
			{
				case CommandSet.firstFont:
					{
						handles[0] = new Rectangle(bounds.X - size, bounds.Y - size, size, size);
						break;
					}
				case CommandSet.variableCount:
					{
						// X + Width/2 - 6 centres the square horizontally, so with a width of 40
						// at X = 100 the handle spans 114 to 126.
						handles[0] = new Rectangle(bounds.X + (bounds.Width / 2) - this.generator, bounds.Y - size, size, size);
						break;
					}
				case CommandSet.logCollection:
					{
						handles[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y - size, size, size);
						break;
					}
				case CommandSet.childGenerator:
					{
						handles[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + (bounds.Height / 2) - this.generator, size, size);
						break;
					}
				case CommandSet.lastTimer:
					{
						handles[0] = new Rectangle(bounds.X + bounds.Width, bounds.Y + bounds.Height, size, size);
						break;
					}
				case CommandSet.captionCache:
					{
						handles[0] = new Rectangle(bounds.X + (bounds.Width / 2) - this.generator, bounds.Y + bounds.Height, size, size);
						break;
					}
				case CommandSet.lineDisposed:
					{
						handles[0] = new Rectangle(bounds.X - size, bounds.Y + bounds.Height, size, size);
						break;
					}
				case CommandSet.nextLog:
					{
						handles[0] = new Rectangle(bounds.X - size, bounds.Y + (bounds.Height / 2) - this.generator, size, size);
						break;
					}
			}

			// A direction not matched by the switch leaves the single element as an empty
			// Rectangle.
			return handles;
		}

		/// <param name="graphics"></param>
		/// <param name="bounds"></param>
		/// <param name="appearance"></param>
		internal virtual void FindDirectory(Graphics graphics, Rectangle bounds, PathVisualAppearance appearance)
		{
			// Any non-zero flag word means the shape is drawn enlarged by generator on every side,
			// with handles around it.
			if (this.lastTimer != 0)
			{
				bounds.Inflate(this.generator, this.generator);
				if (appearance.Fill != null)
				{
					graphics.FillRectangle(appearance.Fill, bounds);
				}

				if (appearance.Outline != null)
				{
					graphics.DrawRectangle(appearance.Outline, bounds);
				}

				// Shrinks the bounds back to the original so the handles are placed around the
				// unenlarged rectangle.
				bounds.Inflate(-this.generator, -this.generator);

				Rectangle[] handles = null;
				using (System.Drawing.SolidBrush controlBrush = ClearAspect(appearance))
				{
					// The handle brush is exposed through appearance.ExitGroup only while the
					// handles are drawn. It is cleared before the using block disposes the brush.
					appearance.ExitGroup = controlBrush;
					if (this.TestDeployment)
					{
						handles = this.RemoveComponent(bounds, CommandSet.firstFont);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.RemoveTeltanex)
					{
						handles = this.RemoveComponent(bounds, CommandSet.variableCount);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.DetachCondition)
					{
						handles = this.RemoveComponent(bounds, CommandSet.logCollection);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.UnregisterEditor)
					{
						handles = this.RemoveComponent(bounds, CommandSet.childGenerator);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.ShowTextFile)
					{
						handles = this.RemoveComponent(bounds, CommandSet.lastTimer);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.ChangeImage)
					{
						handles = this.RemoveComponent(bounds, CommandSet.captionCache);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.LoadDomain)
					{
						handles = this.RemoveComponent(bounds, CommandSet.lineDisposed);
						NavigateToolbox(graphics, handles, appearance);
					}
					if (this.ResolveResource)
					{
						handles = this.RemoveComponent(bounds, CommandSet.nextLog);
						NavigateToolbox(graphics, handles, appearance);
					}
					appearance.ExitGroup = null;
				}
			}
			else
			{
				if (appearance.Fill != null)
				{
					graphics.FillRectangle(appearance.Fill, bounds);
				}

				if (appearance.Outline != null)
				{
					graphics.DrawRectangle(appearance.Outline, bounds);
				}
			}
		}

		/// <param name="graphics"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="appearance"></param>
		internal virtual void NavigateToolbox(Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
		}

		/// <param name="graphics"></param>
		/// <param name="handles"></param>
		/// <param name="appearance"></param>
		internal virtual void NavigateToolbox(Graphics graphics, Rectangle[] handles, PathVisualAppearance appearance)
		{
		}

		/// <param name="style"></param>
		/// <param name="flags"></param>
		/// <param name="size"></param>
		internal static NodeHelper OrderDirectory(ResizeHandleStyle style, int flags, int size)
		{
			// Returns null for any style other than Round, Square or Diamond.
			NodeHelper helper = null;
			switch (style)
			{
				case ResizeHandleStyle.Round:
					{
						helper = new SymbolService(flags, size);
						break;
					}
				case ResizeHandleStyle.Square:
					{
						helper = new Partition(flags, size);
						break;
					}
				case ResizeHandleStyle.Diamond:
					{
						helper = new AssistantConverter(flags, size);
						break;
					}
			}

			return helper;
		}
	}
}
