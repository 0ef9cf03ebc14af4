/*
 * Shared vector constants. SetPlayer uses one and zero to reset a spawned car's scale and
 * rotation, and a write to any field affects every reader.
 */
using UnityEngine;

public static class Vect
{
    public static Vector3 oneP2 = new Vector3(1.2f, 1.2f, 1.2f);
    public static Vector3 oneP5 = new Vector3(1.5f, 1.5f, 1.5f);

    public static Vector3 up = new Vector3(0, 1, 0);
    public static Vector3 one = new Vector3(1, 1, 1);
    public static Vector3 zero = new Vector3(0, 0, 0);
    public static Vector3 forward = new Vector3(0, 0, 1);
    public static Vector3 right = new Vector3(1, 0, 0);

    public static Vector3 blockSize = new Vector3(12.81708f, 12.81708f, 12.81708f);
    public static Vector3 blockZoomSize = new Vector3(13.81708f, 13.81708f, 13.81708f);
}
