/*
 * A motor load with no fields of its own. Clone copies it memberwise, then passes the clone to
 * CloneHarmonics.
 */
namespace QuickSizeBO {
	public class FirePumpLoad : BaseMotorLoad {
		public FirePumpLoad(IViewModel vm, ProjectModel projectSettings) : base(vm, projectSettings) {
			this.calculation_result = new CalculationResult(this, _projectSettings);
		}

		public override ALoadInfos Clone() {
			FirePumpLoad clone = (FirePumpLoad)this.MemberwiseClone();
			CloneHarmonics(clone);
			return clone;
		}
	}
}
