using System;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradeLio.Cliente.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoreView : ContentView
    {
        public String TextoEtiqueta { get; set; }

        public ScoreView()
        {
            InitializeComponent();
            // The labels are filled only when BindingContext becomes a ReporteCreditoDTO; any
            // other value leaves the previous text in place.
            BindingContextChanged += ScoreViewBindingContextChanged;
        }

        void ScoreViewBindingContextChanged(object sender, EventArgs e)
        {
            var reporte = BindingContext as ReporteCreditoDTO;
            if (reporte != null)
            {
                // Muchas veces hace la llamada desde otro hilo los componentes se intentan actualizar en el mismo hilo de la llamada esto provoca excepcion, metodo BeginInvokeOnMainThread()
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Se realiza la ejecucion de todos los cambios en componentes dentro del mismo metodo nativo que sirve para realizar cambios en el mismo hilo
                    scoreLabel.Text = string.Format(AppResources.EtiquetaReporteScore, reporte.Score);
                    folioRCELabel.Text = string.Format(AppResources.EtiquetaFolioRCE, reporte.FolioConsultaRCE);
                    // A report dated 5 March 2024 shows as 05-03-2024.
                    generadoPorLabel.Text = string.Format(AppResources.EtiquetaReporteGeneradoPor, reporte.FechaReporte.ToString("dd-MM-yyyy"));
                    // TextoEtiqueta is read only here, so setting it after the BindingContext
                    // changes has no effect until the next change.
                    Etiqueta.Text = this.TextoEtiqueta;
                    Etiqueta.IsVisible = !string.IsNullOrEmpty(this.TextoEtiqueta);
                    // The separator and caption never show together: a null or empty TextoEtiqueta
                    // hides the caption and shows the separator.
                    Separator.IsVisible = !Etiqueta.IsVisible;
                });
            }
        }
    }
}
