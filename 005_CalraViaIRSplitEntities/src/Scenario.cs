/*
 * One step of a project, holding a description, an optional waveform and a position index where 1
 * is the top and the project's scenario count is the bottom. The move methods only work out the
 * target index and hand the move to Project.MoveScenario. The index itself changes through the
 * internal SetIndex. Changing the description or the waveform raises the internal Changed event,
 * but only when the new value differs from the old one.
 */
using System;
using System.Linq;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Entities
{
	public class Scenario : ICloneable
	{
		private string m_description;
		private WaveForm m_waveForm;
		private int m_index;
		private readonly Project m_ownerProject;

		/// <summary>
		/// The copy shares the owner project and the same WaveForm instance; Tag and Changed
		/// subscribers are not carried over.
		/// </summary>
		private Scenario(Scenario copySource)
		{
			m_ownerProject = copySource.m_ownerProject;
			m_index = copySource.m_index;
			m_waveForm = copySource.m_waveForm;
			m_description = copySource.m_description;
		}

		public Scenario(Project project, string description, int index)
		{
			Check.ValidateNotNullPrecondition(project);

			m_ownerProject = project;
			m_index = index;
			m_description = description;
		}

		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				bool modified = m_description != value;

				m_description = value;

				if (modified && Changed != null)
				{
					Changed(this, EventArgs.Empty);
				}
			}
		}

		public WaveForm WaveForm
		{
			get
			{
				return m_waveForm;
			}
			set
			{
				bool modified = m_waveForm != value;

				m_waveForm = value;

				if (modified && Changed != null)
				{
					Changed(this, EventArgs.Empty);
				}
			}
		}

		public int Index
		{
			get
			{
				return m_index;
			}
		}

		public object Tag { get; set; }

		/// <summary>
		/// Does not set m_index itself; the owning project performs the move and SetIndex is the
		/// internal way to update the index.
		/// </summary>
		public void MoveTo(int scenarioIndex)
		{
			if (m_index == scenarioIndex) // Already here
			{
				return;
			}

			m_ownerProject.MoveScenario(m_index, scenarioIndex);
		}

		public void MoveTop()
		{
			if (m_index == 1) // Check if currently at top
			{
				return;
			}

			MoveTo(1);
		}

		public void MoveBottom()
		{
			// The bottom position equals the number of scenarios, e.g. with 5 scenarios MoveBottom
			// targets index 5.
			int max = m_ownerProject.Scenarios.Count();

			if (m_index == max) // Check if currently at bottom
			{
				return;
			}

			MoveTo(max);
		}

		public void MoveUp()
		{
			if (m_index == 1) // Check if currently at top
			{
				return;
			}

			// E.g. a scenario at index 3 moves to 2; at index 1 nothing happens.
			MoveTo(m_index - 1);
		}

		public void MoveDown()
		{
			int max = m_ownerProject.Scenarios.Count();

			if (m_index == max) // Check if currently at bottom
			{
				return;
			}

			MoveTo(m_index + 1);
		}

		#region Internals
		internal event EventHandler Changed;

		internal void SetIndex(int value)
		{
			m_index = value; 
		}

		public Object Clone()
		{
			return new Scenario(this);
		}
		#endregion
		public override string ToString()
		{
			// E.g. produces "Scenario 2" for index 2.
			return "Scenario " + m_index;
		}
	}
}
