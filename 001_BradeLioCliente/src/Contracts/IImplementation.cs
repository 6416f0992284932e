namespace BradeLio.Cliente.Contracts
{
    /// <summary>
    /// Initializer.
    /// </summary>
    public interface IImplementation
    {
        /// <summary>
        /// Create a IOpenpay instance.
        /// </summary>
        IOpenpay CreateOpenpay();
    }
}
