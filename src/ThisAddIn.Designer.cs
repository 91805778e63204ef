using Microsoft.Office.Tools.Ribbon;

namespace PlaceKit
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "18.0.0.0")]
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : base(factory)
        {
        }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "18.0.0.0")]
    internal sealed partial class Globals
    {
        #region VSTO generated code

        private Globals() {}

        private static ThisAddIn _ThisAddIn;
        private static global::Microsoft.Office.Tools.Word.ApplicationFactory _factory;
        private static ThisRibbonCollection _ThisRibbonCollection;

        internal static ThisAddIn ThisAddIn
        {
            get { return _ThisAddIn; }
            set { if ((_ThisAddIn == null)) { _ThisAddIn = value; } else { throw new System.NotSupportedException(); } }
        }

        internal static global::Microsoft.Office.Tools.Word.ApplicationFactory Factory
        {
            get { return _factory; }
            set { if ((_factory == null)) { _factory = value; } else { throw new System.NotSupportedException(); } }
        }

        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                if ((_ThisRibbonCollection == null)) { _ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory()); }
                return _ThisRibbonCollection;
            }
        }
        #endregion
    }
}
