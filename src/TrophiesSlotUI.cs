/*
 * Displays one mission's trophy and badges. Initialize writes the mission label to both text
 * fields and numbers the badges from 1. Each badge takes the sprite at its position in
 * badgeSprites while sprites remain. Trophy.SetState swaps between the achieved icon and the empty
 * placeholder.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophiesSlotUI : MonoBehaviour
{
    [Serializable]
    public class Trophy
    {
        public Sprite sprite;
        public Image empty;
        public Image icon;
        public TextMeshProUGUI missionText;
        
        public void SetState(bool achieved)
        {
            icon.gameObject.SetActive(achieved);
            empty.gameObject.SetActive(!achieved);
        }
    }
    
    [SerializeField] private TextMeshProUGUI mission;

    public Trophy            trophy;
    public List<BadgeUI>     badges;
    
    [SerializeField] private List<Sprite>    badgeSprites;
    
    

    public void Initialize(int missionNumber)
    {
        mission.text = 
            trophy.missionText.text = 
                "Mission " + missionNumber;
        for (int i = 0; i < badges.Count; i++)
        {
            badges[i].Initialize(i + 1);
            if(i < badgeSprites.Count) badges[i].AssignSprite(badgeSprites[i]);
        }
    }
}
