/*
 * Decides each frame which scene objects accept clicks. While a dialog is open or the alien isn't
 * dismissed, the jukebox, bartender and map are all disabled. Otherwise each one is enabled only
 * while its word in the task bar is untranslated.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectActivator : MonoBehaviour
{
    [SerializeField] TaskBar taskBar;
    [SerializeField] DialogSystem dialogSystem;
    [SerializeField] Alien alien;

    [SerializeField] JukeBox jukeBox;
    [SerializeField] Bartender bartender;
    [SerializeField] Map map;

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (dialogSystem.IsAnyDialogOpened || !alien.IsDismissed)
        {
            DeactivateAllObjects();
            return;
        }

        ActivateAllUnsolvedObjects();
    }

    void DeactivateAllObjects()
    {
        jukeBox.SetClickable(false);
        bartender.SetClickable(false);
        map.SetClickable(false);
    }

    void ActivateAllUnsolvedObjects()
    {
        jukeBox.SetClickable(!taskBar.IsWordTimeTranslated);
        // The bartender also waits until both the time word and the here word are translated.
        bartender.SetClickable(!taskBar.IsWordFirstTranslated && taskBar.IsWordTimeTranslated && taskBar.IsWordHereTranslated);
        map.SetClickable(!taskBar.IsWordHereTranslated);
    }
}
