/*
 * Entry renderer that, once the native edit field exists, replaces its background with plain
 * white, which also drops the default background drawable and its underline. The color is set only
 * on attach.
 */
using Android.Graphics;
using BradeLio.Cliente.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BradeLio.Cliente.Controls.PersonalizadoEntry), typeof(PersonalizadoEntryAndroid))]

namespace BradeLio.Cliente.Droid.Controls
{
    /// <summary>
    /// PersonalizadoEntryAndroid
    /// </summary>
    public class PersonalizadoEntryAndroid : EntryRenderer
    {
        /// <summary>
        /// Called when [element changed].
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                Control.SetBackgroundColor(Android.Graphics.Color.White);
            }
        }
    }
}
