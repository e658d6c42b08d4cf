using QuickSizeBO;

namespace Assets.App.ViewModels.AdditionalTools
{
    /// <summary>
    /// Identifiants des carburants comparés aux FuelTypeModel.id ; le monoxyde de carbone, l'essence et le maritime
    /// n'ont pas de type de carburant dans la base
    /// </summary>
    public enum AttributeType
    {
        Fuel_Diesel = FuelTypeModel.ID_DIESEL,
        Fuel_Propane = FuelTypeModel.ID_LP_VAPOR,
        Fuel_NaturalGas = FuelTypeModel.ID_NATURAL_GAS,
        Fuel_CarbonMonoxyde = 7,
        Fuel_Gasoline = 8,
        Fuel_Maritime = 9
    }
}
