/*
 * Base for drawing contexts: every member is virtual and does nothing, apart from the two matrix
 * getters and the bounds query, which return defaults. PluginSettings overrides these members to
 * forward to native calls. Callers can therefore use an AssistantStack reference without knowing
 * whether a native context sits behind it. The class does not implement IDisposable itself, and
 * its Dispose is virtual so the subclass can release its handle through a base reference.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Render.Win.Resources;
using MivaFen.Resources;
using MivaFen.Render.Win;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class AssistantStack
    {
        internal object valuesCount;

        internal AssistantStack()
        {
        }
        public virtual void Dispose()
        {
        }

        internal virtual void ClearPath(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void CloseProject(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        internal virtual void FormatNetwork(double value1, double value2, double value3, double value4)
        {
        }

        internal virtual void AttachStream(int value)
        {
        }
        internal virtual void EditOptions(int value)
        {
        }

        internal virtual void JoinPage(int value)
        {
        }

        internal virtual void QuotePage(double value1, double value2, double value3, double value4, double value5, double value6)
        {
        }

        /// <summary>
        /// Default result is whatever the parameterless PdfMatrix constructor yields; the override
        /// reads the real matrix from native code.
        /// </summary>
        internal virtual PdfMatrix TestStream()
        {
            return new PdfMatrix();
        }

        internal virtual PdfMatrix ExitNode()
        {
            return new PdfMatrix();
        }

        internal virtual void RegisterDialog(ToolbarHelper pen, TextFileSite path)
        {
        }

        internal virtual void ClearDirectory(QueueAttribute brush, TextFileSite path, int option1, int option2)
        {
        }

        internal virtual void DisconnectImage(AddinList shading, double value)
        {
        }

        internal virtual void AttachBuilder(TextFileSite path, ToolbarHelper pen, byte option1, byte option2)
        {
        }

        internal virtual void IncreaseTemplate(int x, int y, int width, int height)
        {
        }

        internal virtual void ShowPage(ConfigToken surface)
        {
        }

        /// <summary>
        /// Only width and height are reset to zero; x and y keep the caller's values, so an empty
        /// size is what marks "no bounds" here.
        /// </summary>
        internal virtual void QuoteMethod(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void ResolveSelection(ConfigToken surface, int x, int y)
        {
        }

		/// <summary>
		/// Each image operation comes as a pair of overloads, one for managed bytes and one for a
		/// raw pointer, with the same width, height, stride and opacity meaning in both.
		/// </summary>
		internal virtual void ClearTemplate(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void ClearTemplate(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void RemoveXmlFile(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void RemoveXmlFile(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void GenerateStore(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void NavigateComponent(byte[] data, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void NavigateComponent(IntPtr data, uint width, uint height, int stride, double opacity)
		{
		}

		/// <summary>
		/// This pair also takes a mask array with an explicit length, unlike FreeView, whose mask
		/// is passed without one.
		/// </summary>
		internal virtual void SelectDisk(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskLength, double opacity)
		{
		}

		internal virtual void SelectDisk(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskLength, double opacity)
		{
		}

		internal virtual void FreeView(byte[] data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
		}

		internal virtual void FreeView(IntPtr data, uint width, uint height, int stride, byte[] mask, double opacity)
		{
		}

		/// <summary>
		/// The two colors reach the subclass as SymbolSet objects and are packed to 32-bit values
		/// only there.
		/// </summary>
		internal virtual void ToggleReference(double value1, double value2, double value3, double value4, SymbolSet startColor, SymbolSet endColor, bool option)
        {
        }

        internal virtual void SaveIcon(ConfigToken surface, double opacity)
        {

        }
    }
}
