// Stands in for NGUI's UIInput: keeps the text typed into it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
