/*
 * Plays a branching dialogue line by line. Each line is revealed character by character by a
 * coroutine. A line without responses moves straight on, while a line with responses shows one
 * button per answer, and clicking one reveals the NPC reply before the next line. Running past the
 * last line ends the dialogue, hides both panels and raises OnEndDialogue.
 */
using ralriro.belterio.db;
using ralriro.belterio.DTOs;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ralriro.belterio.managers;

namespace ralriro.belterio.main
{    
    public class DialogueUI : MonoBehaviour
    {
        [SerializeField] private GameObject dialoguePanel;
        [SerializeField] private GameObject choicesPanel;
        [SerializeField] private TextMeshProUGUI speakerName;
        [SerializeField] private TextMeshProUGUI dialogueText;

        [SerializeField] private List<Button> playerChoices;

        [SerializeField] private float secondsPerCharacter;
        [SerializeField] private float secondsBeforeProceedingToNewLine;
        [SerializeField] private float secondsPerSpecialMark;
        [SerializeField] private float secondsPerComma;

        public DialogueNode activeDialogue { get; set; }
        private int lineID;
        /// <summary>
        /// Valid only while lineID is inside the list, that is after ProceedDialogue has advanced
        /// it and before the dialogue ends.
        /// </summary>
        public DLGLine activeLine => activeDialogue.dialogueLines[lineID];

        public Action OnStartDialogue { get; set; }
        public Action OnEndDialogue { get; set; }

        public void InitiateDialogue(DialogueNode dialogue)
        {
            GameManager.instance.mainUI.CloseAll();
            activeDialogue = dialogue;
            dialoguePanel.SetActive(true);
            speakerName.SetText(dialogue.TargetID.DisplayName);
            
            lineID = -1;
    
            // An empty line list ends the dialogue inside this call, so OnEndDialogue fires before
            // OnStartDialogue.
            ProceedDialogue();
            OnStartDialogue?.Invoke();
        }

        public void ProceedDialogue()
        {
            lineID++;

            if(lineID >= activeDialogue.dialogueLines.Count)
            {
                EndDialogue();
                return;
            }
            
            SoundManager.instance.PlaySound(SoundType.Dialogue);
            dialogueText.text = activeLine.text;
            choicesPanel.SetActive(false);

            StartCoroutine(WriteTextToScreen(activeLine.text, AfterTextAction));
        }

        private void AfterTextAction()
        {
            // With no answers to choose, the dialogue advances on its own after the reveal and
            // pause.
            if(activeLine.responses.Count == 0)
            {
                ProceedDialogue();
                return;
            }
            
            choicesPanel.SetActive(true);

            for(int i = 0; i < playerChoices.Count; i++)
            {
                Button playerChoice = playerChoices[i];
                playerChoice.onClick.RemoveAllListeners();

                // Buttons beyond the number of responses are hidden; for example, three buttons
                // and two responses leave the third inactive.
                playerChoice.gameObject.SetActive(i < activeLine.responses.Count);
                playerChoice.interactable = true;

                playerChoice.GetComponent<Image>().color = Color.white;

                if(i < activeLine.responses.Count)
                {                
                    string playerAnswer = activeLine.responses[i].playerAnswer;
                    string nextLine = activeLine.responses[i].NPCResponse;

                    playerChoice.GetComponentInChildren<TextMeshProUGUI>().text = playerAnswer;
                    // playerChoice is declared inside the loop, so each listener colours and
                    // answers with its own button.
                    playerChoice.onClick.AddListener(() => 
                    {
                        playerChoice.GetComponent<Image>().color = Color.green;
                        foreach(Button b in playerChoices)
                        {
                            // Locking all buttons prevents a second answer while the NPC reply is
                            // typing.
                            b.interactable = false;
                        }
                        StartCoroutine(WriteTextToScreen(nextLine, ProceedDialogue));
                    });
                }
            }
        }

        public void EndDialogue()
        {
            dialoguePanel.SetActive(false);
            choicesPanel.SetActive(false);
            OnEndDialogue?.Invoke();
        }

        private IEnumerator WriteTextToScreen(string Text, Action callback)
        {
            dialogueText.text = Text; //Get misplaced letters during word wrap if Text is set after
            dialogueText.maxVisibleCharacters = 0;
            foreach (char c in Text)
            {
                dialogueText.maxVisibleCharacters++;
                // Example with 0.05 per character, 0.2 per comma and 0.4 per '.', '?' or '!': "Hi,
                // you." waits 6×0.05 + 0.2 + 0.4 = 0.9 s, plus the end pause.
                float waitTime = secondsPerCharacter;

                if (char.IsPunctuation(c)){
                    if(c == ','){
                        waitTime = secondsPerComma;
                    }
                    else if (c == '.' || c == '?' || c == '!'){
                        waitTime = secondsPerSpecialMark;
                    }
                }

                // Realtime waits keep typing going even when Time.timeScale is zero.
                yield return new WaitForSecondsRealtime(waitTime);
            }
            
            // Empty or whitespace-only text skips the end pause, so the callback follows at once.
            if(!string.IsNullOrWhiteSpace(Text))
                yield return new WaitForSecondsRealtime(secondsBeforeProceedingToNewLine);
            
            callback?.Invoke();
        }
    }
}
