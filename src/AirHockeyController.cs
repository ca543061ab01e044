/*
 * Runs one air hockey match. StartGame clears any earlier bats and puck, zeroes both scores and
 * spawns two bats, each optionally driven by AI, and then a delayed board reset places the first
 * puck. Each Goal reports its owner to OnGoalScored, which credits the opponent. It then either
 * resets the board with the puck on the conceding side or, once the goal target is reached,
 * declares a winner and shows the end menu after a delay. ResetGame restarts play with the
 * existing bats. Other components follow spawns, scores, wins and resets through the public
 * events, and Bats stays null until Init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static ralriro.belterio.managers.SignalControl;


[RequireComponent(typeof(AudioSource))]
public class AirHockeyController : MonoBehaviour
{
    /// <summary>
    /// Supplies the DifficultySetting for each level; CheckValues fails when it is unassigned.
    /// </summary>
    [SerializeField]
    AIDifficulty AIDifficulty;

    #region CACHE
    //cached components
    [SerializeField] AudioSource sfxAudioSource;
    [SerializeField] GameObject mainMenu;
    [SerializeField] GameObject endMenu;
    #endregion

    #region EDITOR SET VARIABLES
    //parameters
    [Space]
    [SerializeField] Transform Player1PuckSPawn;
    [SerializeField] Transform Player2PuckSPawn;
    [SerializeField] Transform NeutralPuckSpawn;

    [SerializeField] Transform StartPlayer1;
    [SerializeField] Transform StartPlayer2;

    [SerializeField] Transform PuckPrefab;
    [SerializeField] Transform PlayerOneArea;
    [SerializeField] Transform PlayerTwoArea;

    /// <summary>
    /// Seconds ResetBoard waits, with every button locked, before the bats move back and a new puck
    /// appears.
    /// </summary>
    [SerializeField] float RespawnDelay;
    /// <summary>
    /// Each goal's GoalScoredEvent is routed to OnGoalScored while this component is enabled.
    /// </summary>
    [SerializeField] List<Goal> Goals;
    #endregion

    #region GAME CONSTANTS
    [SerializeField]
    float GameEndDelay = 1.5f;

    //editor scriptableObject
    [SerializeField]
    ControllerSettings CurrentSettings;
    #endregion

    #region SOUND SETTINGS
    [SerializeField] AudioClip Player1GoalSound;
    [SerializeField] AudioClip Player2GoalSound;
    [SerializeField] AudioClip RespawnSound;
    [SerializeField] AudioClip WinSound;
    [SerializeField] AudioClip LoseSound;
    #endregion

    //properties
    public Puck Puck { get; private set; }

    /// <summary>
    /// Index 0 holds player one's bat and index 1 holds player two's.
    /// </summary>
    public Bat[] Bats { get; private set; }

    //values
    private int Player1Score;

    private int Player2Score;

    private Bat BatPlayer1;
    private Bat BatPlayer2;

    /// <summary>
    /// Bats given a BatAI, kept so SetAIDifficulty can update them live; StartGame empties this
    /// list when it replaces the bats.
    /// </summary>
    List<BatAI> AIBats = new List<BatAI>();

    /// <summary>
    /// Every Button found when Init ran; ResetBoard toggles their interactable flag around the
    /// respawn delay.
    /// </summary>
    List<Button> gameButtons;

    #region CUSTOM EVENTS
    public delegate void PlayerScored(Player _p);

    /// <summary>
    /// Raised with the scoring player, which is the side opposite the goal's owner.
    /// </summary>
    public event PlayerScored PlayerScoredEvent;

    public event EventHandler BoardResetEvent;

    public event EventHandler GameResetEvent;

    public event EventHandler GamePausedEvent;

    public event EventHandler GameResumedEvent;

    public event EventHandler BatsSpawnedEvent;

    public delegate void PlayerWon(Player _p);

    public event PlayerWon PlayerWonEvent;
    #endregion


    #region UNITY EVENTS
    /// <summary>
    /// Stops at the first missing reference, logs it and returns false; OnEnable then skips
    /// subscribing to the goals.
    /// </summary>
    bool CheckValues()
    {
        if (Player1PuckSPawn == null)
        {
            Debug.LogError("Player1PuckSpawn missing, assign it in editor");
            return false;
        }

        if (Player2PuckSPawn == null)
        {
            Debug.LogError("Player2PuckSPawn missing, assign it in editor");
            return false;
        }

        if (NeutralPuckSpawn == null)
        {
            Debug.LogError("NeutralPuckSopawn missing, assign it in editor");
            return false;
        }

        if (StartPlayer1 == null)
        {
            Debug.LogError("StartPlayer1 missing, assign it in editor");
            return false;
        }

        if (StartPlayer2 == null)
        {
            Debug.LogError("StartPlayer2 missing, assign it in editor");
            return false;
        }

        if (PlayerTwoArea == null)
        {
            Debug.LogError("PlayerTwoArea missing, assign it in editor");
            return false;
        }

        if (PlayerOneArea == null)
        {
            Debug.LogError("PlayerOneArea missing, assign it in editor");
            return false;
        }

        if(CurrentSettings.PlayerOneBatPrefab == null)
        {
            Debug.LogError("CurrentSettings player one bat prefab missing, assign it in editor");
            return false;
        }

        if (CurrentSettings.PlayerTwoBatPrefab == null)
        {
            Debug.LogError("CurrentSettings player two bat prefab missing, assign it in editor");
            return false;
        }

        if (AIDifficulty == null)
        {
            Debug.LogError("AIDifficulty manager not in scene");
            return false;
        }

        return true;
    }

    void OnEnable()
    {
        if (!CheckValues())
        {
            return;
        }

        foreach (var _goal in Goals)
        {
            _goal.GoalScoredEvent += OnGoalScored;
        }
    }

    public void StartGame()
    {
#region DESTROY PREVIOUS BATS  
        // Destroying the old bats keeps repeated StartGame calls from stacking bats.
        if (Bats != null && Bats.Length > 0)
        {
            for (int i = 0; i < Bats.Length; i++)
            {
                Destroy(Bats[i].gameObject);
            }
            AIBats.Clear();
        }
        //deletes previous puck if it exists
        if (Puck != null)
        {
            Destroy(Puck.gameObject);
        }
        #endregion

        Player1Score = 0;
        Player2Score = 0;

        // Scores must be zero before Init, because the first goal check compares totals against
        // GoalsToWin.
        Init();

        mainMenu.SetActive(false);
    }

    /// <summary>
    /// Removing a handler that was never added has no effect on a C# event, so this also works when
    /// OnEnable returned early.
    /// </summary>
    private void OnDisable()
    {
        foreach (var _goal in Goals)
        {
            _goal.GoalScoredEvent -= OnGoalScored;
        }
    }
    #endregion

    #region METHODS
    /// <summary>
    /// Returns false and changes nothing when the manager has no setting for the level. Otherwise
    /// it stores the level for both sides, so bats spawned later use it, and every existing AI bat
    /// gets the setting at once.
    /// </summary>
    public bool SetAIDifficulty(DifficultyLevel _level)
    {
        DifficultySetting setting = AIDifficulty.GetDifficultySetting(_level);     

        if (setting == null)
        {
            return false;
        }

        CurrentSettings.Player1AISetting = _level;

        CurrentSettings.Player2AISetting = _level;

        if (AIBats.Count > 0)
        {
            for (int i = 0; i < AIBats.Count; i++)
            {
                AIBats[i].CurrentDifficulty = AIDifficulty.GetDifficultySetting(_level);
            }
        }

        return true;
    }

    /// <summary>
    /// Needs bats from an earlier StartGame, since RepositionBats dereferences them. Unlike
    /// ResetBoard, the neutral puck appears at once, with no delay and no button lock.
    /// </summary>
    public void ResetGame()
    {
        endMenu.SetActive(false);
        
        Player1Score = 0;
        Player2Score = 0;

        if (Puck != null)
        {
            Destroy(Puck.gameObject);
        }

        RepositionBats();

        PlacePuck(Player.None);

        if (GameResetEvent != null)
        {
            GameResetEvent(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Builds each bat in the same order: instantiate it under this object at its start point, set
    /// its owner, area and controller, compute its bounds and then optionally hand it to AI.
    /// </summary>
    void Init()
    {
        Bats = new Bat[2];

        gameButtons = FindObjectsOfType<Button>().ToList();
        Transform b = Instantiate(CurrentSettings.PlayerOneBatPrefab, StartPlayer1.position, Quaternion.identity, transform);
        BatPlayer1 = b.gameObject.GetComponent<Bat>();
        BatPlayer1.OwnedBy = Player.PlayerOne;
        BatPlayer1.Area = PlayerOneArea;
        BatPlayer1.Controller = this;
        // Bounds are derived from Area, so Area must be assigned before this call.
        BatPlayer1.CalculateBounding();

        //let ai control player 1
        if (!CurrentSettings.PlayerOneHuman)
        {
            MakeAIPlayer(BatPlayer1, CurrentSettings.Player1AISetting);
        }

        Bats[0] = BatPlayer1;

        b = Instantiate(CurrentSettings.PlayerTwoBatPrefab, StartPlayer2.position, Quaternion.identity, transform);
        BatPlayer2 = b.gameObject.GetComponent<Bat>();
        BatPlayer2.OwnedBy = Player.PlayerTwo;
        BatPlayer2.Area = PlayerTwoArea;
        BatPlayer2.Controller = this;
        BatPlayer2.CalculateBounding();

        if (!CurrentSettings.PlayerTwoHuman)
        {
            MakeAIPlayer(BatPlayer2, CurrentSettings.Player2AISetting);
        }

        Bats[1] = BatPlayer2;

        // The coroutine runs up to its first yield right away and disables the buttons; the puck
        // only appears after RespawnDelay, so BatsSpawnedEvent fires while no puck exists.
        StartCoroutine(ResetBoard(Player.None));

        if (BatsSpawnedEvent != null)
        {
            BatsSpawnedEvent(this, EventArgs.Empty);
        }
    }

    void MakeAIPlayer(Bat _bat, DifficultyLevel _level)
    {
        BatAI ai = _bat.gameObject.AddComponent<BatAI>();
        // IsAI stops Bat.FixedUpdate from overwriting TargetPoint with mouse or touch input.
        _bat.IsAI = true;
        ai.AIEnabled = true;
        ai.mController = this;

        ai.CurrentDifficulty = AIDifficulty.GetDifficultySetting(_level);

        // Registered so that later SetAIDifficulty calls reach this bat.
        AIBats.Add(ai);
        ai.Init();
    }

    void OnGoalScored(Player _goalOwner)
    {
        // playerScore is the scorer's new total and opponent is the scorer. With GoalsToWin at 5,
        // a fifth goal declares victory and places no new puck, while a fourth goal resets the
        // board.
        void ScoredActions(int playerScore, Player opponent, AudioClip goalSFX)
        {
            if (playerScore == CurrentSettings.GoalsToWin)
            {
                PlayerVictory(opponent);
            }
            else
            {
                // _goalOwner conceded, so the puck respawns on that player's side.
                StartCoroutine(ResetBoard(_goalOwner));
            }

            //play clip
            if (goalSFX != null)
            {
                sfxAudioSource.PlayOneShot(goalSFX);
            }
        }

        // A goal in player one's net scores for player two, and the reverse; Player.None matches
        // neither branch.
        if (_goalOwner == Player.PlayerOne)
        {
            Player2Score++;
            ScoredActions(Player2Score, Player.PlayerTwo, Player2GoalSound);       
        }
        else if (_goalOwner == Player.PlayerTwo)
        {
            Player1Score++;   
            ScoredActions(Player1Score, Player.PlayerOne, Player1GoalSound);
        }
        
        if (PlayerScoredEvent != null)
        {
            Player p = _goalOwner == Player.PlayerTwo ? Player.PlayerOne : Player.PlayerTwo;
            PlayerScoredEvent(p);
        }
    }

    /// <summary>
    /// Sounds follow player one's view: the win clip plays when player one wins and the lose clip
    /// when player two wins. EndGame shows the end menu after GameEndDelay.
    /// </summary>
    void PlayerVictory(Player _p)
    {
        StartCoroutine(EndGame());

        if (PlayerWonEvent != null)
        {
            PlayerWonEvent(_p);
        }

        if (WinSound != null && _p == Player.PlayerOne)
        {
            sfxAudioSource.PlayOneShot(WinSound);
        }

        if (LoseSound != null && _p == Player.PlayerTwo)
        {
            sfxAudioSource.PlayOneShot(LoseSound);
        }

        GameSignal.Dispatch("finished:AirHockey");
    }

    public int GetPlayerScore(Player _p)
    {
        switch (_p)
        {

            case Player.PlayerOne:
                return Player1Score;
            case Player.PlayerTwo:
                return Player2Score;

        }

        // Player.None and any other value give 0.
        return 0;
    }

    void RepositionBats()
    {
        BatPlayer1.transform.position = StartPlayer1.position;
        BatPlayer2.transform.position = StartPlayer2.position;
    }

    /// <summary>
    /// Player.None and any unmatched value use the neutral spawn. The new puck replaces the Puck
    /// reference, and the old object is destroyed by Goal, StartGame or ResetGame.
    /// </summary>
    void PlacePuck(Player _p)
    {
        Transform spawnPosition = null;

        switch (_p)
        {

            case Player.PlayerOne:
                spawnPosition = Player1PuckSPawn;
                break;
            case Player.PlayerTwo:
                spawnPosition = Player2PuckSPawn;
                break;
            default:
                spawnPosition = NeutralPuckSpawn;
                break;
        }

        Puck = InstantiatePuck(spawnPosition);
    }

    private Puck InstantiatePuck(Transform _spawnPosition)
    {
        var t = Instantiate(PuckPrefab, _spawnPosition.position, Quaternion.identity, transform);
        return t.gameObject.GetComponent<Puck>();
    }
    #endregion

    #region COROUTINES
    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(GameEndDelay);

        endMenu.SetActive(true);
    }

    IEnumerator ResetBoard(Player _p)
    {

        // FindAll is called only for its side effect: the lambda assigns interactable on each
        // button and the returned list is discarded.
        gameButtons.FindAll(x => x.interactable = false);

        yield return new WaitForSeconds(RespawnDelay);

        RepositionBats();

        PlacePuck(_p);
        
        gameButtons.FindAll(x => x.interactable = true);

        if (RespawnSound != null)
        {
            sfxAudioSource.PlayOneShot(RespawnSound);
        }

        if (BoardResetEvent != null)
        {
            BoardResetEvent(this, EventArgs.Empty);
        }
    }
    #endregion

}
