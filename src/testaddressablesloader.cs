/*
 * A debug scene picker that survives scene loads. It asks ExerciseSceneLoader for scenes grouped
 * by key, then builds one button per group on the base layout and one hidden sub-layout per group
 * holding a button per scene. Picking a group shows its scenes and the back button, and picking a
 * scene hides every panel and loads that scene. Back hides the sub-layouts, restores the base
 * panel, unloads the scene and re-enables the child event system.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class testaddressablesloader : MonoBehaviour
{
    [SerializeField]
    private Button buttonPrefab;
    [SerializeField]
    private Transform layoutPrefab;


    [SerializeField][Space]
    private Transform basePanel;
    [SerializeField]
    private Transform baseLayout;
    [SerializeField]
    private Button backButton;

    // Start is called before the first frame update
    void Start()
    {
        ExerciseSceneLoader.ClearCache();
        DontDestroyOnLoad(gameObject);
        // The templates are hidden so that only the clones set active below appear.
        buttonPrefab.gameObject.SetActive(false);
        layoutPrefab.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        Initialize();
    }

    void Initialize()
    {
        ExerciseSceneLoader.GetAddressablesByGroup(dict =>
        {
            foreach (var group in dict.Keys) // going through groups
            {
                var newLayout = Instantiate(layoutPrefab, basePanel); // holder for scene buttons for each key (group)
                newLayout.gameObject.name = group;
                var btn = Instantiate(buttonPrefab, baseLayout); // base panel buttons
                // Passing true includes inactive children when finding the label.
                btn.GetComponentInChildren<TextMeshProUGUI>(true).text = group;
                btn.onClick.AddListener(() =>
                {
                    newLayout.gameObject.SetActive(true);
                    backButton.gameObject.SetActive(true);
                    baseLayout.gameObject.SetActive(false);
                });
                btn.gameObject.SetActive(true);

                foreach (var scene in dict[group]) // going through each scene in a group
                {
                    var newBtn = Instantiate(buttonPrefab, newLayout);
                    newBtn.GetComponentInChildren<TextMeshProUGUI>(true).text = scene;
                    // Each closure captures its own scene and layout from the loop.
                    newBtn.onClick.AddListener(() =>
                    {
                        baseLayout.gameObject.SetActive(false);
                        basePanel.gameObject.SetActive(false);
                        newLayout.gameObject.SetActive(false);
                        ExerciseSceneLoader.LoadScene(scene);
                    });
                    newBtn.gameObject.name = scene;
                    newBtn.gameObject.SetActive(true);
                }
                // Each group adds its own listener to back, so a back press hides every
                // sub-layout.
                backButton.onClick.AddListener(() =>
                {
                    newLayout.gameObject.SetActive(false);
                });
            }

            // Added after the group listeners, so it runs after them on each back press.
            backButton.onClick.AddListener(() =>
            {
                basePanel.gameObject.SetActive(true);
                baseLayout.gameObject.SetActive(true);
                backButton.gameObject.SetActive(false);
                ExerciseSceneLoader.UnloadScene();
                GetComponentInChildren<EventSystem>().enabled = true;
            });
        });
    }

    private void Update()
    {
        // enable/disable camera based on panel
        GetComponent<Camera>().enabled = basePanel.gameObject.activeInHierarchy;

        if (Input.GetKeyDown(KeyCode.X)) // open/close debug panel
        {
            // X first hides a visible base layout. Pressing X again while the layout is hidden
            // runs the back actions, which show the layout again and unload the scene.
            if (baseLayout.gameObject.activeSelf)
            {
                baseLayout.gameObject.SetActive(false);
                return;
            }

            backButton.onClick.Invoke();
        }
    }
}
