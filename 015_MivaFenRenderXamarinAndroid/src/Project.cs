/*
 * Holds a blend mode, Normal by default, along with a ReferenceStream and a string. Copying builds
 * a new ReferenceStream from the other's and keeps its blend mode.
 */
namespace MivaFen.Render.Xamarin.Android
{
  using Graphics;

  internal class Project
  {
    internal string reasonCount;
    internal ReferenceStream nextNames;
    internal PdfBlendMode lastCaption;

    internal Project()
    {
      this.lastCaption = PdfBlendMode.Normal;
    }

    internal Project(Project other)
    {
      this.nextNames = new ReferenceStream(other.nextNames);
      this.lastCaption = other.lastCaption;
    }
  }
}
