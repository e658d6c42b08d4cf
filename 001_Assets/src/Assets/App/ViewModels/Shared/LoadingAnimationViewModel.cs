/*
 * Supplies the translated APP_LOADING caption for the loading animation view; it has no other
 * state or commands.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;

namespace Assets.App.ViewModels.Shared
{
    public class LoadingAnimationViewModel : BaseViewModel
    {
        public string APP_LOADING
        {
            get { return Traductions.GetTraduction("APP_LOADING"); }
        }

        public LoadingAnimationViewModel() : base()
        {
        }
    }
}
