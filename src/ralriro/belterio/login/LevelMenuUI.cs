/*
 * Builds a menu of level buttons from entries set in the inspector, marking each entry as
 * subscribed when its ServerID appears in the given subscriptions. Show clears the previous
 * buttons and creates one per entry. Each click either passes that entry's ServerID to the owned
 * handler or calls the unowned handler. Show then activates the menu, and Hide deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ralriro.belterio.login
{
    public class LevelMenuUI : MonoBehaviour
    {
        
        [System.Serializable]
        public class ButtonElements
        {
            public string Title;
            public Sprite disabledSprite;
            public Sprite subscribedSprite;
            public string ServerID; 
        }

        [SerializeField] private LevelButtonUI levelButtonPrefab;
        [SerializeField] private GameObject contentLayout;

        [SerializeField]
        private List<ButtonElements> buttonElements;
        
        public void Show(List<string> subscriptions, UnityAction<string> OnOwnedLevelButtonClick,UnityAction onUnownedLevelButtonClicked)
        {
            //destroy old buttons
            foreach (Transform child in contentLayout.transform)
            {
                // Unity defers Destroy to the end of the frame, so old children still exist while
                // the new buttons are added.
                Destroy(child.gameObject);
            }
            
           //create new buttons
           for (int i = 0; i < buttonElements.Count; i++)
           {
               // The per-iteration copy lets each lambda capture its own index rather than a
               // shared loop variable.
               int buttonIndex = i;
               LevelButtonUI button = GameObject.Instantiate<LevelButtonUI>(levelButtonPrefab, contentLayout.transform);
               // The match is an exact, case-sensitive string comparison, and entries with
               // duplicate ServerIDs each get their own button.
               bool isSubscribed = subscriptions.Contains(buttonElements[i].ServerID);
               UnityAction onClick = isSubscribed
                   ? () => OnOwnedLevelButtonClick(buttonElements[buttonIndex].ServerID)
                   : onUnownedLevelButtonClicked;
               button.Initialize(buttonElements[i],  isSubscribed, onClick);
           }
           
           gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
