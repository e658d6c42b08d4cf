using QuickSizeBO;

namespace Assets.App.ViewModels.AdditionalInfos
{
    // Comme la demande de soumission : le distributeur le plus proche de l'utilisateur
    public class RequestInfosViewModel : RequestQuoteViewModel
    {
        /// <summary>
        /// Adds nothing of its own: the distributor is handled by RequestQuoteViewModel.
        /// </summary>
        public RequestInfosViewModel(DistributorModel distributor) : base(distributor)
        {
        }
    }
}
