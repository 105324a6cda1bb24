/*
 * Holds the state of one font in use: the font object, several flags, a point array, bounding
 * boxes and an integer array, all exposed as plain properties. RemoveWindow builds the state by
 * asking XmlFileSerializer.ToggleEditor for the font. Find hands out matrix-transformed copies of
 * the stored points.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Operations;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android {
	/// <summary>
	/// Represents font state.
	/// </summary>
	internal class ServerEditor {
		private XmlFileSerializer font;
		private bool uncheckPlugin;
		private bool closeEditor;
		private bool enableContext;
		private double[] points;
		private bool showDialog;
		private BoundingBox[] boxes;
		private int[] editSymbol;
		internal XmlFileSerializer IncreaseAspect {
			get {
				return font;
			}
			set {
				font = value;
			}
		}
		internal bool UncheckPlugin {
			get {
				return uncheckPlugin;
			}
			set {
				uncheckPlugin = value;
			}
		}
		internal bool CloseEditor {
			get {
				return closeEditor;
			}
			set {
				closeEditor = value;
			}
		}
		internal bool EnableContext {
			get {
				return enableContext;
			}
			set {
				enableContext = value;
			}
		}
		internal double[] ConnectIcon {
			get {
				return points;
			}
			set {
				points = value;
			}
		}
		internal bool ShowDialog {
			get {
				return showDialog;
			}
			set {
				showDialog = value;
			}
		}
		internal BoundingBox[] DisconnectNode {
			get {
				return boxes;
			}
			set {
				boxes = value;
			}
		}
		internal int[] EditSymbol {
			get {
				return editSymbol;
			}
			set {
				editSymbol = value;
			}
		}
		/// <summary>
		/// Returns a transformed copy of the stored points.
		/// </summary>
		internal double[] Find(int index, MivaFen.Graphics.PdfMatrix matrix, double[] result) {
			// The matrix is applied to a clone, so the stored points stay untransformed for later
			// calls.
			result = (double[])points.Clone();
			matrix.TransformPoints(result);
			return result;
		}
		/// <summary>
		/// Create state from parameters.
		/// </summary>
		internal static ServerEditor RemoveWindow(Stream stream, string fontType, string fontName, int faceIndex, bool showDialog, bool firstOption, bool secondOption) {
			ServerEditor state = new ServerEditor();
			// Any exception from font creation is swallowed, leaving IncreaseAspect null, so
			// callers must allow for a state without a font.
			try {
				state.IncreaseAspect = XmlFileSerializer.ToggleEditor(stream, fontType, fontName, faceIndex, firstOption, secondOption);
			} catch {
				// ignore errors creating state
			}
			// This is set outside the try so the flag is recorded even when font creation failed.
			state.ShowDialog = showDialog;
			return state;
		}
	}
}
