/*
 * Plain mutable record of two ints, a text direction and an int array, with no behavior.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp {
internal class ContextContext {
internal int keywordsToken;
internal int idInitialized;
internal PdfTextDirection pathAvailable;
internal int[] handler;
public ContextContext() {}}
}
