/*
 * Holds shared vectors and WaitForSeconds objects so callers reuse them instead of allocating new
 * ones.
 */
using UnityEngine;

public class PV
{
    /// <summary>
    /// These are public, non-readonly static fields, so assigning one changes the value for every
    /// later reader.
    /// </summary>
    public static Vector3 v_0_0_0 = new Vector3(0, 0, 0);
    public static Vector3 v_90_0_0 = new Vector3(90, 0, 0);
    public static Vector3 v_1_1_1 = new Vector3(1, 1, 1);
    public static Vector3 v_1p2 = new Vector3(1.2f, 1.2f, 1.2f);
    public static Vector3 v_2p2 = new Vector3(2.2f, 2.2f, 2.2f);

    public static Vector3 v_0_m1_0 = new Vector3(0, -1, 0);

    public static Vector3 v_0_m5_0 = new Vector3(0, -5, 0);
    public static Vector3 v_m10_0_0 = new Vector3(-10f, 0, 0);
    public static Vector3 v_3p91_0_0 = new Vector3(3.91f, 0, 0);

    public static Vector3 v_0_m30_0 = new Vector3(0, -30, 0);

    public static Vector3 v_0_m450_0 = new Vector3(0, -450, 0);
    public static Vector3 v_0_360_0 = new Vector3(0, 360, 0);

    public static Vector3 v_0_20_0 = new Vector3(0, 20, 0);
    /// <summary>
    /// One WaitForSeconds can be yielded by many coroutines, and each one waits the full duration.
    /// </summary>
    public static WaitForSeconds wait_1s = new WaitForSeconds(1);
    public static WaitForSeconds wait_2s = new WaitForSeconds(2);
    public static WaitForSeconds wait_4s = new WaitForSeconds(4);
    public static WaitForSeconds wait_p25s = new WaitForSeconds(0.25f);
    public static WaitForSeconds wait_p15s = new WaitForSeconds(0.15f);
    public static WaitForSeconds wait_p5s = new WaitForSeconds(0.5f);
}
