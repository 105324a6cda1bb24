/*
 * Starts the application by running two setup calls, turning on visual styles and form skins, then
 * building the main window with an optional path and running the message loop until that window
 * closes.
 */
using System;
using System.Windows.Forms;
using DevExpress.Skins;

namespace MivaFen.Inspector
{
    static class InspectorProgram
    {
        static ConnectionEventArgs mainForm;

        public static ConnectionEventArgs MainForm
        {
            get{return mainForm;}
        }

        [System.STAThread]
		static void Main(string[] arg)
		{
            TreeNodeCollectionContextEditor.FreeView();
            SymbolStreamContextEditor.DetachStore();

            Application.EnableVisualStyles();
            // WinForms requires this call before any window is created, so it must stay ahead of
            // the main window's construction.
            Application.SetCompatibleTextRenderingDefault(PaneManagerContextEditor.SaveLine(2658256) != 0);
            SkinManager.EnableFormSkins();

            // With no arguments the path stays null.
            string sourcePath = arg.Length > 0 ? arg[PaneManagerContextEditor.SaveLine(2658260)] : null;

            // Kept in a static field so MainForm can return the running main window.
            mainForm = new ConnectionEventArgs(sourcePath);

            Application.Run(mainForm);
   		}
	}
}
