using Assets.App.Class.MVVM;

namespace Assets.app.ViewModels.AdditionalInfos
{
    public class TechnicalDocumentsViewModel : BaseViewModel
    {
        public TechnicalDocumentsViewModel() : base()
        {
        }
    }
}
