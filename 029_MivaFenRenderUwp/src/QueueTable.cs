using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp
{
internal class QueueTable
{
internal const int parentMessage = 256;

private static PdfMatrix DeployCondition(GraphicShading shading, PdfMatrix matrix)
{
PdfMatrix shadingMatrix = new PdfMatrix();
PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
if (matrixArray != null)
{
shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2), matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
}
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
PdfMatrix inverseShadingMatrix = new PdfMatrix(shadingMatrix);
inverseShadingMatrix.Invert();
inverseMatrix.Multiply(inverseShadingMatrix, true);
return inverseMatrix;
}
private static bool AllocateControl(int y, double x1, double y1, double x2, double y2, ref double x)
{
if (y1 == y2)
{
return false;
}
if (y1 < y2)
{
if ((double) y < y1 || (double) y >= y2)
{
return false;
}
}
else if ((double) y < y2 || (double) y >= y1)
{
return false;
}
x = x1 + (x2 - x1) * (double) (y - y1) / (y2 - y1);
return true;
}
internal static void OpenDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfMatrix pixelToShading = QueueTable.DeployCondition(shading, matrix);
if (pixelToShading == null)
{
return;
}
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
double[] point = new double[2];
byte[] rgba = new byte[4];
rgba[3] = (byte) alpha;
int[][] bitmap = surface.Bitmap;
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
pixelToShading.TransformPoint(ref px, ref py);
if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
{
point[0] = px;
point[1] = py;
double[] color = shading.CalculateColor(point);
shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
bitmap[y][x] = (alpha << 24) + ((int) rgba[0] << 16) + ((int) rgba[1] << 8) + (int) rgba[2];
}
}
}
}
internal static void OpenDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfMatrix pixelToShading = QueueTable.DeployCondition(shading, matrix);
if (pixelToShading == null)
{
return;
}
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
double[] point = new double[2];
byte[] rgba = new byte[4];
rgba[3] = (byte) alpha;
byte[][] bitmap = surface.Bitmap;
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
pixelToShading.TransformPoint(ref px, ref py);
if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
{
point[0] = px;
point[1] = py;
double[] color = shading.CalculateColor(point);
shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
System.Buffer.BlockCopy(rgba, 0, bitmap[y], x * 4, 4);
}
}
}
}
internal static void FormatCommand(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 4)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double x1 = coords.GetElementAsNumber(2);
double y1 = coords.GetElementAsNumber(3);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
int width = surface.Width;
int height = surface.Height;
double dx = x1 - x0;
double dy = y1 - y0;
double lengthSquared = dx * dx + dy * dy;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
int[][] bitmap = surface.Bitmap;
int alphaIndex = 3;
int redIndex = 2;
int greenIndex = 1;
int blueIndex = 0;
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
int index = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
else if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
}
}
}
internal static void FormatCommand(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 4)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double x1 = coords.GetElementAsNumber(2);
double y1 = coords.GetElementAsNumber(3);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
int width = surface.Width;
int height = surface.Height;
double dx = x1 - x0;
double dy = y1 - y0;
double lengthSquared = dx * dx + dy * dy;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
int redIndex = 0;
int greenIndex = 1;
int blueIndex = 2;
int alphaIndex = 3;
byte[][] bitmap = surface.Bitmap;
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
int index = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
else if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
}
}
}
internal static void ClearNetwork(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 6)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double r0 = coords.GetElementAsNumber(2);
double x1 = coords.GetElementAsNumber(3);
double y1 = coords.GetElementAsNumber(4);
double r1 = coords.GetElementAsNumber(5);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
int width = surface.Width;
int height = surface.Height;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
bool endCircleInside = false;
if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
{
endCircleInside = true;
}
int redIndex = 2;
int greenIndex = 1;
int blueIndex = 0;
int alphaIndex = 3;
int[][] bitmap = surface.Bitmap;
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
double quadraticB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
double s;
if (quadraticA == 0.0)
{
s = -quadraticC / quadraticB;
}
else
{
double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
if (discriminant < 0.0)
{
continue;
}
double root = System.Math.Sqrt(discriminant);
double sLow;
double sHigh;
if (quadraticA > 0.0)
{
sLow = (-quadraticB - root) / (2.0 * quadraticA);
sHigh = (-quadraticB + root) / (2.0 * quadraticA);
}
else
{
sHigh = (-quadraticB - root) / (2.0 * quadraticA);
sLow = (-quadraticB + root) / (2.0 * quadraticA);
}
if (endCircleInside)
{
if (sLow >= 0.0 || shading.Extend[0])
{
s = sLow;
}
else
{
s = sHigh;
}
}
else if (sHigh <= 1.0 || shading.Extend[1])
{
s = sHigh;
}
else
{
s = sLow;
}
if (r0 + s * (r1 - r0) < 0.0)
{
continue;
}
}
int index = (int) (s * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
}
}
}
internal static void ClearNetwork(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 6)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double r0 = coords.GetElementAsNumber(2);
double x1 = coords.GetElementAsNumber(3);
double y1 = coords.GetElementAsNumber(4);
double r1 = coords.GetElementAsNumber(5);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
int width = surface.Width;
int height = surface.Height;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
bool endCircleInside = false;
if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
{
endCircleInside = true;
}
int redIndex = 0;
int greenIndex = 1;
int blueIndex = 2;
int alphaIndex = 3;
byte[][] bitmap = surface.Bitmap;
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
double quadraticB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
double s;
if (quadraticA == 0.0)
{
s = -quadraticC / quadraticB;
}
else
{
double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
if (discriminant < 0.0)
{
continue;
}
double root = System.Math.Sqrt(discriminant);
double sLow;
double sHigh;
if (quadraticA > 0.0)
{
sLow = (-quadraticB - root) / (2.0 * quadraticA);
sHigh = (-quadraticB + root) / (2.0 * quadraticA);
}
else
{
sHigh = (-quadraticB - root) / (2.0 * quadraticA);
sLow = (-quadraticB + root) / (2.0 * quadraticA);
}
if (endCircleInside)
{
if (sLow >= 0.0 || shading.Extend[0])
{
s = sLow;
}
else
{
s = sHigh;
}
}
else if (sHigh <= 1.0 || shading.Extend[1])
{
s = sHigh;
}
else
{
s = sLow;
}
if (r0 + s * (r1 - r0) < 0.0)
{
continue;
}
}
int index = (int) (s * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap[y], x * 4, 4);
}
}
}
internal static void ProcessDatabase(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] triangle = new DomainProvider[]
{
new DomainProvider(),
new DomainProvider(),
new DomainProvider()
};
while (!reader.CheckDatabase)
{
DomainProvider vertex = new DomainProvider();
int edgeFlag = reader.ListEmulator(vertex, matrix, renderingIntent);
if (edgeFlag == 0)
{
triangle[0] = vertex;
for (int i = 1; i < 3; i++)
{
reader.ListEmulator(triangle[i], matrix, renderingIntent);
}
}
else
{
if (edgeFlag == 1)
{
triangle[0] = triangle[1];
}
triangle[1] = triangle[2];
triangle[2] = vertex;
}
QueueTable.AddGroup(surface, alpha, triangle);
}
}
internal static void ProcessDatabase(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] triangle = new DomainProvider[]
{
new DomainProvider(),
new DomainProvider(),
new DomainProvider()
};
while (!reader.CheckDatabase)
{
DomainProvider vertex = new DomainProvider();
int edgeFlag = reader.ListEmulator(vertex, matrix, renderingIntent);
if (edgeFlag == 0)
{
triangle[0] = vertex;
for (int i = 1; i < 3; i++)
{
reader.ListEmulator(triangle[i], matrix, renderingIntent);
}
}
else
{
if (edgeFlag == 1)
{
triangle[0] = triangle[1];
}
triangle[1] = triangle[2];
triangle[2] = vertex;
}
QueueTable.AddGroup(surface, alpha, triangle);
}
}
internal static void RegisterGroup(GraphicShading shading, PdfStripRenderingSurface<int> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
{
return;
}
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] vertices = new DomainProvider[verticesPerRow * 2];
for (int i = 0; i < vertices.Length; i++)
{
vertices[i] = new DomainProvider();
}
if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, renderingIntent))
{
return;
}
int rowParity = 0;
int previousRowStart;
int currentRowStart;
for (;;)
{
previousRowStart = rowParity * verticesPerRow;
currentRowStart = (1 - rowParity) * verticesPerRow;
if (!reader.LoadReference(vertices, currentRowStart, verticesPerRow, matrix, renderingIntent))
{
break;
}
DomainProvider[] triangle = new DomainProvider[3];
for (int j = 1; j < verticesPerRow; j++)
{
triangle[0] = vertices[previousRowStart + j];
triangle[1] = vertices[currentRowStart + j - 1];
triangle[2] = vertices[previousRowStart + (j - 1)];
QueueTable.AddGroup(surface, alpha, triangle);
triangle[2] = vertices[currentRowStart + j];
QueueTable.AddGroup(surface, alpha, triangle);
}
rowParity = 1 - rowParity;
}
}
internal static void RegisterGroup(GraphicShading shading, PdfStripRenderingSurface<byte> surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
{
return;
}
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] vertices = new DomainProvider[verticesPerRow * 2];
for (int i = 0; i < vertices.Length; i++)
{
vertices[i] = new DomainProvider();
}
if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, renderingIntent))
{
return;
}
int rowParity = 0;
int previousRowStart;
int currentRowStart;
for (;;)
{
previousRowStart = rowParity * verticesPerRow;
currentRowStart = (1 - rowParity) * verticesPerRow;
if (!reader.LoadReference(vertices, currentRowStart, verticesPerRow, matrix, renderingIntent))
{
break;
}
DomainProvider[] triangle = new DomainProvider[3];
for (int j = 1; j < verticesPerRow; j++)
{
triangle[0] = vertices[previousRowStart + j];
triangle[1] = vertices[currentRowStart + j - 1];
triangle[2] = vertices[previousRowStart + (j - 1)];
QueueTable.AddGroup(surface, alpha, triangle);
triangle[2] = vertices[currentRowStart + j];
QueueTable.AddGroup(surface, alpha, triangle);
}
rowParity = 1 - rowParity;
}
}
private static void AddGroup(PdfStripRenderingSurface<int> surface, int alpha, DomainProvider[] triangle)
{
double minY = triangle[0].firstMessage;
double maxY = triangle[0].firstMessage;
for (int i = 1; i < 3; i++)
{
if (minY > triangle[i].firstMessage)
{
minY = triangle[i].firstMessage;
}
if (maxY < triangle[i].firstMessage)
{
maxY = triangle[i].firstMessage;
}
}
if (minY == maxY)
{
return;
}
int startY = (int) System.Math.Floor(minY);
int endY = (int) System.Math.Ceiling(maxY);
if (startY < 0)
{
startY = 0;
}
int width = surface.Width;
int height = surface.Height;
byte[] pixel = new byte[4];
double[] edgeX = new double[3];
double[] edgeRed = new double[3];
double[] edgeGreen = new double[3];
double[] edgeBlue = new double[3];
int redIndex = 2;
int greenIndex = 1;
int blueIndex = 0;
int alphaIndex = 3;
int[][] bitmap = surface.Bitmap;
pixel[alphaIndex] = (byte) alpha;
if (endY >= height)
{
endY = height - 1;
}
for (int y = startY; y <= endY; y++)
{
int edgeCount = 0;
for (int edge = 0; edge < 3; edge++)
{
DomainProvider start = triangle[edge];
DomainProvider end = triangle[(edge + 1) % 3];
if (QueueTable.AllocateControl(y, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref edgeX[edgeCount]))
{
edgeRed[edgeCount] = start.previousUrl + (end.previousUrl - start.previousUrl) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeGreen[edgeCount] = start.firstLine + (end.firstLine - start.firstLine) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeBlue[edgeCount] = start.namesList + (end.namesList - start.namesList) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeCount++;
}
}
if (edgeCount == 2)
{
int spanStart;
int spanEnd;
int left;
int right;
if (edgeX[0] < edgeX[1])
{
spanStart = (int) System.Math.Floor(edgeX[0]);
spanEnd = (int) System.Math.Ceiling(edgeX[1]);
left = 0;
right = 1;
}
else
{
spanStart = (int) System.Math.Floor(edgeX[1]);
spanEnd = (int) System.Math.Ceiling(edgeX[0]);
left = 1;
right = 0;
}
int clippedStart = spanStart;
int clippedEnd = spanEnd;
if (clippedStart < 0)
{
clippedStart = 0;
}
if (clippedEnd > width)
{
clippedEnd = width;
}
double redStep = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
double greenStep = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
double blueStep = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
double red = edgeRed[left] + (double) (clippedStart - spanStart) * redStep;
double green = edgeGreen[left] + (double) (clippedStart - spanStart) * greenStep;
double blue = edgeBlue[left] + (double) (clippedStart - spanStart) * blueStep;
for (int x = clippedStart; x < clippedEnd; x++)
{
red += redStep;
green += greenStep;
blue += blueStep;
pixel[redIndex] = (byte) (red * 255.0 + 0.5);
pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
}
}
}
}
private static void AddGroup(PdfStripRenderingSurface<byte> surface, int alpha, DomainProvider[] triangle)
{
double minY = triangle[0].firstMessage;
double maxY = triangle[0].firstMessage;
for (int i = 1; i < 3; i++)
{
if (minY > triangle[i].firstMessage)
{
minY = triangle[i].firstMessage;
}
if (maxY < triangle[i].firstMessage)
{
maxY = triangle[i].firstMessage;
}
}
if (minY == maxY)
{
return;
}
int startY = (int) System.Math.Floor(minY);
int endY = (int) System.Math.Ceiling(maxY);
if (startY < 0)
{
startY = 0;
}
int width = surface.Width;
int height = surface.Height;
byte[] pixel = new byte[4];
double[] edgeX = new double[3];
double[] edgeRed = new double[3];
double[] edgeGreen = new double[3];
double[] edgeBlue = new double[3];
int redIndex = 0;
int greenIndex = 1;
int blueIndex = 2;
int alphaIndex = 3;
byte[][] bitmap = surface.Bitmap;
pixel[alphaIndex] = (byte) alpha;
if (endY >= height)
{
endY = height - 1;
}
for (int y = startY; y <= endY; y++)
{
int edgeCount = 0;
for (int edge = 0; edge < 3; edge++)
{
DomainProvider start = triangle[edge];
DomainProvider end = triangle[(edge + 1) % 3];
if (QueueTable.AllocateControl(y, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref edgeX[edgeCount]))
{
edgeRed[edgeCount] = start.previousUrl + (end.previousUrl - start.previousUrl) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeGreen[edgeCount] = start.firstLine + (end.firstLine - start.firstLine) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeBlue[edgeCount] = start.namesList + (end.namesList - start.namesList) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeCount++;
}
}
if (edgeCount == 2)
{
int spanStart;
int spanEnd;
int left;
int right;
if (edgeX[0] < edgeX[1])
{
spanStart = (int) System.Math.Floor(edgeX[0]);
spanEnd = (int) System.Math.Ceiling(edgeX[1]);
left = 0;
right = 1;
}
else
{
spanStart = (int) System.Math.Floor(edgeX[1]);
spanEnd = (int) System.Math.Ceiling(edgeX[0]);
left = 1;
right = 0;
}
int clippedStart = spanStart;
int clippedEnd = spanEnd;
if (clippedStart < 0)
{
clippedStart = 0;
}
if (clippedEnd > width)
{
clippedEnd = width;
}
double redStep = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
double greenStep = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
double blueStep = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
double red = edgeRed[left] + (double) (clippedStart - spanStart) * redStep;
double green = edgeGreen[left] + (double) (clippedStart - spanStart) * greenStep;
double blue = edgeBlue[left] + (double) (clippedStart - spanStart) * blueStep;
for (int x = clippedStart; x < clippedEnd; x++)
{
red += redStep;
green += greenStep;
blue += blueStep;
pixel[redIndex] = (byte) (red * 255.0 + 0.5);
pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
System.Buffer.BlockCopy(pixel, 0, bitmap[y], x * 4, 4);
}
}
}
}
internal static void OpenDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfMatrix pixelToShading = QueueTable.DeployCondition(shading, matrix);
if (pixelToShading == null)
{
return;
}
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
double[] point = new double[2];
byte[] rgba = new byte[4];
rgba[3] = (byte) alpha;
PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
if (intSurface != null)
{
int[] intBitmap = intSurface.Bitmap;
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
pixelToShading.TransformPoint(ref px, ref py);
if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
{
point[0] = px;
point[1] = py;
double[] color = shading.CalculateColor(point);
shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
intBitmap[y * width + x] = (alpha << 24) + ((int) rgba[0] << 16) + ((int) rgba[1] << 8) + (int) rgba[2];
}
}
}
return;
}
PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
if (byteSurface != null)
{
byte[] byteBitmap = byteSurface.Bitmap;
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
pixelToShading.TransformPoint(ref px, ref py);
if (px >= xMin && px <= xMax && py >= yMin && py <= yMax)
{
point[0] = px;
point[1] = py;
double[] color = shading.CalculateColor(point);
shading.ColorSpace.ConvertToRgb(color, 0, rgba, 0, renderingIntent);
System.Buffer.BlockCopy(rgba, 0, byteBitmap, (y * width + x) * 4, 4);
}
}
}
}
}
internal static void FormatCommand(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 4)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double x1 = coords.GetElementAsNumber(2);
double y1 = coords.GetElementAsNumber(3);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
int width = surface.Width;
int height = surface.Height;
double dx = x1 - x0;
double dy = y1 - y0;
double lengthSquared = dx * dx + dy * dy;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
System.Array bitmap = null;
int redIndex = 0;
int greenIndex = 0;
int blueIndex = 0;
int alphaIndex = 0;
PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
if (intSurface != null)
{
bitmap = intSurface.Bitmap;
alphaIndex = 3;
redIndex = 2;
greenIndex = 1;
blueIndex = 0;
}
else
{
PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
if (byteSurface != null)
{
redIndex = 0;
greenIndex = 1;
blueIndex = 2;
alphaIndex = 3;
bitmap = byteSurface.Bitmap;
}
}
if (bitmap != null)
{
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
int index = (int) (((px - x0) * dx + (py - y0) * dy) / lengthSquared * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
else if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
}
}
}
}
internal static void ClearNetwork(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
PdfCosArray coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
if (coords == null || coords.Length < 6)
{
return;
}
double x0 = coords.GetElementAsNumber(0);
double y0 = coords.GetElementAsNumber(1);
double r0 = coords.GetElementAsNumber(2);
double x1 = coords.GetElementAsNumber(3);
double y1 = coords.GetElementAsNumber(4);
double r1 = coords.GetElementAsNumber(5);
double domainStart = 0.0;
double domainEnd = 1.0;
PdfCosArray domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
if (domain != null && domain.Length > 1)
{
domainStart = domain.GetElementAsNumber(0);
domainEnd = domain.GetElementAsNumber(1);
}
double quadraticA = (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) - (r0 - r1) * (r0 - r1);
int width = surface.Width;
int height = surface.Height;
PdfMatrix inverseMatrix = new PdfMatrix(matrix);
inverseMatrix.Invert();
bool endCircleInside = false;
if (r0 > r1 && System.Math.Sqrt((x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1)) < r0 - r1)
{
endCircleInside = true;
}
System.Array bitmap = null;
int redIndex = 0;
int greenIndex = 0;
int blueIndex = 0;
int alphaIndex = 0;
PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
if (intSurface != null)
{
bitmap = intSurface.Bitmap;
alphaIndex = 3;
redIndex = 2;
greenIndex = 1;
blueIndex = 0;
}
else
{
PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
if (byteSurface != null)
{
redIndex = 0;
greenIndex = 1;
blueIndex = 2;
alphaIndex = 3;
bitmap = byteSurface.Bitmap;
}
}
if (bitmap != null)
{
double[] t = new double[1];
byte[] colorTable = new byte[1024];
byte[] rgb = new byte[3];
for (int i = 0; i < 256; i++)
{
t[0] = (domainEnd - domainStart) * (double) i / 256.0 + domainStart;
double[] color = shading.CalculateColor(t);
shading.ColorSpace.ConvertToRgb(color, 0, rgb, 0, renderingIntent);
colorTable[4 * i + alphaIndex] = (byte) alpha;
colorTable[4 * i + redIndex] = rgb[0];
colorTable[4 * i + greenIndex] = rgb[1];
colorTable[4 * i + blueIndex] = rgb[2];
}
for (int y = 0; y < height; y++)
{
for (int x = 0; x < width; x++)
{
double px = (double) x;
double py = (double) y;
inverseMatrix.TransformPoint(ref px, ref py);
double quadraticB = -2.0 * ((px - x0) * (x1 - x0) + (py - y0) * (y1 - y0) + r0 * (r1 - r0));
double quadraticC = (px - x0) * (px - x0) + (py - y0) * (py - y0) - r0 * r0;
double s;
if (quadraticA == 0.0)
{
s = -quadraticC / quadraticB;
}
else
{
double discriminant = quadraticB * quadraticB - 4.0 * quadraticA * quadraticC;
if (discriminant < 0.0)
{
continue;
}
double root = System.Math.Sqrt(discriminant);
double sLow;
double sHigh;
if (quadraticA > 0.0)
{
sLow = (-quadraticB - root) / (2.0 * quadraticA);
sHigh = (-quadraticB + root) / (2.0 * quadraticA);
}
else
{
sHigh = (-quadraticB - root) / (2.0 * quadraticA);
sLow = (-quadraticB + root) / (2.0 * quadraticA);
}
if (endCircleInside)
{
if (sLow >= 0.0 || shading.Extend[0])
{
s = sLow;
}
else
{
s = sHigh;
}
}
else if (sHigh <= 1.0 || shading.Extend[1])
{
s = sHigh;
}
else
{
s = sLow;
}
if (r0 + s * (r1 - r0) < 0.0)
{
continue;
}
}
int index = (int) (s * 255.0);
if (index < 0)
{
if (!shading.Extend[0])
{
continue;
}
index = 0;
}
if (index >= 256)
{
if (!shading.Extend[1])
{
continue;
}
index = 255;
}
System.Buffer.BlockCopy(colorTable, index * 4, bitmap, (y * width + x) * 4, 4);
}
}
}
}
internal static void ProcessDatabase(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] triangle = new DomainProvider[]
{
new DomainProvider(),
new DomainProvider(),
new DomainProvider()
};
while (!reader.CheckDatabase)
{
DomainProvider vertex = new DomainProvider();
int edgeFlag = reader.ListEmulator(vertex, matrix, renderingIntent);
if (edgeFlag == 0)
{
triangle[0] = vertex;
for (int i = 1; i < 3; i++)
{
reader.ListEmulator(triangle[i], matrix, renderingIntent);
}
}
else
{
if (edgeFlag == 1)
{
triangle[0] = triangle[1];
}
triangle[1] = triangle[2];
triangle[2] = vertex;
}
QueueTable.AddGroup(surface, alpha, triangle);
}
}
internal static void RegisterGroup(GraphicShading shading, PdfRenderingSurface surface, PdfMatrix matrix, int alpha, int renderingIntent)
{
int verticesPerRow = (int) shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0.0);
if (verticesPerRow < 2 || verticesPerRow > int.MaxValue / 2)
{
return;
}
VectorStream reader = new VectorStream();
if (!reader.RebuildSymbol(shading))
{
return;
}
DomainProvider[] vertices = new DomainProvider[verticesPerRow * 2];
for (int i = 0; i < vertices.Length; i++)
{
vertices[i] = new DomainProvider();
}
if (!reader.LoadReference(vertices, 0, verticesPerRow, matrix, renderingIntent))
{
return;
}
int rowParity = 0;
int previousRowStart;
int currentRowStart;
for (;;)
{
previousRowStart = rowParity * verticesPerRow;
currentRowStart = (1 - rowParity) * verticesPerRow;
if (!reader.LoadReference(vertices, currentRowStart, verticesPerRow, matrix, renderingIntent))
{
break;
}
DomainProvider[] triangle = new DomainProvider[3];
for (int j = 1; j < verticesPerRow; j++)
{
triangle[0] = vertices[previousRowStart + j];
triangle[1] = vertices[currentRowStart + j - 1];
triangle[2] = vertices[previousRowStart + (j - 1)];
QueueTable.AddGroup(surface, alpha, triangle);
triangle[2] = vertices[currentRowStart + j];
QueueTable.AddGroup(surface, alpha, triangle);
}
rowParity = 1 - rowParity;
}
}
private static void AddGroup(PdfRenderingSurface surface, int alpha, DomainProvider[] triangle)
{
double minY = triangle[0].firstMessage;
double maxY = triangle[0].firstMessage;
for (int i = 1; i < 3; i++)
{
if (minY > triangle[i].firstMessage)
{
minY = triangle[i].firstMessage;
}
if (maxY < triangle[i].firstMessage)
{
maxY = triangle[i].firstMessage;
}
}
if (minY == maxY)
{
return;
}
int startY = (int) System.Math.Floor(minY);
int endY = (int) System.Math.Ceiling(maxY);
if (startY < 0)
{
startY = 0;
}
int width = surface.Width;
int height = surface.Height;
byte[] pixel = new byte[4];
double[] edgeX = new double[3];
double[] edgeRed = new double[3];
double[] edgeGreen = new double[3];
double[] edgeBlue = new double[3];
System.Array bitmap = null;
int redIndex = 0;
int greenIndex = 0;
int blueIndex = 0;
int alphaIndex = 0;
PdfIntRenderingSurface intSurface = surface as PdfIntRenderingSurface;
if (intSurface != null)
{
bitmap = intSurface.Bitmap;
alphaIndex = 3;
redIndex = 2;
greenIndex = 1;
blueIndex = 0;
}
else
{
PdfByteRenderingSurface byteSurface = surface as PdfByteRenderingSurface;
if (byteSurface != null)
{
redIndex = 0;
greenIndex = 1;
blueIndex = 2;
alphaIndex = 3;
bitmap = byteSurface.Bitmap;
}
}
pixel[alphaIndex] = (byte) alpha;
if (endY >= height)
{
endY = height - 1;
}
for (int y = startY; y <= endY; y++)
{
int edgeCount = 0;
for (int edge = 0; edge < 3; edge++)
{
DomainProvider start = triangle[edge];
DomainProvider end = triangle[(edge + 1) % 3];
if (QueueTable.AllocateControl(y, start.parentMessage, start.firstMessage, end.parentMessage, end.firstMessage, ref edgeX[edgeCount]))
{
edgeRed[edgeCount] = start.previousUrl + (end.previousUrl - start.previousUrl) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeGreen[edgeCount] = start.firstLine + (end.firstLine - start.firstLine) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeBlue[edgeCount] = start.namesList + (end.namesList - start.namesList) * (double) (y - start.firstMessage) / (end.firstMessage - start.firstMessage);
edgeCount++;
}
}
if (edgeCount == 2)
{
int spanStart;
int spanEnd;
int left;
int right;
if (edgeX[0] < edgeX[1])
{
spanStart = (int) System.Math.Floor(edgeX[0]);
spanEnd = (int) System.Math.Ceiling(edgeX[1]);
left = 0;
right = 1;
}
else
{
spanStart = (int) System.Math.Floor(edgeX[1]);
spanEnd = (int) System.Math.Ceiling(edgeX[0]);
left = 1;
right = 0;
}
int clippedStart = spanStart;
int clippedEnd = spanEnd;
if (clippedStart < 0)
{
clippedStart = 0;
}
if (clippedEnd > width)
{
clippedEnd = width;
}
double redStep = (edgeRed[right] - edgeRed[left]) / (double) (spanEnd - spanStart);
double greenStep = (edgeGreen[right] - edgeGreen[left]) / (double) (spanEnd - spanStart);
double blueStep = (edgeBlue[right] - edgeBlue[left]) / (double) (spanEnd - spanStart);
double red = edgeRed[left] + (double) (clippedStart - spanStart) * redStep;
double green = edgeGreen[left] + (double) (clippedStart - spanStart) * greenStep;
double blue = edgeBlue[left] + (double) (clippedStart - spanStart) * blueStep;
for (int x = clippedStart; x < clippedEnd; x++)
{
red += redStep;
green += greenStep;
blue += blueStep;
pixel[redIndex] = (byte) (red * 255.0 + 0.5);
pixel[greenIndex] = (byte) (green * 255.0 + 0.5);
pixel[blueIndex] = (byte) (blue * 255.0 + 0.5);
System.Buffer.BlockCopy(pixel, 0, bitmap, (y * width + x) * 4, 4);
}
}
}
}
}
}
