using System.Collections.Generic;
using System.Linq;
using Noesis;
using QuicksizeDAL;

namespace Assets.App.Views.CreateSpec
{
    /// <summary>
    /// Seconde section de la spec d'un appareillage, les disjoncteurs : une option par contrôle, chaque contrôle n'offrant
    /// que ce que les options de la première section et les choix précédents permettent
    /// </summary>
    public class SwitchgearDeviceSelectionSecondSection : UserControl
    {
        public static readonly string[] CONTROL_NAMES = { "SWG_BREAKER_TYPE", "SWG_BREAKER_RATING", "SWG_FEEDER_QUANTITY" };

        private List<OPTION> firstSectionOptions = new List<OPTION>();

        public List<SpecControl> Controls { get; private set; }
        public List<OPTION> selectedOptions { get; private set; }

        public SwitchgearDeviceSelectionSecondSection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/SwitchgearDeviceSelectionSecondSection.xaml");

            Controls = SpecControl.GetControls(x => CONTROL_NAMES.Contains(x), RefreshControls);
            selectedOptions = new List<OPTION>();
            DataContext = Controls;
        }

        /// <summary>
        /// Offre les options que permettent celles de la première section
        /// </summary>
        public void InitializeControls(List<OPTION> options)
        {
            firstSectionOptions = options;
            RefreshControls();
        }

        private void RefreshControls()
        {
            selectedOptions = SpecControl.Refresh(Controls, firstSectionOptions);
        }
    }
}
