/*
 * Attaches to an Entry and, on each text change, either checks the card number against a
 * configured numeric pattern or, in update mode, skips the check and shows the logo of a given
 * brand. The result goes out through the read-only IsValid property and drives the text color and
 * a bound error Label. The logo in a bound Image is picked from the first digit only when the
 * field turns from empty to filled or back to empty.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Enumerators;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class NumeroTarjetaBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Regex budget in milliseconds; a slower match makes IsMatch throw
        /// RegexMatchTimeoutException.
        /// </summary>
        private const int TIMEOUT = 250;

        /// <summary>
        /// Read-only and OneWayToSource: the behavior writes IsValid through this key, and bindings
        /// copy the value out to their source.
        /// </summary>
        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(ContraseniaActualBehavior), false, BindingMode.OneWayToSource);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        /// <summary>
        /// True skips validation: IsValid is forced to true and the logo follows TipoBrandTarjeta,
        /// leaving the text color and error label as they were.
        /// </summary>
        public static readonly BindableProperty EsActualizacionProperty =
            BindableProperty.Create("EsActualizacion", typeof(bool), typeof(NumeroTarjetaBehavior), false, BindingMode.TwoWay);

        public bool EsActualizacion
        {
            get { return (bool)GetValue(EsActualizacionProperty); }
            set { SetValue(EsActualizacionProperty, value); }
        }

        /// <summary>
        /// Must be bound, because both handlers set IsVisible on it without a null check.
        /// </summary>
        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create("EtiquetaError", typeof(Label), typeof(ContraseniaBehavior), null, BindingMode.TwoWay);

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }

        /// <summary>
        /// The only argument passed to string.Format over the configured pattern; it is 0 when
        /// never set.
        /// </summary>
        public int MinLength { get; set; }

        public string TipoDato { get; set; }

        public TipoBrand TipoBrandTarjeta { get; set; }

        public static readonly BindableProperty ImagenTarjetaProperty =
            BindableProperty.Create("ImagenTarjetaProperty", typeof(Image), typeof(ContraseniaBehavior), null, BindingMode.TwoWay);

        public Image ImagenTarjeta
        {
            get { return (Image)GetValue(ImagenTarjetaProperty); }
            set { SetValue(ImagenTarjetaProperty, value); }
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

        /// <summary>
        /// A null Entry or null text only hides the error label; IsValid and the logo keep their
        /// last values.
        /// </summary>
        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as Entry;

            if (entry != null && entry.Text != null)
            {
                if (EsActualizacion)
                {
                    IsValid = true;
                    ConfigurarBrandPorTipo(TipoBrandTarjeta);
                }
                else
                {
                    ValidarCambio(e, entry);
                }
            }
            else
            {
                EtiquetaError.IsVisible = false;
            }
        }

        void ValidarCambio(TextChangedEventArgs e, Entry entry)
        {
            IsValid = Regex.IsMatch(e.NewTextValue ?? string.Empty,
                string.Format(Configuracion.Config.LongitudNumericoValidatorLiteral, MinLength),
                RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(TIMEOUT));

            entry.TextColor = IsValid ? Color.Default : Color.Red;
            EtiquetaError.IsVisible = !IsValid;

            // Example: typing 4 into an empty field has an empty OldTextValue and Text "4", so the
            // Visa logo is set; typing 1 next (old text "4") skips this block and the logo stays.
            // Clearing the field gives Text length 0 and the generic logo.
            if (string.IsNullOrEmpty(e.OldTextValue) || string.IsNullOrEmpty(e.NewTextValue))
            {
                if (entry.Text.Length > 0)
                {
                    ConfigurarBrandTarjeta(entry.Text);
                }
                else
                {
                    ImagenTarjeta.Source = "tarjeta_general";
                }
            }
        }

        /// <summary>
        /// Only the first character counts: 5, 4 and 3 pick a brand, and anything else gets the
        /// generic logo. The caller ensures at least one character, which Substring needs.
        /// </summary>
        void ConfigurarBrandTarjeta(string tarjeta)
        {
            switch (tarjeta.Substring(0, 1))
            {
                case "5":
                    ImagenTarjeta.Source = "tarjeta_mastercard";
                    break;
                case "4":
                    ImagenTarjeta.Source = "tarjeta_visa";
                    break;
                case "3":
                    ImagenTarjeta.Source = "tarjeta_american_express";
                    break;
                default:
                    ImagenTarjeta.Source = "tarjeta_general";
                    break;
            }
        }

        void ConfigurarBrandPorTipo(TipoBrand brand)
        {
            switch (brand)
            {
                case TipoBrand.MASTERCARD:
                    ImagenTarjeta.Source = "tarjeta_mastercard";
                    break;
                case TipoBrand.VISA:
                    ImagenTarjeta.Source = "tarjeta_visa";
                    break;
                case TipoBrand.AMEX:
                    ImagenTarjeta.Source = "tarjeta_american_express";
                    break;
                default:
                    ImagenTarjeta.Source = "tarjeta_general";
                    break;
            }
        }
    }
}
