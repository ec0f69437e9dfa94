/*
 * Loads the named scene with SceneManager in single mode, which replaces the scenes that are
 * currently loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionHelper : MonoBehaviour
{
    public void TransitionToScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
