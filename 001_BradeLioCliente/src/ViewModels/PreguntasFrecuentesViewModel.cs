/*
 * Fills the FAQ screen with two lists, question categories and the questions themselves, which
 * ObtenerCategoriasAsync fetches one after the other from the FAQ service. The collections are
 * created once in the constructor and refilled in place, so bindings keep pointing at the same
 * instances across reloads.
 */
using BradeLio.Cliente.Controls;
using BradeLio.Cliente.Exceptions;
using BradeLio.Cliente.Helpers.Base;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Resources;
using BradeLio.Cliente.Services.PreguntasFrecuentes;
using System;
using System.Threading.Tasks;

namespace BradeLio.Cliente.ViewModels
{
    public class PreguntasFrecuentesViewModel : BaseViewModel
    {
        #region Command

        #endregion

        #region Properties

        private IPreguntasFrecuentesService preguntasFrecuentesService { get; set; }

        /// <summary>
        /// Created in the constructor, so ObtenerCategoriasAsync can refill them without checking
        /// the collections themselves for null.
        /// </summary>
        public CustomCollection<CategoriaPreguntaDTO> ListaCategorias { get; set; }
        public CustomCollection<PreguntaFrecuenteDTO> ListaPreguntasFrecuentes { get; set; }

        #endregion

        #region Constructor

        public PreguntasFrecuentesViewModel(IPreguntasFrecuentesService preguntasFrecuentesService)
        {
            this.preguntasFrecuentesService = preguntasFrecuentesService;
            ListaCategorias = new CustomCollection<CategoriaPreguntaDTO>();
            ListaPreguntasFrecuentes = new CustomCollection<PreguntaFrecuenteDTO>();
        }

        #endregion

        #region Methods

        public async Task ObtenerCategoriasAsync()
        {
            using (new Busy(this))
            {
                // Errors from either call land in the same handlers: no network shows the fixed
                // resource text, cancellation is swallowed silently, and anything else shows its
                // Message.
                try
                {
                    // Only null checks guard these results, not ProcesoExitoso; a null response or
                    // a null Datos leaves the current categories untouched.
                    var respuesta = await preguntasFrecuentesService.ObtenerCategoriasAsync(CancellationToken);
                    if(respuesta != null)
                    {
                        if(respuesta.Datos != null)
                        {
                            ListaCategorias.ClearAndAddRange(respuesta.Datos);
                        }
                    }

                    // The questions are requested only after the categories call returns. If the
                    // first call throws, this request is skipped and neither list is refreshed.
                    var respuesta2 = await preguntasFrecuentesService.ObtenerPreguntasFrecuentesAsync(CancellationToken);
                    if (respuesta2 != null)
                    {
                        if (respuesta2.Datos != null)
                        {
                            ListaPreguntasFrecuentes.ClearAndAddRange(respuesta2.Datos);
                        }
                    }
                }
                catch (ServiceConectivityException ex)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, AppResources.SinConexionRed);
                }
                catch (CancelTaskException ex1)
                {

                }
                catch (Exception ex2)
                {
                    await App.NotificationService.MostrarAlertaAsync(AppResources.TituloNotificacion, ex2.Message);
                }
            }
        }

        #endregion
    }
}
