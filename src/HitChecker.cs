/*
 * Forwards this object's 2D trigger enter, stay and exit events to whichever callbacks are
 * assigned; an unset callback makes its event do nothing.
 */
using System;
using UnityEngine;

public class HitChecker : MonoBehaviour
{
    public Action<Collider2D> ActionTriggerEnter;
    public Action<Collider2D> ActionTriggerStay;
    public Action<Collider2D> ActionTriggerExit;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (ActionTriggerEnter != null) ActionTriggerEnter(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (ActionTriggerStay != null) ActionTriggerStay(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (ActionTriggerExit != null) ActionTriggerExit(other);
    }
}
