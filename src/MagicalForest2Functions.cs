/*
 * Runs a coloring task: the player picks a color button, then taps the task button to tint its
 * image with that color. Each completed task is removed from the list, a short celebration plays,
 * and another random task is chosen until none remain and the game completes. currentColor holds
 * the selection shared by the click handlers, and hasBegan tells SetTask whether the intro pop has
 * finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MagicalForest2Functions : MonoBehaviour {

	[SerializeField]List<CustomButton> colorButtons;
	[System.Serializable]
	class Task
	{
		public string name;
		public Sprite emptySprite;
		public Sprite fillSprite;
		public Sprite textSprite;
		public AudioClip audioClip;
	}

	[SerializeField] Rainbow rainbow;
	[SerializeField] GameObject particles;
	[SerializeField]ParticleSystem magicPS;
	[SerializeField]Animator tigiAnim;
	[SerializeField]List<Task> tasks;
	[SerializeField]CustomButton coloringTaskButton;
	[SerializeField]Image coloringTaskText;
	[SerializeField]Image coloringTaskEmptyImage;
	CustomButton currentColor;
	Task currentTask;

	bool hasBegan;

	void Start()
	{
		coloringTaskButton.btn.onClick.AddListener(()=>OnTaskButtonClicked(coloringTaskButton));
		// The task button stays disabled until a color is chosen, because OnTaskButtonClicked
		// reads currentColor.
		coloringTaskButton.btn.interactable = false;
		foreach(CustomButton color in colorButtons)
		{
			color.btn.onClick.AddListener(()=>OnColorButtonClicked(color));
		}
	}
	bool showTutorial = true;

	public void OnGameBegin()
	{
		AudioManager.instance.SetThemeVolume (0.25f,1);

		particles.SetActive(true);

		StartCoroutine (DoInitialPop ());
        SetTask();

        UIUtilities.instance.PauseInteraction(3);
        TutorialManager.instance.RunTutorial(3f, false);


    }

	void OnTaskButtonClicked(CustomButton btn)
	{
		coloringTaskButton.img.color = currentColor.img.color;
		btn.PlayCorrectAnswerAnim ();
		UIUtilities.instance.SpawnParticles(magicPS, btn.transform.position);
		UIUtilities.instance.PauseInteraction(btn.audioClip.length);
		tigiAnim.Play ("Excited");
		AudioManager.instance.PlayCorrectSFX ();

        // Removing the task before the coroutine starts lets its count check see whether any tasks
        // are left.
        tasks.Remove(currentTask);

        StartCoroutine(OnTaskCompleted());
    }

	void OnColorButtonClicked(CustomButton clickedColor)
	{
		if (showTutorial)
		{
			TutorialManager.instance.MoveToNextSequence(1);
			TutorialManager.instance.RunTutorial(1f, false);
		}

		AudioManager.instance.PlayClickSFX ();
		coloringTaskButton.btn.interactable = true;
		// Only one color is selected at a time: the previous one stops scaling and becomes
		// clickable again, and the new one is disabled so it cannot be re-chosen.
		if(currentColor!=null)
		{
			currentColor.anim.SetBool("RunScale", false);
			currentColor.btn.interactable = true;
		}
		currentColor = clickedColor;
		clickedColor.anim.SetBool("RunScale", true);
		clickedColor.btn.interactable = false;
    }

    void SetTask()
    {
		// The integer Random.Range excludes its max, so the index runs from 0 to Count-1, and
		// tasks must not be empty.
		int i = Random.Range (0, tasks.Count);
		currentTask = tasks [i];

		coloringTaskButton.img.color = Color.white;
		coloringTaskButton.audioClip = currentTask.audioClip;
		coloringTaskButton.img.AssignSpriteToImage(currentTask.fillSprite);
		coloringTaskEmptyImage.AssignSpriteToImage (currentTask.emptySprite);
		coloringTaskText.AssignSpriteToImage (currentTask.textSprite);

		foreach (CustomButton c in colorButtons) 
		{
			c.btn.interactable = true;
		}
		// On the first call hasBegan is still false and DoInitialPop plays the clip; later calls
		// come after a color was picked, so currentColor is set and gets cleared.
		if (hasBegan) 
		{
			AudioManager.instance.PlaySFXClip (coloringTaskButton.audioClip);
			currentColor.anim.SetBool ("RunScale", false);
			currentColor.btn.interactable = true;
			currentColor = null;
			coloringTaskButton.btn.interactable = false;
		}
	}

	IEnumerator OnTaskCompleted()
	{
		// The tutorial ends after the first completed task.
		if (showTutorial)
		{
			TutorialManager.instance.DisableTutorial();
			showTutorial = false;
		}

		foreach (CustomButton b in colorButtons) 
		{
			b.btn.interactable = false;
		}
		// About 8 seconds pass before the end check, plus 0.5 seconds of fade when another task
		// follows.
		yield return new WaitForSeconds (2);
		coloringTaskText.DOFade (1, 1);
		AudioManager.instance.PlaySFXClip (coloringTaskButton.audioClip);
		yield return new WaitForSeconds (2);

		rainbow.SpawnRainbow (4);
		yield return new WaitForSeconds (4);

		if (tasks.Count <= 0) 
		{
			UIUtilities.instance.OnGameCompleted ();
		}
		else 
		{
			coloringTaskText.DOFade (0, 0.5f);
			yield return new WaitForSeconds (0.5f);
			SetTask ();
		}
	}

	IEnumerator DoInitialPop()
	{
		yield return new WaitForSeconds (0.5f);
		// Pops are staggered by 0.1 seconds; with 4 buttons, hasBegan is set about 2 seconds in.
		for (int i = 0; i < colorButtons.Count; i++) {
			colorButtons [i].anim.Play ("Pop");
			yield return new WaitForSeconds (0.1f);
		}
		yield return new WaitForSeconds (1);

		coloringTaskButton.anim.Play ("Pop");
		yield return new WaitForSeconds (0.1f);
		AudioManager.instance.PlaySFXClip (coloringTaskButton.audioClip);
		hasBegan = true;
	}
}
