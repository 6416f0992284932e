/*
 * Validates text length according to the kind of data expected. On the first text change with
 * non-null text, TipoDato selects one of the configured pattern templates, which is cached and
 * then formatted with MinLength for each match. Every change writes the read-only bindable
 * IsValid, makes the text red when false and shows or hides the optional EtiquetaError label.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class LongitudBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;
        /// <summary>
        /// Template chosen by ValidarRegex; it stays empty until the first change with non-null
        /// text.
        /// </summary>
        private string regex { get; set; }
        public int MinLength { get; set; }
        /// <summary>
        /// Selector read by ValidarRegex: "N", "T", "NT" or "*". Any other value, including null,
        /// selects LongitudAlfanumericoEspecialValidatorLiteral.
        /// </summary>
        public string TipoDato { get; set; }

        private static readonly BindablePropertyKey isValidPropertyKey =
         BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(LongitudBehavior), false);

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(LongitudBehavior), null);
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
        public virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {

            if (!(sender is Entry entry) || entry.Text == null)
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }

                return;
            }
            // Because the template is cached after the first selection, setting TipoDato later has
            // no effect on this instance.
            if (string.IsNullOrEmpty(regex))
            {
                ValidarRegex();
            }
            // Example: with TipoDato "T" and MinLength 3, the text is matched against
            // LongitudAlfabeticoValidatorLiteral formatted with 3.
            IsValid = Regex.IsMatch(
                          e.NewTextValue ?? string.Empty,
                          string.Format(regex, MinLength),
                          RegexOptions.IgnoreCase,
                          TimeSpan.FromMilliseconds(TIMEOUT));

            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }
        }


        private void ValidarRegex()
        {
            switch (TipoDato)
            {
                case "N":
                    regex = Configuracion.Config.LongitudNumericoValidatorLiteral;
                    break;
                case "T":
                    regex = Configuracion.Config.LongitudAlfabeticoValidatorLiteral;
                    break;
                // "NT" and "*" share LongitudAlfanumericoValidatorLiteral.
                case "NT":
                    regex = Configuracion.Config.LongitudAlfanumericoValidatorLiteral;
                    break;
                case "*":
                    regex = Configuracion.Config.LongitudAlfanumericoValidatorLiteral;
                    break;
                default:
                    regex = Configuracion.Config.LongitudAlfanumericoEspecialValidatorLiteral;
                    break;
            }
        }

    }
}
