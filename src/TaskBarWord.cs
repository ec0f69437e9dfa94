/*
 * Shows one word first as its alien form and, on Translate, swaps in the human-readable form with
 * a punch in scale and rotation and a fade of its text from the accent color to white.
 * IsTranslated can only become true through Translate.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TaskBarWord : MonoBehaviour
{
    [SerializeField] private GameObject alienTypo;
    [SerializeField] private GameObject humanTypo;
    
    [Space]
    [SerializeField] private Color accentColor = Color.green;
    
    public bool IsTranslated { get; private set; }

    private void Awake()
    {
        this.alienTypo.SetActive(true);
        this.humanTypo.SetActive(false);
    }

    public void Translate()
    {
        // No guard against repeats here; TaskBar checks IsTranslated before calling.
        this.IsTranslated = true;

        this.alienTypo.SetActive(false);
        this.humanTypo.SetActive(true);

        this.humanTypo.transform.DOPunchScale(Vector3.one * .15f, .5f, 0, 1);
        this.humanTypo.transform.DOPunchRotation(Vector3.forward * 15f, .75f, 2, 2);

        // Takes the first TextMeshPro text in the human form or its children, inactive ones
        // included.
        var text = this.humanTypo.GetComponentInChildren<TextMeshProUGUI>(true);
        text.color = this.accentColor;
        text.DOColor(Color.white, .75f);

        Debug.Log($"{this.gameObject.name} translated {this.IsTranslated}");
    }
}
