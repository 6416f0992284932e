/*
 * Validates the state chosen in a Picker of CatalogoEstadoRepublicaDTO against the postal code
 * typed in the CodigoPostal Entry, on every change of either: IsValid is true when a state is
 * chosen and the code falls within its range. A code outside the range shows
 * EtiquetaErrorRangoCodigoPostal, the label of the postal-code Entry, whose CodigoPostalBehavior
 * hides it again once the code is valid.
 */
using System;
using BradeLio.Cliente.Models.Objetos;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class PickerBehavior : Behavior<Picker>
    {
        /// <summary>
        /// Set on attach and cleared on detach. Validar returns early while it is null, so a
        /// postal-code change that arrives before attaching or after detaching is ignored.
        /// </summary>
        private Picker picker;

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(PickerBehavior), false);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public static readonly BindableProperty EtiquetaErrorRangoCodigoPostalProperty =
            BindableProperty.Create("EtiquetaErrorRangoCodigoPostal", typeof(Label), typeof(PickerBehavior), null);

        /// <summary>
        /// The propertyChanged callback moves the TextChanged subscription from the old Entry to
        /// the new one. Because of this, only the Entry bound now triggers Validar, and a replaced
        /// Entry stops revalidating this Picker.
        /// </summary>
        public static readonly BindableProperty CodigoPostalProperty =
            BindableProperty.Create("CodigoPostal", typeof(Entry), typeof(PickerBehavior), null,
                propertyChanged: (bindable, anterior, nuevo) =>
                {
                    var behavior = (PickerBehavior)bindable;
                    if (anterior is Entry entryAnterior)
                    {
                        entryAnterior.TextChanged -= behavior.HandleCodigoPostalChanged;
                    }
                    if (nuevo is Entry entry)
                    {
                        entry.TextChanged += behavior.HandleCodigoPostalChanged;
                    }
                });

        public Label EtiquetaErrorRangoCodigoPostal
        {
            get { return (Label)GetValue(EtiquetaErrorRangoCodigoPostalProperty); }
            set { SetValue(EtiquetaErrorRangoCodigoPostalProperty, value); }
        }

        public Entry CodigoPostal
        {
            get { return (Entry)GetValue(CodigoPostalProperty); }
            set { SetValue(CodigoPostalProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(isValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Picker bindable)
        {
            picker = bindable;
            bindable.SelectedIndexChanged += HandleSelectedIndexChanged;
        }

        protected override void OnDetachingFrom(Picker bindable)
        {
            bindable.SelectedIndexChanged -= HandleSelectedIndexChanged;
            picker = null;
        }

        void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            Validar();
        }

        void HandleCodigoPostalChanged(object sender, TextChangedEventArgs e)
        {
            Validar();
        }

        void Validar()
        {
            if (picker == null)
            {
                return;
            }

            // This is null when nothing is chosen or when the chosen item is not a
            // CatalogoEstadoRepublicaDTO.
            var estado = picker.SelectedItem as CatalogoEstadoRepublicaDTO;
            // EnRango returns true for a null state, so enRango alone would pass with no state
            // chosen. With a state chosen, a missing Entry or an empty or non-numeric text fails
            // int.TryParse and counts as out of range. For example, for a range 1000 to 1999,
            // "1500" is in range and "2000" is not.
            var enRango = CodigoPostalBehavior.EnRango(CodigoPostal?.Text, estado);
            // The explicit estado check is what keeps IsValid false until a state is chosen,
            // whatever the postal code says.
            IsValid = estado != null && enRango;

            // The label is only ever shown here, never hidden. With no state chosen, enRango is
            // true, so the label is left as it is.
            if (EtiquetaErrorRangoCodigoPostal != null && !enRango)
            {
                EtiquetaErrorRangoCodigoPostal.IsVisible = true;
            }
        }
    }
}
