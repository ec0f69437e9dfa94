/*
 * Turns every GameObject tagged with the given tag under root, root included, on or off by walking
 * the hierarchy depth-first; the one-argument methods pass true or false.
 */
using UnityEngine;

public class ActivationHelper : MonoBehaviour
{
    public Transform root;

    public void SetActive(string tag)
    {
        SetActive(tag, true);
    }

    public void SetNonActive(string tag)
    {
        SetActive(tag, false);
    }

    public void SetActive(string tag, bool active)
    {
        void impl(Transform root)
        {
            if (root.CompareTag(tag))
            {
                root.gameObject.SetActive(active);
            }
            // Children are visited even when their parent has just been deactivated, so tagged
            // descendants are set as well.
            foreach (var tr in root)
            {
                impl((Transform)tr);
            }
        }

        impl(this.root);
    }
}
