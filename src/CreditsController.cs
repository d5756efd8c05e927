/*
 * Only registers the singleton; its Init, Release and Process do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsController : BaseController
{
	public static CreditsController Instance;
	
	void Awake() {
		Instance = this;
	}

    public override void Init() {
    }

    public override void Release() {
    }
    
    public override void Process() {
    }
}
