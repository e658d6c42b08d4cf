/// <summary>
/// Inherits all of MotorRenderer's display logic and adds no members.
/// </summary>
public class ElevatorRenderer : MotorRenderer
{
	
}
