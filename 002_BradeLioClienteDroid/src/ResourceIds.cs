#pragma warning disable 1591

namespace BradeLio.Cliente.Droid
{
    /// <summary>
    /// The layout and view ids MainActivity reads (Resources/layout/Tabbar.xml, Resources/layout/Toolbar.xml).
    /// </summary>
    public partial class Resource
    {
        public partial class Id
        {
            /// <summary>
            /// Each id is a key for Activity.FindViewById, which hands back the same view every
            /// time it is given the same id.
            /// </summary>
            public static int imageIxvanixIcon = 2131361793;
            public static int toolbar = 2131361794;
        }

        public partial class Layout
        {
            public static int Tabbar = 2131427328;
            public static int Toolbar = 2131427329;
        }
    }
}
#pragma warning restore 1591
