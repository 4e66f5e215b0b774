using System.Collections.Generic;

namespace DorbeBex.RRPattern
{
	public class RRStateMachine<T>
	{
		readonly Dictionary<T, RRState> m_states = new Dictionary<T, RRState>();
		RRState m_currentState;

		public void AddState(T aStateId, RRState aState)
		{
			m_states.Add(aStateId, aState);
		}

		public void SetState(T aStateId)
		{
			RRState nextState = m_states[aStateId];

			if(m_currentState != null && m_currentState.FinalizeMethod != null)
			{
				m_currentState.FinalizeMethod();
			}

			m_currentState = nextState;

			if(m_currentState.InitMethod != null)
			{
				m_currentState.InitMethod();
			}
		}

		public void UpdateState()
		{
			if(m_currentState != null && m_currentState.UpdateMethod != null)
			{
				m_currentState.UpdateMethod();
			}
		}
	}
}
