/*
 * Checks an Entry's text on every change against the RFC pattern from configuration and publishes
 * the result through the read-only IsValid property. A failing match turns the text red and shows
 * an optional error Label. Text longer than MaxLength is cut back one character at a time.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class RfcBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(RfcBehavior), false, BindingMode.OneWayToSource);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create("EtiquetaError", typeof(Label), typeof(RfcBehavior), null, BindingMode.TwoWay);

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }

        public int MaxLength { get; set; }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(isValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            if (entry != null && entry.Text != null)
            {
                IsValid = Regex.IsMatch(e.NewTextValue ?? string.Empty,
                    Configuracion.Config.RFCValidatorLiteral, RegexOptions.IgnoreCase,
                    TimeSpan.FromMilliseconds(TIMEOUT));

                entry.TextColor = IsValid ? Color.Default : Color.Red;

                // The label is optional here, unlike in NumeroTarjetaBehavior, so when it is not
                // bound the handler just skips it.
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = !IsValid;
                }

                // Setting entry.Text raises TextChanged again, so the handler reruns on the
                // shorter text and repeats until the length is at most MaxLength. Example: with
                // MaxLength 13, typing a 14th character trims back to 13 and then validates those
                // 13 again. With MaxLength left at its default of 0, every character is removed.
                if (entry.Text.Length > MaxLength)
                {
                    var val = entry.Text;
                    val = val.Remove(val.Length - 1); // remove last char
                    entry.Text = val;
                }
            }
            else
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }
            }
        }
    }
}
