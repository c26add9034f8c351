/*
 * Puts the given text into its dialogueText component.
 */
using TMPro;
using UnityEngine;

public class DialoguePanel : MonoBehaviour
{
    public TMP_Text dialogueText;

    public void ShowDialogue(string text)
    {
        dialogueText.text = text;
    }
}
