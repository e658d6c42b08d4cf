/*
 * Holds view state for a line chart of loads: the group view model it was built for, the selected
 * chart load, and whether a properties panel is shown. GetChildrenLoadInfos walks the transform
 * hierarchy under a chart load to collect the load data of every descendant.
 */
using Assets.App.Class.MVVM;
using Newtonsoft.Json;
using QuickSizeBO;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.App.Views.LoadProfile.ViewModels
{
    public class LineChartViewModel : BaseViewModel

    {

        #region Properties

        private GroupViewModel _rootLoad;
        public GroupViewModel RootLoad
        {
            get { return _rootLoad; }
            // The setter is private, and the constructor assigns the field directly.
            private set
            {
                _rootLoad = value;
            }
        }

        private LineChartLoad _currentLoad;
        public LineChartLoad CurrentLoad
        {
            get { return _currentLoad; }
            set
            {
                if (_currentLoad != value)
                {
                    _currentLoad = value;
                    OnPropertyChanged("CurrentLoad");
                }
            }
        }

        bool _showProperties;
        public bool ShowProperties
        {
            get { return _showProperties; }
            set
            {
                if (_showProperties != value)
                {
                    _showProperties = value;
                    OnPropertyChanged("ShowProperties");
                }
            }
        }

        #endregion

        #region Constructor

        public LineChartViewModel(GroupViewModel RootLoad)
        {
            _rootLoad = RootLoad;
            _showProperties = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Depth-first, with each parent before its own children: a root with children A (holding
        /// A1) and B yields [A, A1, B], and the root itself is not included. Every child transform
        /// under ChildrensParent must carry a LineChartLoad.
        /// </summary>
        public List<ALoadInfos> GetChildrenLoadInfos(LineChartLoad RootLoad)
        {
            List<ALoadInfos> loads = new List<ALoadInfos>();

            foreach (RectTransform child in RootLoad.ChildrensParent)
            {
                LineChartLoad childLoad = child.GetComponent<LineChartLoad>();

                loads.Add(childLoad.LoadVM.LoadInfos);
                loads.AddRange(GetChildrenLoadInfos(childLoad));
            }

            return loads;
        }

        #endregion

    }
}
