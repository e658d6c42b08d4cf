/*
 * Binds a general motor to the shared motor load base. It adds only its calculation result and a
 * clone that copies fields shallowly and then calls CloneHarmonics on the copy.
 */
namespace QuickSizeBO
{
    /// <summary>
    /// Motor of any kind
    /// </summary>
    public class MotorLoad : BaseMotorLoad
    {
        public MotorLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings)
        {
            this.calculation_result = new CalculationResult(this, _projectSettings);
        }

        public override ALoadInfos Clone()
        {
            MotorLoad clone = (MotorLoad)this.MemberwiseClone();
            CloneHarmonics(clone);
            return clone;
        }
    }
}
