/*
 * Checks a new password on every text change of the attached Entry, using a configured pattern
 * template with the fixed MinLength of 8 formatted into it. The match result goes to the read-only
 * bindable IsValid, turns the text red when false and shows the optional EtiquetaError label. Null
 * text only hides the label.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{

    public class ContraseniaBehavior : Behavior<Entry>
    {

        /// <summary>
        /// Milliseconds allowed per match before Regex.IsMatch throws RegexMatchTimeoutException.
        /// </summary>
        private const int TIMEOUT = 250;
        /// <summary>
        /// This is a public constant, so it cannot be set from XAML, and changing it affects every
        /// field that uses this behavior.
        /// </summary>
        public const int MinLength = 8;
        private static readonly BindablePropertyKey isValidPropertyKey =
         BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(ContraseniaBehavior), false);

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(ContraseniaBehavior), null);
        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(isValidPropertyKey, value);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }
        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {

            if (!(sender is Entry entry) || entry.Text == null)
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }
                return;
            }

            // A null new value is matched as an empty string, so whether empty input passes
            // depends only on the configured template.
            IsValid = Regex.IsMatch(
                          e.NewTextValue ?? string.Empty,
                          string.Format(Configuracion.Config.LongitudAlfanumericoEspecialValidatorLiteral, MinLength),
                          RegexOptions.IgnoreCase,
                          TimeSpan.FromMilliseconds(TIMEOUT));

            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }
        }
    }

}
