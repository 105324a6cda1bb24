using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MemoryTable
	{
        internal const int versionAvailable = 256;

		private static PdfMatrix GetShadingTransform(GraphicShading shading, PdfMatrix matrix)
		{
            PdfMatrix shadingMatrix = new PdfMatrix();
            PdfCosArray matrixArray = shading.CosShading[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
                shadingMatrix = new PdfMatrix(matrixArray.GetElementAsNumber(0), matrixArray.GetElementAsNumber(1), matrixArray.GetElementAsNumber(2),
                    matrixArray.GetElementAsNumber(3), matrixArray.GetElementAsNumber(4), matrixArray.GetElementAsNumber(5));
            PdfMatrix inverse = new PdfMatrix(matrix);
            inverse.Invert();

            PdfMatrix inverseShading = new PdfMatrix(shadingMatrix);
            inverseShading.Invert();

            inverse.Multiply(inverseShading, true);
            return inverse;
		}

        private static Boolean IntersectScanline(int scanline, double x0, double y0,
           double x1, double y1, ref double x)
        {
            if (y0 == y1)
                return false;

            if (y0 < y1)
            {
                if ((scanline < y0) || (scanline > y1))
                    return false;
            }
            else
            {
                if ((scanline < y1) || (scanline > y0))
                    return false;
            }
            x = x0 + (x1 - x0) * (scanline - y0) / (y1 - y0);

            return true;
        }

		#region Axial

		internal static void SaveMenu(GraphicShading shading, PdfStripRenderingSurface<int> surface,
		  PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix _matrix = GetShadingTransform(shading, matrix);

			if (_matrix == null)
				return;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_domain.Length < 4)
                return;

            double _domain_x_min = _domain.GetElementAsNumber(0);
            double _domain_x_max = _domain.GetElementAsNumber(1);
            double _domain_y_min = _domain.GetElementAsNumber(2);
            double _domain_y_max = _domain.GetElementAsNumber(3);

            int _width = surface.Width;
            int _height = surface.Height;

			double[] _color_values = new double[2];
			double[] _colorComponents;

			byte[] _transparent_pixel = new byte[4];
			_transparent_pixel[3] = (byte)alpha;

			int[][] _bitmap = surface.Bitmap;
			for (int y2 = 0; y2 < _height; y2++)
			{
				for (int x2 = 0; x2 < _width; x2++)
				{
					double x1 = x2;
					double y1 = y2;
					_matrix.TransformPoint(ref x1, ref y1);

                    if ((x1 < _domain_x_min) || (x1 > _domain_x_max) ||
                      (y1 < _domain_y_min) || (y1 > _domain_y_max))
                        continue;

					// transform to shading space

					_color_values[0] = x1;
					_color_values[1] = y1;

					_colorComponents = shading.CalculateColor(_color_values);

					shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _transparent_pixel, 0, colorOptions);

					_bitmap[y2][x2] = alpha << 24 | _transparent_pixel[0] << 16 | _transparent_pixel[1] << 8 | _transparent_pixel[2];
				}
			}
		}

        internal static void SaveMenu(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfMatrix _matrix = GetShadingTransform(shading, matrix);

            if (_matrix == null)
                return;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
            if (_domain.Length < 4)
                return;

            double _domain_x_min = _domain.GetElementAsNumber(0);
            double _domain_x_max = _domain.GetElementAsNumber(1);
            double _domain_y_min = _domain.GetElementAsNumber(2);
            double _domain_y_max = _domain.GetElementAsNumber(3);

            int _width = surface.Width;
            int _height = surface.Height;

            double[] _color_values = new double[2];
            double[] _colorComponents;

            byte[] _transparent_pixel = new byte[4];
            _transparent_pixel[3] = (byte)alpha;

            byte[][] _bitmap = surface.Bitmap;
            for (int y2 = 0; y2 < _height; y2++)
            {
                for (int x2 = 0; x2 < _width; x2++)
                {
                    double x1 = x2;
                    double y1 = y2;
                    _matrix.TransformPoint(ref x1, ref y1);

                    if ((x1 < _domain_x_min) || (x1 > _domain_x_max) ||
                      (y1 < _domain_y_min) || (y1 > _domain_y_max))
                        continue;

                    // transform to shading space

                    _color_values[0] = x1;
                    _color_values[1] = y1;

                    _colorComponents = shading.CalculateColor(_color_values);

                    shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _transparent_pixel, 0, colorOptions);

					Buffer.BlockCopy(_transparent_pixel, 0, _bitmap[y2], x2 * 4, 4);
                }
            }
        }

        internal static void RemoveProject(GraphicShading shading, PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((_coords == null) || (_coords.Length < 4))
                return;

            double _x0 = _coords.GetElementAsNumber(0);
            double _y0 = _coords.GetElementAsNumber(1);
            double _x1 = _coords.GetElementAsNumber(2);
            double _y1 = _coords.GetElementAsNumber(3);

            double _t0 = 0.0;
            double _t1 = 1.0;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }
            int _width = surface.Width;
            int _height = surface.Height;

            double _dx = _x1 - _x0;
            double _dy = _y1 - _y0;

            double _d = _dx * _dx + _dy * _dy;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();

            int[][] _bitmap = surface.Bitmap;

            int _alpha_index = 3;
            int _red_index = 2;
            int _green_index = 1;
            int _blue_index = 0;

            double[] _color_values = new double[1];
            double[] _colorComponents;

            byte[] _color_table = new byte[1024];
            byte[] _color_rgb = new byte[3];

            for (int col = 0; col < 256; col++)
            {
                _color_values[0] = (_t1 - _t0) * col / 256 + _t0;

                _colorComponents = shading.CalculateColor(_color_values);

                shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _color_rgb, 0, colorOptions);

                _color_table[col * 4 + _alpha_index] = (byte)alpha;
                _color_table[col * 4 + _red_index] = _color_rgb[0];
                _color_table[col * 4 + _green_index] = _color_rgb[1];
                _color_table[col * 4 + _blue_index] = _color_rgb[2];
            }

            for (int y2 = 0; y2 < _height; y2++)
            {
                for (int x2 = 0; x2 < _width; x2++)
                {
                    double x0 = x2;
                    double y0 = y2;
                    _matrix.TransformPoint(ref x0, ref y0);

                    int _color = (int)(((x0 - _x0) * _dx + (y0 - _y0) * _dy) / _d * 255);
                    if (_color < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        _color = 0;
                    }
                    else if (_color >= 256)
                    {
                        if (!shading.Extend[1])
                            continue;

                        _color = 255;
                    }
					Buffer.BlockCopy(_color_table, _color * 4, _bitmap[y2], x2 * 4, 4);
                }
            }
        }

        internal static void RemoveProject(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((_coords == null) || (_coords.Length < 4))
                return;

            double _x0 = _coords.GetElementAsNumber(0);
            double _y0 = _coords.GetElementAsNumber(1);
            double _x1 = _coords.GetElementAsNumber(2);
            double _y1 = _coords.GetElementAsNumber(3);

            double _t0 = 0.0;
            double _t1 = 1.0;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }
            int _width = surface.Width;
            int _height = surface.Height;

            double _dx = _x1 - _x0;
            double _dy = _y1 - _y0;

            double _d = _dx * _dx + _dy * _dy;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();

            int _red_index = 0;
            int _green_index = 1;
            int _blue_index = 2;
            int _alpha_index = 3;

            byte[][] _bitmap = surface.Bitmap;

            double[] _color_values = new double[1];
            double[] _colorComponents;

            byte[] _color_table = new byte[1024];
            byte[] _color_rgb = new byte[3];

            for (int col = 0; col < 256; col++)
            {
                _color_values[0] = (_t1 - _t0) * col / 256 + _t0;

                _colorComponents = shading.CalculateColor(_color_values);

                shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _color_rgb, 0, colorOptions);

                _color_table[col * 4 + _alpha_index] = (byte)alpha;
                _color_table[col * 4 + _red_index] = _color_rgb[0];
                _color_table[col * 4 + _green_index] = _color_rgb[1];
                _color_table[col * 4 + _blue_index] = _color_rgb[2];
            }

            for (int y2 = 0; y2 < _height; y2++)
            {
                for (int x2 = 0; x2 < _width; x2++)
                {
                    double x0 = x2;
                    double y0 = y2;
                    _matrix.TransformPoint(ref x0, ref y0);

                    int _color = (int)(((x0 - _x0) * _dx + (y0 - _y0) * _dy) / _d * 255);
                    if (_color < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        _color = 0;
                    }
                    else if (_color >= 256)
                    {
                        if (!shading.Extend[1])
                            continue;

                        _color = 255;
                    }
					Buffer.BlockCopy(_color_table, _color * 4, _bitmap[y2], x2 * 4, 4);
                }
            }
        }

		#endregion

		#region Radial

		internal static void ShowAssembly(GraphicShading shading, PdfStripRenderingSurface<int> surface,
		  PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
			if ((_coords == null) || (_coords.Length < 6))
				return;

			double _x0 = _coords.GetElementAsNumber(0);
			double _y0 = _coords.GetElementAsNumber(1);
			double _r0 = _coords.GetElementAsNumber(2);
			double _x1 = _coords.GetElementAsNumber(3);
			double _y1 = _coords.GetElementAsNumber(4);
			double _r1 = _coords.GetElementAsNumber(5);

			double _t0 = 0.0;
			double _t1 = 1.0;

			PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
			if (_domain != null)
			{
				if (_domain.Length > 1)
				{
					_t0 = _domain.GetElementAsNumber(0);
					_t1 = _domain.GetElementAsNumber(1);
				}
			}

			double a = (_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1) - (_r0 - _r1) * (_r0 - _r1);

			int _width = surface.Width;
			int _height = surface.Height;

			PdfMatrix _matrix = new PdfMatrix(matrix);
			_matrix.Invert();

			bool extend2 = false;
			// if one circle inside other
			if (_r0 > _r1)
			{
				if ((int)Math.Sqrt((_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1)) < (_r0 - _r1))
					extend2 = true;
			}

			int _alpha_index = 3;
			int _red_index = 2;
			int _green_index = 1;
			int _blue_index = 0;

			int[][] _bitmap = surface.Bitmap;

			double[] _color_values = new double[1];
			double[] _colorComponents;

			byte[] _color_table = new byte[1024];
			byte[] _colorRgb = new byte[3];

			for (int col = 0; col < 256; col++)
			{
				_color_values[0] = (_t1 - _t0) * col / 256 + _t0;

				_colorComponents = shading.CalculateColor(_color_values);

				shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _colorRgb, 0, colorOptions);

				_color_table[col * 4 + _alpha_index] = (byte)alpha;
				_color_table[col * 4 + _red_index] = _colorRgb[0];
				_color_table[col * 4 + _green_index] = _colorRgb[1];
				_color_table[col * 4 + _blue_index] = _colorRgb[2];
			}

			for (int y2 = 0; y2 < _height; y2++)
			{
				for (int x2 = 0; x2 < _width; x2++)
				{
					double _x0_1 = x2;
					double _y0_1 = y2;
					_matrix.TransformPoint(ref _x0_1, ref _y0_1);

					double _b = -2 * ((_x0_1 - _x0) * (_x1 - _x0) + (_y0_1 - _y0) * (_y1 - _y0) + _r0 * (_r1 - _r0));
					double _c = (_x0_1 - _x0) * (_x0_1 - _x0) + (_y0_1 - _y0) * (_y0_1 - _y0) - _r0 * _r0;

					double t;
					if (a == 0)
					{
						t = -_c / _b;
					}
					else
					{
						double _d = _b * _b - 4 * a * _c;
						if (_d < 0)
							continue;

						double sqrt_d = Math.Sqrt(_d);

						double tMin;
						double tMax;
						if (a > 0)
						{
							tMin = (-_b - sqrt_d) / (2 * a);
							tMax = (-_b + sqrt_d) / (2 * a);
						}
						else
						{
							tMax = (-_b - sqrt_d) / (2 * a);
							tMin = (-_b + sqrt_d) / (2 * a);
						}

						if (extend2)
						{
							if ((tMin >= 0) || shading.Extend[0])
								t = tMin;
							else
								t = tMax;
						}
						else
						{
							if ((tMax <= 1) || shading.Extend[1])
								t = tMax;
							else
								t = tMin;
						}

						if (_r0 + t * (_r1 - _r0) < 0)
							continue;
					}

					int _color = (int)(t * 255);
					if (_color < 0)
					{
						if (!shading.Extend[0])
							continue;

						_color = 0;
					}
					if (_color >= 256)
					{
						if (!shading.Extend[1])
							continue;

						_color = 255;
					}

					Buffer.BlockCopy(_color_table, _color * 4, _bitmap[y2], x2 * 4, 4);
				}
			}
		}

        internal static void ShowAssembly(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((_coords == null) || (_coords.Length < 6))
                return;

            double _x0 = _coords.GetElementAsNumber(0);
            double _y0 = _coords.GetElementAsNumber(1);
            double _r0 = _coords.GetElementAsNumber(2);
            double _x1 = _coords.GetElementAsNumber(3);
            double _y1 = _coords.GetElementAsNumber(4);
            double _r1 = _coords.GetElementAsNumber(5);

            double _t0 = 0.0;
            double _t1 = 1.0;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            double a = (_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1) - (_r0 - _r1) * (_r0 - _r1);

            int _width = surface.Width;
            int _height = surface.Height;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();

            bool extend2 = false;
            // if one circle inside other
            if (_r0 > _r1)
            {
                if ((int)Math.Sqrt((_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1)) < (_r0 - _r1))
                    extend2 = true;
            }

            int _red_index = 0;
            int _green_index = 1;
            int _blue_index = 2;
            int _alpha_index = 3;

            byte[][] _bitmap = surface.Bitmap;

            double[] _color_values = new double[1];
            double[] _colorComponents;

            byte[] _color_table = new byte[1024];
            byte[] _colorRgb = new byte[3];

            for (int col = 0; col < 256; col++)
            {
                _color_values[0] = (_t1 - _t0) * col / 256 + _t0;

                _colorComponents = shading.CalculateColor(_color_values);

                shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _colorRgb, 0, colorOptions);

                _color_table[col * 4 + _alpha_index] = (byte)alpha;
                _color_table[col * 4 + _red_index] = _colorRgb[0];
                _color_table[col * 4 + _green_index] = _colorRgb[1];
                _color_table[col * 4 + _blue_index] = _colorRgb[2];
            }

            for (int y2 = 0; y2 < _height; y2++)
            {
                for (int x2 = 0; x2 < _width; x2++)
                {
                    double _x0_1 = x2;
                    double _y0_1 = y2;
                    _matrix.TransformPoint(ref _x0_1, ref _y0_1);

                    double _b = -2 * ((_x0_1 - _x0) * (_x1 - _x0) + (_y0_1 - _y0) * (_y1 - _y0) + _r0 * (_r1 - _r0));
                    double _c = (_x0_1 - _x0) * (_x0_1 - _x0) + (_y0_1 - _y0) * (_y0_1 - _y0) - _r0 * _r0;

                    double t;
                    if (a == 0)
                    {
                        t = -_c / _b;
                    }
                    else
                    {
                        double _d = _b * _b - 4 * a * _c;
                        if (_d < 0)
                            continue;

                        double sqrt_d = Math.Sqrt(_d);

                        double tMin;
                        double tMax;
                        if (a > 0)
                        {
                            tMin = (-_b - sqrt_d) / (2 * a);
                            tMax = (-_b + sqrt_d) / (2 * a);
                        }
                        else
                        {
                            tMax = (-_b - sqrt_d) / (2 * a);
                            tMin = (-_b + sqrt_d) / (2 * a);
                        }

                        if (extend2)
                        {
                            if ((tMin >= 0) || shading.Extend[0])
                                t = tMin;
                            else
                                t = tMax;
                        }
                        else
                        {
                            if ((tMax <= 1) || shading.Extend[1])
                                t = tMax;
                            else
                                t = tMin;
                        }

                        if (_r0 + t * (_r1 - _r0) < 0)
                            continue;
                    }

                    int _color = (int)(t * 255);
                    if (_color < 0)
                    {
                        if (!shading.Extend[0])
                            continue;

                        _color = 0;
                    }
                    if (_color >= 256)
                    {
                        if (!shading.Extend[1])
                            continue;

                        _color = 255;
                    }
					Buffer.BlockCopy(_color_table, _color * 4, _bitmap[y2], x2 * 4, 4);
				}
            }
        }

		#endregion

		#region FreeForm

		internal static void BatchBuildActivator(GraphicShading shading, PdfStripRenderingSurface<int> surface,
		  PdfMatrix matrix, int alpha, int colorOptions)
		{
			CommandContext _triangles = new CommandContext();
			if (!_triangles.QuoteDockingPane(shading))
				return;

			TreeNodeScope[] _nodes = new TreeNodeScope[3] { new TreeNodeScope(), new TreeNodeScope(), new TreeNodeScope() };

			while (!_triangles.ToggleDatabase)
			{
				TreeNodeScope _new_node = new TreeNodeScope();

				int _count = _triangles.UncheckPlugin(_new_node, matrix, colorOptions);
				if (_count == 0)
				{
					_nodes[0] = _new_node;
					for (int k = 1; k < 3; k++)
						_triangles.UncheckPlugin(_nodes[k], matrix, colorOptions);
				}
				else
				{
					if (_count == 1)
						_nodes[0] = _nodes[1];

					_nodes[1] = _nodes[2];
					_nodes[2] = _new_node;
				}

				FillTriangle(surface, alpha, _nodes);
			}
		}

        internal static void BatchBuildActivator(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            CommandContext _triangles = new CommandContext();
            if (!_triangles.QuoteDockingPane(shading))
                return;

            TreeNodeScope[] _nodes = new TreeNodeScope[3] { new TreeNodeScope(), new TreeNodeScope(), new TreeNodeScope() };

            while (!_triangles.ToggleDatabase)
            {
                TreeNodeScope _new_node = new TreeNodeScope();

                int _count = _triangles.UncheckPlugin(_new_node, matrix, colorOptions);
                if (_count == 0)
                {
                    _nodes[0] = _new_node;
                    for (int k = 1; k < 3; k++)
                        _triangles.UncheckPlugin(_nodes[k], matrix, colorOptions);
                }
                else
                {
                    if (_count == 1)
                        _nodes[0] = _nodes[1];

                    _nodes[1] = _nodes[2];
                    _nodes[2] = _new_node;
                }

                FillTriangle(surface, alpha, _nodes);
            }
        }

        internal static void EnableComponent(GraphicShading shading, PdfStripRenderingSurface<int> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            int _vertex_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if ((_vertex_per_row < 2) || (_vertex_per_row > int.MaxValue / 2))
                return;

            CommandContext _patches = new CommandContext();
            if (!_patches.QuoteDockingPane(shading))
                return;

            TreeNodeScope[] _nodes = new TreeNodeScope[_vertex_per_row * 2];

            for (int index = 0; index < _nodes.Length; index++)
                _nodes[index] = new TreeNodeScope();

            if (!_patches.DeployTreeNode(_nodes, 0, _vertex_per_row, matrix, colorOptions))
                return;

            int _node_row = 0;

            while (true)
            {
                int _first_node_index = _node_row * _vertex_per_row;
                int _next_node_index = (1 - _node_row) * _vertex_per_row;
                if (!_patches.DeployTreeNode(_nodes, _next_node_index, _vertex_per_row, matrix, colorOptions))
                    return;

                TreeNodeScope[] _three_nodes = new TreeNodeScope[3];

                for (int index = 1; index < _vertex_per_row; index++)
                {
                    _three_nodes[0] = _nodes[_first_node_index + index];
                    _three_nodes[1] = _nodes[_next_node_index + index - 1];
                    _three_nodes[2] = _nodes[_first_node_index + index - 1];
                    FillTriangle(surface, alpha, _three_nodes);
                    _three_nodes[2] = _nodes[_next_node_index + index];
                    FillTriangle(surface, alpha, _three_nodes);
                }
                _node_row = 1 - _node_row;
            }
        }

        internal static void EnableComponent(GraphicShading shading, PdfStripRenderingSurface<byte> surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            int _vertex_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if ((_vertex_per_row < 2) || (_vertex_per_row > int.MaxValue / 2))
                return;

            CommandContext _patches = new CommandContext();
            if (!_patches.QuoteDockingPane(shading))
                return;

            TreeNodeScope[] _nodes = new TreeNodeScope[_vertex_per_row * 2];

            for (int index = 0; index < _nodes.Length; index++)
                _nodes[index] = new TreeNodeScope();

            if (!_patches.DeployTreeNode(_nodes, 0, _vertex_per_row, matrix, colorOptions))
                return;

            int _node_row = 0;

            while (true)
            {
                int _first_node_index = _node_row * _vertex_per_row;
                int _next_node_index = (1 - _node_row) * _vertex_per_row;
                if (!_patches.DeployTreeNode(_nodes, _next_node_index, _vertex_per_row, matrix, colorOptions))
                    return;

                TreeNodeScope[] _three_nodes = new TreeNodeScope[3];

                for (int index = 1; index < _vertex_per_row; index++)
                {
                    _three_nodes[0] = _nodes[_first_node_index + index];
                    _three_nodes[1] = _nodes[_next_node_index + index - 1];
                    _three_nodes[2] = _nodes[_first_node_index + index - 1];
                    FillTriangle(surface, alpha, _three_nodes);
                    _three_nodes[2] = _nodes[_next_node_index + index];
                    FillTriangle(surface, alpha, _three_nodes);
                }
                _node_row = 1 - _node_row;
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<int> surface, int alpha, TreeNodeScope[] nodes)
        {
            double min = nodes[0].previousCancel;
            double max = nodes[0].previousCancel;
            for (int i = 1; i < 3; i++)
            {
                if (min > nodes[i].previousCancel)
                    min = nodes[i].previousCancel;
                if (max < nodes[i].previousCancel)
                    max = nodes[i].previousCancel;
            }
            if (min == max)
                return;

            int _min_i = (int)Math.Floor(min);
            int _max_i = (int)Math.Ceiling(max);
            if (_min_i < 0)
                _min_i = 0;

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colors = new byte[4];

            double[] _xj = new double[3];
            double[] _cj = new double[3];
            double[] _hj = new double[3];
            double[] _ck = new double[3];

			int _red_i = 2;
            int _green_i = 1;
            int _blue_i = 0;
            int _alpha_i = 3;

            int[][] _bitmap = surface.Bitmap;

            _colors[_alpha_i] = (byte)alpha;

            if (_max_i >= _height)
                _max_i = _height - 1;

            for (int i = _min_i; i <= _max_i; i++)
            {
                int _count = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeScope _p0 = nodes[j];
                    TreeNodeScope _p1 = nodes[(j + 1) % 3];

                    if (IntersectScanline(i, _p0.versionAvailable, _p0.previousCancel, _p1.versionAvailable, _p1.previousCancel, ref _xj[_count]))
                    {
                        _cj[_count] = _p0.valuesID + (_p1.valuesID - _p0.valuesID) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _hj[_count] = _p0.addressAvailable + (_p1.addressAvailable - _p0.addressAvailable) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _ck[_count] = _p0.currentCaption + (_p1.currentCaption - _p0.currentCaption) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _count++;
                    }
                }
                if (_count == 2)
                {
                    int _i0;
                    int _i1;
                    int _left;
                    int _right;
                    if (_xj[0] < _xj[1])
                    {
                        _i0 = (int)Math.Floor(_xj[0]);
                        _i1 = (int)Math.Ceiling(_xj[1]);
                        _left = 0;
                        _right = 1;
                    }
                    else
                    {
                        _i0 = (int)Math.Floor(_xj[1]);
                        _i1 = (int)Math.Ceiling(_xj[0]);
                        _left = 1;
                        _right = 0;
                    }

                    int _min_j = _i0;
                    int _max_j = _i1;
                    if (_min_j < 0)
                        _min_j = 0;

                    if (_max_j > _width)
                        _max_j = _width;

                    double _dxi = (_cj[_right] - _cj[_left]) / (_i1 - _i0);
                    double _dxs = (_hj[_right] - _hj[_left]) / (_i1 - _i0);
                    double _dxv = (_ck[_right] - _ck[_left]) / (_i1 - _i0);
                    double _xi = _cj[_left] + (_min_j - _i0) * _dxi;
                    double _xs = _hj[_left] + (_min_j - _i0) * _dxs;
                    double _xv = _ck[_left] + (_min_j - _i0) * _dxv;
                    for (int j = _min_j; j < _max_j; j++)
                    {
                        _xi += _dxi;
                        _xs += _dxs;
                        _xv += _dxv;
                        _colors[_red_i] = (byte)(_xi * 255 + 0.5);
                        _colors[_green_i] = (byte)(_xs * 255 + 0.5);
                        _colors[_blue_i] = (byte)(_xv * 255 + 0.5);
                        Buffer.BlockCopy(_colors, 0, _bitmap[i], j * 4, 4);
                    }
                }
            }
        }

        private static void FillTriangle(PdfStripRenderingSurface<byte> surface, int alpha, TreeNodeScope[] nodes)
        {
            double min = nodes[0].previousCancel;
            double max = nodes[0].previousCancel;
            for (int i = 1; i < 3; i++)
            {
                if (min > nodes[i].previousCancel)
                    min = nodes[i].previousCancel;
                if (max < nodes[i].previousCancel)
                    max = nodes[i].previousCancel;
            }
            if (min == max)
                return;

            int _min_i = (int)Math.Floor(min);
            int _max_i = (int)Math.Ceiling(max);
            if (_min_i < 0)
                _min_i = 0;

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colors = new byte[4];

            double[] _xj = new double[3];
            double[] _cj = new double[3];
            double[] _hj = new double[3];

            double[] _ck = new double[3];

            int _red_i = 0;
            int _green_i = 1;
            int _blue_i = 2;
            int _alpha_i = 3;

            byte[][] _bitmap = surface.Bitmap;

            _colors[_alpha_i] = (byte)alpha;

            if (_max_i >= _height)
                _max_i = _height - 1;

            for (int i = _min_i; i <= _max_i; i++)
            {
                int _count = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeScope _p0 = nodes[j];
                    TreeNodeScope _p1 = nodes[(j + 1) % 3];

                    if (IntersectScanline(i, _p0.versionAvailable, _p0.previousCancel, _p1.versionAvailable, _p1.previousCancel, ref _xj[_count]))
                    {
                        _cj[_count] = _p0.valuesID + (_p1.valuesID - _p0.valuesID) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _hj[_count] = _p0.addressAvailable + (_p1.addressAvailable - _p0.addressAvailable) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _ck[_count] = _p0.currentCaption + (_p1.currentCaption - _p0.currentCaption) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _count++;
                    }
                }
                if (_count == 2)
                {
                    int _i0;
                    int _i1;
                    int _left;
                    int _right;
                    if (_xj[0] < _xj[1])
                    {
                        _i0 = (int)Math.Floor(_xj[0]);
                        _i1 = (int)Math.Ceiling(_xj[1]);
                        _left = 0;
                        _right = 1;
                    }
                    else
                    {
                        _i0 = (int)Math.Floor(_xj[1]);
                        _i1 = (int)Math.Ceiling(_xj[0]);
                        _left = 1;
                        _right = 0;
                    }

                    int _min_j = _i0;
                    int _max_j = _i1;
                    if (_min_j < 0)
                        _min_j = 0;

                    if (_max_j > _width)
                        _max_j = _width;

                    double _dxi = (_cj[_right] - _cj[_left]) / (_i1 - _i0);
                    double _dxs = (_hj[_right] - _hj[_left]) / (_i1 - _i0);
                    double _dxv = (_ck[_right] - _ck[_left]) / (_i1 - _i0);
                    double _xi = _cj[_left] + (_min_j - _i0) * _dxi;
                    double _xs = _hj[_left] + (_min_j - _i0) * _dxs;
                    double _xv = _ck[_left] + (_min_j - _i0) * _dxv;
                    for (int j = _min_j; j < _max_j; j++)
                    {
                        _xi += _dxi;
                        _xs += _dxs;
                        _xv += _dxv;
                        _colors[_red_i] = (byte)(_xi * 255 + 0.5);
                        _colors[_green_i] = (byte)(_xs * 255 + 0.5);
                        _colors[_blue_i] = (byte)(_xv * 255 + 0.5);
						Buffer.BlockCopy(_colors, 0, _bitmap[i], j * 4, 4);
                    }
				}
			}
		}

		#endregion

		#region PdfRenderingSurface

		internal static void SaveMenu(GraphicShading shading, PdfRenderingSurface surface,
		  PdfMatrix matrix, int alpha, int colorOptions)
		{
			PdfMatrix _matrix = GetShadingTransform(shading, matrix);

			if (_matrix == null)
				return;

			PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray ?? new PdfCosArray(0, 1, 0, 1);
			if (_domain.Length < 4)
				return;

			double _domain_x_min = _domain.GetElementAsNumber(0);
			double _domain_x_max = _domain.GetElementAsNumber(1);
			double _domain_y_min = _domain.GetElementAsNumber(2);
			double _domain_y_max = _domain.GetElementAsNumber(3);

			int _width = surface.Width;
			int _height = surface.Height;

			double[] _colorValues = new double[2];
			double[] _colorComponents;

			byte[] _transparent_pixel = new byte[4];
			_transparent_pixel[3] = (byte)alpha;

			if (surface is PdfIntRenderingSurface)
			{
				int[] _bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
				for (int y2 = 0; y2 < _height; y2++)
				{
					for (int x2 = 0; x2 < _width; x2++)
					{
						double x1 = x2;
						double y1 = y2;
						_matrix.TransformPoint(ref x1, ref y1);

						if ((x1 < _domain_x_min) || (x1 > _domain_x_max) ||
						  (y1 < _domain_y_min) || (y1 > _domain_y_max))
							continue;

						// transform to shading space

						_colorValues[0] = x1;
						_colorValues[1] = y1;

						_colorComponents = shading.CalculateColor(_colorValues);

						shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _transparent_pixel, 0, colorOptions);

						_bitmap[y2 * _width + x2] = alpha << 24 | _transparent_pixel[0] << 16 | _transparent_pixel[1] << 8 | _transparent_pixel[2];
					}
				}
			}
			else if (surface is PdfByteRenderingSurface)
			{
				byte[] _bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
				for (int y2 = 0; y2 < _height; y2++)
				{
					for (int x2 = 0; x2 < _width; x2++)
					{
						double x1 = x2;
						double y1 = y2;
						_matrix.TransformPoint(ref x1, ref y1);

						if ((x1 < _domain_x_min) || (x1 > _domain_x_max) ||
						  (y1 < _domain_y_min) || (y1 > _domain_y_max))
							continue;

						// transform to shading space

						_colorValues[0] = x1;
						_colorValues[1] = y1;

						_colorComponents = shading.CalculateColor(_colorValues);

						shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _transparent_pixel, 0, colorOptions);

						Buffer.BlockCopy(_transparent_pixel, 0, _bitmap, (y2 * _width + x2) * 4, 4);
					}
				}
			}
		}

        internal static void RemoveProject(GraphicShading shading, PdfRenderingSurface surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((_coords == null) || (_coords.Length < 4))
                return;

            double _x0 = _coords.GetElementAsNumber(0);
            double _y0 = _coords.GetElementAsNumber(1);
            double _x1 = _coords.GetElementAsNumber(2);
            double _y1 = _coords.GetElementAsNumber(3);

            double _t0 = 0.0;
            double _t1 = 1.0;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }
            int _width = surface.Width;
            int _height = surface.Height;

            double _dx = _x1 - _x0;
            double _dy = _y1 - _y0;

            double _d = _dx * _dx + _dy * _dy;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();

            Array _bitmap = null;  // int or byte array

            int _blueIndex = 0, _greenIndex = 0, _redIndex = 0, _alphaIndex = 0;

            if (surface is PdfIntRenderingSurface)
            {
                _bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
                _alphaIndex = 3;
                _redIndex = 2;
                _greenIndex = 1;
                _blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                _redIndex = 0;
                _greenIndex = 1;
                _blueIndex = 2;
                _alphaIndex = 3;
                _bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            if (_bitmap != null)
            {
                double[] _colorValues = new double[1];
                double[] _colorComponents;

                byte[] _colorTable = new byte[1024];
                byte[] _colorRgb = new byte[3];

                for (int col = 0; col < MemoryTable.versionAvailable; col++)
                {
                    _colorValues[0] = (_t1 - _t0) * col / 256 + _t0;

                    _colorComponents = shading.CalculateColor(_colorValues);
                    shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _colorRgb, 0, colorOptions);

                    _colorTable[col * 4 + _alphaIndex] = (byte)alpha;
                    _colorTable[col * 4 + _redIndex] = _colorRgb[0];
                    _colorTable[col * 4 + _greenIndex] = _colorRgb[1];
                    _colorTable[col * 4 + _blueIndex] = _colorRgb[2];
                }
                for (int y2 = 0; y2 < _height; y2++)
                {
                    for (int x2 = 0; x2 < _width; x2++)
                    {
                        double x0 = x2;
                        double y0 = y2;
                        _matrix.TransformPoint(ref x0, ref y0);

                        int _color = (int)(((x0 - _x0) * _dx + (y0 - _y0) * _dy) / _d * 255);
                        if (_color < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            _color = 0;
                        }
                        else if (_color >= MemoryTable.versionAvailable)
                        {
                            if (!shading.Extend[1])
                                continue;

                            _color = 255;
                        }

                        Buffer.BlockCopy(_colorTable, _color * 4, _bitmap, (y2 * _width + x2) * 4, 4);
                    }
                }
            }
        }

        internal static void ShowAssembly(GraphicShading shading, PdfRenderingSurface surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            PdfCosArray _coords = shading.CosShading[PdfNames.Coords] as PdfCosArray;
            if ((_coords == null) || (_coords.Length < 6))
                return;

            double _x0 = _coords.GetElementAsNumber(0);
            double _y0 = _coords.GetElementAsNumber(1);
            double _r0 = _coords.GetElementAsNumber(2);
            double _x1 = _coords.GetElementAsNumber(3);
            double _y1 = _coords.GetElementAsNumber(4);
            double _r1 = _coords.GetElementAsNumber(5);

            double _t0 = 0.0;
            double _t1 = 1.0;

            PdfCosArray _domain = shading.CosShading[PdfNames.Domain] as PdfCosArray;
            if (_domain != null)
            {
                if (_domain.Length > 1)
                {
                    _t0 = _domain.GetElementAsNumber(0);
                    _t1 = _domain.GetElementAsNumber(1);
                }
            }

            double a = (_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1) - (_r0 - _r1) * (_r0 - _r1);

            int _width = surface.Width;
            int _height = surface.Height;

            PdfMatrix _matrix = new PdfMatrix(matrix);
            _matrix.Invert();

            bool extend2 = false;
            // if one circle inside other
            if (_r0 > _r1 && (int)Math.Sqrt((_x0 - _x1) * (_x0 - _x1) + (_y0 - _y1) * (_y0 - _y1)) < (_r0 - _r1))
                extend2 = true;

            Array _bitmap = null;
            int _blueIndex = 0, _greenIndex = 0, _redIndex = 0, _alphaIndex = 0;
            if (surface is PdfIntRenderingSurface)
            {
                _bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
                _alphaIndex = 3;
                _redIndex = 2;
                _greenIndex = 1;
                _blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                _redIndex = 0;
                _greenIndex = 1;
                _blueIndex = 2;
                _alphaIndex = 3;
                _bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            if (_bitmap != null)
            {
                double[] _colorValues = new double[1];
                double[] _colorComponents;

                byte[] _colorTable = new byte[1024];
                byte[] _colorRgb = new byte[3];

                for (int col = 0; col < MemoryTable.versionAvailable; col++)
                {
                    _colorValues[0] = (_t1 - _t0) * col / 256 + _t0;

                    _colorComponents = shading.CalculateColor(_colorValues);
                    shading.ColorSpace.ConvertToRgb(_colorComponents, 0, _colorRgb, 0, colorOptions);

                    _colorTable[col * 4 + _alphaIndex] = (byte)alpha;
                    _colorTable[col * 4 + _redIndex] = _colorRgb[0];
                    _colorTable[col * 4 + _greenIndex] = _colorRgb[1];
                    _colorTable[col * 4 + _blueIndex] = _colorRgb[2];
                }

                for (int y2 = 0; y2 < _height; y2++)
                {
                    for (int x2 = 0; x2 < _width; x2++)
                    {
                        double _x0_1 = x2;
                        double _y0_1 = y2;
                        _matrix.TransformPoint(ref _x0_1, ref _y0_1);

                        double _b = -2 * ((_x0_1 - _x0) * (_x1 - _x0) + (_y0_1 - _y0) * (_y1 - _y0) + _r0 * (_r1 - _r0));
                        double _c = (_x0_1 - _x0) * (_x0_1 - _x0) + (_y0_1 - _y0) * (_y0_1 - _y0) - _r0 * _r0;

                        double t;
                        if (a == 0)
                        {
                            t = -_c / _b;
                        }
                        else
                        {
                            double _d = _b * _b - 4 * a * _c;
                            if (_d < 0)
                                continue;

                            double sqrt_d = Math.Sqrt(_d);

                            double tMin; double tMax;
                            if (a > 0)
                            {
                                tMin = (-_b - sqrt_d) / (2 * a);
                                tMax = (-_b + sqrt_d) / (2 * a);
                            }
                            else
                            {
                                tMax = (-_b - sqrt_d) / (2 * a);
                                tMin = (-_b + sqrt_d) / (2 * a);
                            }

                            if (extend2)
                            {
                                if ((tMin >= 0) || shading.Extend[0])
                                    t = tMin;
                                else
                                    t = tMax;
                            }
                            else
                            {
                                if ((tMax <= 1) || shading.Extend[1])
                                    t = tMax;
                                else
                                    t = tMin;
                            }

                            if (_r0 + t * (_r1 - _r0) < 0)
                                continue;
                        }

                        int _color = (int)(t * 255);
                        if (_color < 0)
                        {
                            if (!shading.Extend[0])
                                continue;

                            _color = 0;
                        }
                        if (_color >= MemoryTable.versionAvailable)
                        {
                            if (!shading.Extend[1])
                                continue;

                            _color = 255;
                        }
                        Buffer.BlockCopy(_colorTable, _color * 4, _bitmap, (y2 * _width + x2) * 4, 4);
                    }
                }
            }
        }

        internal static void BatchBuildActivator(GraphicShading shading, PdfRenderingSurface surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            CommandContext _triangles = new CommandContext();
            if (!_triangles.QuoteDockingPane(shading))
                return;

            TreeNodeScope[] _nodes = new TreeNodeScope[3] { new TreeNodeScope(), new TreeNodeScope(), new TreeNodeScope() };

            while (!_triangles.ToggleDatabase)
            {
                TreeNodeScope _new_node = new TreeNodeScope();

                int _count = _triangles.UncheckPlugin(_new_node, matrix, colorOptions);
                if (_count == 0)
                {
                    _nodes[0] = _new_node;
                    for (int k = 1; k < 3; k++)
                        _triangles.UncheckPlugin(_nodes[k], matrix, colorOptions);
                }
                else
                {
                    if (_count == 1)
                        _nodes[0] = _nodes[1];

                    _nodes[1] = _nodes[2];
                    _nodes[2] = _new_node;
                }

                FillTriangle(surface, alpha, _nodes);
            }
        }

        internal static void EnableComponent(GraphicShading shading, PdfRenderingSurface surface,
          PdfMatrix matrix, int alpha, int colorOptions)
        {
            int _vertex_per_row = (int)shading.CosShading.GetKeyValueAsNumber(PdfNames.VerticesPerRow, 0);
            if ((_vertex_per_row < 2) || (_vertex_per_row > int.MaxValue / 2))
                return;

            CommandContext _patches = new CommandContext();
            if (!_patches.QuoteDockingPane(shading))
                return;

            TreeNodeScope[] _nodes = new TreeNodeScope[_vertex_per_row * 2];

            for (int index = 0; index < _nodes.Length; index++)
                _nodes[index] = new TreeNodeScope();

            if (!_patches.DeployTreeNode(_nodes, 0, _vertex_per_row, matrix, colorOptions))
                return;

            int _node_row = 0;

            while (true)
            {
                int _first_node_index = _node_row * _vertex_per_row;
                int _next_node_index = (1 - _node_row) * _vertex_per_row;
                if (!_patches.DeployTreeNode(_nodes, _next_node_index, _vertex_per_row, matrix, colorOptions))
                    return;

                TreeNodeScope[] _three_nodes = new TreeNodeScope[3];

                for (int index = 1; index < _vertex_per_row; index++)
                {
                    _three_nodes[0] = _nodes[_first_node_index + index];
                    _three_nodes[1] = _nodes[_next_node_index + index - 1];
                    _three_nodes[2] = _nodes[_first_node_index + index - 1];
                    FillTriangle(surface, alpha, _three_nodes);
                    _three_nodes[2] = _nodes[_next_node_index + index];
                    FillTriangle(surface, alpha, _three_nodes);
                }
                _node_row = 1 - _node_row;
            }
        }

        private static void FillTriangle(PdfRenderingSurface surface, int alpha, TreeNodeScope[] nodes)
        {
            double min = nodes[0].previousCancel;
            double max = nodes[0].previousCancel;
            for (int i = 1; i < 3; i++)
            {
                if (min > nodes[i].previousCancel)
                    min = nodes[i].previousCancel;
                if (max < nodes[i].previousCancel)
                    max = nodes[i].previousCancel;
            }
            if (min == max)
                return;

            int _min_i = (int)Math.Floor(min);
            int _max_i = (int)Math.Ceiling(max);
            if (_min_i < 0)
                _min_i = 0;

            int _width = surface.Width;
            int _height = surface.Height;

            byte[] _colors = new byte[4];

            double[] _xj = new double[3];
            double[] _cj = new double[3];
            double[] _hj = new double[3];
            double[] _ck = new double[3];

            Array _bitmap = null; // int or byte array
            int _redIndex = 0, _greenIndex = 0, _blueIndex = 0, _alphaIndex = 0;
            if (surface is PdfIntRenderingSurface)
            {
                _bitmap = ((PdfIntRenderingSurface)surface).Bitmap;
                _alphaIndex = 3;
                _redIndex = 2;
                _greenIndex = 1;
                _blueIndex = 0;
            }
            else if (surface is PdfByteRenderingSurface)
            {
                _redIndex = 0;
                _greenIndex = 1;
                _blueIndex = 2;
                _alphaIndex = 3;
                _bitmap = ((PdfByteRenderingSurface)surface).Bitmap;
            }

            _colors[_alphaIndex] = (byte)alpha;

            if (_max_i >= _height)
                _max_i = _height - 1;

            for (int i = _min_i; i <= _max_i; i++)
            {
                int _count = 0;
                for (int j = 0; j < 3; j++)
                {
                    TreeNodeScope _p0 = nodes[j];
                    TreeNodeScope _p1 = nodes[(j + 1) % 3];

                    if (IntersectScanline(i, _p0.versionAvailable, _p0.previousCancel, _p1.versionAvailable, _p1.previousCancel, ref _xj[_count]))
                    {
                        _cj[_count] = _p0.valuesID + (_p1.valuesID - _p0.valuesID) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _hj[_count] = _p0.addressAvailable + (_p1.addressAvailable - _p0.addressAvailable) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _ck[_count] = _p0.currentCaption + (_p1.currentCaption - _p0.currentCaption) * (i - _p0.previousCancel) / (_p1.previousCancel - _p0.previousCancel);
                        _count++;
                    }
                }
                if (_count == 2)
                {
                    int _i0;
                    int _i1;
                    int _left;
                    int _right;
                    if (_xj[0] < _xj[1])
                    {
                        _i0 = (int)Math.Floor(_xj[0]);
                        _i1 = (int)Math.Ceiling(_xj[1]);
                        _left = 0;
                        _right = 1;
                    }
                    else
                    {
                        _i0 = (int)Math.Floor(_xj[1]);
                        _i1 = (int)Math.Ceiling(_xj[0]);
                        _left = 1;
                        _right = 0;
                    }

                    int _min_j = _i0;
                    int _max_j = _i1;
                    if (_min_j < 0)
                        _min_j = 0;

                    if (_max_j > _width)
                        _max_j = _width;

                    double _dxi = (_cj[_right] - _cj[_left]) / (_i1 - _i0);
                    double _dxs = (_hj[_right] - _hj[_left]) / (_i1 - _i0);
                    double _dxv = (_ck[_right] - _ck[_left]) / (_i1 - _i0);
                    double _xi = _cj[_left] + (_min_j - _i0) * _dxi;
                    double _xs = _hj[_left] + (_min_j - _i0) * _dxs;
                    double _xv = _ck[_left] + (_min_j - _i0) * _dxv;
                    for (int j = _min_j; j < _max_j; j++)
                    {
                        _xi += _dxi;
                        _xs += _dxs;
                        _xv += _dxv;
                        _colors[_redIndex] = (byte)(_xi * 255 + 0.5);
                        _colors[_greenIndex] = (byte)(_xs * 255 + 0.5);
                        _colors[_blueIndex] = (byte)(_xv * 255 + 0.5);
                        Buffer.BlockCopy(_colors, 0, _bitmap, (i * _width + j) * 4, 4);
                    }
                }
            }
        }

        #endregion
    }
}
