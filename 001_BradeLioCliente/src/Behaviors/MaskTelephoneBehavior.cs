/*
 * Keeps the typed phone number in Settings.NumeroLogin, which the sign-in sends, and shows a full
 * number masked in the Entry: each '*' of Mask hides a digit and each 'X' shows it, so with
 * "********XX" the saved 5512345678 reads ********78. Editing the masked text clears the field so
 * the number is typed again. IsValid tells whether NumeroLogin holds at least MinLength digits.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Configuracion;
using Xamarin.Forms;

namespace BradeLio.Cliente.Behaviors
{
    public class MaskTelephoneBehavior : Behavior<Entry>
    {
        private const int TIMEOUT = 250;
        private const char OCULTO = '*';
        private const char VISIBLE = 'X';

        private static readonly BindablePropertyKey isValidPropertyKey =
            BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(MaskTelephoneBehavior), false);

        public static BindableProperty IsValidProperty => isValidPropertyKey.BindableProperty;

        public int MinLength { get; set; }

        public string Mask { get; set; }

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
            var texto = e.NewTextValue ?? string.Empty;

            if (texto.IndexOf(OCULTO) >= 0)
            {
                // The masked text stands for NumeroLogin; any edit of it starts the number over.
                if (texto != Enmascarar(Settings.NumeroLogin))
                {
                    Settings.NumeroLogin = string.Empty;
                    entry.Text = string.Empty;
                    return;
                }
            }
            else
            {
                Settings.NumeroLogin = texto;
            }

            IsValid = Regex.IsMatch(Settings.NumeroLogin,
                string.Format(Configuracion.Config.LongitudNumericoValidatorLiteral, MinLength),
                RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(TIMEOUT));

            // A complete number is shown masked; setting the text runs this handler once more.
            if (IsValid && texto == Settings.NumeroLogin)
            {
                entry.Text = Enmascarar(texto);
            }
        }

        string Enmascarar(string numero)
        {
            var mascara = new StringBuilder(numero);
            for (int i = 0; i < mascara.Length && i < Mask.Length; i++)
            {
                if (Mask[i] != VISIBLE)
                {
                    mascara[i] = Mask[i];
                }
            }
            return mascara.ToString();
        }
    }
}
