// Stand-in for the Behavior Designer runtime (the AI behaviour trees), which can't be had here.
// A tree keeps its shared variables; the trees themselves are not run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public abstract class SharedVariable
	{
		public abstract object GetValue();
		public abstract void SetValue(object value);
	}

	[Serializable]
	public class SharedVariable<T> : SharedVariable
	{
		public T Value;
		public override object GetValue() { return Value; }
		public override void SetValue(object value) { Value = (T)value; }
	}

	[Serializable]
	public class SharedGameObjectList : SharedVariable<List<GameObject>>
	{
		public SharedGameObjectList() { Value = new List<GameObject>(); }
	}

	public class BehaviorTree : MonoBehaviour
	{
		readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

		public SharedVariable GetVariable(string name)
		{
			SharedVariable variable;
			return variables.TryGetValue(name, out variable) ? variable : null;
		}

		public void SetVariable(string name, SharedVariable item)
		{
			variables[name] = item;
		}

		public void SetVariableValue(string name, object value)
		{
			if (!variables.ContainsKey(name))
				variables[name] = new SharedVariable<object>();
			variables[name].SetValue(value);
		}

		// A copy made by Instantiate starts with the values of the original's variables, as a tree
		// asset's variables are copied into each instance.
		internal override void OnCloned(Component source)
		{
			foreach (KeyValuePair<string, SharedVariable> variable in ((BehaviorTree)source).variables)
				SetVariableValue(variable.Key, variable.Value.GetValue());
		}
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { }
}
