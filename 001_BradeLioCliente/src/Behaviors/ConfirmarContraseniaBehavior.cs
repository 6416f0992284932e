/*
 * Checks that a confirmation Entry repeats the text of the Entry given as CompareToEntry, reacting
 * to changes on either side. HandleTextChanged runs when the confirmation changes, and
 * CambioValorBase runs when the compared entry changes. Both paths write IsValid and colour the
 * confirmation entry, so editing the original after a match turns the confirmation red again. The
 * confirmation entry is stored in thisEntry at attach time because CambioValorBase receives the
 * other entry as its sender.
 */
using System;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
   public class ConfirmarContraseniaBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Entry this behavior is attached to; set in OnAttachedTo and read by CambioValorBase.
        /// </summary>
        private Entry thisEntry;
        public int MaxLength { get; set; }
        private static readonly BindablePropertyKey IsValidPropertyKey =
         BindableProperty.CreateReadOnly(@"IsValid", typeof(bool), typeof(ConfirmarContraseniaBehavior), false);
        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;
        public static readonly BindableProperty CompareToEntryProperty = BindableProperty.Create(
          propertyName: "CompareToEntry",
          returnType: typeof(Entry),
          declaringType: typeof(ConfirmarContraseniaBehavior),
          defaultValue: null);

        public static readonly BindableProperty EtiquetaErrorProperty =
    BindableProperty.Create(@"EtiquetaError", typeof(Label), typeof(ConfirmarContraseniaBehavior), null);

        public Label EtiquetaError
        {
            get { return (Label)GetValue(EtiquetaErrorProperty); }
            set { SetValue(EtiquetaErrorProperty, value); }
        }
        public Entry CompareToEntry
        {
            get
            {
                return (Entry)GetValue(CompareToEntryProperty);
            }
            set
            {
                if (CompareToEntry != null)
                {
                    CompareToEntry.TextChanged -= CambioValorBase;
                }
                SetValue(CompareToEntryProperty, value);
                if (value != null && thisEntry != null)
                {
                    value.TextChanged += CambioValorBase;
                }
            }
        }

        private void CambioValorBase(object sender, TextChangedEventArgs e)
        {
            // A null original text never matches; otherwise the comparison is ordinal and
            // case-sensitive. Example: original "abcd" and confirmation "abc" give false.
            IsValid = ((Entry)sender).Text != null && ((Entry)sender).Text.Equals(thisEntry.Text);

            thisEntry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }

        }


        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }
        protected override void OnAttachedTo(Entry bindable)
        {
            thisEntry = bindable;
            if (CompareToEntry != null)
            {
                CompareToEntry.TextChanged += CambioValorBase;
            }
            bindable.TextChanged += HandleTextChanged;
            base.OnAttachedTo(bindable);
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            if (CompareToEntry != null)
            {
                CompareToEntry.TextChanged -= CambioValorBase;
            }
            thisEntry = null;
            base.OnDetachingFrom(bindable);
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {

            // The pattern variable shadows the thisEntry field within this method.
            if (!(sender is Entry thisEntry) || thisEntry.Text == null)
            {
                if (EtiquetaError != null)
                {
                    EtiquetaError.IsVisible = false;
                }
                return;
            }

            // CompareToEntry is dereferenced here, so it must be set before the confirmation
            // receives text. Its null text counts as empty, so an empty confirmation matches an
            // untouched original.
            var compareEntryText = CompareToEntry.Text ?? string.Empty;
            var thisEntryText = e.NewTextValue;
            IsValid = compareEntryText.Equals(thisEntryText);
            thisEntry.TextColor = IsValid ? Color.Default : Color.Red;
            if (EtiquetaError != null)
            {
                EtiquetaError.IsVisible = !IsValid;
            }
        }
    }
}
