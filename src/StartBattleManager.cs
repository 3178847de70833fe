/*
 * Runs the waiting-room countdown before a battle and starts either an AI game or an online game
 * when it ends. StartCountdown restarts the Countdown coroutine, which ticks once a second from
 * spawnDelayVal and then calls Launch; the starting flag it sets stops Escape from leaving the
 * room. For bots, StartWithAI waits a configured delay and shows the bots button if the player is
 * still alone, and BotsLaunch waits for the AI data before starting the same countdown.
 */
using UnityEngine;
using System.Collections;

public class StartBattleManager : MonoBehaviour {

    public static bool starting = false;
    
    public CountdownEffect countdownLabel;
    public AudioSource timerClip;
    private CountdownEffect countdownLabelEffect;
    
    private int waitTime;
	
    private static bool playWithAI;
    public static bool botsBtn;
	
	public static string specMessageVal { get { return RocketConfigParams.specMessageVal; } }
	public static string specMessageTimeVal { get { return RocketConfigParams.specMessageTimeVal; } }

    public static AIProfile[] aiEnemiesVal { get { return AIGenerator.AIListForGameVal; } }
    public static PhotonPlayer[] onlineEnemiesVal { get { return PhotonNetwork.otherPlayers; } }

    public static bool playWithAIVal { get { return playWithAI; } }
    public static bool playWithAISet { set { playWithAI = value; } }
    
    /// <summary>
    /// With waitTime 3 this shows 3, 2 and 1 a second apart and then launches; a waitTime of 0 or
    /// less launches at once.
    /// </summary>
    private IEnumerator Countdown() {
        while(waitTime > 0) {
            timerClip.Play();
            
            countdownLabelEffect = Instantiate(countdownLabel) as CountdownEffect;
            countdownLabelEffect.SetText(waitTime.ToString());
            
            yield return new WaitForSeconds(1);
            waitTime--;
        }
        Launch();
    }
	
    private void Launch() {
        // Only the master client starts the game; on other clients the countdown ends without a
        // call.
        if(PhotonNetwork.isMasterClient) {
            if(playWithAI) {
                MenuManager.networkControllerVal.StartAIGame();
            } else {
                MenuManager.networkControllerVal.StartOnlineGame();
            }
        }
    }

    public void BotsLaunch() {
        StartCoroutine(MenuManager.startBattleManagerVal.BotsLoad());
    }

    public IEnumerator StartWithAI() {
        if(PhotonNetwork.countOfPlayers > 1) {
            yield return new WaitForSeconds(RocketConfigParams.aiStartDelayWithPlayersVal);
        } else {
            yield return new WaitForSeconds(RocketConfigParams.aiStartDelayVal);
        }

        if(MenuManager.menuStatusVal == MENU_STATUSES.battleWaitingRoom && PhotonNetwork.room.playerCount == 1) {
            botsBtn = true;
        }
    }

    public IEnumerator BotsLoad() {
        botsBtn = false;
        MenuManager.networkControllerVal.LoadBots();

        // Polls once per frame until LoadBots has filled the AI data.
        while(AIGenerator.xmlVal == null) {
            yield return null;
        }

        AIGenerator.SetAIListForGame(MenuManager.playerRankVal);
        playWithAI = true;
        StartCountdown();
    }

    public void StartCountdown() {
        // Stopping by name first keeps a repeated call from running two countdowns; a string-named
        // StopCoroutine only stops coroutines started with that same string.
        StopCoroutine("Countdown");
        starting = false;

        MenuManager.musicControllerVal.stopPlay();

        waitTime = RocketConfigParams.spawnDelayVal;
        StartCoroutine("Countdown");
        starting = true;
    }

    public void StopCountdown() {
        MenuManager.musicControllerVal.playClip(MenuManager.musicControllerVal.menu);
        StopCoroutine("Countdown");
        starting = false;
    }

    public static void UpdateFunc() {
        // Escape leaves the room only while no countdown is running.
        if(!starting && Input.GetKeyDown(KeyCode.Escape)) {
            Exit();
        }
    }

    public static void Exit() {
        PhotonNetwork.LeaveRoom();
        MenuManager.GoToMenu(MENU_STATUSES.battleSelectGameMode);
    }
	
    private void OnApplicationPause(bool pause) {
        if(starting) {
            StopCoroutine("Countdown");
        }
    }
}
