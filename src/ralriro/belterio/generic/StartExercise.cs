/*
 * Drives the exercise menu. Three CSV text assets are parsed at Awake into per-unit data
 * providers, and the unit buttons swap which provider feeds the virtual list. Each visible cell is
 * filled through OnSetCellData, and a clicked cell either opens a link or hands its scene to
 * StartScene. Loading and unloading run as coroutines through levelLoader; they swap the
 * exerciseSelect and inGame roots and turn the menu's EventSystem off while an exercise is loaded.
 * RestartExercise replays the last loaded scene by chaining the unload and load coroutines.
 */
namespace ralriro.belterio.generic {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using VirtualScrollView;
    using VirtualScrollView.data;
    using VirtualScrollView.managers.layout;

    public class StartExercise : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake, so it is null before any instance has awoken and points to the most
        /// recent one afterwards.
        /// </summary>
        public static StartExercise main;
        public LevelLoader levelLoader;
        public GameObject exerciseSelect;
        public GameObject inGame;
        public Button exitGame,
            exitApp;
        public UnityEngine.EventSystems.EventSystem mainEventSystem;

        /// <summary>
        /// Lookup table searched by GetIcon. Only type is set here; sprite is left unset. Entry 0
        /// is the fallback for an icon with no match.
        /// </summary>
        public List<ExerciseIconSprite> icons = new List<ExerciseIconSprite> {
            new ExerciseIconSprite { type = ExerciseIcon.Chant },
            new ExerciseIconSprite { type = ExerciseIcon.Video },
            new ExerciseIconSprite { type = ExerciseIcon.Candyland },
            new ExerciseIconSprite { type = ExerciseIcon.CardHero },
            new ExerciseIconSprite { type = ExerciseIcon.CarnivalFair },
            new ExerciseIconSprite { type = ExerciseIcon.DigTheCandy },
            new ExerciseIconSprite { type = ExerciseIcon.DotDot },
            new ExerciseIconSprite { type = ExerciseIcon.EyeInTheSky },
            new ExerciseIconSprite { type = ExerciseIcon.Flashcards },
            new ExerciseIconSprite { type = ExerciseIcon.MagicalForest },
            new ExerciseIconSprite { type = ExerciseIcon.Playroom },
            new ExerciseIconSprite { type = ExerciseIcon.Playroom2 },
            new ExerciseIconSprite { type = ExerciseIcon.SortThePuzzle },
            new ExerciseIconSprite { type = ExerciseIcon.SpaceTravels },
            new ExerciseIconSprite { type = ExerciseIcon.StarryNight },
            new ExerciseIconSprite { type = ExerciseIcon.StrawberryFields },
            new ExerciseIconSprite { type = ExerciseIcon.SuperHeroes },
            new ExerciseIconSprite { type = ExerciseIcon.SuperHeroesUnited },
            new ExerciseIconSprite { type = ExerciseIcon.TrainRide },
            new ExerciseIconSprite { type = ExerciseIcon.UpAndAway },
            new ExerciseIconSprite { type = ExerciseIcon.UpAndAway2 },
            new ExerciseIconSprite { type = ExerciseIcon.WordRide },
            new ExerciseIconSprite { type = ExerciseIcon.NumbersAhoy },
            new ExerciseIconSprite { type = ExerciseIcon.TreasureHunt },
        };

        public TextAsset L1U1,
            L1U2,
            L1U3;

        public VirtualList virtualList;

        public Button unit1,
            unit2,
            unit3;

        /// <summary>
        /// unitData is whichever of the three providers the list currently shows, and OnSetCellData
        /// reads from it.
        /// </summary>
        UnitDataProvider unitData,
            unitData1,
            unitData2,
            unitData3;

        private void Awake() {
            exitGame.onClick.AddListener(CloseScene);
            exitApp.onClick.AddListener(Application.Quit);

            main = this;

            // Each provider is created before its CSV is parsed, because the matching row callback
            // adds items directly into it.
            unitData1 = new();
            fgCSVReader.LoadFromString(L1U1.text, OnReadLineU1);

            unitData2 = new();
            fgCSVReader.LoadFromString(L1U2.text, OnReadLineU2);

            unitData3 = new();
            fgCSVReader.LoadFromString(L1U3.text, OnReadLineU3);

            virtualList.onSetCellData += OnSetCellData;
            virtualList.onClickCell += OnClickCell;

            unit1.onClick.AddListener(OnUnit1);
            unit2.onClick.AddListener(OnUnit2);
            unit3.onClick.AddListener(OnUnit3);

            OnUnit1();
        }

        private void OnUnit1() {
            // The provider is switched before InitList, so cells filled for the new item count
            // read the new unit. Scrolling is reset to 1 each time a unit is chosen.
            unitData = unitData1;
            virtualList.verticalNormalizedPosition = 1f;
            virtualList.InitList(unitData.totalItems);
        }

        private void OnUnit2() {
            unitData = unitData2;
            virtualList.verticalNormalizedPosition = 1f;
            virtualList.InitList(unitData.totalItems);
        }

        private void OnUnit3() {
            unitData = unitData3;
            virtualList.verticalNormalizedPosition = 1f;
            virtualList.InitList(unitData.totalItems);
        }

        /// <summary>
        /// Link rows open their URL through Application.OpenURL and scene rows load their scene.
        /// Title rows and rows with an empty scene do nothing.
        /// </summary>
        private void OnClickCell(ICell cell, IData celldata) {
            if (celldata is ExerciseData data) {
                if (data.isLink) {
                    Application.OpenURL(data.link);
                } else if (!string.IsNullOrEmpty(data.scene)) {
                    StartScene(data.scene);
                }
            }
        }

        private void OnSetCellData(ICell cell, int index) {
            var item = unitData.GetItem(index);
            cell.SetData(item);
            if (cell is ExerciseCell ec) {
                var data = item as ExerciseData;
                ec.SetIcon(GetIcon(data.icon));
            }
        }

        /// <summary>
        /// Linear scan over icons that returns the first match. An unmatched type falls back to the
        /// first entry's sprite.
        /// </summary>
        Sprite GetIcon(ExerciseIcon icon) //NOTE - This is slow.
        {
            int size = icons.Count;
            for (int i = 0; i < size; i++) {
                if (icons[i].type == icon) {
                    return icons[i].sprite;
                }
            }
            return icons[0].sprite;
        }

        private void OnReadLineU1(int line_index, List<string> line) {
            if (ConvertLineToData(line, out var data)) {
                unitData1.AddItem(data);
            }
        }

        private void OnReadLineU2(int line_index, List<string> line) {
            if (ConvertLineToData(line, out var data)) {
                unitData2.AddItem(data);
            }
        }

        private void OnReadLineU3(int line_index, List<string> line) {
            if (ConvertLineToData(line, out var data)) {
                unitData3.AddItem(data);
            }
        }

        /// <summary>
        /// Maps one CSV row to list data and returns false only when column 0 is empty, so that row
        /// is skipped. A numeric column 0 marks an exercise. If column 2 is empty, the row becomes
        /// a link: its icon is Chant when column 1 is exactly "chant" and Video otherwise, column 3
        /// is the title and column 4 the link. Otherwise column 3 must name an ExerciseIcon or an
        /// exception is thrown; for example {"4","Count","SceneA","DotDot"} gives title Count,
        /// scene SceneA and icon DotDot. Any non-numeric text in column 0 becomes a section title.
        /// </summary>
        bool ConvertLineToData(List<string> line, out ExerciseData data) {
            var activityOrder = line[0];
            data = null;
            if (string.IsNullOrEmpty(activityOrder)) {
                return false;
            }
            if (int.TryParse(activityOrder, out var result)) {
                if (string.IsNullOrEmpty(line[2])) {
                    var icon = string.Equals(line[1], "chant")
                        ? ExerciseIcon.Chant
                        : ExerciseIcon.Video;
                    data = new() { isLink = true, title = line[3], link = line[4], icon = icon };
                } else {
                    if (Enum.TryParse<ExerciseIcon>(line[3], out var exerciseIcon)) {
                        data = new() { title = line[1], scene = line[2], icon = exerciseIcon };
                    } else {
                        throw new Exception($"Error reading line {line[3]}");
                    }
                }
            } else {
                data = new() { isTitle = true, title = activityOrder };
            }
            return true;
        }

        public void CloseScene() {
            StartCoroutine(UnloadExercise());
        }

        /// <summary>
        /// Hides the in-game root first and waits for levelLoader to finish unloading. Only then
        /// does it restore the menu and re-enable its EventSystem.
        /// </summary>
        private System.Collections.IEnumerator UnloadExercise() {
            inGame.gameObject.SetActive(false);
            yield return levelLoader.UnloadLevel();
            exerciseSelect.gameObject.SetActive(true);
            mainEventSystem.enabled = true;
        }

        /// <summary>
        /// The menu EventSystem is disabled at once, before the load completes, so menu input stops
        /// during loading.
        /// </summary>
        public void StartScene(string scene) {
            StartCoroutine(LoadLevel(scene));
            mainEventSystem.enabled = false;
        }

        private System.Collections.IEnumerator LoadLevel(string scene) {
            exerciseSelect.gameObject.SetActive(false);
            yield return levelLoader.LoadLevel(scene);
            // _scene is recorded only after a load finishes, and RestartExercise reloads this
            // value.
            _scene = scene;
            inGame.gameObject.SetActive(true);
        }

        string _scene;

        public void RestartExercise() {
            StartCoroutine(RestartLevel());
        }

        /// <summary>
        /// Runs the unload and load coroutines inline so they happen in sequence, with a
        /// half-second pause between them.
        /// </summary>
        IEnumerator RestartLevel() {
            yield return UnloadExercise();
            yield return new WaitForSeconds(.5f);
            yield return LoadLevel(_scene);
        }

        /// <summary>
        /// Forces the exit button back to enabled and interactable every frame, overriding any
        /// other code that turns it off.
        /// </summary>
        void Update() {
            exitGame.interactable = true;
            exitGame.enabled = true;
        }
    }
}
