/// <summary>
/// Where BallControll places the ball: a free kick spot, a corner, or the keeper's penalty spot.
/// </summary>
public enum PlayerMode {
	ShootOnGoal,
	Corner,
	Goalkeeper
}
