/*
 * Rotates one visual page a quarter turn clockwise in steps each time the command runs, adding 90
 * to its Rotation and wrapping at 360.
 */
namespace MivaFen.View.Wpf
{
  using System;
  using System.Windows.Input;
  using MivaFen.View.Annotations;
  
  internal class DirectoryHelper: ICommand
  {
    public DirectoryHelper(PdfVisualPage pageObject)
    {
      this.pageObject = pageObject;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      int rotation = pageObject.Rotation;

      rotation += 90;

      // A single subtraction wraps the step past 270: 270 + 90 = 360 becomes 0, so values cycle
      // through 0, 90, 180, 270.
      if(rotation >= 360)
      {
        rotation -= 360;
      }

      pageObject.Rotation = rotation;
    }

    private PdfVisualPage pageObject;

  } // class DirectoryHelper
  
} // namespace MivaFen.View.Wpf
