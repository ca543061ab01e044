/*
 * Wires a start screen, an exercise game and an end screen together. Start attaches both
 * ExerciseDataManager's tracking calls and this component's own handlers to the same events.
 * Starting or replaying shows the game and begins its questions, each answer plays a right or
 * wrong sound, and finishing swaps to the end screen. The mini quit control shows outside play,
 * and Escape leaves the exercise at any time.
 */
using ralriro.belterio.classroom;
using ralriro.belterio.managers;
using UnityEngine;

namespace ralriro.belterio.generic
{
    public class MainControl : MonoBehaviour
    {
        public StartGame startGame;
        public RectTransform gameScreen;
        public GameBase game;
        public EndScreen endScreen;
        public AudioSource rightSFX, wrongSFX, startSFX, endSFX;

        private void Start()
        {
            startGame.onStart += ExerciseDataManager.OnExerciseStarted;
            game.onAnswer += (correct) => 
            {
                ExerciseDataManager.OnAnswer(correct);

                // OnNewQuestion is reported only after a correct answer.
                if(correct)
                    ExerciseDataManager.OnNewQuestion();
            };
            game.onFinish += ExerciseDataManager.OnExerciseFinished;
            endScreen.onReplay += ExerciseDataManager.OnExerciseStarted;

            startGame.onStart += OnStartGame;
            game.onAnswer += onAnswer;
            game.onFinish += onFinishGame;
            endScreen.onReplay += OnStartGame;

            Main3DControl.game.HideShowQuitMini(true);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LocationManager.TransitFromExercise();
            }
        }

        private void onAnswer(bool correct)
        {
            if (correct)
            {
                rightSFX.Play();
            }
            else
            {
                wrongSFX.Play();
            }
        }

        private void OnStartGame()
        {
            gameScreen.gameObject.SetActive(true);
            startGame.gameObject.SetActive(false);
            game.gameObject.SetActive(true);
            endScreen.gameObject.SetActive(false);
            game.StartGameQuestions();

            startSFX.Play();

            Main3DControl.game.HideShowQuitMini(false);
        }

        private void onFinishGame()
        {
            game.gameObject.SetActive(false);
            endScreen.gameObject.SetActive(true);
            endSFX.Play();

            Main3DControl.game.HideShowQuitMini(true);
        }
    }
}
