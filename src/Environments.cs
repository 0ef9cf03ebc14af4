/*
 * Serializable holder for the platform-set prefabs that LevelController picks level sections from.
 */
using UnityEngine;

[System.Serializable]
public class Environments
{
    public GameObject[] platforms;
}
