using Assets.App.Class;
using Assets.App.Class.MVVM;
using Assets.App.Views.Authentication;

namespace Assets.App.ViewModels.Authentication
{
    /// <summary>
    /// Terms of use screen shown before account creation. Accepting opens the creation form and
    /// declining goes back to the login screen.
    /// </summary>
    public class TermsOfUseViewModel : BaseViewModel
    {
        #region Traductions
        public string I_ACCEPT
        {
            get { return Traductions.GetTraduction("I_ACCEPT"); }
        }
        public string I_DECLINE
        {
            get { return Traductions.GetTraduction("I_DECLINE"); }
        }

        #endregion

        #region Commands
        public DelegateCommand SubmitCommand { get; protected set; }
        public DelegateCommand CancelCommand { get; protected set; }
        #endregion

        #region Constructors

        public TermsOfUseViewModel() : base()
        {
            SubmitCommand = new DelegateCommand(Submit);
            CancelCommand = new DelegateCommand(Cancel);
        }

        #endregion

        #region Command methods

        /// <summary>
        /// Méthode de la commande pour afficher la fenetre de creation d'utilisateur
        /// </summary>
        /// <param name="parameter"></param>
        private void Submit(object parameter)
        {
            // Navigation goes through the renderer controller by screen name, so this string must
            // match the name the controller expects.
            SendMessageToRendererController("DisplayCreateUser");
        }
        /// <summary>
        /// Méthode de la commande d'aller a la page de connexion
        /// </summary>
        /// <param name="parameter"></param>
        private void Cancel(object parameter)
        {
            SendMessageToRendererController("DisplayLogin");
        }
        #endregion
    }
}
