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
				DomainFactory stack = new DomainFactory();
				path.BatchBuildDrive();
				try
				{
					Interpret(charString, fontDictIndex, stack, ref stemCount, path);
					PdfMatrix matrix = fontData.ClearDialog.nextVersion;
					PdfMatrix transformMatrix;
					if (fontData.UncheckSelection != null && fontData.UncheckSelection.Count > 0)
					{
						MenuInvoker fontDict = fontData.UncheckSelection[Math.Min(fontDictIndex, fontData.UncheckSelection.Count - 1)];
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
					glyph.Paths.Add(path.Deploy());
				}
				catch
				{
				}
			}
			return glyph;
		}

		private void Interpret(byte[] code, int fontDictIndex, DomainFactory stack, ref int stemCount, ExtensibleGraphicPath path)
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
					stack.CleanAspect(value);
					continue;
				}
				if (op >= 247 && op <= 250)
				{
					int next = code[i + 1];
					value = (op - 247) * 256 + next + 108;
					stack.CleanAspect(value);
					i++;
					continue;
				}
				if (op >= 251 && op <= 254)
				{
					int next = code[i + 1];
					value = -(op - 251) * 256 - next - 108;
					stack.CleanAspect(value);
					i++;
					continue;
				}
				switch (op)
				{
				case 28:
				{
					short shortValue = (short)((code[i + 1] << 8) + code[i + 2]);
					value = shortValue;
					stack.CleanAspect(value);
					i += 2;
					break;
				}
				case 255:
				{
					short integralPart = (short)((code[i + 1] << 8) + code[i + 2]);
					int fraction = (code[i + 3] << 8) + code[i + 4];
					float fractionalPart = fraction / 65536f;
					value = integralPart + fractionalPart;
					stack.CleanAspect(value);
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

		private void HStem(DomainFactory stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.DisconnectBitmap % 2 == 1)
			{
				double width = stack.CopyDeployment();
				widthPending = false;
			}
			while (stack.DisconnectBitmap > 0)
			{
				stemCount++;
				double value = stack.FormatDomain();
				value = stack.FormatDomain();
			}
		}

		private void VStem(DomainFactory stack, ref int stemCount, ref bool widthPending)
		{
			if (widthPending && stack.DisconnectBitmap % 2 == 1)
			{
				double width = stack.CopyDeployment();
				widthPending = false;
			}
			while (stack.DisconnectBitmap > 0)
			{
				stemCount++;
				double value = stack.FormatDomain();
				value = stack.FormatDomain();
			}
		}

		private int HintMask(DomainFactory stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.DisconnectBitmap > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.AddMenu();
			return result;
		}

		private int CntrMask(DomainFactory stack, ref int stemCount, ref bool widthPending)
		{
			int result = 0;
			if (stack.DisconnectBitmap > 0)
			{
				VStem(stack, ref stemCount, ref widthPending);
			}
			if (stemCount > 0)
			{
				result = (stemCount - 1) / 8 + 1;
			}
			stack.AddMenu();
			return result;
		}

		private void RMoveTo(DomainFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.DisconnectBitmap % 2 == 1)
			{
				double width = stack.CopyDeployment();
				widthPending = false;
			}
			double dx = stack.CopyDeployment();
			double dy = stack.CopyDeployment();
			path.CleanServer(dx, dy);
			stack.AddMenu();
		}

		private void HMoveTo(DomainFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.DisconnectBitmap % 2 == 0)
			{
				double width = stack.CopyDeployment();
				widthPending = false;
			}
			double dx = stack.CopyDeployment();
			path.CleanServer(dx, 0.0);
			stack.AddMenu();
		}

		private void VMoveTo(DomainFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
		{
			if (widthPending && stack.DisconnectBitmap % 2 == 0)
			{
				double width = stack.CopyDeployment();
				widthPending = false;
			}
			double dy = stack.CopyDeployment();
			path.CleanServer(0.0, dy);
			stack.AddMenu();
		}

		private void RLineTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectBitmap >= 2)
			{
				double x = stack.CopyDeployment();
				double y = stack.CopyDeployment();
				path.GenerateServer(x, y);
			}
			stack.AddMenu();
		}

		private void HLineTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			if (stack.DisconnectBitmap % 2 == 1)
			{
				double x = stack.CopyDeployment();
				path.GenerateServer(x, 0.0);
				while (stack.DisconnectBitmap > 0)
				{
					double y = stack.CopyDeployment();
					path.GenerateServer(0.0, y);
					x = stack.CopyDeployment();
					path.GenerateServer(x, 0.0);
				}
			}
			else
			{
				while (stack.DisconnectBitmap > 0)
				{
					double x2 = stack.CopyDeployment();
					path.GenerateServer(x2, 0.0);
					double y2 = stack.CopyDeployment();
					path.GenerateServer(0.0, y2);
				}
			}
		}

		private void VLineTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			if (stack.DisconnectBitmap % 2 == 1)
			{
				double y = stack.CopyDeployment();
				path.GenerateServer(0.0, y);
				double x;
				while (stack.DisconnectBitmap > 0)
				{
					x = stack.CopyDeployment();
					path.GenerateServer(x, 0.0);
					y = stack.CopyDeployment();
					path.GenerateServer(0.0, y);
				}
				return;
			}
			while (stack.DisconnectBitmap > 0)
			{
				double y2 = stack.CopyDeployment();
				path.GenerateServer(0.0, y2);
				double x2 = stack.CopyDeployment();
				path.GenerateServer(x2, 0.0);
			}
		}

		private void RRCurveTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectBitmap >= 6)
			{
				double dx1 = stack.CopyDeployment();
				double dy1 = stack.CopyDeployment();
				double dx2 = stack.CopyDeployment();
				double dy2 = stack.CopyDeployment();
				double dx3 = stack.CopyDeployment();
				double dy3 = stack.CopyDeployment();
				path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			stack.AddMenu();
		}

		private void RCurveLine(DomainFactory stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectBitmap >= 8)
			{
				double dx1 = stack.CopyDeployment();
				double dy1 = stack.CopyDeployment();
				double dx2 = stack.CopyDeployment();
				double dy2 = stack.CopyDeployment();
				double dx3 = stack.CopyDeployment();
				double dy3 = stack.CopyDeployment();
				path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			}
			double dxLine = stack.CopyDeployment();
			double dyLine = stack.CopyDeployment();
			path.GenerateServer(dxLine, dyLine);
			stack.AddMenu();
		}

		private void RLineCurve(DomainFactory stack, ExtensibleGraphicPath path)
		{
			while (stack.DisconnectBitmap >= 8)
			{
				double x = stack.CopyDeployment();
				double y = stack.CopyDeployment();
				path.GenerateServer(x, y);
			}
			double dx1 = stack.CopyDeployment();
			double dy1 = stack.CopyDeployment();
			double dx2 = stack.CopyDeployment();
			double dy2 = stack.CopyDeployment();
			double dx3 = stack.CopyDeployment();
			double dy3 = stack.CopyDeployment();
			path.PublishReference(dx1, dy1, dx2, dy2, dx3, dy3);
			stack.AddMenu();
		}

		private void VVCurveTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double dx1 = 0.0;
			if (stack.DisconnectBitmap % 2 == 1)
			{
				dx1 = stack.CopyDeployment();
			}
			while (stack.DisconnectBitmap >= 4)
			{
				double dy1 = stack.CopyDeployment();
				double dx2 = stack.CopyDeployment();
				double dy2 = stack.CopyDeployment();
				double dy3 = stack.CopyDeployment();
				path.PublishReference(dx1, dy1, dx2, dy2, 0.0, dy3);
				dx1 = 0.0;
			}
			stack.AddMenu();
		}

		private void HHCurveTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double dy1 = 0.0;
			if (stack.DisconnectBitmap % 2 == 1)
			{
				dy1 = stack.CopyDeployment();
			}
			while (stack.DisconnectBitmap >= 4)
			{
				double x = stack.CopyDeployment();
				double dx2 = stack.CopyDeployment();
				double dy2 = stack.CopyDeployment();
				double dx3 = stack.CopyDeployment();
				path.PublishReference(x, dy1, dx2, dy2, dx3, 0.0);
				dy1 = 0.0;
			}
			stack.AddMenu();
		}

		private void VHCurveTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			int count = stack.DisconnectBitmap;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.FormatDomain();
				}
				path.PublishReference(0.0, stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), last);
				while (stack.DisconnectBitmap >= 8)
				{
					path.PublishReference(stack.CopyDeployment(), 0.0, stack.CopyDeployment(), stack.CopyDeployment(), 0.0, stack.CopyDeployment());
					last = ((stack.DisconnectBitmap == 5) ? stack.FormatDomain() : 0.0);
					path.PublishReference(0.0, stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), last);
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.DisconnectBitmap >= 8)
				{
					path.PublishReference(0.0, stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), 0.0);
					double last = ((stack.DisconnectBitmap == 5) ? stack.FormatDomain() : 0.0);
					path.PublishReference(stack.CopyDeployment(), 0.0, stack.CopyDeployment(), stack.CopyDeployment(), last, stack.CopyDeployment());
				}
			}
			stack.AddMenu();
		}

		private void HVCurveTo(DomainFactory stack, ExtensibleGraphicPath path)
		{
			int count = stack.DisconnectBitmap;
			if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
			{
				double last = 0.0;
				if (count == 5)
				{
					last = stack.FormatDomain();
				}
				path.PublishReference(stack.CopyDeployment(), 0.0, stack.CopyDeployment(), stack.CopyDeployment(), last, stack.CopyDeployment());
				while (stack.DisconnectBitmap >= 8)
				{
					path.PublishReference(0.0, stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), 0.0);
					last = ((stack.DisconnectBitmap == 5) ? stack.FormatDomain() : 0.0);
					path.PublishReference(stack.CopyDeployment(), 0.0, stack.CopyDeployment(), stack.CopyDeployment(), last, stack.CopyDeployment());
				}
			}
			else if (count % 8 == 0 || count % 8 == 1)
			{
				while (stack.DisconnectBitmap >= 8)
				{
					path.PublishReference(stack.CopyDeployment(), 0.0, stack.CopyDeployment(), stack.CopyDeployment(), 0.0, stack.CopyDeployment());
					double last = ((stack.DisconnectBitmap == 5) ? stack.FormatDomain() : 0.0);
					path.PublishReference(0.0, stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), stack.CopyDeployment(), last);
				}
			}
			stack.AddMenu();
		}

		private void Flex(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double x = stack.CopyDeployment();
			double y = stack.CopyDeployment();
			double x2 = stack.CopyDeployment();
			double y2 = stack.CopyDeployment();
			double x3 = stack.CopyDeployment();
			double y3 = stack.CopyDeployment();
			path.PublishReference(x, y, x2, y2, x3, y3);
			x = stack.CopyDeployment();
			y = stack.CopyDeployment();
			x2 = stack.CopyDeployment();
			y2 = stack.CopyDeployment();
			x3 = stack.CopyDeployment();
			y3 = stack.CopyDeployment();
			path.PublishReference(x, y, x2, y2, x3, y3);
			stack.AddMenu();
		}

		private void HFlex(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double x = stack.CopyDeployment();
			double x2 = stack.CopyDeployment();
			double y2 = stack.CopyDeployment();
			double x3 = stack.CopyDeployment();
			double x4 = stack.CopyDeployment();
			double x5 = stack.CopyDeployment();
			double x6 = stack.CopyDeployment();
			path.PublishReference(x, 0.0, x2, y2, x3, 0.0);
			path.PublishReference(x4, 0.0, x5, -y2, x6, 0.0);
			stack.AddMenu();
		}

		private void Flex1(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double x = stack.CopyDeployment();
			double y = stack.CopyDeployment();
			double x2 = stack.CopyDeployment();
			double y2 = stack.CopyDeployment();
			double x3 = stack.CopyDeployment();
			double y3 = stack.CopyDeployment();
			double x4 = stack.CopyDeployment();
			double y4 = stack.CopyDeployment();
			double x5 = stack.CopyDeployment();
			double y5 = stack.CopyDeployment();
			double sumX = x + x2 + x3 + x4 + x5;
			double sumY = y + y2 + y3 + y4 + y5;
			double last = stack.CopyDeployment();
			double x6 = -sumX;
			double y6 = -sumY;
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
			stack.AddMenu();
		}

		private void HFlex1(DomainFactory stack, ExtensibleGraphicPath path)
		{
			double x = stack.CopyDeployment();
			double y = stack.CopyDeployment();
			double x2 = stack.CopyDeployment();
			double y2 = stack.CopyDeployment();
			double x3 = stack.CopyDeployment();
			double x4 = stack.CopyDeployment();
			double x5 = stack.CopyDeployment();
			double y5 = stack.CopyDeployment();
			double x6 = stack.CopyDeployment();
			path.PublishReference(x, y, x2, y2, x3, 0.0);
			path.PublishReference(x4, 0.0, x5, y5, x6, -(y + y2 + y5));
			stack.AddMenu();
		}

		private void Seac(int fontDictIndex, DomainFactory stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			ReadSeacArguments(stack, out var accentCode, out var baseCode, out var offsetX, out var offsetY);
			if (accentCode == null || baseCode == null || subrDepth >= MaxSubrDepth)
			{
				return;
			}
			subrDepth++;
			try
			{
				stemCount = 0;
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

		private void ReadSeacArguments(DomainFactory stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
		{
			int accentChar = 0;
			int baseChar = 0;
			accentCode = (baseCode = null);
			offsetX = (offsetY = 0.0);
			if (stack.DisconnectBitmap >= 4)
			{
				while (stack.DisconnectBitmap >= 5)
				{
					double width = stack.CopyDeployment();
				}
				offsetX = stack.CopyDeployment();
				offsetY = stack.CopyDeployment();
				baseChar = (int)stack.CopyDeployment();
				accentChar = (int)stack.CopyDeployment();
				accentChar = fontData.HideView(accentChar);
				accentCode = fontData.ClosePartition(accentChar);
				baseChar = fontData.HideView(baseChar);
				baseCode = fontData.ClosePartition(baseChar);
			}
		}

		private void CallSubr(int fontDictIndex, DomainFactory stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.FormatDomain();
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

		private void CallGSubr(int fontDictIndex, DomainFactory stack, ref int stemCount, ExtensibleGraphicPath path)
		{
			int subrIndex = (int)stack.FormatDomain();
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

		private void And(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			if (first == 0.0 || second == 0.0)
			{
				stack.CleanAspect(0.0);
			}
			else
			{
				stack.CleanAspect(1.0);
			}
		}

		private void Or(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			if (first == 0.0 && second == 0.0)
			{
				stack.CleanAspect(0.0);
			}
			else
			{
				stack.CleanAspect(1.0);
			}
		}

		private void Not(DomainFactory stack)
		{
			double value = stack.FormatDomain();
			if (value == 0.0)
			{
				stack.CleanAspect(1.0);
			}
			else
			{
				stack.CleanAspect(0.0);
			}
		}

		private void Eq(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			if (second == first)
			{
				stack.CleanAspect(1.0);
			}
			else
			{
				stack.CleanAspect(0.0);
			}
		}

		private void IfElse(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			double value = stack.FormatDomain();
			double value2 = stack.FormatDomain();
			if (second <= first)
			{
				stack.CleanAspect(value2);
			}
			else
			{
				stack.CleanAspect(value);
			}
		}

		private void Put(DomainFactory stack)
		{
			int index = (int)stack.FormatDomain();
			double value = stack.FormatDomain();
			if (index >= 0 && index < transientArray.Length)
			{
				transientArray[index] = value;
			}
		}

		private void Get(DomainFactory stack)
		{
			int index = (int)stack.FormatDomain();
			if (index >= 0 && index < transientArray.Length)
			{
				stack.CleanAspect(transientArray[index]);
			}
		}

		private void Abs(DomainFactory stack)
		{
			double value = stack.FormatDomain();
			stack.CleanAspect(Math.Abs(value));
		}

		private void Add(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			stack.CleanAspect(second + first);
		}

		private void Sub(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			stack.CleanAspect(second - first);
		}

		private void Div(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			if (first == 0.0)
			{
				stack.CleanAspect(0.0);
			}
			else
			{
				stack.CleanAspect(second / first);
			}
		}

		private void Neg(DomainFactory stack)
		{
			double value = stack.FormatDomain();
			stack.CleanAspect(-value);
		}

		private void PushRandom(DomainFactory stack)
		{
			double value = (float)new Random().NextDouble();
			if (value == 0.0)
			{
				value = 1.0;
			}
			stack.CleanAspect(value);
		}

		private void Mul(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			stack.CleanAspect(second * first);
		}

		private void Sqrt(DomainFactory stack)
		{
			double value = stack.FormatDomain();
			if (value < 0.0)
			{
				value = 0.0;
			}
			stack.CleanAspect((float)Math.Sqrt(value));
		}

		private void Drop(DomainFactory stack)
		{
			double value = stack.FormatDomain();
		}

		private void Exch(DomainFactory stack)
		{
			double first = stack.FormatDomain();
			double second = stack.FormatDomain();
			stack.CleanAspect(first);
			stack.CleanAspect(second);
		}

		private void Index(DomainFactory stack)
		{
			int index = (int)stack.FormatDomain();
			if (index < 0 || index >= stack.DisconnectBitmap)
			{
				index = 0;
			}
			stack.CleanAspect(stack[stack.DisconnectBitmap - index - 1]);
		}

		private void Roll(DomainFactory stack)
		{
			int shift = (int)stack.FormatDomain();
			int count = (int)stack.FormatDomain();
			if (count > 0)
			{
				stack.ExitDockingPane(count, shift);
			}
		}

		private void Dup(DomainFactory stack)
		{
			stack.CleanAspect(stack.UnregisterNetwork());
		}
	}
}
