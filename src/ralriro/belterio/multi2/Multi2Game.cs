/*
 * Runs a fill-in-the-missing-letter round: each question shows a picture and a word with a gap,
 * and the bubbles offer candidate letters. StartGameQuestions copies and shuffles the questions.
 * NextQuestion then takes them one at a time into ShowQuestion until none remain, at which point
 * the sub slides off and onFinish fires. OnBubbleSelected checks each tapped bubble. A wrong
 * letter bursts only that bubble, while the right one disables all bubbles and plays
 * AnswerAnimation, which fills the word and reports the answer.
 */
namespace ralriro.belterio.multi2 {
    using System.Collections.Generic;
    using DG.Tweening;
    using ralriro.belterio.generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class Multi2Game : GameBase {
        public List<IconName> icons;
        public Multi2Bubble[] bubbles;
        public Animator animator;
        public RectTransform sub;
        public GameObject iconContainer;
        public Image icon;
        public GameObject starEffect;
        public RectTransform star;
        public TextMeshProUGUI letters,
        correct;

        /// <summary>
        /// ShowQuestion looks up the picture by the correct word, so some icons entry's name must
        /// equal it. Each letters array needs at least as many entries as there are bubbles.
        /// </summary>
        readonly List<Question> questions = new List<Question> {
            new Question {
                correct = "PAN",
                letters = new[] {"A", "E", "I"},
                letter = "A", //The one that they need to find
                missing = "P_N"
            },
            new Question {
                correct = "KEY",
                letters = new[] {"E", "O", "A"},
                letter = "E", //The one that they need to find
                missing = "K_Y"
            },
            new Question {
                correct = "POT",
                letters = new[] {"A", "E", "O"},
                letter = "O", //The one that they need to find
                missing = "P_T"
            },
        };

        List<Question> _questions;
        Question _question;

        Dictionary<string, Sprite> _sprites;
        Vector2 subWait = new Vector2(-500, 0);

        Vector3 subInitial;
        Vector3 starInitial;

        private void Start() {
            for (int i = 0, l = bubbles.Length; i < l; i++) {
                bubbles[i].onSelected += OnBubbleSelected;
            }
            // Dictionary.Add throws if two icons share a name.
            _sprites = new Dictionary<string, Sprite>();
            foreach (var icon in icons) {
                _sprites.Add(icon.name, icon.icon);
            }
            subInitial = this.sub.transform.position;
            starInitial = star.position;
        }

        public override void StartGameQuestions() {
            animator.Play("InIdle");
            sub.anchoredPosition = subWait;
            // Works on a copy so the source list keeps its order. The first question appears after
            // a two-second delay.
            _questions = new List<Question>(this.questions);
            _questions.Shuffle();
            DOVirtual.DelayedCall(2f, NextQuestion);
        }

        public void NextQuestion() {
            if (_questions.Count > 0) {
                _question = _questions.PopFirstItem();
                ShowQuestion();
            } else {
                // With no questions left, the sub restarts from its waiting spot at x -500 and
                // travels to x 1500 over three seconds before onFinish fires.
                sub.anchoredPosition = subWait;
                sub.DOAnchorPos(new Vector2(1500, 0), 3).OnComplete(() =>
                {
                    onFinish?.Invoke();
                });
            }
        }

        public void ShowQuestion() {
            // Shuffles the answer letters in place so bubble i can get a different letter each
            // time; for example {A,E,I} may land as E,I,A across bubbles 0 to 2.
            _question.letters.Shuffle();
            sub.anchoredPosition = subWait;
            starEffect.gameObject.SetActive(false);
            iconContainer.gameObject.SetActive(true);
            icon.sprite = _sprites[_question.correct];
            letters.text = _question.missing;
            for (int i = 0, l = bubbles.Length; i < l; i++) {
                bubbles[i].SetText(_question.letters[i]);
            }
            animator.Play("QuestionIn");
        }

        private void OnBubbleSelected(Multi2Bubble bubble) {
            // Compares the bubble's text with the question's target letter. A wrong bubble has
            // already made itself unselectable in its own OnSelect, so the other bubbles stay
            // tappable.
            if (_question.letter == bubble.answer) {
                DisableClicks();
                AnswerAnimation(bubble);
            } else {
                bubble.Burst(false);
                onAnswer?.Invoke(false);
            }
        }

        void AnswerAnimation(Multi2Bubble targetBubble) {
            int l = bubbles.Length;
            for (int i = 0; i < l; i++) {
                if (bubbles[i] != targetBubble) {
                    bubbles[i].Hide();
                }
            }
            targetBubble.Burst(true);
            correct.gameObject.SetActive(true);
            correct.text = targetBubble.answer;
            var correctRect = correct.transform as RectTransform;
            correctRect.anchoredPosition = targetBubble.rectTransform.anchoredPosition;
            star.transform.localScale = Vector3.one;

            // Three steps play in order. First the sub moves to the chosen bubble. Next the letter
            // flies into the gap and the full word replaces the gapped one. Last the star scales
            // down while onAnswer(true) fires, the picture hides, and the sub and star move off.
            // When the star finishes it hides, and QuestionOut plays 0.8 seconds later.
            var sequence = DOTween.Sequence();

            sequence.Append(sub.DOAnchorPos(targetBubble.rectTransform.anchoredPosition, .6f).SetDelay(.5f));

            sequence.Append(correctRect.DOMove(letters.transform.position, .3f)
                    .OnComplete(() => {
                            correct.gameObject.SetActive(false);
                            letters.text = _question.correct;
                        })
                    .SetDelay(.3f));

            sequence.Append(star.DOScale(0, 1.5f)
                    .OnStart(() => {
                            onAnswer?.Invoke(true);
                            iconContainer.gameObject.SetActive(false);
                            star.position = icon.transform.position;
                            star.gameObject.SetActive(true);
                            starEffect.gameObject.SetActive(true);
                            sub.DOAnchorPos(Vector2.zero, .5f);
                            star.DOAnchorPos(new Vector2(500, 250), .7f).SetDelay(.5f);
                        })
                    .OnComplete(() =>
                    {
                        star.gameObject.SetActive(false);
                        DOVirtual.DelayedCall(.8f, () => {
                            animator.Play("QuestionOut");
                        });
                    })
                    .SetDelay(1)); //hacia arriba
        }

        /// <summary>
        /// Only hides the bubbles' buttons; the bubble visuals stay on screen.
        /// </summary>
        public override void DisableClicks() {
            int l = bubbles.Length;
            for (int i = 0; i < l; i++) {
                bubbles[i].Selectable(false);
            }
        }
    }
}
