using System.Collections.Generic;
using System.Linq;
using Noesis;
using QuicksizeDAL;

namespace Assets.App.Views.CreateSpec
{
    /// <summary>
    /// Première section de la spec d'un commutateur de transfert : une option par contrôle ATS_* (sauf les
    /// accessoires), chaque contrôle n'offrant que ce que les choix précédents permettent ; le code du modèle suit les choix
    /// </summary>
    public class ATSConfigFirstSection : UserControl
    {
        public List<SpecControl> Controls { get; private set; }
        public List<OPTION> selectedOptions { get; private set; }
        public string LastBrivetiaCode { get; private set; }

        public ATSConfigFirstSection()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ATSConfigFirstSection.xaml");

            Controls = SpecControl.GetControls(x => x.StartsWith("ATS_") && x != ATSAccessoriesConfig.ATS_ACCESSORIES, RefreshControls);
            RefreshControls();
            DataContext = Controls;
        }

        private void RefreshControls()
        {
            selectedOptions = SpecControl.Refresh(Controls, new List<OPTION>());

            // Code du modèle : les codes Brivetia des options choisies, dans l'ordre des contrôles
            LastBrivetiaCode = string.Concat(selectedOptions.Select(x => x.BRIVETIA_CODE));
        }
    }
}
