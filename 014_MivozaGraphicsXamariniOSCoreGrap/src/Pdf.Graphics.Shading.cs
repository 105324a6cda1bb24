using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	class DiskTable
	{
		// 颜色表中包含的颜色个数
		internal const int timerList = 256;

		// 计算从设备空间到形状空间的变换矩阵
		private static PdfMatrix GetDeviceToShadingMatrix(GraphicShading shading, PdfMatrix matrix)
		{
			// 矩阵
			PdfMatrix shadingMatrix;

			// 初始化返回值
			shadingMatrix = new PdfMatrix();

			// 获取形状中定义的矩阵
			if (shading.CosShading[PdfNames.Matrix] is PdfCosArray matrixArray)
			{
				// 从矩阵对象构造矩阵类型对象
				shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0),
					matrixArray.GetElementAsNumber(1),
					matrixArray.GetElementAsNumber(2),
					matrixArray.GetElementAsNumber(3),
					matrixArray.GetElementAsNumber(4),
					matrixArray.GetElementAsNumber(5));
			}

			// 设备空间到用户空间的变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 形状矩阵的逆矩阵
			PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
			inverseShadingMatrix.Invert();

			// 计算替换矩阵
			transform.Multiply(inverseShadingMatrix, true);

			// 计算替换矩阵
			return transform;
		}

		// 插补公式
		private static bool IntersectEdge(int scanY,
			double startX, double startY,
			double endX, double endY,
			ref double crossX)
		{
			// 边是水平的, 不插补
			if (startY == endY)
			{
				return false;
			}

			// 判断是否在范围中
			if (startY < endY)
			{
				if (scanY < startY || scanY > endY)
				{
					return false;
				}
			}
			else
			{
				if (scanY < endY || scanY > startY)
				{
					return false;
				}
			}

			// 计算扫描线与边的交点
			crossX = startX + (endX - startX) * (scanY - startY) / (endY - startY);

			// 正常返回
			return true;
		}

		// 填槽着色
		internal static void EditAction(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// CTM 到 形状坐标空间的变换矩阵
			PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
			// 返回值不能为空, 安全性考虑
			if (transform == null)
			{
				return;
			}

			// 获取形状坐标的x，y取值范围
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			// 着色图像的高度宽度
			int width = surface.Width;
			int height = surface.Height;
			// 着色空间下的坐标
			double[] point = new double[2];
			// 着色空间下的颜色分量
			double[] color;
			// RGB颜色刷的分量
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// 获取填充区域
			int[][] bitmap = surface.Bitmap;

			// 扫描填充区域中的点
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取目标设备空间下的坐标
					double x = column;
					double y = row;

					// 映射的设备空间坐标对应到形状空间
					transform.TransformPoint(ref x, ref y);

					// 坐标在指定的范围内
					if (x >= xMin && x <= xMax
						&& y >= yMin && y <= yMax)
					{
						// 获取着色空间下的颜色
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);

						// 将颜色转换成RGB颜色
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);

						// 设置颜色刷中RGB值
						bitmap[row][column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
					}
				}
			}
		}

		// 填槽着色
		internal static void EditAction(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// CTM 到 形状坐标空间的变换矩阵
			PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
			// 返回值不能为空, 安全性考虑
			if (transform == null)
			{
				return;
			}

			// 获取形状坐标的x，y取值范围
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			// 着色图像的高度宽度
			int width = surface.Width;
			int height = surface.Height;
			// 着色空间下的坐标
			double[] point = new double[2];
			// 着色空间下的颜色分量
			double[] color;
			// RGB颜色刷的分量
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// 获取填充区域
			byte[][] bitmap = surface.Bitmap;

			// 扫描填充区域中的点
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取目标设备空间下的坐标
					double x = column;
					double y = row;

					// 映射的设备空间坐标对应到形状空间
					transform.TransformPoint(ref x, ref y);

					// 坐标在指定的范围内
					if (x >= xMin && x <= xMax
						&& y >= yMin && y <= yMax)
					{
						// 获取着色空间下的颜色
						point[0] = x;
						point[1] = y;
						color = shading.CalculateColor(point);

						// 将颜色转换成RGB颜色
						shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);

						// 设置颜色刷中RGB值
						Buffer.BlockCopy(rgba, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		// 轴向着色
		internal static void ViewConfig(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 计算辅助变量
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);

			//设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 获取着色域像素对象
			int[][] bitmap = surface.Bitmap;

			// 颜色分量在像素中的位置
			int alphaOffset = 3;
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			double[] t = new double[1];
			double[] color;
			// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
			for (int index = 0; index < timerList; ++index)
			{
				//颜色表索引映射到值域
				t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

				//着色空间颜色
				color = shading.CalculateColor(t);

				//转换成RGB颜色
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

				// 保存到一字节行(1024=256×4)指定的位置上
				colorTable[(index * 4) + alphaOffset] = (byte)alpha;
				colorTable[(index * 4) + redOffset] = rgb[0];
				colorTable[(index * 4) + greenOffset] = rgb[1];
				colorTable[(index * 4) + blueOffset] = rgb[2];
			}

			// 扫视着色域中的像素
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取设备空间中的坐标
					double x = column;
					double y = row;

					// 变换为形状空间中的坐标
					transform.TransformPoint(ref x, ref y);

					// 像素到起点的矢量在轴上的投影比例, 映射到颜色表索引
					int tableIndex = (int)((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared * 255.0);

					// 小于最小范围
					if (tableIndex < 0)
					{
						if (shading.Extend[0])
						{
							tableIndex = 0;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}
					else if (tableIndex >= timerList) // 大于最大范围
					{
						if (shading.Extend[1])
						{
							tableIndex = 0xff;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					//着色上图像
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		// 轴向着色
		internal static void ViewConfig(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 计算辅助变量
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);

			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			// 获取着色域像素对象
			byte[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] color;
			// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
			for (int index = 0; index < timerList; ++index)
			{
				//颜色表索引映射到值域
				t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

				//着色空间颜色
				color = shading.CalculateColor(t);

				//转换成RGB颜色
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

				// 保存到一字节行(1024=256×4)指定的位置上
				colorTable[(index * 4) + alphaOffset] = (byte)alpha;
				colorTable[(index * 4) + redOffset] = rgb[0];
				colorTable[(index * 4) + greenOffset] = rgb[1];
				colorTable[(index * 4) + blueOffset] = rgb[2];
			}

			// 扫视着色域中的像素
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取设备空间中的坐标
					double x = column;
					double y = row;

					// 变换为形状空间中的坐标
					transform.TransformPoint(ref x, ref y);

					// 像素到起点的矢量在轴上的投影比例, 映射到颜色表索引
					int tableIndex = (int)((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared * 255.0);

					// 小于最小范围
					if (tableIndex < 0)
					{
						if (shading.Extend[0])
						{
							tableIndex = 0;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}
					else if (tableIndex >= timerList) // 大于最大范围
					{
						if (shading.Extend[1])
						{
							tableIndex = 0xff;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					//着色上图像
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		// 放射着色
		internal static void LoadGroup(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// 二次方程的二次项系数
			double coefficientA = (x0 - x1) * (x0 - x1)
				+ (y0 - y1) * (y0 - y1)
				- (r0 - r1) * (r0 - r1);

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 结束圆是否位于起始圆之内
			bool endInsideStart = false;
			if (r0 > r1)
			{
				if (((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					endInsideStart = true;
				}
			}

			// 颜色分量在像素中的位置
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;

			// 获取着色域像素对象
			int[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] color;
			// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
			for (int index = 0; index < timerList; ++index)
			{
				//颜色表索引映射到值域
				t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

				//着色空间颜色
				color = shading.CalculateColor(t);

				//转换成RGB颜色
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

				// 保存到一字节行(1024=256×4)指定的位置上
				colorTable[(index * 4) + alphaOffset] = (byte)alpha;
				colorTable[(index * 4) + redOffset] = rgb[0];
				colorTable[(index * 4) + greenOffset] = rgb[1];
				colorTable[(index * 4) + blueOffset] = rgb[2];
			}

			// 扫视着色域中的像素
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取设备空间中的坐标
					double x = column;
					double y = row;

					// 设备空间到形状空间转换
					transform.TransformPoint(ref x, ref y);

					// 二次方程的一次项系数
					double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));

					// 对二次方程的常数项的计算
					double coefficientC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double s;

					// 判断是否为一次方程
					if (coefficientA == 0)
					{
						// 求解一次方程得到的值
						s = -coefficientC / coefficientB;
					}
					else
					{
						// 计算判别式
						double discriminant = (coefficientB * coefficientB) - (4 * coefficientA * coefficientC);

						if (discriminant < 0)
						{
							// 方程无实数解
							continue;
						}
						else
						{
							// 求解得到的s有两个
							double sqrtDiscriminant = Math.Sqrt(discriminant);// 判别式的平方根
							double smallerRoot;
							double largerRoot;

							// 半径较小的对应于较小的s
							if (coefficientA > 0)
							{
								smallerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
								largerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
							}
							else
							{
								largerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
								smallerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
							}

							// 结束圆位于起始圆之内
							if (endInsideStart)
							{
								if (smallerRoot >= 0 || shading.Extend[0])
								{
									s = smallerRoot;
								}
								else
								{
									s = largerRoot;
								}
							}
							else
							{
								if (largerRoot <= 1 || shading.Extend[1])
								{
									s = largerRoot;
								}
								else
								{
									s = smallerRoot;
								}
							}

							// 检验计算得到的s值, 半径是否为非负数
							if ((r0 + (s * (r1 - r0))) < 0)
							{
								continue;
							}
						}
					}

					// 映射到颜色表索引
					int tableIndex = (int)(s * 255.0);

					// 小于最小范围
					if (tableIndex < 0)
					{
						if (shading.Extend[0])
						{
							tableIndex = 0;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					// 大于最大范围
					if (tableIndex >= timerList)
					{
						if (shading.Extend[1])
						{
							tableIndex = 0xff;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					//着色上图像
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		// 放射着色
		internal static void LoadGroup(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// 二次方程的二次项系数
			double coefficientA = (x0 - x1) * (x0 - x1)
				+ (y0 - y1) * (y0 - y1)
				- (r0 - r1) * (r0 - r1);

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 结束圆是否位于起始圆之内
			bool endInsideStart = false;
			if (r0 > r1)
			{
				if (((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					endInsideStart = true;
				}
			}

			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			// 获取着色域像素对象
			byte[][] bitmap = surface.Bitmap;
			double[] t = new double[1];
			double[] color;
			// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
			byte[] colorTable = new byte[1024];
			byte[] rgb = new byte[3];

			//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
			for (int index = 0; index < timerList; ++index)
			{
				//颜色表索引映射到值域
				t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

				//着色空间颜色
				color = shading.CalculateColor(t);

				//转换成RGB颜色
				shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

				// 保存到一字节行(1024=256×4)指定的位置上
				colorTable[(index * 4) + alphaOffset] = (byte)alpha;
				colorTable[(index * 4) + redOffset] = rgb[0];
				colorTable[(index * 4) + greenOffset] = rgb[1];
				colorTable[(index * 4) + blueOffset] = rgb[2];
			}

			// 扫视着色域中的像素
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					// 获取设备空间中的坐标
					double x = column;
					double y = row;

					// 设备空间到形状空间转换
					transform.TransformPoint(ref x, ref y);

					// 二次方程的一次项系数
					double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));

					// 对二次方程的常数项的计算
					double coefficientC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

					double s;

					// 判断是否为一次方程
					if (coefficientA == 0)
					{
						// 求解一次方程得到的值
						s = -coefficientC / coefficientB;
					}
					else
					{
						// 计算判别式
						double discriminant = (coefficientB * coefficientB) - (4 * coefficientA * coefficientC);

						if (discriminant < 0)
						{
							// 方程无实数解
							continue;
						}
						else
						{
							// 求解得到的s有两个
							double sqrtDiscriminant = Math.Sqrt(discriminant);// 判别式的平方根
							double smallerRoot;
							double largerRoot;

							// 半径较小的对应于较小的s
							if (coefficientA > 0)
							{
								smallerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
								largerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
							}
							else
							{
								largerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
								smallerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
							}

							// 结束圆位于起始圆之内
							if (endInsideStart)
							{
								if (smallerRoot >= 0 || shading.Extend[0])
								{
									s = smallerRoot;
								}
								else
								{
									s = largerRoot;
								}
							}
							else
							{
								if (largerRoot <= 1 || shading.Extend[1])
								{
									s = largerRoot;
								}
								else
								{
									s = smallerRoot;
								}
							}

							// 检验计算得到的s值, 半径是否为非负数
							if ((r0 + (s * (r1 - r0))) < 0)
							{
								continue;
							}
						}
					}

					// 映射到颜色表索引
					int tableIndex = (int)(s * 255.0);

					// 小于最小范围
					if (tableIndex < 0)
					{
						if (shading.Extend[0])
						{
							tableIndex = 0;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					// 大于最大范围
					if (tableIndex >= timerList)
					{
						if (shading.Extend[1])
						{
							tableIndex = 0xff;
						}
						else
						{
							// 该填充单元不在着色域的范围内
							continue;
						}
					}

					//着色上图像
					Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap[row], column * 4, 4);
				}
			}
		}

		// 自由型多个顶点构建三角形网格着色
		internal static void PrintActivity(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			// 命令序列不可用, 返回
			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 缓冲区
			DirectoryTable[] vertices = new DirectoryTable[] { new DirectoryTable(), new DirectoryTable(), new DirectoryTable() };

			// 访问当前着色对象的每一个顶点
			while (!reader.ChangeStore)
			{
				DirectoryTable vertex = new DirectoryTable();

				// 读取顶点并返回标记位
				int flag = reader.SaveSymbol(vertex, matrix, conversionFlags);

				// 新的三角形
				if (flag == 0)
				{
					vertices[0] = vertex;

					// 获取其他顶点
					for (int index = 1; index < 3; index++)
					{
						reader.SaveSymbol(vertices[index], matrix, conversionFlags);
					}
				}
				else
				{
					// 缓冲区前移， 缓冲区中中的前面的顶点丢弃，最新的顶点保存到缓冲区的末尾
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				// 按照扫描线算法填充由3个邻接顶点确定的网格单元
				FillTriangle(surface, alpha, vertices);
			}
		}

		// 自由型多个顶点构建三角形网格着色
		internal static void PrintActivity(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			// 命令序列不可用, 返回
			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 缓冲区
			DirectoryTable[] vertices = new DirectoryTable[] { new DirectoryTable(), new DirectoryTable(), new DirectoryTable() };

			// 访问当前着色对象的每一个顶点
			while (!reader.ChangeStore)
			{
				DirectoryTable vertex = new DirectoryTable();

				// 读取顶点并返回标记位
				int flag = reader.SaveSymbol(vertex, matrix, conversionFlags);

				// 新的三角形
				if (flag == 0)
				{
					vertices[0] = vertex;

					// 获取其他顶点
					for (int index = 1; index < 3; index++)
					{
						reader.SaveSymbol(vertices[index], matrix, conversionFlags);
					}
				}
				else
				{
					// 缓冲区前移， 缓冲区中中的前面的顶点丢弃，最新的顶点保存到缓冲区的末尾
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				// 按照扫描线算法填充由3个邻接顶点确定的网格单元
				FillTriangle(surface, alpha, vertices);
			}
		}

		// 将每行一个顶点构成带状图像着色
		internal static void CleanStore(GraphicShading shading,
			PdfStripRenderingSurface<int> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 从存储的着色对象中获得每一行顶点的个数
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// 只有在顶点的个数不小于2时才是有效的
			if (verticesPerRow < 2)
			{
				return;
			}

			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 数据缓冲区
			DirectoryTable[] vertices = new DirectoryTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DirectoryTable();
			}

			// 从"命令序列"对象中读出顶点到缓冲区中
			if (!reader.SplitTextFile(vertices, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}

			int rowIndex = 0; // 行索引

			// 从"命令序列"对象中读出顶点
			while (true)
			{
				// 上一行的顶点数据的起始索引
				int currentRowStart = rowIndex * verticesPerRow;

				// 下一行的顶点数据的起始索引
				int nextRowStart = (1 - rowIndex) * verticesPerRow;

				// 从"命令序列"对象中读出下一行顶点
				if (!reader.SplitTextFile(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
				{
					return;
				}

				// 构建缓冲区
				DirectoryTable[] triangle = new DirectoryTable[3];

				for (int column = 1; column < verticesPerRow; column++)
				{
					// 保存第一个网格单元的三个顶点
					triangle[0] = vertices[currentRowStart + column];
					triangle[1] = vertices[nextRowStart + column - 1];
					triangle[2] = vertices[currentRowStart + column - 1];

					// 填充第一个网格单元
					FillTriangle(surface, alpha, triangle);

					// 保存第二个网格单元的三个顶点
					triangle[2] = vertices[nextRowStart + column];

					// 填充第二个网格单元
					FillTriangle(surface, alpha, triangle);
				}

				// 交替索引值
				rowIndex = 1 - rowIndex;
			}
		}

		// 将每行一个顶点构成带状图像着色
		internal static void CleanStore(GraphicShading shading,
			PdfStripRenderingSurface<byte> surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 从存储的着色对象中获得每一行顶点的个数
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// 只有在顶点的个数不小于2时才是有效的
			if (verticesPerRow < 2)
			{
				return;
			}

			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 数据缓冲区
			DirectoryTable[] vertices = new DirectoryTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DirectoryTable();
			}

			// 从"命令序列"对象中读出顶点到缓冲区中
			if (!reader.SplitTextFile(vertices, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}

			int rowIndex = 0; // 行索引

			// 从"命令序列"对象中读出顶点
			while (true)
			{
				// 上一行的顶点数据的起始索引
				int currentRowStart = rowIndex * verticesPerRow;

				// 下一行的顶点数据的起始索引
				int nextRowStart = (1 - rowIndex) * verticesPerRow;

				// 从"命令序列"对象中读出下一行顶点
				if (!reader.SplitTextFile(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
				{
					return;
				}

				// 构建缓冲区
				DirectoryTable[] triangle = new DirectoryTable[3];

				for (int column = 1; column < verticesPerRow; column++)
				{
					// 保存第一个网格单元的三个顶点
					triangle[0] = vertices[currentRowStart + column];
					triangle[1] = vertices[nextRowStart + column - 1];
					triangle[2] = vertices[currentRowStart + column - 1];

					// 填充第一个网格单元
					FillTriangle(surface, alpha, triangle);

					// 保存第二个网格单元的三个顶点
					triangle[2] = vertices[nextRowStart + column];

					// 填充第二个网格单元
					FillTriangle(surface, alpha, triangle);
				}

				// 交替索引值
				rowIndex = 1 - rowIndex;
			}
		}

		// 按照扫描线算法填充三角形网格
		private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, DirectoryTable[] vertices)
		{
			// 扫描线填充算法

			//最上边的边界
			double minY = vertices[0].reasonLength;
			//最下边的边界
			double maxY = vertices[0].reasonLength;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].reasonLength)
				{
					minY = vertices[index].reasonLength;
				}
				if (maxY < vertices[index].reasonLength)
				{
					maxY = vertices[index].reasonLength;
				}
			}

			//三角形高度为0, 不填充
			if (minY == maxY)
			{
				return;
			}

			//扫描行的取值范围
			int firstRow = (int)Math.Floor(minY);   //向下取整
			int lastRow = (int)Math.Ceiling(maxY);  //向上取整

			//保证不出现负的偏移坐标
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			// 着色域的宽度和高度
			int width = surface.Width;
			int height = surface.Height;

			// 颜色对象申明
			byte[] pixel = new byte[4];
			// 扫描线与各边交点的x坐标及颜色分量
			double[] crossX = new double[3];
			double[] crossRed = new double[3];
			double[] crossGreen = new double[3];
			double[] crossBlue = new double[3];

			// 颜色分量在像素中的位置
			int redOffset = 2;
			int greenOffset = 1;
			int blueOffset = 0;
			int alphaOffset = 3;

			// 获取着色域像素对象
			int[][] bitmap = surface.Bitmap;

			// 初始化颜色申明
			pixel[alphaOffset] = (byte)alpha;

			// 设置扫描的最大行数
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			// 逐行扫描线处理
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossCount = 0;

				for (int edge = 0; edge < 3; edge++)//计算扫描线与三角形各边的交点以及交点处的颜色
				{
					// 当前边的起点
					DirectoryTable start = vertices[edge];

					// 当前边的终点
					DirectoryTable end = vertices[(edge + 1) % 3];

					// 计算扫描线与边的交点
					if (IntersectEdge(row, start.timerList, start.reasonLength, end.timerList, end.reasonLength, ref crossX[crossCount]))
					{
						// 交点处的颜色分量
						crossRed[crossCount] = start.categoryAvailable + ((end.categoryAvailable - start.categoryAvailable) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossGreen[crossCount] = start.nameSet + ((end.nameSet - start.nameSet) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossBlue[crossCount] = start.previousUri + ((end.previousUri - start.previousUri) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));

						crossCount++;
					}
				}

				// 出现两个交点的时候有效
				if (crossCount == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					if (crossX[0] < crossX[1])
					{
						left = (int)Math.Floor(crossX[0]);
						right = (int)Math.Ceiling(crossX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(crossX[1]);
						right = (int)Math.Ceiling(crossX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startColumn = left;
					int endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					// 计算出三个颜色分量的斜率
					double redStep = (crossRed[rightIndex] - crossRed[leftIndex]) / (right - left);
					double greenStep = (crossGreen[rightIndex] - crossGreen[leftIndex]) / (right - left);
					double blueStep = (crossBlue[rightIndex] - crossBlue[leftIndex]) / (right - left);

					// 获取起始点
					double red = crossRed[leftIndex] + ((startColumn - left) * redStep);
					double green = crossGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = crossBlue[leftIndex] + ((startColumn - left) * blueStep);

					// 扫描该行中的点
					for (int column = startColumn; column < endColumn; column++)
					{
						// 颜色分量累加
						red += redStep;
						green += greenStep;
						blue += blueStep;

						//　RGB 颜色分配
						pixel[redOffset] = (byte)((red * 255.0) + 0.5);
						pixel[greenOffset] = (byte)((green * 255.0) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255.0) + 0.5);

						//着色上图像
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		// 按照扫描线算法填充三角形网格
		private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, DirectoryTable[] vertices)
		{
			// 扫描线填充算法

			//最上边的边界
			double minY = vertices[0].reasonLength;
			//最下边的边界
			double maxY = vertices[0].reasonLength;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].reasonLength)
				{
					minY = vertices[index].reasonLength;
				}
				if (maxY < vertices[index].reasonLength)
				{
					maxY = vertices[index].reasonLength;
				}
			}

			//三角形高度为0, 不填充
			if (minY == maxY)
			{
				return;
			}

			//扫描行的取值范围
			int firstRow = (int)Math.Floor(minY);   //向下取整
			int lastRow = (int)Math.Ceiling(maxY);  //向上取整

			//保证不出现负的偏移坐标
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			// 着色域的宽度和高度
			int width = surface.Width;
			int height = surface.Height;

			// 颜色对象申明
			byte[] pixel = new byte[4];
			// 扫描线与各边交点的x坐标及颜色分量
			double[] crossX = new double[3];
			double[] crossRed = new double[3];
			double[] crossGreen = new double[3];
			double[] crossBlue = new double[3];

			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 1;
			int blueOffset = 2;
			int alphaOffset = 3;

			// 获取着色域像素对象
			byte[][] bitmap = surface.Bitmap;

			// 初始化颜色申明
			pixel[alphaOffset] = (byte)alpha;

			// 设置扫描的最大行数
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			// 逐行扫描线处理
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossCount = 0;

				for (int edge = 0; edge < 3; edge++)//计算扫描线与三角形各边的交点以及交点处的颜色
				{
					// 当前边的起点
					DirectoryTable start = vertices[edge];

					// 当前边的终点
					DirectoryTable end = vertices[(edge + 1) % 3];

					// 计算扫描线与边的交点
					if (IntersectEdge(row, start.timerList, start.reasonLength, end.timerList, end.reasonLength, ref crossX[crossCount]))
					{
						// 交点处的颜色分量
						crossRed[crossCount] = start.categoryAvailable + ((end.categoryAvailable - start.categoryAvailable) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossGreen[crossCount] = start.nameSet + ((end.nameSet - start.nameSet) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossBlue[crossCount] = start.previousUri + ((end.previousUri - start.previousUri) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));

						crossCount++;
					}
				}

				// 出现两个交点的时候有效
				if (crossCount == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					if (crossX[0] < crossX[1])
					{
						left = (int)Math.Floor(crossX[0]);
						right = (int)Math.Ceiling(crossX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(crossX[1]);
						right = (int)Math.Ceiling(crossX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startColumn = left;
					int endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					// 计算出三个颜色分量的斜率
					double redStep = (crossRed[rightIndex] - crossRed[leftIndex]) / (right - left);
					double greenStep = (crossGreen[rightIndex] - crossGreen[leftIndex]) / (right - left);
					double blueStep = (crossBlue[rightIndex] - crossBlue[leftIndex]) / (right - left);

					// 获取起始点
					double red = crossRed[leftIndex] + ((startColumn - left) * redStep);
					double green = crossGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = crossBlue[leftIndex] + ((startColumn - left) * blueStep);

					// 扫描该行中的点
					for (int column = startColumn; column < endColumn; column++)
					{
						// 颜色分量累加
						red += redStep;
						green += greenStep;
						blue += blueStep;

						//　RGB 颜色分配
						pixel[redOffset] = (byte)((red * 255.0) + 0.5);
						pixel[greenOffset] = (byte)((green * 255.0) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255.0) + 0.5);

						//着色上图像
						Buffer.BlockCopy(pixel, 0, bitmap[row], column * 4, 4);
					}
				}
			}
		}

		// 填槽着色
		internal static void EditAction(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// CTM 到 形状坐标空间的变换矩阵
			PdfMatrix transform = GetDeviceToShadingMatrix(shading, matrix);
			// 返回值不能为空, 安全性考虑
			if (transform == null)
			{
				return;
			}

			// 获取形状坐标的x，y取值范围
			PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (domain.Length < 4)
			{
				return;
			}
			double xMin = domain.GetElementAsNumber(0);
			double xMax = domain.GetElementAsNumber(1);
			double yMin = domain.GetElementAsNumber(2);
			double yMax = domain.GetElementAsNumber(3);

			int width = surface.Width;
			int height = surface.Height;
			// 着色空间下的坐标
			double[] point = new double[2];
			// 着色空间下的颜色分量
			double[] color;
			// RGB颜色刷的分量
			byte[] rgba = new byte[4];
			rgba[3] = (byte)alpha;
			// 获取填充区域
			if (surface is PdfIntRenderingSurface intSurface) //32BPP
			{
				// 颜色对象
				int[] bitmap = intSurface.Bitmap;

				// 扫描填充区域中的点
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// 获取目标设备空间下的坐标
						double x = column;
						double y = row;

						// 映射的设备空间坐标对应到形状空间
						transform.TransformPoint(ref x, ref y);

						// 坐标在指定的范围内
						if (x >= xMin && x <= xMax
							&& y >= yMin && y <= yMax)
						{
							// 获取着色空间下的颜色
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);

							// 将颜色转换成RGB颜色
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);

							// 设置颜色刷中RGB值
							bitmap[row * width + column] = (alpha << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2];
						}
					}
				}
			}
			else if (surface is PdfByteRenderingSurface byteSurface)  // 32BPP
			{
				// 颜色对象
				byte[] bitmap = byteSurface.Bitmap;

				// 扫描填充区域中的点
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// 获取目标设备空间下的坐标
						double x = column;
						double y = row;

						// 映射的设备空间坐标对应到形状空间
						transform.TransformPoint(ref x, ref y);

						// 坐标在指定的范围内
						if (x >= xMin && x <= xMax
							&& y >= yMin && y <= yMax)
						{
							// 获取着色空间下的颜色
							point[0] = x;
							point[1] = y;
							color = shading.CalculateColor(point);

							// 将颜色转换成RGB颜色
							shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, conversionFlags);

							// 设置颜色刷中RGB值
							Buffer.BlockCopy(rgba, 0, bitmap, (row * width + column) * 4, 4);
						}
					}
				}
			}
		}

		// 轴向着色
		internal static void ViewConfig(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 4)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double x1 = coords.GetElementAsNumber(2);
			double y1 = coords.GetElementAsNumber(3);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain && domain.Length > 1)
			{
				domainStart = domain.GetElementAsNumber(0);
				domainEnd = domain.GetElementAsNumber(1);
			}

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 计算辅助变量
			double dx = x1 - x0;
			double dy = y1 - y0;
			double lengthSquared = (dx * dx) + (dy * dy);

			//设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 初始化目标图像容器
			System.Array bitmap = null;
			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			// 获取着色域像素对象
			if (surface is PdfIntRenderingSurface intSurface) //32BPP
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;

			}
			else if (surface is PdfByteRenderingSurface byteSurface) //32BPP
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;
				bitmap = byteSurface.Bitmap;
			}

			if (bitmap != null)
			{
				double[] t = new double[1];
				double[] color;
				// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
				for (int index = 0; index < timerList; ++index)
				{
					//颜色表索引映射到值域
					t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

					//着色空间颜色
					color = shading.CalculateColor(t);

					//转换成RGB颜色
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

					// 保存到一字节行(1024=256×4)指定的位置上
					colorTable[(index * 4) + alphaOffset] = (byte)alpha;
					colorTable[(index * 4) + redOffset] = rgb[0];
					colorTable[(index * 4) + greenOffset] = rgb[1];
					colorTable[(index * 4) + blueOffset] = rgb[2];
				}

				// 扫视着色域中的像素
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// 获取设备空间中的坐标
						double x = column;
						double y = row;

						// 变换为形状空间中的坐标
						transform.TransformPoint(ref x, ref y);

						// 像素到起点的矢量在轴上的投影比例, 映射到颜色表索引
						int tableIndex = (int)((((x - x0) * dx) + ((y - y0) * dy)) / lengthSquared * 255.0);

						// 小于最小范围
						if (tableIndex < 0)
						{
							if (shading.Extend[0])
							{
								tableIndex = 0;
							}
							else
							{
								continue; // 该填充单元不在着色域的范围内
							}
						}
						else if (tableIndex >= timerList) // 大于最大范围
						{
							if (shading.Extend[1])
							{
								tableIndex = 0xff;
							}
							else
							{
								continue; // 该填充单元不在着色域的范围内
							}
						}

						//着色上图像
						Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		// 放射着色
		internal static void LoadGroup(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 坐标数组
			if (!(shading.CosShading[PdfNames.Coords] is PdfCosArray coords) || coords.Length < 6)
			{
				return;
			}
			// 获取形状坐标系中的坐标
			double x0 = coords.GetElementAsNumber(0);
			double y0 = coords.GetElementAsNumber(1);
			double r0 = coords.GetElementAsNumber(2);
			double x1 = coords.GetElementAsNumber(3);
			double y1 = coords.GetElementAsNumber(4);
			double r1 = coords.GetElementAsNumber(5);

			// 颜色空间值域
			double domainStart = 0;
			double domainEnd = 1;
			if (shading.CosShading[PdfNames.Domain] is PdfCosArray domain)
			{
				if (domain.Length > 1)
				{
					domainStart = domain.GetElementAsNumber(0);
					domainEnd = domain.GetElementAsNumber(1);
				}
			}

			// 二次方程的二次项系数
			double coefficientA = (x0 - x1) * (x0 - x1)
				+ (y0 - y1) * (y0 - y1)
				- (r0 - r1) * (r0 - r1);

			// 着色域的高度和宽度
			int width = surface.Width;
			int height = surface.Height;

			// 设备空间到着色空间的逆变换矩阵
			PdfMatrix transform = new PdfMatrix(matrix);
			transform.Invert();

			// 结束圆是否位于起始圆之内
			bool endInsideStart = false;
			if (r0 > r1)
			{
				if (((int)Math.Sqrt(((x0 - x1) * (x0 - x1)) + ((y0 - y1) * (y0 - y1)))) < (r0 - r1))
				{
					endInsideStart = true;
				}
			}

			// 初始化目标图像容器
			System.Array bitmap = null;
			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			// 获取着色域像素对象
			if (surface is PdfIntRenderingSurface intSurface) //32BPP
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;

			}
			else if (surface is PdfByteRenderingSurface byteSurface) //32BPP
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;
				bitmap = byteSurface.Bitmap;
			}

			if (bitmap != null)
			{
				double[] t = new double[1];
				double[] color;
				// 为方便定位像素中颜色分量的位置，申请长度为1024的数组
				byte[] colorTable = new byte[1024];
				byte[] rgb = new byte[3];

				//生成颜色表, 256, 将颜色表中的颜色保存到一字节行(1024=256×4)指定的位置上方便后面设置
				for (int index = 0; index < timerList; ++index)
				{
					//颜色表索引映射到值域
					t[0] = (((domainEnd - domainStart) * index) / 256.0) + domainStart;

					//着色空间颜色
					color = shading.CalculateColor(t);

					//转换成RGB颜色
					shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, conversionFlags);

					// 保存到一字节行(1024=256×4)指定的位置上
					colorTable[(index * 4) + alphaOffset] = (byte)alpha;
					colorTable[(index * 4) + redOffset] = rgb[0];
					colorTable[(index * 4) + greenOffset] = rgb[1];
					colorTable[(index * 4) + blueOffset] = rgb[2];
				}

				// 扫视着色域中的像素
				for (int row = 0; row < height; row++)
				{
					for (int column = 0; column < width; column++)
					{
						// 获取设备空间中的坐标
						double x = column;
						double y = row;

						// 设备空间到形状空间转换
						transform.TransformPoint(ref x, ref y);

						// 二次方程的一次项系数
						double coefficientB = -2 * ((x - x0) * (x1 - x0) + (y - y0) * (y1 - y0) + r0 * (r1 - r0));

						// 对二次方程的常数项的计算
						double coefficientC = ((x - x0) * (x - x0)) + ((y - y0) * (y - y0)) - (r0 * r0);

						double s;

						// 判断是否为一次方程
						if (coefficientA == 0)
						{
							// 求解一次方程得到的值
							s = -coefficientC / coefficientB;
						}
						else
						{
							// 计算判别式
							double discriminant = (coefficientB * coefficientB) - (4 * coefficientA * coefficientC);

							if (discriminant < 0)
							{
								// 方程无实数解
								continue;
							}
							else
							{
								// 求解得到的s有两个
								double sqrtDiscriminant = Math.Sqrt(discriminant);// 判别式的平方根
								double smallerRoot;
								double largerRoot;

								// 半径较小的对应于较小的s
								if (coefficientA > 0)
								{
									smallerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
									largerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
								}
								else
								{
									largerRoot = (-coefficientB - sqrtDiscriminant) / (2 * coefficientA);
									smallerRoot = (-coefficientB + sqrtDiscriminant) / (2 * coefficientA);
								}

								// 结束圆位于起始圆之内
								if (endInsideStart)
								{
									if (smallerRoot >= 0 || shading.Extend[0])
									{
										s = smallerRoot;
									}
									else
									{
										s = largerRoot;
									}
								}
								else
								{
									if (largerRoot <= 1 || shading.Extend[1])
									{
										s = largerRoot;
									}
									else
									{
										s = smallerRoot;
									}
								}

								// 检验计算得到的s值, 半径是否为非负数
								if ((r0 + (s * (r1 - r0))) < 0)
								{
									continue;
								}
							}
						}

						// 映射到颜色表索引
						int tableIndex = (int)(s * 255.0);

						// 小于最小范围
						if (tableIndex < 0)
						{
							if (shading.Extend[0])
							{
								tableIndex = 0;
							}
							else
							{
								continue; // 该填充单元不在着色域的范围内
							}
						}

						// 大于最大范围
						if (tableIndex >= timerList)
						{
							if (shading.Extend[1])
							{
								tableIndex = 0xff;
							}
							else
							{
								continue; // 该填充单元不在着色域的范围内
							}
						}

						//着色上图像
						Buffer.BlockCopy(colorTable, tableIndex * 4, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}

		// 自由型多个顶点构建三角形网格着色
		internal static void PrintActivity(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			// 命令序列不可用, 返回
			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 缓冲区
			DirectoryTable[] vertices = new DirectoryTable[] { new DirectoryTable(), new DirectoryTable(), new DirectoryTable() };

			// 访问当前着色对象的每一个顶点
			while (!reader.ChangeStore)
			{
				DirectoryTable vertex = new DirectoryTable();

				// 读取顶点并返回标记位
				int flag = reader.SaveSymbol(vertex, matrix, conversionFlags);

				// 新的三角形
				if (flag == 0)
				{
					vertices[0] = vertex;

					// 获取其他顶点
					for (int index = 1; index < 3; index++)
					{
						reader.SaveSymbol(vertices[index], matrix, conversionFlags);
					}
				}
				else
				{
					// 缓冲区前移， 缓冲区中中的前面的顶点丢弃，最新的顶点保存到缓冲区的末尾
					if (flag == 1)
					{
						vertices[0] = vertices[1];
					}

					vertices[1] = vertices[2];
					vertices[2] = vertex;
				}

				// 按照扫描线算法填充由3个邻接顶点确定的网格单元
				FillTriangle(surface, alpha, vertices);
			}
		}

		// 将每行一个顶点构成带状图像着色
		internal static void CleanStore(GraphicShading shading,
			PdfRenderingSurface surface,
			PdfMatrix matrix,
			int alpha, int conversionFlags)
		{
			// 从存储的着色对象中获得每一行顶点的个数
			int verticesPerRow = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);

			// 只有在顶点的个数不小于2时才是有效的
			if (verticesPerRow < 2)
			{
				return;
			}

			// 声明"命令序列"对象，传入当前着色对象
			CommandSet reader = new CommandSet();

			if (!reader.SelectTeltanex(shading))
			{
				return;
			}

			// 数据缓冲区
			DirectoryTable[] vertices = new DirectoryTable[verticesPerRow * 2];
			for (int index = 0; index < vertices.Length; index++)
			{
				vertices[index] = new DirectoryTable();
			}

			// 从"命令序列"对象中读出顶点到缓冲区中
			if (!reader.SplitTextFile(vertices, 0, verticesPerRow, matrix, conversionFlags))
			{
				return;
			}

			int rowIndex = 0; // 行索引

			// 从"命令序列"对象中读出顶点
			while (true)
			{
				// 上一行的顶点数据的起始索引
				int currentRowStart = rowIndex * verticesPerRow;

				// 下一行的顶点数据的起始索引
				int nextRowStart = (1 - rowIndex) * verticesPerRow;

				// 从"命令序列"对象中读出下一行顶点
				if (!reader.SplitTextFile(vertices, nextRowStart, verticesPerRow, matrix, conversionFlags))
				{
					return;
				}

				// 构建缓冲区
				DirectoryTable[] triangle = new DirectoryTable[3];

				for (int column = 1; column < verticesPerRow; column++)
				{
					// 保存第一个网格单元的三个顶点
					triangle[0] = vertices[currentRowStart + column];
					triangle[1] = vertices[nextRowStart + column - 1];
					triangle[2] = vertices[currentRowStart + column - 1];

					// 填充第一个网格单元
					FillTriangle(surface, alpha, triangle);

					// 保存第二个网格单元的三个顶点
					triangle[2] = vertices[nextRowStart + column];

					// 填充第二个网格单元
					FillTriangle(surface, alpha, triangle);
				}

				// 交替索引值
				rowIndex = 1 - rowIndex;
			}
		}

		// 按照扫描线算法填充三角形网格
		private static void FillTriangle(PdfRenderingSurface surface, int alpha, DirectoryTable[] vertices)
		{
			// 扫描线填充算法

			//最上边的边界
			double minY = vertices[0].reasonLength;
			//最下边的边界
			double maxY = vertices[0].reasonLength;

			for (int index = 1; index < 3; index++)
			{
				if (minY > vertices[index].reasonLength)
				{
					minY = vertices[index].reasonLength;
				}
				if (maxY < vertices[index].reasonLength)
				{
					maxY = vertices[index].reasonLength;
				}
			}

			//三角形高度为0, 不填充
			if (minY == maxY)
			{
				return;
			}

			//扫描行的取值范围
			int firstRow = (int)Math.Floor(minY);   //向下取整
			int lastRow = (int)Math.Ceiling(maxY);  //向上取整

			//保证不出现负的偏移坐标
			if (firstRow < 0)
			{
				firstRow = 0;
			}

			// 着色域的宽度和高度
			int width = surface.Width;
			int height = surface.Height;

			// 颜色对象申明
			byte[] pixel = new byte[4];
			// 扫描线与各边交点的x坐标及颜色分量
			double[] crossX = new double[3];
			double[] crossRed = new double[3];
			double[] crossGreen = new double[3];
			double[] crossBlue = new double[3];

			// 初始化目标图像容器
			System.Array bitmap = null;
			// 颜色分量在像素中的位置
			int redOffset = 0;
			int greenOffset = 0;
			int blueOffset = 0;
			int alphaOffset = 0;

			// 获取着色域像素对象
			if (surface is PdfIntRenderingSurface intSurface) //32BPP
			{
				bitmap = intSurface.Bitmap;
				alphaOffset = 3;
				redOffset = 2;
				greenOffset = 1;
				blueOffset = 0;

			}
			else if (surface is PdfByteRenderingSurface byteSurface) //32BPP
			{
				redOffset = 0;
				greenOffset = 1;
				blueOffset = 2;
				alphaOffset = 3;
				bitmap = byteSurface.Bitmap;
			}

			// 初始化颜色申明
			pixel[alphaOffset] = (byte)alpha;

			// 设置扫描的最大行数
			if (lastRow >= height)
			{
				lastRow = height - 1;
			}

			// 逐行扫描线处理
			for (int row = firstRow; row <= lastRow; row++)
			{
				int crossCount = 0;

				for (int edge = 0; edge < 3; edge++)//计算扫描线与三角形各边的交点以及交点处的颜色
				{
					// 当前边的起点
					DirectoryTable start = vertices[edge];

					// 当前边的终点
					DirectoryTable end = vertices[(edge + 1) % 3];

					// 计算扫描线与边的交点
					if (IntersectEdge(row, start.timerList, start.reasonLength, end.timerList, end.reasonLength, ref crossX[crossCount]))
					{
						// 交点处的颜色分量
						crossRed[crossCount] = start.categoryAvailable + ((end.categoryAvailable - start.categoryAvailable) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossGreen[crossCount] = start.nameSet + ((end.nameSet - start.nameSet) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));
						crossBlue[crossCount] = start.previousUri + ((end.previousUri - start.previousUri) * (row - start.reasonLength) / (end.reasonLength - start.reasonLength));

						crossCount++;
					}
				}

				// 出现两个交点的时候有效
				if (crossCount == 2)
				{
					int left;
					int right;
					int leftIndex;
					int rightIndex;

					if (crossX[0] < crossX[1])
					{
						left = (int)Math.Floor(crossX[0]);
						right = (int)Math.Ceiling(crossX[1]);
						leftIndex = 0;
						rightIndex = 1;
					}
					else
					{
						left = (int)Math.Floor(crossX[1]);
						right = (int)Math.Ceiling(crossX[0]);
						leftIndex = 1;
						rightIndex = 0;
					}

					int startColumn = left;
					int endColumn = right;

					if (startColumn < 0)
					{
						startColumn = 0;
					}

					if (endColumn > width)
					{
						endColumn = width;
					}

					// 计算出三个颜色分量的斜率
					double redStep = (crossRed[rightIndex] - crossRed[leftIndex]) / (right - left);
					double greenStep = (crossGreen[rightIndex] - crossGreen[leftIndex]) / (right - left);
					double blueStep = (crossBlue[rightIndex] - crossBlue[leftIndex]) / (right - left);

					// 获取起始点
					double red = crossRed[leftIndex] + ((startColumn - left) * redStep);
					double green = crossGreen[leftIndex] + ((startColumn - left) * greenStep);
					double blue = crossBlue[leftIndex] + ((startColumn - left) * blueStep);

					// 扫描该行中的点
					for (int column = startColumn; column < endColumn; column++)
					{
						// 颜色分量累加
						red += redStep;
						green += greenStep;
						blue += blueStep;

						//　RGB 颜色分配
						pixel[redOffset] = (byte)((red * 255.0) + 0.5);
						pixel[greenOffset] = (byte)((green * 255.0) + 0.5);
						pixel[blueOffset] = (byte)((blue * 255.0) + 0.5);

						//着色上图像
						Buffer.BlockCopy(pixel, 0, bitmap, ((row * width) + column) * 4, 4);
					}
				}
			}
		}
	}
}
