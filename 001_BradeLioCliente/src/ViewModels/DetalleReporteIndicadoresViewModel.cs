/*
 * Builds the three formatted captions for a credit-indicators detail screen from the chart data
 * held in Indicadores. A caller assigns Indicadores and then calls CreaEtiquetas. That method
 * creates each label as a gray 14-point caption span followed by a value span, and assigns it
 * through a property whose setter calls SetPropertyChanged. Indicadores itself does not call
 * SetPropertyChanged, so replacing it changes nothing on screen until CreaEtiquetas runs again.
 */
using System;
using BradeLio.Cliente.Helpers;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Enumerators;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using Xamarin.Forms;

namespace BradeLio.Cliente.ViewModels
{
    public class DetalleReporteIndicadoresViewModel : BaseViewModel
    {
        #region Propiedades
        ReporteCreditoDTO reporte { get; set; }
        public ReporteCreditoDTO Reporte
        {
            get { return reporte; }
            set
            {
                reporte = value;
                SetPropertyChanged();
            }
        }
        /// <summary>
        /// Plain auto-property that must be assigned before CreaEtiquetas, which reads it with no
        /// null check.
        /// </summary>
        public DatosGraficasDTO Indicadores { get; set; }

        FormattedString etiquetaCreditosAbiertos { get; set; }
        public FormattedString EtiquetaCreditosAbiertos
        {
            get { return etiquetaCreditosAbiertos; }
            set
            {
                etiquetaCreditosAbiertos = value;
                SetPropertyChanged();
            }
        }

        FormattedString etiquetaCreditosAntiguos { get; set; }
        public FormattedString EtiquetaCreditosAntiguos
        {
            get { return etiquetaCreditosAntiguos; }
            set
            {
                etiquetaCreditosAntiguos = value;
                SetPropertyChanged();
            }
        }

        FormattedString etiquetaMontoMayorAprobado { get; set; }
        public FormattedString EtiquetaMontoMayorAprobado
        {
            get { return etiquetaMontoMayorAprobado; }
            set
            {
                etiquetaMontoMayorAprobado = value;
                SetPropertyChanged();
            }
        }

        float totalCredito { get; set; }
        public float TotalCredito
        {
            get { return totalCredito; }
            set
            {
                totalCredito = value;
                SetPropertyChanged();
            }
        }

        float totalAnalisis { get; set; }
        public float TotalAnalisis
        {
            get { return totalAnalisis; }
            set
            {
                totalAnalisis = value;
                SetPropertyChanged();
            }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Rebuilds all three labels from the current Indicadores values. Each label is a new
        /// FormattedString, so repeated calls replace spans rather than append them. The
        /// application resources must hold a Color under ColorGrisEtiqueta, since every caption
        /// casts that entry.
        /// </summary>
        public void CreaEtiquetas()
        {
            var textCA = new FormattedString();
            textCA.Spans.Add(new Span { Text = AppResources.EtiquetaCreditosAbiertos, ForegroundColor = (Color)Application.Current.Resources["ColorGrisEtiqueta"], FontSize = 14d });
            textCA.Spans.Add(new Span { Text = Indicadores.CreditosAbiertos.ToString() });
            EtiquetaCreditosAbiertos = textCA;

            var textCAnt = new FormattedString();
            textCAnt.Spans.Add(new Span { Text = AppResources.EtiquetaCreditosAntiguo, ForegroundColor = (Color)Application.Current.Resources["ColorGrisEtiqueta"], FontSize = 14d });
            // When CreditoMasAntiguo has a value, it is shown as day/month/two-digit year with the
            // culture's date separator and with any periods removed; for example, 5 March 2021
            // becomes 05/03/21 where the separator is a slash. With no date, the value span is the
            // no-information text, styled in the caption's gray.
            if (Indicadores.CreditoMasAntiguo != null)
                textCAnt.Spans.Add(new Span { Text = ((DateTime)Indicadores.CreditoMasAntiguo).ToString("dd/MM/yy").ToUpper().Replace(".", string.Empty) });
            else
                textCAnt.Spans.Add(new Span { Text = AppResources.EtiquetaSinInformacion, ForegroundColor = (Color)Application.Current.Resources["ColorGrisEtiqueta"], FontSize = 14d });
            EtiquetaCreditosAntiguos = textCAnt;

            var textCMayApro = new FormattedString();
            textCMayApro.Spans.Add(new Span { Text = AppResources.EtiquetaMontoMayorAprobado, ForegroundColor = (Color)Application.Current.Resources["ColorGrisEtiqueta"], FontSize = 14d });
            // The n format adds group separators and the culture's default decimals; for example,
            // 15000 shows as 15,000.00 under an English (US) culture.
            textCMayApro.Spans.Add(new Span { Text = Indicadores.MontoAprobado.ToString("n") });
            EtiquetaMontoMayorAprobado = textCMayApro;
        }

        #endregion

        #region Constructores
        public DetalleReporteIndicadoresViewModel()
        {

        }
        #endregion
    }
}
