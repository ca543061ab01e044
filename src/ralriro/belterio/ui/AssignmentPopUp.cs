/*
 * Floating popup that stops the music when its show begins and restarts it when the show ends.
 * After the base Show, it sets a badge for the current mission and assignment. When the mission ID
 * is 0, the badge and bottom panel are left unchanged.
 */
using ralriro.belterio.managers;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.ui
{
	public class AssignmentPopUp : FloatingPopup
	{
		[SerializeField] Image badgeImage;
		[SerializeField] GameObject bottomPanel;
		[SerializeField] System.Collections.Generic.List<MissionBadges> missionBadges;

		private void Awake()
		{
			onShowBegin += () => SoundManager.instance.StopMusic();
			onShowEnd += () => SoundManager.instance.PlayMusic(db.SoundType.Music);
		}

		public void UpdateImages()
		{
			int missionID = MissionManager.instance.data.currentMissionID;
			if (missionID == 0) { return; }
			else
			{
				// missionBadges is indexed directly by mission ID, and the badge list by
				// assignment ID, so both lists need entries up to those IDs.
				badgeImage.sprite = missionBadges[missionID].badgeSprites[MissionManager.instance.data.currentAssignmentID];
				bottomPanel.SetActive(true);
			}
		}
		public override void Show(string title, string description, Sprite icon = null)
		{
			base.Show(title, description, icon);
			UpdateImages();
		}
	}

	[Serializable]
	public class MissionBadges
	{
		public string mission;
		public System.Collections.Generic.List<Sprite> badgeSprites;
	}

}
