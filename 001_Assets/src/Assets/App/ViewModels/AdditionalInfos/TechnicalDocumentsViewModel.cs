/*
 * A view model that adds nothing to BaseViewModel's own construction.
 */
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.AdditionalInfos
{
    public class TechnicalDocumentsViewModel : BaseViewModel
    {
        public TechnicalDocumentsViewModel() : base()
        {
        }
    }
}
