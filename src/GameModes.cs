/*
 * Holds the selected game mode and looks up its ModeParams in the inspector array.
 */
using UnityEngine;

public class GameModes : MonoBehaviour {
    public static GameModes Instance;
	
	public ModeParams[] mode_params;
    GameMode current_game_mode;

    PlayerMode current_player_mode;
    
    void Awake() {
		Instance = this;
	}

    public void SetGameMode(GameMode _mode)
    {
        current_game_mode = _mode;
    }

    /// <summary>
    /// Returns the first entry whose mode matches, or a new default ModeParams when none does.
    /// </summary>
    public ModeParams GetCurrentGameParams()
    {
        foreach(ModeParams pr in mode_params)
            if(pr.mode == current_game_mode)
                return pr;
        return new ModeParams();
    }

    public void SetPlayerMode(PlayerMode _mode)
    {   
        current_player_mode = _mode;
    }

    /// <summary>
    /// Reads pmode from the current mode's parameters, not the value stored by SetPlayerMode.
    /// </summary>
    public PlayerMode GetPlayerMode()
    {
        return GetCurrentGameParams().pmode;
    }

    public GameMode GetCurrentMode()
    {
        return current_game_mode;
    }

    public bool IsTimeMode()
    {
        return current_game_mode == GameMode.TimeAttack;
    }

    public bool IsGoalkeeperMode()
    {
        return current_game_mode == GameMode.Goalkeeper;
    }

    /// <summary>
    /// Returns true for every mode.
    /// </summary>
    public bool IsStandartMode()
    {
        return true;
    }

}
