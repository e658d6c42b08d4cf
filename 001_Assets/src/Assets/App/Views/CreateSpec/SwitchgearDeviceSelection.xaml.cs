using System.Collections.Generic;
using System.Linq;
using Noesis;
using QuicksizeDAL;

namespace Assets.App.Views.CreateSpec
{
    /// <summary>
    /// Première section de la spec d'un appareillage : une option par contrôle SWG_* (sauf ceux des disjoncteurs de la
    /// seconde section), chaque contrôle n'offrant que ce que les choix précédents permettent ; le désignateur du modèle
    /// suit les choix, et la seconde section avec eux
    /// </summary>
    public class SwitchgearDeviceSelection : UserControl
    {
        public List<SpecControl> Controls { get; private set; }
        public List<OPTION> selectedOptions { get; private set; }
        public string LastModelDesignator { get; private set; }
        public SwitchgearDeviceSelectionSecondSection SWGDeviceSelectionSecondSection { get; set; }

        public SwitchgearDeviceSelection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/SwitchgearDeviceSelection.xaml");

            Controls = SpecControl.GetControls(x => x.StartsWith("SWG_") && !SwitchgearDeviceSelectionSecondSection.CONTROL_NAMES.Contains(x), RefreshControls);
            RefreshControls();
            DataContext = Controls;
        }

        private void RefreshControls()
        {
            selectedOptions = SpecControl.Refresh(Controls, new List<OPTION>());

            // Désignateur du modèle : les codes Brivetia des options choisies, dans l'ordre des contrôles
            LastModelDesignator = string.Concat(selectedOptions.Select(x => x.BRIVETIA_CODE));

            if (SWGDeviceSelectionSecondSection != null)
            {
                SWGDeviceSelectionSecondSection.InitializeControls(selectedOptions);
            }
        }
    }
}
