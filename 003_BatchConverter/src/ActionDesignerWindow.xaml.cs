namespace BatchConverter
{
    public partial class ActionDesignerWindow : BaseWindow
    {
        public ActionDesignerWindow(ZaltaRen.IScriptableApp app) : base(app) { }
    }
}
