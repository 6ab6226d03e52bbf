/*
 * A component that forces a Kiwi_Common on its GameObject and runs in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(Kiwi_Common))]
[ExecuteInEditMode]
public class Kiwi_VersionUpdate : MonoBehaviour 
{
	Kiwi_Common kiwi_common;
}
