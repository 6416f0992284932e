/*
 * Menu control with a switch that asks for fingerprint confirmation and saves a new state only
 * when the check succeeds.
 */
using System;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuView : ContentView
	{
		private readonly FingerprintHelper fingerprintHelper;

		public MenuView()
		{
			this.InitializeComponent();
			this.fingerprintHelper = ((ServiceLocator)Application.Current.Resources["Locator"]).FingerprintHelper;
			// The switch starts from the stored setting.
			FingeprintSwitch.IsToggled = Settings.FingerprintHabilitado;
		}

		private async void SwitchToggled(object sender, EventArgs e)
		{
			// The prompt text depends on whether fingerprint login is currently stored as enabled.
			var response = await fingerprintHelper.LoginFingerprintAsync(Settings.FingerprintHabilitado ? AppResources.MensajeFingerprintUno : AppResources.MensajeFingerprintTres);
			if (response)
			{
				// If the check fails, nothing changes. If it succeeds, the switch and the setting
				// both become the negation of the switch's current state.
				Settings.FingerprintHabilitado = FingeprintSwitch.IsToggled = !FingeprintSwitch.IsToggled;
			}
		}
	}
}
