using System;
using CalraVia.IRSplit.Common.Diagnostics;
using CalraVia.IRSplit.Common.Extensions;

namespace CalraVia.IRSplit.Entities
{
	#region OnOffSegment

	/// <summary>
	/// Represents a single segment inside a SegmentList. 
	/// A segment models a state of the Infrared Light that could be On=ON, or OFF or any subdivision of time
	/// </summary>
	public class OnOffSegment
	{

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="OnOffSegment"/> class.
		/// </summary>
		/// <param name="index">
		/// Index of the segment in the entity it is part property.
		/// </param>
		/// <param name="duration">
		/// The duration of the segment in microseconds.
		/// </param>
		public OnOffSegment(int index, int duration)
		{
			// Index may be zero; duration must be strictly positive, which keeps
			// PercentageDifferenceWith from dividing by zero.
			Check.ValidatePrecondition(index > -1, "segment index must be > -1");
			Check.ValidatePrecondition(duration > 0, "segment duration must be > 0");			
			
			m_index = index;
			m_duration = duration.FromMicroseconds();
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Gets the position of the segment in the wave form.
		/// </summary>
		public int Index
		{
			get
			{
				return m_index;
			}
		}

		/// <summary>
		/// Gets the segment duration.
		/// </summary>
		public TimeSpan Duration
		{
			get
			{
				return m_duration;
			}
		}

		#endregion Properties

		#region Public Method
		/// <summary>
		/// Returns the percentage difference between this segment and another one. E.g. obtaining 0.75 would mean 75%
		/// </summary>
		/// <param name="other">An <see cref="OnOffSegment"/> that would be compared.</param>
		/// <returns>The percentage difference between both segments</returns>
		public double PercentageDifferenceWith(OnOffSegment other)
		{
			Check.ValidateNotNullPrecondition(other);
			
			int thisMicros = m_duration.ToMicroSeconds();
			int otherMicros = other.m_duration.ToMicroSeconds();

			// The relative difference is taken against the longer segment, so the result is
			// symmetric and lies in 0..1. Example: 300 and 400 microseconds give 100/400 = 0.25.
			double minorDifference = Math.Abs(thisMicros - otherMicros);
			double major = Math.Max(thisMicros, otherMicros);

			double differencePercentage = minorDifference/major;

			return differencePercentage;  
		}
		#endregion Public Method
		#region Object Overrides

		/// <summary>
		/// Gets the string representation of the on/off segment.
		/// </summary>
		/// <returns>A string containing the on/off segment value in microseconds.</returns>
		public override string ToString()
		{
			return m_duration.ToMicroSeconds().ToString();
		}
		#endregion

		#region Private Fields

		private readonly int m_index;
		private readonly TimeSpan m_duration;

		#endregion Private Fields
	}

	#endregion OnOffSegment
}
