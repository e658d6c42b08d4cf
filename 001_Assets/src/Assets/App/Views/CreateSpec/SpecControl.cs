using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using QuicksizeDAL;

namespace Assets.App.Views.CreateSpec
{
    /// <summary>
    /// Un CONTROL de la base genset dans une section de spec : les OPTIONs que permettent les choix qui le précèdent
    /// (OPTION.POSSIBILITIES) et l'option choisie
    /// </summary>
    public class SpecControl : INotifyPropertyChanged
    {
        private readonly Action selectionChanged;
        private List<OPTION> options;
        private OPTION selectedOption;

        public event PropertyChangedEventHandler PropertyChanged;

        public CONTROL Control { get; private set; }

        /// <summary>
        /// Libellé du contrôle (traductions du groupe CONTROL)
        /// </summary>
        public string LIBELLE
        {
            get { return TranslationDAO.getTranslator(GensetDataDAO.tab_CONTROL, GensetDataDAO.currentLanguage).Get(Control.CONTROL_NAME); }
        }

        public List<OPTION> Options
        {
            get { return options; }
            set
            {
                if (options != value)
                {
                    options = value;
                    OnPropertyChanged("Options");
                }
            }
        }

        public OPTION SelectedOption
        {
            get { return selectedOption; }
            set
            {
                if (selectedOption != value)
                {
                    selectedOption = value;
                    OnPropertyChanged("SelectedOption");
                    selectionChanged();
                }
            }
        }

        public SpecControl(CONTROL control, Action selectionChanged)
        {
            Control = control;
            this.selectionChanged = selectionChanged;
        }

        /// <summary>
        /// Les contrôles de la base dont le nom convient, dans leur ordre
        /// </summary>
        public static List<SpecControl> GetControls(Func<string, bool> isControlName, Action selectionChanged)
        {
            return CONTROL.ControlList.Where(x => isControlName(x.CONTROL_NAME)).Select(x => new SpecControl(x, selectionChanged)).ToList();
        }

        /// <summary>
        /// Une option sans possibilité est toujours offerte ; une autre l'est quand toutes les options d'une de ses
        /// possibilités sont choisies
        /// </summary>
        public static bool IsAllowed(OPTION option, List<OPTION> chosenOptions)
        {
            return option.POSSIBILITIES.Count == 0
                || option.POSSIBILITIES.Values.Any(fathers => fathers.All(father => chosenOptions.Any(x => x.ID_OPTION == father.ID_OPTION)));
        }

        /// <summary>
        /// Offre à chaque contrôle, dans l'ordre, ce que permettent les options données et les choix des contrôles
        /// précédents ; un choix qui n'est plus permis passe à la première option offerte. Rend les options choisies.
        /// </summary>
        public static List<OPTION> Refresh(List<SpecControl> controls, List<OPTION> previousOptions)
        {
            List<OPTION> chosenOptions = new List<OPTION>(previousOptions);
            List<OPTION> selectedOptions = new List<OPTION>();
            foreach (SpecControl control in controls)
            {
                control.Options = control.Control.OPTIONS.Where(x => IsAllowed(x, chosenOptions)).ToList();
                OPTION selected = control.Options.FirstOrDefault(x => control.selectedOption != null && x.ID_OPTION == control.selectedOption.ID_OPTION)
                    ?? control.Options.FirstOrDefault();
                if (control.selectedOption != selected)
                {
                    control.selectedOption = selected;
                    control.OnPropertyChanged("SelectedOption");
                }
                if (selected != null)
                {
                    chosenOptions.Add(selected);
                    selectedOptions.Add(selected);
                }
            }
            return selectedOptions;
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
