/*
 * Validates the name typed for an identification of the "other" type. When the bound
 * Identificacion is of any other type, the name comes from the catalogue and is always valid.
 * Otherwise the text is matched, as in LongitudBehavior, against the pattern TipoDato selects,
 * formatted with MinLength; a failure turns the text red and shows EtiquetaError. The page also
 * sets IsValid itself.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class NombreIdentificacionBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;

        public int MinLength { get; set; }

        /// <summary>
        /// "N", "T" or "NT"; any other value accepts letters, digits and punctuation.
        /// </summary>
        public string TipoDato { get; set; }

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(NombreIdentificacionBehavior), false);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create("EtiquetaError", typeof(Label), typeof(NombreIdentificacionBehavior), null);

        public static readonly BindableProperty IdentificacionProperty =
            BindableProperty.Create("Identificacion", typeof(ContenidoCarteraDTO), typeof(NombreIdentificacionBehavior), null);

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }

        public ContenidoCarteraDTO Identificacion
        {
            get { return (ContenidoCarteraDTO)GetValue(IdentificacionProperty); }
            set { SetValue(IdentificacionProperty, value); }
        }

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
            var entry = (Entry)sender;

            if (Identificacion == null || !Identificacion.EsTipoOtro)
            {
                IsValid = true;
            }
            else
            {
                IsValid = Regex.IsMatch(e.NewTextValue ?? string.Empty,
                    string.Format(ObtenerRegex(), MinLength),
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(TIMEOUT));
            }

            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }
        }

        string ObtenerRegex()
        {
            switch (TipoDato)
            {
                case "N":
                    return Configuracion.Config.LongitudNumericoValidatorLiteral;
                case "T":
                    return Configuracion.Config.LongitudAlfabeticoValidatorLiteral;
                case "NT":
                    return Configuracion.Config.LongitudAlfanumericoValidatorLiteral;
                default:
                    return Configuracion.Config.LongitudAlfanumericoEspecialValidatorLiteral;
            }
        }
    }
}
