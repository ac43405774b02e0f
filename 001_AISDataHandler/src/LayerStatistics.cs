/*
 * Carries a set of switches on top of LayerOperation, each picking one statistic to produce for a
 * layer: counts of voyage tracks and position points, averages of speed, length, width and
 * draught, lists of type, cargo and status, and sums of transit time and distance. Each switch is
 * a private field behind a plain get/set property with no checks, so callers can turn any mix of
 * them on or off.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace AISDataHandler
{
	public class LayerStatistics : LayerOperation
	{
		/// <summary>
		/// All flags start false, as bool fields do, so a new instance asks for no statistic until
		/// a property is set.
		/// </summary>
		private bool m_bCountVoyageTracks;
		private bool m_bCountPositionPoints;
		private bool m_bAverageSpeed;

        private bool m_bAverageLength;

        private bool m_bAverageWidth;
		private bool m_bAverageDraught;
		private bool m_bListType;
		private bool m_bListCargo;
		private bool m_bListStatus;
		private bool m_bSumTransitTime;
		private bool m_bSumDistance;
		#region Properties
		public bool CountVoyageTracks
		{
			get
			{
				return m_bCountVoyageTracks;
			}

			set
			{
				m_bCountVoyageTracks = value;
			}
		}
		public bool CountPositionPoints
		{
			get
			{
				return m_bCountPositionPoints;
			}

			set
			{
				m_bCountPositionPoints = value;
			}
		}
		public bool AverageSpeed
		{
			get
			{
				return m_bAverageSpeed;
			}

			set
			{
				m_bAverageSpeed = value;
			}
		}
        public bool AverageWidth
        {
            get
            {
                return m_bAverageWidth;
            }

            set
            {
                m_bAverageWidth = value;
            }
        }
        public bool AverageLength
		{
			get
			{
				return m_bAverageLength;
			}

			set
			{
				m_bAverageLength = value;
			}
		}
		public bool AverageDraught
		{
			get
			{
				return m_bAverageDraught;
			}

			set
			{
				m_bAverageDraught = value;
			}
		}
		public bool ListType
		{
			get
			{
				return m_bListType;
			}

			set
			{
				m_bListType = value;
			}
		}
		public bool ListCargo
		{
			get
			{
				return m_bListCargo;
			}

			set
			{
				m_bListCargo = value;
			}
		}
		public bool ListStatus
		{
			get
			{
				return m_bListStatus;
			}

			set
			{
				m_bListStatus = value;
			}
		}
		public bool SumTransitTime
		{
			get
			{
				return m_bSumTransitTime;
			}

			set
			{
				m_bSumTransitTime = value;
			}
		}
		public bool SumDistance
		{
			get
			{
				return m_bSumDistance;
			}

			set
			{
				m_bSumDistance = value;
			}
		}
		#endregion
	}
}
