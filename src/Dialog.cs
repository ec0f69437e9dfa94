/*
 * Drives one dialog box. Open shows it with a small pop in scale and restarts its text printout,
 * and Close hides it and plays the shared tick sound through the parent DialogSystem. A click on
 * the box or on its clickable body while text is still printing only skips the printout. A body
 * click after printing has finished raises ClickableBodyClicked and, when
 * alsoCloseDialogOnBodyClicked is set, closes the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Dialog : MonoBehaviour
{

    [SerializeField] EventTrigger clickableBodyEventTrigger;

    [Header("Interactivity")]
    public UnityEvent ClickableBodyClicked;
    public bool alsoCloseDialogOnBodyClicked = true;

    #region Auto components
    private DialogSystem dialogSystem;
    private TextPrintoutHelper textPrintoutHelper;
    #endregion

    #region Manipulation
    public bool IsPrintoutInProgress => !textPrintoutHelper.IsFinished;
    public TextPrintoutHelper TextPrintoutHelper => textPrintoutHelper;
    public bool IsOpened { get; private set; }
    #endregion

    void Awake()
    {
        textPrintoutHelper = GetComponent<TextPrintoutHelper>();
        dialogSystem = GetComponentInParent<DialogSystem>();

        // Adds a PointerClick entry to the inspector-assigned trigger through the
        // EventTriggerExtensions helper.
        clickableBodyEventTrigger.AddListener(EventTriggerType.PointerClick, OnClickableBodyClicked);
    }

    public void OnBoxClicked()
    {
        if (!textPrintoutHelper.IsFinished)
        {
            Debug.Log("Box clicked - Printout skipped.");
            textPrintoutHelper.SkipPrintout();
        }
    }

    void OnClickableBodyClicked(PointerEventData eventData)
    {
        if (!textPrintoutHelper.IsFinished)
        {
            Debug.Log("ClickableBody clicked - Printout skipped.");
            textPrintoutHelper.SkipPrintout();
        }
        else
        {
            Debug.Log(gameObject.name + " body clicked.");
            ClickableBodyClicked?.Invoke();

            if (alsoCloseDialogOnBodyClicked)
            {
                Close();
            }
        }
    }

    #region Dialog Manipulation
    public void Open()
    {
        // Activation comes first because DialogSystem deactivates every dialog in its own Awake,
        // so Open is what makes the box visible.
        gameObject.SetActive(true);
        IsOpened = true;

        PopIn();

        // Resetting before starting makes a reopened dialog print its text again from the
        // beginning.
        textPrintoutHelper.TerminateAndReset();
        textPrintoutHelper.StartPrintout();
    }

    void PopIn()
    {
        // Starts at 95 percent size and springs back to full size over a quarter second with a
        // slight overshoot.
        transform.localScale = Vector3.one * 0.95f;
        transform
            .DOScale(Vector3.one, 0.25f)
            .SetEase(Ease.OutBack);
    }

    public void Close()
    {
        dialogSystem.PlayTickSound();
        gameObject.SetActive(false);
        IsOpened = false;
    }
    #endregion
}
