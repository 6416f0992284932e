/*
 * Checks that the text typed in an Entry equals the expected current password held in Contrasenia,
 * using an ordinal, case-sensitive comparison. The result is reported through IsValid, red text
 * and the optional EtiquetaError label.
 */
using System;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class ContraseniaActualBehavior : Behavior<Entry>
    {

        public static readonly BindableProperty EtiquetaErrorProperty =
            BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(ContraseniaActualBehavior), null);
        private static readonly BindablePropertyKey isValidPropertyKey =
         BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(ContraseniaActualBehavior), false);
        /// <summary>
        /// Expected value. When it is null, no text matches, because the typed text is coalesced to
        /// an empty string before comparing.
        /// </summary>
        public string Contrasenia { get; set; }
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
                // Unlike the other behaviors, null text here also sets IsValid to false, while
                // only hiding the label and keeping the colour.
                IsValid = false;
                if (EtiquetaError!=null)
                {
                    EtiquetaError.IsVisible = false;
                }
                return;
            }
            IsValid = string.Equals(e.NewTextValue ?? string.Empty, Contrasenia);
            entry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;

            }
        }
    }
}
