using UnityEngine;

/// <summary>
/// Sits beside an Animation so the events its clips send have a receiver (Kiwi_Scene adds one to
/// each preloaded clip). The clips here send no events, so it holds nothing.
/// </summary>
public class AnimationEventListener : MonoBehaviour
{
}
