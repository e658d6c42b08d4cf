/*
 * Plain result shapes with no load reference and no change notification. The constructor creates
 * both the running and the starting results, so neither is null.
 */
namespace QuickSizeBO {
    public class CalculationResultStatic {
		public LoadCalculationResultStatic RunningLoadCalculation{ get; set; }
		public LoadCalculationResultStatic StartingLoadCalculation{ get; set; }
		public CalculationResultStatic() {
			RunningLoadCalculation = new LoadCalculationResultStatic();
			StartingLoadCalculation = new LoadCalculationResultStatic();
		}
	}

	public class LoadCalculationResultStatic {
		public double? kW{ get; set; }
		public double? kVA{ get; set; }
		public double? PF{ get; set; }
		public double? kVARs{ get; set; }
	}
}
