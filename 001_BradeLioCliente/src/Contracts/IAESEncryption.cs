/*
 * Pairs an Encrypt and a Decrypt operation on strings behind one interface, so callers depend only
 * on this contract and not on how the cipher is implemented.
 */
namespace BradeLio.Cliente.Contracts
{
    public interface IAESEncryption
    {
        /// <summary>
        /// Encripta la cadena ingresada de entrada
        /// </summary>
        /// <param name="cadena">Cadena a ser encriptada</param>
        /// <returns>Retorna la cadena encriptada</returns>
        string Encrypt(string cadena);

        /// <summary>
        /// Desencrypta la cadena ingresada de entrada
        /// </summary>
        /// <param name="cadena">Cadena a ser desencriptada</param>
        /// <returns>Retorna la cadena desencriptada</returns>
        string Decrypt(string cadena);
    }
}
