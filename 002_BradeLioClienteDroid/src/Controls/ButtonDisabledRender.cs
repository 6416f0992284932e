/*
 * Android renderer for ButtonDisabled that sets the native button's colors from its enabled state.
 * When enabled, the button shows the element's TextColor and BackgroundColor. When disabled, it
 * shows two fixed RGB colors, whatever the element sets. SetColors runs once the native control
 * exists and again on every IsEnabled change.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using BradeLio.Cliente.Droid.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BradeLio.Cliente.Controls.ButtonDisabled), typeof(ButtonDisabledRender))]

namespace BradeLio.Cliente.Droid.Controls
{
    public class ButtonDisabledRender : ButtonRenderer
    {
        public ButtonDisabledRender(Context context)
            : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                SetColors();
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only IsEnabled triggers a recolor, so changing TextColor or BackgroundColor while
            // the button is enabled is not mirrored to the native button here.
            if (e.PropertyName == nameof(Element.IsEnabled))
            {
                SetColors();
            }
        }
        private void SetColors()
        {
            Control.SetTextColor(Element.IsEnabled ? Element.TextColor.ToAndroid() : Android.Graphics.Color.Rgb(255, 213, 206));
            Control.SetBackgroundColor(Element.IsEnabled ? Element.BackgroundColor.ToAndroid() : Android.Graphics.Color.Rgb(255,159,144));
        }
    }
}
