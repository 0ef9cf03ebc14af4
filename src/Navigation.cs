using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first instance and its GameObject outlive scene loads; a later copy removes its own.
/// </summary>
public class Navigation : MonoBehaviour
{
    public static Navigation Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LoadScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
