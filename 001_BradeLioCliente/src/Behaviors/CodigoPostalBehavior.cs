/*
 * Validates a postal code on every change of the Entry and of the state chosen in the
 * EstadoSeleccionado Picker: the text must match the pattern TipoDato selects, formatted with
 * MinLength, and, once a state is chosen, fall within that state's postal-code range. The result
 * goes out through IsValid, turns the text red when false and shows EtiquetaError.
 */
using System;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class CodigoPostalBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;

        private Entry entry;

        public int MinLength { get; set; }

        /// <summary>
        /// "N" for digits only; any other value also accepts letters.
        /// </summary>
        public string TipoDato { get; set; }

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(CodigoPostalBehavior), false);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create("EtiquetaError", typeof(Label), typeof(CodigoPostalBehavior), null);

        public static readonly BindableProperty EstadoSeleccionadoProperty =
            BindableProperty.Create("EstadoSeleccionado", typeof(Picker), typeof(CodigoPostalBehavior), null,
                propertyChanged: (bindable, anterior, nuevo) =>
                {
                    var behavior = (CodigoPostalBehavior)bindable;
                    if (anterior is Picker pickerAnterior)
                    {
                        pickerAnterior.SelectedIndexChanged -= behavior.HandleEstadoChanged;
                    }
                    if (nuevo is Picker picker)
                    {
                        picker.SelectedIndexChanged += behavior.HandleEstadoChanged;
                    }
                });

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }

        public Picker EstadoSeleccionado
        {
            get { return (Picker)GetValue(EstadoSeleccionadoProperty); }
            set { SetValue(EstadoSeleccionadoProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(isValidPropertyKey, value); }
        }

        /// <summary>
        /// True when no state is chosen yet, or when the code is a number within the state's range.
        /// </summary>
        public static bool EnRango(string codigoPostal, CatalogoEstadoRepublicaDTO estado)
        {
            return estado == null ||
                   (int.TryParse(codigoPostal, out int codigo) && codigo >= estado.CodigoPostalInicial && codigo <= estado.CodigoPostalFinal);
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            entry = bindable;
            bindable.TextChanged += HandleTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            entry = null;
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            Validar();
        }

        void HandleEstadoChanged(object sender, EventArgs e)
        {
            Validar();
        }

        void Validar()
        {
            if (entry == null || entry.Text == null)
            {
                return;
            }

            var regex = TipoDato == "N" ? Configuracion.Config.LongitudNumericoValidatorLiteral : Configuracion.Config.LongitudAlfanumericoValidatorLiteral;
            IsValid = Regex.IsMatch(entry.Text, string.Format(regex, MinLength), RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(TIMEOUT)) &&
                      EnRango(entry.Text, EstadoSeleccionado?.SelectedItem as CatalogoEstadoRepublicaDTO);

            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }
        }
    }
}
