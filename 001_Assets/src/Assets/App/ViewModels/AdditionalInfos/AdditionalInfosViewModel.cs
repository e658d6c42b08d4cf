/*
 * Drives a three-step additional-information screen: quote request, information request and
 * technical documents. The constructor builds one view per step, each bound to its own view model,
 * keys them 0 to 2 and shows step 0. NavigateCommand moves between steps through ChangeView, which
 * swaps CurrentView and updates the column highlight and the Prev/Next flags that the bound UI
 * reads. The nearest distributor is loaded once and handed to the quote and information view
 * models.
 */
using Assets.App.Class.MVVM;
using Assets.App.Views.AdditionalInfos;
using Newtonsoft.Json;
using QuickSizeBO;
using QuicksizeDAL;
using QuickSizeCalculation;
using System.Collections.Generic;
using Noesis;

namespace Assets.App.ViewModels.AdditionalInfos
{
    public class AdditionalInfosViewModel : BaseViewModel
    {
        private UserControl currentView;
        /// <summary>
        /// Each label is looked up by key on every read.
        /// </summary>
        public string Additional_Information { get { return Assets.App.Class.Traductions.GetTraduction("Additional_Information"); } }
        public string Request_Quote_Title { get { return Assets.App.Class.Traductions.GetTraduction("Request_Quote_Title"); } }
        public string Request_Additional_Information { get { return Assets.App.Class.Traductions.GetTraduction("Request_Additional_Information"); } }
        public string Technical_documents { get { return Assets.App.Class.Traductions.GetTraduction("Technical_documents"); } }

        public UserControl CurrentView
        {
            get { return currentView; }
            set
            {
                // Raises the notification only on a real change, as the other setters here do.
                if (currentView != value)
                {
                    currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }            
        }

        private int selectedColumnIndex;
        public int SelectedColumnIndex
        {
            get { return selectedColumnIndex; }
            set
            {
                if (selectedColumnIndex != value)
                {
                    selectedColumnIndex = value;
                    OnPropertyChanged("SelectedColumnIndex");  
                }
            }
        }


        private bool prevButtonEnabled;
        public bool PrevButtonEnabled
        {
            get { return prevButtonEnabled; }
            set
            {
                if (prevButtonEnabled != value)
                {
                    prevButtonEnabled = value;
                    OnPropertyChanged("PrevButtonEnabled");
                }
            }
        }


        private bool nextButtonEnabled;
        public bool NextButtonEnabled
        {
            get { return nextButtonEnabled; }
            set
            {
                if (nextButtonEnabled != value)
                {
                    nextButtonEnabled = value;
                    OnPropertyChanged("NextButtonEnabled");
                }
            }
        }


       
      
        public DelegateCommand NavigateCommand { get; protected set; }

        /// <summary>
        /// Keys are step numbers 0 to 2 and fix the order that "next" and "prev" walk through.
        /// </summary>
        private Dictionary<int, UserControl> Views;
        private int CurrentViewIndex;
        private RequestQuoteViewModel requestQuoteVM;
        private RequestInfosViewModel requestInfosVM;
        private TechnicalDocumentsViewModel techDocsVM;
        private DistributorModel distributor;

        /// <summary>
        /// Queried on first read from the current user and then cached; a null result is queried
        /// again on the next read.
        /// </summary>
        public DistributorModel Distributor
        {
            get
            {
                if(distributor == null)
                {
                    distributor = new distributorDAO().GetNearestDistributor(dataController.User.CurrentUser);
                }
                return distributor;
            }
        }

        public AdditionalInfosViewModel()
        {
            NavigateCommand = new DelegateCommand(Navigate);

            // Both view models receive the same distributor instance, loaded by the first of these
            // two reads.
            requestQuoteVM = new RequestQuoteViewModel(Distributor);
            requestInfosVM = new RequestInfosViewModel(Distributor);
            techDocsVM = new TechnicalDocumentsViewModel();

            Views = new Dictionary<int, UserControl>();
            Views.Add(0, new RequestQuote() { DataContext = requestQuoteVM });
            Views.Add(1, new RequestInfos() { DataContext = requestInfosVM });
            Views.Add(2, new TechnicalDocuments() { DataContext = techDocsVM });            

            // Runs last so all views exist before the first one is shown and its button flags are
            // set.
            ChangeView(0);
        }

        private void Navigate(object parameter)
        {
            // The parameter must be non-null; strings other than the five cases are ignored.
            switch (parameter.ToString())
            {
                case "next":
                    // Moves are bounded: "next" on step 2 or "prev" on step 0 does nothing.
                    if(CurrentViewIndex < (Views.Count - 1))
                    {
                        ChangeView(CurrentViewIndex + 1);
                    }
                    break;

                case "prev":
                    if (CurrentViewIndex > 0)
                    {
                        ChangeView(CurrentViewIndex - 1);
                    }
                    break;
                case "0":
                    ChangeView(0);
                    break;

                case "1":
                    ChangeView(1);
                    break;

                case "2":
                    ChangeView(2);
                    break;



                default:
                    break;
            }
        }

        private void ChangeView(int index)
        {
            // An unknown index returns before any state changes.
            if (!Views.ContainsKey(index))
                return;

            CurrentViewIndex = index;
            CurrentView = Views[index];

            // The first step disables Prev and the last disables Next, so the buttons cannot move
            // past either end.
            switch (index)
            {
                case 0:
                    SelectedColumnIndex = 1;
                    PrevButtonEnabled = false;
                    NextButtonEnabled = true;
                    break;

                case 1:
                    SelectedColumnIndex = 3;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = true;
                    break;

                case 2:
                    SelectedColumnIndex = 5;
                    PrevButtonEnabled = true;
                    NextButtonEnabled = false;
                    break;

                default:
                    break;
            }
        }
    }
}
