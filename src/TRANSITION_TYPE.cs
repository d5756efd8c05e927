/// <summary>
/// What a GTransitions thread animates; only the matching GThreadParams field is read.
/// </summary>
public enum TRANSITION_TYPE {
	POSITION,
	ROTATION,
	SCALE,
	COLOR
}
