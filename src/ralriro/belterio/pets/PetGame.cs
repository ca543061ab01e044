/*
 * Runs a matching round in which each kid card carries a question and each pet robot carries its
 * short answer. StartGameQuestions deals questions to the kids and the same questions, reshuffled,
 * to the pets. OnDragEnd checks each drag from a kid by comparing the kid's text with the pet's
 * stored answer. Each right match locks that kid and adds to _correct, and the round ends one
 * second after every kid is matched.
 */
namespace ralriro.belterio.pets {
    using System.Collections.Generic;
    using DG.Tweening;
    using ralriro.belterio.generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class PetGame : GameBase {
        public KidTable[] kids;
        public PetRobot[] pets;
        public RectTransform wrongParticles;

        readonly List<Question> questions = new List<Question> {
            new Question {
                answer = "Will I open lots of presents tomorrow?",
                prompt = "Yes, you will"
            },
            new Question {
                answer = "Will you make a cake?",
                prompt = "No, I won't"
            },
            new Question {
                answer = "Will the bird sit in its nest?",
                prompt = "Yes, it will"
            },
            new Question {
                answer = "Will Tom and Betty live in a castle?",
                prompt = "No, they won't"
            }
        };

        List<Question> _questions;

        Question _question;

        int _correct;

        private void Start() {
            foreach (var kid in kids) {
                kid.dragged += OnDragged;
                kid.dragEnd += OnDragEnd;
            }
            wrongParticles.gameObject.SetActive(false);
        }

        private void OnDragged(PetRobot pet) {
            if (!pet.complete) {
                pet.AnimateOver();
            }
        }

        private void OnDragEnd(KidTable kid, PetRobot pet) {
            // The pet shows the prompt but stores the full question as its answer, so a match
            // means both came from the same question.
            if (kid.answer.text == pet.answer) {
                pet.AnimateFill();
                kid.SetDraggable(false);
                kid.SetLine(pet.transform.position);
                onAnswer?.Invoke(true);
                if (++_correct >= kids.Length) {
                    DOVirtual.DelayedCall(1f, () => onFinish?.Invoke());
                }
            } else {
                onAnswer?.Invoke(false);
                kid.ClearLine();
                wrongParticles.gameObject.SetActive(true);
                DOVirtual.DelayedCall(1f, () => {
                        wrongParticles.gameObject.SetActive(false);
                    });
                // A wrong drop leaves the kid draggable and shows particles at the pet for one
                // second.
                wrongParticles.position = pet.transform.position;
            }
        }

        public override void StartGameQuestions() {
            _correct = 0;
            _questions = new List<Question>(questions);
            _questions.Shuffle();
            // Needs at least kids.Length questions and at least as many pets. For example, with 3
            // kids and these 4 questions, the first 3 after shuffling go to the kids and the 4th
            // is dropped. Those same 3 are then reshuffled onto pets 0 to 2.
            var qs = kids.Length;
            for (int i = 0; i < qs; i++) {
                var question = _questions[i];
                kids[i].Setup(question.answer);
            }
            _questions.RemoveRange(qs, _questions.Count - qs);
            _questions.Shuffle();
            for (int i = 0; i < qs; i++) {
                var question = _questions[i];
                pets[i].Setup(question.prompt, question.answer);
            }
        }

        public override void DisableClicks() {
            var qs = kids.Length;
            for (int i = 0; i < qs; i++) {
                var kid = kids[i];
                kid.SetDraggable(false);
            }
        }
    }
}
