/*
 * Validates an Entry as a whole number in two stages. On each text change, the text is first
 * matched against a configured pattern template with MinLength formatted into it; EsOpcional picks
 * the optional or the required template. Only text that passes is converted to an int and checked
 * against the range MinValue..MaxValue. The result goes to the read-only bindable IsValid, turns
 * the text red when false and shows or hides the optional EtiquetaError label.
 */
using Xamarin.Forms;
using BradeLio.Cliente.Helpers.Configuracion;
using System.Text.RegularExpressions;
using System;

namespace BradeLio.Cliente.Behaviors
{
    public class RangoNumericoBehavior : Behavior<Entry>
    {

        /// <summary>
        /// Regex match timeout in milliseconds; a slower match makes Regex.IsMatch throw
        /// RegexMatchTimeoutException.
        /// </summary>
        private const int TIMEOUT = 250;
        public int MinLength { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Last parsed number; written only when the pattern matched and the text is not empty.
        /// </summary>
        public int Value { get; set; }
        public bool EsOpcional { get; set; }
        private static readonly BindablePropertyKey isValidPropertyKey =
         BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(RangoNumericoBehavior), false);

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(RangoNumericoBehavior), null);

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }
        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set
            {
                SetValue(isValidPropertyKey, value);
            }
        }
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
        }
        public virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text hides the label and leaves IsValid and the text colour as they were.
            if (!(sender is Entry entry) || entry.Text == null)
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }
                return;
            }

            ValidarCambio(e, entry);
        }

        private void ValidarCambio(TextChangedEventArgs e, Entry entry)
        {
            IsValid = Regex.IsMatch(
                          e.NewTextValue ?? string.Empty,
                          string.Format(EsOpcional ? Configuracion.Config.LongitudNumericoOpcionalValidatorLiteral : Configuracion.Config.LongitudNumericoValidatorLiteral, MinLength),
                          RegexOptions.IgnoreCase,
                          TimeSpan.FromMilliseconds(TIMEOUT));
            if (IsValid)
            {
                // Empty text that the pattern accepted counts as valid without a range check.
                // Example: with MinValue 1 and MaxValue 10, text "12" that matches the pattern
                // gives Value 12 and IsValid false.
                if (!string.IsNullOrEmpty(entry.Text))
                {
                    Value = Convert.ToInt32(e.NewTextValue);
                    IsValid = Value >= MinValue && (Value <= MaxValue);
                }
                else
                {
                    IsValid = true;
                }
            }


            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }

        }
    }
}
