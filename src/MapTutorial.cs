/*
 * Runs the map tutorial as a chain of listeners on the string signal bus. The start signal
 * announces a wait on the map button, clicking it announces a wait on the dormitory marker, and
 * clicking that announces a wait on its inner button. Entering the dormitory ends the tutorial at
 * any step, unregistering every handler and hiding the helper cursors.
 */
using ralriro.belterio.managers;
using ralriro.belterio.player;
using UnityEngine;

public class MapTutorial : MonoBehaviour {
    void Start() {
        SignalControl.GameSignal.AddListener(StartTutorial);

        void StartTutorial(string s) {
            if (s != "StartMapTutorial")
                return;

            // Each handler removes itself once its signal arrives, so a repeated signal does not
            // replay the step.
            SignalControl.GameSignal.RemoveListener(StartTutorial);

            SignalControl.GameSignal.Dispatch("waiting-event:MapUI");
            SignalControl.GameSignal.AddListener(ContinueTutorial);
            SignalControl.GameSignal.AddListener(EnteredDormitory);
        }

        void ContinueTutorial(string s) {
            if (s != "clicked:MapUI")
                return;

            SignalControl.GameSignal.RemoveListener(ContinueTutorial);

            SignalControl.GameSignal.Dispatch("waiting-event:MapUI_Dormitory");
            SignalControl.GameSignal.AddListener(ContinueTutorial2);
        }

        void ContinueTutorial2(string s) {
            if (s != "clicked:MapUI_Dormitory")
                return;

            SignalControl.GameSignal.RemoveListener(ContinueTutorial2);
            SignalControl.GameSignal.Dispatch("waiting-event:MapUI_Dormitory_Inner");
        }

        void EnteredDormitory(string s) {
            if (s != "entered:Dormitory")
                return;

            SignalControl.GameSignal.RemoveListener(EnteredDormitory);

            // Remove all tutorial stuff
            SignalControl.GameSignal.RemoveListener(StartTutorial);
            SignalControl.GameSignal.RemoveListener(ContinueTutorial);
            SignalControl.GameSignal.RemoveListener(ContinueTutorial2);
            // Passing true to GetComponentsInChildren also finds cursors on inactive objects under
            // the game manager.
            foreach (HelperCursorUI cursor in GameManager.instance.transform.GetComponentsInChildren<HelperCursorUI>(true)) {
                cursor.ToggleCursor(false);
            }
        }
    }
}
