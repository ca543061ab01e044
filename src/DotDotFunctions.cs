/*
 * Runs a connect-the-dots exercise: the dots of the first remaining task are labelled with numbers
 * or letters, and the player drags from the current dot to the next one in order. The dot buttons'
 * static drag events drive the flow. A drag that starts on the current dot spawns a line whose
 * free end follows the pointer each frame. Passing over the target dot pins that line, advances
 * both indices and starts a new line from there. When the last dot is reached, a coroutine hides
 * the lines, reveals the coloured picture, removes the task, then starts the next task or ends the
 * game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.UI.Extensions;
using TMPro;
using DG.Tweening;
using System;

public class dotDotFunctions : MonoBehaviour
{
      /// <summary>
      /// Tasks still to play; finished ones are removed, so tasks[0] is the one SetTask picks next.
      /// </summary>
      [SerializeField] protected List<dotDotTask> tasks;
   

      [SerializeField] protected ParticleSystem starsRainPS;
      /// <summary>
      /// targetDotPS is a template cloned to mark the start dot and each target dot;
      /// correctParticles is spawned on each dot reached.
      /// </summary>
      [SerializeField] protected ParticleSystem targetDotPS,correctParticles;

      [SerializeField] protected Rainbow rainbow;
      [SerializeField] protected Camera camera;
      [SerializeField] protected UILineRenderer line;
      [SerializeField] protected GameObject gameScreen;
      /// <summary>
      /// When set, dots are labelled a, b, c and so on instead of 1, 2, 3.
      /// </summary>
      [SerializeField] protected bool isLetter;

      /// <summary>
      /// Both hold 1-based dot.index values: currentDotIndex is the dot a drag must start on, and
      /// targetDotIndex, one higher, is the dot to reach next.
      /// </summary>
      protected int currentDotIndex, targetDotIndex;
      /// <summary>
      /// Line being dragged; null when no drag is under way or right after a dot is reached, which
      /// stops Update moving it.
      /// </summary>
      protected UILineRenderer activeLine;
      protected dotDotTask currentTask;
      /// <summary>
      /// Same list object as the current task's dots, so clearing it clears the task's list too.
      /// </summary>
      protected List<dotButton> dots;

      /// <summary>
      /// Lines already pinned between dots; when a task finishes they are hidden, not destroyed.
      /// </summary>
      protected List<UILineRenderer> connectedLines = new List<UILineRenderer>();

      /// <summary>
      /// initialPS marks the first dot until a drag starts on it; dotPS marks the current target
      /// and is stopped when that target is reached.
      /// </summary>
      ParticleSystem initialPS,dotPS;

      /// <summary>
      /// Hides every task before SetTask shows the first one, then subscribes to the dot buttons'
      /// static drag events, which OnDestroy unsubscribes so a destroyed instance is not called.
      /// </summary>
      protected virtual void Start()
      {
            foreach (dotDotTask task in tasks)
            {
                  task.gameObject.SetActive(false);
            }

            SetTask();
            dotButton.onBeginDrag += OnBeginDrag;
            dotButton.onDragged += OnDragged;
            dotButton.onDragEnd += OnDragEnd;
      }

      private void OnDestroy()
      {
            dotButton.onBeginDrag -= OnBeginDrag;
            dotButton.onDragged -= OnDragged;
            dotButton.onDragEnd -= OnDragEnd;
      }

      void Update()
      {
            // Points[0] is the free end that follows the pointer; Points[1] stays on the dot where
            // the line started. SetAllDirty makes the renderer redraw the changed point.
            if (activeLine != null)
            {
                  activeLine.Points[0] = GetMousePosition();
                  activeLine.SetAllDirty();
            }
      }

      public void OnGameBegin()
      {
            AudioManager.instance.SetThemeVolume(0.4f, 2f);
      }

      /// <summary>
      /// Sets the indices to 0 and 1, and GetNewTarget then moves them to 1 and 2, so the first
      /// drag must start on dot 1 and end on dot 2.
      /// </summary>
      protected virtual void SetTask()
      {
            currentDotIndex = 0;
            targetDotIndex = 1;

            currentTask = tasks[0];
            currentTask.gameObject.SetActive(true);
  

            dots = tasks[0].dots;

            if (!isLetter)
            {
                for (int i = 0; i < dots.Count; i++)
                {
                     dotButton dot = dots[i];
                     dot.index = i + 1;
                     dot.txt.text = dot.index.ToString();
                }
            }
            else
            {
                  for (int i = 0; i < dots.Count; i++)
                  {
                        dotButton dot = dots[i];
                        dot.index = i + 1;
                        // Uses the 0-based i, so the first dot reads a and the third reads c.
                        dot.txt.text = NumberToString(i);
                  }
            }

            initialPS = Instantiate(targetDotPS, dots[0].transform.position, Quaternion.identity, gameScreen.transform);
            initialPS.Play();

            GetNewTarget();
      }

      /// <summary>
      /// Marks the target before incrementing, so the array position it uses equals the new 1-based
      /// target index: with targetDotIndex 1, dots[1] (label 2) gets the marker and the indices
      /// become 1 and 2. On the last dot targetDotIndex equals dots.Count, so no marker is spawned,
      /// and currentDotIndex reaches dots.Count, which OnTargetDotPassed treats as completion.
      /// </summary>
      void GetNewTarget()
      {
            if (targetDotIndex < dots.Count)
            {
                  dotPS = Instantiate(targetDotPS, dots[targetDotIndex].transform.position, Quaternion.identity, gameScreen.transform);
                  dotPS.Play();
            }

            currentDotIndex++;
            targetDotIndex++;
      }

      void OnBeginDrag(dotButton dot)
      {
            // A drag from any other dot is ignored and draws no line.
            if (dot.index == currentDotIndex)
            {
                  if(dot.index == 1)
                  {
                        initialPS.Stop();
                  }

                  SpawnNewLineOnDot(dot);

                  foreach (var d in dots)
                  {
                        // Turns on canBeHightlighted for every dot while the drag lasts; OnDragEnd
                        // turns it back off.
                        d.canBeHightlighted = true;
                  }
            }
      }

      void OnDragged(dotButton hoveredDot)
      {
            // hoveredDot is null when the pointer is over no dot. Only a drag that began on the
            // current dot draws a line, so only such a drag can reach the target.
            if (activeLine != null && hoveredDot?.index == targetDotIndex)
            {
                  OnTargetDotPassed(hoveredDot);
            }
      }

      void OnDragEnd(dotButton dot)
      {
            // Destroys only a line still following the pointer; pinned lines are no longer held in
            // activeLine.
            DestroyActiveLine();

            foreach (var d in dots)
            {
                  d.canBeHightlighted = false;
            }
      }

      /// <summary>
      /// Clones the line template under the game screen with two points: the start is fixed on this
      /// dot, and Update sets the free end.
      /// </summary>
      void SpawnNewLineOnDot(dotButton dot)
      {
            activeLine = Instantiate(line, gameScreen.transform);
            // Places the clone right after the template among its siblings, so it draws at the
            // template's place in the UI order.
            activeLine.transform.SetSiblingIndex(line.transform.GetSiblingIndex() + 1);
            activeLine.Points = new Vector2[2];
            activeLine.Points[1] = dot.transform.localPosition;
      }

      /// <summary>
      /// Pins the line by putting its free end on the reached dot and clearing activeLine, so
      /// neither Update nor OnDragEnd touches it again.
      /// </summary>
      void OnTargetDotPassed(dotButton dot)
      {
            connectedLines.Add(activeLine);
            activeLine.Points[0] = dot.transform.localPosition;
            activeLine.SetAllDirty();
            activeLine = null;

            AudioManager.instance.LoopRepetitiveSFX();
            UIUtilities.instance.SpawnParticles(correctParticles, dot.transform.position);

            dotPS.Stop();
            GetNewTarget();

            // With 5 dots, for example, reaching dot 5 makes currentDotIndex 5, which ends the
            // task.
            if (currentDotIndex >= dots.Count)
            {
                  StartCoroutine(OnTaskCompleted(1f));
                  return;
            }

            // A fresh line starts from the reached dot, so one continuous drag can connect several
            // dots.
            SpawnNewLineOnDot(dot);
      }

      void DestroyActiveLine()
      {
            if (activeLine == null)
            {
                  return;
            }

            Destroy(activeLine.gameObject);
      }

      /// <summary>
      /// Plays the reveal in fixed steps: 0.5 s each between the coloured picture, the background
      /// and the word pop, 1.5 s after the spoken word, then 3 s for the rainbow before the task is
      /// removed.
      /// </summary>
      protected virtual IEnumerator OnTaskCompleted(float fadeTimer)
      {
            AudioManager.instance.PlayClickSFX();
            starsRainPS.Play();

            foreach (var line in connectedLines)
            {
                  line.gameObject.SetActive(false);
            }

            currentTask.spriteLine.DOFade(0f, fadeTimer);

            foreach (dotButton dot in dots)
            {
                  dot.img.DOFade(0f, fadeTimer);
            }

            foreach (dotButton dot in dots)
            {
                  dot.txt.DOFade(0f, fadeTimer);
            }

            currentTask.spriteColored.DOFade(1f, fadeTimer);
            yield return new WaitForSeconds(0.5f);
            currentTask.backgroundColored.DOFade(1f, fadeTimer);
            yield return new WaitForSeconds(0.5f);
            currentTask.textAnimator.Play("Pop");
            yield return new WaitForSeconds(0.5f);
            AudioManager.instance.PlaySpellingClip(currentTask.wordClip);
            yield return new WaitForSeconds(1.5f);

            starsRainPS.Stop();
            rainbow.SpawnRainbow(3f);

            yield return new WaitForSeconds(3f);

            tasks.Remove(currentTask);

            dots.Clear();

            if (tasks.Count == 0)
            {
                  UIUtilities.instance.OnGameCompleted();
            }
            else
            {
                  currentTask.spriteColored.DOFade(0f, fadeTimer);
                  currentTask.wordText.DOFade(0f, fadeTimer);
                  currentTask.backgroundColored.DOFade(0f, fadeTimer);
                  // Gives the fades time to finish before the task is hidden and the next one
                  // begins.
                  yield return new WaitForSeconds(2f);

                  // The finished picture goes, so its dots take no more drags.
                  currentTask.gameObject.SetActive(false);
                  SetTask();
            }
      }

      /// <summary>
      /// Converts the pointer's screen position into the local space of the first RectTransform
      /// found on this object or its children, using the serialized camera; the result is used
      /// directly as a line point.
      /// </summary>
      Vector2 GetMousePosition()
      {
            Vector2 touchPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                  transform.GetComponentInChildren<RectTransform>(),
                  Input.mousePosition, camera, out touchPos);



            return touchPos;
      }


      /// <summary>
      /// Maps 0 to a, 1 to b and so on by adding to the character code; values past 25 leave the
      /// lowercase range.
      /// </summary>
      string NumberToString(int number)
      {
            char letter = (char)(number + 97); // 97 is the ASCII value of 'a'
            return letter.ToString();
      }
}
