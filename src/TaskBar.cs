/*
 * Drives a task speech bubble and the three words inside it. Show runs a coroutine that pops in
 * two small pre-bubbles and then the main bubble, 0.3 seconds apart, and starts its text printout.
 * The word methods translate entries 0, 1 and 2 of the words list; once every listed word reports
 * translated, AllWordsTranslated is raised. Hide stops any pending show and deactivates all three
 * bubbles.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TaskBar : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip translationAudioClip;

    [Space]
    [SerializeField] private GameObject preBubble0;
    [SerializeField] private GameObject preBubble1;
    [SerializeField] private GameObject bubble;
    [SerializeField] private TextPrintoutHelper bubblePrintoutHelper;

    [SerializeField] private List<TaskBarWord> words;

    /// <summary>
    /// These assume the words list holds at least three entries, in the order first, time, here.
    /// </summary>
    public bool IsWordFirstTranslated => words[0].IsTranslated;
    public bool IsWordTimeTranslated => words[1].IsTranslated;
    public bool IsWordHereTranslated => words[2].IsTranslated;

    public UnityEvent AllWordsTranslated;

    private void Awake()
    {
        // Every bubble starts hidden so only Show can reveal them.
        this.preBubble0.SetActive(false);
        this.preBubble1.SetActive(false);
        this.bubble.SetActive(false);
    }

    private void Update()
    {
    
    }

    public void Show()
    {
        StartCoroutine(show());
    }
        
    public void Hide()
    {
        // A show still waiting between its bubbles is stopped, so it can't bring them back.
        StopAllCoroutines();
        this.preBubble0.SetActive(false);
        this.preBubble1.SetActive(false);
        this.bubble.SetActive(false);
    }

    public void TranslateWordFirst()
    {
        TranslateWord(0);
    }

    public void TranslateWordTime()
    {
        TranslateWord(1);
    }

    public void TranslateWordHere()
    {
        TranslateWord(2);
    }

    private void TranslateWord(int index)
    {        
        // A repeated call neither retranslates nor replays the sound, but the check below still
        // runs, so the event is raised again on any call once all words are done.
        if(!words[index].IsTranslated)
        {
            words[index].Translate();
            this.audioSource.PlayOneShot(this.translationAudioClip);
        }
                
        var areAllTranslated = true;
        // Checks the whole list, so words beyond the first three also have to be translated.
        for(int i = 0;  i < words.Count; i++)
        {
            if(!words[i].IsTranslated)
            {
                areAllTranslated = false;
                break;
            }
        }
                
        if(areAllTranslated)
        {
            AllWordsTranslated?.Invoke();
            Debug.Log($"All Words Translated");
        }
    }

    private IEnumerator show()
    {
        this.preBubble0.SetActive(true);
        pop(this.preBubble0.transform);
        yield return new WaitForSeconds(.3f);
        
        this.preBubble1.SetActive(true);
        pop(this.preBubble1.transform);
        yield return new WaitForSeconds(.3f);

        this.bubble.SetActive(true);
        pop(this.bubble.transform);
        // The printout starts only once the main bubble is active, after both pre-bubbles have
        // appeared.
        this.bubblePrintoutHelper.StartPrintout();
    }

    static void pop(Transform popTransform)
    {
        // Starting at 95% and easing to full size over 0.25 s with OutBack overshoots slightly,
        // giving the pop.
        popTransform.localScale = Vector3.one * .95f;
        popTransform.DOScale(Vector3.one, .25f).SetEase(Ease.OutBack);
    }
}
