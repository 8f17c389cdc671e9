namespace oyvnInstall.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// 强类型资源类: the page backgrounds and the two faces of the Next button.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceMan =
            new ResourceManager("oyvnInstall.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap back1 { get { return (Bitmap)resourceMan.GetObject("back1"); } }
        internal static Bitmap back2 { get { return (Bitmap)resourceMan.GetObject("back2"); } }
        internal static Bitmap back3 { get { return (Bitmap)resourceMan.GetObject("back3"); } }
        internal static Bitmap back4 { get { return (Bitmap)resourceMan.GetObject("back4"); } }
        internal static Bitmap back5 { get { return (Bitmap)resourceMan.GetObject("back5"); } }
        internal static Bitmap back6 { get { return (Bitmap)resourceMan.GetObject("back6"); } }
        internal static Bitmap next { get { return (Bitmap)resourceMan.GetObject("next"); } }
        internal static Bitmap next_bad { get { return (Bitmap)resourceMan.GetObject("next_bad"); } }
    }
}
