using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal class DomainDictionary
	{
		private byte[] buffer;

		private NetworkSerializer fontData;

		private double[] transientArray;

		private const int MaxSubrDepth = 10;

		private int subrDepth;

		internal DomainDictionary(NetworkSerializer fontData)
		{
			this.fontData = fontData;
			buffer = new byte[32];
			transientArray = new double[64];
		}

		internal GlyphDefinition CloseConnection(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			if (fontData.ClearDialog.currentCaption != ushort.MaxValue && fontData.SortToolbox.colorInitialized != null)
			{
				if (glyphIndex != 0)
				{
					glyphIndex = fontData.SortToolbox.HideRegistry((ushort)glyphIndex);
					if (glyphIndex == 0)
					{
						return glyph;
					}
				}
			}
			else if (glyphIndex >= fontData.FindForm)
			{
				return glyph;
			}
			byte[] charString = fontData.ClosePartition(glyphIndex);
			if (charString != null)
			{
				int fontDictIndex = fontData.ShowAssembly(glyphIndex);
				int stemCount = 0;
				StoreLayout stack = new StoreLayout();
				path.BatchBuildDrive();
				try
				{
					Interpret(charString, fontDictIndex, stack, ref stemCount, path);
					PdfMatrix matrix = fontData.ClearDialog.nextVersion;
					PdfMatrix transformMatrix;
					if (fontData.UncheckSelection != null && fontData.UncheckSelection.Count > 0)
					{
						MenuInvoker fontDict = fontData.UncheckSelection[0];
						if (fontDict != null && fontDict.nextVersion != null)
						{
							if (fontData.ClearDialog.childUri)
							{
								matrix = new PdfMatrix(matrix);
								matrix.Multiply(fontDict.nextVersion);
							}
							else
							{
								matrix = fontDict.nextVersion;
							}
						}
					}
					transformMatrix = new PdfMatrix(matrix);
					path.Allocate(transformMatrix);
					glyph.UnregisterClient.Add(path.Deploy());
				}
				catch
				{
				}
			}
			return glyph;
		}

		private void Interpret(byte[] code, int fontDictIndex, StoreLayout stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			bool widthPending = true;
			int op = 0;
			double value = 0.0;
			for (int i = 0; i < code.Length; i++)
			{
				op = code[i];
				if (op >= 32 && op <= 246)
				{
					value = op - 139;
					stack.RebuildActivity(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					int next = code[i + 1];
					value = (op - 247) * 256 + next + 108;
					stack.RebuildActivity(value);
					i++;
					continue;
				}
				if (op >= 251 && op <= 254)
				{
					int next = code[i + 1];
					value = -(op - 251) * 256 - next - 108;
					stack.RebuildActivity(value);
					i++;
					continue;
				}
				switch (op)
				{
				case 28:
				{
					short shortValue = (short)((code[i + 1] << 8) + code[i + 2]);
					value = shortValue;
					stack.RebuildActivity(value);
					i += 2;
					break;
				}
				case 255:
				{
					short integralPart = (short)((code[i + 1] << 8) + code[i + 2]);
					int fraction = (code[i + 3] << 8) + code[i + 4];
					float fractionalPart = fraction / 65536f;
					value = integralPart + fractionalPart;
					stack.RebuildActivity(value);
					i += 4;
					break;
				}
				case 1:
					HStem(stack, ref stemCount, ref widthPending);
					break;
				case 3:
					VStem(stack, ref stemCount, ref widthPending);
					break;
				case 4:
					VMoveTo(stack, path, ref widthPending);
					break;
				case 5:
					RLineTo(stack, path);
					break;
				case 6:
					HLineTo(stack, path);
					break;
				case 7:
					VLineTo(stack, path);
					break;
				case 8:
					RRCurveTo(stack, path);
					break;
				case 10:
					CallSubr(fontDictIndex, stack, ref stemCount, path);
					break;
				case 12:
				{
					int escape = code[i + 1];
					switch (escape)
					{
					case 3:
						And(stack);
						break;
					case 4:
						Or(stack);
						break;
					case 5:
						Not(stack);
						break;
					case 9:
						Abs(stack);
						break;
					case 10:
						Add(stack);
						break;
					case 11:
						Sub(stack);
						break;
					case 12:
						Div(stack);
						break;
					case 14:
						Neg(stack);
						break;
					case 15:
						Eq(stack);
						break;
					case 18:
						Drop(stack);
						break;
					case 20:
						Put(stack);
						break;
					case 21:
						Get(stack);
						break;
					case 22:
						IfElse(stack);
						break;
					case 23:
						PushRandom(stack);
						break;
					case 24:
						Mul(stack);
						break;
					case 26:
						Sqrt(stack);
						break;
					case 27:
						Dup(stack);
						break;
					case 28:
						Exch(stack);
						break;
					case 29:
						Index(stack);
						break;
					case 30:
						Roll(stack);
						break;
					case 34:
						HFlex(stack, path);
						break;
					case 35:
						Flex(stack, path);
						break;
					case 36:
						HFlex1(stack, path);
						break;
					case 37:
						Flex1(stack, path);
						break;
					}
					i++;
					break;
				}
				case 14:
					Seac(fontDictIndex, stack, ref stemCount, path);
					break;
				case 18:
					HStem(stack, ref stemCount, ref widthPending);
					break;
				case 19:
					i += HintMask(stack, ref stemCount, ref widthPending);
					break;
				case 20:
					i += CntrMask(stack, ref stemCount, ref widthPending);
					break;
				case 21:
					RMoveTo(stack, path, ref widthPending);
					break;
				case 22:
					HMoveTo(stack, path, ref widthPending);
					break;
				case 23:
					VStem(stack, ref stemCount, ref widthPending);
					break;
				case 24:
					RCurveLine(stack, path);
					break;
				case 25:
					RLineCurve(stack, path);
					break;
				case 26:
					VVCurveTo(stack, path);
					break;
				case 27:
					HHCurveTo(stack, path);
					break;
				case 29:
					CallGSubr(fontDictIndex, stack, ref stemCount, path);
					break;
				case 30:
					VHCurveTo(stack, path);
					break;
				case 31:
					HVCurveTo(stack, path);
					break;
				case 2:
				case 9:
				case 11:
				case 13:
				case 15:
				case 16:
				case 17:
				default:
					break;
				}
			}
		}

		private void HStem(StoreLayout stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.HideRegistry % 2 == 1)
			{
				double width = stack.Allocate();
				widthPending = false;
			}
			while (stack.HideRegistry > 0)
			{
				stemCount++;
				double value = stack.ExtractResource();
				value = stack.ExtractResource();
			}
		}

		private void VStem(StoreLayout stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.HideRegistry % 2 == 1)
			{
				double width = stack.Allocate();
				widthPending = false;
			}
			while (stack.HideRegistry > 0)
			{
				stemCount++;
				double value = stack.ExtractResource();
				value = stack.ExtractResource();
			}
		}

		private int HintMask(StoreLayout stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.HideRegistry > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.RemoveProject();
			return result;
		}

		private int CntrMask(StoreLayout stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.HideRegistry > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.RemoveProject();
			return result;
		}

		private void RMoveTo(StoreLayout stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.HideRegistry % 2 == 1)
			{
				double width = stack.Allocate();
				widthPending = false;
			}
			double dx = stack.Allocate();
			double dy = stack.Allocate();
			path.CleanServer(dx, dy);
			stack.RemoveProject();
		}

		private void HMoveTo(StoreLayout stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.HideRegistry % 2 == 0)
			{
				double width = stack.Allocate();
				widthPending = false;
			}
			double dx = stack.Allocate();
			path.CleanServer(dx, 0.0);
			stack.RemoveProject();
		}

		private void VMoveTo(StoreLayout stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.HideRegistry % 2 == 0)
			{
				double width = stack.Allocate();
				widthPending = false;
			}
			double dy = stack.Allocate();
			path.CleanServer(0.0, dy);
			stack.RemoveProject();
		}

		private void RLineTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			while (stack.HideRegistry >= 2)
			{
				double x = stack.Allocate();
				double y = stack.Allocate();
				path.GenerateServer(x, y);
			}
			stack.RemoveProject();
		}

		private void HLineTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			if (stack.HideRegistry % 2 == 1)
			{
				double x = stack.Allocate();
				path.GenerateServer(x, 0.0);
				while (stack.HideRegistry > 0)
				{
					double y = stack.Allocate();
					path.GenerateServer(0.0, y);
					x = stack.Allocate();
					path.GenerateServer(x, 0.0);
				}
			}
			else
			{
				while (stack.HideRegistry > 0)
				{
					double x2 = stack.Allocate();
					path.GenerateServer(x2, 0.0);
					double y2 = stack.Allocate();
					path.GenerateServer(0.0, y2);
				}
			}
		}

		private void VLineTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			if (stack.HideRegistry % 2 == 1)
			{
				double y = stack.Allocate();
				path.GenerateServer(0.0, y);
				double x;
				while (stack.HideRegistry > 0)
				{
					x = stack.Allocate();
					path.GenerateServer(x, 0.0);
					y = stack.Allocate();
					path.GenerateServer(0.0, y);
				}
				return;
			}
			while (stack.HideRegistry > 0)
			{
				double y2 = stack.Allocate();
				path.GenerateServer(0.0, y2);
				double x2 = stack.Allocate();
				path.GenerateServer(x2, 0.0);
			}
		}

		private void RRCurveTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			while (stack.HideRegistry >= 6)
			{
				double dx1 = stack.Allocate();
				double dy1 = stack.Allocate();
				double dx2 = stack.Allocate();
				double dy2 = stack.Allocate();
				double dx3 = stack.Allocate();
				double dy3 = stack.Allocate();
				path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			stack.RemoveProject();
		}

		private void RCurveLine(StoreLayout stack, ExtensibleGraphicPath path)
		{
			while (stack.HideRegistry >= 8)
			{
				double dx1 = stack.Allocate();
				double dy1 = stack.Allocate();
				double dx2 = stack.Allocate();
				double dy2 = stack.Allocate();
				double dx3 = stack.Allocate();
				double dy3 = stack.Allocate();
				path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dxLine = stack.Allocate();
			double dyLine = stack.Allocate();
			path.GenerateServer(dxLine, dyLine);
			stack.RemoveProject();
		}

		private void RLineCurve(StoreLayout stack, ExtensibleGraphicPath path)
		{
			while (stack.HideRegistry >= 8)
			{
				double x = stack.Allocate();
				double y = stack.Allocate();
				path.GenerateServer(x, y);
			}
			double dx1 = stack.Allocate();
			double dy1 = stack.Allocate();
			double dx2 = stack.Allocate();
			double dy2 = stack.Allocate();
			double dx3 = stack.Allocate();
			double dy3 = stack.Allocate();
			path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.RemoveProject();
		}

		private void VVCurveTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.HideRegistry % 2 == 1)
			{
				dx1 = stack.Allocate();
			}
			while (stack.HideRegistry >= 4)
			{
				double dy1 = stack.Allocate();
				double dx2 = stack.Allocate();
				double dy2 = stack.Allocate();
				double dy3 = stack.Allocate();
				path.PublishReference(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.RemoveProject();
		}

		private void HHCurveTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.HideRegistry % 2 == 1)
			{
				dy1 = stack.Allocate();
			}
			while (stack.HideRegistry >= 4)
			{
				double x = stack.Allocate();
				double dx2 = stack.Allocate();
				double dy2 = stack.Allocate();
				double dx3 = stack.Allocate();
				path.PublishReference(x, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.RemoveProject();
		}

		private void VHCurveTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			int count = stack.HideRegistry;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ExtractResource();
				}
				path.PublishReference(0.0, stack.Allocate(), stack.Allocate(), stack.Allocate(), stack.Allocate(), last);
				while (stack.HideRegistry >= 8)
				{
					path.PublishReference(stack.Allocate(), 0.0, stack.Allocate(), stack.Allocate(), 0.0, stack.Allocate());
					last = ((stack.HideRegistry == 5) ? stack.ExtractResource() : 0.0);
					path.PublishReference(0.0, stack.Allocate(), stack.Allocate(), stack.Allocate(), stack.Allocate(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.HideRegistry >= 8)
				{
					path.PublishReference(0.0, stack.Allocate(), stack.Allocate(), stack.Allocate(), stack.Allocate(), 0.0);
					double last = ((stack.HideRegistry == 5) ? stack.ExtractResource() : 0.0);
					path.PublishReference(stack.Allocate(), 0.0, stack.Allocate(), stack.Allocate(), last, stack.Allocate());
				}
			}
			stack.RemoveProject();
		}

		private void HVCurveTo(StoreLayout stack, ExtensibleGraphicPath path)
		{
			int count = stack.HideRegistry;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.ExtractResource();
				}
				path.PublishReference(stack.Allocate(), 0.0, stack.Allocate(), stack.Allocate(), last, stack.Allocate());
				while (stack.HideRegistry >= 8)
				{
					path.PublishReference(0.0, stack.Allocate(), stack.Allocate(), stack.Allocate(), stack.Allocate(), 0.0);
					last = ((stack.HideRegistry == 5) ? stack.ExtractResource() : 0.0);
					path.PublishReference(stack.Allocate(), 0.0, stack.Allocate(), stack.Allocate(), last, stack.Allocate());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.HideRegistry >= 8)
				{
					path.PublishReference(stack.Allocate(), 0.0, stack.Allocate(), stack.Allocate(), 0.0, stack.Allocate());
					double last = ((stack.HideRegistry == 5) ? stack.ExtractResource() : 0.0);
					path.PublishReference(0.0, stack.Allocate(), stack.Allocate(), stack.Allocate(), stack.Allocate(), last);
				}
			}
			stack.RemoveProject();
		}

		private void Flex(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double x = stack.Allocate();
			double y = stack.Allocate();
			double x2 = stack.Allocate();
			double y2 = stack.Allocate();
			double x3 = stack.Allocate();
			double y3 = stack.Allocate();
			path.PublishReference(x, y, x2, y2, x3, y3);
			x = stack.Allocate();
			y = stack.Allocate();
			x2 = stack.Allocate();
			y2 = stack.Allocate();
			x3 = stack.Allocate();
			y3 = stack.Allocate();
			path.PublishReference(x, y, x2, y2, x3, y3);
			stack.RemoveProject();
		}

		private void HFlex(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double x = stack.Allocate();
			double x2 = stack.Allocate();
			double y2 = stack.Allocate();
			double x3 = stack.Allocate();
			double x4 = stack.Allocate();
			double x5 = stack.Allocate();
			double x6 = stack.Allocate();
			path.PublishReference(x, 0.0, x2, y2, x3, 0.0);
			path.PublishReference(x4, 0.0, x5, 0.0, x6, 0.0);
			stack.RemoveProject();
		}

		private void Flex1(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double x = stack.Allocate();
			double y = stack.Allocate();
			double x2 = stack.Allocate();
			double y2 = stack.Allocate();
			double x3 = stack.Allocate();
			double y3 = stack.Allocate();
			double x4 = stack.Allocate();
			double y4 = stack.Allocate();
			double x5 = stack.Allocate();
			double y5 = stack.Allocate();
			double sumX = x + x2 + x3 + x4 + x5;
			double sumY = y + y2 + y3 + y4 + y5;
			double last = stack.Allocate();
			double x6 = 0.0;
			double y6 = 0.0;
			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				x6 = last;
			}
			else
			{
				y6 = last;
			}
			path.PublishReference(x, y, x2, y2, x3, y3);
			path.PublishReference(x4, y4, x5, y5, x6, y6);
			stack.RemoveProject();
		}

		private void HFlex1(StoreLayout stack, ExtensibleGraphicPath path)
		{
			double x = stack.Allocate();
			double y = stack.Allocate();
			double x2 = stack.Allocate();
			double y2 = stack.Allocate();
			double x3 = stack.Allocate();
			double x4 = stack.Allocate();
			double x5 = stack.Allocate();
			double y5 = stack.Allocate();
			double x6 = stack.Allocate();
			path.PublishReference(x, y, x2, y2, x3, 0.0);
			path.PublishReference(x4, 0.0, x5, y5, x6, 0.0);
			stack.RemoveProject();
		}

		private void Seac(int fontDictIndex, StoreLayout stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			ReadSeacArguments(stack, out var accentCode, out var baseCode, out var offsetX, out var offsetY);
			if (accentCode == null || baseCode == null || subrDepth >= MaxSubrDepth)
			{
				return;
			}
			subrDepth++;
			try
			{
				Interpret(baseCode, fontDictIndex, stack, ref stemCount, path);
				path.RebuildAssembly(offsetX, offsetY);
				stemCount = 0;
				Interpret(accentCode, fontDictIndex, stack, ref stemCount, path);
			}
			finally
			{
				subrDepth--;
			}
		}

		private void ReadSeacArguments(StoreLayout stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCode = (baseCode = null);
			offsetX = (offsetY = 0.0);
			if (stack.HideRegistry >= 4)
			{
				while (stack.HideRegistry >= 5)
				{
					double width = stack.Allocate();
				}
				offsetX = stack.Allocate();
				offsetY = stack.Allocate();
				baseChar = (int)stack.Allocate();
				accentChar = (int)stack.Allocate();
				accentChar = fontData.HideView(accentChar);
				accentCode = fontData.ClosePartition(accentChar);
				baseChar = fontData.HideView(baseChar);
				baseCode = fontData.ClosePartition(baseChar);
			}
		}

		private void CallSubr(int fontDictIndex, StoreLayout stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ExtractResource();
			byte[] subr = fontData.QuoteDialog(fontDictIndex, subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					Interpret(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		private void CallGSubr(int fontDictIndex, StoreLayout stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.ExtractResource();
			byte[] subr = fontData.DeleteConnection(subrIndex, true);
			if (subr != null && subrDepth < MaxSubrDepth)
			{
				subrDepth++;
				try
				{
					Interpret(subr, fontDictIndex, stack, ref stemCount, path);
				}
				finally
				{
					subrDepth--;
				}
			}
		}

		private void And(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			if (first == 0.0 || second == 0.0)
			{
				stack.RebuildActivity(0.0);
			}
			else
			{
				stack.RebuildActivity(1.0);
			}
		}

		private void Or(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			if (first == 0.0 && second == 0.0)
			{
				stack.RebuildActivity(0.0);
			}
			else
			{
				stack.RebuildActivity(1.0);
			}
		}

		private void Not(StoreLayout stack)
		{
			double value = stack.ExtractResource();
			if (value == 0.0)
			{
				stack.RebuildActivity(1.0);
			}
			else
			{
				stack.RebuildActivity(0.0);
			}
		}

		private void Eq(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			if (second == first)
			{
				stack.RebuildActivity(1.0);
			}
			else
			{
				stack.RebuildActivity(0.0);
			}
		}

		private void IfElse(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			double value = stack.ExtractResource();
			double value2 = stack.ExtractResource();
			if (second <= first)
			{
				stack.RebuildActivity(value2);
			}
			else
			{
				stack.RebuildActivity(value);
			}
		}

		private void Put(StoreLayout stack)
		{
			int index = (int)stack.ExtractResource();
			double value = stack.ExtractResource();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(StoreLayout stack)
		{
			int index = (int)stack.ExtractResource();
			if (index >= 0 && index < transientArray.Length)
			{
				stack.RebuildActivity(transientArray[index]);
			}
		}

		private void Abs(StoreLayout stack)
		{
			double value = stack.ExtractResource();
			stack.RebuildActivity(Math.Abs(value));
		}

		private void Add(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			stack.RebuildActivity(second + first);
		}

		private void Sub(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			stack.RebuildActivity(second - first);
		}

		private void Div(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			if (first == 0.0)
			{
				stack.RebuildActivity(0.0);
			}
			else
			{
				stack.RebuildActivity(second / first);
			}
		}

		private void Neg(StoreLayout stack)
		{
			double value = stack.ExtractResource();
			stack.RebuildActivity(-value);
		}

		private void PushRandom(StoreLayout stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.RebuildActivity(value);
		}

		private void Mul(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			stack.RebuildActivity(second * first);
		}

		private void Sqrt(StoreLayout stack)
		{
			double value = stack.ExtractResource();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.RebuildActivity((float)Math.Sqrt(value));
		}

		private void Drop(StoreLayout stack)
		{
			double value = stack.ExtractResource();
		}

		private void Exch(StoreLayout stack)
		{
			double first = stack.ExtractResource();
			double second = stack.ExtractResource();
			stack.RebuildActivity(first);
			stack.RebuildActivity(second);
		}

		private void Index(StoreLayout stack)
		{
			int index = (int)stack.ExtractResource();
			if (index < 0 || index >= stack.HideRegistry)
			{
				index = 0;
			}
			stack.RebuildActivity(stack[stack.HideRegistry - index - 1]);
		}

		private void Roll(StoreLayout stack)
		{
			int shift = (int)stack.ExtractResource();
			int count = (int)stack.ExtractResource();
			if (count > 0)
			{
				stack.SelectBitmap(count, shift);
			}
		}

		private void Dup(StoreLayout stack)
		{
			stack.RebuildActivity(stack.RegisterView());
		}
	}
}
