/*
 * Declares the login contract: signing in by phone number and password, refreshing the token,
 * changing passwords, looking up a user, validating and regenerating a confirmation code,
 * assigning a device, and granting temporary access by email. Depending on the call, results come
 * back bare or inside ResultadoServicio, and every call can be cancelled.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BradeLio.Cliente.Contracts;
using BradeLio.Cliente.Helpers.Configuracion;
using BradeLio.Cliente.Models.Objetos;
using BradeLio.Cliente.Models.Security;
using BradeLio.Cliente.Models.Services;

namespace BradeLio.Cliente.Services.Login
{
    public interface ILoginService
    {
        Task<AccesoDatos> IngresarAsync(string numeroTelefono, string contrasenia, CancellationToken ct);

        Task<AccesoDatos> RefreshTokenAsync(CancellationToken ct);

        Task<ResultadoServicio<RespuestaSimpleServicio>> ModificarContraseniaAsync(EditarContraseniaModel data, CancellationToken ct);

        Task<UsuarioDTO> ObtenerUsuarioAsync(Guid guidUsuario, CancellationToken ct);


        Task<RespuestaTextoConfirmacionModel> ValidarClaveConfirmacionAsync(TextoConfirmacionModel confirmacion, CancellationToken ct);

        Task<RespuestaTextoConfirmacionModel> GenerarNuevoCodigoAsync(CancellationToken ct);

        Task<RespuestaTextoConfirmacionModel> AsignaDispositvoAsync(ClienteGeneralDTO datos, CancellationToken ct);
        Task<ResultadoServicio<RespuestaTextoConfirmacionModel>> GeneraAccesoTemporalAsync(string correo, CancellationToken ct);
        /// <summary>
        /// Two password calls exist: ModificarContraseniaAsync takes an EditarContraseniaModel, and
        /// this one takes an AccesoDatos.
        /// </summary>
        Task<ResultadoServicio<RespuestaTextoConfirmacionModel>> ModificaContraseniaAsync(AccesoDatos usuario, CancellationToken ct);
    }
}
