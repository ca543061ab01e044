/*
 * Drives a flash-card deck. Cards slide in from the left, the player takes them from the end of
 * the list, and each card taken flies to the content area and flips while a new picture, text and
 * clip are shown. Start offsets and locks every card, leaving only the last one clickable, and
 * OnGameBegin slides them in with EnterAnimation. OnCardClicked sends the previous card and the
 * content off screen, or shows content at once for the first card, unlocks the card before the
 * clicked one and starts CardFlipAnim. Clicking the card at index 0 schedules game completion
 * after victoryTimer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FlashcardsFunctions : MonoBehaviour {
        [SerializeField] private CustomButton audioButton;
        [SerializeField] private CustomButton revealButton;
        /// <summary>
        /// When false, contents are used in list order.
        /// </summary>
        [SerializeField] private bool isRandomContent = true;
        [SerializeField] private GameObject revealButtonSlash;
        [SerializeField] private GameObject content;
        [SerializeField] private List<FlashCard> deckCards;
        /// <summary>
        /// Each card shown removes one entry, so the list needs at least one entry per card.
        /// </summary>
        [SerializeField] private List<Content> flippedContents;
        [SerializeField] private float enterLeaveSpeed;
        [SerializeField] private float speed;
        [SerializeField] private float victoryTimer = 7f;
        [SerializeField] private float themeVolume = 0.3f;

        /// <summary>
        /// Cards start this many local units to the left, and EnterAnimation moves them back by the
        /// same amount.
        /// </summary>
        private float initPosOffset = 1200;
        private Content currentContent;
        private FlashCard currentCard;
        private Image contentImage;
        private TextMeshProUGUI contentText;
        /// <summary>
        /// Home positions of the content panel, captured in Start before any animation moves it.
        /// </summary>
        private Vector3 contentLocalPos, contentAnchoredPos;
        /// <summary>
        /// Whether the text is visible; the slash object is shown whenever the text is hidden.
        /// </summary>
        private bool isRevealed;
        /// <summary>
        /// True until the first card click, which advances the tutorial; later clicks disable the
        /// tutorial.
        /// </summary>
        private bool showTutorial = true;


        #region Setup

        private void Awake() {
            contentImage = content.GetComponentInChildren<Image>();
            contentText = content.GetComponentInChildren<TextMeshProUGUI>();
        }

        private void Start() {
            contentLocalPos = content.transform.localPosition;
            contentAnchoredPos = content.GetComponent<RectTransform>().anchoredPosition3D;
            foreach (var card in deckCards) {
                // Each card gets a listener that passes its own loop variable, is shifted left and
                // is locked.
                card.btn.onClick.AddListener(()=>OnCardClicked(card));

                card.transform.localPosition += Vector3.left * initPosOffset;
                card.btn.interactable = false;
            }

            // Only the last card starts clickable, so cards are taken from the end of the list
            // toward index 0.
            deckCards.Last().btn.interactable = true;
            
            revealButton.btn.onClick.AddListener(RevealButtonBehaviour);
            
            revealButtonSlash.SetActive(!isRevealed);
            contentText.gameObject.SetActive(isRevealed);
        }

        public void OnGameBegin() {
            AudioManager.instance.SetThemeVolume(themeVolume, 1f);
            StartCoroutine(EnterAnimation());
            TutorialManager.instance.RunTutorial(2f);
        }

        #endregion
        
        void OnCardClicked(FlashCard card) {
            if (showTutorial) {
                TutorialManager.instance.MoveToNextSequence(1);
                showTutorial = false;
            }
            else {
                TutorialManager.instance.DisableTutorial();
            }
            
            UIUtilities.instance.PauseInteraction(2.3f);
            
            // The first click has no card to clear, so content appears directly. Later clicks send
            // the old card and the content off screen before ContentAnim runs.
            if (currentCard != null) {
                StartCoroutine(CardLeaveAnim(currentCard));
            }
            else {
                StartCoroutine(ContentAnim());
            }
            
            
            currentCard = card;
            currentCard.btn.interactable = false;

            // Unlocking the previous index keeps exactly one card clickable. With four cards,
            // clicking index 3 unlocks index 2, and clicking index 0 starts the victory timer
            // instead.
            if (deckCards.IndexOf(currentCard) != 0) {
                deckCards[deckCards.IndexOf(currentCard) - 1].btn.interactable = true;
            }
            else {
                StartCoroutine(OnGameCompleted());
            }
            
            StartCoroutine(CardFlipAnim(card));
        }

        void SetContent() {
            if (isRandomContent) {
                // Random.Range with ints excludes the upper bound, so every index can come up. An
                // empty list yields index 0, and the lookup throws.
                int rand = UnityEngine.Random.Range(0, flippedContents.Count);
                currentContent = flippedContents[rand];
            }
            else {
                currentContent = flippedContents[0];
            }
            contentImage.sprite = currentContent.sprite;
            contentImage.SetNativeSize();
            contentText.text = currentContent.text;
            audioButton.audioClip = currentContent.clip;
            // Removing the chosen entry keeps the same content from showing twice.
            flippedContents.Remove(currentContent);
        }

        void RevealButtonBehaviour() {
            isRevealed = !isRevealed;
            revealButtonSlash.SetActive(!isRevealed);
            contentText.gameObject.SetActive(isRevealed);
        }

        IEnumerator CardLeaveAnim(FlashCard currentCard) {
            audioButton.anim.Play("Pop Out");
            revealButton.anim.Play("Pop Out");
            
            // Hides the text before the next content is set, so each card starts unrevealed.
            isRevealed = false;
            contentText.gameObject.SetActive(isRevealed);
            revealButtonSlash.SetActive(!isRevealed);
            
            // One and a half screen widths to the right puts the panel off screen. The loop ends
            // when the content arrives, whether or not the card has.
            Vector3 targetPos = contentLocalPos + Vector3.right * (Screen.width * 1.5f);
            while (true) {
                currentCard.transform.localPosition = Vector3.MoveTowards(currentCard.transform.localPosition, targetPos, enterLeaveSpeed * Time.deltaTime);
                content.transform.localPosition = Vector3.MoveTowards(content.transform.localPosition, targetPos, enterLeaveSpeed * Time.deltaTime);

                if (content.transform.localPosition == targetPos) {
                    break;
                }
                
                yield return null;
            }
            
            // ContentAnim snaps the content back to its home position after it pops out.
            StartCoroutine(ContentAnim());
        }

        IEnumerator CardFlipAnim(FlashCard card) {
            RectTransform cardRect = card.GetComponent<RectTransform>();
            
            while (true) {
                // Moves speed units per second until the card sits on the content's anchored
                // position. MoveTowards lands exactly on the target, so the equality test ends the
                // loop.
                cardRect.anchoredPosition3D =  Vector3.MoveTowards(cardRect.anchoredPosition3D, contentAnchoredPos, speed * Time.deltaTime);
                
                if (cardRect.anchoredPosition3D == contentAnchoredPos) {
                    break;
                }
                yield return null;
            }
            yield return new WaitForSeconds(0.7f);
            card.FlipCard();
            yield return new WaitForSeconds(0.7f);
            AudioManager.instance.PlayOneShotRepetitiveSFX();
        }

        IEnumerator ContentAnim() {
            // The content is swapped first, then hidden with Pop Out, returned home and popped in,
            // followed by the audio and reveal buttons.
            SetContent();
            contentImage.GetComponentInParent<Animator>().Play("Pop Out");
            yield return new WaitForSeconds(0.5f);
            content.transform.localPosition = contentLocalPos;
            yield return new WaitForSeconds(0.7f);
            contentImage.GetComponentInParent<Animator>().Play("Pop");
            yield return new WaitForSeconds(0.3f);
            audioButton.anim.Play("Pop");
            yield return new WaitForSeconds(0.2f);
            revealButton.anim.Play("Pop");
        }

        IEnumerator EnterAnimation() {
            UIUtilities.instance.PauseInteraction(2.0f);
            foreach (FlashCard card in deckCards) {
                // Cards move one after another, each back by initPosOffset to where it sat before
                // Start, with a 0.05 s gap between them.
                Vector3 initPos = card.transform.localPosition;
                Vector3 targetPos = initPos + Vector3.right * initPosOffset;

                while (true) {
                    card.transform.localPosition = Vector3.MoveTowards(card.transform.localPosition, targetPos, enterLeaveSpeed * Time.deltaTime);
                    if (card.transform.localPosition == targetPos) {
                        break;
                    }
                    yield return null;
                }
                
                yield return new WaitForSeconds(0.05f);
            }
        }

        IEnumerator OnGameCompleted() {
            yield return new WaitForSeconds(victoryTimer);
            UIUtilities.instance.OnGameCompleted();
        }

        [System.Serializable]
        public class Content {
            public string text;
            public Sprite sprite;
            public AudioClip clip;
        }
    }
