#if !GDI || BIGNET
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ViewFactory
	{
		private StreamFactory claimToken;
		private StreamFactory releaseToken;
		
		internal ViewFactory()
		{
			CloseProject();
		}

		internal StreamFactory DisposePackage(int STAGE, int line, int STAGECount, int LINECount)
		{
			StreamFactory span = releaseToken.lineAvailable;
			if (span == null)
			{
				span = new StreamFactory(STAGE, line, STAGECount, LINECount);
				releaseToken.lineAvailable = span;
			}
			else
			{
				span.valuesCount = STAGE;
				span.handlerCollection = line;
				span.userDataLength = STAGECount;
				span.keywordsID = LINECount;
				span.lastCaption = null;
				span.nextMessage = null;
			}
			releaseToken = releaseToken.lineAvailable;
			return span;
		}

		internal void ClearPath()
		{
			releaseToken = claimToken;
		}

		internal void CloseProject()
		{
			claimToken = releaseToken = new StreamFactory(32767, 32767, 0, 0);
		}
	}

	/// <summary>
	/// Coverage cell of a scanline with its list links
	/// </summary>
	internal class StreamFactory
	{
		internal int valuesCount, handlerCollection, userDataLength, keywordsID;
		internal StreamFactory lastCaption, lineAvailable, nextMessage;

		internal StreamFactory(int STAGE, int line, int STAGECount, int LINECount)
		{
			this.valuesCount = STAGE;
			this.handlerCollection = line;
			this.keywordsID = LINECount;
			this.userDataLength = STAGECount;
		}

		internal void EditOptions(int STAGE, int line, int STAGECount, int LINECount)
		{
			this.valuesCount = STAGE;
			this.handlerCollection = line;
			this.keywordsID = LINECount;
			this.userDataLength = STAGECount;
		}

		internal void JoinPage(int STAGE, int line)
		{
			this.valuesCount = STAGE;
			this.handlerCollection = line;
		}

		internal void QuotePage(int STAGE, int line)
		{
			keywordsID = line;
			userDataLength = STAGE;
		}

		internal void TestStream(int STAGE, int line)
		{
			keywordsID += line;
			userDataLength += STAGE;
		}
	}
	/// <summary>
	/// Helper class for soft masks rendering
	/// </summary>
	internal class AssistantOptions : FunctionEventArgs
	{
		private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface mask;

		internal AssistantOptions(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface mask)
		{
			this.mask = mask;
		}

		internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface TestStream()
		{
			return mask;
		}

		internal override void AttachStream(GroupLoader loader)
		{
			//select first destination line
			int DstLinesPos = loader.ShowPage;

			//iterate through all spans
			int count = loader.QuoteMethod();
			for (int i = 1; i <= count; i++)
			{
				ConditionInfo span = loader.lockToken[i];
				//render span
				System.Buffer.BlockCopy(loader.rootQuery, span.userDataLength, mask.Bitmap, (DstLinesPos - mask.Bounds.Y1) * mask.Width + (span.valuesCount - mask.Bounds.X1), span.handlerCollection);
			}
		}
	}
	/// <summary>
	/// Rasterizes edges into coverage cells sorted by scanline.
	/// </summary>
	internal class DockingPaneInvoker
	{
		private StreamFactory lineFirst;
		private ViewFactory _claimToken;
		private int STAGETop, linetop;
		internal int hEdgeLineMinimal;
		internal int hEdgeLineMaximal;
		internal int hPixelLineMinimal;
		internal int hPixelLineMaximal;
		private bool treeStream;
		private StreamFactory dsc;
		private StreamFactory headTree;
		private StreamFactory[] value;

		internal DockingPaneInvoker(ViewFactory claimToken)
		{
			headTree = new StreamFactory(32767, 32767, 0, 0);
			this._claimToken = claimToken;
			value = new StreamFactory[0];
			ResolveSelection();
		}

		internal bool RegisterDialog
		{
			get
			{
				return treeStream;
			}
		}

		internal bool ClearDirectory
		{
			get
			{
				return (hEdgeLineMinimal != int.MaxValue);
			}
		}

		internal StreamFactory DisconnectImage
		{
			get
			{
				return headTree.nextMessage;
			}
		}

		private void AttachBuilder(int STAGE, int line)
		{
			//check if span exists and add/alter if needed
			if (lineFirst.valuesCount != STAGE || lineFirst.handlerCollection != line)
			{
				//insert span in bucket list
				IncreaseTemplate();
				lineFirst = _claimToken.DisposePackage(STAGE, line, 0, 0);
				if (STAGE < hEdgeLineMinimal)
				{
					hEdgeLineMinimal = STAGE;
				}
				if (STAGE > hEdgeLineMaximal)
				{
					hEdgeLineMaximal = STAGE;
				}
				if (line < hPixelLineMinimal)
				{
					hPixelLineMinimal = line;
				}
				if (line > hPixelLineMaximal)
				{
					hPixelLineMaximal = line;
				}
			}
		}

		private void IncreaseTemplate()
		{
			if (lineFirst.keywordsID != 0 || lineFirst.userDataLength != 0)
			{
				dsc.nextMessage = lineFirst;
				dsc = lineFirst;
			}
		}

		private void ShowPage(int STAGE, int STAGETop, int linetop, int STAGEBottom, int lineBottom)
		{
			int bucketBottom = STAGETop >> 8;
			int Top = STAGEBottom >> 8;
			int LeftDelta = STAGETop & 0xFF;
			int RightDelta = STAGEBottom & 0xFF;

			//left first,
			//right second
			if (linetop == lineBottom)
			{
				AttachBuilder(Top, STAGE);
				return;
			}
			int STAGE0;
			if (bucketBottom == Top)
			{
				STAGE0 = lineBottom - linetop;
				lineFirst.TestStream(STAGE0, (LeftDelta + RightDelta) * STAGE0);
				return;
			}
			int deltaXLeft = (256 - LeftDelta) * (lineBottom - linetop);
			int sltRight = 256;
			int check;
			int dir = 1;
			check = STAGEBottom - STAGETop;
			if (check < 0)
			{
				deltaXLeft = LeftDelta * (lineBottom - linetop);
				sltRight = 0;
				dir = -1;
				check = -check;
			}
			STAGE0 = deltaXLeft / check;
			int modL = deltaXLeft % check;
			if (modL < 0)
			{
				STAGE0--;
				modL += check;
			}
			lineFirst.TestStream(STAGE0, (LeftDelta + sltRight) * STAGE0);
			bucketBottom += dir;
			AttachBuilder(bucketBottom, STAGE);
			linetop += STAGE0;
			if (bucketBottom != Top)
			{
				deltaXLeft = 256 * (lineBottom - linetop + STAGE0);
				int xMod = deltaXLeft / check;
				int modR = deltaXLeft % check;
				if (modR < 0)
				{
					xMod--;
					modR += check;
				}
				modL -= check;
				while (bucketBottom != Top)
				{
					STAGE0 = xMod;
					modL += modR;
					if (modL >= 0)
					{
						modL -= check;
						STAGE0++;
					}
					lineFirst.TestStream(STAGE0, 256 * STAGE0);
					linetop += STAGE0;

					bucketBottom += dir;
					AttachBuilder(bucketBottom, STAGE);
				}
			}
			STAGE0 = lineBottom - linetop;
			lineFirst.TestStream(STAGE0, (RightDelta + 256 - sltRight) * STAGE0);
		}

		private void QuoteMethod(int STAGEBottom, int lineBottom, int STAGE, int line)
		{
			#region Recursion protection
			int stepRecursionLimit = 0x400000;
			int pt1PT0 = STAGE - STAGEBottom;
			if (pt1PT0 >= stepRecursionLimit || pt1PT0 <= -stepRecursionLimit)
			{
				//divide and conquer to avoid arithmetic overflow
				int bottomMidPoint = (STAGEBottom + STAGE) >> 1;
				int pixelMidPoint = (lineBottom + line) >> 1;

				//first half
				QuoteMethod(STAGEBottom, lineBottom, bottomMidPoint, pixelMidPoint);
				//second half
				QuoteMethod(bottomMidPoint, pixelMidPoint, STAGE, line);
				return;
			}
			#endregion
			//calculate span key aliases
			int pt2PT0 = line - lineBottom;

			int STAGEBottomBucket = lineBottom >> 8;
			int STAGEBucket = line >> 8;
			int linetopDelta = lineBottom & 0xFF;
			int lineBottomDelta = line & 0xFF;
			//try to be lucky and do small span insert quick here
			if (STAGEBottomBucket == STAGEBucket)
			{
				ShowPage(STAGEBottomBucket, STAGEBottom, linetopDelta, STAGE, lineBottomDelta);
				return;
			}

			int _direction = 1;
			int STAGE0;
			if (pt1PT0 == 0)
			{
				//trivial special case here for vertical lines
				int topY = STAGEBottom >> 8;
				int lineBottomIdx = (STAGEBottom - (topY << 8)) << 1;
				int midDeltaX = 256;
				if (pt2PT0 < 0)
				{
					//reverse direction
					midDeltaX = 0;
					_direction = -1;
				}

				STAGE0 = midDeltaX - linetopDelta;
				lineFirst.TestStream(STAGE0, lineBottomIdx * STAGE0);
				STAGEBottomBucket += _direction;
				AttachBuilder(topY, STAGEBottomBucket);

				//full rows inside the line
				STAGE0 = midDeltaX + midDeltaX - 256;
				int lineTopRender = lineBottomIdx * STAGE0;
				while (STAGEBottomBucket != STAGEBucket)
				{
					lineFirst.QuotePage(STAGE0, lineTopRender);
					STAGEBottomBucket += _direction;
					AttachBuilder(topY, STAGEBottomBucket);
				}
				STAGE0 = lineBottomDelta - 256 + midDeltaX;
				lineFirst.TestStream(STAGE0, lineBottomIdx * STAGE0);
				return;
			}


			int pt0PT1 = (256 - linetopDelta) * pt1PT0;
			int lineTopLeftBottomNormal = 256;//default for forward direction
			if (pt2PT0 < 0)
			{
				pt0PT1 = linetopDelta * pt1PT0;
				lineTopLeftBottomNormal = 0;//for reverse direction
				_direction = -1;
				//absolute value
				pt2PT0 = -pt2PT0;
			}
			int dx = pt0PT1 / pt2PT0;
			int STAGEMod = pt0PT1 % pt2PT0;
			if (STAGEMod < 0)
			{
				dx--;
				STAGEMod += pt2PT0;
			}
			STAGE0 = STAGEBottom + dx;
			ShowPage(STAGEBottomBucket, STAGEBottom, linetopDelta, STAGE0, lineTopLeftBottomNormal);
			STAGEBottomBucket += _direction;
			AttachBuilder(STAGE0 >> 8, STAGEBottomBucket);
			if (STAGEBottomBucket != STAGEBucket)
			{
				pt0PT1 = 256 * pt1PT0;
				int _flag = pt0PT1 / pt2PT0;
				int _rid = pt0PT1 % pt2PT0;
				if (_rid < 0)
				{
					_flag--;
					_rid += pt2PT0;
				}
				STAGEMod -= pt2PT0;

				while (STAGEBottomBucket != STAGEBucket)
				{
					dx = _flag;
					STAGEMod += _rid;
					if (STAGEMod >= 0)
					{
						STAGEMod -= pt2PT0;
						dx++;
					}
					int nextStage = STAGE0 + dx;
					ShowPage(STAGEBottomBucket, STAGE0, 256 - lineTopLeftBottomNormal, nextStage, lineTopLeftBottomNormal);
					STAGE0 = nextStage;

					STAGEBottomBucket += _direction;
					AttachBuilder(STAGE0 >> 8, STAGEBottomBucket);
				}
			}
			ShowPage(STAGEBottomBucket, STAGE0, 256 - lineTopLeftBottomNormal, STAGE, lineBottomDelta);
		}

		internal void ResolveSelection()
		{
			headTree.nextMessage = null;
			dsc = headTree;
			Array.Clear(value, 0, value.Length);
			lineFirst = _claimToken.DisposePackage(32767, 32767, 0, 0);
			STAGETop = 0;
			linetop = 0;
			hEdgeLineMinimal = int.MaxValue;
			hEdgeLineMaximal = int.MinValue;
			hPixelLineMinimal = int.MaxValue;
			hPixelLineMaximal = int.MinValue;
			treeStream = false;
		}

		internal void ClearTemplate(int STAGE, int line)
		{
			if (treeStream)
			{
				ResolveSelection();
			}
			AttachBuilder(STAGE >> 8, line >> 8);
			STAGETop = STAGE;
			linetop = line;
		}

		internal void RemoveXmlFile(int STAGE, int line)
		{
			QuoteMethod(STAGETop, linetop, STAGE, line);
			STAGETop = STAGE;
			linetop = line;
			treeStream = false;
		}

		internal void GenerateStore()
		{
			if (treeStream)
			{
				return;
			}
			IncreaseTemplate();
			if (headTree.nextMessage == null)
			{
				return;
			}
			if (hPixelLineMaximal > 0 && hPixelLineMinimal < 0)
			{
				return;//virtually impossible
			}


			int count = hPixelLineMaximal - hPixelLineMinimal + 1;
			if (value.Length < count)
			{
				value = new StreamFactory[count];
			}


			//form span buckets sorted by position
			StreamFactory span, previous, _dsc;
			_dsc = headTree.nextMessage;
			while (_dsc != null)
			{
				if (value[_dsc.handlerCollection - hPixelLineMinimal] == null)
				{
					value[_dsc.handlerCollection - hPixelLineMinimal] = _dsc;
				}
				else
				{
					//insert sorted
					previous = null;
					span = value[_dsc.handlerCollection - hPixelLineMinimal];
					while (span != null && span.valuesCount < _dsc.valuesCount)
					{
						previous = span;
						span = span.lastCaption;
					}
					if (previous == null)
					{
						_dsc.lastCaption = span;
						value[_dsc.handlerCollection - hPixelLineMinimal] = _dsc;
					}
					else
					{
						previous.lastCaption = _dsc;
						_dsc.lastCaption = span;
					}
				}
				_dsc = _dsc.nextMessage;
			}
			treeStream = true;
		}

		internal StreamFactory NavigateComponent(uint pixelY)
		{
			return value[(int)(pixelY - hPixelLineMinimal)];
		}
	}
}
#endif
