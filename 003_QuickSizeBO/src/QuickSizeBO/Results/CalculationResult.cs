/*
 * Holds a load's computed results. CalculationResult pairs a running and a starting
 * LoadCalculationResult, both built with the same load and project settings. Each exposes nullable
 * kW, kVA, PF and kVARs values that raise PropertyChanged only when the new value differs from the
 * old one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuickSizeBO {
	public class CalculationResult {
		private ALoadInfos _loadInfo;
		private ProjectModel _projectSettings;

		public LoadCalculationResult RunningLoadCalculation{ get; set; }
		public LoadCalculationResult StartingLoadCalculation{ get; set; }

		public CalculationResult(ALoadInfos loadInfo, ProjectModel projectSettings) {
			_loadInfo = loadInfo;
			_projectSettings = projectSettings;
			RunningLoadCalculation = new LoadCalculationResult(_loadInfo, projectSettings);
			StartingLoadCalculation = new LoadCalculationResult(_loadInfo, projectSettings);
		}

	}

	public class LoadCalculationResult : INotifyPropertyChanged {
		private ALoadInfos _loadInfo;
		private ProjectModel _projectSettings;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The handler is copied to a local before the null check, so a subscriber removed in
		/// between cannot turn the call into a null invocation. With no subscribers nothing
		/// happens.
		/// </summary>
		public void OnPropertyChanged(string name){
			// Get a handler for the event:
			PropertyChangedEventHandler ch = PropertyChanged;
			// If there is a handler (meaning there are subscribers):
			if (ch != null) {
				//Execute event
				ch(this, new PropertyChangedEventArgs(name));
			}
		}

		public LoadCalculationResult(ALoadInfos loadInfo, ProjectModel projectSettings) {
			_loadInfo = loadInfo;
			_projectSettings = projectSettings;
		}
		
		private double? _kW;
		public double? kW {
			get { return _kW; }
			// Nullable comparison: null against null counts as equal, so repeated null assignments
			// raise no event.
			set { if(this._kW != value) { this._kW = value; OnPropertyChanged("kW"); } }
		}
		
		private double? _kVA;
		public Nullable<double> kVA {
			get { return _kVA; }
			set { if(this._kVA != value) { this._kVA = value; OnPropertyChanged("kVA"); } }
		}

		private double? _PF;
		public Nullable<double> PF {
			get { return _PF; }
			set { if(this._PF != value) { this._PF = value; OnPropertyChanged("PF"); } }
		}

		private double? _kVARs;
		public Nullable<double> kVARs {
			get { return _kVARs; }
			set { if(this._kVARs != value) { this._kVARs = value; OnPropertyChanged("kVARs"); } }
		}
	}
}
