using System;

namespace BradeLio.Cliente.Helpers.Base
{
    /// <summary>
    /// Marks a view model busy for the life of a using block: IsBusy is true from creation until
    /// Dispose, also when the block ends with an exception.
    /// </summary>
    public class Busy : IDisposable
    {
        readonly BaseViewModel viewModel;

        public Busy(BaseViewModel viewModel)
        {
            this.viewModel = viewModel;
            viewModel.IsBusy = true;
        }

        public void Dispose()
        {
            viewModel.IsBusy = false;
        }
    }
}
