/// <summary>
/// Reuses every MotorRenderer behaviour unchanged and declares no members of its own.
/// </summary>
public class AirConditionerRenderer : MotorRenderer
{

}
