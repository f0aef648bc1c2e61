using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// PC players each get roundTime seconds to place one item. The last player index is the VR player,
/// who then picks one item.
/// </summary>
public class RoundSystem : MonoBehaviour
{
    //Amount of players
    public int amountPlayers = 3;

    //Points players have earned
    public List<int> playerPoints = new List<int>();

    public List<GameObject> PointDisplay = new List<GameObject>();

    //The requested category
    public category currentCategory;

    //Check if the rounds are running, for example after the last round it needs to stop
    private bool running = false;

    //The current player
    public int currentPlayer = 0;

    //The timer.
    private float timer;

    //The time that the round takes (second)
    [SerializeField] private float roundTime;

    //The maximum amount of points you get. When a player gets this amount of points they win.
    [SerializeField] private int maximumPoints;

    //Renders the VR player canvas
    public GameObject VrPlayerCanvas;

    //Renders the default player canvas
    public GameObject PlayerCanvas;

    //Render the 3d vr timer
    public TMP_Text TimerText;

    //Renders the current player (3d)
    public TMP_Text currentPlayerText;

    //Renders the round category (3d)
    public TMP_Text RoundCategoryText;

    //Renders the round number (3d)
    public TMP_Text RoundNumberText;

    private int winner;

    //Current score view
    public GameObject ScoreView;

    //Round number
    private int roundNumber;

    //PC camera
    public Camera pcCamera;

    private FMOD.Studio.Bus MasterBus;

    private bool isVrPlayer()
    {
        // The VR player is always the last index. With 3 players, 0 and 1 are PC players and 2 is
        // VR.
        return currentPlayer == (amountPlayers - 1);
    }

    //Sets how many contestants there are
    public void SetNumberOfPlayers(int amountPlayers)
    {
        // Hides every score display, whatever the new count is.
        foreach (GameObject item in PointDisplay)
            item.SetActive(false);
       
        this.amountPlayers = amountPlayers;
    }

    public void StartGame()
    {
        Setup();
        // The topic is drawn first, so the first turn already has toggles. Starting at -1 makes
        // NextPlayer land on player 0.
        changeTopic();
        currentPlayer = -1;
        NextPlayer();
        running = true;
    }

    //Set up all variables
    private void Setup()
    {
        MasterBus = FMODUnity.RuntimeManager.GetBus("bus:/");
        MasterBus.setVolume(0.7f);


        playerPoints.Clear();

        //array instantiate the points list with 0 points
        for (int i = 0; i < amountPlayers - 1; i++)
        {
            playerPoints.Add(0);
        }
    }

    //Updates the timer
    void Update()
    {
        if (running)
        {
            // Seconds left, truncated: 4.7 remaining shows 4.
            var guiTime = (int)(roundTime - timer);
            TimerText.text = "Time: " + guiTime;

            timer += Time.deltaTime;

            //When the timer it bigger than the set round time, the next player is allowed to do their turn
            if (timer >= roundTime)
            {
                // Drops any item still following the mouse, so it stays placed when the turn
                // passes. placeItem does not advance the turn itself, so this advances it only
                // once.
                foreach (followMouse follower in FindObjectsOfType<followMouse>())
                    if (follower.allowFollow)
                        follower.placeItem();
                FindObjectOfType<SpawnItem>().SetDraftCanvasActive();

                // If the VR turn times out, play wraps back to player 0 without a pick.
                NextPlayer();
            }
        }
    }
    
    //Gives priority to the next player, resulting the timer to start over from 0
    private void NextPlayer()
    {
        timer = 0;
        // Wraps from the VR player back to player 0.
        currentPlayer = (currentPlayer + 1) % amountPlayers;
        if (isVrPlayer())
        {
            // A lower depth renders earlier, so cameras with a higher depth draw over the PC view
            // during the VR turn.
            pcCamera.depth = -2;
            // Makes the placed items visible in VR and starts their fall.
            FindObjectOfType<SpawnItem>().EnableItems();
            Debug.Log("VR player turn");
            VrPlayerCanvas.SetActive(true);
            PlayerCanvas.SetActive(false);
            // A new topic is drawn at the start of each VR turn, so the next PC round builds for
            // it.
            changeTopic();
        }
        else
        {
            pcCamera.depth = 0;
            VrPlayerCanvas.SetActive(false);
            PlayerCanvas.SetActive(true);
            Debug.Log("PC player" + currentPlayer + " turn");
        }
        // Shown 1-based: index 0 displays Player 1.
        currentPlayerText.text = "Player " + (currentPlayer + 1);
    }

    /// <summary>
    /// Called when a PC player drops an item, ending their turn before the timer runs out.
    /// </summary>
    public void SetItem()
    {
        NextPlayer();

    }
    //Gives the player a reward point and checks if they've won by the amount of points
    public void GiveRating( int Player)
    {
        // Player must be a PC index below playerPoints.Count; the VR index has no entry.
        playerPoints[Player]++;
        
        for (int i=0; i < playerPoints.Count; i++)
        {
            Debug.LogFormat("Player {0} has {1} points", (i+1), playerPoints[i]);
        }
        checkForWinner(Player);
    }

    /// <summary>
    /// change the secret topic which you have to design on.
    /// </summary>
    public void changeTopic()
    {
        System.Array categories = System.Enum.GetValues(typeof(category));
        // The integer Random.Range excludes its maximum, so every enum value can be drawn, repeats
        // included.
        currentCategory = (category)Random.Range(0, categories.Length);
        RoundCategoryText.text = currentCategory.ToString();
        roundNumber++;
        RoundNumberText.text = roundNumber.ToString();
        // Rebuilds the item toggles for the new category.
        FindObjectOfType<SpawnItem>().changeCategoryItems(currentCategory);
    }


    /// <summary>
    /// Checks if the player got enough points to win
    /// </summary>
    private void checkForWinner( int Player)
    {
        // Reaching exactly maximumPoints wins. Without a winner, the pick ends the VR turn and
        // play passes on.
        if (playerPoints[Player] >= maximumPoints)
        {
            winner = Player;
            Debug.Log("winner is: " + (winner + 1));


            FMOD.Studio.EventInstance EndGameCheers = FMODUnity.RuntimeManager.CreateInstance("event:/Objects/EndOfGameCheers");
            EndGameCheers.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(gameObject.transform));
            EndGameCheers.start();
            EndGameCheers.release();

            // Stops Update, so the timer and turns halt.
            running = false;

            ScoreLabelManager scoreView = ScoreView.GetComponent<ScoreLabelManager>();
            scoreView.winningPlayer.text = "Player" + (winner + 1);
            scoreView.winningScore.text = playerPoints[winner].ToString();
            // Only the winner is filled in; second and third place show placeholders.
            scoreView.secondPlayer.text = "Player?";
            scoreView.secondScore.text = "?";
            scoreView.thirdPlayer.text = "Player?";
            scoreView.thirdScore.text = "?";
            PlayerCanvas.SetActive(true);

            ScoreView.SetActive(true);
        }
        else
            NextPlayer();
    }
}
