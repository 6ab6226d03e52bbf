// Stands in for the offer-wall glue (CPI install offers and TOC offers): no offers are ever active.
using System.Collections.Generic;
using UnityEngine;

public class Kiwi_CPI : MonoBehaviour
{
	public enum KIND
	{
		CPI,
		TOC,
	}

	public static Kiwi_CPI Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public List<object> GetActiveList(KIND kind)
	{
		return new List<object>();
	}
}
