/*
 * One clickable answer line in a dialog. Hovering tints its text, and an image under it if there
 * is one, with hoverColor, and leaving restores the saved text color and sets the image to white.
 * A click while the parent dialog is still printing only skips the printout. Once printing is
 * done, a click raises ChoiceSelected and, by default, closes the parent dialog.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DialogChoice : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Interactivity")]
    public UnityEvent ChoiceSelected;
    [SerializeField] Color hoverColor = Color.gray;
    public bool alsoCloseDialog = true;

    #region Auto components
    private TextMeshProUGUI text;
    private Color initialColor;
    private Dialog parentDialog;
    private Image image;
    #endregion

    void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
        parentDialog = GetComponentInParent<Dialog>();
        // The image is optional, and ActivateHover checks for it before tinting.
        image = GetComponentInChildren<Image>();

        // Saved in Awake so that a pointer exit can restore the text's starting color.
        initialColor = text.color;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (parentDialog.IsPrintoutInProgress)
        {
            Debug.Log($"option not accepted - printout in progress");
            parentDialog.TextPrintoutHelper.SkipPrintout();
        }
        else
        {
            Debug.Log(gameObject.name + " selected!");
            // The event runs before Close, so listeners still see the dialog as opened.
            ChoiceSelected?.Invoke();

            if (alsoCloseDialog)
            {
                parentDialog.Close();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ActivateHover(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ActivateHover(false);
    }

    void ActivateHover(bool value)
    {
        if (value)
        {
            text.color = hoverColor;
            if (image)
                image.color = hoverColor;
        }
        else
        {
            text.color = initialColor;
            if (image)
                image.color = Color.white;
        }
    }
}
