using Android.Content;
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomSwitch), typeof(CustomSwitchRenderer))]

namespace BradeLio.Cliente.Droid.Controls
{
    /// <summary>
    /// CustomSwitchRenderer
    /// </summary>
    public class CustomSwitchRenderer : SwitchRenderer
    {
        private CustomSwitch view;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomSwitchRenderer"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public CustomSwitchRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }
            view = (CustomSwitch)Element;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 16)
            {
                if (Control != null)
                {
                    if (Control.Checked)
                    {
                        Control.TrackDrawable.SetColorFilter(view.SwitchOnColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.Overlay);
                    }
                    else
                    {
                        Control.TrackDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.Overlay);
                    }
                    Control.CheckedChange += OnCheckedChange;
                }
            }
        }

        /// <summary>
        /// Called when [checked change].
        /// </summary>
        private void OnCheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            if (Control.Checked)
            {
                Control.TrackDrawable.SetColorFilter(view.SwitchOnColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.Overlay);
            }
            else
            {
                Control.TrackDrawable.SetColorFilter(view.SwitchOffColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.Overlay);
            }
        }

        /// <summary>
        /// Releases the allocated resources used by this <see cref="T:Android.Views.View" /> and its child views and optionally releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (Control != null)
            {
                Control.CheckedChange -= OnCheckedChange;
            }
            base.Dispose(disposing);
        }
    }
}
