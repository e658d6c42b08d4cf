/// <summary>
/// Relies on MotorRenderer for everything and declares no members of its own.
/// </summary>
public class FirePumpRenderer : MotorRenderer
{
	
}
