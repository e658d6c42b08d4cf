/*
 * A view model that holds one distributor for its view and raises the Distributor change notice
 * only when a different value is assigned.
 */
using Assets.App.Class.MVVM;
using QuickSizeBO;

namespace Assets.App.ViewModels.AdditionalInfos
{
    public class RequestQuoteViewModel : BaseViewModel
    {
        #region Variables
        private DistributorModel distributor;
        #endregion

        #region Getter / Setter
        // Le distributeur le plus proche de l'utilisateur, affiché par la vue Distributors
        public DistributorModel Distributor
        {
            get { return distributor; }
            set
            {
                if (distributor != value)
                {
                    distributor = value;
                    OnPropertyChanged("Distributor");
                }
            }
        }
        #endregion

        public RequestQuoteViewModel(DistributorModel distributor) : base()
        {
            // Assigning through the property raises the notice once at construction; a null
            // distributor matches the null field, so nothing is raised.
            Distributor = distributor;
        }
    }
}
