/*
 * Label renderer that, on attach, sets the native text view's line spacing from
 * LineSpacingLabel.LineSpacing and requests layout; later LineSpacing changes are not applied.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LineSpacingLabel), typeof(LineSpacingLabelRender))]

namespace BradeLio.Cliente.Droid.Controls
{
    public class LineSpacingLabelRender : LabelRenderer
    {
        public LineSpacingLabelRender() : base(MainActivity.Instance)
        {
        }

        protected LineSpacingLabel LineSpacingLabel { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
            {
                return;
            }
            LineSpacingLabel = (LineSpacingLabel)Element;
            var lineSpacing = LineSpacingLabel.LineSpacing;
            // The arguments are extra pixels, then a multiplier. So spacing is 1 px plus
            // LineSpacing times the normal height; for example, 1.5 spaces lines at 150%.
            Control.SetLineSpacing(1, (float)lineSpacing);
            UpdateLayout();
        }
    }
}
