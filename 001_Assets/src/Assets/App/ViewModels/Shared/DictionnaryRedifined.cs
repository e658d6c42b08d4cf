/*
 * Holds one key and its translated text as two settable strings.
 */
using Assets.App.Class;
using Assets.App.Class.MVVM;
using Noesis;

namespace Assets.App.ViewModels.Shared
{
    public class DictionnaryRedifined
    {
        public string Key { get; set; }

        public string Traduction { get; set; }
    }
}
