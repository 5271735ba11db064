/*
 * Holds the sample numbers, colours, visibility and selection state of cursors A, B and T, plus a
 * shared selection flag and a fixed unit. Each setter stores the value and calls
 * NotifyPropertyChanged with the property's name only when the value differs, so assigning an
 * equal value raises nothing. Values are stored exactly as given, with no range check and no link
 * between cursors.
 */
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// Sample numbers, colours and states of cursors A, B and T (trigger).
    /// </summary>
    public class CursorDataProperty : TimeChartDataBase
    {
        #region Public Properties

        /// <summary>
        /// A sample number, not a time or a pixel position: 1000 means the 1000th sample. The
        /// default is 0, the first sample.
        /// </summary>
        int cursorDataA;
        public int CursorDataA
        {
            get { return cursorDataA; }
            set
            {
                // Any int is stored, including negative values or values past the last sample;
                // nothing here clamps them.
                if (cursorDataA != value)
                {
                    cursorDataA = value;
                    NotifyPropertyChanged("CursorDataA");
                }
            }
        }

        int cursorDataB;
        public int CursorDataB
        {
            get { return cursorDataB; }
            set
            {
                if (cursorDataB != value)
                {
                    cursorDataB = value;
                    NotifyPropertyChanged("CursorDataB");
                }
            }
        }

        int cursorDataT;
        public int CursorDataT
        {
            get { return cursorDataT; }
            set
            {
                if (cursorDataT != value)
                {
                    cursorDataT = value;
                    NotifyPropertyChanged("CursorDataT");
                }
            }
        }

        /// <summary>
        /// Defaults are red for A, blue for B and green for T.
        /// </summary>
        Color cursorColorA = Colors.Red;
        public Color CursorColorA
        {
            get { return cursorColorA; }
            set
            {
                if (cursorColorA != value)
                {
                    cursorColorA = value;
                    NotifyPropertyChanged("CursorColorA");
                }
            }
        }

        Color cursorColorB = Colors.Blue;
        public Color CursorColorB
        {
            get { return cursorColorB; }
            set
            {
                if (cursorColorB != value)
                {
                    cursorColorB = value;
                    NotifyPropertyChanged("CursorColorB");
                }
            }
        }

        Color cursorColorT = Colors.Green;
        public Color CursorColorT
        {
            get { return cursorColorT; }
            set
            {
                if (cursorColorT != value)
                {
                    cursorColorT = value;
                    NotifyPropertyChanged("CursorColorT");
                }
            }
        }

        /// <summary>
        /// All three cursors start visible.
        /// </summary>
        bool cursorVisibledA = true;
        public bool CursorVisibledA
        {
            get { return cursorVisibledA; }
            set
            {
                if (cursorVisibledA != value)
                {
                    cursorVisibledA = value;
                    NotifyPropertyChanged("CursorVisibledA");
                }
            }
        }

        bool cursorVisibledB = true;
        public bool CursorVisibledB
        {
            get { return cursorVisibledB; }
            set
            {
                if (cursorVisibledB != value)
                {
                    cursorVisibledB = value;
                    NotifyPropertyChanged("CursorVisibledB");
                }
            }
        }

        bool cursorVisibledT = true;
        public bool CursorVisibledT
        {
            get { return cursorVisibledT; }
            set
            {
                if (cursorVisibledT != value)
                {
                    cursorVisibledT = value;
                    NotifyPropertyChanged("CursorVisibledT");
                }
            }
        }

        /// <summary>
        /// A and B start unselected. Cursor T has no selected state in this class.
        /// </summary>
        bool cursorSelectedA;
        public bool CursorSelectedA
        {
            get { return cursorSelectedA; }
            set
            {
                if (cursorSelectedA != value)
                {
                    cursorSelectedA = value;
                    NotifyPropertyChanged("CursorSelectedA");
                }
            }
        }

        bool cursorSelectedB;
        public bool CursorSelectedB
        {
            get { return cursorSelectedB; }
            set
            {
                if (cursorSelectedB != value)
                {
                    cursorSelectedB = value;
                    NotifyPropertyChanged("CursorSelectedB");
                }
            }
        }

        /// <summary>
        /// Only a flag is stored; setting it does not change CursorSelectedA or CursorSelectedB.
        /// </summary>
        bool simultaneousSelection;
        public bool SimultaneousSelection
        {
            get { return simultaneousSelection; }
            set
            {
                if (simultaneousSelection != value)
                {
                    simultaneousSelection = value;
                    NotifyPropertyChanged("SimultaneousSelection");
                }
            }
        }

        /// <summary>
        /// Starts as Unknown until a caller assigns a unit.
        /// </summary>
        TimeChartData.DistanceUnitTypes fixedUnitTypeValue = TimeChartData.DistanceUnitTypes.Unknown;
        public TimeChartData.DistanceUnitTypes FixedUnitTypeValue
        {
            get { return fixedUnitTypeValue; }
            set
            {
                if (fixedUnitTypeValue != value)
                {
                    fixedUnitTypeValue = value;
                    NotifyPropertyChanged("FixedUnitTypeValue");
                }
            }
        }

        #endregion
    }
}
