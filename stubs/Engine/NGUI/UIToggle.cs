// Stands in for NGUI's UIToggle: keeps its value; toggles of the same group (not 0) are exclusive; a click
// (the OnClick message) switches it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// The enabled toggles, searched when one of a group is switched on.
	/// </summary>
	public static List<UIToggle> list = new List<UIToggle>();

	public int group;

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (value && group != 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					UIToggle other = list[i];
					if (other != this && other.group == group)
						other.mValue = false;
				}
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// A toggle of a group stays on when clicked again; one with no group flips.
	/// </summary>
	void OnClick()
	{
		if (group != 0)
			value = true;
		else
			value = !value;
	}
}
