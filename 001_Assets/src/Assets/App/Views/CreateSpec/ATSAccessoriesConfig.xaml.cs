using System.Collections.Generic;
using System.Linq;
using Noesis;
using QuicksizeDAL;

namespace Assets.App.Views.CreateSpec
{
    /// <summary>
    /// Accessoires de la spec d'un commutateur de transfert : les options du contrôle ATS_ACCESSORIES que les options
    /// de la première section permettent, à cocher
    /// </summary>
    public class ATSAccessoriesConfig : UserControl
    {
        public const string ATS_ACCESSORIES = "ATS_ACCESSORIES";

        public List<OPTION> Accessories { get; private set; }

        public List<OPTION> selectedAccessories
        {
            get { return Accessories.Where(x => x.is_selected).ToList(); }
        }

        public ATSAccessoriesConfig()
        {
            GUI.LoadComponent(this, "Assets/App/Views/CreateSpec/ATSAccessoriesConfig.xaml");

            Accessories = new List<OPTION>();
        }

        /// <summary>
        /// Offre les accessoires que ces options permettent ; ceux déjà cochés et encore permis le restent
        /// </summary>
        public void InitializeAccessoriesList(List<OPTION> options)
        {
            List<int> selectedIds = selectedAccessories.Select(x => x.ID_OPTION).ToList();

            Accessories = CONTROL.ControlList.Where(x => x.CONTROL_NAME == ATS_ACCESSORIES).SelectMany(x => x.OPTIONS)
                .Where(x => SpecControl.IsAllowed(x, options)).ToList();
            foreach (OPTION accessory in Accessories)
            {
                accessory.is_selected = selectedIds.Contains(accessory.ID_OPTION);
            }

            DataContext = Accessories;
        }
    }
}
