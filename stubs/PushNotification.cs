// Stand-in for the push notification service: registering logs.
using UnityEngine;

public static class PushNotification
{
    public static void Init() => Debug.Log("Push: registered");
}
