/*
 * Has no members or behaviour; Host adds one as the LevelController's levelView.
 */
using UnityEngine;

public class LevelView : MonoBehaviour
{
}
