/*
 * Validates e-mail input. The constructor decodes the configured pattern, and each text change of
 * the attached Entry is matched against it case-insensitively with a 250 ms timeout. The result
 * sets the read-only bindable IsValid, colours the text red when invalid and shows or hides the
 * optional EtiquetaError label.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    class EmailBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;
        /// <summary>
        /// Static, so one pattern string is shared by all instances and rewritten by each
        /// constructor with the same decoded value.
        /// </summary>
        private static string emailRegex { get; set; }

        private static readonly BindablePropertyKey isValidPropertyKey =
          BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(EmailBehavior), false);

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(EmailBehavior), null);
        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set
            {
                SetValue(isValidPropertyKey, value);
            }
        }

        public EmailBehavior()
        {
            // The configured literal is stored Base64-encoded, and its bytes are decoded as UTF-8
            // to get the pattern text. Malformed Base64 makes construction fail with
            // FormatException.
            var converterText = Convert.FromBase64String(Configuracion.Config.EmailValidatorLiteral);
            emailRegex = Encoding.UTF8.GetString(converterText, 0, converterText.Length);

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
            // Null text hides the label without changing IsValid or the colour.
            if (!(sender is Entry entry) || entry.Text == null)
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }
                return;
            }

            IsValid = Regex.IsMatch(
                          e.NewTextValue ?? string.Empty,
                          emailRegex,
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
