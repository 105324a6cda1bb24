namespace ActiproSoftware.SyntaxEditor { public class SyntaxEditor : System.Windows.Forms.Control {} }
