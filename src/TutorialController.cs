using UnityEngine;

/// <summary>
/// The tutorial's hints: one object a stage, shown one at a time, and a "try again" object.
/// </summary>
public class TutorialController : MonoBehaviour {

	public static TutorialController Instance;

	public GameObject[] stages;
	public GameObject try_again;

	int current_stage;

	void Awake () {
		Instance = this;
	}

	public void Init () {
		current_stage = 0;
		FinishTutorial ();
	}

	public void EnableCurrentStage ( bool enable ) {
		stages [current_stage].SetActive ( enable );
	}

	/// <summary>
	/// Hides the current hint; the last stage stays current.
	/// </summary>
	public void NextStage () {
		EnableCurrentStage ( false );
		if ( !IsEndStage () ) {
			current_stage++;
		}
	}

	public bool IsEndStage () {
		return current_stage == stages.Length - 1;
	}

	public void EnableTryAgain ( bool enable ) {
		try_again.SetActive ( enable );
	}

	public void FinishTutorial () {
		foreach ( GameObject stage in stages ) {
			stage.SetActive ( false );
		}
		EnableTryAgain ( false );
	}

	public void Release () {
		current_stage = 0;
	}
}
