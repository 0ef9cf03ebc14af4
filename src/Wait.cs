/*
 * Cached coroutine delays; IE_ShowPerfect yields two to hold its popup for two seconds.
 */
using UnityEngine;

public static class Wait
{
    public static WaitForSeconds pointTwo = new WaitForSeconds(0.2f);
    public static WaitForSeconds point5 = new WaitForSeconds(0.5f);
    public static WaitForSeconds one = new WaitForSeconds(1f);
    public static WaitForSeconds two = new WaitForSeconds(2f);
}
