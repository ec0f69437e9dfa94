using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;
using System;
using UnityEngine.Events;

public class TextPrintoutHelper : MonoBehaviour {

	public Transform root;
	public float delayPerCharacter; // In seconds.
	public UnityEvent onPrintoutFinished;
	public bool ShouldSkipWhitespace = true;
	public bool ShouldStartOnBecomeActive = false;

	public IPrintoutProgress progress;

	/// <summary>
	/// Deactivation stops a printout's coroutine, so one left unfinished is dropped here; the
	/// printout then restarts automatically each time this object is enabled, if so set.
	/// </summary>
	private void OnEnable() {
		TerminateAndReset();
		if (ShouldStartOnBecomeActive) {
			StartPrintout();
		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
			SkipPrintout();
		}
	}

	public bool IsFinished
	{
		get
		{
			return progress == null || progress.IsFinished;
		}
	}

	public void StartPrintout() {
		// A running printout is never restarted; only a missing or finished one is replaced.
		if (progress == null || progress.IsFinished) {
			progress = PrintoutChildren(root);
		}
	}

	public void SkipPrintout() {
		if (progress != null && !progress.IsFinished) {
			progress.SkipToEnd();
		}
	}

	/// <summary>
	/// Stops the coroutine without marking it finished, puts back the fields and texts an unfinished
	/// printout had hidden or cut, and drops the progress object so a new printout can start.
	/// </summary>
	public void TerminateAndReset() {
		StopAllCoroutines();
		if (progress is PrintoutProgress unfinished && !unfinished.IsFinished) {
			unfinished.Restore();
		}
		progress = null;
	}

	class PrintoutProgress : IPrintoutProgress {
		public bool IsFinished { get; set; }
		public bool ShouldSkipToEnd;
		public GameObject[] Fields = new GameObject[0];
		public Dictionary<TextMeshProUGUI, string> FullTexts = new Dictionary<TextMeshProUGUI, string>();
		public void SkipToEnd() {
			ShouldSkipToEnd = true;
		}
		public void Restore() {
			foreach (var field in Fields) {
				field.SetActive(true);
			}
			foreach (var text in FullTexts) {
				text.Key.text = text.Value;
			}
		}
	}

	public interface IPrintoutProgress {
		bool IsFinished { get; }
		void SkipToEnd();
	}

	private PrintoutProgress PrintoutChildren(Transform root) {
		PrintoutProgress progress = new PrintoutProgress();

		StartCoroutine(PrintoutChildrenCoroutine(root, progress).GetEnumerator());

		return progress;
	}

	private IEnumerable<YieldInstruction> PrintoutChildrenCoroutine(Transform root, PrintoutProgress progress) {
		// Collected once up front, so only leaves active at this moment are printed.
		var fields = progress.Fields = GetRelevantChildren(root).ToArray();

		// Hide all children first.
		foreach (var field in fields) {
			field.SetActive(false);
		}
			
		// Write out each text field in-order.
		foreach (var field in fields) {
			field.SetActive(true);

			var t = field.GetComponent<TextMeshProUGUI>();
			if (t != null) {
				// Write character-by-character.
				foreach (var delay in PrintoutATextFieldCoroutine(t, progress)) {
					yield return delay;
				}
			} else {
				yield return Delay(progress);
			}
		}

		progress.IsFinished = true;

		// Runs only on natural completion, not after TerminateAndReset.
		onPrintoutFinished.Invoke();
	}

	private static IEnumerable<GameObject> GetRelevantChildren(Transform root) {
		foreach (Transform c in root) {
			// Inactive branches are skipped whole; only active leaf objects count.
			if (c.gameObject.activeSelf) {
				if (c.childCount == 0) {
					yield return c.gameObject;
				} else {
					foreach (var grandchild in GetRelevantChildren(c)) {
						yield return grandchild;
					}
				}
			}
		}
	}

	private IEnumerable<YieldInstruction> PrintoutATextFieldCoroutine(TextMeshProUGUI t, PrintoutProgress progress) {
		// Reads the full text once, then overwrites it with growing prefixes until it holds all of
		// it again.
		var fullText = progress.FullTexts[t] = t.text;
		var currentText = "";

		foreach (var character in fullText) {
			currentText += character;
			t.text = currentText;
			// Whitespace is shown without its own pause unless ShouldSkipWhitespace is false.
			if (!ShouldSkipWhitespace || !Char.IsWhiteSpace(character)) {
				yield return Delay(progress);
			}
		}
	}

	private YieldInstruction Delay(PrintoutProgress progress) {
		// Skipping turns each remaining wait into a zero-second wait, so it still takes about one
		// frame per step.
		return new WaitForSeconds(progress.ShouldSkipToEnd ? 0 : delayPerCharacter);
	}
}
