/*
 * Base MonoBehaviour for the platform-feature components in this namespace, whose virtual members
 * default to no-ops or false. Awake marks dependencies as validated, and CheckValidateDependencies
 * throws if that flag was never set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorbeBex
{
	public abstract class DorbeBexBase : MonoBehaviour
	{
		bool m_hasValidatedDependencies;

		protected DorbeBexBase()
		{
		}

		protected virtual void Awake()
		{
			ValidateDependencies();
		}

		public void CheckValidateDependencies()
		{
			if(!m_hasValidatedDependencies) 
			{
				Debug.LogError(this.gameObject.name + " not initialized properly.", this.gameObject);
				// Reached when a subclass overrides Awake without calling base.Awake.
				throw new Exception("Plugin did not validate dependencies. Possible because Awake has been overloaded by child class.");
			}
		}
		
		public virtual bool IsImplemented()
		{
			return false;
		}

		protected virtual List< Type > GetDependencies()
		{
			return new List< Type >();
		}

		protected void EmptyMethod()
		{
			RRDebugLog.Log("This functionality is not supported by this platform.");
		}

		void ValidateDependencies()
		{
			m_hasValidatedDependencies = true;
		}
	}
}
