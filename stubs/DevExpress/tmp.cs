namespace DevExpress.XtraEditors { public class XtraForm : System.Windows.Forms.Form {} }
