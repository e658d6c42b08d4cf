/*
 * UserControl whose constructor loads the circuit breaker properties XAML layout through Noesis
 * GUI.
 */
using Noesis;

namespace Assets.App.Views.LoadProfile.Load_UCs
{
    public class CircuitBreakerProperties: UserControl
    {
        public CircuitBreakerProperties()
        {
            GUI.LoadComponent(this, @"Assets/App/Views/LoadProfile/Load_UCs/CircuitBreakerProperties.xaml");
        }
    }
}
