/*
 * Carries one notice popup's type, message, and yes/no callbacks with their argument objects.
 */
using System;
using UnityEngine;

public class NoticeInfo {
    public NoticePopup.TYPE type { get; set; }
    public string msg { get; set; }
    public Action<object> YesFunction;
    public Action<object> NoFunction;

    public object yesObj;
    public object noObj;
}
