/*
 * Awake writes a random float for each named parameter into every listed Animator, then plays
 * StateName on the given layer on each of them.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

[DefaultExecutionOrder(1000000)]
public class SetAnimatorParameters : MonoBehaviour
{
	[SerializeField] private List<Animator> Anim;
	[SerializeField] private string StateName;
	[SerializeField] private int layer;
	[SerializeField] private List<ParameterPair> ParameterPairs;

	void Awake()
	{
		foreach (var item in ParameterPairs)
		{
			foreach (var anim in Anim)
			{
				// GetRandomRange is called once per Animator, so each one gets its own value
				// between min and max, both inclusive.
				anim.SetFloat(item.paramName, item.GetRandomRange());
			}
		}

		foreach (var item in Anim)
		{
			item.Play(StateName, layer);
		}
	}

	[System.Serializable]
	class ParameterPair
	{
		public string paramName;
		public float min;
		public float max;

		public float GetRandomRange()
		{
			return Random.Range(min, max);
		}
	}
}
