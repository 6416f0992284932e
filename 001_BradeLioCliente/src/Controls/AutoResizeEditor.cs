/*
 * Editor that grows with its text and validates it on every change as the Behaviors do: the text
 * must match the configured editor pattern formatted with MinLength and be no longer than
 * MaxLength. The result goes out through the read-only bindable IsValid, which the pages read by
 * x:Reference.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Controls
{
    public class AutoResizeEditor : Editor
    {
        private const int TIMEOUT = 250;

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(AutoResizeEditor), false);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public int MinLength { get; set; }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(isValidPropertyKey, value); }
        }

        public AutoResizeEditor()
        {
            TextChanged += HandleTextChanged;
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            InvalidateMeasure();
            var texto = e.NewTextValue ?? string.Empty;
            IsValid = texto.Length <= MaxLength &&
                      Regex.IsMatch(texto,
                          string.Format(Configuracion.Config.LongitudAlfabeticoValidatorEditorLiteral, MinLength),
                          RegexOptions.IgnoreCase,
                          TimeSpan.FromMilliseconds(TIMEOUT));
        }
    }
}
