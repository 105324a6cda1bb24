namespace MivaFen.View.Win
{
    // represents the class that handles the form field selecting with the arrow tool
    class MenuService : ToolboxTree
    {
        // initialize new instance of MenuService class
        internal MenuService(MivaFen.View.Forms.PdfVisualFieldWidget widget, ActivatorStream pageHost)
            : base(widget, pageHost)
        {
        }

        // specifies whether to show the form fields
        protected override bool ShowProject
        {
            get
            {
                return valuesSet.ShowFormFields;
            }
        }

        // returns the opacity, which depends on the lock state
        protected override int DeleteAddin()
        {
            // 0xFF is full opacity for unlocked fields; locked fields get 0.
            if (childVersion.Annotation.Locked == false)
            {
                return 0xFF;
            }

            return 0;
        }
    }
}
