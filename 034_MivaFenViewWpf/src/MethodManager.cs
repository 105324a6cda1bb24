/*
 * Editor for a link annotation built on ConditionStream: it returns 0 from GenerateXmlFile while
 * the annotation is locked and 0xFF otherwise, and RegisterContext supplies a ReferenceSettings
 * bound to this editor.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf {
    /// <summary>
    /// Represent a visual editor for a link annotation.
    /// </summary>
    internal class MethodManager : ConditionStream {
        internal MethodManager(PdfVisualLinkAnnotation annotation, DialogSettings settings) :
            base(annotation, settings) { }

        internal override int GenerateXmlFile() {
            if (lastOutput.Annotation.Locked) {
                return 0;
            }
            return 0xFF; //all
        }

        internal override ServerInfo RegisterContext() {
            return new ReferenceSettings(this);
        }
    }
}
