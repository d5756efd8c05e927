/// <summary>
/// One game mode's setup, as GameModes holds it: the balls of a round, or its time in seconds.
/// </summary>
[System.Serializable]
public class ModeParams {
	public GameMode mode;
	public PlayerMode pmode;
	public int balls;
	public float time;
}
