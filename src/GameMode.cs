/// <summary>
/// Game modes whose names key ScoreManager's saved best scores, so renaming one loses its score.
/// </summary>
public enum GameMode {
	Standart,
	Corner,
	TimeAttack,
	Goalkeeper
}
