/*
 * Base for plugin settings whose Clone returns a shallow memberwise copy.
 */
using System;
using UnityEngine;
public class BasePluginDefinition : ICloneable
{
	public bool EqualByProperties<T>(T aBaseDefinition)
	{
		return true;
	}

	public object Clone()
	{
		return this.MemberwiseClone();
	}

}
